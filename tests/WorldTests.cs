/*
 * Checks world systems after a restart or command: rain following the player, rope travel between
 * levels and its effect on warmth, the one-time meteor, the flower's life and loot, menu and
 * replay, the money key, the HUD, damage, underwater view, and craft data matching a text file.
 * `Player` reads the player's position. `Icon` opens the inventory and reads the map icon of the
 * first travel rock.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : Play
{
	static Vector3 Player { get { return GameObject.Find("FPSController").transform.position; } }

	static Color Icon()
	{
		Run("InventoryPanel SetActive true");
		// Opens the inventory first so the map icon can be found.
		return GameObject.Find("Map").transform.Find("TravelRock1").GetComponent<Image>().color;
	}

	[Fact]
	public void Rain()
	{
		Rain rain = Get<Rain>("Rain");
		Run("FPSController position 7,1,9");
		Run("wait 0.1");
		Assert.True(rain.on && rain.prain.isPlaying && rain.aus.volume == 1);
		// The rain emitter sits at the player's x and z, 195 units up.
		Assert.Equal(new Vector3(7, 195, 9), rain.prain.transform.position);
		rain.timer = 0;
		Run("wait 0.1");
		// Zeroing the timer switches the rain off, and zeroing it again switches it back on.
		Assert.False(rain.on || rain.prain.enableEmission || rain.aus.volume > 0);
		rain.timer = 0;
		Run("wait 0.1");
		Assert.True(rain.on && rain.prain.enableEmission);
		Run("FPSController position 0,-5,60");
		Run("wait 0.1");
		// Underwater, both rain emitters stop.
		Assert.False(rain.prain.gameObject.activeSelf || rain.prain2.isPlaying);
		Get<RandomRain>("Rain").timer = 0;
		Run("wait 0.02");
		Assert.False(rain.on);
	}

	[Fact]
	public void RopeTravel()
	{
		Assert.True(Icon().r < 1);
		Run("TravelRock1 SetupRope");
		Start();
		// The rope set up before the restart is still active afterwards, and its map icon turns
		// white.
		Assert.True(GameObject.Find("TravelRock1").transform.Find("Rope").gameObject.activeSelf);
		Assert.Equal(Color.white, Icon());
		Run("FPSController CloseInventory");
		Run("TravelRope Travel true");
		Run("wait 1");
		Assert.InRange(Player.y, 2, 20);
		Run("wait 9");
		// After ten seconds the upward trip ends at (20,1,-21), level 2, with warm resistance 3.6.
		// The trip down ends at (20,21,-21), level 1, with 3.
		Assert.Equal(new Vector3(20, 1, -21), Player);
		Assert.Equal(100, Stats.oxygenCurrent);
		Assert.Equal(2, Stats.travelLevel);
		Assert.Equal(2, PlayerPrefs.GetInt("TravelLevel"));
		Assert.Equal(3.6f, Stats.WarmResistance, 3);
		Run("TravelRope Travel false");
		Run("wait 10");
		Assert.Equal(new Vector3(20, 21, -21), Player);
		Assert.Equal(1, PlayerPrefs.GetInt("TravelLevel"));
		Assert.Equal(3f, Stats.WarmResistance, 3);
	}

	[Fact]
	public void RopeToLevelFourSwitchesWarmth()
	{
		CloseIntro();
		Run("TravelRope upperLevel 4");
		Run("TravelRope Travel true");
		// Starting a trip to level 4 turns warmth off and hides its bar at once. Returning turns
		// both back on.
		Assert.False(Stats.useWarm || Shows("Warmth"));
		Assert.Equal(3f, Stats.WarmResistance);
		Run("wait 10");
		Run("TravelRope Travel false");
		Assert.True(Stats.useWarm && Shows("Warmth"));
	}

	[Fact]
	public void Meteor()
	{
		GameObject meteor = Get<MeteorTrigger>("MeteorTrigger").meteor;
		for (int i = 0; i < 50; i++) Run("MeteorTrigger OnTriggerEnter Wolf");
		Assert.False(meteor.activeSelf);
		// The wolf never triggers the meteor. The player triggers it within 50 tries under the
		// fixed seed.
		for (int i = 0; i < 50 && !meteor.activeSelf; i++) Run("MeteorTrigger OnTriggerEnter FPSController");
		Assert.True(meteor.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Meteor"));
		Run("Meteor SetActive false");
		for (int i = 0; i < 50; i++) Run("MeteorTrigger OnTriggerEnter FPSController");
		// Once shown and hidden, the meteor does not come back.
		Assert.False(meteor.activeSelf);
	}

	[Fact]
	public void Flower()
	{
		Transform flower = GameObject.Find("Flower").transform;
		CraftingIngredient loot = Get<TreeController>("Tree").loot.ingredients[0];
		Run("GameController healthCurrent 50");
		Run("wait 2.1");
		// After about two seconds the flower is small and the tree drops one loot item. At life
		// 100 it drops two, and at 170 one again, with the flower grown to 0.58.
		Assert.Equal(1, loot.count);
		Assert.Equal(0.04f, flower.localScale.x, 3);
		Run("Flower ilife 100");
		Run("wait 1");
		Assert.Equal(2, loot.count);
		Run("Flower ilife 170");
		Run("wait 1");
		Assert.Equal(1, loot.count);
		Assert.Equal(0.58f, flower.localScale.x, 3);
		Assert.InRange(Stats.healthCurrent, 49, 50);
		Run("Tree ChangeHealth -100");
		Run("wait 1");
		// Felling the tree raises health from about 50 to about 55, and the flower is gone.
		Assert.InRange(Stats.healthCurrent, 54, 55);
		Assert.Null(GameObject.Find("Flower"));
	}

	[Fact]
	public void FlowerFadesAway()
	{
		Run("Flower ilife 200");
		Run("wait 1");
		Assert.Null(GameObject.Find("Flower"));
	}

	[Fact]
	public void MenuAndReplay()
	{
		Run("FPSController money 500");
		Run("GameController SetPause true");
		Run("GameController LoadMenu");
		// Going to the menu saves money and resets the time scale to 1, even while paused.
		Assert.Equal(500, PlayerPrefs.GetInt("money"));
		Assert.NotNull(Get<LANRIDORMenu>("Menu"));
		Assert.Equal(1, Time.timeScale);
		Start();
		Run("GameController scores 300");
		Run("GameController SaveAllItems");
		Run("GameController SetPause true");
		Run("GameController Replay");
		Run("wait 1");
		Assert.Equal(0, Game.scores);
		Assert.True(Game.intro.activeSelf);
		// Replay clears scores and money and shows the intro again.
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void MoneyKey()
	{
		Run("key P");
		Run("wait 0.1");
		Assert.Equal(1000000, Game.scores);
	}

	[Fact]
	public void HudAndHits()
	{
		CloseIntro();
		Run("GameController scores 1234");
		Run("wait 0.02");
		Assert.True(Shows("Scores: 1234"));
		Run("WeaponFists bulletsInMag 3");
		Run("WeaponFists bulletsMag 2");
		Run("FPSController UpdateWGUI");
		Run("InventoryPanel SetActive true");
		Assert.True(Shows("WeaponFistsAmmo: 3/0"));
		Run("FPSController GetHit 10");
		Assert.Equal(90, Stats.healthCurrent);
		Assert.True(Game.playerController.getHitSound.isPlaying);
		Run("GameController LootTheItem Jacket");
		Run("GameController Wear Jacket");
		Run("GameController ApplyDamage -10");
		// With a jacket on, 10 damage takes health from 90 to 82, a loss of 8.
		Assert.Equal(82, Stats.healthCurrent, 3);
		string mat = GameObject.Find("DeerModel").GetComponent<SkinnedMeshRenderer>().material.name;
		// The deer gets one of two materials, so either name is accepted.
		Assert.Contains(mat, new[] { "DeerBrown", "DeerGrey" });
		GameObject sea = Get<UnderwaterCamera>("MainCamera").underwaterobject;
		Assert.False(sea.activeSelf);
		Run("FPSController position 0,-5,60");
		Run("wait 0.02");
		Assert.True(sea.activeSelf);
	}

	[Fact]
	public void CraftData()
	{
		Run("wait 5");
		// Each recipe becomes one line: its result, then a tab, type, tab and count for each
		// ingredient. A result with two ingredients gives five tab-separated fields.
		string text = string.Join("\n", Get<DataLoader>("DataLoader").recipes.Select(r => r.result + string.Concat(r.ingredients.Select(i => "\t" + i.type + "\t" + i.count))));
		Assert.Equal(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Data/CraftData.txt")), text);
	}
}
