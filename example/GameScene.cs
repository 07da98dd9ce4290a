/*
 * Builds the game scene in code and registers it, together with a one-object menu scene, with Host
 * under a name. Small helpers make named objects, components, blank named assets and box
 * colliders, and Build calls them to create and wire every object the scripts read. The
 * GameController object and its data objects come first, then an inactive tree of templates, the
 * item tables, the world, the animals, the player with their weapons, and the UI. Many objects
 * share names, such as every inventory view's slot template, so commands reach them by path or by
 * the member they hold.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// The host's part of the start: the game scene as a loaded scene would hold it, with the fields the scripts read.
/// Art is blank: sprites, meshes, materials and clips are empty named assets.
/// </summary>
public static class GameScene
{
	public static void Register()
	{
		// Each builder runs when Host loads that scene name.
		Host.RegisterScene("game", Build);
		Host.RegisterScene("menu", () => new GameObject("Menu").AddComponent<LANRIDORMenu>());
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the local transform, so x, y and z are relative to the parent. With
		// no parent they are a world position.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		// Returns the component rather than the object, so callers set its fields straight away.
		return Obj(name, parent).AddComponent<T>();
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	static T Asset<T>(string name) where T : Object, new()
	{
		// The name is the asset's only content, and it is what Show prints for it.
		return new T { name = name };
	}

	static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		// A trigger box moves its object to Unity's Ignore Raycast layer, overwriting any layer
		// set before, so default raycasts pass through it.
		if (trigger) go.layer = LayerMask.NameToLayer("Ignore Raycast");
		return box;
	}

	static ItemStats Item(ItemType type, string name, ItemType bullet = ItemType.Fists, GameObject prefab = null, buildMode mode = buildMode.Normal)
	{
		// The bullet type defaults to Fists and the build mode to Normal wherever an entry doesn't
		// set them, and each sprite is named after its item.
		return new ItemStats { type = type, itemName = name, inventoryItemSprite = Asset<Sprite>(name), bullettype = bullet, prefab = prefab, buildMode = mode };
	}

	static FoodStats Food(ItemType type, string name, int health, int energy, int fulness, int water)
	{
		// The numbers come in the order health, energy, fulness, water, so Raw meat has a healing
		// amount of -5 and a fulness amount of 10.
		return new FoodStats { type = type, itemName = name, inventoryItemSprite = Asset<Sprite>(name), healingAmount = health, energyAmount = energy, fulnessAmount = fulness, waterAmount = water };
	}

	static CraftingRecipe Recipe(ItemType result, params (ItemType type, int count)[] ingredients)
	{
		// Each tuple becomes one ingredient: Recipe(Knife, (Stick, 1), (Stone, 1)) gives two
		// ingredients.
		return new CraftingRecipe { result = result, ingredients = ingredients.Select(i => new CraftingIngredient { type = i.type, count = i.count }).ToArray() };
	}

	static GameObject Buildable(string name, Transform prefabs, Mesh mesh)
	{
		GameObject go = Obj(name, prefabs);
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>();
		// Points the ReferenceOnMeshFilter at this object's own MeshFilter, added two lines above.
		go.AddComponent<ReferenceOnMeshFilter>().Mesh = go.GetComponent<MeshFilter>();
		// Each buildable gets a 1x1x1 solid box. The floor's scale below stretches it with the
		// mesh.
		Box(go, 1, 1, 1);
		return go;
	}

	static Inventory View<T>(string name, Transform parent, InventoryItem slot) where T : Inventory
	{
		T view = Add<T>(name, parent);
		// Every view made here shares the single Slot template passed in, and is returned typed as
		// the base Inventory.
		view.gridLayoutGroup = view.gameObject.AddComponent<GridLayoutGroup>();
		view.slotTemplate = slot;
		return view;
	}

	static StatBar Bar(string name, Transform parent)
	{
		StatBar bar = Add<StatBar>(name, parent);
		// The fill image sits on the bar's own object, and the number label is a child named
		// Value.
		bar.fill = bar.gameObject.AddComponent<Image>();
		bar.text = Label("Value", bar.transform);
		return bar;
	}

	static BotController Animal(string name, float x, float y, float z, BotAggressiveness behaviour, int health, int damage, float follow)
	{
		GameObject go = Obj(name, null, x, y, z);
		// The Animal tag and the 1x3x1 solid box are shared by every animal; the sounds are blank
		// clips such as WolfAttack.
		go.tag = "Animal";
		Box(go, 1, 3, 1);
		go.AddComponent<Rigidbody>();
		go.AddComponent<AudioSource>();
		BotController bot = go.AddComponent<BotController>();
		bot.BehaviourType = behaviour;
		bot.HealthMax = health;
		bot.Damage = damage;
		bot.DistanceToFollow = follow;
		bot.MoveSpeed = 2;
		// -10 is the default, and the fish overrides it to 0.
		bot.WaterHeight = -10;
		bot.SoundAttack = Asset<AudioClip>(name + "Attack");
		bot.SoundGetHit = Asset<AudioClip>(name + "Hit");
		bot.SoundDeath = Asset<AudioClip>(name + "Death");
		// Each animal gets its own spawn point, named after it plus Spawn and placed at its
		// position. The point lists the animal, and so does the static list of all bots.
		bot.parentpoint = Add<BotSpawnPoint>(name + "Spawn");
		bot.parentpoint.transform.position = go.transform.position;
		bot.parentpoint.bots.Add(go);
		BotSpawnPoint.allBots.Add(go);
		BotHealthBar bar = Add<BotHealthBar>("HealthBar", go.transform);
		bar.barIndicatorTransform = Add<MeshRenderer>("BarIndicator", bar.transform).transform;
		bar.barBackTransform = Obj("BarBack", bar.transform).transform;
		return bot;
	}

	static Weapon Gear(string name, Transform player, ItemType type, WeaponType kind, AnimationType pose, int damage, Animator animator)
	{
		Weapon weapon = Add<Weapon>(name, player);
		weapon.gameObject.AddComponent<AudioSource>();
		weapon.itemType = type;
		weapon.weaponType = kind;
		weapon.animationType = pose;
		weapon.baseDamage = damage;
		weapon.DamageCoaf = 1;
		weapon.ResourcesCoafW = 1;
		weapon.ResourcesCoafS = 0.5f;
		// Durability starts equal to its maximum, 100, and the other timings and factors here are
		// shared by every weapon.
		weapon.Durability = weapon.DurabilityMax = 100;
		weapon.shootDelay = 0.3f;
		weapon.rechargeDelay = 1;
		weapon.swingTime = 0.5f;
		weapon.hasSound = true;
		weapon.soundFire = Asset<AudioClip>(name + "Fire");
		weapon.soundRecharge = Asset<AudioClip>(name + "Recharge");
		// The model is a child named after the weapon plus Model. The bow's arrow place and the
		// rod's tip hang under it.
		weapon.weaponObject = Obj(name + "Model", weapon.transform);
		weapon.animator = animator;
		return weapon;
	}

	static void Build()
	{
		// Made first so that their Awake runs before the scripts that read them during the load.
		GameController gc = new GameObject("GameController").AddComponent<GameController>();
		// PlayerData is read from the GameController's own object, not added here.
		PlayerData pd = gc.GetComponent<PlayerData>();
		Add<LANRIDORFlurry>("LANRIDORFlurry");
		Add<DataLoader>("DataLoader");
		Saver saver = Add<Saver>("Saver");
		saver.isSaving = true;
		gc.buildsaver = Add<BuildSaver>("BuildSaver");
		Add<AudioSource>("sndDie");
		Obj("GlobalFire");

		Transform prefabs = Obj("Prefabs").transform;
		// Deactivating the parent keeps every template below it from running its scripts. Because
		// Commands prefers active objects, names such as Slot or Arrow reach live copies before
		// these.
		prefabs.gameObject.SetActive(false);
		GameObject arrowPrefab = Obj("ArrowPrefab", prefabs);
		GameObject arrow = Obj("Arrow", arrowPrefab.transform);
		// The arrow template starts with its collider and constant force disabled and its body
		// kinematic.
		Box(arrow, 0.1f, 0.1f, 1).enabled = false;
		arrow.AddComponent<Rigidbody>().isKinematic = true;
		arrow.AddComponent<ConstantForce>().enabled = false;
		arrow.AddComponent<Arrow>();
		RecipeItem recipeItem = Add<RecipeItem>("RecipeItem", prefabs);
		recipeItem.gameObject.AddComponent<Button>();
		recipeItem.gameObject.AddComponent<Image>();
		Label("Name", recipeItem.transform);
		InventoryItem slot = Add<InventoryItem>("Slot", prefabs);
		slot.icon = slot.gameObject.AddComponent<Image>();
		slot.countText = Label("Count", slot.transform);
		Mesh floorMesh = Asset<Mesh>("Floor");
		GameObject campfire = Buildable("Campfire", prefabs, Asset<Mesh>("Campfire"));
		SetOff fire = Add<SetOff>("Fire", campfire.transform);
		fire.setObject = Obj("Flames", campfire.transform);
		// A 3x2x3 trigger around the flames, on the Ignore Raycast layer.
		Box(fire.gameObject, 3, 2, 3, true);
		GameObject floor = Buildable("FloorPiece", prefabs, floorMesh);
		floor.transform.localScale = new Vector3(10, 0.5f, 10);
		GameObject boat = Buildable("Boat", prefabs, Asset<Mesh>("Boat"));

		ItemsSetup setup = Add<ItemsSetup>("ItemsSetup");
		setup.items = new[]
		{
			Item(ItemType.Fists, "Fists"), Item(ItemType.Wood, "Wood"), Item(ItemType.Stick, "Stick"), Item(ItemType.Stone, "Stone"),
			Item(ItemType.Flower, "Flower"), Item(ItemType.Fiber, "Fiber"), Item(ItemType.Iron, "Iron"), Item(ItemType.Bat, "Bat"),
			Item(ItemType.Knife, "Knife"), Item(ItemType.Pistol, "Pistol", ItemType.Bullet), Item(ItemType.Rifle, "Flare gun", ItemType.Bullet),
			Item(ItemType.Bow, "Bow", ItemType.Arrow), Item(ItemType.FishingPole, "Fishing rod"), Item(ItemType.Bullet, "Bullet"), Item(ItemType.Arrow, "Arrow"),
			Item(ItemType.BTorch, "Campfire", ItemType.Fists, campfire), Item(ItemType.BFloor, "Floor", ItemType.Fists, floor, buildMode.OnlyFloorCraft),
			Item(ItemType.Boat, "Boat", ItemType.Fists, boat)
		};
		// For example, Fried meat gives 10 health, 10 energy, 30 fulness and 5 water.
		setup.foods = new[] { Food(ItemType.Meat, "Raw meat", -5, 0, 10, 0), Food(ItemType.FriedMeat, "Fried meat", 10, 10, 30, 5), Food(ItemType.Fish, "Fish", 5, 5, 20, 5) };
		setup.clothes = new[]
		{
			new ClothesStats { type = ItemType.Bag, itemName = "Bag", inventoryItemSprite = Asset<Sprite>("Bag"), slot = Slot.bag, BagSlotAdd = 5 },
			new ClothesStats { type = ItemType.Jacket, itemName = "Jacket", inventoryItemSprite = Asset<Sprite>("Jacket"), slot = Slot.body, AddHealth = 20, AddEnergy = 10, AddWarm = 20, WarmCoaf = 1, DamageResistance = 0.2f }
		};
		// The same recipes as Resources/Data/CraftData.
		setup.recipes = new[]
		{
			Recipe(ItemType.Stick, (ItemType.Wood, 1)), Recipe(ItemType.Knife, (ItemType.Stick, 1), (ItemType.Stone, 1)),
			Recipe(ItemType.BTorch, (ItemType.Stick, 1), (ItemType.Fiber, 1)), Recipe(ItemType.BFloor, (ItemType.Wood, 3)),
			Recipe(ItemType.Boat, (ItemType.Wood, 5), (ItemType.Fiber, 3)), Recipe(ItemType.Bow, (ItemType.Stick, 2), (ItemType.Fiber, 2)),
			Recipe(ItemType.Arrow, (ItemType.Stick, 1), (ItemType.Stone, 1)), Recipe(ItemType.FishingPole, (ItemType.Stick, 2), (ItemType.Fiber, 1)),
			Recipe(ItemType.Bullet, (ItemType.Iron, 1)), Recipe(ItemType.Jacket, (ItemType.Fiber, 3)), Recipe(ItemType.FriedMeat, (ItemType.Meat, 1))
		};
		// Indexes into the recipe array above: 4 is Boat, 5 is Bow and 10 is FriedMeat. Reordering
		// the recipes moves these settings to other items.
		setup.recipes[4].LvlNeed = 2;
		setup.recipes[5].needItems = new[] { ItemType.Knife };
		setup.recipes[10].recList = RecipeList.Cook;

		// The world
		Box(Obj("Ground", null, 0, -0.5f), 400, 1, 400);
		// Its trigger box spans x -20 to 20, y -2.5 to 0.5 and z 40 to 80. The Fish at (0, -1, 65)
		// and the sea bottom at (0, -3, 60) lie at or under it.
		GameObject water = Obj("Water", null, 0, -1, 60);
		Box(water, 40, 3, 40, true);
		// Set after Box, which had moved the water to Ignore Raycast.
		water.layer = LayerMask.NameToLayer("Water");
		DayNightSurvival daynight = Add<DayNightSurvival>("DayNightSurvival");
		daynight.speed = 1;
		daynight.sun = daynight.gameObject.AddComponent<Light>();
		daynight.skybox = Asset<Material>("Skybox");
		NightManager night = Add<NightManager>("NightManager");
		night.sndAmbient = night.gameObject.AddComponent<AudioSource>();
		night.daySound = Asset<AudioClip>("DayAmbience");
		night.nightSound = Asset<AudioClip>("NightAmbience");
		night.fogcolorday = Color.white;
		night.fogcolornight = Color.black;
		night.NightObjectGroup = Obj("NightObjects");
		night.NightObjectGroup.SetActive(false);

		TreeController tree = Add<TreeController>("Tree");
		tree.transform.position = new Vector3(-10, 2, 5);
		tree.tag = "Tree";
		Box(tree.gameObject, 1, 4, 1);
		tree.ArmorClassW = 1;
		tree.health = 30;
		// The tree's loot is held as a recipe whose ingredient is two Wood.
		tree.loot = Recipe(ItemType.Wood, (ItemType.Wood, 2));
		Flower flower = Add<Flower>("Flower");
		flower.transform.position = new Vector3(-10, 0, 6);
		flower.treec = tree;
		flower.gethealthmax = 10;

		LootItem pile = Add<LootItem>("LootPile");
		// Six entries, each a count of 5. The startCount and P arrays below are parallel to them
		// by index, so the fifth entry, Pistol, has P 0.
		pile.whatToLoot = new[] { ItemType.Wood, ItemType.Stone, ItemType.Fiber, ItemType.FriedMeat, ItemType.Pistol, ItemType.Bullet }
			.Select(t => new CraftingIngredient { type = t, count = 5 }).ToList();
		pile.startCount = new[] { 2, 1, 2, 1, 1, 2 };
		pile.P = new[] { 50, 50, 50, 50, 0, 50 };
		pile.doDestroyObject = pile.isFinite = true;
		LootItem crate = Add<LootItem>("Crate");
		crate.whatToLoot = new List<CraftingIngredient> { new CraftingIngredient { type = ItemType.Meat, count = 2 }, new CraftingIngredient { type = ItemType.Bullet, count = 3 }, new CraftingIngredient { type = ItemType.Iron, count = 1 } };
		crate.MaxSize = 10;
		// The crate starts at 6 of a maximum size of 10.
		crate.CurrenSize = 6;
		LootItem treasure = Add<LootItem>("Treasure");
		treasure.IsMoneyTresure = treasure.isFinite = true;
		treasure.money = 250;
		LootItem fish = Add<LootItem>("FishPile");
		fish.type = ItemType.Fish;
		fish.doDestroyObject = fish.IsWater = true;
		int place = 0;
		foreach (LootItem loot in new[] { pile, crate, treasure, fish })
		{
			loot.tag = "Loot";
			// The four piles stand in a row at z -5, at x 5, 10, 15 and 20.
			loot.transform.position = new Vector3(5 + 5 * place++, 0.5f, -5);
			Box(loot.gameObject, 1, 1, 1, true);
		}

		// The arguments after the position are behaviour, health, damage and follow distance: the
		// wolf has 50 health, 5 damage and a follow distance of 15.
		Animal("Wolf", 0, 1.5f, 30, BotAggressiveness.Aggressive, 50, 5, 15);
		BotController deer = Animal("Deer", 30, 1.5f, 30, BotAggressiveness.Calm, 40, 3, 25);
		RandomMaterial colours = deer.gameObject.AddComponent<RandomMaterial>();
		colours.mats = new[] { Asset<Material>("DeerBrown"), Asset<Material>("DeerGrey") };
		colours.target = Add<SkinnedMeshRenderer>("DeerModel", deer.transform).gameObject;
		Animal("Rabbit", -30, 1.5f, 30, BotAggressiveness.Weak, 10, 1, 25);
		BotController bandit = Animal("Bandit", 30, 1.5f, -30, BotAggressiveness.Aggressive, 60, 10, 30);
		bandit.canShoot = true;
		bandit.DistanceToAttack = 30;
		// Unity's default raycast layers leave out Ignore Raycast, so the bandit's shots pass
		// through the trigger boxes.
		bandit.shootLayerMask = Physics.DefaultRaycastLayers;
		bandit.particleWhileAttack = Obj("Muzzle", bandit.transform);
		BotController fishBot = Animal("Fish", 0, -1, 65, BotAggressiveness.Calm, 5, 0, 10);
		fishBot.Type = BotType.Fish;
		fishBot.WaterHeight = 0;

		gc.bbed = Add<Sleeping>("Bed");
		// The map icon further down is also named TravelRock1, so a command by that name reaches
		// whichever of the two holds the member.
		GameObject rock = Obj("TravelRock1", null, 20, 0, -20);
		rock.AddComponent<TravelRock>();
		Obj("Rope", rock.transform).SetActive(false);
		TravelRope rope = Add<TravelRope>("TravelRope");
		rope.upperLevel = 1;
		// The rope's top and bottom are 20 units apart in height, at y 21 and y 1.
		rope.upperPosition = Obj("RopeTop", null, 20, 21, -21);
		rope.lowerPosition = Obj("RopeBottom", null, 20, 1, -21);
		MeteorTrigger meteor = Add<MeteorTrigger>("MeteorTrigger");
		Box(meteor.gameObject, 4, 4, 4, true);
		meteor.meteor = Obj("Meteor", null, -20, 50, -20);
		meteor.meteor.SetActive(false);
		Add<Sea_bottom>("SeaBottom").transform.position = new Vector3(0, -3, 60);
		// Two floor spots at x -15 and x -30, each with its renderer and 10x1x10 trigger off.
		for (int i = 1; i <= 2; i++)
		{
			CreatorMeshPlace spot = Add<CreatorMeshPlace>("FloorSpot" + i);
			spot.transform.position = new Vector3(-15 * i, 0, -15);
			spot.meshes = new[] { floorMesh };
			spot.gameObject.AddComponent<MeshRenderer>().enabled = false;
			Box(spot.gameObject, 10, 1, 10, true).enabled = false;
		}

		// The player
		GameObject player = Obj("FPSController", null, 0, 1, 0);
		player.tag = "Player";
		// The player gets Unity's Player layer, while its solid box leaves the layer as set.
		player.layer = LayerMask.NameToLayer("Player");
		Box(player, 1, 2, 1);
		player.AddComponent<Rigidbody>();
		PlayerController pc = player.AddComponent<PlayerController>();
		WeaponController wc = player.AddComponent<WeaponController>();
		pc.fps = player.AddComponent<FirstPersonController>();
		pc.getHitSound = player.AddComponent<AudioSource>();
		// The camera sits 0.6 above the player's origin, which is itself at y 1.
		GameObject cam = Obj("MainCamera", player.transform, 0, 0.6f);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		UnderwaterCamera underwater = cam.AddComponent<UnderwaterCamera>();
		GameObject melee = Obj("MeleeTrigger", player.transform, 0, 0, 1);
		wc.meleeTrigger = Box(melee, 1, 2, 1, true);
		// The melee trigger starts disabled.
		wc.meleeTrigger.enabled = false;
		melee.AddComponent<WeaponTrigger>();
		// One animator on Arms is handed to every weapon through Gear, and its events reach the
		// weapon controller.
		Animator arms = Add<Animator>("Arms", player.transform);
		arms.gameObject.AddComponent<AnimationEventsHelper>().weaponController = wc;
		Creator creator = Add<Creator>("Creator");
		creator.gameObject.AddComponent<MeshFilter>();
		creator.gameObject.AddComponent<MeshRenderer>();
		creator.On = Asset<Material>("CanBuild");
		creator.Of = Asset<Material>("CantBuild");
		// The build target is a child 10 units ahead of the player, so it moves with them.
		creator.target = Obj("BuildTarget", player.transform, 0, 0, 10).transform;
		creator.plrtr = player.transform;

		// The arguments after the player are item type, weapon kind, pose and base damage: fists
		// deal 4 and the flare gun 40.
		Weapon fists = Gear("WeaponFists", player.transform, ItemType.Fists, WeaponType.Melee, AnimationType.Fists, 4, arms);
		fists.attackDistance = 2;
		fists.weight = 5;
		Weapon knife = Gear("WeaponKnife", player.transform, ItemType.Knife, WeaponType.Melee, AnimationType.Melee, 10, arms);
		knife.attackDistance = 3;
		knife.weight = 8;
		Weapon pistol = Gear("WeaponPistol", player.transform, ItemType.Pistol, WeaponType.Gun, AnimationType.Gun, 20, arms);
		pistol.bulletsMagSize = 6;
		Weapon bow = Gear("WeaponBow", player.transform, ItemType.Bow, WeaponType.Bow, AnimationType.Bow, 30, arms);
		bow.bulletsMagSize = 1;
		bow.arrowPlace = Obj("ArrowPlace", bow.weaponObject.transform, 0, 0, 0.5f).transform;
		bow.arrowPrefab = arrowPrefab;
		Weapon flare = Gear("WeaponFlareGun", player.transform, ItemType.Rifle, WeaponType.Gun, AnimationType.Gun, 40, arms);
		flare.bulletsMagSize = 10;
		Weapon rod = Gear("WeaponRod", player.transform, ItemType.FishingPole, WeaponType.FishingRod, AnimationType.FishingRod, 1, arms);
		rod.fishTime = 5;
		rod.bowPullTime = 0.5f;
		rod.fishing = Add<Fishing>("RodTip", rod.weaponObject.transform);
		rod.fishing.fishingRodWeapon = rod;
		Box(rod.fishing.gameObject, 0.2f, 0.2f, 0.2f, true);
		// This order is also the order of the per-weapon ammo labels made further down.
		wc.weapons = new[] { fists, knife, pistol, bow, flare, rod };
		wc.gameController = gc;

		// The screen
		Transform ui = Add<Canvas>("UI").transform;
		GameObject hud = Obj("Game", ui);
		pd.barHealth = Bar("Health", hud.transform);
		pd.barEnergy = Bar("Energy", hud.transform);
		pd.barFulness = Bar("Food", hud.transform);
		pd.barOxygen = Bar("Oxygen", hud.transform);
		pd.barWater = Bar("Water", hud.transform);
		pd.barWarm = Bar("Warmth", hud.transform);
		pd.WeaponStats = Label("Ammo", hud.transform);
		pd.redEffectAnimator = Add<Animator>("RedEffect", hud.transform);
		LootJournal journal = Add<LootJournal>("Journal", hud.transform);
		journal.text = journal.gameObject.AddComponent<Text>();
		journal.ImageRes = Add<Image>("JournalIcon", Add<Image>("JournalFrame", journal.transform).transform);
		GameObject joy = Obj("Joystick", hud.transform);
		joy.AddComponent<Canvas>();
		Add<Image>("Stick", joy.transform);
		gc.joystickImage = joy.AddComponent<Image>();
		gc.btnLoot = Label("LootButton", hud.transform, "Loot").gameObject;
		gc.btnLoot.SetActive(false);
		gc.btnCreator = Label("BuildButton", hud.transform, "Build").gameObject;
		gc.btnCreatorCancel = Label("CancelButton", hud.transform, "Cancel").gameObject;
		gc.Slider = Add<Slider>("RotateSlider", hud.transform).gameObject;
		gc.dayCounter = Label("DayCounter", hud.transform);
		// Giving RectTransform at construction makes the transform a RectTransform; otherwise the
		// cast would give null.
		gc.dayNightIndicator = new GameObject("DayNightIndicator", typeof(RectTransform)).transform as RectTransform;
		gc.dayNightIndicator.SetParent(hud.transform, false);
		Label("Scores", hud.transform).gameObject.AddComponent<ScoresText>();
		View<InventoryHotPanel>("HotPanel", hud.transform, slot);
		WeaponsStrenght strength = Add<WeaponsStrenght>("Tool", hud.transform);
		strength.WC = wc;
		strength.screenItem = strength.gameObject.AddComponent<ScreenItem>();
		strength.screenItem.ToolImage = Add<Image>("ToolImage", strength.transform);
		strength.screenItem.PercentText = Label("Durability", strength.transform);
		strength.screenItem.FillArea = Add<Image>("DurabilityFill", strength.transform);
		saver.fillArea = Add<Image>("SaveFill", hud.transform);

		gc.intro = Label("Intro", ui, "You wake up on the shore of an unknown island. Gather, craft and build to survive.").gameObject;
		// The intro, tutorial, lose and win screens all start hidden.
		gc.intro.SetActive(false);
		gc.tutor = Label("Tutorial", ui, "Tap Loot near piles and crates, open the backpack to eat, wear, equip and craft.").gameObject;
		gc.tutor.SetActive(false);
		gc.ScreenLose = Label("LoseScreen", ui, "You died. Pay scores for a new life:").gameObject;
		gc.textToNewLife = Label("NewLifePrice", gc.ScreenLose.transform);
		gc.ScreenLose.SetActive(false);
		gc.ScreenWin = Label("WinScreen", ui, "You win!").gameObject;
		gc.ScreenWin.SetActive(false);

		GameObject inventory = Obj("InventoryPanel", ui);
		View<InventoryBackpack>("Backpack", inventory.transform, slot);
		View<InventoryEquipped>("Equipped", inventory.transform, slot);
		ArmoryItemSprite[] wear = new[] { "HeadSlot", "BodySlot", "HandsSlot", "LegsSlot", "StepsSlot", "BagSlot" }.Select(n => Add<Image>(n, inventory.transform).gameObject.AddComponent<ArmoryItemSprite>()).ToArray();
		// Each image gets the Slot value equal to its index, from 0 for HeadSlot to 5 for BagSlot.
		for (int i = 0; i < wear.Length; i++) wear[i].slot = (Slot)i;
		gc.Head = wear[0];
		gc.Body = wear[1];
		gc.Hands = wear[2];
		gc.Lags = wear[3];
		gc.Steps = wear[4];
		gc.Bag = wear[5];
		RecipesWindow craft = Add<RecipesWindow>("CraftWindow", inventory.transform);
		craft.recipeItemPrefab = recipeItem.gameObject;
		craft.recipesGridTrf = Obj("RecipeGrid", craft.transform).transform;
		RecipeDetails details = Add<RecipeDetails>("CraftDetails", inventory.transform);
		details.icon = Add<Image>("CraftIcon", details.transform);
		details.Recname = Label("CraftName", details.transform);
		details.CraftButton = Add<Image>("CraftButton", details.transform);
		details.CraftButtonText = Label("CraftButtonText", details.CraftButton.transform);
		details.AttText = Label("CraftWarning", details.transform, "The backpack is full");
		details.AttText.enabled = false;
		// Each ingredient label is made at the root, because the row's transform isn't in reach
		// within the expression. The loop below moves each of the four labels under its row.
		for (int i = 1; i <= 4; i++) Add<IngredientItem>("Ingredient" + i, details.transform).text = Label("Need", null);
		foreach (IngredientItem row in details.GetComponentsInChildren<IngredientItem>()) row.text.transform.SetParent(row.transform, false);
		GameObject map = Obj("Map", inventory.transform);
		map.AddComponent<TravelRockMap>().icons = new[] { Add<Image>("TravelRock1", map.transform).gameObject };
		gc.PMapa = new[] { Add<Image>("Mapa1", map.transform).gameObject, Add<Image>("Mapa2", map.transform).gameObject };
		// One label per weapon, named after it plus Ammo (WeaponFistsAmmo and so on), in the same
		// order as the weapons.
		pc.wtxt = wc.weapons.Select(w => Label(w.name + "Ammo", inventory.transform)).ToArray();

		GameObject box = Obj("BoxPanel", ui);
		// This is the parent named in paths such as BoxContents/Meat.
		View<BoxPack>("BoxContents", box.transform, slot);
		View<InventoryBackpackBox>("BoxBackpack", box.transform, slot);
		// The box panel is hidden only after its views exist, so they are built active.
		box.SetActive(false);

		gc.playerController = pc;
		gc.weaponController = wc;
		gc.ScreenGameGUI = hud;
		gc.joy = joy;
		gc.daynight = daynight;
		gc.lootJournal = journal;
		gc.soundEat = gc.gameObject.AddComponent<AudioSource>();
		gc.soundFry = gc.gameObject.AddComponent<AudioSource>();
		gc.lootsInRange = new List<Collider>();
		gc.botsInRange = new List<Collider>();
		pd.underwaterCamera = underwater;
		pd.wc = wc;
		// Every maximum is set to 100 in one chained assignment.
		pd.healthMax = pd.energyMax = pd.fulnessMax = pd.oxygenMax = pd.waterMax = pd.warmmax = 100;
		pd.resistanceMax = 0.8f;
		pd.counterGathered = new List<int>();
		wc.inventoryPanel = inventory;
		wc.playingPanel = hud;
		wc.BoxPanel = box;

		Rain rain = Add<Rain>("Rain");
		rain.gameObject.AddComponent<RandomRain>();
		rain.aus = rain.gameObject.AddComponent<AudioSource>();
		// The rain is given the camera's transform.
		rain.trCamera = cam.transform;
		rain.prain = Add<ParticleSystem>("RainDrops", rain.transform);
		rain.prain2 = Add<ParticleSystem>("RainSplashes", rain.transform);
	}
}
