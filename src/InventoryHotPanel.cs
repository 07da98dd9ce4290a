/*
 * Inventory with no extra behaviour, found once by scene search and cached in a static field.
 */
using UnityEngine;

public class InventoryHotPanel : Inventory
{
	static InventoryHotPanel _instance;

	public static InventoryHotPanel Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<InventoryHotPanel>();
			}
			return _instance;
		}
	}
}
