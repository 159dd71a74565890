/*
 * Write-only setters push an item's name, description, price and locked state into a shop row's
 * NGUI widgets.
 */
using UnityEngine;

public class ItemBlock : MonoBehaviour 
{
	public UIButton btnBuy;
	public UILabel lblDescription;
	public UILabel lblName;
	public ItemObject itemObj;
	public UILabel lblPrice;
	public GameObject disable, lockItem;
	
	public UISprite background;

	void Start()
	{
	}
	

	/// <summary>
	/// True locks the row: it disables the buy button, shows both overlays and hides the linked
	/// item's amount background; false reverses all four.
	/// </summary>
	public bool DisableItemBlock
	{
		set
		{
			btnBuy.isEnabled = !value;
			disable.SetActive(value);
			lockItem.SetActive(value);
			
			itemObj.bgAmount.SetActive(!value);
		}
	}

	public string Description
	{
		set
		{
			lblDescription.text = value.ToString();
		}
	}

	public string Name
	{
		set
		{
			lblName.text = value.ToString();
		}
	}

	public int Price
	{
		set
		{
			lblPrice.text = value.ToString();
		}
	}
}
