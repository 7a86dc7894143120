/*
 * Runs a thrown grenade's life: 2.8 seconds after spawn it hides its body, plays the explosion
 * sound and particles, then enables a trigger box and grows it over ten frames. It destroys itself
 * 1.5 seconds after exploding. Objects entering the trigger are damaged by tag, and attackerObj is
 * passed on as the source of the hit.
 */
using UnityEngine;
using System.Collections;

public class GernadeController : MonoBehaviour {
	public GameObject body;
	public GameObject explosionParticle;
	public float damage = 3.0f;
	public float timeOut = 5.0f;
	public bool IsBullet;
	public GameObject attackerObj;
	public AudioSource explosionSound;
	public BoxCollider collider;
	// Use this for initialization
	void Start () 
	{
		// The fuse is purely timed, so the grenade explodes whether or not it touched anything.
		this.Invoke("Explode", 2.8f);

	}
	/// <summary>
	/// Only fires once the coroutine has enabled the collider. A "gernade"-tagged target is damaged
	/// through the AiController on its parent, and the Player through PlayerAnimatorController with
	/// a fixed 30.
	/// </summary>
	void OnTriggerEnter(Collider target)
	{

		if (target.gameObject.tag.Equals("gernade")) 
		{

						target.gameObject.GetComponentInParent<AiController> ().EnemyHitWithGernade (attackerObj);
						body.SetActive (false);
		}
		if (target.gameObject.tag.Equals("Player")) 
		{
			target.gameObject.GetComponent<PlayerAnimatorController> ().EnemyHitWithBullet (attackerObj, 30f);



		}
		if (target.gameObject.tag.Equals("Door")) 
		{
			int chanceProbabilty = Random.Range (0, 30);
			if (chanceProbabilty < 15) {
			}
			
		}

	}
	
	void KillObject()
	{
		ParticleEmitter emitter = gameObject.GetComponentInChildren<ParticleEmitter>();
		if (emitter != null)
			emitter.emit = false;    // particles stay where they are
		
		ParticleAnimator animator = gameObject.GetComponentInChildren<ParticleAnimator>();
		if (animator != null)
			animator.autodestruct = true;
		
		// Detach children - We do this to detach the splash effect (it should automaticall die)
		this.transform.DetachChildren();
		
		// Kill yourself
		Destroy(gameObject);
	}


	void Explode()
	{
		body.SetActive(false);
		explosionSound.Play ();
		explosionParticle.SetActive(true);
		StartCoroutine (ColliderSizeUp ());
		this.Invoke ("DestroyGernade", 1.5f);
	}
	void DestroyGernade()
	{
		Destroy (this.gameObject);
	}

	public IEnumerator ColliderSizeUp()
	{
		collider.enabled = true;
		// Adds one unit on each axis per frame for ten frames, so a 1x1x1 box ends at 11x11x11 and
		// reaches targets further out on each frame.
		for (int i=0; i<10; i++) {
			yield return new WaitForEndOfFrame();
			Vector3 size=collider.size;
			size.x++;
			size.y++;
			size.z++;
			collider.size=size;
			
		}
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

}
