/*
 * Checks the first start: fists held and equipped, intro shown, tutorial flag set. It checks how
 * the intro, tutorial and pause buttons change time scale, game state and joystick, and that an
 * autosave brings stats, clothes, items and position back after a restart. `Paused` groups the
 * three signs of a paused game.
 */
using UnityEngine;
using Xunit;

public class NewGameTests : Play
{
	[Fact]
	public void NewGame()
	{
		Assert.Equal(1, Held(ItemType.Fists));
		Assert.Equal(ItemType.Fists, Game.weaponController.currentWeaponType);
		Assert.True(Game.intro.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("tutor_"));
		// The constructor already started once. This second start is expected to skip the intro.
		Start();
		Assert.False(Game.intro.activeSelf);
		Assert.True(Shows("Health/Value: 100/100"));
	}

	static void Paused(bool on)
	{
		// Paused means time scale 0, state Pause and a disabled joystick. Unpaused is the opposite
		// of all three.
		Assert.Equal(on ? 0 : 1, Time.timeScale);
		Assert.Equal(on ? GameState.Pause : GameState.Game, Stats.gameState);
		Assert.Equal(!on, Game.joystickImage.enabled);
	}

	[Fact]
	public void IntroTutorialPause()
	{
		Paused(false);
		Assert.True(Shows("You wake up"));
		Assert.False(Shows("Health/"));
		Run("GameController SwitchIntro false");
		Assert.False(Shows("You wake up"));
		Assert.True(Shows("Health/"));
		// Closing the intro pauses the game until the tutorial's pause is released.
		Paused(true);
		Run("GameController OpenTutor");
		Assert.True(Shows("Tap Loot"));
		Run("GameController SetPause false");
		Paused(false);
		Run("Tutorial SetActive false");
		Run("GameController SetPause true");
		Run("GameController OpenTutor");
		// Once the tutorial is deactivated, OpenTutor no longer shows it and the game stays
		// unpaused, even though pause was requested just before.
		Assert.False(Game.tutor.activeSelf);
		Paused(false);
	}

	[Fact]
	public void SaveAndContinue()
	{
		CloseIntro();
		// A save interval of 1 lets the 1.5 second wait trigger an autosave.
		Run("Saver timeToSave 1");
		Run("GameController LootTheItem Bullet 2");
		Run("GameController scores 777");
		Run("GameController playerXP 40");
		Run("GameController playerLVL 3");
		Run("GameController Day 4");
		Run("GameController LootTheItem Jacket");
		Run("GameController Wear Jacket");
		Run("GameController LootTheItem Stone 3");
		Run("WeaponFists Durability 50");
		Run("GameController fulnessCurrent 40");
		Run("GameController travelLevel 2");
		Run("FPSController position 10,1,20");
		Run("wait 1.5");
		Assert.True(Shows("SaveFill: "));
		// Set straight in PlayerPrefs before the restart, and the two map objects below are
		// expected to follow it.
		PlayerPrefs.SetInt("Mapa1", 1);
		Start();
		Assert.Equal(777, Game.scores);
		Assert.Equal(40, Game.playerXP);
		Assert.Equal(3, Game.playerLVL);
		Assert.True(Shows("DAY 4"));
		Assert.Equal(ItemType.Jacket, Game.Body.Type);
		Assert.Equal(120, Stats.healthMax);
		Assert.Equal(3, Held(ItemType.Stone));
		Assert.Equal(50, Game.weaponController.weapons[0].Durability);
		// Fullness keeps falling during the waits, so a little below 40 is allowed.
		Assert.InRange(Stats.fulnessCurrent, 38, 40);
		Assert.Equal(2, Stats.travelLevel);
		// Scaling by (1,0,1) drops height, so only x and z are compared.
		Assert.Equal(new Vector3(10, 0, 20), Vector3.Scale(Game.pltr.position, new Vector3(1, 0, 1)));
		Assert.False(Game.PMapa[0].activeSelf);
		Assert.True(Game.PMapa[1].activeSelf);
	}
}
