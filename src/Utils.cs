/*
 * Static helpers with no shared state: toggling renderers, colliders and MonoBehaviours on a
 * GameObject alone or with its children, linear array searches, texture loading with an optional
 * caller-owned cache, point-in-rect tests, string padding and parsing, and converting between
 * Hashtables and key=value&key=value query strings.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * Misc Utility Functions
 */
public class Utils
{

 // ================================================================================
	// Methods
	// ================================================================================ 
	public static void SetVisible(GameObject obj, bool isEnabled, bool isRecursive)
	{
		// GetComponentsInChildren also returns obj's own renderers, so the recursive path covers
		// obj and its descendants.
		if(isRecursive)
		{
			Renderer [] renderers = obj.GetComponentsInChildren<Renderer>();
			for(int i=0; i<renderers.Length; ++i)
			{
				renderers[i].enabled = isEnabled;
			}
		}
		else
		{
			// Only the one Renderer on obj itself is touched; nothing happens if it has none.
			if(obj.renderer)
				obj.renderer.enabled = isEnabled;
		}
	}

	public static void SetColliders(GameObject obj, bool isEnabled, bool isRecursive)			
	{
		if(isRecursive)
		{
			Collider [] colliders = obj.GetComponentsInChildren<Collider>();
			for(int i=0; i<colliders.Length; ++i)
			{
				colliders[i].enabled = isEnabled;
			}
		}
		else
		{
			if(obj.collider)
				obj.collider.enabled = isEnabled;
		}

	}

	public static void SetMonoBehaviours(GameObject obj, bool isEnabled, bool isRecursive)			
	{
		if(isRecursive)
		{
			MonoBehaviour [] components = obj.GetComponentsInChildren<MonoBehaviour>();
			for(int i=0; i<components.Length; ++i)
			{
				components[i].enabled = isEnabled;
			}
		}
		else
		{
			MonoBehaviour [] components = obj.GetComponents<MonoBehaviour>();
			for(int i=0; i<components.Length; ++i)
			{
				components[i].enabled = isEnabled;
			}
		}
		
	}

	/// <summary>
	/// Returns the first index where == matches obj, or -1 when absent; this overload uses
	/// UnityEngine.Object's equality operator.
	/// </summary>
	public static int FindIndexInArray(Object[] array, Object obj) 
	{
		int index = -1;
		for(int i=0;i<array.Length;i++)
		{
			if(array[i] == obj)
			{
				index = i;
				break;
			}
		}	
		
		return index;
	}
	
	/// <summary>
	/// Calls Equals on each element, so every element must be non-null; returns the first match or
	/// -1.
	/// </summary>
	public static int FindIndexInArray(object[] array, object obj) 
	{
		int index = -1;
		for(int i=0;i<array.Length;i++)
		{
			if(array[i].Equals(obj))
			{
				index = i;
				break;
			}
		}	
		
		return index;
	}
	
	
	public static Texture PreloadTexture(string name, Dictionary<string, Texture> loadedTextures) 
	{
		Texture texture = null;
	
		// Null or empty names skip both the cache and the load and return null.
		if (name != null && name.Length > 0)
		{
			loadedTextures.TryGetValue(name, out texture);
			
			if( texture == null )
			{
				texture = (Texture)Asset.Load(name, typeof(Texture));
				if (texture == null)
				{
					Debug.LogError("Texture not found: " + name);
				}
				else
				{
					Debug.Log("Preloaded texture: " + name);
				}
	 		}
	 	}
	 	
	 	return texture;
	}
	
	public static Texture PreloadTexture(string name) 
	{
		Texture texture = null;
		
		if (name != null && name.Length > 0)
		{
			texture = (Texture)Asset.Load(name, typeof(Texture));
			if (texture == null)
			{
				// Unlike the cached overload, a failed load returns null without logging an error.
				return texture;
			}
			Debug.Log("Preloaded texture: " + name);
			
		}
	 	
	 	return texture;
	}


	public static bool CheckInRect(float x, float y, Rect rect) 
	{
		// Comparisons are strict, so a point on an edge counts as outside: x equal to rect.xMin
		// returns false.
		if( x > rect.xMin &&  x < rect.xMax &&
		    y > rect.yMin &&  y < rect.yMax )
        {
            return true;
        }
        
        return false;
	}
	
	public static string AddStringPadding (string str, int padding, char padChar) 
	{
		// Prepends padChar until the length reaches padding, e.g. ("7", 3, '0') gives "007";
		// longer strings are unchanged.
		while( str.Length < padding ) 
		{
			str = padChar + str;
		}
		
		return str;
	}

	public static int StringToInt(string str) 
	{
		// Quick Hack - but it works
		int value = -1;

        // -1 signals failure, so a parsed "-1" cannot be told apart from bad input.
        if ( int.TryParse(str, out value) ) 
        {
			// Value is valid, do not substitute.
			return value;
        }
           
        // Value is invalid, use default.
        return -1;
	}

	public static int LevelNameToIndex(string name)
	{
		// Reads only the fourth character: "lvl5x" gives 5; a non-digit gives 0 from TryParse, and
		// names under four characters throw.
		string levelNumber = name.Substring(3, 1);
		
		int index = -1;
		int.TryParse(levelNumber, out index);
			
		return index;
	}

	public static string HashtableToGetRequestString(Hashtable fields)
	{
		string output = string.Empty;
	
		foreach( DictionaryEntry entry in fields )
		{
			// Keys and values are written unescaped, and pair order follows Hashtable enumeration,
			// which is unspecified.
			output += entry.Key.ToString() + "=" + entry.Value.ToString() + "&";
		}
		// Remoge trailing ampersand:
		if(output.Length > 0)
			output = output.Substring(0, output.Length - 1);
		
		return output;
	}

	public static Hashtable GetRequestStringToHashtable(string url)
	{
		Hashtable retHash = new Hashtable();

		// GET URL will be after the question mark.
		int index = url.IndexOf("?");
		if(index != -1)
		{
			// Ensure the '?' isn't at the end of our string..
			if(index == url.Length - 1)
			{
				// There is nothing after the "?", so return the empty hash.
				return retHash;
			}
			url = url.Substring( index + 1, Mathf.Max(0, url.Length - (index + 1)) );
		}

		// Now go through all the variables..
		string[] pairs = url.Split('&');
		for(int i=0; i<pairs.Length; ++i)
		{
			int equalLocation = pairs[i].IndexOf('=');
			if(equalLocation != -1 && equalLocation < pairs[i].Length)
			{
				// Splits at the first '=', so a value may itself contain '='.
				retHash[pairs[i].Substring(0, equalLocation)] = pairs[i].Substring( equalLocation + 1, Mathf.Max(0, pairs[i].Length - (equalLocation+1)));
			}
		}

		return retHash;
	}
}
