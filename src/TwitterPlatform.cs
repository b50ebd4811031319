/*
 * Abstract base for the game's Twitter support. It holds the localization keys for the status
 * texts and records the first instance created as the static Instance. Unlike FacebookPlatform it
 * declares no login with callbacks and no user lookup, so login follow-ups stay inside the
 * subclass.
 */
using System;

/// <summary>
/// Twitter platform.
/// </summary>
public abstract class TwitterPlatform : ISocialPlatform
{
	protected const string CONSUMER_KEY = "YOUR_TWITTER_CONSUMER_KEY";
	protected const string CONSUMER_SECRET = "YOUR_TWITTER_CONSUMER_SECRET";
	
	/// <summary>
	/// Keys passed to Localization.GetText; AndroidTwitterPlatform fills ${ACHIEVEMENT}, ${SCORE}
	/// and ${LEVEL} in the returned text.
	/// </summary>
	protected const string POST_ACHIEVEMENT = "TW_POST_ACHIEVEMENT";
	protected const string POST_HIGH_SCORE = "TW_POST_HIGH_SCORE";
	protected const string POST_LVL_RESULTS = "TW_POST_LVL_RESULTS";
	
	#region Events
    public event Action OnLogin;
    public event Action<string> OnLoginError;
    public event Action OnLogout;
    public event Action OnPostSent;
    public event Action<string> OnPostError;
	#endregion

	#region Properties
	public static TwitterPlatform Instance { get; private set; }
	#endregion

	/// <summary>
	/// Initializes a new instance of the <see cref="TwitterPlatform"/> class.
	/// </summary>
	public TwitterPlatform()
	{
		// Only the first instance is kept in Instance; a second one logs an error and Instance
		// stays unchanged.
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
	public abstract void Login(string username, string password);
	public abstract void Logout();
	
	// User Messaging
	public abstract void PostAchievement(string iconUrl, string message);
	public abstract void PostLevelScore(string levelName);
	public abstract void PostLevelResults();
	public abstract void PostLink();
	public abstract void PostLink(string message);
}
