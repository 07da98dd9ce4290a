/*
 * Drives one weapon. Fire starts the FireAction coroutine, which branches on weapon kind (player
 * gun, bot, melee, bow, fishing rod), plays sound and animation, spends magazine rounds and starts
 * WeaponRecharge when a magazine runs empty. Update runs the per-frame state: swing timers that
 * raise the controller's shared `isAttacking` flag, pull timers that set `bowIsPulled` for bow and
 * rod, the fishing bite roll, minigun spin decay, the muzzle effect and the flare lifetime.
 * FireType does the hit itself, either a jittered raycast from screen centre or enabling the
 * controller's melee trigger. `canFire` blocks a second FireAction while one is waiting.
 */
using UnityEngine;
using System.Collections;

public class Weapon : MonoBehaviour
{
    //fish
    public ItemType itemType;
    /// <summary>
    /// Its `tipCollider` is enabled only while the line is cast.
    /// </summary>
    public Fishing fishing;
    public float fishTime = 20f;
    /// <summary>
    /// A catch happens when Random.value is above this, so 0.2 catches on about 80% of rolls.
    /// </summary>
    public float fishingChance = 0.2f;
    public bool fishIsCaught = false;
    /// <summary>
    /// Decremented in Update only while the line is pulled and the timer is positive; reaching zero
    /// rolls the catch.
    /// </summary>
    public float fishTimer;
	//Bow
    public Transform arrowPlace;
    /// <summary>
    /// For player bows left unset, Start loads it from Resources.
    /// </summary>
    public Object arrowPrefab;
    public GameObject arrowObject;
    public Arrow arrow;
    /// <summary>
    /// Shared by bow and rod: positive while drawing or casting, and `bowIsPulled` becomes true on
    /// the frame it reaches zero.
    /// </summary>
    private float bowPullTimer;
    public float bowPullTime = 1f;
    public bool bowIsPulled = false;

    public string[] animationStrings = new string[]
    {
        "punch",
        "attack1",
        "attack2",
        "attackSpear"
    };

    /// <summary>
    /// Time left in the current melee swing; set to `swingTime` by FireType.
    /// </summary>
    private float swingTimer;
    public float swingTime = 1f;
    public bool swingDone = true;
    public bool isBot = false;
    public bool hasSound = false;
    public bool isActive = false;

    public string weaponName;
    public int baseDamage;
    public float Durability;
    public float DurabilityMax;

    /// <summary>
    /// Computed once in Start, so later changes to `baseDamage` or `DamageCoaf` are not picked up.
    /// Example: 10 × 1.5 = 15, and hits then roll between 7.5 and 15.
    /// </summary>
    public float damage;
    public float DamageCoaf;
    /// <summary>
    /// Wood and stone multipliers that WeaponTrigger applies to `baseDamage` when hitting trees.
    /// </summary>
    public float ResourcesCoafW;
    public float ResourcesCoafS;

    /// <summary>
    /// Rounds left in the loaded magazine; `bulletsMag` counts spare magazines and `bulletsMagSize`
    /// is the refill amount.
    /// </summary>
    public int bulletsInMag;
    public int bulletsMag;
    public int bulletsMagSize;
    public float shootDelay;
    public float rechargeDelay;
    public GameObject weaponObject;
    public bool canFire = true;
    /// <summary>
    /// Energy spent per melee swing; a swing needs energy strictly above this.
    /// </summary>
    public int weight = 10;

    private AudioSource sound;
    public AudioClip soundFire;
    public AudioClip soundRecharge;

    public WeaponType weaponType;
    public float weaponGranade_force;
    public float weaponGranade_forceH;
    public float weaponGranade_rotation;
    public GameObject bulletPrefab;
    public bool isFlare;

    public WeaponController wp;
    public PlayerController playerController;
    /// <summary>
    /// Counted in frames, not seconds.
    /// </summary>
    int flareTime;

    public float attackDistance = 100f;
    /// <summary>
    /// Spread scale: each shot adds up to ±OFFSET to the ray direction's x and y.
    /// </summary>
    public float OFFSET;
    private float fireBallTime = 0.1f;

    public bool recharging= false;

    public bool isMiniGun = false;
    public Transform MiniGun_gun;
    public float MiniGun_speed;
    /// <summary>
    /// Degrees the minigun barrel turns per frame.
    /// </summary>
    float miniGunSpin=0;
    public bool fireBall;
    public GameObject fireP;
    float fireBallTimer;

    public Animator animator;
    public AnimationType animationType;
    /// <summary>
    /// Used to cancel a cast when the player moves.
    /// </summary>
    public Rigidbody playerRbody;

    void Start()
    {
        // Example of the product: `baseDamage` 10 with `DamageCoaf` 2 gives 20.
        damage = baseDamage * DamageCoaf;
        sound = GetComponent<AudioSource>();
		wp = GetComponentInParent<WeaponController>();
        if (!isBot)
        {
            if (wp != null) playerController = wp.GetComponent<PlayerController>();
            if (weaponType == WeaponType.Bow && arrowPrefab == null) arrowPrefab = Resources.Load("Prefabs/ArrowPrefab");
            // Depends on `playerController` having been found on the `WeaponController` above.
            if (weaponType == WeaponType.FishingRod && playerRbody == null) playerRbody = playerController.GetComponent<Rigidbody>();
        }
    }
    public void SetActive(bool on)
    {
        if (on)
        {
            isActive = true;
            if (animator != null)
            {
                animator.SetTrigger("ChangeWeapon");
                // The enum value of `animationType` becomes the animator's Pose; bow and rod use
                // Pose + 1 for their release animation.
                animator.SetFloat("Pose", (float)animationType);
            }
        }
        else
        {
            isActive = false;
        }
        if (weaponObject != null) weaponObject.SetActive(on);
        // GameController is notified on both equip and unequip.
        GameController.Instance.UpdateBulletsAsMoney(this);

    }

    public void Fire()
    {
        // While a FireAction waits, `canFire` is false, so holding fire gives one shot per
        // `shootDelay`.
        if (isActive && canFire)
        {
            StartCoroutine("FireAction");
        }
    }

    private IEnumerator FireAction()
    {
        // Player guns fire only with a round in the magazine; an empty gun just waits for
        // WeaponRecharge.
        if (bulletsInMag > 0 && weaponType == WeaponType.Gun && !isBot)
        {
            canFire = false;
            bool rechargeCheck = false;
            if (fireBall)
            {
                fireBallTimer = fireBallTime;
                fireP.SetActive(true);
            }

            if (hasSound)
            {
                sound.clip = soundFire;
                sound.Play();
            }
            FireType();
            bulletsInMag--;
            // In bullets-as-money mode, each shot also costs one point of score.
            if (GameController.Instance.bulletsAsMoney)
                GameController.Instance.scores -= 1;

            yield return new WaitForSeconds(shootDelay);

            // The emptiness check comes after the delay, so the last shot's cooldown finishes
            // before the reload starts. WeaponRecharge keeps `canFire` false until it refills.
            if (bulletsInMag == 0)
            {
                rechargeCheck = true;
            }
            if (rechargeCheck)
            {
                StartCoroutine("WeaponRecharge");
            }
            else
            {
                canFire = true;
            }
        }
        // A bot shot ignores ammo and only waits `shootDelay`.
        if (isBot)
        {
            canFire = false;
            if (hasSound)
            {
                sound.clip = soundFire;
                sound.Play();
            }
				
            FireType();
            yield return new WaitForSeconds(shootDelay);
            canFire = true;
        }
        else if (weaponType == WeaponType.Melee && playerController.playerData.energyCurrent > weight)
        {
            canFire = false;
            if (hasSound)
            {
                sound.clip = soundFire;
                sound.Play();
            }
            FireType();
            playerController.playerData.ChangeEnergy(-weight);
            yield return new WaitForSeconds(shootDelay);
            canFire = true;
        }
        // The bow works in two calls. The first nocks an arrow and starts the pull timer. After
        // Update marks the pull done, the next call (through ReleaseBow, since `canFire` is now
        // false) shoots and spends a round.
        if (weaponType == WeaponType.Bow && bulletsInMag > 0)
        {
            
            if (bowIsPulled)
            {
                arrow.Shoot();
                bowIsPulled = false;
                bool rechargeCheck = false;
                if (hasSound)
                {
                    sound.clip = soundFire;
                    sound.Play();
                }
                if (animator != null)
                {
                    animator.SetTrigger("Attack");
                    animator.SetFloat("Pose", (float)animationType + 1);
                }
                bulletsInMag--;
                if (GameController.Instance.bulletsAsMoney)
                    GameController.Instance.scores -= 1;
                yield return new WaitForSeconds(shootDelay);

                if (bulletsInMag == 0)
                {
                    rechargeCheck = true;
                }
                if (rechargeCheck)
                {
                    StartCoroutine("WeaponRecharge");
                }
                else
                {
                    canFire = true;
                }
            }
            else
            {
                // The arrow is parented to `arrowPlace` with zeroed local position and rotation,
                // so it follows the hand while drawn.
                arrowObject = Instantiate(arrowPrefab, arrowPlace.position, arrowPlace.rotation) as GameObject;
                arrowObject.transform.parent = arrowPlace;
                arrowObject.transform.localPosition = Vector3.zero;
                arrowObject.transform.localRotation = Quaternion.identity;
                arrow = arrowObject.GetComponentInChildren<Arrow>();
                canFire = false;
                if (hasSound)
                {
                    sound.clip = soundFire;
                    sound.Play();
                }
                if (animator != null)
                {
                    animator.SetTrigger("Attack");
                    animator.SetFloat("Pose", (float)animationType);
                }

                bowPullTimer = bowPullTime;
            }
        }

		// The rod also works in two calls: the first casts and enables the tip collider, and the
		// second reels in, looting a fish if the Update roll succeeded.
		if (weaponType == WeaponType.FishingRod)
		{
			if (bowIsPulled)
			{
                if (fishIsCaught)
                {
                    GameController.Instance.LootTheItem(ItemType.Fish);
                    fishIsCaught = false;
                }       
                bowIsPulled = false;
                if (hasSound)
                {
                    sound.clip = soundFire;
                    sound.Play();
                }
                if (animator != null)
                {
                    animator.SetTrigger("Attack");
                    animator.SetFloat("Pose", (float)animationType + 1);
                }

                // `canFire` is reset at once after reeling, so the next Fire can cast again.
                canFire = true;
                fishing.tipCollider.enabled = false;
            }
			else
			{
                canFire = false;
                if (hasSound)
				{
					sound.clip = soundFire;
					sound.Play();
				}
				if (animator != null)
				{
					animator.SetTrigger("Attack");
                    animator.SetFloat("Pose", (float)animationType);
				}

				bowPullTimer = bowPullTime;

                fishing.tipCollider.enabled = true;
			}
		}
    }

    /// <summary>
    /// Fires only once the pull is complete; releasing earlier does nothing. Called by
    /// WeaponController.SetFire(false) and by the fishing logic in Update.
    /// </summary>
    public void ReleaseBow()
    {
        if (bowIsPulled)
        {
            StartCoroutine("FireAction");
        }
    }

    /// <summary>
    /// Refills the loaded magazine without spending a spare one.
    /// </summary>
    public void WeaponFix()
    {
        if (bulletsMag > 0)
        {
            bulletsInMag = bulletsMagSize;
        }
    }

    /// <summary>
    /// Instant reload: spends one spare, skips the animation and does not touch the backpack.
    /// </summary>
    public void WeaponRechargeNow()
    {
        if (bulletsMag > 0)
        {
            bulletsMag--;
            canFire = true;

            bulletsInMag = bulletsMagSize;
        }
    }

    /// <summary>
    /// The weapon dips and rises in about five steps each way, each step waiting
    /// `rechargeDelay`/20. Example: `rechargeDelay` 2 means steps of 0.05 units and 0.1 s, so about
    /// 0.5 s down and 0.5 s up. A delay of 0 skips both loops.
    /// </summary>
    private IEnumerator WeaponRecharge()
    {
        canFire = false;
        recharging = true;
            Vector3 pos;
            if (hasSound)
            {
                sound.clip = soundRecharge;
                sound.Play();
            }

            pos = transform.localPosition;
            for (float i = 0; i < rechargeDelay / 2; i += rechargeDelay / 10)
            {
                transform.localPosition += new Vector3(0f, -0.05f * rechargeDelay / 2, 0f);
                yield return new WaitForSeconds(rechargeDelay / 20);
            }
            for (float i = 0; i < rechargeDelay / 2; i += rechargeDelay / 10)
            {
                transform.localPosition += new Vector3(0f, 0.05f * rechargeDelay / 2, 0f);
                yield return new WaitForSeconds(rechargeDelay / 20);
            }
            // Restores the exact start position so rounding in the steps cannot leave the model
            // offset.
            transform.localPosition = pos;
        // With no spare magazine, nothing is refilled and `canFire` stays false until something
        // such as WeaponRechargeNow reloads. Otherwise one bullet item of this weapon's bullet
        // type is removed from the backpack.
        if (bulletsMag > 0)
        {
            InventoryBackpack.Instance.RemoveItem(ItemsSetup.Instance.itemsDictionary[itemType].bullettype);
            bulletsMag--;
            canFire = true;
            bulletsInMag = bulletsMagSize;
            recharging = false;
        }
    }

    void Update()
    {
        // Timers freeze while the game is paused (`timeScale` 0) or the weapon is not equipped.
        if (Time.timeScale > 0 && isActive)
        {
            if (isMiniGun)
            {
                // Spin decays 1.5% per frame and is capped at `MiniGun_speed`; each shot adds 1.75
                // in FireType.
                miniGunSpin *= 0.985f;
                if (miniGunSpin > MiniGun_speed)
                    miniGunSpin = MiniGun_speed;
                MiniGun_gun.Rotate(0f, miniGunSpin, 0f);
            }
            if (fireBall && fireBallTimer > 0f)
            {
                fireBallTimer -= Time.deltaTime;
                if (fireBallTimer <= 0f)
                    fireP.SetActive(false);
            }
            if (weaponType == WeaponType.Melee)
            {
                // While the swing runs, the controller's `isAttacking` is raised. When it ends,
                // the flag drops and the swing is marked done, unless WeaponTrigger already marked
                // it on a hit.
                if (swingTimer > 0)
                {
                    swingTimer -= Time.deltaTime;
                    if (!wp.isAttacking && !swingDone)
                    {
                        wp.isAttacking = true;
                    }
                }
                else
                {
                    if (wp.isAttacking)
                    {
                        wp.isAttacking = false;
                        swingDone = true;
                    }
                }
            }
            if (weaponType == WeaponType.Bow)
            {
                if (bowPullTimer > 0)
                {
                    bowPullTimer -= Time.deltaTime;
                    if (bowPullTimer <= 0)
                    {
                        bowIsPulled = true;
                    }
                }
            }
            if (weaponType == WeaponType.FishingRod)
            {
                if (bowPullTimer > 0)
                {
                    bowPullTimer -= Time.deltaTime;
                    if (bowPullTimer <= 0)
                    {
                        bowIsPulled = true;
                    }
                }
                if (bowIsPulled)
                {
                    if (fishTimer > 0)
                    {
                        // Moving faster than about 0.32 units per second (squared speed above 0.1)
                        // reels in with no catch.
                        if (playerRbody.velocity.sqrMagnitude > 0.1f)
                        {                           
                            fishIsCaught = false;
                            this.ReleaseBow();
                        }
                        fishTimer -= Time.deltaTime;   
                        if (fishTimer <= 0)
                        {
                            if (!fishIsCaught)
                            {
                                if (Random.value > fishingChance)
                                { 
                                    fishIsCaught = true;                                                                
                                }
                                else
                                {
                                    GameController.Instance.lootJournal.AddText("Fail...");
                                }
                            }

                            // Reels in whether or not the roll succeeded, so FireAction can loot
                            // the fish.
                            this.ReleaseBow();
                        }
                    }
                }
            }
        }
        // Outside the pause check, so the flare countdown runs every frame. It lasts 10 frames
        // after the last flare hit.
        if (isFlare)
        {
            if (flareTime > 0) flareTime--;
            else
            {
                if (wp.fireFlare.activeSelf) wp.fireFlare.SetActive(false);
            }
        }
    }

    void FireType()
    {
        if (animator != null)
        {

            // Guns get no Attack trigger here; other kinds share the attack animation.
            if (weaponType != WeaponType.Gun)
            {
                animator.SetTrigger("Attack");
                animator.SetFloat("Pose", (float)animationType);
            }
        }
        if (weaponType == WeaponType.Gun)
        {
            if(isMiniGun)
                miniGunSpin += 1.75f;

            // Aims through the centre of the screen from the main camera, not from the weapon.
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f));
            float rand_Value_X = Random.Range(-1f, 1f) * OFFSET;
            float rand_Value_Y = Random.Range(-1f, 1f) * OFFSET;
            float rand_Value_Z = Random.Range(-1f, 1f) * OFFSET;
            // Only x and y jitter is added to the direction.
            ray.direction += new Vector3(rand_Value_X, rand_Value_Y);
            RaycastHit hit;
            if (Physics.Raycast(ray,out hit,attackDistance))
            {

                Debug.DrawLine(ray.origin, hit.point, Color.red, 0.1f);
                if (isBot)
                {
					// Bots damage only objects tagged Player, and players only objects tagged
					// Animal. Either deals between half and full `damage`; for example 20 gives 10
					// to 20.
					if (hit.collider.tag == "Player")
					{
						hit.transform.GetComponent<PlayerController>().GetHit(Random.Range(damage / 2, damage));
					}
                    else if (isFlare)
                    {
                        // Moves the shared flare effect to the hit point and keeps it for 10
                        // frames.
                        flareTime = 10;
                        if (!wp.fireFlare.activeSelf) wp.fireFlare.SetActive(true);
                        wp.fireFlare.transform.position = hit.point;
                    }
				}
				else
				{
					if (hit.collider.tag == "Animal")
					{
                        BotController bc = hit.transform.GetComponent<BotController>();
                        bc.GetHit(Random.Range(damage / 2f, damage));
					}
                    else if (isFlare)
                    {
                        flareTime = 10;
                        if (!wp.fireFlare.activeSelf) wp.fireFlare.SetActive(true);
                        wp.fireFlare.transform.position = hit.point;
                    }

				}
            }

        }
        if (weaponType == WeaponType.Melee)
        {
            // The trigger stays on until WeaponTrigger turns it off on its first hit.
            wp.meleeTrigger.enabled = true;
            swingTimer = swingTime;
            swingDone = false;
        }
    }
}
