/*
 * Spins the object each physics step about a local axis picked by Direction, at speed degrees per
 * second. When isFirstAidBag is set, Start also begins a looping scale pulse, which runs alongside
 * the spin.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	
	public enum Directions
	{
		UP = 0,
		DOWN = 1,
		LEFT = 2,
		RIGHT = 3,
		FORWARD =4,
		BACK = 5,
		ALL = 6
	};
	public Directions Direction;
	public bool isFirstAidBag;
	/// <summary>
	/// Degrees per second; a negative value reverses the spin.
	/// </summary>
	public float speed = 100;
	private float AnimationScale = 1.3f;
	private float AnimationDuration = .5f;

	// Use this for initialization
	void Start () 
	{
		if(isFirstAidBag)
		{
			// Pulses between the scale held at Start and 1.3 times it. AnimationDuration is the
			// duration of each half-cycle in seconds.
			LeanTween.scale(gameObject, gameObject.transform.localScale*AnimationScale, AnimationDuration).setLoopPingPong ();
		}
	
	}
	
	void FixedUpdate ()
	{
		if(Direction == Directions.UP)
		{
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so speed 100 with a 0.02 s
			// step adds 2 degrees per call. Multiplying on the right turns about the object's own
			// local axis.
			transform.localRotation *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.up);
		}
		else if(Direction == Directions.DOWN)
		{
			// DOWN reverses UP, as LEFT reverses RIGHT and BACK reverses FORWARD.
			transform.localRotation *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.down);
		}
		else if(Direction == Directions.LEFT)
		{
			transform.localRotation  *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.left);
		}
		else if(Direction == Directions.RIGHT)
		{
			transform.localRotation  *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.right);
		}
		else if(Direction == Directions.FORWARD)
		{
			transform.localRotation  *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.forward);
		}
		else if(Direction == Directions.BACK)
		{
			transform.localRotation  *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.back);
		}
		else if(Direction == Directions.ALL)
		{
			// Spins about the local diagonal axis (1, 1, 1).
			transform.localRotation  *= Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.one);
		}
	}

}
