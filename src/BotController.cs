/*
 * Runs a per-frame state machine for a land animal or fish while the game state is Game. Update
 * moves the bot according to its state and rerolls that state every two seconds. Inside
 * DistanceToFollow it chases and attacks, or only watches the player, depending on BehaviourType.
 * GetHit lowers health; at zero, Death pays out score, experience and loot, and DelayedDestroy
 * removes the object. Bots are also destroyed when too far away, outside a border too long, or
 * sunk under the water line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum BotState 
{ 
	Idle = 0,
	Walk = 1,
	Run = 2,
	Attack = 3,
	Death = 4
};

public enum BotType
{
	Animal=0,
	Fish=1
};

/// <summary>
/// Damage turns Calm into Aggressive and Weak into Flee; within follow range, Weak and Flee bots
/// only get runSpeed set to MoveSpeed.
/// </summary>
public enum BotAggressiveness
{
	Calm=0,
	Weak=1,
	Aggressive=2,
	Flee=3
};


public class BotController : MonoBehaviour {

	[Header("Настройка бота")]
	public int Scores = 50;
	public int HealthMax = 10;
	public float MoveSpeed = 1.0f;
	public float FarDistance = 180.0f;
	/// <summary>
	/// Inside this range Update applies chase, watch or plain speed logic according to
	/// BehaviourType.
	/// </summary>
	public float DistanceToFollow = 60.0f;
	/// <summary>
	/// Melee reach checked by CanAttack; shooters use it to weight hit chance and slow to half
	/// speed inside half of it.
	/// </summary>
	public float DistanceToAttack = 2.2f;
	public float ChanceToAttack=100;
	public int Damage=2;
	public float AttackTime=1.5f;
	public ItemType[] BonusItems= new ItemType[] { ItemType.FriedMeat };

	public BotState State = BotState.Walk;
	[Header("Тип бота")]
	public BotType Type;
	public BotAggressiveness BehaviourType = BotAggressiveness.Aggressive;
	public GameObject BonusGameObject;

	[Header("Тип анимации")]
	public bool WithAnimation;
	/// <summary>
	/// Chooses a legacy Animation with named clips over an Animator driven by State and Speed;
	/// playback also needs WithAnimation.
	/// </summary>
	public bool IsAnimation;
	public GameObject AnimationObject;
	public GameObject particleWhileAttack;

	public float HealthCurrent;
	/// <summary>
	/// Land bots more than 2.5 below this are destroyed; fish above it are pushed back down to it.
	/// </summary>
	public float WaterHeight;
	public GameObject AttackingPlace;
	public float CurrentDistance;
	public bool AddForceWhenBotDie;
	public GameObject NightVision;

	[Header("Звуки Атаки/Урона/Смерти")]
	public AudioClip SoundAttack;
	public AudioClip SoundGetHit;
	public AudioClip SoundDeath;

	/// <summary>
	/// Enables ranged behavior: a line-of-sight check in CanAttack, a brief particle flash and a
	/// distance-weighted hit roll.
	/// </summary>
	public bool canShoot;
	public LayerMask shootLayerMask;

	private bool isAlive = true;
	private float deadTimer = 2.5f;
	private bool hasSound;
	/// <summary>
	/// Base forward speed: Run moves 4.5 times and Walk 2.5 times this per second.
	/// </summary>
	private float runSpeed ;
	/// <summary>
	/// Yaw drift in degrees per second, rerolled by ChangeState for Walk and Run and zeroed
	/// whenever the bot turns away or charges.
	/// </summary>
	private float turnSpeed ;
	/// <summary>
	/// Attack cooldown, set to AttackTime and counted down only in the aggressive branch.
	/// </summary>
	private float attackTimer = 0;

	/// <summary>
	/// While positive, state rerolls, player tracking and the water checks are skipped, but state
	/// movement continues; collisions, triggers and a blind shooter set it.
	/// </summary>
	private float waitTimer = 0;
	/// <summary>
	/// Grows only while no wait is pending; past 2 seconds a reroll happens and it resets.
	/// </summary>
	private float stateTimer = 0;

	/// <summary>
	/// Zero until OnTriggerExit of a botBorder seeds it with one frame's deltaTime; Update then
	/// keeps adding time and destroys the bot past 3 seconds.
	/// </summary>
	private float borderTimer = 0;
	/// <summary>
	/// CanAttack sets this to 8 when a shooter gets no player hit. It drops by deltaTime on each
	/// frame without a wait, and a negative value makes a shooter charge instead of arming an
	/// attack.
	/// </summary>
	private float lastSeenPlayer = 0;

	private bool canAttack = true;

	private BotHealthBar botHealthBar;
	private Transform playerTransform;
	private Quaternion lookRotation;
	private AudioSource sound;
	private Animator animator;
	private Animation animation;
	private Rigidbody rb;
	private Vector3 startPosition;
	public BotSpawnPoint parentpoint;

	private float barTimer = 0;

	void Awake () {
		HealthCurrent = HealthMax;
		playerTransform = GameController.Instance.pltr;
		lookRotation = transform.rotation;
				
		sound = GetComponent<AudioSource>();
		if (SoundAttack != null && SoundDeath != null && SoundGetHit != null)
		{
			hasSound = true;
		}
		hasSound = true;

        if (AnimationObject != null) {
			if (IsAnimation) {
				animation = AnimationObject.GetComponent<Animation>();
			} else {
				animator = AnimationObject.GetComponent<Animator>();
			}
		} else {
			if (IsAnimation) {
				animation = GetComponentInChildren<Animation>();
			} else {
				animator = GetComponentInChildren<Animator>();
			}
		}
		
		if (AttackingPlace == null){
			Debug.Log("Attacking place on " + name + "was set automatically");
			AttackingPlace = gameObject;
		}
		rb = GetComponent<Rigidbody>();
		startPosition = transform.position;

		botHealthBar = gameObject.GetComponentInChildren<BotHealthBar>();
	}

	private void Start(){
		playerTransform = GameController.Instance.pltr;
	}
	
	/// <summary>
	/// Each enable resets to Walk and sets runSpeed to half of MoveSpeed; with MoveSpeed 1, walking
	/// covers 0.5 * 2.5 = 1.25 units per second.
	/// </summary>
	void OnEnable(){
		// on spawn
		State = BotState.Walk;
		if (WithAnimation) {
			if (IsAnimation){
				animation.CrossFade("walk");
			} else {
				animator.SetInteger("State", (int)State);
			}
		}
		ChangeState(BotState.Walk);
		runSpeed = MoveSpeed / 2.0f;
	}
		
	/// <summary>
	/// Stores the state and mirrors it to the chosen animation system, with Animator Speed 0, 0.5
	/// or 1. Walk and Run also roll a new yaw drift, wider for Run, even without animation.
	/// </summary>
	void ChangeState(BotState state){
		State = state;
		if (WithAnimation) {
			if (State == BotState.Idle) {
				if (IsAnimation) {
					animation.CrossFade("idle");
				} else {
					animator.SetInteger("State", (int)State);
					animator.SetFloat("Speed", 0f);
				}
			} else if (State == BotState.Walk) {
				if (IsAnimation) {
					animation.CrossFade("walk");
				} else {
					animator.SetInteger("State", (int)State);
					animator.SetFloat("Speed", 0.5f);
				}
				turnSpeed = Random.Range(-45f, 45f);
			} else if (State == BotState.Run) {
				if (IsAnimation) {
					animation.CrossFade("run");
				} else {
					animator.SetInteger("State", (int)State);
					animator.SetFloat("Speed", 1f);
				}
				turnSpeed = Random.Range(-65f, 65f);
			} else if (State == BotState.Attack) {
				if (IsAnimation) {
					animation.Play("attack");
				} else {
					animator.SetInteger("State", (int)State);
					animator.SetFloat("Speed", 0f);
				}
			} else if (State == BotState.Death) {
				if (IsAnimation) {
					animation.CrossFade("death");
				} else {
					animator.SetInteger("State", (int)State);
					animator.SetFloat("Speed", 0f);
				}
			}
		} else {
			if (State == BotState.Walk)
				turnSpeed = Random.Range(-45f, 45f);
            else if (State == BotState.Run)
                turnSpeed = Random.Range(-65f, 65f);
        }
	}
	
	void Update(){	
		// Bots do nothing at all while the game state is anything but Game.
		if (GameController.Instance.playerData.gameState == GameState.Game){
		
			if (botHealthBar != null){
				barTimer -= Time.deltaTime;
				if (barTimer < 0){
					if (botHealthBar.gameObject.activeSelf)
						botHealthBar.gameObject.SetActive(false);
					barTimer = 0;
				}
			}
		
		if (isAlive) {
			// The night vision object shows while DayNightSurvival time is 0.5 or less and hides
			// above it.
			if (DayNightSurvival.Instance.time > 0.5){
                if (NightVision != null && NightVision.activeSelf){
					NightVision.SetActive(false);
					Damage /= 1;
				}
			}
			else {
				if (NightVision != null && !NightVision.activeSelf){
					Damage *= 1;
					NightVision.SetActive(true);
				}
			}

            // GetHit clamps health at zero, so a fatal hit sends the next Update to Death.
            if (HealthCurrent > 0) {
				if (borderTimer > 0)
					borderTimer += Time.deltaTime;
				else
					borderTimer = 0;
				
				if (borderTimer > 3){
                    if (BotSpawnPoint.allBots != null && BotSpawnPoint.allBots.Contains(gameObject)) {
                        BotSpawnPoint.allBots.Remove(gameObject);
                    }
					Destroy(gameObject);
				}
				
				CurrentDistance = Vector3.Distance(GameController.Instance.pltr.position, AttackingPlace.transform.position);
				// Destroy takes effect at frame end, so the rest of this Update still runs.
				if (CurrentDistance > FarDistance) {
					if (BotSpawnPoint.allBots != null && BotSpawnPoint.allBots.Contains(gameObject)) {
                        BotSpawnPoint.allBots.Remove(gameObject);
                    }
					Destroy(gameObject);
				}
				
				// Any damage changes temperament permanently; nothing in this class changes it
				// back.
				if (HealthCurrent < HealthMax){
					if (BehaviourType == BotAggressiveness.Calm){
						BehaviourType = BotAggressiveness.Aggressive;
					} else if (BehaviourType == BotAggressiveness.Weak){
						BehaviourType = BotAggressiveness.Flee;
					}
				}
				
				// Yaw is rebuilt from the y angle alone, which keeps the bot upright; e.g.
				// turnSpeed 30 at 60 fps turns 0.5 degrees per frame.
				if (State == BotState.Run){
					transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y + turnSpeed* Time.deltaTime, 0));
					transform.position += transform.forward * runSpeed* 4.5f * Time.deltaTime;
				} else if (State == BotState.Walk){
					transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y + turnSpeed* Time.deltaTime, 0));
					transform.position += transform.forward * runSpeed* 2.5f * Time.deltaTime;
				} else if (State == BotState.Idle){
					transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));
				}

				if (waitTimer > 0) { 
					waitTimer -= Time.deltaTime;
				} else { 
					waitTimer = 0;
                }
				
				if (waitTimer == 0) {
                    stateTimer += Time.deltaTime;
                    if (stateTimer > 2)
                    {
						stateTimer = 0;
										
						// Random.Range(0, 10) gives 0 to 9: 1 picks Idle for animals and Walk for
						// others, 2 picks Run, 3 picks Walk, and the other seven keep the current
						// state.
						int k = Random.Range(0, 10);
						if (k == 1) {
							if (Type != BotType.Animal) {
								ChangeState(BotState.Walk);
							} else {
								ChangeState(BotState.Idle);
							}
						} else if (k == 2) {
							ChangeState(BotState.Run);
						} else if (k == 3) {
							ChangeState(BotState.Walk);
						}
					}

					lastSeenPlayer -= Time.deltaTime;
					if (CurrentDistance < DistanceToFollow) {
						if (BehaviourType == BotAggressiveness.Aggressive) {
							
							runSpeed = MoveSpeed;

							// Fish face the player only beyond 5 units of horizontal Manhattan
							// distance. They push up or down until within 1 unit of the player's
							// height, then face the player again while farther than twice the
							// attack reach.
							if (Type == BotType.Fish) {
								if ((Mathf.Abs(transform.position.x - playerTransform.position.x) + Mathf.Abs(transform.position.z - playerTransform.position.z)) > 5){
									transform.rotation = Quaternion.LookRotation(GameController.Instance.pltr.position - transform.position, Vector3.up); // смотрим на игрока
									turnSpeed = 0;
								}

								if (Mathf.Abs(transform.position.y - playerTransform.position.y) > 1){
									if (transform.position.y > playerTransform.position.y) rb.AddForce(new Vector3(0f, -5f * Time.deltaTime, 0f));
									else rb.AddForce(new Vector3(0f, 5f * Time.deltaTime, 0f));
								} else {
									if (CurrentDistance > DistanceToAttack * 2f) {
										transform.rotation = Quaternion.LookRotation(GameController.Instance.pltr.position - transform.position, Vector3.up); // смотрим на игрока
									}
								}
							} else {
								transform.rotation = Quaternion.LookRotation(GameController.Instance.pltr.position - transform.position, Vector3.up); // смотрим на игрока
							}
							// Only the yaw of the look rotation is kept, so the bot does not tilt
							// toward a player above or below it.
							lookRotation = transform.rotation;
							transform.rotation = Quaternion.Euler(new Vector3(0, lookRotation.eulerAngles.y, 0));
							
							if (attackTimer > 0)
								attackTimer -= Time.deltaTime;
							else
								attackTimer = 0;
							
							if (attackTimer != 0) { // Can't attack! Wait!
								canAttack = false;
							} else {
								// shoot
                                    if (canShoot) {
                                        // A shooter whose lastSeenPlayer is negative charges
                                        // straight ahead for two seconds; State is assigned
                                        // directly, so neither the animation nor the drift
                                        // changes.
                                        if (lastSeenPlayer < 0)
                                        {
                                            waitTimer = 2;
                                            turnSpeed = 0f;
                                            lookRotation = transform.rotation;
                                            transform.rotation = Quaternion.Euler(new Vector3(0, lookRotation.eulerAngles.y, 0));
                                            State = BotState.Run;
                                        }
                                        else
                                        {
                                            canAttack = true;
                                        }
                                    } else {
									canAttack = true;
								}
							}
							if (canAttack) {
								// canAttack is the cooldown gate; CanAttack is the reach or
								// line-of-sight check.
								if (CanAttack()) {
                                    PlaySound(SoundAttack);
									ChangeState(BotState.Attack);

									canAttack = false;
									attackTimer = AttackTime;
									if (canShoot) {
                                        transform.rotation = Quaternion.Euler(new Vector3(0, lookRotation.eulerAngles.y, 0));
                                        transform.rotation = Quaternion.LookRotation(GameController.Instance.pltr.position - transform.position, Vector3.up); // смотрим на игрока
                                        lookRotation = transform.rotation;
                                        transform.rotation = Quaternion.Euler(new Vector3(0, lookRotation.eulerAngles.y, 0));
                                        StartCoroutine(ParticleShoot());
                                        // Hit chance is ChanceToAttack at zero distance, 20% of it
                                        // at DistanceToAttack and zero at 1.25 times that. E.g.
                                        // ChanceToAttack 100, reach 10 and distance 5 give 40 + 20
                                        // = 60, so rolls 0 to 59 hit.
                                        if (Random.Range(0, 100) < ChanceToAttack * 0.8f * (1 - CurrentDistance/DistanceToAttack) + ChanceToAttack*0.2f){
											GameController.Instance.playerData.ChangeHealth(-Damage);
									    }
                                    } else {
										GameController.Instance.playerData.ChangeHealth(-Damage);
									}
								} else {
									if (State == BotState.Attack || State == BotState.Idle){
										ChangeState(BotState.Walk);
									}
								}
							}
							
							// Inside half the reach, melee bots stop and shooters move at half
							// speed.
							if (CurrentDistance < DistanceToAttack*0.5f) {
                                if (canShoot)
                                {
                                    runSpeed = MoveSpeed * 0.5f;
                                } else{
                                    runSpeed = 0f;
                                }
							} else {
								runSpeed = MoveSpeed;
							}
						} else if (CurrentDistance < DistanceToFollow && BehaviourType == BotAggressiveness.Calm) {
							// смотрим на игрока
							transform.rotation = Quaternion.Euler(new Vector3(0, lookRotation.eulerAngles.y, 0));
							transform.rotation = Quaternion.LookRotation(GameController.Instance.pltr.position - transform.position, Vector3.up); // смотрим на игрока
							lookRotation = transform.rotation;
							transform.rotation = Quaternion.Euler(new Vector3(0, lookRotation.eulerAngles.y, 0));
							runSpeed = MoveSpeed;
						} else {
							runSpeed = MoveSpeed;
						}
					}
					
					// Land bots more than 2.5 below WaterHeight are removed; fish are clamped to
					// the surface height.
					if (Type != BotType.Fish){
						if (transform.position.y < WaterHeight - 2.5f)
                        {
                            if (BotSpawnPoint.allBots.Contains(gameObject)){
								BotSpawnPoint.allBots.Remove(gameObject);
							}

							Destroy(gameObject);
						}
					} else {
						if (transform.position.y > WaterHeight){
							transform.position = new Vector3(transform.position.x, WaterHeight, transform.position.z);
						}
					}
				}
			} else { // Death
				Death();
			}
		} else {
			DelayedDestroy();
		}
			}
	}
	
	/// <summary>
	/// For shooters, casts a ray from one unit above the bot toward the player through
	/// shootLayerMask. A Player-tagged hit allows the shot, any other hit blocks it, and no hit
	/// still allows it; both non-player outcomes set lastSeenPlayer to 8. Melee bots only need
	/// CurrentDistance below DistanceToAttack.
	/// </summary>
	virtual protected bool CanAttack(){
		if (canShoot) {
            Vector3 toPlayer = GameController.Instance.pltr.position - transform.position;
            Ray ray = new Ray(transform.position + Vector3.up, toPlayer);
            Debug.DrawRay(ray.origin, ray.direction, Color.white, toPlayer.sqrMagnitude);
            RaycastHit hitObj;
            if (Physics.Raycast(ray, out hitObj, toPlayer.sqrMagnitude, shootLayerMask)) {
                GameObject hitObject = hitObj.collider.gameObject;
                if (hitObject.CompareTag("Player")) {
                    // атака на игрока
                    Debug.Log("raycasted");
                    return true;
                } else {
                    // атака на препятствие, что-то у бота со зрением..
                    Debug.Log("raycasted but failed");
                    lastSeenPlayer = 8;
                    return false;
                }
            } else {
                // атака в воздух.
                Debug.Log("not raycasted");
                lastSeenPlayer = 8;
                return true;
            }
        }
        return CurrentDistance < DistanceToAttack;
	}

    private IEnumerator ParticleShoot(){
        particleWhileAttack.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        particleWhileAttack.SetActive(false);
    }

	/// <summary>
	/// Needs an AudioSource on this object; it swaps the clip only when the name differs, then
	/// restarts playback.
	/// </summary>
	void PlaySound(AudioClip clip){
		if (hasSound && clip != null){
			if (sound.clip == null || sound.clip.name != clip.name)
				sound.clip = clip;
			sound.Play();
		}
	}

	/// <summary>
	/// Every destruction path ends here, which removes the object from the global bot list and from
	/// its spawn point's list.
	/// </summary>
	private void OnDestroy(){
        BotSpawnPoint.allBots.Remove(this.gameObject);
		parentpoint.bots.Remove(this.gameObject);
	}
	
	/// <summary>
	/// Runs once, because isAlive false routes later frames to DelayedDestroy. Adds a kill, adds
	/// Scores to both score and XP, loots each bonus item, spawns BonusGameObject on rolls 26 to 99
	/// (74%) and turns on gravity. It then plays the death sound and, if AddForceWhenBotDie is set,
	/// frees all constraints and tumbles the body.
	/// </summary>
	private void Death()
    {
		if (botHealthBar != null){
			botHealthBar.gameObject.SetActive(false);
			barTimer = 0;
		}

		isAlive = false;

		GameController.Instance.AddBotCounter();
		GameController.Instance.scores += Scores;
        GameController.Instance.UpdateBulletsAsMoney();
        GameController.Instance.PlayerXPAdd(Scores);

        GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventKeyVal("KillAnimal", this.gameObject.name);
        foreach (ItemType bItem in BonusItems) {
			GameController.Instance.LootTheItem (bItem);
		}
		if (BonusGameObject != null && Random.Range(0, 100) > 25)
			Instantiate(BonusGameObject, transform.position, Quaternion.identity);
		
		GetComponent<Rigidbody>().useGravity = true;
		
		State = BotState.Death;
		
		if (hasSound){
			PlaySound(SoundDeath);
		}
		if (AddForceWhenBotDie){
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			GetComponent<Rigidbody>().AddForce(0, 100f, 0);
			GetComponent<Rigidbody>().AddTorque(200f, 100f, 375f);
		}
		
		if (WithAnimation) {
			if (IsAnimation) {
				animation.CrossFade("death");
			} else {
				animator.SetInteger("State", (int)State);
			}
		}
	}
	
	/// <summary>
	/// Shows the bar for 2 seconds, subtracts damage with a floor of zero and plays the hit sound;
	/// Update's health check then calls Death.
	/// </summary>
	public void GetHit(float dmg){
		if (botHealthBar != null){
			botHealthBar.gameObject.SetActive(true);
			barTimer = 2f;
		}

		HealthCurrent -= dmg;
		if (HealthCurrent < 0)
			HealthCurrent = 0;
		PlaySound(SoundGetHit);
	}
	
	private void DelayedDestroy()
    {
		deadTimer -= Time.deltaTime;
		if (deadTimer < 0 )
        {
            if (BotSpawnPoint.allBots.Contains(this.gameObject)){
				BotSpawnPoint.allBots.Remove(gameObject);
			}
			Destroy(gameObject);
		}
	}

    /// <summary>
    /// A Water-layer trigger turns a non-fish bot around and pauses decisions for 5 seconds. Any
    /// other trigger does the same with an extra -50 to 49 degrees and 10 seconds, but only for
    /// unanimated non-Animal bots. The player and dead bots are ignored.
    /// </summary>
    private void OnTriggerEnter(Collider col){
		if (col.tag != "Player" && HealthCurrent > 0) {
            if (col.gameObject.layer == LayerMask.NameToLayer("Water") && Type != BotType.Fish){
				waitTimer = 5;
				turnSpeed = 0;
				lookRotation = transform.rotation;
				transform.rotation = Quaternion.Euler(new Vector3(0, lookRotation.eulerAngles.y + 180f, 0));
			}
			else if (WithAnimation == false && Type != BotType.Animal) {
				waitTimer = 10;
				turnSpeed = 0;
				lookRotation = transform.rotation;
				transform.rotation = Quaternion.Euler(new Vector3(0, lookRotation.eulerAngles.y + 180f + Random.Range(-50, 50), 0));
			}
		}
	}
	
	private void OnTriggerExit(Collider col) {
		if (col.tag != "Player" && HealthCurrent > 0) {
			if (col.tag == "botBorder" && Type != BotType.Fish) {
				borderTimer = Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// Unanimated non-Animal bots bounce off a collision with a randomized about-turn and a
	/// 3-second pause, unless they are already waiting.
	/// </summary>
	private void OnCollisionEnter(Collision col) {
		if (WithAnimation == false && Type != BotType.Animal && waitTimer == 0) {
			waitTimer = 3;
			turnSpeed = 0;
			lookRotation = transform.rotation;
			transform.rotation = Quaternion.Euler(new Vector3(0, lookRotation.eulerAngles.y + 180f + Random.Range(-50, 50), 0));
		}
	}

	/// <summary>
	/// Writes isAlive directly; false skips Death and leads Update straight to DelayedDestroy.
	/// </summary>
	public void SetActive(bool on){
		isAlive = on;
	}
}
