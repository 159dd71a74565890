/*
 * A shop item whose Amount is mirrored into the saved profile. BuyItem spends coins from the
 * profile, refreshes the coin total and the item count, then plays a scale pulse.
 */
using UnityEngine;
using System.Collections;

public class ItemObject : MonoBehaviour 
{
	public ItemType itemType;

	public int ID;
	private int _amount;
	public UILabel lblAmount;
	public UISprite mySprite;
	public GameObject myFail;
	
	public GameObject bgAmount;
	public TweenScale myTweenScale;
	
	
	public int Amount
	{
		get { return this._amount; }
		// Reloads the profile before writing so the save keeps the other stored data, then updates
		// the label and this ID's slot and saves.
		set
		{
			SaveManager.LoadProfile();
			this._amount = value;
			this.lblAmount.text = value.ToString();
			SaveManager.MyProfile.Items[ID] = _amount;
			SaveManager.SaveProfile();
		}
	}

	void Awake()
	{	
	}
	
	void Start()
	{	
	}

	internal void BuyItem()
	{
		SaveManager.LoadProfile();
		// For example, with 100 coins and a price of 30, the count rises by one and 70 coins
		// remain; otherwise nothing is saved and a notice is shown.
		if (SaveManager.MyProfile.Coin >= ItemData.instance.listItemInfo[ID].Price) {
			SaveManager.MyProfile.Items[ID] ++;
			SaveManager.MyProfile.Coin -= ItemData.instance.listItemInfo[ID].Price;
			SaveManager.SaveProfile();
	
			SaveManager.LoadProfile();
			GUIManager.instance.TotalCoin = SaveManager.MyProfile.Coin;
			Amount = SaveManager.MyProfile.Items[ID];
			
			StartCoroutine(PlayAnimTweenScale());
		} else {
			GUIManager.instance.ShowLabelNotEnoughCoin();
		}
	}
	
	/// <summary>
	/// Plays the tween once for its duration, then rewinds and disables it so the next purchase
	/// starts from the beginning.
	/// </summary>
	IEnumerator PlayAnimTweenScale()
	{
		myTweenScale.enabled = true;
		myTweenScale.PlayForward();
		yield return new WaitForSeconds(myTweenScale.duration);
		myTweenScale.ResetToBeginning();
		myTweenScale.enabled = false;
	}

}
