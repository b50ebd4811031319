/*
 * Abstract base for the game's Facebook support. It holds the localization keys for the post
 * texts, records the first instance created as the static Instance, and reads session values
 * stored in GlobalVars. Subclasses implement login, user lookup and posting, and ScoreRequester
 * reaches the user's names through Instance.
 */
using System;
using System.Collections;

/// <summary>
/// Facebook Platform.
/// </summary>
public abstract class FacebookPlatform : ISocialPlatform
{
	protected const string APP_ID = "YOUR_FACEBOOK_APP_ID";
	protected const string APP_SECRET = "YOUR_FACEBOOK_APP_SECRET";
	
	/// <summary>
	/// Keys passed to Localization.GetText; subclasses replace ${ACHIEVEMENT}, ${SCORE} and
	/// ${LEVEL} in the returned text.
	/// </summary>
	protected const string POST_ACHIEVEMENT = "FB_POST_ACHIEVEMENT";
	protected const string POST_HIGH_SCORE = "FB_POST_HIGH_SCORE";
	protected const string POST_LVL_RESULTS = "FB_POST_LVL_RESULTS";
	
	#region Events
    public event Action OnLogin;
    public event Action<string> OnLoginError;
    public event Action OnLogout;
    public event Action OnPostSent;
    public event Action<string> OnPostError;
	#endregion

	#region Properties
	public static FacebookPlatform Instance { get; private set; }

    protected static string AccessToken
    {
        get
        {
			// A missing or empty "fbAuthToken" both read as null, and the setter stores empty text
			// for null, so a cleared token and one never set look the same to callers.
			if (!GlobalVars.Exists("fbAuthToken"))
			{
				return null;
			}
            string token = (string)GlobalVars.GetVariable("fbAuthToken");
            if (token.Length == 0)
            {
                return null;
            }
            return token;
        }
        private set
        {
            if (value == null)
            {
                value = string.Empty;
            }
            GlobalVars.SetVariable("fbAuthToken", value);
        }
    }
	/// <summary>
	/// Same rule as AccessToken, for "fbLinkName": absent or empty gives null.
	/// </summary>
	protected static string LinkName
	{
	    get
	    {
			if (!GlobalVars.Exists("fbLinkName"))
			{
				return null;
			}
			string link = (string)GlobalVars.GetVariable("fbLinkName");
			if (link.Length == 0)
			{
				return null;
			}
			return link;
	    }
	}
	/// <summary>
	/// Same rule, for "fbLinkURL".
	/// </summary>
	protected static string LinkURL
	{
	    get
	    {
			if (!GlobalVars.Exists("fbLinkURL"))
			{
				return null;
			}
			string link = (string)GlobalVars.GetVariable("fbLinkURL");
			if (link.Length == 0)
			{
				return null;
			}
			return link;
	    }
	}
	#endregion

	/// <summary>
	/// Initializes a new instance of the <see cref="FacebookPlatform"/> class.
	/// </summary>
	public FacebookPlatform()
	{
		// Only the first instance becomes Instance; a later one logs an error and is still
		// constructed, while Instance keeps pointing at the first.
		if (Instance != null)
		{
			UnityEngine.Debug.LogError("Cannot create more than one instance of " + GetType().FullName);
			return;
		}
		
		Instance = this;
	}
	
	public virtual void Init()
	{
	}
	
	// Authentication
	public abstract bool IsLoggedIn();
	public abstract void Login();
	/// <summary>
	/// AndroidFacebookPlatform calls succeedEH or failEH once, when the login finishes.
	/// </summary>
	public abstract void Login(Action succeedEH, Action<string> failEH);
	/// <summary>
	/// AndroidFacebookPlatform passes the raw "me" table and skips the action on error.
	/// </summary>
	public abstract void GetUserInfo(Action<Hashtable> completionAction);
	public abstract void Login(string username, string password);
	public abstract void Logout();
	
	// User Messaging
	public abstract void PostAchievement(string iconUrl, string message);
	public abstract void PostLevelScore(string levelName);
	public abstract void PostLevelResults();
	public abstract void PostLink();
	public abstract void PostLink(string message);
	
	public abstract string GetFirstName();
	public abstract string GetLastName();
}
