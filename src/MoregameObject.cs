/*
 * An entry in a more-games list: setting Img_Url downloads the icon texture, and a click opens
 * Access_Url.
 */
using UnityEngine;
using System.Collections;

public class MoregameObject : MonoBehaviour 
{
	public UITexture icon;
	
	public string Name
	{
		get;
		set;
	}
	
	public string Img_Url
	{
		set
		{
			StartCoroutine(SetIcon(value));
		}
	}
	
	public string Access_Url
	{
		get;
		set;
	}
	
	/// <summary>
	/// On a download error only the error is logged, and the icon keeps its current texture.
	/// </summary>
	IEnumerator SetIcon(string url)
	{
		WWW www = new WWW(url);
		yield return www;				
		if (www.error != null)
		{			
			Debug.Log(www.error);			
		}
		else
		{
			icon.mainTexture = www.texture;
		}
	}
	
	void OnClick()
	{
		Application.OpenURL(Access_Url);
	}
}
