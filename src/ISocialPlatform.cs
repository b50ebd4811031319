/*
 * Contract for a social network backend: after Init, callers log in or out and post scores, links
 * or achievements, learning the outcomes through the events.
 */
using UnityEngine;
using System;

public interface ISocialPlatform
{
	void Init();
	bool IsLoggedIn();

	// ---Login/Logout API---
	event Action OnLogin;
	event Action<string> OnLoginError;
	void Login();
	void Login(string username, string password);

	event Action OnLogout;
	void Logout();

	// ---Posting API---
	event Action OnPostSent;
	event Action<string> OnPostError;
	void PostLevelScore(string levelName);
	void PostLink();
	void PostLink(string message);
	void PostAchievement(string iconUrl, string message);
}
