/*
 * Handles a click on a worn-clothing slot. When the inventory has room and the slot holds neither
 * a bag nor fists, it restores the sprite captured in Awake, drops the slot from GameController's
 * list, and loots the item back. It then subtracts the item's health, energy, warmth and
 * resistance bonuses from the player's maximum stats and marks the slot as fists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArmoryItemSprite : MonoBehaviour {
    public Sprite TempSprite;
    public Image SlotImage;
    public ItemType Type;
    public Slot slot;

    void Awake () {
        SlotImage = GetComponent<Image>();
        TempSprite = SlotImage.sprite;
    }
	
	public void Onclick()
    {
        if (GameController.Instance.playerData.InventorySize < GameController.Instance.playerData.InventoryMaxSize && Type != ItemType.Bag){
            ClothesStats clothes = ItemsSetup.Instance.itemsDictionary[Type] as ClothesStats;

            if (Type != ItemType.Fists){
                SlotImage.sprite = TempSprite;
                GameController.Instance.Slots.Remove(slot);
                GameController.Instance.LootTheItem(Type);
                GameController.Instance.playerData.ChangeMaxStats(
                    -clothes.AddHealth, -clothes.AddEnergy, -clothes.AddWarm, -clothes.WarmCoaf,
                    -clothes.DamageResistance, 0);
				// Once the slot is marked as fists, further clicks do nothing until Type is
				// changed again.
				Type = ItemType.Fists;
            }
        }
    }
}
