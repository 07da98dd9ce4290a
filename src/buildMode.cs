/// <summary>
/// Build placement modes: Normal or OnlyFloorCraft.
/// </summary>
public enum buildMode
{
	Normal,
	OnlyFloorCraft
}
