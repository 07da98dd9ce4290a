/*
 * Tracks the player's survival stats (health, energy, fulness, oxygen, water, warmth) and mirrors
 * each into a StatBar. Awake fills every stat to its max. UpdateStats is one tick: in
 * GameState.Game it applies each stat's drain or refill, turns any stat that went below zero into
 * health damage, then clamps every stat into range and redraws its bar. The Change methods let
 * other code add deltas between ticks. Every health change goes through ChangeHealth and
 * UpdateHealth, which calls PlayerController.Death when health reaches zero. The tick also shows
 * ammo text and calls GBNHZshow.Instance.ShowNow on a timer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerData : MonoBehaviour {

    public int travelLevel;

    public float lastHealth;
    public bool isAttack;
    /// <summary>
    /// Seconds since ShowNow last ran, seconds since ApplyDamage last ran, and the countdown that
    /// clears isAttack.
    /// </summary>
    private float adTimer = 0;
    private float lastAttack = 0;
    private float attacktimer = 10;
    public UnderwaterCamera underwaterCamera;
    public Animator redEffectAnimator;
    public bool useEnergy = true;
    public float energyRegenPerSecond = 2;
    float energyRegenStore;
    /// <summary>
    /// Per-call energy delta: energyRegenPerSecond times Time.fixedDeltaTime, cached on first read,
    /// e.g. 2 × 0.02 = 0.04. A product of zero is recomputed on each read, and once a value is
    /// cached, later edits to the per-second rate are not picked up. The fulness, oxygen and water
    /// modifiers below work the same way.
    /// </summary>
    float energyRegenModifier
    {
        get
        {
            if (energyRegenStore == 0)
            {
                energyRegenStore = energyRegenPerSecond * Time.fixedDeltaTime;
            }
            return energyRegenStore;
        }
    }
   public WeaponController wc;
   public int numberofweapon;
   public ItemType typeofitem;
   public int Score;

    public bool useFulness = true;
    public float fulnessRegenPerSecond = -0.2f;
    public float hungryModifier = 0.3f;
    public string hungryText = "I am hungry";
    public float hungryTime = 20;
    float fulnessRegenModifier
    {
        get
        {
            if (fulnessRegenStore == 0)
            {
                fulnessRegenStore = fulnessRegenPerSecond * Time.fixedDeltaTime;
            }
            return fulnessRegenStore;
        }
    }

    public bool useOxygen = true;
    public float oxygenUnderRegenPerSecond = -3;
    public float oxygenOverRegenPerSecond = 11;
    float oxygenUnderRegenStore;
    float oxygenOverRegenStore;
    float oxygenUnderRegenModifier
    {
        get
        {
            if (oxygenUnderRegenStore == 0)
            {
                oxygenUnderRegenStore = oxygenUnderRegenPerSecond * Time.fixedDeltaTime;
            }
            return oxygenUnderRegenStore;
        }
    }
    float oxygenOverRegenModifier
    {
        get
        {
            if (oxygenOverRegenStore == 0)
            {
                oxygenOverRegenStore = oxygenOverRegenPerSecond * Time.fixedDeltaTime;
            }
            return oxygenOverRegenStore;
        }
    }

    public bool useWater = true;
    public float waterRegenPerSecond = -0.2f;
    float waterRegenStore;
    float waterRegenModifier
    {
        get
        {
            if (waterRegenStore == 0)
            {
                waterRegenStore = waterRegenPerSecond * Time.fixedDeltaTime;
            }
            return waterRegenStore;
        }
    }
    public int InventorySize = 0;
    public int InventoryMaxSize = 15;
    public bool useWarm = true;
    public float warmmax; //Максимальное значение тепла
    public float warmcurrent; //Текущее значение тепла
    public float _WarmRegenPerSecond; //Временное значение истощения тепла
    public float WarmResistance = 3; //Стойкость к холоду
    /// <summary>
    /// Recomputed on every read, so WarmResistance bonuses from ChangeMaxStats apply at once: with
    /// resistance 3 it gives -30/(3×60) ≈ -0.167 per second. With resistance 0 the float division
    /// gives negative infinity.
    /// </summary>
    public float WarmRegenPerSecond
    {
        get
        {
            _WarmRegenPerSecond = -30 / (WarmResistance*60); //Временная постоянная истощения тепла в единицу времени.
            return _WarmRegenPerSecond;
        }
    }
    float WarmRegenStore;
    /// <summary>
    /// Unlike the other modifiers, this one is not cached. With fixedDeltaTime 0.02 and resistance
    /// 3 it gives about -0.0033 per call.
    /// </summary>
    float WarmRegenModifier //переменная доступная только этому файлу для хранения расчета скорости истощения тепла в количество тепла
    {  //умноженного на время

        get
        {
            WarmRegenStore = WarmRegenPerSecond*Time.fixedDeltaTime;
            return WarmRegenStore;
        }
    }
    public float warmModifier = 0.2f;
    public string warmText = "I am ...";
    public float warmTime = 20; 
    public float warmTimer;

    public GameState gameState;
    public RecipeList recList;


    public float healthMax;
    public float healthCurrent;

    public float energyMax;
    public float energyCurrent;

    public float fulnessMax;
    public float fulnessCurrent;
    float fulnessRegenStore;
    public float hungryTimer;

    public float oxygenMax;
    public float oxygenCurrent;

    public float waterMax;
    public float waterCurrent;

    public bool useResistance = true;
    public float resistanceMax;
    public float resistanceRaw;
    public float resistanceCurrent;

    public StatBar barHealth;
    public StatBar barEnergy;
    public StatBar barFulness;
    public StatBar barOxygen;
    public StatBar barWater;
    public StatBar barWarm;


    public Text WeaponStats;

    public GameObject goBarOxygen;

    PlayerController playerController;

    public List<int> counterKilled;
    public List<int> counterGathered;

    /// <summary>
    /// Fills every stat and sends maxima and current values to the bars, which show them cut down
    /// to int. barWarm is used only when useWarm is on, and barWater may be unassigned.
    /// </summary>
    void Awake()
    {
        healthCurrent = healthMax;
        lastHealth = healthCurrent;
        energyCurrent = energyMax;
        fulnessCurrent = fulnessMax;
        oxygenCurrent = oxygenMax;
        waterCurrent = waterMax;
        warmcurrent = warmmax;
        barHealth.SetMax((int)healthMax);
        barHealth.SetCurrent((int)healthCurrent);
        barEnergy.SetMax((int)energyMax);
        barEnergy.SetCurrent((int)energyCurrent);
        barFulness.SetMax((int)fulnessMax);
        barFulness.SetCurrent((int)fulnessCurrent);
        barOxygen.SetMax((int)oxygenMax);
        barOxygen.SetCurrent((int)oxygenCurrent);
        if (useWarm)
        {
            barWarm.SetMax((int)warmmax);
            barWarm.SetCurrent((int)warmcurrent);
        }
        
        if(barWater != null)
        {
            barWater.SetMax((int)waterMax);
            barWater.SetCurrent((int)waterCurrent);
        }

        // UpdateHealth uses this scene-wide PlayerController for the death check, so it must
        // exist.
        playerController = FindObjectOfType<PlayerController>();
    }

    /// <summary>
    /// The rates are scaled by fixedDeltaTime, so their per-second values hold only if this runs
    /// once per fixed step. Drains and stat damage apply only in GameState.Game, while clamping and
    /// bar redraws run in every state.
    /// </summary>
    public void UpdateStats()
    {
        adTimer += Time.deltaTime;
        lastAttack += Time.deltaTime;
        // ShowNow fires once 180 s have built up, provided there was no damage in the last 10 s
        // and isAttack is off. If those conditions fail, adTimer keeps growing and fires as soon
        // as they hold.
        if(adTimer>=180 && lastAttack>10 && !isAttack)
        { 
            adTimer=0;
            GBNHZshow.Instance.ShowNow();
        }
        // isAttack clears itself after 10 s, and attacktimer is reset to 10 for the next time it
        // is set.
        if (isAttack)
        { 
            attacktimer -= Time.deltaTime;
            if (attacktimer < 0)
            { 
                attacktimer = 10;
                isAttack = false;
            }
        }

        // Health is clamped and checked before this tick's drains. Any ChangeHealth call below
        // runs the check again at once.
        UpdateHealth();

        if (gameState == GameState.Game)
        {
            //El cambio es la velocidad por segundo 
            if (useEnergy)
            {
                energyCurrent += energyRegenModifier;
            }

            if (useFulness)
            {
                fulnessCurrent += fulnessRegenModifier;
                // UpdateFulness clamps fulness back to 0 at the end of each tick, so once it is
                // empty every tick pushes it slightly negative again and costs a flat 0.04 health.
                if(fulnessCurrent < 0)
                {
                    ChangeHealth(-0.04f);
                }
            }

            //При установке пребывания в холоду в течении 3 минут, значение тг равно значению WarmRegenModifier Расчетному значению теряемого тепла в единицу времени
            //Истощение накладывается на возможность организма сохранить тепло. Как уменьшить истощение? Использовать в виде бонуса на устойчивость к холоду в ChangeMaxStats. 
            if (useWarm)
            {
                warmcurrent += WarmRegenModifier;
                // Once warmth is empty, the tick's negative warmth becomes the damage, about
                // -0.0033 health per call with resistance 3.
                if (warmcurrent < 0)
                {
                    ChangeHealth(warmcurrent);
                }
            }

            if (useOxygen)
            {
                // Underwater, oxygen falls by 3 per second (-0.06 per call at 0.02 s); above water
                // it refills by 11 per second. Once oxygen is empty, the per-call deficit, e.g.
                // -0.06, is dealt to health.
                if (underwaterCamera.isUnder)
                {
                    oxygenCurrent += oxygenUnderRegenModifier;
                }
                else
                {
                    oxygenCurrent += oxygenOverRegenModifier;
                }
                if (oxygenCurrent < 0)
                {
                    ChangeHealth(oxygenCurrent);
                }
            }

            if (useWater)
            {
                waterCurrent += waterRegenModifier;
                if (waterCurrent < 0)
                {
                    ChangeHealth(waterCurrent);
                }
            }
        }
        // Clamps each stat into [0, max] and redraws its bar, which removes the negative values
        // left by the drains above.
        UpdateEnergy();
        UpdateFulness();
        UpdateOxygen();
        UpdateWater();
        if (useWarm)
        {
            UpdateWarm();
        }
        UpdateWeaponBullet();
    }

    public void UpdateHealth()
    {
        healthCurrent = Mathf.Clamp(healthCurrent, 0, healthMax);
        
        barHealth.SetCurrent((int)healthCurrent);

        // Death fires only while time runs and the controller is active. Death clears isActive and
        // Lose sets timeScale to 0, so this fires once.
        if (healthCurrent <= 0 && Time.timeScale > 0 && playerController.isActive)
        {
            playerController.Death();
        }
    }

    public void UpdateEnergy()
    {
        energyCurrent = Mathf.Clamp(energyCurrent, 0, energyMax);
        barEnergy.SetCurrent((int)energyCurrent);
    }

    public void UpdateFulness()
    {
        fulnessCurrent = Mathf.Clamp(fulnessCurrent, 0, fulnessMax);
        // Below hungryModifier of the max (0.3 × 100 = 30), hungryTimer counts down. At 0 it posts
        // hungryText to the loot journal, hides the icon and its parent frame, and waits
        // hungryTime seconds before posting again. If the timer starts at 0, the first low tick
        // posts.
        if (fulnessCurrent < (hungryModifier * fulnessMax))
        {
            hungryTimer -= Time.fixedDeltaTime;
            if (hungryTimer <= 0)
            {
                GameController.Instance.lootJournal.AddText(hungryText,true);
                GameController.Instance.lootJournal.ImageRes.enabled = false;
                GameController.Instance.lootJournal.ImageRes.gameObject.transform.parent.GetComponent<Image>().enabled=false;
                hungryTimer = hungryTime;
            }
        }
        barFulness.SetCurrent((int)fulnessCurrent);
    }

    public void UpdateWarm()
    {
        warmcurrent = Mathf.Clamp(warmcurrent, 0f, warmmax);
        // Uses the same reminder scheme as hunger, with warmModifier, warmText and warmTime.
        if (warmcurrent < warmModifier * warmmax)
        {
            warmTimer -= Time.fixedDeltaTime;
            if (warmTimer <= 0)
            {
                GameController.Instance.lootJournal.AddText(warmText,true);
                GameController.Instance.lootJournal.ImageRes.enabled = false;
                GameController.Instance.lootJournal.ImageRes.gameObject.transform.parent.GetComponent<Image>().enabled = false;
                warmTimer = warmTime;
            }
        }
        barWarm.SetCurrent((int)warmcurrent);
    }

    public void UpdateOxygen()
    {
        oxygenCurrent = Mathf.Clamp(oxygenCurrent, 0, oxygenMax);
        barOxygen.SetCurrent((int)oxygenCurrent);
    }

    public void UpdateWater()
    {
        waterCurrent = Mathf.Clamp(waterCurrent, 0, waterMax);
        if (barWater != null)
            barWater.SetCurrent((int)waterCurrent);
    }
    /// <summary>
    /// Adds amount as given, so damage must be negative. It triggers the red animation for a
    /// negative amount, the green one for a positive amount and none for zero, then clamps health
    /// and checks for death.
    /// </summary>
    public void ChangeHealth(float amount)
    {
        print("upd " + amount + "  " + healthCurrent);
        if (amount < 0)
		{
            redEffectAnimator.SetTrigger("AnimateRed");
        }
        else if (amount > 0)
        {
            redEffectAnimator.SetTrigger("AnimateGreen");
        }
        healthCurrent += amount;
        UpdateHealth();
    }

    /// <summary>
    /// Restarts the no-damage delay for ShowNow. When useResistance is on, the amount is scaled by
    /// 1 - resistanceCurrent: -20 with resistance 0.25 becomes -15, and resistance 1 cancels it.
    /// </summary>
    public void ApplyDamage(float amount)
    {
        lastAttack = 0;
        float applyAmount = amount;
        if (useResistance)
        {
            applyAmount *= 1 - resistanceCurrent;
        }
        ChangeHealth(applyAmount);
    }

    public void ChangeEnergy(float amount)
    {
        if (useEnergy)
        {
            energyCurrent += amount;
            UpdateEnergy();
        }
    }

    /// <summary>
    /// Shows the weapon at slot numberofweapon, which may not be the equipped one: 12 rounds in the
    /// mag with 3 spare mags of 30 shows "12 / 90".
    /// </summary>
    public void UpdateWeaponBullet()
    {
        int inMag;    
        int reserve;

            inMag= wc.weapons[numberofweapon].bulletsInMag;     
            reserve= wc.weapons[numberofweapon].bulletsMag * wc.weapons[numberofweapon].bulletsMagSize;
        
        WeaponStats.text = inMag + " / " + reserve;
    }

    /// <summary>
    /// If a negative change leaves the stat below zero, the whole amount is dealt to health, not
    /// just the part below zero. For example, fulness 1 with -3 costs 3 health before fulness is
    /// clamped to 0. ChangeWarm, ChangeOxygen and ChangeWater work the same way.
    /// </summary>
    public void ChangeFulness(float amount)
    {
        if (useFulness)
        {
            fulnessCurrent += amount;
            if(fulnessCurrent < 0 && amount < 0)
            {
                ChangeHealth(amount);
            }
            UpdateFulness();
        }
    }


    //Условие превышения / убавления тепла
    public void ChangeWarm(float amount) 
    {
        if (useWarm)
        {
           
            warmcurrent += amount;
            if (warmcurrent < 0 && amount < 0) //Если при остывании холодно, то увеличивают истощение теплопроводности
            {
                ChangeHealth(amount);
            }
            UpdateWarm();
        }
    }

    public void ChangeOxygen(float amount)
    {
        if (useOxygen)
        {
            oxygenCurrent += amount;
            if(oxygenCurrent < 0 && amount < 0)
            {
                ChangeHealth(amount);
            }
            UpdateOxygen();
        }
    }

    public void ChangeWater(float amount)
    {
        if (useWater)
        {
            waterCurrent += amount;
            if(waterCurrent < 0 && amount < 0)
            {
                ChangeHealth(amount);
            }
            UpdateWater();
        }
    }

    /// <summary>
    /// Applies each delta through its own method, health first. Stats that are switched off ignore
    /// their delta, and warmth is not changed.
    /// </summary>
    public void ChangeStats(float health, float energy, float fulness, float oxygen, float water)
    {
        ChangeHealth(health);
        ChangeEnergy(energy);
        ChangeFulness(fulness);
        ChangeOxygen(oxygen);
        ChangeWater(water);
    }

    /// <summary>
    /// Only raises maxima, WarmResistance and inventory capacity. Current values and bar maxima are
    /// left unchanged.
    /// </summary>
    public void ChangeMaxStats(float health, float energy, float warm, float warmCoaf, int AddSlot)
    {
        healthMax += health;
        energyMax += energy;
        warmmax += warm;
        WarmResistance += warmCoaf; //Бонус к подверженности холоду
        InventoryMaxSize += AddSlot;
    }
    /// <summary>
    /// Also adds to raw resistance and clamps it into [0, resistanceMax] for ApplyDamage, then
    /// redraws bar maxima. Current values are not raised; if a max shrinks, the next update clamps
    /// them.
    /// </summary>
    public void ChangeMaxStats(float health, float energy, float warm, float warmCoaf, float resistance, int AddSlot)
    {
        healthMax += health;
        energyMax += energy;
        warmmax += warm;
        WarmResistance += warmCoaf;
        InventoryMaxSize += AddSlot;
        resistanceRaw += resistance;
        resistanceCurrent = Mathf.Clamp(resistanceRaw, 0, resistanceMax);
        barHealth.SetMax((int)healthMax);
        barEnergy.SetMax((int)energyMax);
        if (useWarm)
            barWarm.SetMax((int)warmmax);
    }
}
