/*
 * Submits a player's level score to the Scoreoid web service, but only when it beats the best
 * score the service already holds. PostUserScore stores the submission in the static scoreData and
 * asks for the player's scores. OnGetUserHighScore then posts, creates the player first, or stops,
 * and OnCreatePlayer restarts the submission once the player exists. The static isWaiting flag
 * keeps one submission in flight. Each request goes through SendRequest, which encrypts the fields
 * and sends them with the WebsiteRequester registered in GlobalVars.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(WebsiteRequester))]
public class ScoreRequester : MonoBehaviour
{
	// Scoreoid variables
	private const string GET_SCORE_URL = "https://www.scoreoid.com/api/getPlayerScores";
	private const string CREATE_SCORE_URL = "https://www.scoreoid.com/api/createScore";
	private const string CREATE_PLAYER_URL = "https://www.scoreoid.com/api/createPlayer";
	
	private const string API_KEY = "YOUR_SCOREOID_API_KEY";
	private const string GAME_ID = "YOUR_SCOREOID_GAME_ID";
	private const string CIPHER_KEY = "YOUR_KEY";
	
	public const bool USE_ENCRYPTION = true;
	
	static bool isWaiting = false; // lock to block any form of duplicate network connection attempts
	private static WebsiteRequester requester;
	/// <summary>
	/// Fields of the submission in progress, shared by the lookup, the post and the player
	/// creation; replaced only when a new submission starts.
	/// </summary>
	private static Hashtable scoreData;

	enum REQUEST_MODE
	{
		GET,
		POST
	}
	
	static REQUEST_MODE mode;
	
	void Start()
	{
		IPCountry.GetCountry();
	}
	
	/// <summary>
	/// All fields are joined into one query string and encrypted with CIPHER_KEY into the single
	/// "s" parameter, with game_id sent beside it unencrypted; the handlers decrypt the replies
	/// with the same key.
	/// </summary>
	private static void SendRequest(string url, Hashtable fields, WebsiteRequester.OnResponse del)
	{
		Hashtable query = new Hashtable();
		query["s"] = Crypto.Encrypt(Utils.HashtableToGetRequestString(fields), CIPHER_KEY, false);
		query["game_id"] = GAME_ID;
		requester.SendRequest(url, query, del);
	}
	
	/// <summary>
	/// Looks the requester up in GlobalVars "websiteRequester" on first use and caches it; Unity's
	/// object test also treats a destroyed requester as missing, which triggers a fresh lookup.
	/// </summary>
	private static bool CheckRequester()
	{
		if (!requester)
		{
			requester = ((WebsiteRequester)GlobalVars.GetVariable("websiteRequester"));
			
			if (!requester) 
			{
				Debug.Log("Error finding Website Requester instance.\n");
				return false;
			}
		}
		return true;
	}
	
	public static void PostUserScore(string userID, int level, int score)
	{
		// Only one submission runs at a time. The flag is cleared by OnPostComplete, by a remote
		// score that is not lower, by an unknown lookup error, and by OnCreatePlayer.
		if (isWaiting == false)
		{
			isWaiting = true;
			scoreData = new Hashtable();
			scoreData["api_key"] = API_KEY;
			scoreData["response"] = "json";
			scoreData["score"] = score;
			// The service username is the user id plus "-" and the country, so one user gets a
			// separate entry per country; GetUserScores builds it the same way.
			scoreData["username"] = userID + "-" + IPCountry.Country;
			// The level index travels as the service's difficulty field.
			scoreData["difficulty"] = level;
			
			GetUserHighScore(userID, level);
		}
		else
		{
			Debug.LogWarning("Getting or Posting user score already, wait til response is retrieved to post/get a new score.\n");
		}
	}
	
	private static void DoPostUserScore()
	{
		if (!CheckRequester())
		{
			return;
		}
		SendRequest(CREATE_SCORE_URL, scoreData, new WebsiteRequester.OnResponse(OnPostComplete));
	}
	
	public static void GetUserHighScore(string userID, int level)
	{
		GetUserScores(userID, level, new WebsiteRequester.OnResponse(OnGetUserHighScore));
	}
	
	public static void GetUserScores(string userID, int level)
	{
		GetUserScores(userID, level, new WebsiteRequester.OnResponse(OnGetUserScores));
	}
	
	public static void GetUserScores(string userID, int level, WebsiteRequester.OnResponse eventHandler)
	{
		if (!CheckRequester())
		{
			return;
		}
		Hashtable fields = new Hashtable();
		fields["api_key"] = API_KEY;
		fields["game_id"] = GAME_ID;
		fields["response"] = "json";
		fields["username"] = userID + "-" + IPCountry.Country;
		fields["difficulty"] = level;
		SendRequest(GET_SCORE_URL, fields, eventHandler);
	}
	
	public static void CreatePlayer(string username, string firstName, string lastName, WebsiteRequester.OnResponse eventHandler)
	{
		if (!CheckRequester())
		{
			return;
		}
		Hashtable fields = new Hashtable();
		fields["api_key"] = API_KEY;
		fields["game_id"] = GAME_ID;
		fields["response"] = "json";
		fields["username"] = username;
		fields["first_name"] = firstName;
		fields["last_name"] = lastName;
		SendRequest(CREATE_PLAYER_URL, fields, eventHandler);
	}

	private static void OnGetUserHighScore(string dat)
	{
		dat = Crypto.Decrypt(dat, CIPHER_KEY, false);
		Debug.Log("highscoredata: " + dat);
		ArrayList entries = MiniJsonExtensions.arrayListFromJson(dat);
		
		if (entries != null)
		{
			// Finds the highest remote score, starting from -1 so any real score replaces it. For
			// remote scores 120 and 90 the best is 120: a new 150 is posted, while a new 120 or
			// 100 is not.
			int bestIndex = -1;
			int highScore = -1;
			for (int i = 0; i < entries.Count; i++)
			{
				// Each entry holds a "Score" table whose "score" is read as text and converted to
				// a number.
				Hashtable h = (Hashtable)((Hashtable)entries[i])["Score"];
				int score = Utils.StringToInt(h["score"].ToString());
				if (score > highScore)
				{
					highScore = score;
					bestIndex = i;
				}
			}
			
			if (bestIndex != -1)
			{
				if (highScore < (int)scoreData["score"])
				{
					DoPostUserScore();
				}
				else
				{
					Debug.Log("High Score on Scoreoid is higher.\n");
					isWaiting = false;
				}
			}
		}
		else
		{
			// A reply that is not an array is read as an error object, and its "error" text picks
			// the next step.
			Hashtable h = MiniJsonExtensions.hashtableFromJson(dat);
			switch(h["error"].ToString())
			{
			case "Player username is invalid":
				Debug.Log("Creating player...\n");
				// Creates the player under the same country-suffixed username, with the names
				// Facebook reported.
				CreatePlayer((string)scoreData["username"], FacebookPlatform.Instance.GetFirstName(), FacebookPlatform.Instance.GetLastName(), new WebsiteRequester.OnResponse(OnCreatePlayer));
				break;
			case "Sorry there is no data for your current query":
				// No scores exist yet, so the new score is posted as it is.
				DoPostUserScore();
				break;
			default:
				Debug.LogError("Unknown error: " + h["error"]);
				isWaiting = false;
				break;
			}
		}
	}
	
	private static void OnCreatePlayer(string resp)
	{
		// Cleared first so the PostUserScore call below is not refused as a duplicate.
		isWaiting = false;
		// A player the service did not create ends the submission; a restart would only ask again.
		Hashtable h = MiniJsonExtensions.hashtableFromJson(Crypto.Decrypt(resp, CIPHER_KEY, false));
		if (h["error"] != null)
		{
			Debug.LogError("Creating player failed: " + h["error"]);
			return;
		}
		string username = (string)scoreData["username"];
		// Taking off the last three characters undoes the "-" and country suffix when the country
		// text is two characters long, so PostUserScore rebuilds the same username.
		PostUserScore(username.Substring(0, username.Length - 3), (int)scoreData["difficulty"], (int)scoreData["score"]);
	}
	
	private static void OnGetUserScores(string data)
	{
	}
	
	private static void OnPostComplete(string response)
	{
		// The reply is only logged; reaching this handler ends the submission, whatever the
		// service answered.
		response = Crypto.Decrypt(response, CIPHER_KEY, false);
		Debug.Log(response);
		Debug.Log("Post Complete.\n");
		isWaiting = false;
	}
}
