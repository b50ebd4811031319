using System.Collections;
using UnityEngine;

/// <summary>
/// Looks the player's country up by IP address. The lookup address comes from the environment
/// variable IPCOUNTRY_URL, and its reply is the two-letter country code as plain text. The request
/// goes through the WebsiteRequester in GlobalVars, so it runs in the frame loop.
/// </summary>
public class IPCountry
{
	// ScoreRequester strips "-" and two letters from the user id, so the code stays two letters
	// until the lookup answers.
	public static string Country = "XX";
	
	public static void GetCountry()
	{
		string url = System.Environment.GetEnvironmentVariable("IPCOUNTRY_URL");
		if (string.IsNullOrEmpty(url))
		{
			Debug.Log("IPCOUNTRY_URL is not set; country stays " + Country + ".\n");
			return;
		}
		((WebsiteRequester)GlobalVars.GetVariable("websiteRequester")).SendRequest(url, new Hashtable(), new WebsiteRequester.OnResponse(OnCountry));
	}
	
	private static void OnCountry(string data)
	{
		Country = data.Trim();
	}
}
