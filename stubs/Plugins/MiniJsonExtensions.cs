// Stand-in for the social plug-in's JSON helpers (MiniJsonExtensions, global namespace), as
// ScoreRequester uses them. JSON objects become Hashtable, arrays ArrayList, numbers double,
// true/false bool, strings string and null null; text that is not JSON gives null.
using System.Collections;
using System.Text.Json;

public static class MiniJsonExtensions
{
	/// <summary>
	/// The JSON array in json as an ArrayList; null when json is not an array.
	/// </summary>
	public static ArrayList arrayListFromJson( this string json )
	{
		return Parse( json ) as ArrayList;
	}

	/// <summary>
	/// The JSON object in json as a Hashtable; null when json is not an object.
	/// </summary>
	public static Hashtable hashtableFromJson( this string json )
	{
		return Parse( json ) as Hashtable;
	}

	private static object Parse( string json )
	{
		if ( json == null )
		{
			return null;
		}
		try
		{
			using ( JsonDocument document = JsonDocument.Parse( json ) )
			{
				return ToValue( document.RootElement );
			}
		}
		catch ( JsonException )
		{
			return null;
		}
	}

	private static object ToValue( JsonElement element )
	{
		switch ( element.ValueKind )
		{
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach ( JsonProperty property in element.EnumerateObject() )
			{
				table[ property.Name ] = ToValue( property.Value );
			}
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach ( JsonElement item in element.EnumerateArray() )
			{
				list.Add( ToValue( item ) );
			}
			return list;
		case JsonValueKind.String:
			return element.GetString();
		case JsonValueKind.Number:
			return element.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}
}
