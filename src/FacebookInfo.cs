/*
 * Containers for Facebook result lists: friends with paging and an id, and played or score
 * entries; each list starts empty, not null.
 */
using UnityEngine;
using System.Collections.Generic;

public class FacebookListFriend
{
    public FacebookResultsPaging paging;
    public List<FacebookFriend> data = new List<FacebookFriend>();
    public string id;
}

public class FacebookListPlayed
{
    public List<FacebookPlayed> data = new List<FacebookPlayed>();
}

public class FacebookListScore
{
    public List<FacebookPlayed> data = new List<FacebookPlayed>();
}
