/*
 * Turns a click on a GUI element into GUIManager and GameManager calls, chosen by the clickType
 * set on this component. OnClick runs once per click and switches on that value. Several cases
 * keep their click counters on the shared GUIManager instance, so only the click that brings a
 * counter to 1 causes the screen change.
 */
using UnityEngine;

public class GUIClickEventReceiver : MonoBehaviour {
		
	public ClickType clickType;
	
	/// <summary>
	/// Treats a missing "NumPlay" key as zero, so a fresh install counts as a first play.
	/// </summary>
	private bool CheckFirstPlay() {
		int num_played = PlayerPrefs.GetInt("NumPlay", 0);
		if (num_played == 0){
			return true;
		} 
		
		return false;
	}
	
	void OnClick() {
		switch(clickType){
			case ClickType.Ready:
				// Clicks during a GUI rotation are ignored. Repeated clicks push clickReady past
				// 1, so the shop opens only once until the counter returns to 0.
				if (!GUIManager.instance.isRotating){
					GUIManager.instance.clickReady++;
					if (GUIManager.instance.clickReady == 1)
						GUIManager.instance.ShowGUI(GUIState.Shop);
				}
				break;
			case ClickType.BuyItem:
				// Uses the first ItemObject found on the parent or any of its children.
				transform.parent.GetComponentInChildren<ItemObject>().BuyItem();
				break;
			case ClickType.Play:
				GUIManager.instance.ShowGUI(GUIState.InGame);
				GameManager.instance.StartGame();
				break;
			case ClickType.PlayFromShop:
				if (!GUIManager.instance.isRotating){
					GUIManager.instance.clickPlayFromShop++;
					if (GUIManager.instance.clickPlayFromShop == 1)
						GUIManager.instance.ShowGUI(GUIState.InGameFromShop);
				}
				break;
			case ClickType.PauseGame:
				// Pausing is allowed only from the Playing state.
				if (GameManager.instance.gameState == GameState.Playing){
					GUIManager.instance.ShowGUI(GUIState.Pause);
					GameManager.instance.PauseGame();
				}
				break;
			case ClickType.ResumeGame:
				GUIManager.instance.ShowGUI(GUIState.InGame);
				GameManager.instance.ResumeGame();
				break;
			case ClickType.PlayAgain:
				if (!GUIManager.instance.isRotating){
					GUIManager.instance.clickPlayAgain++;		
					// The same one-shot counter pattern applies here. The PlayAgain screen is
					// shown before GameManager.PlayAgain runs.
					if (GUIManager.instance.clickPlayAgain == 1){	
						GUIManager.instance.ShowGUI(GUIState.PlayAgain);
						GameManager.instance.PlayAgain();
					}
				}
				break;
			case ClickType.Retry:
				GameManager.instance.Retry();
				GUIManager.instance.ShowGUI(GUIState.InGame);
				break;
			case ClickType.ExitGame:
				GameManager.instance.QuitGame();
				break;
			case ClickType.LoginFacebook:
				GUIManager.instance.LoginFB();
				break;
			case ClickType.RankFriend:
				GUIManager.instance.ShowGridFriend(true);
				break;
			case ClickType.RankWorld:
				GUIManager.instance.ShowGridFriend(false);
				break;
			case ClickType.Setting:
				GUIManager.instance.ShowSettingWindow(true);
				break;
			case ClickType.CloseSetting:
				GUIManager.instance.ShowSettingWindow(false);
				break;
			case ClickType.OpenConfig:
			GUIManager.instance.ShowConfigWindow(true);
				break;
			case ClickType.CloseConfig:
				GUIManager.instance.ShowConfigWindow(false);
				break;
			case ClickType.LogoutFacebook:
				// After logout the ranking shown in the GUI is cleared.
				FacebookManager.Instance.CallFBLogout();
				GUIManager.instance.ClearRank();
				break;
			case ClickType.OtherGames:
				TapJoyManager.instance.ShowOffers();
				break;
			case ClickType.BackFromShop:
				GUIManager.instance.BackFromShopToRank();
				break;
			case ClickType.PlayFromLoading:
				// On a first play the tutorial is shown instead of Facebook init and the rank
				// screen.
				if (CheckFirstPlay())
				{
					GUIManager.instance.ShowTutorial(true);
				}
				else
				{
					FacebookManager.Instance.CallFBInit();
					GUIManager.instance.ShowGUI(GUIState.Rank);
				}
				break;
			default: break;
		}
	}
}
