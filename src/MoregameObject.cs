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
			// Each assignment starts a new download; the last one to finish sets the icon.
			StartCoroutine(SetIcon(value));
		}
	}
	
	public string Access_Url
	{
		get;
		set;
	}
	
	IEnumerator SetIcon(string _url)
	{
		WWW url = new WWW(_url);
		yield return url;				
		// On a failed download the error is only logged and the old icon stays.
		if (url.error != null)
		{			
			Debug.Log(url.error);			
		}
		else
		{
			icon.mainTexture = url.texture;
		}
	}
	
	void OnClick()
	{
		Application.OpenURL(Access_Url);
	}
}
