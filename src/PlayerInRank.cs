/*
 * A leaderboard row whose name and score setters update both the label and the backing field;
 * SetRank shows a medal for the top three places.
 */
using UnityEngine;

public class PlayerInRank : MonoBehaviour 
{
	public UILabel lblName;
	public UILabel lblScore;
	
	public UITexture avatar;
	
	public string ID
	{
		get;
		set;
	}
	
	private string fbName; 
	public string FBName
	{
		get
		{
			return this.fbName;
		}
		set
		{
			lblName.text = value.ToString();
			this.fbName = value.ToString();
		}
	}
	
	private int score;
	public int Score
	{
		get
		{
			return this.score;
		}
		set
		{
			this.lblScore.text = value.ToString();
			this.score = value;
		}
	}
	
	
	
	public UISprite medal;
	//this player is what rank in friend list
	internal int rank;
	public UISprite background;
	/// <summary>
	/// Ranks 1 to 3 enable the medal with the sprite named rank1 to rank3; any other rank hides the
	/// medal.
	/// </summary>
	public void SetRank(int rank)
	{
		switch(rank)
		{
		case 1:
		case 2:
		case 3:
		{
			medal.enabled = true;
			medal.spriteName = "rank" + rank;
			break;
		}
		default:
		{
			medal.enabled = false;
			break;
		}
		}
	}
	

}
