/*
 * Handles a click on a tutorial-screen control according to its clickType. Only the Ready and Play
 * cases act, each counting clicks on TutorialManager and showing the next tutorial step on the
 * first one; every other type does nothing.
 */
using UnityEngine;

public class TutorialEventReceiver : MonoBehaviour {

	public TutorialClickType clickType;

	// Event On Click
	private void OnClick()
	{
		switch ( clickType )
		{
		case TutorialClickType.Ready:
		{
			TutorialManager.instance.clickReady++;

			// The counter keeps rising on later clicks, so the Shop tutorial is shown only on the
			// first Ready click.
			if ( TutorialManager.instance.clickReady == 1 )
			{
				TutorialManager.instance.ShowTutorial( TutorialState.Shop );
			}
		}
			break;

		case TutorialClickType.Setting:
			break;

		case TutorialClickType.CloseSetting:
			break;

		case TutorialClickType.Play:
		{
			TutorialManager.instance.clickPlayFromShop++;

			// Likewise, the Main tutorial is shown only on the first Play click.
			if ( TutorialManager.instance.clickPlayFromShop == 1)
			{
				TutorialManager.instance.ShowTutorial( TutorialState.Main );
			}
		}
			break;

		case TutorialClickType.PauseGame:
			break;

		case TutorialClickType.ResumeGame:
			break;

		case TutorialClickType.PlayAgain:
			break;

		case TutorialClickType.ExitGame:
			break;

		case TutorialClickType.BuyItem:
			break;

		case TutorialClickType.ToggleItem:
			break;

		case TutorialClickType.UseItem:
			break;

		case TutorialClickType.LoginFacebook:
			break;
		case TutorialClickType.RankFriend:
			break;
		case TutorialClickType.RankWorld:
			break;
		case TutorialClickType.OpenConfig:
			break;
		case TutorialClickType.CloseConfig:
			break;
		case TutorialClickType.LogoutFacebook:
			break;
		case TutorialClickType.Retry:
			break;
		case TutorialClickType.PlayFromShop:
			break;
		case TutorialClickType.OtherGames:
			break;
		case TutorialClickType.BackFromShop:
			break;
		case TutorialClickType.PlayFromLoading:
			break;
		}
	}
}
