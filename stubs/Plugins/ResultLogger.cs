// Stand-in for the social plug-in's result logger (Prime31.ResultLogger): writes a request's
// result to the log.
using UnityEngine;

namespace Prime31
{
	public static class ResultLogger
	{
		public static void logObject( object result )
		{
			Debug.Log( result );
		}
	}
}
