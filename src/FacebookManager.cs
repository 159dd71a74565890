/*
 * Drives the game's Facebook session and leaderboards as a singleton component. It initializes the
 * SDK and logs in, then chains Graph API requests whose responses each trigger the next step.
 * Every Graph request shares Callback, which tells responses apart by the apiQuery field set by
 * the most recent request. After login the chain fetches the player's name and id, then the app's
 * scores, then the friend list, and finally posts the local best score. Alongside this, a
 * coroutine posts the player's info to URL and loads the world ranking, and all results feed
 * GUIManager's login, loading, friend and world views.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using LitJson;

public class FacebookManager : MonoBehaviour {

	public static FacebookManager Instance;

	public string appID;
	/// <summary>
	/// Set only by OnInitComplete; CallFBLogin uses it to choose between logging in now and
	/// initializing first.
	/// </summary>
	private bool isInit;
	/// <summary>
	/// Holds the most recent Graph query; Callback reads it when a response arrives to decide how
	/// to handle the result.
	/// </summary>
	private string apiQuery;
	private bool loginRequested;

	public FacebookListFriend listFriend;
	public FacebookListPlayed listPlayed;
	public FacebookListPlayed listWorld;
	public FacebookListScore  listScore;
	public FacebookFriend myFacebook;

	public string URL;

	void Awake ()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	internal void CallFBInit()
	{
		FB.Init(OnInitComplete, OnHideUnity, null);
	}

	private void OnInitComplete() {
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		isInit = true;

		// A login requested before init finished sets loginRequested, so init completion retries
		// the login instead of showing the login screen.
		if (!FB.IsLoggedIn && !loginRequested) {
			Debug.Log("INIT FACEBOOK NOT LOGIN:" + isInit);
			GUIManager.instance.ShowLogin(true);
		} else if (!FB.IsLoggedIn && loginRequested) {
			CallFBLogin ();
		}
		
		if (FB.IsLoggedIn) {
			GUIManager.instance.ShowLogin(false);
			GetMyInfo ();
		}
	}

	private void OnHideUnity(bool isGameShown) {
		Debug.Log("Is game showing? " + isGameShown);
	}
	
	public void CallFBLogin()
	{
		loginRequested = true;
		// Logs in only after init and when no session exists; otherwise it reruns FB.Init, whose
		// completion handler logs in or, if already logged in, fetches the player's info.
		if (isInit && !FB.IsLoggedIn) 
		{
			FB.Login("email,publish_actions,user_friends,public_profile" ,LoginCallback);
			
		} 
		else 
		{
			CallFBInit();
		}
		
	}
	
	public void CallFBLogout()
	{
		if (FB.IsLoggedIn) 
		{
			FB.Logout();
			GUIManager.instance.ShowLogin(true);
		}
	}

	void GetListFriend()
	{
		apiQuery = "me/friends";
		FB.API (apiQuery, HttpMethod.GET, Callback);
	}

	public void PostPhoto(WWWForm wwwForm)
	{
		apiQuery = "me/photos";
		FB.API (apiQuery, HttpMethod.POST, Callback, wwwForm);
	}

	public void PostMess()
	{
		var query = new Dictionary<string, string>();
		query["message"] = "test";
		
		apiQuery = "me/feed";
		FB.API (apiQuery, HttpMethod.POST, Callback, query);
	}

	public void PostScore()
	{
		var query = new Dictionary<string, string>();
		// Sends the score as a decimal string, e.g. a best score of 120 becomes "120".
		query["score"] = "" + SaveManager.MyProfile.BestScore;
		apiQuery = "me/scores";
		FB.API (apiQuery, HttpMethod.POST, Callback, query);
		Debug.Log ("post score: " + SaveManager.MyProfile.BestScore);
	}

	public void ShareFacebook(string sharelink, string linkname, string linkcaption, string description, string linkImage)
	{			
		apiQuery = "me/feed";
		FB.Feed (
			linkCaption : linkcaption, 
			picture : linkImage, 
			linkName : linkname, 
			link: sharelink, 
			linkDescription: description,
			callback: Callback
			);
	}

	public void GetLeaderBoard(string appid)
	{
		apiQuery = appid + "/scores";
		FB.API (apiQuery, HttpMethod.GET, Callback);
	}

	public void InviteFriend(string friendID, string message, string title)
	{
		
		apiQuery = "/apprequests";
	}

	public void FilterFriend()
	{
		// Leaves listFriend with only friends absent from listPlayed, so both lists must be
		// loaded; Callback calls it after parsing friends, once the scores step has filled
		// listPlayed.
		for (int i = 0; i < listPlayed.data.Count; i ++) {
			// Each pass removes the friend who has played, if any; Remove on a null result removes
			// nothing.
			listFriend.data.Remove(listFriend.data.Find(x => x.id == listPlayed.data[i].user.id));
		}
	}

	void SetMyScore()
	{
		// Reloads the saved profile so the local best score is current before it overwrites the
		// player's own server entry.
		SaveManager.LoadProfile ();
		for (int i = 0; i < listPlayed.data.Count; i ++) {
			if (listPlayed.data[i].user.id == myFacebook.id) {
				listPlayed.data[i].score = SaveManager.MyProfile.BestScore;
				break;
			}
		}

		// Sorts by score, highest first; e.g. entries 50 (the player) and 80 with a local best of
		// 120 end as 120, 80.
		listPlayed.data.Sort((p1, p2) => p2.score.CompareTo(p1.score));
	}

	public void GetMyInfo()
	{
		GUIManager.instance.rankClass.loadingIcon.SetActive (true);
		apiQuery = "me?fields=name";
		FB.API (apiQuery, HttpMethod.GET, Callback);
	}

	private void Callback(FBResult result)
	{
		Debug.Log (apiQuery);
		// A failed request hides the loading indicator and stops the chain there.
		if (!string.IsNullOrEmpty (result.Error)) {
			Debug.Log ("GET FRIEND FALSE: " + result.Error);
			GUIManager.instance.ShowLoading(false);
		} else {
			// The Contains checks run before the exact matches, so "me/friends" is handled by the
			// friends branch.
			if (apiQuery.Contains("/picture"))	
			{
			
			}
			else if (apiQuery.Contains("/friends"))
			{
				Debug.Log ("GET FRIEND TRUE: " + result.Text);
				
				listFriend = JsonMapper.ToObject<FacebookListFriend>(result.Text);

				Debug.Log ("LIST FRIEND : " + listFriend.data.Count);

				FilterFriend();

				PostScore();
			}
			else if (apiQuery.Contains("/feed"))
			{
				Debug.Log (result.Text);
			}
			else if (apiQuery == appID + "/scores")
			{
				Debug.Log ("friend played: " + result.Text);
				listPlayed = JsonMapper.ToObject<FacebookListPlayed>(result.Text);
				
				SetMyScore();
				
				GUIManager.instance.LoadFriend(listPlayed);

				GetListFriend();
			}
			else if (apiQuery == "me/scores")
			{
				Debug.Log ("post score");
			}
			else if (apiQuery == FB.UserId + "/scores")
			{
				Debug.Log ("result: " + result.Text);
			}
			else if (apiQuery == "me?fields=name")
			{
				myFacebook = JsonMapper.ToObject<FacebookFriend>(result.Text);
				
				GUIManager.instance.SetFBData ();
				
				Debug.Log (myFacebook.id + ":" + myFacebook.name);
				
				// Starts two branches: the Graph leaderboard chain through Callback and the
				// coroutine post with login type 1.
				GetLeaderBoard(appID);
				POSTMyInfo(1);
			}
			else if (apiQuery == "me/permissions")
			{
				Debug.Log ("permission: " + result.Text);
			}
		}
	}

	private void LoginCallback(FBResult result)
	{
		if (result.Error != null)
		{
			Debug.Log(result.Error);
		}
		else if (result.Text.Contains("false"))
		{
			GUIManager.instance.ShowLogin(true);
			GUIManager.instance.ShowLoading(false);
		}
		else
		{
			GUIManager.instance.ShowLogin(false);
			GetMyInfo ();
		}
	}

	public void POSTMyInfo(int type)
	{
		StartCoroutine(POSTData(type));
	}

	IEnumerator POSTData(int type)
	{
		// Written by the JSON writer, so quotes in the name are escaped; game is fixed at 2.
		JsonData info = new JsonData();
		info["userid"] = myFacebook.id;
		info["username"] = myFacebook.name;
		info["uri"] = "";
		info["score"] = SaveManager.MyProfile.BestScore;
		info["login"] = type;
		info["game"] = 2;
		string jsonString = info.ToJson();

		Debug.Log (jsonString);

		System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
		Hashtable postHeader = new Hashtable();
		postHeader.Add("Content-Type", "text/json");
		
		// convert json string to byte
		print ("jsonString: " + jsonString);
		WWW request = new WWW(URL, encoding.GetBytes(jsonString), postHeader);
		
		yield return request; // Wait until the download is done
		
		if (request.error != null)
		{
			Debug.Log(request.error);
		}
		else
		{
			// The server reply is read in the same list shape as the app scores and shown as the
			// world ranking.
			listWorld = JsonMapper.ToObject<FacebookListPlayed>(request.text);
			GUIManager.instance.LoadWorld(listWorld);
		}
	}

	public void GetPermission(string userid)
	{
		apiQuery = "me/permissions";
		FB.API (apiQuery, HttpMethod.GET, Callback);
	}
}
