/*
 * Loads the asset's text as XML, then has the subclass parse it. A load failure is logged, and
 * parsing still runs.
 */
using System;
using UnityEngine;
using System.Xml;

public abstract class TextureAtlasXML : TextureAtlas
{
    protected XmlDocument xml = new XmlDocument();
	
	public TextureAtlasXML (TextAsset asset)
	{
		try{
	        xml.LoadXml(asset.text);                
		}catch (Exception e){
			Debug.LogError("asset is not a valid XML file!");
			Debug.LogError(e.Message);
		}
		
        ParseAsset(asset);
	}
}
