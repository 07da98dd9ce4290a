/// <summary>
/// Weapon animation poses, numbered by even values from 0 to 8.
/// </summary>
public enum AnimationType
{
	Fists = 0,
	Melee = 2,
	Gun = 4,
	Bow = 6,
	FishingRod = 8
}
