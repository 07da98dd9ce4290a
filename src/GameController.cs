/*
 * Runs the player side of the game scene: picking up, spending and crafting items, cooking,
 * clothing slots, XP levels, scores that can double as bullets, pausing and HUD toggles, and
 * saving and restoring all of it through PlayerPrefs. Start gives the starting fists and may open
 * the intro. LoadAllItems then restores level, time of day, worn slots, item counts, stats and
 * position, and SaveAllItems writes the same keys back. Most item changes go through
 * LootTheItem(ItemType) and ConsumeItem(ItemType), which update the backpack, the hot panel and
 * the recipe windows together. LootTheItem leaves its result in the shared canloot flag, and Cook,
 * CraftItem and the world-loot path read that flag right after the call.
 */
using Analytics;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake reads PlayerData with GetComponent on this same object, so this attribute keeps that
/// component present.
/// </summary>
[RequireComponent(typeof(PlayerData))]
public class GameController : MonoBehaviour
{
    public GameObject ropeInfo;
    /// <summary>
    /// Backing field for Instance, filled on first access.
    /// </summary>
    private static GameController _instance;
    [Header("Звуки")]
    public AudioSource soundEat;
    public AudioSource soundFry;
    public AudioSource soundWoodCut;
    public AudioSource soundStoneCut;
    /// <summary>
    /// Worn clothing, at most one item per slot. Wear and LoadAllItems fill it with Dictionary.Add,
    /// so a slot that already has an entry must not be added again. SaveAllItems stores each entry
    /// under the slot's enum name.
    /// </summary>
    public Dictionary<Slot, ItemType> Slots = new Dictionary<Slot, ItemType>();
    [Header("Список ботов")]
    public List<Collider> botsInRange;
    [Header("Список объектов")]
    public List<Collider> lootsInRange;
    public Collider travelRockInRange;
    public Collider travelRopeInRange;
    [Header("Параметры игрока")]
    public bool isClimb;
    /// <summary>
    /// Currency. When bulletsAsMoney is on, it also equals the current weapon's total bullets and
    /// the Bullet item count; UpdateBulletsAsMoney and CheckBulletsAsMoney keep these in step.
    /// </summary>
    public int scores;
    public int playerXP;
    public int playerLVL;
    /// <summary>
    /// Thresholds for the next level and the current one, both from (int)(L * sqrt(L)) * 15; see
    /// PlayerXPAdd.
    /// </summary>
    public int playerXPtogetLVL;
    public int playerXPtogetLVLprev;
    /// <summary>
    /// Price in scores that NewLife charges to revive the player.
    /// </summary>
    public int scoresToNewLife;
    public PlayerController playerController;
    public WeaponController weaponController;
    public PlayerData playerData;
    public bool bulletsAsMoney;
    [HideInInspector]
    public Transform pltr;
    public delegate void ClickAction();

    public static event ClickAction OnClicked;

    /// <summary>
    /// Cycles through 0, 1, 2, 3 and back: from 3 the increment gives 4, which resets to 0.
    /// </summary>
    public void AddBotCounter() {
        botCounter++;
        if (botCounter > 3) {
            botCounter = 0;
        }
    }

    Dictionary<Slot, bool> _Slots;
    [Header("Параметры ботов")]
    public int botMax;
    public int botNum;
    public int botCounter;

    [Header("GUI")]
    public GameObject ScreenWin;
    public GameObject ScreenLose;
    public GameObject ScreenGameGUI;
    public GameObject tutor;
    public GameObject intro;
    public GameObject joy;
    public Image joystickImage;
    public GameObject btnCreator;
    public GameObject btnCreatorCancel;
    public GameObject Slider;
    public GameObject btnLoot;
    public GameObject btnRope;
    public GameObject btnRopeUp;
    public GameObject btnRopeDown;
    bool tutorOpened;
    public GameObject CookButton;
    /// <summary>
    /// Extra gate for Cook, set outside this class. Cook needs this flag and a Meat entry in the
    /// backpack.
    /// </summary>
    public bool canCook;

    public void BtnSleep() { bbed.Sleeeep(); }

    /// <summary>
    /// On first access it finds the controller in the scene. If there is none, it creates a new
    /// GameObject carrying one. Later reads return the cached reference.
    /// </summary>
    public static GameController Instance { 
        get {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GameController)) as GameController;
                if (_instance == null)
                {
                    GameObject go = new GameObject("GameController");
                    _instance = go.AddComponent<GameController>();
                }
            }

            return _instance;
        } 
    }

    public Text textToNewLife;

    /// <summary>
    /// Map pieces. LoadPartsOfMap hides a piece once its saved key exists.
    /// </summary>
    public GameObject[] PMapa;

    /// <summary>
    /// Adds XP, then levels up as many times as the new total allows. The GBNHZshow call happens
    /// once, before the loop, whenever at least one threshold is crossed. XP is never reduced, so
    /// the loop stops once the total is below the new threshold. The product is truncated before
    /// the multiply by 15. Going to level 2 gives (int)(2 * 1.414) = 2, times 15 = 30, with 15 as
    /// the previous threshold. Level 4 gives 8 * 15 = 120, with 75 for level 3.
    /// </summary>
    public void PlayerXPAdd(int x) {
        playerXP += x;
        if(playerXP >= playerXPtogetLVL) { GBNHZshow.Instance.ShowNow(); }

        while(playerXP >= playerXPtogetLVL) {
            
            playerLVL++;
            playerXPtogetLVL = (int)( playerLVL * Mathf.Sqrt(playerLVL )) * 15;
            playerXPtogetLVLprev = (int)((playerLVL-1) * Mathf.Sqrt(playerLVL-1)) * 15;
            GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventNameKeyVal("GetXP", "GetXP", "level" + playerLVL.ToString());

            // Closes the timed analytics events for levels 1 to 19 before opening one for the new
            // level, so the current level's event is the one left open. Levels of 20 and above are
            // outside this loop.
            for (int i = 1; i < 20; i++) {
                Flurry.Instance.EndLogEvent("Timed-Event Level "+i.ToString());
            }
            Flurry.Instance.BeginLogEvent("Timed-Event Level " + playerLVL.ToString());
        }
    }

    /// <summary>
    /// Grants one of each listed type through the normal pickup path, so each one is subject to the
    /// inventory size limit.
    /// </summary>
    public void AddItems() {
        LootTheItem(ItemType.Wood);
        LootTheItem(ItemType.Stick);
        LootTheItem(ItemType.Stone);
        LootTheItem(ItemType.Flower);
        LootTheItem(ItemType.Fiber);
        LootTheItem(ItemType.Iron);
        LootTheItem(ItemType.Bat);
        LootTheItem(ItemType.Knife);
        LootTheItem(ItemType.Pistol);
        LootTheItem(ItemType.Rifle);
        LootTheItem(ItemType.BTorch);
       
    }

    public GameObject inventorypanel;
    public GameObject boxpanel;
    public GameObject plaingpanel;

    public SimpleFader simpleFader;

    /// <summary>
    /// Restores saved state and runs once, from Start, after LoadStartingLoots. Missing keys fall
    /// back to defaults: XP 0, day 1, level 1, stats at 100, travel level 1, and the day-night
    /// component's own offset for the time of day.
    /// </summary>
    public void LoadAllItems() {

        playerXP = PlayerPrefs.GetInt("playerXP", 0);

        Day = (PlayerPrefs.HasKey("Day")) ? PlayerPrefs.GetInt("Day") : 1;
        playerLVL = PlayerPrefs.GetInt("playerLVL", 1);
 
        for (int i = 1; i < 20; i++) {
            Flurry.Instance.EndLogEvent("Timed-Event Level " + i.ToString());


        }
        Flurry.Instance.BeginLogEvent("Timed-Event Level " + playerLVL.ToString());
        // Both thresholds are recomputed from the loaded level rather than saved. At level 1 the
        // next threshold is 15 and the previous one is 0.
        playerXPtogetLVL = (int)(playerLVL * Mathf.Sqrt(playerLVL)) * 15;
        playerXPtogetLVLprev = (int)((playerLVL - 1) * Mathf.Sqrt(playerLVL - 1)) * 15;

        float dayt = (PlayerPrefs.HasKey("daytime")) ? PlayerPrefs.GetFloat("daytime") : GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().offsetDayInGrad;
        GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().stime = dayt;


        // Worn slots are restored before item counts, so LoadWear can apply clothing bonuses
        // without spending backpack items. Slots.Add throws on a duplicate key, so this expects
        // Slots to be empty.
        foreach (Slot sl in System.Enum.GetValues(typeof(Slot)))
        {
            if (PlayerPrefs.HasKey(sl.ToString()))
            {
                Slots.Add(sl, ItemsSetup.Instance.GetType(PlayerPrefs.GetString(sl.ToString())));

            }
        }
        foreach (ItemType item in Slots.Values)
        {
            LoadWear(item);
        }

        // Counts the backpack entries that exist now, which are the starting fists. The size check
        // in LootTheItem therefore starts from the real number of entries before saved items are
        // added.
        playerData.InventorySize = InventoryBackpack.Instance.itemsDictionary.Count;


        // Each type is raised to its saved count one pickup at a time; see LoadItem.
        foreach (ItemType it in System.Enum.GetValues(typeof(ItemType)))
        {
            LoadItem(it);
        }
        scores = PlayerPrefs.GetInt("scores", 0);
        // Scores have just been loaded, so the current weapon's magazines are rebuilt from them.
        UpdateBulletsAsMoney();

        for(int i = 0;i < weaponController.weapons.Length; i++) {
            // Durability is keyed by weapon index, so the weapons array must keep the same order
            // between save and load. A weapon with no saved value starts at its maximum.
            weaponController.weapons[i].Durability = PlayerPrefs.GetFloat("WeaponDurability" + i, weaponController.weapons[i].DurabilityMax);
        }

        playerData.healthCurrent = PlayerPrefs.GetInt("Health", 100);
        playerData.lastHealth = playerData.healthCurrent;
        playerData.energyCurrent = PlayerPrefs.GetInt("Energy", 100);
        playerData.fulnessCurrent = PlayerPrefs.GetInt("Fullnes", 100);
        playerData.warmcurrent = PlayerPrefs.GetInt("Warm", 100);
        playerData.travelLevel = PlayerPrefs.GetInt("TravelLevel", 1);
        // Each travel level above 1 multiplies warm resistance by 1.2. Level 3, for example, gives
        // 1.2 * 1.2 = 1.44 times the starting value.
        for (int i = 0; i < playerData.travelLevel - 1; i++)
        {
            playerData.WarmResistance *= 1.2f;
        }
        // Position is restored only when all six keys exist. The values were saved as truncated
        // ints. The Y read adds 1 and the assignment adds another 1, so the player appears two
        // units above the saved height.
        if (PlayerPrefs.HasKey("PPX") &&
        PlayerPrefs.HasKey("PPY") &&
        PlayerPrefs.HasKey("PPZ") &&
        PlayerPrefs.HasKey("PRX") &&
        PlayerPrefs.HasKey("PRY") &&
        PlayerPrefs.HasKey("PRZ"))
        {
            Vector3 pos = new Vector3(PlayerPrefs.GetInt("PPX"), PlayerPrefs.GetInt("PPY")+1, PlayerPrefs.GetInt("PPZ"));
            Vector3 rot = new Vector3(PlayerPrefs.GetInt("PRX"), PlayerPrefs.GetInt("PRY"), PlayerPrefs.GetInt("PRZ"));
            GameObject.Find("FPSController").transform.position = pos + new Vector3(0, 1f, 0);
            GameObject.Find("FPSController").transform.rotation = Quaternion.Euler(rot);
        }

    }

    /// <summary>
    /// Splits scores into spare magazines plus one loaded magazine, and sets the Bullet item count
    /// to scores. A remainder of zero means the loaded magazine is full, so one spare moves into
    /// it. With a magazine size of 10, scores 25 gives 2 spare and 5 loaded, and scores 20 gives 1
    /// spare and 10 loaded. Scores 0 leaves both at 0. bulletsMagSize must not be zero, or the
    /// modulo throws.
    /// </summary>
    public void UpdateBulletsAsMoney(Weapon weapon) {
        if (bulletsAsMoney) {
            int inMag = scores % weapon.bulletsMagSize;
            int mags = scores / weapon.bulletsMagSize;
            InventoryBackpack.Instance.UpdateItemCount(ItemType.Bullet, scores);

            Debug.Log(mags);
            if (inMag == 0 && mags > 0) { inMag = weapon.bulletsMagSize; mags--; }
            weapon.bulletsMag = mags;
            weapon.bulletsInMag = inMag;
        }
    }

    /// <summary>
    /// Same split, applied to whichever weapon is currently selected.
    /// </summary>
    public void UpdateBulletsAsMoney() {
        if (bulletsAsMoney) {
            Weapon weapon = weaponController.weapons[weaponController.currentWeaponId];
            UpdateBulletsAsMoney(weapon);
        }
    }

    /// <summary>
    /// Writes every key that LoadAllItems reads. Position, rotation and stats are cast to int, so
    /// fractional parts are dropped.
    /// </summary>
    public void SaveAllItems() {
        Vector3 pos = GameObject.Find("FPSController").transform.position;
        Vector3 rot = GameObject.Find("FPSController").transform.rotation.eulerAngles;
        PlayerPrefs.SetInt("PPX", (int)pos.x);
        PlayerPrefs.SetInt("PPY", (int)pos.y);
        PlayerPrefs.SetInt("PPZ", (int)pos.z);
        PlayerPrefs.SetInt("PRX", (int)rot.x);
        PlayerPrefs.SetInt("PRY", (int)rot.y);
        PlayerPrefs.SetInt("PRZ", (int)rot.z);
        PlayerPrefs.SetInt("Day", Day);
        PlayerPrefs.SetInt("scores", scores);
        PlayerPrefs.SetInt("playerXP", playerXP);
        PlayerPrefs.SetInt("playerLVL", playerLVL);
        PlayerPrefs.SetFloat("daytime", GameObject.Find("DayNightSurvival").GetComponent<DayNightSurvival>().stime);
        PlayerPrefs.SetInt("TravelLevel", playerData.travelLevel);
        PlayerPrefs.SetInt("Health", (int)playerData.healthCurrent);
        PlayerPrefs.SetInt("Energy", (int)playerData.energyCurrent);
        PlayerPrefs.SetInt("Fullnes", (int)playerData.fulnessCurrent);
        PlayerPrefs.SetInt("Warm", (int)playerData.warmcurrent);
        for (int i = 0; i < weaponController.weapons.Length; i++)
        {
            PlayerPrefs.SetFloat("WeaponDurability" + i, weaponController.weapons[i].Durability);
        }
        
        // Item counts are keyed by the enum's numeric value, so renumbering ItemType would map
        // saved counts onto different items.
        foreach (ItemType it in System.Enum.GetValues(typeof(ItemType)))
        {
            SaveItem(it);
        }

        // Only occupied slots are written.
        foreach (Slot slot in Slots.Keys)
        {
            PlayerPrefs.SetString(slot.ToString(), Slots[slot].ToString());
        }
    }

    public IEnumerator offsave() {
        yield return new WaitForSeconds(4.0f);
    }

    /// <summary>
    /// Writes 0 for types that are absent from the backpack or at zero count, which overwrites any
    /// count saved earlier.
    /// </summary>
    private void SaveItem(ItemType it)
    {
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(it) && InventoryBackpack.Instance.itemsDictionary[it].count > 0)
        {
            PlayerPrefs.SetInt("item" + ((int)it).ToString(), InventoryBackpack.Instance.itemsDictionary[it].count);
        }
        else
        {
            PlayerPrefs.SetInt("item" + ((int)it).ToString(), 0);
        }
    }

    /// <summary>
    /// Calls LootTheItem from the current count up to the saved count. With fists already at 1 and
    /// a saved count of 3, the loop runs for i = 1 and 2 and adds two fists. If the saved count is
    /// not above the current count, nothing happens. A new type is refused, with a journal message,
    /// when the inventory is full.
    /// </summary>
    private void LoadItem(ItemType it)
    {
        int counter = (PlayerPrefs.HasKey("item" + ((int)it).ToString())) ? PlayerPrefs.GetInt("item" + ((int)it).ToString()) : 0;
        for (int i = InventoryBackpack.Instance.itemsDictionary.ContainsKey(it) ? InventoryBackpack.Instance.itemsDictionary[it].count : 0; i < counter; i++)
        {
            LootTheItem(it);
        }

    }
    public GameObject buttonExitFromVehicle;
    /// <summary>
    /// Revives the player when scores cover scoresToNewLife. It spends that amount, rebuilds the
    /// magazines, refills health, shows the joystick, restores the time scale and hides the lose
    /// screen. With too few scores nothing changes.
    /// </summary>
    public void NewLife() {
        Debug.Log("QWE");
        if (scores >= scoresToNewLife) {
            scores -= scoresToNewLife;
            UpdateBulletsAsMoney();
            playerController.playerData.healthCurrent = playerController.playerData.healthMax;
            playerController.playerData.lastHealth = playerController.playerData.healthMax;
            ShowJOY();
            Time.timeScale = 1;
            playerController.isActive = true;
            ScreenLose.SetActive(false);
            Debug.Log("RELOAD");
            GameObject.Find("LANRIDORFlurry").GetComponent<LANRIDORFlurry>().pSetEventNameKeyVal("UseTotemOfRes", "UseTotemOfRes", "resume");
        }
    }

    [Header("Крафт объектов")]
    public Creator creator;
    public BuildSaver buildsaver;

    public void AddEnergy(int x) {
        playerData.energyCurrent += x;
    }

    public HealthBarResources healthBarForResources;

    /// <summary>
    /// Needs a Meat entry in the backpack and the canCook field; the local of the same name shadows
    /// that field. Fried meat is added first, and the meat is spent only if that pickup succeeded,
    /// so a full inventory costs nothing.
    /// </summary>
    public void Cook() {
        bool canCook = InventoryBackpack.Instance.itemsDictionary.ContainsKey(ItemType.Meat);
        if (canCook && this.canCook)
        {
            LootTheItem(ItemType.FriedMeat);
            if (canloot) { ConsumeItem(ItemType.Meat); }
            weaponController.CloseInventory();
            soundFry.Play();
        }
    }

    /// <summary>
    /// Adds the result first. Each ingredient is consumed count times, and only when the pickup
    /// succeeded. For a recipe of 2 Stick and 1 Stone, ConsumeItem runs twice for Stick and once
    /// for Stone.
    /// </summary>
    public void CraftItem(CraftingRecipe craftingRecipe)
    {
        LootTheItem(craftingRecipe.result);
        if (canloot)
        {
            foreach (CraftingIngredient crafting in craftingRecipe.ingredients)
            {
                for (int i = 0; i < crafting.count; i++)
                {
                    ConsumeItem(crafting.type);
                }
            }
        }
    }

    /// <summary>
    /// Takes the type as an int so it can be wired from a UI event, then casts it to ItemType.
    /// </summary>
    public void UseItem(int type) {
        CreateItem((ItemType)type);
    }

    /// <summary>
    /// Instantiates the prefab one unit ahead of the player, at the ground hit held in hitInfo,
    /// which CreateItem must fill first. It then hands the object to the creator with the item's
    /// build mode. The object is parked at y = -1000 until it is placed. When type is zero or more,
    /// it becomes the creator's object, and the placement buttons and slider appear by being scaled
    /// to 1. The inventory is closed afterwards.
    /// </summary>
    GameObject CreateObject(ItemType it, GameObject go, Quaternion q, Vector3 voffset, bool isBuild = false, int type = -1) {
        if (go != null)
        {
            isBuild = true;
            go = Instantiate(go, hitInfo.point + playerController.transform.forward, go.transform.rotation);
            creator.type = it;
            creator.UpdateObj2(go, ItemsSetup.Instance.itemsDictionary[it].buildMode);
        }
        else {
            isBuild = false;
        }

         go.transform.rotation = q;

        if (isBuild)
        {
            go.transform.position = new Vector3(0, -1000, 0);
            if (type >= 0)
            {
                creator.obj = go;
                btnCreator.transform.localScale = new Vector3(1, 1, 1);
                btnCreatorCancel.transform.localScale = new Vector3(1, 1, 1);
                Slider.transform.localScale = new Vector3(1, 1, 1);
                creator.objtype = it;
            }
        }
        else
        {
            ConsumeItem(it);

        }
        weaponController.CloseInventory();
        return go;
    }

    Transform creatorTr;

    /// <summary>
    /// Acts only when a ray cast straight down from the player hits something, and that hit fills
    /// hitInfo for CreateObject. It always passes type 1, so the placement controls are shown and
    /// the item is not consumed here.
    /// </summary>
    public void CreateItem(ItemType type) {
        ItemStats stats = ItemsSetup.Instance.itemsDictionary[type];
        if (Physics.Raycast(playerController.transform.position, -Vector3.up, out hitInfo))
        {
            CreateObject(stats.type, stats.prefab, stats.prefab.transform.rotation, new Vector3(0, 0, 0), true, 1);
        }
    }

    RaycastHit hitInfo;
    GameObject go;
    float ktk;
    float ktk2;

    [Header("Сообщения")]
    public LootJournal lootJournal;
    public StatBar savebar;

    public Text save;

    /// <summary>
    /// Called on trigger enter and exit. The loot button stays visible on enter, or on exit while
    /// another non-null collider remains in the list. A collider already present is not added
    /// twice.
    /// </summary>
    public void ProcessLoot(Collider other, bool isEnter) {
        
        btnLoot.SetActive(isEnter || lootsInRange.Count(l => l != null && l != other) > 0);
       

        if (isEnter)
        {
            if (!lootsInRange.Contains(other))
            {
                lootsInRange.Add(other);
            }
        }
        else
        {
            if (lootsInRange.Contains(other))
            {
                lootsInRange.Remove(other);
            }
        }
    }

    public bool canloot;

    /// <summary>
    /// Acts on the first non-null collider in range. A money treasure adds to scores. Destroyable
    /// loot rolls its drops straight into the backpack. Other loot opens the box panel and pauses
    /// the game so items can be moved by hand. When no valid collider remains, the list is cleared
    /// and the button hidden.
    /// </summary>
    public void LootTheItem() {
        if(lootsInRange.Count(l => l != null) > 0) {
            LootItem lootItem;
            Collider first = lootsInRange.FirstOrDefault(l => l != null);
            lootItem = first.GetComponent<LootItem>();
            if (lootItem != null)
            {
                if (lootItem.IsMoneyTresure) {
                    scores += lootItem.money;
                    UpdateBulletsAsMoney();
                } else
                if (lootItem.doDestroyObject)
                {
                    weaponController.playingPanel.SetActive(true);

                    // Fish drops only on a roll below 20 out of 0 to 99, a 20 percent chance.
                    if (lootItem.type == ItemType.Fish)
                    {
                        if (Random.Range(0, 100) < 20)
                        {
                            LootTheItem(lootItem);
                        }
                    }
                    else {
                        // Each drop starts at startCount[i] and gets one roll for each j from
                        // startCount[i] + 1 to count - 1. Each roll adds one item with a P[i]
                        // percent chance. With startCount 1 and count 4 there are two rolls,
                        // giving 1 to 3 items. The three lists are read by the same index.
                        for (int i = 0; i < lootItem.whatToLoot.Count; i++)
                        {
                            int count = lootItem.startCount[i];
                            for (int j = lootItem.startCount[i] + 1; j < lootItem.whatToLoot[i].count; j++)
                            {
                                if (Random.Range(0, 100) < lootItem.P[i])
                                {
                                    count++;
                                }
                            }
                            LootTheItem(lootItem.whatToLoot[i].type, count);
                        }
                    }

                    SetPause(false);

                    // canloot comes from the last pickup made above, or keeps its earlier value if
                    // none ran. Water sources are never destroyed.
                    if (!lootItem.IsWater && canloot)
                    {
                        Destroy(lootItem.gameObject);
                    }

                    btnLoot.SetActive(false);
                }
                else
                {
                    SetPause(true);

                    weaponController.BoxPanel.SetActive(true);
                    weaponController.playingPanel.SetActive(false);
                    Loot2backpack(lootItem);
                    btnLoot.SetActive(false);
                }
            }
            // After a successful pickup, finite loot and colliders without LootItem leave the
            // range list. Other loot stays so it can be looted again.
            if (canloot)
            {
                if (lootItem == null || lootItem.isFinite)
                {
                    if (lootsInRange.Contains(first)) { lootsInRange.Remove(first); }
                }
                if (lootsInRange.Count <= 0)
                {
                    btnLoot.SetActive(false);
                }
            }
        }
        else
        {
            btnLoot.SetActive(false);
            lootsInRange.Clear();
        }
    }

    public void LootTheItem(LootItem item) {
        LootTheItem(item.type);
    }

    /// <summary>
    /// Opens a container. It points BoxPack at this loot item, copies its capacity, refreshes the
    /// box-side inventory, and then passes the contents on as parallel type and count arrays.
    /// </summary>
    public void Loot2backpack(LootItem item) {
        BoxPack.Instance.loot = item;
        BoxPack.Instance.MaxSize = item.MaxSize;
        BoxPack.Instance.CurrentSize = item.CurrenSize;
        InventoryBackpackBox.Instance.GatherAllitem();
        ItemType[] types = new ItemType[item.whatToLoot.Count];
        int[] counts = new int[item.whatToLoot.Count];
        for (int i = 0; i < item.whatToLoot.Count; i++)
        {
            print(item.whatToLoot[i].type);
            types[i] = item.whatToLoot[i].type;
            counts[i] = item.whatToLoot[i].count;
        }
        Loot2backpack(types, counts);
    }
    public void Loot2backpack(ItemType[] type, int[] count) {
        BoxPack.Instance.gridLayoutGroup.enabled = true;
        BoxPack.Instance.UpdateItemCount(type, count);
    }

    /// <summary>
    /// Writes what is left in the box back into the loot item, then empties both box views. Types
    /// are collected in enum order, and only those present in BoxPack.
    /// </summary>
    public void poot2backpack() {
        List<ItemType> types = new List<ItemType>();
        List<int> counts = new List<int>();
        foreach (ItemType it in System.Enum.GetValues(typeof(ItemType)))
        {
            if (BoxPack.Instance.itemsDictionary.ContainsKey(it))
            {
                types.Add(it);
                counts.Add(BoxPack.Instance.itemsDictionary[it].count);
            }
        }
        poot2backpack(types, counts);

        foreach (ItemType item in ItemsSetup.Instance.itemsDictionary.Keys) {
            BoxPack.Instance.RemoveItem(item, true);
        }

        foreach (ItemType item in ItemsSetup.Instance.itemsDictionary.Keys) {
            InventoryBackpackBox.Instance.RemoveItem(item, true);
        }
    }

    public void poot2backpack(List<ItemType> type, List<int> count)
    {
        // Replaces the loot item's contents entirely, so items the player took out are dropped.
        // type and count are read by the same index.
        BoxPack.Instance.loot.whatToLoot = new List<CraftingIngredient>();
        BoxPack.Instance.loot.CurrenSize = BoxPack.Instance.CurrentSize;
        for (int i = 0; i < type.Count; i++)
        {
            BoxPack.Instance.loot.whatToLoot.Add(new CraftingIngredient());
            BoxPack.Instance.loot.whatToLoot[i].type = type[i];
            BoxPack.Instance.loot.whatToLoot[i].count = count[i];
        }
    }

    /// <summary>
    /// Repeats the single pickup, so each unit can be refused separately once the inventory is
    /// full.
    /// </summary>
    public void LootTheItem(ItemType itemType, int count) {
        for (int i = 0; i < count; i++)
        {
            LootTheItem(itemType);
        }
    }

    /// <summary>
    /// Adds one unit of a type. An existing entry just grows by one. A new type needs a free slot,
    /// counted by InventorySize against InventoryMaxSize. The result goes into canloot for callers
    /// to read. On success, a Bullet also adds 1 to scores, every inventory view gets the new
    /// count, and the journal shows the item's sprite and message.
    /// </summary>
    public void LootTheItem(ItemType type)
    {
        InventoryBackpack.Instance.gridLayoutGroup.enabled = true;
    
        int count = 0;
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type))
        {
            count = InventoryBackpack.Instance.itemsDictionary[type].count + 1;
            canloot = true;
        }
        else if (playerData.InventorySize < playerData.InventoryMaxSize)
        {
            playerData.InventorySize++;
            canloot = true;
            count = 1;
        }
        else
        {
            lootJournal.AddText("Can`t loot", true);
            canloot = false;
            count = 0;
        }
        if (canloot)
        {
            if (type == ItemType.Bullet) { scores++; }
            InventoryBackpack.Instance.UpdateItemCount(type, count);
            InventoryHotPanel.Instance.UpdateItemCount(type, count);
            RecipeDetails.Instance.UpdateCount();
            RecipesWindow.Instance.UpdateAvailability();

            lootJournal.ImageRes.enabled = true;
            lootJournal.ImageRes.gameObject.transform.parent.GetComponent<Image>().enabled = true;
            lootJournal.ImageRes.sprite = ItemsSetup.Instance.itemsDictionary[type].inventoryItemSprite;
            lootJournal.AddText(string.Format(lootPhraseFormat, ItemsSetup.Instance.itemsDictionary[type].itemName), true);
        }
    }

    /// <summary>
    /// {0} receives the item's display name.
    /// </summary>
    public string lootPhraseFormat = "You picked up a {0}";

    public void UpdateItems() {
        
    }

    /// <summary>
    /// Removes one unit if the backpack holds any. left is the count minus one, passed to the hot
    /// panel so it shows the new total. With the type absent or at zero, it changes nothing and
    /// returns false.
    /// </summary>
    public bool ConsumeItem(ItemType type) {
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type) && InventoryBackpack.Instance.itemsDictionary[type].count > 0)
        {
            int left = InventoryBackpack.Instance.itemsDictionary[type].count;
            left--;
            InventoryBackpack.Instance.RemoveItem(type);
            InventoryHotPanel.Instance.UpdateItemCount(type, left);
            RecipeDetails.Instance.UpdateCount();
            RecipesWindow.Instance.UpdateAvailability();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Decrements the gathered counter indexed by the type's numeric value and returns false at
    /// zero. The array needs an entry for every ItemType value it is given.
    /// </summary>
    public bool ConsumeItem(LootItem item)
    {
        if (playerData.counterGathered[(int)item.type] > 0)
        {
            playerData.counterGathered[(int)item.type]--;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds a copy of the backpack item to the equipped inventory, keeping the backpack entry, and
    /// switches the weapon. The type must already be in the backpack, or the dictionary lookup
    /// throws. LoadStartingLoots loots fists before equipping them, which meets this requirement.
    /// </summary>
    public void Equip(ItemType type) {
        WeaponsStrenght.Instance.screenItem.ToolImage.sprite = ItemsSetup.Instance.itemsDictionary[type].inventoryItemSprite;
        InventoryItem itembase = InventoryBackpack.Instance.itemsDictionary[type];

        InventoryItem item = Instantiate(itembase);
        item.parentInventory = InventoryBackpack.Instance;
        
        InventoryEquipped.Instance.AddItem(item);

        weaponController.ChangeWeaponTo(type);
    }

    /// <summary>
    /// Only food items count. Stats change only if a unit was actually consumed.
    /// </summary>
    public void Eat(ItemType type) {
        ItemStats stats = ItemsSetup.Instance.itemsDictionary[type];
        if(stats is FoodStats)
        {
            FoodStats food = stats as FoodStats;
            if (ConsumeItem(type))
            {
                playerData.ChangeStats(food.healingAmount, food.energyAmount, food.fulnessAmount, food.oxygenAmount, food.waterAmount);
                soundEat.Play();
            }
        }
    }

    [Header("Одежда")]
    public ArmoryItemSprite Head;
    public ArmoryItemSprite Body;
    public ArmoryItemSprite Lags;
    public ArmoryItemSprite Hands;
    public ArmoryItemSprite Steps;
    public ArmoryItemSprite Bag;

    /// <summary>
    /// Shows the clothing's sprite in the holder for its slot and records its type there.
    /// </summary>
    public void UpdateWear(ClothesStats clothes) {
        switch (clothes.slot) {
            case Slot.head:
                 Head.SlotImage.sprite = clothes.inventoryItemSprite;
                Head.Type = clothes.type;
                break;
            case Slot.body:
                 Body.SlotImage.sprite = clothes.inventoryItemSprite;
                Body.Type = clothes.type;
                break;
            case Slot.hand:
                 Hands.SlotImage.sprite = clothes.inventoryItemSprite;
                Hands.Type = clothes.type;
                break;
            case Slot.lags:
                 Lags.SlotImage.sprite = clothes.inventoryItemSprite;
                Lags.Type = clothes.type;
                break;
            case Slot.steps:
                 Steps.SlotImage.sprite = clothes.inventoryItemSprite;
                Steps.Type = clothes.type;
                break;
            case Slot.bag:
                 Bag.SlotImage.sprite = clothes.inventoryItemSprite;
                Bag.Type = clothes.type;
                break;
        }
    }

    /// <summary>
    /// Puts clothing only into an empty slot, so wearing into an occupied slot does nothing. One
    /// unit is consumed, and the clothing's bonuses raise the max stats.
    /// </summary>
    public void Wear(ItemType type) {
        ItemStats stats = ItemsSetup.Instance.itemsDictionary[type];
        if (stats is ClothesStats)
        {
            ClothesStats clothes = stats as ClothesStats;
            if (!Slots.ContainsKey(clothes.slot))
            {
                if (ConsumeItem(type))
                {
                    Slots.Add(clothes.slot, type);
                    UpdateWear(clothes);
                    playerData.ChangeMaxStats(clothes.AddHealth, clothes.AddEnergy, clothes.AddWarm, clothes.WarmCoaf, clothes.DamageResistance, clothes.BagSlotAdd);
                }
            }
        }
    }

    /// <summary>
    /// Reapplies the visuals and bonuses for a slot already restored into Slots, without spending
    /// an item.
    /// </summary>
    public void LoadWear(ItemType type)
    {
        ItemStats stats = ItemsSetup.Instance.itemsDictionary[type];
        if (stats is ClothesStats)
        {
            ClothesStats clothes = stats as ClothesStats;
            if (Slots.ContainsKey(clothes.slot))
            {
                UpdateWear(clothes);
                playerData.ChangeMaxStats(clothes.AddHealth, clothes.AddEnergy, clothes.AddWarm, clothes.WarmCoaf, clothes.DamageResistance, clothes.BagSlotAdd);
            }
        }
    }

    /// <summary>
    /// With the intro on, it pauses, hides the game GUI and makes the joystick's first child image
    /// transparent. Turning it off reverses all three.
    /// </summary>
    public void SwitchIntro(bool on) {
        SetPause(!on);
        ScreenGameGUI.SetActive(!on);
        intro.SetActive(on);
        Color c = Color.white;
        if (on) { c.a = 0; }
        joy.transform.GetChild(0).GetComponent<Image>().color = c;
        
    }

    /// <summary>
    /// The first call shows the tutorial, pauses, and stores the tutor key. Later calls just
    /// unpause. Replay also sets this key.
    /// </summary>
    public void OpenTutor() {
        tutorOpened = PlayerPrefs.HasKey("tutor");
        if (tutorOpened)
        {
            SetPause(false);
        }
        else {
            tutor.SetActive(true);
            SetPause(true);
            tutorOpened = true;
            PlayerPrefs.SetString("tutor", "true");
        }
    }

    public void HideJOY() {
        joy.GetComponent<Canvas>().enabled = false;
        joystickImage.enabled = false;
    }

    public void ShowJOY()
    {
        joy.GetComponent<Canvas>().enabled = true;
        joystickImage.enabled = true;
    }

    /// <summary>
    /// Sets tutor_, so later runs of Start no longer hide the joystick and open the intro.
    /// </summary>
    public void LoadMission() {
        SwitchIntro(true);

        PlayerPrefs.SetInt("tutor_", 1);
    }

    /// <summary>
    /// Saves money before leaving, and resets the time scale in case the game was paused.
    /// </summary>
    public void LoadMenu() {
        PlayerPrefs.SetInt("money", playerController.money);
        Application.LoadLevel("menu");
        Time.timeScale = 1;
    }

    /// <summary>
    /// Wipes saved progress, then sets the tutor key and the t key again. The scene reload is left
    /// to Update through replayStarted.
    /// </summary>
    public void Replay()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.DeleteKey("PPX");
        PlayerPrefs.DeleteKey("PPY");
        PlayerPrefs.DeleteKey("PPZ");
        PlayerPrefs.DeleteKey("PRX");
        PlayerPrefs.DeleteKey("PRY");
        PlayerPrefs.DeleteKey("PRZ");
        PlayerPrefs.DeleteKey("L1PX");
        PlayerPrefs.DeleteKey("L1PY");
        PlayerPrefs.DeleteKey("L1PZ");
        PlayerPrefs.DeleteKey("L1RX");
        PlayerPrefs.DeleteKey("L1RY");
        PlayerPrefs.DeleteKey("L1RZ");
        PlayerPrefs.DeleteKey("L2PX");
        PlayerPrefs.DeleteKey("L2PY");
        PlayerPrefs.DeleteKey("L2PZ");
        PlayerPrefs.DeleteKey("L2RX");
        PlayerPrefs.DeleteKey("L2RY");
        PlayerPrefs.DeleteKey("L2RZ");
        PlayerPrefs.DeleteKey("L3PX");
        PlayerPrefs.DeleteKey("L3PY");
        PlayerPrefs.DeleteKey("L3PZ");
        PlayerPrefs.DeleteKey("L3RX");
        PlayerPrefs.DeleteKey("L3RY");
        PlayerPrefs.DeleteKey("L3RZ");
        PlayerPrefs.DeleteKey("L4PX");
        PlayerPrefs.DeleteKey("L4PY");
        PlayerPrefs.DeleteKey("L4PZ");
        PlayerPrefs.DeleteKey("L4RX");
        PlayerPrefs.DeleteKey("L4RY");
        PlayerPrefs.DeleteKey("L4RZ");
        PlayerPrefs.DeleteKey("L5PX");
        PlayerPrefs.DeleteKey("L5PY");
        PlayerPrefs.DeleteKey("L5PZ");
        PlayerPrefs.DeleteKey("L5RX");
        PlayerPrefs.DeleteKey("L5RY");
        PlayerPrefs.DeleteKey("L5RZ");
        PlayerPrefs.DeleteKey("Day");
        PlayerPrefs.DeleteKey("scores");
        PlayerPrefs.DeleteKey("playerXP");
        PlayerPrefs.DeleteKey("playerLVL");
        PlayerPrefs.DeleteKey("Health");
        PlayerPrefs.DeleteKey("Energy");
        PlayerPrefs.DeleteKey("Fullnes");
        PlayerPrefs.DeleteKey("Warm");

        foreach (ItemType it in System.Enum.GetValues(typeof(ItemType)))
        {
            ClearItem(it);
        }

        foreach (Slot slot in Slots.Keys)
        {
            PlayerPrefs.DeleteKey(slot.ToString());
        }

        PlayerPrefs.SetString("tutor", "true");
        PlayerPrefs.SetInt("t", 1);

        replayStarted = true;
    }

    float replayTimer;
    bool replayStarted;

    private void ClearItem(ItemType it) {
        PlayerPrefs.DeleteKey("item" + ((int)it).ToString());
    }

    int pauseCounter;

    /// <summary>
    /// Pausing stops time, sets the Pause state and hides the joystick. Unpausing reverses each
    /// step.
    /// </summary>
    public void SetPause(bool on) {
        if (on)
        {
            Time.timeScale = 0;
            playerData.gameState = GameState.Pause;
            HideJOY();
            
        }
        else {
            Time.timeScale = 1;
            playerData.gameState = GameState.Game;
            ShowJOY();
        }
    }

    /// <summary>
    /// Counts calls where on is true and calls GBNHZshow on every third one: at counts 3, 6, 9 and
    /// so on.
    /// </summary>
    public void ADSCounter(bool on) {
        if (on)
        {
            print(pauseCounter);
            pauseCounter++;
            if (pauseCounter % 3 == 0)
            {
                GBNHZshow.Instance.ShowNow();
            }
        }
    }

    /// <summary>
    /// True only while doMakeBots is set and fewer than botMax bots exist.
    /// </summary>
    public bool CanMakeBot() {
        return doMakeBots && botNum < botMax;
    }

    bool doMakeBots;

    private void LoadTravelRocks() {
        List<GameObject> newTrRocks = new List<GameObject>();
       
    }

    /// <summary>
    /// Key numbers start at 1 while the array starts at 0, so key Mapa1 hides PMapa[0].
    /// </summary>
    private void LoadPartsOfMap() {
        for (int i = 0; i < PMapa.Length; i++) {
            if(PlayerPrefs.HasKey("Mapa"+(i+1).ToString())) {
                PMapa[i].SetActive(false);
            }
        }
    }

    private void LoadStartingLoots() {
        LootTheItem(ItemType.Fists);
        Equip(ItemType.Fists);
    }

    public int Day = 1;

    [Header("Сон День Ночь")]
    public DayNightSurvival daynight;
    public GameObject textSleeping;
    public Image faderBlack1;
    public Image faderBlack2;
    public GameObject btnSleep;
    public Sleeping bbed;
    public RectTransform dayNightIndicator;
    public Text dayCounter;



    /// <summary>
    /// Links PlayerData to the player controller and caches scene objects. Awake runs before any
    /// Start, so these are ready when loading and pickups use them.
    /// </summary>
    void Awake() {
        playerData = GetComponent<PlayerData>();
        playerController.playerData = playerData;
        pltr = GameObject.Find("FPSController").GetComponent<Transform>();
        creator = GameObject.Find("Creator").GetComponent<Creator>();
        creatorTr = GameObject.Find("Creator").GetComponent<Transform>();
    }

    

    /// <summary>
    /// LoadStartingLoots must run before LoadAllItems, because the inventory size and the saved
    /// counts are measured from the fists it adds.
    /// </summary>
    void Start() {
        LoadStartingLoots();
        // tutor_ stays 0 until LoadMission sets it, so only the first run hides the joystick and
        // shows the intro.
        if (PlayerPrefs.GetInt("tutor_",0) == 0)
        {
            HideJOY();
            LoadMission();
        }
        LoadAllItems();
        LoadPartsOfMap();
        LoadTravelRocks();
        
    }
    public float fbGridSize = 10;

    /// <summary>
    /// A stime of 90 rotates the indicator by 90 degrees, and 0 rotates it by 180.
    /// </summary>
    private void DayNightIndicatorControl()
    {
        dayNightIndicator.rotation = Quaternion.Euler(0, 0, 180 - daynight.stime);
        dayCounter.text = "DAY " + Day.ToString();
    }

    /// <summary>
    /// Stats advance on the physics step. Pressing P adds money through GiveMeSomeMoney.
    /// </summary>
    void FixedUpdate() {
        playerData.UpdateStats();
        if (Input.GetKeyDown(KeyCode.P))
        {
            GiveMeSomeMoney();
        }
        DayNightIndicatorControl();
    }

    /// <summary>
    /// Adds one million scores and rebuilds the magazines from the new total.
    /// </summary>
    public void GiveMeSomeMoney() {
        scores += 1000000;
        UpdateBulletsAsMoney();
    }

    /// <summary>
    /// replayTimer uses unscaled time, so the delay still passes while the game is paused. After
    /// 0.7 seconds the game scene reloads and the time scale returns to 1.
    /// </summary>
    void Update() {
        CheckBulletsAsMoney();
        if(replayStarted) {
            replayTimer += Time.unscaledDeltaTime;
            if (replayTimer > 0.7f) { Application.LoadLevel("game"); Time.timeScale = 1; replayStarted = false; }
        }
    }

    /// <summary>
    /// Totals the weapon's bullets as spare magazines times magazine size plus the loaded count; 1
    /// * 10 + 10 = 20, for example. Whenever that total differs from scores, the magazines are
    /// rebuilt from scores.
    /// </summary>
    void CheckBulletsAsMoney() {
        if (bulletsAsMoney) {
            Weapon weapon = weaponController.weapons[weaponController.currentWeaponId];
            int bullets = weapon.bulletsMag * weapon.bulletsMagSize + weapon.bulletsInMag;
            if(bullets != scores) {
                UpdateBulletsAsMoney();
            }
        }
    }
}
