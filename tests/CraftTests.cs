/*
 * Drives crafting, cooking, building and the day cycle through text commands on a freshly started
 * scene, then checks held counts, recipe button colours, screen text and scene objects. The
 * constructor closes the intro before each test. `Craft` selects a recipe and presses its craft
 * button. `Shade` reads a recipe button's normal colour: the assertions expect white when the
 * ingredients are held and gray when they are not.
 */
using Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CraftTests : Play
{
	/// <summary>
	/// C# runs the base constructor first, so the scene is already loaded and its first frame has
	/// run when the intro is closed here.
	/// </summary>
	public CraftTests() { CloseIntro(); }

	static void Craft(string recipe)
	{
		// A recipe button is named by its recipe text plus "RecipeItem(Clone)", so a name with a
		// space, such as "Fried meat", has to be quoted (see the Cook test).
		Run(recipe + "RecipeItem(Clone) ItemClick");
		Run("CraftDetails Craft");
	}

	static Color Shade(string recipe) { return Get<Button>(recipe + "RecipeItem(Clone)").colors.normalColor; }

	[Fact]
	public void Crafting()
	{
		Run("GameController LootTheItem Wood 2");
		Run("GameController LootTheItem Knife");
		Run("InventoryPanel SetActive true");
		Assert.True(Shows("Name: Jacket"));
		Assert.False(Shows("The backpack is full"));
		Assert.False(Shows("Name: Fried meat"));
		Assert.True(Shows("Ingredient1/Need: Wood 2/1"));
		Assert.Equal(Color.white, Shade("Stick"));
		Assert.Equal(Color.gray, Shade("Bow"));
		// No recipe is clicked first: the details already show Stick, as the ingredient line
		// checked above shows.
		Run("CraftDetails Craft");
		Assert.Equal(1, Held(ItemType.Stick));
		// Two wood were looted and crafting one stick leaves one, so the Stick recipe uses one
		// wood.
		Assert.Equal(1, Held(ItemType.Wood));
		Assert.Contains("Craft Item Craft Item=Stick", Flurry.Instance.events);
		Run("GameController LootTheItem Stick");
		Run("GameController LootTheItem Fiber 2");
		Assert.Equal(Color.white, Shade("Bow"));
		Run("BowRecipeItem(Clone) ItemClick");
		Assert.True(Shows("Ingredient3/Need: Knife"));
		Run("CraftDetails Craft");
		Assert.Equal(1, Held(ItemType.Bow));
		Assert.Equal(0, Held(ItemType.Fiber));
		// The bow uses both fibers. The knife is listed as an ingredient, and the weapon named
		// WeaponKnife is expected at durability 95 afterwards.
		Assert.Equal(95, Get<Weapon>("WeaponKnife").Durability);
	}

	[Fact]
	public void CraftRefused()
	{
		Run("GameController LootTheItem Wood 5");
		Run("GameController LootTheItem Fiber 3");
		Run("GameController LootTheItem Stick 2");
		Run("GameController LootTheItem Meat");
		Run("InventoryPanel SetActive true");
		Craft("Boat");
		// The boat is refused for level, and bow and knife for their own reasons. The totals below
		// show that no ingredient was used up.
		Assert.True(Shows("CraftButtonText: Need lvl 2"));
		Craft("Bow");
		Craft("Knife");
		Assert.Equal(0, Held(ItemType.Boat) + Held(ItemType.Bow) + Held(ItemType.Knife));
		Assert.Equal(5, Held(ItemType.Wood));
		Assert.Equal(2, Held(ItemType.Stick));
		Run("GameController LootTheItem Knife");
		// Setting the maximum to the current size fills the backpack, so selecting a recipe now
		// shows the full-backpack message.
		Run("GameController InventoryMaxSize " + Stats.InventorySize);
		Run("BowRecipeItem(Clone) ItemClick");
		Assert.True(Shows("The backpack is full"));
		Run("CraftWindow changeReclist Cook");
		// The cook list is refused while no campfire is near, and no fried meat appears.
		Run("CraftDetails Craft");
		Assert.True(Shows("CraftButtonText: Need Campfire"));
		Assert.Equal(0, Held(ItemType.FriedMeat));
	}

	[Fact]
	public void Cook()
	{
		Run("GameController LootTheItem BTorch");
		Run("GameController UseItem 12");
		Run("Fire OnTriggerEnter FPSController");
		Run("GameController LootTheItem Meat");
		// No campfire exists yet, so the meat stays raw.
		Run("GameController Cook");
		Assert.Equal(1, Held(ItemType.Meat));
		Run("wait 0.02");
		// After the short wait the preview can place the campfire, and entering its fire starts
		// the cooking case.
		Run("Creator CreateObj");
		Run("Fire OnTriggerEnter FPSController");
		Run("InventoryPanel SetActive true");
		Run("CraftWindow changeReclist Cook");
		Run("\"Fried meatRecipeItem(Clone)\" ItemClick");
		Assert.True(Shows("CraftButtonText: Craft"));
		Run("GameController Cook");
		// Two cook calls with one meat give one fried meat and no raw meat, so the second call has
		// nothing left to cook.
		Run("GameController Cook");
		Assert.Equal(0, Held(ItemType.Meat));
		Assert.Equal(1, Held(ItemType.FriedMeat));
		Run("GameController LootTheItem Meat");
		// Once the player leaves the fire, cooking stops, so newly looted meat stays raw.
		Run("Campfire(Clone)/Fire OnTriggerExit FPSController");
		Run("GameController Cook");
		Assert.Equal(1, Held(ItemType.Meat));
	}

	static string Shown() { return Get<MeshRenderer>("Creator").material.name; }

	[Fact]
	public void Build()
	{
		Run("GameController LootTheItem BTorch 2");
		Run("GameController UseItem 12");
		// A slider value of 1 is expected to turn the preview to 45 degrees around y, checked to
		// two decimals below.
		Run("RotateSlider value 1");
		Run("wait 0.02");
		Transform preview = GameObject.Find("Creator").transform;
		Assert.True(preview.position == new Vector3(0, 0.5f, 0));
		Assert.Equal(45, preview.eulerAngles.y, 2);
		Assert.Equal("CanBuild", Shown());
		Run("Creator CreateObj");
		Assert.True(GameObject.Find("Campfire(Clone)").transform.position == new Vector3(0, 0.5f, 0));
		Assert.NotNull(GameObject.Find("Flames"));
		// Two torches were looted and one campfire was built, leaving one.
		Assert.Equal(1, Held(ItemType.BTorch));
		Run("GameController UseItem 12");
		Run("Creator CancelCreate");
		// Cancelling a second preview must leave only the first campfire's SetOff component.
		Assert.Single(Object.FindObjectsOfType(typeof(SetOff)));
		Run("GameController LootTheItem BFloor");
		Run("GameController UseItem 13");
		Assert.True(Get<MeshRenderer>("FloorSpot1").enabled);
		Run("Creator OnTriggerEnter FloorSpot1");
		// Entering a floor spot snaps the floor piece to that spot's position.
		Assert.True(GameObject.Find("FloorPiece(Clone)").transform.position == new Vector3(-15, 0, -15));
		Run("Creator DeleteNonBuildOnject");
		Run("GameController LootTheItem Boat");
		Run("GameController UseItem 14");
		// Exactly one BoxCollider belongs to the Creator object, the preview for the boat.
		Assert.Single(Object.FindObjectsOfType(typeof(BoxCollider)), c => ((BoxCollider)c).gameObject.name == "Creator");
		Run("wait 0.04");
		Assert.Equal("CantBuild", Shown());
		Assert.False(Shows("BuildButton: Build"));
		Run("Creator OnTriggerEnter Ground");
		Run("wait 0.04");
		// The boat preview stays unbuildable on ground and turns buildable only on water.
		Assert.Equal("CantBuild", Shown());
		Run("Creator OnTriggerEnter Water");
		Run("wait 0.02");
		Assert.Equal("CanBuild", Shown());
		Assert.True(Shows("BuildButton: Build"));
		Run("BuildSaver SaveAllBuilds");
		// Start keeps the PlayerPrefs file and does not delete it, so the saved builds are loaded
		// again and the campfire comes back at its old position.
		Start();
		Assert.True(GameObject.Find("Campfire(Clone)").transform.position == new Vector3(0, 0.5f, 0));
	}

	[Fact]
	public void DayAndNight()
	{
		DayNightSurvival day = Get<DayNightSurvival>("DayNightSurvival");
		Run("DayNightSurvival stime 170");
		Run("wait 1");
		// One second after setting the time to 170 it reads 171, rounded to whole units. The sun's
		// z rotation follows the time.
		Assert.Equal(171, day.stime, 0);
		Assert.Equal(day.stime, day.transform.eulerAngles.z, 1);
		Assert.True(day.sun.intensity < 0.1f);
		Assert.NotNull(GameObject.Find("NightObjects"));
		Assert.Equal(Color.black, RenderSettings.fogColor);
		Assert.Equal("NightAmbience", Get<AudioSource>("NightManager").clip.name);
		Run("GameController BtnSleep");
		Run("wait 0.1");
		// Sleeping moves the time to day: light, skybox, fog and ambience switch over, and the day
		// counter goes up.
		Assert.True(day.sun.intensity > 0.4f);
		Assert.True(RenderSettings.ambientLight.r > 0.4f);
		Assert.True(day.skybox.GetFloat("_Exposure") > 0.5f);
		Assert.Null(GameObject.Find("NightObjects"));
		Assert.Equal(Color.white, RenderSettings.fogColor);
		Assert.Equal("DayAmbience", Get<AudioSource>("NightManager").clip.name);
		Assert.True(Shows("DayCounter: DAY 2"));
	}
}
