/*
 * Unity component that sets up Facebook on Android: it creates AndroidFacebookPlatform,
 * instantiates the PlatformManager prefab, keeps itself across scene loads and calls Init; on
 * other platforms it removes itself.
 */
using UnityEngine;

public class FacebookController : GameScript
{
	public GameObject PlatformManager;

	private FacebookPlatform platform;
	
	void Start()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (PlatformManager == null)
			{
				Debug.LogError("An PlatformManager must be specified in order to use Facebook on iOS.");
				return;
			}
			platform = new AndroidFacebookPlatform();
			Instantiate(PlatformManager);
		}
		
		if (platform != null)
		{
			DontDestroyOnLoad(this);
			platform.Init();
		} else {
			DestroyObject(this);
		}
	}
}
