/*
 * Runs a melee character, usually an enemy bot, through a small state machine, and also handles
 * its damage, floating damage numbers and death. Enemies call CheckState every frame. Chase
 * measures the distance to the target, lets CheckPlayerRange flip the animator's attack and strafe
 * flags, and steers the rigidbody along a NavMesh path. Animation events land hits on the target's
 * PlayerAnimatorController and clear isAttacking after a delay. Every hit method shares botStats
 * health, isDead and initialHealth; once health reaches zero, each one that runs its death branch
 * swaps in the ragdoll, hides the minimap item and reports the death either over Photon or through
 * OffLineBotController. When isEnemy is false, the same death path calls pl_Controller instead.
 */
using UnityEngine;
using System.Collections;
using System;

public class AiController : MonoBehaviour
{

    /// <summary>
    /// CheckState acts only on Idle, Chase and Return. Death, None and the last value fall through
    /// the switch, which is how a dead bot stops moving.
    /// </summary>
    public enum BotState
    {
        None,
        Idle,
        Chase,
        Return,
        Death,
        Petrolling

    }
    /// <summary>
    /// Starting in Idle keeps an enemy still until OnTriggerEnter or ChangeState moves it to Chase.
    /// </summary>
    public BotState botState = BotState.Idle;
    public Rigidbody botRigidBody;
    public GameObject target;
    public Animator botAnim;
    public bool isAttacking;
    /// <summary>
    /// Mirrors the animator float "pForward": 0 while idle or attacking, 1 while following a path.
    /// </summary>
    private float forwardValue;
    public float jumpPower = 8.0f;
    /// <summary>
    /// Reset to 0 each time StartAttack begins a new attack.
    /// </summary>
    public float attackTimer;
	/// <summary>
	/// Between attackDisatnce and this value CheckPlayerRange makes the bot strafe; beyond it the
	/// range check changes nothing.
	/// </summary>
	private float strafeDistance = 10.0f;
	/// <summary>
	/// Below this distance the bot attacks. Path movement only happens beyond this value plus 1.
	/// </summary>
	public float attackDisatnce = 2.0f;
	public float attackTimerTarget = 1.0f;
    public JalriTec.HealthUI healthUI;
    public JalriTec.Stats botStats;
    /// <summary>
    /// Replaced in Start by the real starting health, which then serves as the denominator of every
    /// health bar update.
    /// </summary>
    private int initialHealth = 100;

	public bool isEnemy;
    public PlayerController pl_Controller;
    public JalriTec.AudioManagerGAME m_AudioMan;
    public bool isDead;
    public bl_MiniMapItem mapItem;
	/// <summary>
	/// When false, the storm coroutine applies 5 damage on each one-second tick.
	/// </summary>
	public bool isBotInRadius = true;
	private bool isAlive = true;
    public CharacterRenderInCamera characterRenderInCam;
    public GameObject playerRagdollObject;
    public GameObject playerObject;
    /// <summary>
    /// Recomputed in ChaseState on each Chase frame before CheckPlayerRange reads it.
    /// </summary>
    private float distance = 99.0f;

	// Use this for initialization
	void Start () {
		// The storm loop never exits on its own, so it keeps ticking for as long as Unity runs
		// this coroutine.
		if (isEnemy) 
		{
            StartCoroutine(BotOutSideStorm());
        }

        // Must be read before any damage lands, or the bar ratio is wrong. Example: start 150,
        // later health 60 gives a bar of 0.4.
        initialHealth = botStats.health;
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player");
        }
        // The tag lookup finds nothing if the player object doesn't exist yet, so GetTarget
        // retries once a second later.
        Invoke("GetTarget", 1.0f); 
	}

    // Update is called once per frame
    void Update()
    {
        // Only enemies think each frame; other instances react only to hits and animation events.
        if(isEnemy)
        {
            CheckState();
        }
    }

	public void GetTarget()
    {
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player");
        }
    }

    /// <summary>
    /// Runs one step of the new state at once instead of waiting for the next Update.
    /// </summary>
    public void ChangeState(BotState bot_State)
    {
        botState = bot_State;
        CheckState();
    }

	/// <summary>
	/// These references are overwritten on every healthEffect call, so they always point at the
	/// most recently spawned number.
	/// </summary>
	public TextMesh DamageText;
    public TextMesh DamageChildText;

    public GameObject damgePrefab;
    public GameObject DamagePos;

    public GameObject damageObject;

	/// <summary>
	/// Gets the hit animation name from hitType, e.g. 2 gives "TakeHit2". Order: spawn the number,
	/// play the hit, then CheckHealth applies the damage. Nothing happens once health is 0 or
	/// below.
	/// </summary>
	public void GetHit(int hitType, float damage, GameObject attacker)
    {
		// For enemies the && short-circuits, so the PlayerAnimatorController lookup only runs on
		// player-side instances; a blocking player takes no hit at all.
		if (!isEnemy &&  GetComponent<PlayerAnimatorController>().block) {
			return;
		} 

        if(botStats.health > 0)
		{
            string hitAnimName = "TakeHit" + hitType.ToString();
            healthEffect(damage);
            // A zero-length cross-fade at normalized time 0 on layer 0 restarts the hit clip
            // instantly, even if it is already playing.
            botAnim.CrossFade(hitAnimName, 0.0f, 0, 0.0f);
            CheckHealth(damage, attacker);
        }

    }

    public void CheckState()
    {
        switch(botState)
        {
            case BotState.Idle: IdleState();
                break;
                case BotState.Chase:
                ChaseState();
                break;
                case BotState.Return: ReturnState();
                break;

        }
    }
	/// <summary>
	/// Sets only the animator float; the rigidbody velocity is left as it was.
	/// </summary>
	public void IdleState()
	{
        forwardValue = 0.0f;
        botAnim.SetFloat("pForward", forwardValue);
    }



	/// <summary>
	/// Two timers: the attack flag drops at 0.5 s and isAttacking clears 0.5 s after that through
	/// Delay, while the firing sound is muted at 0.7 s.
	/// </summary>
	public void EndFiringAttack()
	{this.Invoke ("MuteFiring", 0.7f);
		this.Invoke ("AttackEndEvent",0.5f);
    }
	public void MuteFiring()
	{
		// Requires an EnemyWithGun component on this same object.
		GetComponent<EnemyWithGun> ().fireController.firingSound.mute = true;
	}
	public void AttackEndEvent()
	{
		
		// The animator flag drops now, but isAttacking stays true for another 0.5 s, so
		// StartAttack cannot retrigger in between.
		Invoke ("Delay", 0.5f);
		botAnim.SetBool(JalriTec.HashIDs.Attack1Bool, false);

    }
    public void ChaseState()
    {
		// EnemyPetrolling is turned off when a chase begins and is not turned back on anywhere in
		// this class.
		if (gameObject.GetComponent<EnemyPetrolling> ()) {
			gameObject.GetComponent<EnemyPetrolling> ().enabled = false;
		}
        if (target == null)
        {
            target = GameObject.FindGameObjectWithTag("Player");
        }
        // Refreshed each chase frame; AttackHitEvent uses it to deliver damage.
        playerAnimatorController = target.GetComponent<PlayerAnimatorController>();

		distance = Vector3.Distance (transform.position, target.transform.position);
		// The range check runs before movement, so the attack and strafe flags match this frame's
		// distance.
		CheckPlayerRange ();
		// Example: with attackDisatnce 2 the bot only steers when more than 3 units away. Between
		// 2 and 3 this branch does nothing.
		if (distance > (attackDisatnce + 1)) {
			UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath ();
			// Area mask -1 allows every NavMesh area. corners[0] is the start position and
			// corners[1] is the next waypoint; when no path is found, fewer than two corners exist
			// and no steering happens.
			UnityEngine.AI.NavMesh.CalculatePath (transform.position, target.transform.position, -1, path);	

			if (path.corners.Length > 1) {
				Vector3 direction = path.corners [1] - transform.position;
                direction.Normalize ();
                // Replaces the whole velocity, vertical part included, with a unit vector, giving
                // 1 unit per second toward the waypoint.
                botRigidBody.velocity = direction;
                transform.LookAt (path.corners [1]);
                forwardValue = 1.0f;
                botAnim.SetFloat("pForward", forwardValue);
            }
		} 
		else 
		{
		}

    }


    public void AlertState()
    {

    }

    public void ReturnState()
    {

    }


	/// <summary>
	/// Example with attackDisatnce 2 and strafeDistance 10: 1.5 attacks, 5 strafes, 12 changes
	/// nothing. A distance of exactly 2 matches neither test.
	/// </summary>
	public void CheckPlayerRange()
    {
		if (distance < attackDisatnce) 
		{
            StartAttack(); 
		}
		if ((distance < strafeDistance) && (distance > attackDisatnce)) 
		{
			// Entering the strafe band cancels a running attack at once, without waiting for
			// Delay.
			isAttacking = false;
            botAnim.SetBool(JalriTec.HashIDs.Attack1Bool, false);
            botAnim.SetBool(JalriTec.HashIDs.StrafeBool, true);
        }
    }

	/// <summary>
	/// The isAttacking guard stops the per-frame calls from restarting the attack. The flag is
	/// cleared again by Delay, ResetAttacking or the strafe band.
	/// </summary>
	public void StartAttack()
    {
		if (!isAttacking) 
		{
            forwardValue = 0.0f;
            botAnim.SetFloat("pForward", forwardValue);
            attackTimer = 0.0f;
			isAttacking = true;
			forwardValue = 0.0f;
            botAnim.SetBool(JalriTec.HashIDs.StrafeBool, false);
            botAnim.SetBool(JalriTec.HashIDs.Attack1Bool, true);
        }
    }



    public void ResetAttacking()
    {
        isAttacking = false;
    }

    public void AttackStartEvent(AnimationEvent e)
    {

    }

    /// <summary>
    /// The animation event carries the hit type in intParameter and the damage in floatParameter; a
    /// target whose health is already 0 is skipped.
    /// </summary>
    public void AttackHitEvent(AnimationEvent e)
    {
        if(playerAnimatorController != null && playerAnimatorController.PlayerStats.health > 0)
        {
            playerAnimatorController.GetHit(e.intParameter, e.floatParameter);
        }
    }
	public  void AttackComboEndEvent(AnimationEvent e)
	{
		// After a combo the bot waits 1.0 s before it may attack again, twice as long as after
		// AttackEndEvent.
		Invoke ("Delay", 1.0f);
		botAnim.SetBool (JalriTec.HashIDs.Attack1Bool,false);

    }

	public void Delay()
	{
		isAttacking = false;
	}


	/// <summary>
	/// Only sets the state; the next Update picks it up through CheckState.
	/// </summary>
	public void OnTriggerEnter(Collider col)
	{
		if (col.tag.Equals ("Player") && !isDead) {
			// A player entering the trigger starts the chase, unless the bot is already dead.
			botState = BotState.Chase;
		}
	}



    /// <summary>
    /// Does nothing while healthUI is null. If health is above 0, damage is applied and the death
    /// path runs if health falls to 0 or below. If health is already at or below 0, the death path
    /// runs without applying damage, which GetHit never triggers because it only calls this above
    /// 0.
    /// </summary>
    public void CheckHealth(float damage, GameObject attacker)
    {
        if (healthUI == null)
            return;

        if (botStats.health > 0)
        {
            JalriTec.GameUtils.CalculateDamage(botStats, damage);
            m_AudioMan.playAttackHitSound(); 
            if (botStats.health <= 0)
            {
				if (characterRenderInCam != null) {
					characterRenderInCam.enabled = false;
				}
				mapItem.HideItem();
                isDead = true;
                if (isEnemy)
                {
                    if (!GameConstants.isOffLineMode)
                    {
                        GetComponent<BotBehaviorController>().iAmDied();
                        PhotonView botView = this.GetComponent<PhotonView>();
                        if (botView)
                        {
                            // The attacker must carry a PhotonView. The RPC runs on every client
                            // with the bot's viewID serialised to JSON.
                            PhotonView attackerView = attacker.GetComponent<PhotonView>();
                            string jsonView = JsonController.GetJSONFromObject(botView.viewID);
                            attackerView.RPC("IncrementScoreBot", PhotonTargets.All, jsonView);
                        }



                    }
                    else
                    {
                        GetComponent<OffLineBotController>().EnemyDeath();
                    }
                    botState = BotState.Death;
                    botAnim.enabled = false;
                    // Ragdoll swap: the animator stops, the ragdoll appears and the live model is
                    // hidden.
                    playerRagdollObject.SetActive(true);
                    playerObject.SetActive(false);



                }
                else
                {
                    pl_Controller.PlayerDeath(attacker);
                    botAnim.SetBool(JalriTec.HashIDs.Attack1Bool, false);
                    botState = BotState.Death;
                    botAnim.enabled = false;
                    playerRagdollObject.SetActive(true);
                    playerObject.SetActive(false);
                }
                
            }
            // The float cast keeps the ratio fractional, e.g. 40 / 100 gives 0.4. Integer division
            // would give 0. initialHealth is the health read in Start, not a fixed 100.
            healthUI.scaleX = (float)botStats.health / initialHealth;
        }
        else
        {
			if (characterRenderInCam != null) {
				characterRenderInCam.enabled = false;
			}
            isDead = true;
            if (isEnemy)
            {
                if (!GameConstants.isOffLineMode)
                {
                    GetComponent<BotBehaviorController>().iAmDied();

                    PhotonView botView = this.GetComponent<PhotonView>();
                    if (botView)
                    {
                        PhotonView attackerView = attacker.GetComponent<PhotonView>();
                        string jsonView = JsonController.GetJSONFromObject(botView.viewID);
                        attackerView.RPC("IncrementScoreBot", PhotonTargets.All, jsonView);
                    }

                    mapItem.HideItem();
                }
                else
                {
                    GetComponent<OffLineBotController>().EnemyDeath();
                }
                botState = BotState.Death;
                botAnim.enabled = false;
                playerRagdollObject.SetActive(true);
                playerObject.SetActive(false);



            }
            else
            {
                pl_Controller.PlayerDeath(attacker);
                botAnim.SetBool(JalriTec.HashIDs.Attack1Bool, false);
                botState = BotState.Death;
                botAnim.enabled = false;
                playerRagdollObject.SetActive(true);
                playerObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// The isDead guard makes hits on a dead bot do nothing. Random.Range(0, 4) with ints yields 0
    /// to 3, giving "TakeHit0" to "TakeHit3". Damage goes to the Stats fetched here while health is
    /// read from botStats, so the two must be the same component.
    /// </summary>
    public void EnemyHitWithBullet(GameObject attacker, float damage = 30.0f)
    {
        if (!isDead)
        {
            string hitAnimName = "TakeHit";

            hitAnimName = hitAnimName + UnityEngine.Random.Range(0, 4);
            botAnim.CrossFade(hitAnimName, 0.0f, 0, 0.0f);
            healthEffect(damage);
            // Damage defaults to 30 when the caller leaves it out.
            JalriTec.GameUtils.EnemyBulletDamage(GetComponent<JalriTec.Stats>(), damage);

            if (botStats.health <= 0)
            {
                botState = BotState.Death;
                botAnim.enabled = false;
                playerRagdollObject.SetActive(true);
                playerObject.SetActive(false);


                if (characterRenderInCam != null)
                {
                    characterRenderInCam.enabled = false;
                }
                mapItem.HideItem();
                isDead = true;
                if (!isEnemy)
                {
                    pl_Controller.PlayerDeath(attacker);
                    botAnim.SetBool(JalriTec.HashIDs.Attack1Bool, false);
                    botState = BotState.Death;
                    botAnim.enabled = false;
                    playerRagdollObject.SetActive(true);
                    playerObject.SetActive(false);
                }
                else
                {
                    if (!GameConstants.isOffLineMode)
                    {
                        GetComponent<BotBehaviorController>().iAmDied();
                        PhotonView botView = this.GetComponent<PhotonView>();
                        if (botView)
                        {
                            PhotonView attackerView = attacker.GetComponent<PhotonView>();
                            string jsonView = JsonController.GetJSONFromObject(botView.viewID);
                            attackerView.RPC("IncrementScoreBot", PhotonTargets.All, jsonView);
                        }

                        // The online-kill achievement is counted on the bullet, RPG and grenade
                        // death paths, not in CheckHealth or the storm path.
                        SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.ONLINEKILLS, 1);
                    }
                    else
                    {
                        GetComponent<OffLineBotController>().EnemyDeath();
                    }
                    botState = BotState.Death;
                    botAnim.enabled = false;
                    playerRagdollObject.SetActive(true);
                    playerObject.SetActive(false);



                }
            }
            // The hit sound and bar update run on every hit that gets past the isDead guard,
            // including the killing one.
            m_AudioMan.playAttackHitSound();

            healthUI.scaleX = (float)botStats.health / initialHealth;
        }

    }
    /// <summary>
    /// No isDead check comes first, so the animation, number and damage also apply to a dead bot.
    /// Only the death block is guarded, so the death is reported once.
    /// </summary>
    public void EnemyHitWithRpg(GameObject attacker)
    {
        string hitAnimName = "TakeHit";

        hitAnimName = hitAnimName + UnityEngine.Random.Range(0, 4);
        botAnim.CrossFade(hitAnimName, 0.0f, 0, 0.0f);
        // A fixed 100 damage shows as the two numbers "10" and "0".
        healthEffect(100.0f);
        JalriTec.GameUtils.EnemyBulletDamage(GetComponent<JalriTec.Stats>(), 100.0f);

        if (botStats.health <= 0 && !isDead)
        {
            botState = BotState.Death;
            botAnim.enabled = false;
            playerRagdollObject.SetActive(true);
            playerObject.SetActive(false);
            if (characterRenderInCam)
            {
                characterRenderInCam.enabled = false;
            }
            mapItem.HideItem();
            isDead = true;
            if (!isEnemy)
            {
                pl_Controller.PlayerDeath(attacker);
                botAnim.SetBool(JalriTec.HashIDs.Attack1Bool, false);
                botState = BotState.Death;
                botAnim.enabled = false;
                playerRagdollObject.SetActive(true);
                playerObject.SetActive(false);
            }
            else
            {


                if (!GameConstants.isOffLineMode)
                {
                    GetComponent<BotBehaviorController>().iAmDied();


                    PhotonView botView = this.GetComponent<PhotonView>();
                    if (botView)
                    {
                        PhotonView attackerView = attacker.GetComponent<PhotonView>();
                        string jsonView = JsonController.GetJSONFromObject(botView.viewID);
                        attackerView.RPC("IncrementScoreBot", PhotonTargets.All, jsonView);
                    }

                    SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.ONLINEKILLS, 1);
                }
                else
                {
                    GetComponent<OffLineBotController>().EnemyDeath();
                }
                botState = BotState.Death;
                botAnim.enabled = false;
                playerRagdollObject.SetActive(true);
                playerObject.SetActive(false);



            }

        }

        healthUI.scaleX = (float)botStats.health / initialHealth;

    }

    /// <summary>
    /// Applies 100 damage with no animation, number, death check or bar update.
    /// </summary>
    void gernadeDamage()
    {
        JalriTec.GameUtils.EnemyBulletDamage(GetComponent<JalriTec.Stats>(), 100.0f);

    }
    /// <summary>
    /// Follows the same sequence as EnemyHitWithRpg, with the same fixed 100 damage.
    /// </summary>
    public void EnemyHitWithGernade(GameObject attacker)
    {
        
        string hitAnimName = "TakeHit";

        hitAnimName = hitAnimName + UnityEngine.Random.Range(0, 4);
        botAnim.CrossFade(hitAnimName, 0.0f, 0, 0.0f);
        healthEffect(100.0f);
        JalriTec.GameUtils.EnemyBulletDamage(GetComponent<JalriTec.Stats>(), 100.0f);

        if (botStats.health <= 0 && !isDead)
        {
            botState = BotState.Death;
            botAnim.enabled = false;
            playerRagdollObject.SetActive(true);
            playerObject.SetActive(false);
            if (characterRenderInCam)
            {
                characterRenderInCam.enabled = false;
            }
            mapItem.HideItem();
            isDead = true;
            if (!isEnemy)
            {
                pl_Controller.PlayerDeath(attacker);
                botAnim.SetBool(JalriTec.HashIDs.Attack1Bool, false);
                botState = BotState.Death;
                botAnim.enabled = false;
                playerRagdollObject.SetActive(true);
                playerObject.SetActive(false);
            }
            else
            {


                if (!GameConstants.isOffLineMode)
                {
                    GetComponent<BotBehaviorController>().iAmDied();


                    PhotonView botView = this.GetComponent<PhotonView>();
                    if (botView)
                    {
                        PhotonView attackerView = attacker.GetComponent<PhotonView>();
                        string jsonView = JsonController.GetJSONFromObject(botView.viewID);
                        attackerView.RPC("IncrementScoreBot", PhotonTargets.All, jsonView);
                    }

                    SingeltonBase<AchievementsManager>.Instance.IncrementAchievement(AchievementInfo.AchievementType.ONLINEKILLS, 1);
                }
                else
                {
                    GetComponent<OffLineBotController>().EnemyDeath();
                }
                botState = BotState.Death;
                botAnim.enabled = false;
                playerRagdollObject.SetActive(true);
                playerObject.SetActive(false);



            }

        }

        healthUI.scaleX = (float)botStats.health / initialHealth;

    }


    /// <summary>
    /// Storm deaths do not check offline mode, send no score RPC, count no achievement and leave
    /// the health bar unchanged.
    /// </summary>
    public void BotOutSideStormStartDamage()
    {
        JalriTec.GameUtils.EnemyBulletDamage(GetComponent<JalriTec.Stats>(), 5.0f);

        if (botStats.health <= 0 && !isDead)
        {
            isDead = true;

            GetComponent<BotBehaviorController>().iAmDied();


            PhotonView botView = this.GetComponent<PhotonView>();
            if (botView)
            {
            }

            mapItem.HideItem();

            botState = BotState.Death;
            botAnim.enabled = false;
            playerRagdollObject.SetActive(true);
            playerObject.SetActive(false);

        }
    }

	/// <summary>
	/// Each pass applies storm damage only while the bot is outside the radius, then waits one
	/// second.
	/// </summary>
	IEnumerator BotOutSideStorm()
	{

		while (true) {
			if (!isBotInRadius) {
				BotOutSideStormStartDamage();
			}


			yield return new WaitForSeconds (1.0f);
		}
	}



    public GameObject Parachute;
    public PlayerAnimatorController playerAnimatorController;

    public bool isEnemyGun;


    #region DAMAGE

    /// <summary>
    /// Splits the damage into tens and units shown on two TextMeshes, e.g. 37 gives "3" and "7", 5
    /// gives "0" and "5". Convert.ToInt32 rounds half to even, so 37.5 becomes 38.
    /// </summary>
    public void healthEffect(float damage)
    {
        

        int damageTens = Convert.ToInt32(damage) / 10;
        int damageUnits = Convert.ToInt32(damage) % 10;


        
       

        // The prefab is spawned at DamagePos and parented to this object. It needs a TextMesh on
        // itself and on child 0, each with a Rigidbody.
        damageObject = Instantiate(damgePrefab, DamagePos.transform.position, Quaternion.identity);
        damageObject.transform.SetParent(gameObject.transform);
        DamageText = damageObject.GetComponent<TextMesh>();
        DamageChildText = damageObject.transform.GetChild(0).GetComponent<TextMesh>();
        DamageText.text = damageTens.ToString();
        DamageChildText.text = damageUnits.ToString();

        

      


        // Ten calls of 20 upward force each add up to 200 on each number within this one frame.
        for (int i = 0; i < 10; i++)
        {
            DamageText.GetComponent<Rigidbody>().AddForce(Vector3.up * 20.0f);
            DamageChildText.GetComponent<Rigidbody>().AddForce(Vector3.up * 20.0f);
        }

        // The delayed push acts on whatever DamageText points to after 0.3 s, so rapid hits move
        // only the newest pair.
        Invoke("GravityDisabled", 0.3f);
    }
    public void GravityDisabled()
    {
        // The tens digit drifts left and the units digit drifts right, pulling the two numbers
        // apart.
        DamageText.GetComponent<Rigidbody>().AddForce(Vector3.right * -50.0f);
        DamageChildText.GetComponent<Rigidbody>().AddForce(Vector3.right * 50.0f);
    } 
    #endregion

}
