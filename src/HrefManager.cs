/*
 * Opens a web address when a link in the sibling TextPic is clicked, by matching the link name
 * against the inspector list. The listener is added on enable and removed on disable.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime;

public class HrefManager : MonoBehaviour
{

	public  List<HyperLinkDetails> hyperLinkDetails = new List<HyperLinkDetails> ();

	void OnEnable () 
	{
		GetComponent<UnityEngine.UI.Extensions.TextPic> ().onHrefClick.AddListener (OnHrefClick);
	}

	void OnDisable()
	{
		GetComponent<UnityEngine.UI.Extensions.TextPic> ().onHrefClick.RemoveListener (OnHrefClick);
	}

	private void OnHrefClick(string hrefName) 
	{
		Debug.Log ("Click on the " + hrefName);
		for(int i=0;i<hyperLinkDetails.Count;i++)
		{
			if(	hyperLinkDetails[i].hyperlinkName == hrefName)
			{
				Application.OpenURL (hyperLinkDetails[i].hyperlinkURL);
				// The first matching name wins, and a name that matches nothing is only logged.
				break;
			}
		}

	}



}


[System.Serializable]
public class HyperLinkDetails
{
	public string hyperlinkName; 
	public string hyperlinkURL; 


}
