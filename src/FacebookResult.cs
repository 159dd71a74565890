/*
 * Plain data holders for Facebook query results: paging links, a friend's id and name, and a
 * played entry that ties a user, a score and an application together.
 */
using UnityEngine;

public class FacebookResultsPaging
{
	public string next;
	public string previous;
}

public class FacebookFriend
{
	
	public string id{get; set;}
	public string name{get; set;}
}

public class FacebookPlayed
{
	public FacebookFriend user;
	public int score;
	public FacebookAppInfo application;
}

public class FacebookAppInfo
{
	public string name;
	public string id;
}
