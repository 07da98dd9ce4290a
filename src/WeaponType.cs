/// <summary>
/// Four weapon kinds: gun, melee, bow and fishing rod.
/// </summary>
public enum WeaponType
{
	Gun,
	Melee,
	Bow,
	FishingRod
}
