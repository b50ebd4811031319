// Stand-in for the social plug-in's Android Twitter events (Prime31.TwitterAndroidManager). The
// events are raised only by the host-side completion calls on TwitterAndroid (CompleteLogin,
// FailLogin, CompleteRequest).
using System;

namespace Prime31
{
	public static class TwitterAndroidManager
	{
		public static event Action<string> loginDidSucceedEvent;
		public static event Action<string> loginDidFailEvent;
		public static event Action<object> requestSucceededEvent;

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

		// Removes every handler (TwitterAndroid.Clear).
		internal static void Clear()
		{
			loginDidSucceedEvent = null;
			loginDidFailEvent = null;
			requestSucceededEvent = null;
		}
	}
}
