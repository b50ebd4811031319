using UnityEngine;

/// <summary>
/// The game's start: sits on the first scene's object, beside SceneLoader, and keeps that object
/// across scene loads. It sets GlobalVars to their defaults and then loads the persistent ones saved
/// in PlayerPrefs.
/// </summary>
public class AppConfigManager : MonoBehaviour
{
	private void Awake()
	{
		GlobalVars.Reset() ;
		Load() ;
		DontDestroyOnLoad( gameObject ) ;
	}

	/// <summary>
	/// Reads each saved persistent value back as the type its default has in GlobalVars.
	/// </summary>
	private static void Load()
	{
		string[] names = GlobalVars.PersistentNames ;
		for ( int i = 0 ; i < names.Length ; i++ )
		{
			string name = names[i] ;
			System.Type type = GlobalVars.GetVariableType( name ) ;
			if ( type == null || !PlayerPrefs.HasKey( name ) )
			{
				continue ;
			}

			if ( type == typeof( int ) )
			{
				GlobalVars.SetVariable( name, PlayerPrefs.GetInt( name ) ) ;
			}
			else if ( type == typeof( float ) )
			{
				GlobalVars.SetVariable( name, PlayerPrefs.GetFloat( name ) ) ;
			}
			else if ( type == typeof( bool ) )
			{
				GlobalVars.SetVariable( name, PlayerPrefs.GetInt( name ) != 0 ) ;
			}
			else if ( type == typeof( string ) )
			{
				GlobalVars.SetVariable( name, PlayerPrefs.GetString( name ) ) ;
			}
			else if ( type.IsEnum )
			{
				GlobalVars.SetVariable( name, System.Enum.ToObject( type, PlayerPrefs.GetInt( name ) ) ) ;
			}
		}
	}

	/// <summary>
	/// Writes every persistent GlobalVars value to PlayerPrefs: bools as 0/1 and enums (the locale)
	/// as their number.
	/// </summary>
	public static void Save()
	{
		string[] names = GlobalVars.PersistentNames ;
		for ( int i = 0 ; i < names.Length ; i++ )
		{
			string name = names[i] ;
			object value = GlobalVars.GetVariable( name ) ;

			if ( value is int )
			{
				PlayerPrefs.SetInt( name, ( int )value ) ;
			}
			else if ( value is float )
			{
				PlayerPrefs.SetFloat( name, ( float )value ) ;
			}
			else if ( value is bool )
			{
				PlayerPrefs.SetInt( name, ( bool )value ? 1 : 0 ) ;
			}
			else if ( value is string )
			{
				PlayerPrefs.SetString( name, ( string )value ) ;
			}
			else if ( value is System.Enum )
			{
				PlayerPrefs.SetInt( name, System.Convert.ToInt32( value ) ) ;
			}
		}
		PlayerPrefs.Save() ;
	}
}
