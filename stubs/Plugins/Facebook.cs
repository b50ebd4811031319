// Stand-in for the social plug-in's Facebook Graph client (Prime31.Facebook, singleton `instance`).
//
// graphRequest and postMessage reach nobody: they record the call and queue its completion
// handler. The host or a test completes the oldest pending request:
//   bool Facebook.instance.CompleteRequest( object result )  handler( null, result ), e.g. a
//                                                            Hashtable with "id", "first_name",
//                                                            "last_name" for graphRequest( "me" )
//   bool Facebook.instance.FailRequest( string error )       handler( error, null )
// Each returns false and does nothing when no request is pending.
// Read-only records: PendingRequestCount, LastGraphPath, LastPostedMessage.
using System;
using System.Collections.Generic;
using P31RestKit;

namespace Prime31
{
	public class Facebook
	{
		public static readonly Facebook instance = new Facebook();

		private Queue<Action<string, object>> pending = new Queue<Action<string, object>>();

		public int PendingRequestCount { get { return pending.Count; } }
		public string LastGraphPath { get; private set; }
		public string LastPostedMessage { get; private set; }

		public void graphRequest( string graphPath, HTTPVerb httpMethod, Action<string, object> completionHandler )
		{
			LastGraphPath = graphPath;
			pending.Enqueue( completionHandler );
		}

		public void postMessage( string message, Action<string, object> completionHandler )
		{
			LastPostedMessage = message;
			pending.Enqueue( completionHandler );
		}

		public bool CompleteRequest( object result )
		{
			if ( pending.Count == 0 )
			{
				return false;
			}
			pending.Dequeue()( null, result );
			return true;
		}

		public bool FailRequest( string error )
		{
			if ( pending.Count == 0 )
			{
				return false;
			}
			pending.Dequeue()( error, null );
			return true;
		}

		// Forgets pending requests and records (FacebookAndroid.Clear).
		internal void Clear()
		{
			pending.Clear();
			LastGraphPath = null;
			LastPostedMessage = null;
		}
	}
}
