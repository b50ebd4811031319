using System.Collections.Generic;

/// <summary>
/// Text tables by locale: key=value lines in the Resources text file named after the locale,
/// read once. A key missing from the GlobalVars "currentLocale" table is looked up in the
/// "defaultLocale" one.
/// </summary>
public class Localization
{
	private static Dictionary<Locale, PropertiesFile> tables = new Dictionary<Locale, PropertiesFile>();

	/// <summary>
	/// The text for key, or null when neither table has it.
	/// </summary>
	public static string GetText( string key )
	{
		string text = GetTable( (Locale)GlobalVars.GetVariable( "currentLocale" ) ).GetProperty( key );
		if ( text == null )
		{
			text = GetTable( (Locale)GlobalVars.GetVariable( "defaultLocale" ) ).GetProperty( key );
		}
		return text;
	}

	/// <summary>
	/// The table's text when text is a key; otherwise text as it is.
	/// </summary>
	public static string TranslateText( string text )
	{
		string translated = GetText( text );
		return translated != null ? translated : text;
	}

	private static PropertiesFile GetTable( Locale locale )
	{
		PropertiesFile table;
		if ( !tables.TryGetValue( locale, out table ) )
		{
			table = new PropertiesFile( locale.ToString() );
			tables[locale] = table;
		}
		return table;
	}
}
