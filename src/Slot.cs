/// <summary>
/// Six equipment slot names, from head to bag.
/// </summary>
public enum Slot
{
	head,
	body,
	hand,
	lags,
	steps,
	bag
}
