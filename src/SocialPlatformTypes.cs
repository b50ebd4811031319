/*
 * Identifies the supported social platforms: Facebook and Twitter.
 */
using UnityEngine;

public enum SocialPlatformTypes
{
	FACEBOOK,
	TWITTER
}
