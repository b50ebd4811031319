/*
 * Reads a key=value text asset from Resources into a dictionary on construction, then answers
 * lookups by key, giving null for a missing key.
 */
using UnityEngine;

using System.Collections.Generic;

public class PropertiesFile
{
	private Dictionary< string, string > map = new Dictionary< string, string >();

	public PropertiesFile( string filename )
	{
		LoadFile( filename ) ;
	}

	public Dictionary< string, string > Properties
	{
		get
		{
			return map ;
		}
	}

	private void LoadFile( string filename )
	{
		TextAsset asset = Resources.Load( filename, typeof( TextAsset ) ) as TextAsset ;
		System.IO.StreamReader reader = new System.IO.StreamReader( new System.IO.MemoryStream( asset.bytes ) ) ;

		while ( reader.EndOfStream == false )
		{
			string line = reader.ReadLine() ;

			string delimiter = "=" ;
			// Splits at the first '=' only: "a=b=c" gives key "a" and value "b=c"; nothing is
			// trimmed, so "a = b" gives key "a " and value " b".
			string[] splitLine = line.Split( delimiter.ToCharArray(), 2 ) ;

			// A line with no '=' yields one part and is skipped.
			if ( splitLine.Length == 2 )
			{
				// A key that appears twice makes Dictionary.Add throw.
				map.Add( splitLine[0], splitLine[1] ) ;
			}
		}
		reader.Close() ;
	}

	public string GetProperty( string key )
	{
		if ( false == map.ContainsKey( key ) )
		{
			return null ;
		}

		return map[key] ;
	}

	/// <summary>
	/// Only found values are added, so the list can be shorter than keys and its positions need not
	/// line up with them.
	/// </summary>
	public List< string > GetProperties( string[] keys )
	{
		List< string > retProps = new List< string >() ;
		foreach ( string key in keys )
		{
			string value = GetProperty( key ) ;
			if ( value != null )
			{
				retProps.Add( value ) ;
			}
		}
		return retProps ;
	}
}
