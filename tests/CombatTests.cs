/*
 * Plays combat scenarios through the Play base class and checks the results. Each test sends text
 * commands to Run: an object, a member and an argument, or "wait" and a number of seconds. It then
 * checks health, held items, texts on screen, logs and analytics events. xUnit builds a new
 * instance for each test, so the constructor closes the intro before every test. Fire, Arm and
 * Cast bundle the command sequences that several tests repeat.
 */
using Analytics;
using UnityEngine;
using Xunit;

public class CombatTests : Play
{
	public CombatTests() { CloseIntro(); }

	static BotController Bot(string name) { return Get<BotController>(name); }

	/// <summary>
	/// Presses fire and waits one 0.02 s step. It sends the optional melee contact while fire is
	/// still held, then releases and waits one more step.
	/// </summary>
	static void Fire(string contact = null)
	{
		Run("FPSController SetFire true");
		Run("wait 0.02");
		if (contact != null) Run("MeleeTrigger OnTriggerEnter " + contact);
		Run("FPSController SetFire false");
		Run("wait 0.02");
	}

	/// <summary>
	/// Loots the item before equipping it.
	/// </summary>
	static void Arm(string item)
	{
		Run("GameController LootTheItem " + item);
		Run("GameController Equip " + item);
	}

	/// <summary>
	/// Each knife swing costs energy: one swing leaves 90 to 94 energy and takes the wolf from 50
	/// down to 40 to 45 health. After the swing the melee trigger is off again.
	/// </summary>
	[Fact]
	public void Melee()
	{
		TreeController tree = Get<TreeController>("Tree");
		Arm("Knife");
		Fire("Wolf");
		Assert.InRange(Stats.energyCurrent, 90, 94);
		Assert.InRange(Bot("Wolf").HealthCurrent, 40, 45);
		Assert.False(Get<Collider>("MeleeTrigger").enabled);
		// While isWater is set, a swing leaves the tree at 30 health. The 0.4 s waits in the loop
		// below let each swing finish before the next.
		Run("Tree isWater true");
		Fire("Tree");
		Assert.Equal(30, tree.health);
		Run("Tree isWater false");
		for (int i = 0; i < 3; i++)
		{
			Run("wait 0.4");
			Fire("Tree");
		}
		// Felling the tree removes it and gives exactly the wood count of its loot's first
		// ingredient.
		Assert.Null(GameObject.Find("Tree"));
		Assert.Equal(tree.loot.ingredients[0].count, Held(ItemType.Wood));
		Run("wait 0.4");
		Assert.True(Shows("Tool/Durability: 95%"));
		// Turning the trigger off while fire is still held must also disable it.
		Run("FPSController SetFire true");
		Run("wait 0.02");
		Run("Arms MeleeTriggerOff");
		Assert.False(Get<Collider>("MeleeTrigger").enabled);
	}

	/// <summary>
	/// A knife at durability 1 breaks about a second after one swing and the player is back to
	/// Fists. The second half checks that equipping a pistol before the break still removes the
	/// knife and keeps the pistol.
	/// </summary>
	[Fact]
	public void WeaponBreaks()
	{
		Arm("Knife");
		Run("WeaponKnife Durability 1");
		Fire("Wolf");
		Run("wait 1.1");
		Assert.Equal(ItemType.Fists, Game.weaponController.currentWeaponType);
		Assert.Equal(0, Held(ItemType.Knife));
		Arm("Knife");
		Run("WeaponKnife Durability 1");
		Fire("Wolf");
		Arm("Pistol");
		Run("wait 1.1");
		Assert.Equal(0, Held(ItemType.Knife));
		Assert.Equal(1, Held(ItemType.Pistol));
	}

	[Fact]
	public void Gun()
	{
		Run("FPSController OnTriggerEnter LootPile");
		Run("GameController LootTheItem");
		int bullets = Held(ItemType.Bullet);
		Run("GameController Equip Pistol");
		Fire();
		Assert.True(Bot("Wolf").HealthCurrent < 50);
		// One pistol shot turns the ammo text into "Ammo: 5 /".
		Assert.True(Shows("Game/Ammo: 5 /"));
		Run("wait 0.4");
		// With one round left, a shot and a 1.5 s wait cost one held bullet, and the text shows
		// "Ammo: 6 /" again.
		Run("WeaponPistol bulletsInMag 1");
		Fire();
		Run("wait 1.5");
		Assert.Equal(bullets - 1, Held(ItemType.Bullet));
		Assert.True(Shows("Game/Ammo: 6 /"));
		Arm("Rifle");
		// Fired from x -10, the rifle's flare must stand at z 4.5, to two decimals.
		Run("FPSController position -10,1,0");
		Fire();
		Assert.True(Game.weaponController.fireFlare.activeSelf);
		Assert.Equal(4.5f, Game.weaponController.fireFlare.transform.position.z, 2);
		// With bulletsAsMoney set, one shot takes a score point: 20 becomes 19.
		Run("GameController bulletsAsMoney true");
		Run("GameController scores 20");
		Run("wait 0.4");
		Fire();
		Assert.Equal(19, Game.scores);
	}

	/// <summary>
	/// A pistol equipped with no bullets looted leaves the wolf at its full 50 health.
	/// </summary>
	[Fact]
	public void GunWithoutBulletsDoesNotFire()
	{
		Arm("Pistol");
		Fire();
		Run("wait 0.4");
		Assert.Equal(50, Bot("Wolf").HealthCurrent);
	}

	[Fact]
	public void Bow()
	{
		Run("GameController LootTheItem Arrow 3");
		Arm("Bow");
		Run("FPSController SetFire true");
		Run("wait 1.1");
		Assert.NotNull(GameObject.Find("ArrowPrefab(Clone)"));
		Run("FPSController SetFire false");
		Run("wait 0.4");
		// The arrow's hit is sent by hand, because the stub engine simulates no motion. The deer
		// must drop to 21 to 30 health and carry the arrow as a child, and 2 of the 3 arrows
		// remain held.
		Run("Arrow OnCollisionEnter Deer");
		Assert.InRange(Bot("Deer").HealthCurrent, 21, 30);
		Assert.NotNull(Bot("Deer").GetComponentInChildren<Arrow>());
		Run("wait 1.5");
		Assert.Equal(2, Held(ItemType.Arrow));
	}

	/// <summary>
	/// Casts, then sends the rod tip's contact with the given object.
	/// </summary>
	static void Cast(string contact)
	{
		Fire();
		Run("RodTip OnTriggerEnter " + contact);
	}

	[Fact]
	public void Fishing()
	{
		Arm("FishingPole");
		// With fishingChance 0 a cast into water lands one fish after 5.6 s; with 1 it shows
		// "Fail...".
		Run("WeaponRod fishingChance 0");
		Cast("Water");
		Run("wait 5.6");
		Assert.Equal(1, Held(ItemType.Fish));
		Run("WeaponRod fishingChance 1");
		Cast("Water");
		Run("wait 5.6");
		Assert.True(Shows("Fail..."));
		Run("WeaponRod fishingChance 0");
		Cast("Water");
		Run("wait 1");
		// Moving during the wait must cost the catch: the count of fish stays at 1.
		Run("FPSController velocity 1,0,0");
		Run("wait 5");
		Assert.Equal(1, Held(ItemType.Fish));
		Run("FPSController velocity 0,0,0");
		// Casting at the ground while standing in the fish pile must hide the loot button.
		Run("FPSController OnTriggerEnter FishPile");
		Cast("Ground");
		Assert.False(Game.btnLoot.activeSelf);
	}

	[Fact]
	public void Animals()
	{
		Vector3 deer = Bot("Deer").transform.position;
		// A wolf placed beside the player hurts the player within 2 s, while the deer moves away
		// from where it stood.
		Run("Wolf position 0,1.5,2");
		Run("wait 2");
		Assert.NotEqual(deer, Bot("Deer").transform.position);
		Assert.True(Stats.healthCurrent < 100);
		// A fish placed at height 5 must be at height 0 or below after one step.
		Run("Fish position 0,5,65");
		Run("Deer GetHit 5");
		Run("Rabbit GetHit 1");
		// A hit on a bot with no hit sound must not raise an exception in Run's output.
		Bot("Rabbit").SoundGetHit = null;
		Assert.DoesNotContain("Exception", Run("Rabbit GetHit 1"));
		Run("wait 0.02");
		Assert.True(Bot("Fish").transform.position.y <= 0);
		Assert.Equal(BotAggressiveness.Aggressive, Bot("Deer").BehaviourType);
		Assert.Equal(BotAggressiveness.Flee, Bot("Rabbit").BehaviourType);
		Transform bar = Bot("Rabbit").transform.Find("HealthBar");
		Assert.True(bar.gameObject.activeSelf);
		// The rabbit's health bar is shown and faces the same way as the main camera.
		Assert.True(Camera.main.transform.forward == bar.forward);
		// A 20-point hit kills the rabbit. After 3 s it is gone, and the player has 50 score, 50
		// XP, one fried meat and a logged kill event.
		Run("Rabbit GetHit 20");
		Run("wait 3");
		Assert.Null(GameObject.Find("Rabbit"));
		Assert.Equal(50, Game.scores);
		Assert.Equal(50, Game.playerXP);
		Assert.Equal(1, Held(ItemType.FriedMeat));
		Assert.Contains("KillAnimal KillAnimal=Rabbit", Flurry.Instance.events);
	}

	[Fact]
	public void ShooterNeedsLineOfSight()
	{
		// With the tree standing between bandit and player, even a chance to attack of 1000 takes
		// no health in 2 s.
		Run("Tree position 0,2,-5");
		Run("Bandit position 0,1.5,-10");
		Run("Bandit ChanceToAttack 1000");
		Run("wait 2");
		Assert.Equal(100, Stats.healthCurrent);
		Run("Tree position 50,2,50");
		Run("Bandit ChanceToAttack 100");
		Run("wait 6");
		// By now the bandit stands next to the player, where nearly every shot hits.
		Assert.True(Stats.healthCurrent <= 70);
	}

	[Fact]
	public void LevelUp()
	{
		// The first 14 XP keep the player at level 1, and one more point reaches level 2. The next
		// level then needs 30 XP, and both the ad message and the level event are recorded.
		string log = Logged("GameController PlayerXPAdd 14");
		Assert.Equal(1, Game.playerLVL);
		log += Logged("GameController PlayerXPAdd 1");
		Assert.Equal(2, Game.playerLVL);
		Assert.Equal(30, Game.playerXPtogetLVL);
		Assert.Contains("Ad: an ad would show now", log);
		Assert.Contains("GetXP GetXP=level2", Flurry.Instance.events);
	}
}
