/*
 * Plays the player's survival loop through commands: stat decay and its warnings, oxygen, death
 * and paid revival, looting, crate transfers, pausing, eating, clothes and weapons. `Ads` counts
 * ad lines logged during one command. `InBox` reads crate counts the way `Held` reads the
 * backpack. `OpenCrate` sets up a crate with a stone already in the backpack.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Play
{
	static int Ads(string command)
	{
		// Splitting on the marker gives one more piece than there are markers; for example, "x Ad:
		// a Ad: b" splits into 3 pieces, counted as 2 ads.
		return Logged(command).Split("Ad: ").Length - 1;
	}

	[Fact]
	public void SurvivalStats()
	{
		CloseIntro();
		Stats.barWater = null;
		Run("GameController energyCurrent 50");
		Run("FPSController position 190,1,190");
		// A 181 second wait far from the start shows one ad, refills energy from 50 to 100 and
		// lets food, water and warmth fall into the ranges below.
		Assert.Equal(1, Ads("wait 181"));
		Assert.Equal(100, Stats.energyCurrent);
		Assert.InRange(Stats.fulnessCurrent, 63, 65);
		Assert.InRange(Stats.waterCurrent, 63, 65);
		Assert.InRange(Stats.warmcurrent, 69, 71);
		Assert.Equal(100, Stats.healthCurrent);
		Run("GameController fulnessCurrent 20");
		Run("GameController warmcurrent 10");
		Run("GameController waterCurrent 0");
		Run("wait 1");
		Assert.True(Shows("I am hungry"));
		Assert.True(Shows("I am ..."));
		// Low fullness, low warmth and no water show warnings and cost health within one second.
		Assert.True(Stats.healthCurrent < 100);
		Run("FPSController position 0,-5,60");
		Run("wait 1");
		// Below the water, oxygen drops. Back on land it is full again after a second.
		Assert.True(Stats.oxygenCurrent < 100);
		Run("FPSController position 0,1,0");
		Run("wait 1");
		Assert.Equal(100, Stats.oxygenCurrent);
	}

	[Fact]
	public void DeathAndNewLife()
	{
		CloseIntro();
		Run("GameController healthCurrent 0");
		Assert.Equal(1, Ads("wait 0.1"));
		Assert.True(Shows("You died"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(Game.joystickImage.enabled);
		Run("GameController NewLife");
		// With no scores, NewLife is refused: the death screen stays and health stays at 0.
		Assert.True(Shows("You died"));
		Assert.Equal(0, Stats.healthCurrent);
		Run("GameController scores 600");
		Run("GameController NewLife");
		Assert.False(Shows("You died"));
		Assert.Equal(100, Stats.healthCurrent);
		// With 600 scores, a new life restores health and leaves 100, so it costs 500.
		Assert.Equal(100, Game.scores);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Game.joystickImage.enabled);
		Run("PlayerController Win");
		Assert.True(Shows("You win!"));
		Assert.False(Shows("You died"));
	}

	[Fact]
	public void Loot()
	{
		CloseIntro();
		Run("FPSController OnTriggerEnter LootPile");
		Assert.True(Shows("LootButton: Loot"));
		Run("GameController LootTheItem");
		Assert.InRange(Held(ItemType.Wood), 2, 4);
		Assert.InRange(Held(ItemType.Bullet), 2, 4);
		Assert.Equal(1, Held(ItemType.Pistol));
		Assert.Null(GameObject.Find("LootPile"));
		Assert.False(Shows("LootButton"));
		Run("FPSController OnTriggerEnter Treasure");
		Run("GameController LootTheItem");
		// The treasure gives 250 scores plus the number of bullets held at that moment.
		Assert.Equal(250 + Held(ItemType.Bullet), Game.scores);
		Run("FPSController OnTriggerEnter FishPile");
		for (int i = 0; i < 30; i++) Run("GameController LootTheItem");
		// Thirty loots of the fish pile must yield at least 1 and at most 30 fish.
		Assert.InRange(Held(ItemType.Fish), 1, 30);
	}

	[Fact]
	public void FullBackpackCantLoot()
	{
		CloseIntro();
		Run("GameController InventoryMaxSize 1");
		Run("FPSController OnTriggerEnter LootPile");
		Run("GameController LootTheItem");
		Assert.True(Shows("Can`t loot"));
		Assert.Equal(0, Held(ItemType.Wood));
		// With a maximum size of 1, the single starting entry fills the backpack, so the pile
		// stays and nothing is added.
		Assert.Single(InventoryBackpack.Instance.itemsDictionary);
		Assert.NotNull(GameObject.Find("LootPile"));
	}

	static int InBox(ItemType type)
	{
		return BoxPack.Instance.itemsDictionary.TryGetValue(type, out InventoryItem item) ? item.count : 0;
	}

	/// <summary>Opens the crate's box panel with a stone in the backpack.</summary>
	static void OpenCrate()
	{
		CloseIntro();
		Run("GameController LootTheItem Stone");
		Run("FPSController OnTriggerEnter Crate");
		Run("GameController LootTheItem");
	}

	[Fact]
	public void Box()
	{
		OpenCrate();
		Assert.True(Shows("Meat/Count: 2"));
		Assert.Equal(GameState.Pause, Stats.gameState);
		Run("BoxContents/Meat ItemClick");
		Run("BoxContents/Meat ItemClick");
		Run("BoxBackpack/Stone ItemClick");
		Assert.Equal(0, InBox(ItemType.Meat));
		// Both meat clicks move the crate's meat into the backpack side of the box panel, and the
		// stone moves the other way.
		Assert.Equal(2, InventoryBackpackBox.Instance.itemsDictionary[ItemType.Meat].count);
		Assert.False(InventoryBackpackBox.Instance.itemsDictionary.ContainsKey(ItemType.Stone));
		Assert.Equal(5, BoxPack.Instance.CurrentSize);
		Run("GameController poot2backpack");
		Run("FPSController CloseInventory");
		Assert.Empty(BoxPack.Instance.itemsDictionary);
		Assert.Empty(InventoryBackpackBox.Instance.itemsDictionary);
		// Moving the items to the backpack and closing empties both panel dictionaries and
		// unpauses the game.
		Assert.Equal(GameState.Game, Stats.gameState);
		Assert.Equal(2, Held(ItemType.Meat));
		Assert.Equal(0, Held(ItemType.Stone));
		Run("GameController LootTheItem");
		Assert.Equal(0, InBox(ItemType.Meat));
		Assert.Equal(1, InBox(ItemType.Stone));
		Assert.Equal(3, InBox(ItemType.Bullet));
		// Looting the crate again shows what it kept: the stone, 3 bullets and no meat.
		Assert.Equal(5, BoxPack.Instance.CurrentSize);
	}

	[Fact]
	public void FullBoxAndFullBackpackKeepTheirItems()
	{
		OpenCrate();
		Stats.InventoryMaxSize = Stats.InventorySize;
		Run("BoxContents/Meat ItemClick");
		// With the backpack full, the meat stays in the crate and the loot journal ends with the
		// refusal.
		Assert.Equal(2, InBox(ItemType.Meat));
		Assert.Equal(0, Held(ItemType.Meat));
		Assert.EndsWith("Can`t loot", Game.lootJournal.text.text);
		BoxPack.Instance.MaxSize = BoxPack.Instance.CurrentSize;
		Run("BoxBackpack/Stone ItemClick");
		// With the crate full too, the stone stays in the backpack.
		Assert.Equal(1, Held(ItemType.Stone));
		Assert.Equal(0, InBox(ItemType.Stone));
	}

	[Fact]
	public void UnpauseKeepsStatsAndAnimals()
	{
		CloseIntro();
		Run("InventoryPanel SetActive true");
		Run("GameController SetPause true");
		Run("FPSController CloseInventory");
		Vector3 wolf = GameObject.Find("Wolf").transform.position;
		Run("wait 2");
		Assert.True(Stats.fulnessCurrent < 100);
		// Closing the inventory after a pause lets stats fall and animals move again.
		Assert.NotEqual(wolf, GameObject.Find("Wolf").transform.position);
	}

	[Fact]
	public void AnimalsStopWhilePaused()
	{
		CloseIntro();
		Run("GameController gameState Pause");
		Vector3 wolf = GameObject.Find("Wolf").transform.position;
		Run("wait 2");
		// While the state is Pause the wolf holds its place. After switching back to Game it
		// moves.
		Assert.Equal(wolf, GameObject.Find("Wolf").transform.position);
		Run("GameController gameState Game");
		Run("wait 2");
		Assert.NotEqual(wolf, GameObject.Find("Wolf").transform.position);
	}

	[Fact]
	public void Eat()
	{
		CloseIntro();
		Run("GameController LootTheItem FriedMeat 2");
		Run("GameController fulnessCurrent 50");
		Run("GameController Eat FriedMeat");
		// One fried meat raises fullness from 50 to 80.
		Assert.Equal(80, Stats.fulnessCurrent);
		Assert.Equal(1, Held(ItemType.FriedMeat));
		Run("GameController LootTheItem Wood");
		Run("GameController Eat Wood");
		Run("GameController Eat Fish");
		Assert.Equal(80, Stats.fulnessCurrent);
		// Wood cannot be eaten and no fish is held, so fullness and wood are unchanged.
		Assert.Equal(1, Held(ItemType.Wood));
	}

	[Fact]
	public void Clothes()
	{
		CloseIntro();
		Run("GameController LootTheItem Jacket 2");
		Run("GameController Wear Jacket");
		Assert.Equal("Jacket", Game.Body.SlotImage.sprite.name);
		Assert.Equal(120, Stats.healthMax);
		Assert.Equal(1, Held(ItemType.Jacket));
		Run("GameController Wear Jacket");
		// Wearing a second jacket changes nothing while one is already worn.
		Assert.Equal(1, Held(ItemType.Jacket));
		Assert.Equal(120, Stats.healthMax);
		Run("BodySlot Onclick");
		Assert.Equal(2, Held(ItemType.Jacket));
		// Clicking the body slot returns the jacket to the backpack and drops health max back to
		// 100.
		Assert.Equal(100, Stats.healthMax);
		Run("GameController LootTheItem Bag");
		Run("GameController Wear Bag");
		Assert.Equal(20, Stats.InventoryMaxSize);
		Run("BagSlot Onclick");
		Assert.Equal(0, Held(ItemType.Bag));
		Assert.Equal(20, Stats.InventoryMaxSize);
	}

	[Fact]
	public void Equip()
	{
		CloseIntro();
		Run("GameController LootTheItem Knife");
		Run("GameController Equip Knife");
		Assert.Equal("Knife", Get<UnityEngine.UI.Image>("ToolImage").sprite.name);
		Assert.True(InventoryEquipped.Instance.itemsDictionary.ContainsKey(ItemType.Knife));
		Assert.Equal(ItemType.Knife, Game.weaponController.currentWeaponType);
		// The knife's melee trigger is a box 3 units deep.
		Assert.Equal(3, ((BoxCollider)Game.weaponController.meleeTrigger).size.z);
		Run("wait 0.1");
		Assert.False(Shows("Ammo"));
		Run("GameController LootTheItem Pistol");
		Run("GameController LootTheItem Bullet 2");
		Run("GameController Equip Pistol");
		Run("wait 0.1");
		Assert.True(Shows("Ammo: 6 / 6"));
	}
}
