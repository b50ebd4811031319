// Stand-in for the social plug-in's Android Facebook events (Prime31.FacebookManager, the old API
// with loginSucceededEvent and loginFailedEvent(string)). The events are raised only by the
// host-side completion calls on FacebookAndroid (CompleteLogin, FailLogin, CompleteDialog) and by
// FacebookAndroid.logout().
using System;

namespace Prime31
{
	public static class FacebookManager
	{
		public static event Action loginSucceededEvent;
		public static event Action<string> loginFailedEvent;
		public static event Action loggedOutEvent;
		public static event Action<string> dialogCompletedWithUrlEvent;

		internal static void RaiseLoginSucceeded()
		{
			if ( loginSucceededEvent != null )
			{
				loginSucceededEvent();
			}
		}

		internal static void RaiseLoginFailed( string error )
		{
			if ( loginFailedEvent != null )
			{
				loginFailedEvent( error );
			}
		}

		internal static void RaiseLoggedOut()
		{
			if ( loggedOutEvent != null )
			{
				loggedOutEvent();
			}
		}

		internal static void RaiseDialogCompletedWithUrl( string url )
		{
			if ( dialogCompletedWithUrlEvent != null )
			{
				dialogCompletedWithUrlEvent( url );
			}
		}

		// Removes every handler (FacebookAndroid.Clear).
		internal static void Clear()
		{
			loginSucceededEvent = null;
			loginFailedEvent = null;
			loggedOutEvent = null;
			dialogCompletedWithUrlEvent = null;
		}
	}
}
