// Stand-in for the social plug-in's Android Twitter interface (Prime31.TwitterAndroid).
//
// A sign-in service with nobody signed in: isLoggedIn() is false until a login completes.
// showLoginDialog and postUpdate only record that the login or the update is pending; the host
// or a test completes them, and the completion raises TwitterAndroidManager's events with the
// values it gives. An update sent with nobody signed in is refused at once, as the service
// refuses it: requestFailedEvent, and nothing is pending.
//   bool TwitterAndroid.CompleteLogin( string username )  the pending login succeeds: logged in,
//                                                        then loginDidSucceedEvent( username )
//   bool TwitterAndroid.FailLogin( string error )        the pending login fails: loginDidFailEvent( error )
//   bool TwitterAndroid.CompleteRequest( object result ) the oldest pending update is posted:
//                                                        requestSucceededEvent( result )
//   bool TwitterAndroid.FailRequest( string error )      the oldest pending update fails and is
//                                                        dropped: requestFailedEvent( error )
//   void TwitterAndroid.Clear()                          signs out, forgets pending calls and
//                                                        records, removes every TwitterAndroidManager handler
// A completion returns false and does nothing when no such call is pending.
// Read-only records: IsLoginPending, PendingRequestCount, LastPostedUpdate.
// logout() needs no answer: it ends the session at once.

namespace Prime31
{
	public static class TwitterAndroid
	{
		private static bool loggedIn;

		public static bool IsLoginPending { get; private set; }
		public static int PendingRequestCount { get; private set; }
		public static string LastPostedUpdate { get; private set; }

		public static void init( string consumerKey, string consumerSecret )
		{
		}

		public static bool isLoggedIn()
		{
			return loggedIn;
		}

		public static void showLoginDialog()
		{
			IsLoginPending = true;
		}

		public static void logout()
		{
			loggedIn = false;
		}

		public static void postUpdate( string update )
		{
			if ( !loggedIn )
			{
				TwitterAndroidManager.RaiseRequestFailed( "not signed in" );
				return;
			}
			LastPostedUpdate = update;
			PendingRequestCount++;
		}

		public static bool CompleteLogin( string username )
		{
			if ( !IsLoginPending )
			{
				return false;
			}
			IsLoginPending = false;
			loggedIn = true;
			TwitterAndroidManager.RaiseLoginDidSucceed( username );
			return true;
		}

		public static bool FailLogin( string error )
		{
			if ( !IsLoginPending )
			{
				return false;
			}
			IsLoginPending = false;
			TwitterAndroidManager.RaiseLoginDidFail( error );
			return true;
		}

		public static bool CompleteRequest( object result )
		{
			if ( PendingRequestCount == 0 )
			{
				return false;
			}
			PendingRequestCount--;
			TwitterAndroidManager.RaiseRequestSucceeded( result );
			return true;
		}

		public static bool FailRequest( string error )
		{
			if ( PendingRequestCount == 0 )
			{
				return false;
			}
			PendingRequestCount--;
			TwitterAndroidManager.RaiseRequestFailed( error );
			return true;
		}

		public static void Clear()
		{
			loggedIn = false;
			IsLoginPending = false;
			PendingRequestCount = 0;
			LastPostedUpdate = null;
			TwitterAndroidManager.Clear();
		}
	}
}
