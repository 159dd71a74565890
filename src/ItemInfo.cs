/*
 * Plain data holder for an item's name, description, price and level.
 */
using UnityEngine;

public class ItemInfo {
	public string Name {get; set; }
	public string Description { get; set; }
	public int Price { get; set; }
	public int Level { get; set; }
}
