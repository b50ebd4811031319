/*
 * Connects the game to Twitter on Android through the Prime31 TwitterAndroid plugin. The posting
 * methods check for a session first; without one they open the login dialog and call themselves
 * again once it succeeds. They then build the text from a localization template and post it as a
 * status update. Each score post hooks GrantTwitterAchievement to the next successful request,
 * which grants the award and unhooks itself.
 */
using System;
using Prime31;


public class AndroidTwitterPlatform : TwitterPlatform
{
	#region Methods
	public AndroidTwitterPlatform()
	
	{
		
	}

	public override void Init()
	{
		base.Init();
		// Called once by TwitterController right after construction, with the key pair from
		// TwitterPlatform.
		TwitterAndroid.init(CONSUMER_KEY, CONSUMER_SECRET);
	}

	public override bool IsLoggedIn()
	{
		return TwitterAndroid.isLoggedIn();
	}

	public override void Login()
	{
		// Login with nothing queued; a success does nothing more.
		Login(delegate() {});
	}

	/// <summary>
	/// The handlers act once, for this login: a success runs succeedAction (a post waiting for it).
	/// </summary>
	private void Login(Action succeedAction)
	{
		Action<string> succeeded = null;
		Action<string> failed = null;
		// Whichever event fires first removes both handlers, so a later login does not rerun this
		// succeedAction; the username the event reports is ignored.
		succeeded = delegate(string username) {
			TwitterAndroidManager.loginDidSucceedEvent -= succeeded;
			TwitterAndroidManager.loginDidFailEvent -= failed;
			succeedAction();
		};
		
		// A failure only logs, and the post waiting in succeedAction is dropped.
		failed = delegate(string error) {
			TwitterAndroidManager.loginDidSucceedEvent -= succeeded;
			TwitterAndroidManager.loginDidFailEvent -= failed;
			UnityEngine.Debug.LogError(error);
		};
		TwitterAndroidManager.loginDidSucceedEvent += succeeded;
		TwitterAndroidManager.loginDidFailEvent += failed;
		
		TwitterAndroid.showLoginDialog();
	}

	public override void Login(string username, string password)
	{
		// Android Twitter Login comes from the OS
		Login();
	}
	
	public override void Logout()
	{
		TwitterAndroid.logout();
	}
	
	public override void PostAchievement(string iconUrl, string message)
	{
		if (!IsLoggedIn()) {
			// Sent once the login succeeds.
			Login(delegate() { PostAchievement(iconUrl, message); });
			return;
		}
		
		string posted = Localization.GetText(POST_ACHIEVEMENT);
		posted = posted.Replace("${ACHIEVEMENT}", message);
		posted = Localization.TranslateText(posted);
		
		TwitterAndroid.postUpdate(posted);
	}
	
	public override void PostLevelScore(string levelName)
	{
		// An empty name is refused because it forms the "<level>HighScore" and "<LEVEL>_NAME" keys
		// below.
		if (levelName == null || levelName.Length == 0)
		{
			UnityEngine.Debug.LogError("Level name cannot be null.");
			return;
		}
		
		if (!IsLoggedIn())
		{
			Login(delegate() { PostLevelScore(levelName); });
			return;
		}
		
		string posted = Localization.GetText(POST_HIGH_SCORE);
		posted = posted.Replace("${SCORE}", GlobalVars.GetVariable(levelName + "HighScore").ToString());
		string level = Localization.GetText(levelName.ToUpper() + "_NAME");
		posted = posted.Replace("${LEVEL}", level);
		posted = Localization.TranslateText(posted);
		
		// Hooked just before the update so the next successful request grants the award;
		// GrantTwitterAchievement unhooks itself after one call.
		TwitterAndroidManager.requestSucceededEvent += GrantTwitterAchievement;
		TwitterAndroid.postUpdate(posted);
	}
	
	public override void PostLevelResults()
	{
		if (!IsLoggedIn())
		{
			Login(delegate() { PostLevelResults(); });
			return;
		}
		
		// Both branches hook the award the same way.
		if ((bool)GlobalVars.GetVariable("newHighScore"))
		{
			// A new high score posts the high-score template with the level's stored best;
			// otherwise the results template is used with the run's "score".
			string posted = Localization.GetText(POST_HIGH_SCORE);
			posted = posted.Replace("${SCORE}", GlobalVars.GetVariable((string)GlobalVars.GetVariable("currentLevel") + "HighScore").ToString());
			string level = Localization.GetText(((string)GlobalVars.GetVariable("currentLevel")).ToUpper() + "_NAME");
			posted = posted.Replace("${LEVEL}", level);
			posted = Localization.TranslateText(posted);
			
			TwitterAndroidManager.requestSucceededEvent += GrantTwitterAchievement;
			TwitterAndroid.postUpdate(posted);
		}
		else
		{
			string posted = Localization.GetText(POST_LVL_RESULTS);
			posted = posted.Replace("${SCORE}", GlobalVars.GetVariable("score").ToString());
			string level = Localization.GetText(((string)GlobalVars.GetVariable("currentLevel")).ToUpper() + "_NAME");
			posted = posted.Replace("${LEVEL}", level);
			posted = Localization.TranslateText(posted);
			
			TwitterAndroidManager.requestSucceededEvent += GrantTwitterAchievement;
			TwitterAndroid.postUpdate(posted);
		}
	}
	
	/// <summary>
	/// Removes itself first, so one hooked post grants AWARD_5 once; the request data is ignored.
	/// </summary>
	private void GrantTwitterAchievement(object data)
	{
		TwitterAndroidManager.requestSucceededEvent -= GrantTwitterAchievement;
		AchievementManager.GrantAchievement(AchievementTypes.AWARD_5);
	}

	public override void PostLink()
	{
	}

	public override void PostLink(string message)
	{
	}
	#endregion
}
