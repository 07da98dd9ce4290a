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
		Start();
		Assert.False(Game.intro.activeSelf);
		Assert.True(Shows("Health/Value: 100/100"));
	}
}
