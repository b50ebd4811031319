/*
 * Connects the game to Facebook on Android through the Prime31 FacebookAndroid, Facebook and
 * FacebookManager APIs, and copies the login state and first name into GlobalVars. The score posts
 * form a retry chain. Without a session they log in and call themselves again on success. Without
 * a known user id they fetch it and call themselves again, so the text is built only once both are
 * in place. They then open the native post dialog, and when it returns a post id, the level's high
 * score goes to ScoreRequester under the fetched user id. That is why the id and the level to post
 * are kept in fields.
 */
using System;
using System.Collections;
using Prime31;
using P31RestKit;
using UnityEngine;

public class AndroidFacebookPlatform : FacebookPlatform
{
	/// <summary>
	/// Empty until GetUserInfo succeeds, and empty again after logout; the score posts test for
	/// empty to decide whether to fetch the user first.
	/// </summary>
	private string userId = string.Empty;
	private string firstName = string.Empty;
	private string lastName = string.Empty;
	/// <summary>
	/// Level whose high score OnPostToScoreoid submits; it is set before the login and user-info
	/// round trips so it survives them.
	/// </summary>
	private string levelNameToPost = string.Empty;

	public AndroidFacebookPlatform()
	{
		// Brings the shared "fbLoggedIn" flag in line with the current session; only the
		// logged-out case clears "fbName".
		if (IsLoggedIn())
		{
			GlobalVars.SetVariable("fbLoggedIn", true);
		}
		else
		{
			GlobalVars.SetVariable("fbLoggedIn", false);
			GlobalVars.SetVariable("fbName", string.Empty);
		}
	}
	
	/// <summary>
	/// Callback for postMessage in PostAchievement; it only logs, and the caller learns nothing of
	/// the outcome.
	/// </summary>
	private void completionHandler(string error, object result)
	{
		// error will be non-null if there was an error posting
		if (error != null)
		{	
			Debug.LogError(error);
		}
		else
		{
			ResultLogger.logObject(result);
		}
	}
	
	#region Methods
	
	public override void Init()
	{
		base.Init();
		// FacebookController calls Init once, right after constructing this class, which hands the
		// app id to the plugin.
		FacebookAndroid.init(APP_ID);
	}

	public override bool IsLoggedIn()
	{
		return FacebookAndroid.isSessionValid();
	}

	public override void Login()
	{
		// Login with no follow-up: a success only sets the login flag, and a failure is logged.
		Login(delegate() {}, delegate(string e) { Debug.LogError(e); } );
	}
	
	public override void Login(System.Action succeedAction, System.Action<string> failAction)
	{
		// The handlers act once, for this login.
		Action succeeded = null;
		Action<string> failed = null;
		// Both handlers are declared as null first so each lambda can refer to the other and
		// unsubscribe both; otherwise handlers from earlier logins would stay attached and rerun
		// their follow-ups on later logins.
		succeeded = delegate() {
			FacebookManager.loginSucceededEvent -= succeeded;
			FacebookManager.loginFailedEvent -= failed;
			// Only a success sets "fbLoggedIn"; a failure leaves it as it was.
			GlobalVars.SetVariable("fbLoggedIn", true);			
			succeedAction();
		};
		failed = delegate(string e) {
			FacebookManager.loginSucceededEvent -= succeeded;
			FacebookManager.loginFailedEvent -= failed;
			failAction(e);
		};
		FacebookManager.loginSucceededEvent += succeeded;
		FacebookManager.loginFailedEvent += failed;
		string[] permissions = new string[] { "publish_actions", "user_games_activity" };
	    FacebookAndroid.loginWithRequestedPermissions( permissions );
	}

	public override void Login(string username, string password)
	{
		// Android Facebook Login comes from the OS. Can't send any login/password combination
		Login();
	}

	public override void Logout()
	{
	    // Removing before adding keeps a single OnFacebookLogout subscription however often Logout
	    // is called; removing a handler that is not attached does nothing.
	    FacebookManager.loggedOutEvent -= OnFacebookLogout;
	    FacebookManager.loggedOutEvent += OnFacebookLogout;
		FacebookAndroid.logout();
	}
	
	public override void GetUserInfo(System.Action<Hashtable> completionAction)
	{
		// On error the completion action is not called, so a post waiting on user info stops here,
		// with the error logged.
		Facebook.instance.graphRequest("me", HTTPVerb.GET, delegate(string error, object result)
		{
			if (error != null)
			{
				Debug.LogError("Getting the Facebook user failed: " + error);
				return;
			}
			Hashtable tbl = result as Hashtable;
			userId = tbl["id"].ToString();
			firstName = tbl["first_name"].ToString();
			lastName = tbl["last_name"].ToString();
			// Only the first name goes to GlobalVars; both names stay in this class for
			// ScoreRequester's player creation.
			GlobalVars.SetVariable("fbName", tbl["first_name"].ToString());
			Debug.Log("User Info Recieved!");
			completionAction(tbl);
		});
	}
	
	public override void PostAchievement(string iconUrl, string message)
	{
		// Without a session the post waits: login runs and, on success, this method is called
		// again with the same arguments; on failure the post is dropped and the error logged.
		if (!IsLoggedIn())
		{
			Login(
				delegate() { PostAchievement(iconUrl, message); },
				delegate(string e) { Debug.LogError(e); }
			);
			return;
		}
		// Define the messages to be posted
		string posted = Localization.GetText(POST_ACHIEVEMENT);
		posted = posted.Replace("${ACHIEVEMENT}", message);
		// The placeholder is replaced in the looked-up template, then the finished text goes
		// through TranslateText.
		posted = Localization.TranslateText(posted);
		
		// Post an update to the facebook wall
		Facebook.instance.postMessage(posted, completionHandler);
	}
	
	public override void PostLevelScore(string levelName)
	{
		// An empty name is refused because the name builds both the GlobalVars key and the
		// localization key below.
		if (levelName == null || levelName.Length == 0)
		{
			Debug.LogError("Level name cannot be null.");
			return;
		}
		
		// Stored before the round trips below; each retry sets it again to the same value.
		levelNameToPost = levelName;
		
		if (!IsLoggedIn())
		{
			Debug.Log("Logging in...");
			Login(
				delegate() { PostLevelScore(levelName); },
				delegate(string e) { Debug.LogError(e); }
			);
			return;
		}
		
		Debug.Log("Already logged in...");
		
		// Second stage of the chain: with a session but no user id, the id is fetched and the post
		// restarted; if the fetch fails the post stops, as noted in GetUserInfo.
		if (userId == string.Empty)
		{
			Debug.Log("Getting User Info...");
			GetUserInfo(
				delegate(Hashtable s) { PostLevelScore(levelName); }
			);
			return;
		}
		
		Debug.Log("Already have user info.");
		Debug.Log("User id..." + userId);
		
		string gameTitle = Localization.GetText("GAME_TITLE");
		string posted = Localization.GetText(POST_HIGH_SCORE);
		// For level "lvl1" the score comes from "lvl1HighScore" and the level text from the key
		// "LVL1_NAME".
		posted = posted.Replace("${SCORE}", GlobalVars.GetVariable(levelName + "HighScore").ToString());
		string level = Localization.GetText(levelName.ToUpper() + "_NAME");
		posted = posted.Replace("${LEVEL}", level);
		posted = Localization.TranslateText(posted);
		
		// Add a callback from the post dialog
        FacebookManager.dialogCompletedWithUrlEvent += OnPostToScoreoid;
		
		// The dialog gets the page link, the game title, the icon and the filled text; its
		// completion URL reaches OnPostToScoreoid.
		FacebookAndroid.showPostMessageDialogWithOptions(
			"http://fanpage.example/game", 
			gameTitle, 
			"http://media.example/fb/icon.png", 
			posted
		);
	}
	
	public override void PostLevelResults()
	{
		// The level comes from "currentLevel" rather than a parameter, and is cast, so that
		// variable must hold a string.
		levelNameToPost = (string)GlobalVars.GetVariable("currentLevel");
		
		if (!IsLoggedIn())
		{
			Debug.Log("Logging in...");
			Login(
				delegate() { PostLevelResults(); },
				delegate(string e) { Debug.LogError(e); }
			);
			return;
		}
		
		Debug.Log("Already logged in...");
		
		if (userId == string.Empty)
		{
			Debug.Log("Getting User Info...");
			GetUserInfo(
				delegate(Hashtable s) { PostLevelResults(); }
			);
			return;
		}
		
		Debug.Log("Already have user info.");
		Debug.Log("User id..." + userId);
		
		string gameTitle = Localization.GetText("GAME_TITLE");
		// A new high score posts the high-score text and hooks the score submission; otherwise the
		// plain results text is used with the run's "score".
		if ((bool)GlobalVars.GetVariable("newHighScore"))
		{
			string posted = Localization.GetText(POST_HIGH_SCORE);
			posted = posted.Replace("${SCORE}", GlobalVars.GetVariable((string)GlobalVars.GetVariable("currentLevel") + "HighScore").ToString());
			string level = Localization.GetText(((string)GlobalVars.GetVariable("currentLevel")).ToUpper() + "_NAME");
			posted = posted.Replace("${LEVEL}", level);
			posted = Localization.TranslateText(posted);
			
			// Add a callback from the post dialog
	        FacebookManager.dialogCompletedWithUrlEvent += OnPostToScoreoid;
			
			FacebookAndroid.showPostMessageDialogWithOptions(
				"http://fanpage.example/game", 
				gameTitle, 
				"http://media.example/fb/icon.png", 
				posted
			);
		}
		else
		{
			string posted = Localization.GetText(POST_LVL_RESULTS);
			posted = posted.Replace("${SCORE}", GlobalVars.GetVariable("score").ToString());
			string level = Localization.GetText(((string)GlobalVars.GetVariable("currentLevel")).ToUpper() + "_NAME");
			posted = posted.Replace("${LEVEL}", level);
			posted = Localization.TranslateText(posted);
			
			// The per-level flag "<level>ScorePosted" works like this: the first results post for
			// a level hooks the submission and sets the flag, and later ones only show the dialog.
			// For "lvl2" the first post sets "lvl2ScorePosted" to true. The cast needs the flag to
			// exist as a bool beforehand.
			if (!(bool)GlobalVars.GetVariable((string)GlobalVars.GetVariable("currentLevel") + "ScorePosted"))
			{
				GlobalVars.SetVariable((string)GlobalVars.GetVariable("currentLevel") + "ScorePosted", true);
				
				// Add a callback from the post dialog
		        FacebookManager.dialogCompletedWithUrlEvent += OnPostToScoreoid;
			}
			
			FacebookAndroid.showPostMessageDialogWithOptions(
				"http://fanpage.example/game", 
				gameTitle, 
				"http://media.example/fb/icon.png", 
				posted
			);
		}
	}
	
	/// <summary>
	/// Runs when a post dialog finishes, with the dialog's result URL, and unsubscribes itself
	/// after each call.
	/// </summary>
	private void OnPostToScoreoid(string url)
	{
		Debug.Log("dialogurl: " + url);
		
		// Remove this delegate
		FacebookManager.dialogCompletedWithUrlEvent -= OnPostToScoreoid;
		
		// The URL's query string becomes a table; only a URL that carries "post_id" leads to the
		// award and the score submission, and any other result ends here.
		Hashtable urlParams = Utils.GetRequestStringToHashtable(url);
		
		if (urlParams.ContainsKey("post_id"))
		{
		  	AchievementManager.GrantAchievement(AchievementTypes.AWARD_4);
			Debug.Log("Posting Scores for User...");
			// The value submitted is the stored "<level>HighScore", with the level name turned
			// into the index the score service uses.
			int levelIndex = Utils.LevelNameToIndex(levelNameToPost);
			ScoreRequester.PostUserScore(userId, levelIndex, (int)GlobalVars.GetVariable(levelNameToPost + "HighScore"));
		}
	}

	public override void PostLink()
	{
	}

	public override void PostLink(string message)
	{
	}
	
	#endregion

    #region Events
    
    // Native Connection
    private void OnFacebookLogin()
    {
		Debug.Log("OnLogin!");
		GlobalVars.SetVariable("fbLoggedIn", true);
    }

    private void OnFacebookLoginError(string error)
    {
    }
	
	/// <summary>
	/// Subscribed in Logout; forgets the user (so the next post fetches the one signed in) and
	/// clears the cached name along with the login flag.
	/// </summary>
	private void OnFacebookLogout()
	{
		Debug.Log("OnLogout!");
		userId = string.Empty;
		firstName = string.Empty;
		lastName = string.Empty;
		GlobalVars.SetVariable("fbName", string.Empty);
		GlobalVars.SetVariable("fbLoggedIn", false);
	}
	#endregion
	
	/// <summary>
	/// Empty until GetUserInfo succeeds and after logout; ScoreRequester reads both names through
	/// FacebookPlatform.Instance when it creates a player.
	/// </summary>
	public override string GetFirstName()
	{
		return firstName;
	}

	public override string GetLastName()
	{
		return lastName;
	}
}
