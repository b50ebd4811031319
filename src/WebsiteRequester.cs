using System.Collections;
using UnityEngine;

/// <summary>
/// Sends the web requests of the static ScoreRequester API. It registers itself in GlobalVars
/// under "websiteRequester"; each request is a GET with the query built by Utils from the escaped
/// values, run as a WWW in a coroutine, and the reply's text is handed to the callback.
/// </summary>
public class WebsiteRequester : MonoBehaviour
{
	public delegate void OnResponse(string data);
	
	void Awake()
	{
		GlobalVars.SetVariable("websiteRequester", this);
	}
	
	public void SendRequest(string url, Hashtable query, OnResponse del)
	{
		// Each value escaped, as a server decodes a query ('+' reads as a space there).
		Hashtable escaped = new Hashtable();
		foreach (DictionaryEntry entry in query)
		{
			escaped[entry.Key] = WWW.EscapeURL(entry.Value.ToString());
		}
		StartCoroutine(DoRequest(url + "?" + Utils.HashtableToGetRequestString(escaped), del));
	}
	
	private IEnumerator DoRequest(string url, OnResponse del)
	{
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error != null)
		{
			Debug.LogError("Request failed: " + url + "\n" + www.error);
		}
		else
		{
			del(www.text);
		}
	}
}
