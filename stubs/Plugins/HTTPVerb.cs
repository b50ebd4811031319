// Stand-in for the social plug-in's REST kit request verbs (P31RestKit.HTTPVerb).
namespace P31RestKit
{
	public enum HTTPVerb
	{
		GET
	}
}
