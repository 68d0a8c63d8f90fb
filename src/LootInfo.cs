/*
 * Name, tooltip text and sprite for one loot table entry.
 */
using UnityEngine;

[System.Serializable]
public class LootInfo {
	public string lootName;
	public string tooltip;
	public Sprite potSprite;
}
