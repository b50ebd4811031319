// Stand-in for the Unity 4 engine: PlayerPrefs (a file), Resources (files beside the program), TextAsset and WWW (real HTTP).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	// Kept in PlayerPrefs.json under Application.persistentDataPath; every change is written at once.
	public static class PlayerPrefs
	{
		private static Dictionary<string, string[]> s_Values;

		private static string FilePath { get { return Path.Combine( Application.persistentDataPath, "PlayerPrefs.json" ); } }

		private static Dictionary<string, string[]> Values
		{
			get
			{
				if ( s_Values == null )
				{
					s_Values = File.Exists( FilePath )
						? JsonSerializer.Deserialize<Dictionary<string, string[]>>( File.ReadAllText( FilePath ) )
						: new Dictionary<string, string[]>();
				}
				return s_Values;
			}
		}

		internal static void Forget()
		{
			s_Values = null;
		}

		private static string Get( string key, string kind )
		{
			string[] entry;
			return Values.TryGetValue( key, out entry ) && entry[0] == kind ? entry[1] : null;
		}

		private static void Set( string key, string kind, string value )
		{
			Values[key] = new string[] { kind, value };
			Save();
		}

		public static int GetInt( string key, int defaultValue = 0 )
		{
			string value = Get( key, "int" );
			return value != null ? int.Parse( value, CultureInfo.InvariantCulture ) : defaultValue;
		}

		public static void SetInt( string key, int value )
		{
			Set( key, "int", value.ToString( CultureInfo.InvariantCulture ) );
		}

		public static float GetFloat( string key, float defaultValue = 0f )
		{
			string value = Get( key, "float" );
			return value != null ? float.Parse( value, CultureInfo.InvariantCulture ) : defaultValue;
		}

		public static void SetFloat( string key, float value )
		{
			Set( key, "float", value.ToString( "R", CultureInfo.InvariantCulture ) );
		}

		public static string GetString( string key, string defaultValue = "" )
		{
			string value = Get( key, "string" );
			return value != null ? value : defaultValue;
		}

		public static void SetString( string key, string value )
		{
			Set( key, "string", value );
		}

		public static bool HasKey( string key )
		{
			return Values.ContainsKey( key );
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory( Application.persistentDataPath );
			File.WriteAllText( FilePath, JsonSerializer.Serialize( Values, new JsonSerializerOptions { WriteIndented = true } ) );
		}
	}

	// Files in the folder Resources/ beside the built program; a path names a file without its extension.
	public static class Resources
	{
		public static Object Load( string path )
		{
			return Load( path, typeof( Object ) );
		}

		public static Object Load( string path, Type systemTypeInstance )
		{
			string file = FindFile( path );
			if ( file == null )
			{
				return null;
			}
			string assetName = Path.GetFileName( path );
			// Load(path) asks for Object, which TextAsset satisfies, so every file comes back here
			// as a TextAsset, whatever it holds; Unity returns the asset as its own type.
			if ( systemTypeInstance.IsAssignableFrom( typeof( TextAsset ) ) )
			{
				TextAsset asset = new TextAsset();
				asset.name = assetName;
				asset.m_Bytes = File.ReadAllBytes( file );
				return asset;
			}
			if ( systemTypeInstance == typeof( GameObject ) )
			{
				// An asset, not a scene object: not found, not updated, not unloaded; its copies are live.
				GameObject go = new GameObject( assetName );
				Engine.s_Objects.Remove( go );
				go.m_WasActive = false;
				return go;
			}
			if ( !typeof( Object ).IsAssignableFrom( systemTypeInstance ) || typeof( Component ).IsAssignableFrom( systemTypeInstance ) || systemTypeInstance.IsAbstract )
			{
				return null;
			}
			// Any other asset type comes back as a blank instance that carries only the name,
			// whereas Unity fills it from the asset file.
			Object blank = (Object)Activator.CreateInstance( systemTypeInstance, true );
			blank.name = assetName;
			return blank;
		}

		// Folder and file names match without regard to case, as asset paths do in the engine.
		private static string FindFile( string path )
		{
			string current = Path.Combine( AppContext.BaseDirectory, "Resources" );
			string[] parts = path.Replace( '\\', '/' ).Split( new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries );
			for ( int i = 0; i < parts.Length; i++ )
			{
				if ( !Directory.Exists( current ) )
				{
					return null;
				}
				string next = null;
				bool last = i == parts.Length - 1;
				foreach ( string entry in last ? Directory.GetFiles( current ) : Directory.GetDirectories( current ) )
				{
					string entryName = last ? Path.GetFileNameWithoutExtension( entry ) : Path.GetFileName( entry );
					if ( string.Equals( entryName, parts[i], StringComparison.OrdinalIgnoreCase ) )
					{
						next = entry;
						break;
					}
				}
				if ( next == null )
				{
					return null;
				}
				current = next;
			}
			return parts.Length > 0 ? current : null;
		}
	}

	public class TextAsset : Object
	{
		internal byte[] m_Bytes = new byte[0];

		public string text { get { return new UTF8Encoding( false ).GetString( m_Bytes ).TrimStart( '\uFEFF' ); } }

		public byte[] bytes { get { return m_Bytes; } }
	}

	// A GET request on a background task. UNITY_WWW_HOST, when set, replaces scheme://host[:port] of the URL.
	public sealed class WWW
	{
		private static readonly HttpClient s_Client = new HttpClient();

		private volatile bool m_IsDone;
		private string m_Text = "";
		private string m_Error;
		private readonly string m_Url;

		public WWW( string url )
		{
			m_Url = url;
			string target = MapUrl( url );
			Task.Run( () => Fetch( target ) );
		}

		public string url { get { return m_Url; } }

		public bool isDone { get { return m_IsDone; } }

		public string text { get { return m_IsDone ? m_Text : ""; } }

		public string error { get { return m_IsDone ? m_Error : null; } }

		// Form encoding, as a query is read: a space becomes '+', '+' '/' '=' and the like %XX.
		public static string EscapeURL( string s )
		{
			return System.Net.WebUtility.UrlEncode( s );
		}

		private async Task Fetch( string target )
		{
			try
			{
				using ( HttpResponseMessage response = await s_Client.GetAsync( target ) )
				{
					m_Text = await response.Content.ReadAsStringAsync();
					if ( !response.IsSuccessStatusCode )
					{
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch ( Exception e )
			{
				m_Error = e.Message;
			}
			finally
			{
				m_IsDone = true;
			}
		}

		private static string MapUrl( string url )
		{
			string host = Environment.GetEnvironmentVariable( "UNITY_WWW_HOST" );
			int scheme = url == null ? -1 : url.IndexOf( "://", StringComparison.Ordinal );
			if ( string.IsNullOrEmpty( host ) || scheme < 0 )
			{
				return url;
			}
			int rest = url.IndexOfAny( new char[] { '/', '?', '#' }, scheme + 3 );
			return host.TrimEnd( '/' ) + ( rest < 0 ? "" : url.Substring( rest ) );
		}
	}
}
