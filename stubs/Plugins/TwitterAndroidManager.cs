// Stand-in for the social plug-in's Android Twitter events (Prime31.TwitterAndroidManager). The
// events are raised only by the host-side completion calls on TwitterAndroid (CompleteLogin,
// FailLogin, CompleteRequest, FailRequest) and by an update sent with nobody signed in.
using System;

namespace Prime31
{
	public static class TwitterAndroidManager
	{
		public static event Action<string> loginDidSucceedEvent;
		public static event Action<string> loginDidFailEvent;
		public static event Action<object> requestSucceededEvent;
		public static event Action<string> requestFailedEvent;

		internal static void RaiseLoginDidSucceed( string username )
		{
			if ( loginDidSucceedEvent != null )
			{
				loginDidSucceedEvent( username );
			}
		}

		internal static void RaiseLoginDidFail( string error )
		{
			if ( loginDidFailEvent != null )
			{
				loginDidFailEvent( error );
			}
		}

		internal static void RaiseRequestSucceeded( object result )
		{
			if ( requestSucceededEvent != null )
			{
				requestSucceededEvent( result );
			}
		}

		internal static void RaiseRequestFailed( string error )
		{
			if ( requestFailedEvent != null )
			{
				requestFailedEvent( error );
			}
		}

		// Removes every handler (TwitterAndroid.Clear).
		internal static void Clear()
		{
			loginDidSucceedEvent = null;
			loginDidFailEvent = null;
			requestSucceededEvent = null;
			requestFailedEvent = null;
		}
	}
}
