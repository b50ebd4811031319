// Stand-in for the social plug-in's Android Facebook interface (Prime31.FacebookAndroid).
//
// A sign-in service with nobody signed in: isSessionValid() is false until a login completes.
// loginWithRequestedPermissions and showPostMessageDialogWithOptions only record that the login or
// the dialog is pending (with their last arguments); the host or a test completes them, and the
// completion raises FacebookManager's events with the values it gives:
//   bool FacebookAndroid.CompleteLogin()               the pending login succeeds: the session is
//                                                      valid, then loginSucceededEvent
//   bool FacebookAndroid.FailLogin( string error )     the pending login fails: loginFailedEvent( error )
//   bool FacebookAndroid.CompleteDialog( string url )  the pending post dialog closes with url:
//                                                      dialogCompletedWithUrlEvent( url )
//   void FacebookAndroid.Clear()                       signs out, forgets pending calls and records,
//                                                      removes every FacebookManager handler and
//                                                      every pending Facebook.instance request
// A completion returns false and does nothing when no such call is pending.
// Read-only records: IsLoginPending, LastRequestedPermissions, IsDialogPending, LastDialogLink,
// LastDialogLinkName, LastDialogImage, LastDialogCaption.
// logout() needs no answer: it ends the session at once and raises loggedOutEvent.
// Graph requests and posts are completed on Facebook.instance (see Facebook.cs).
namespace Prime31
{
	public static class FacebookAndroid
	{
		private static bool sessionValid;

		public static bool IsLoginPending { get; private set; }
		public static string[] LastRequestedPermissions { get; private set; }
		public static bool IsDialogPending { get; private set; }
		public static string LastDialogLink { get; private set; }
		public static string LastDialogLinkName { get; private set; }
		public static string LastDialogImage { get; private set; }
		public static string LastDialogCaption { get; private set; }

		public static void init( string appId )
		{
		}

		public static bool isSessionValid()
		{
			return sessionValid;
		}

		public static void loginWithRequestedPermissions( string[] permissions )
		{
			IsLoginPending = true;
			LastRequestedPermissions = permissions;
		}

		public static void logout()
		{
			sessionValid = false;
			FacebookManager.RaiseLoggedOut();
		}

		public static void showPostMessageDialogWithOptions( string link, string linkName, string linkToImage, string caption )
		{
			IsDialogPending = true;
			LastDialogLink = link;
			LastDialogLinkName = linkName;
			LastDialogImage = linkToImage;
			LastDialogCaption = caption;
		}

		public static bool CompleteLogin()
		{
			if ( !IsLoginPending )
			{
				return false;
			}
			IsLoginPending = false;
			sessionValid = true;
			FacebookManager.RaiseLoginSucceeded();
			return true;
		}

		public static bool FailLogin( string error )
		{
			if ( !IsLoginPending )
			{
				return false;
			}
			IsLoginPending = false;
			FacebookManager.RaiseLoginFailed( error );
			return true;
		}

		public static bool CompleteDialog( string url )
		{
			if ( !IsDialogPending )
			{
				return false;
			}
			IsDialogPending = false;
			FacebookManager.RaiseDialogCompletedWithUrl( url );
			return true;
		}

		public static void Clear()
		{
			sessionValid = false;
			IsLoginPending = false;
			LastRequestedPermissions = null;
			IsDialogPending = false;
			LastDialogLink = null;
			LastDialogLinkName = null;
			LastDialogImage = null;
			LastDialogCaption = null;
			FacebookManager.Clear();
			Facebook.instance.Clear();
		}
	}
}
