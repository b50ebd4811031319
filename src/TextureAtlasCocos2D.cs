/*
 * Reads a Cocos2D plist atlas, already loaded as XML by the base constructor, into a list of
 * frames. ParseAsset pairs each key under the root "frames" dict with the frame dict at the same
 * index. The static helpers find a named key and parse the value node that follows it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class TextureAtlasCocos2D : TextureAtlasXML
{
    public TextureAtlasCocos2D(TextAsset asset) : base(asset)
    {
    }

    protected override void ParseAsset(TextAsset asset)
    {
        // Frames is reset before any check, so a non-plist document, or one whose first root key
        // is not "frames", leaves an empty list.
        Frames = new List<TextureAtlasFrame>();
        if (xml.DocumentElement != null && xml.DocumentElement.Name == "plist")
        {
            XmlNode rootKeyNode = xml.DocumentElement.SelectSingleNode("dict/key");

            if (rootKeyNode != null && rootKeyNode.InnerText == "frames")
            {
                // A plist dict alternates key and value elements, so the nth key names the nth
                // frame dict.
                XmlNodeList keyNodes = xml.DocumentElement.SelectNodes("dict/dict/key");
                var frameNodes = xml.DocumentElement.SelectNodes("dict/dict/dict");
                // Any malformed or missing value stops the loop and is logged, but frames added
                // before the failure stay in the list.
                try {
                    for (int n = 0; n < frameNodes.Count; n++)
                    {
                        XmlNode frameNode = frameNodes[n];
                        TextureAtlasFrame newFrame = new TextureAtlasFrame();

                        // The name drops the text after the last dot: "hero.png" becomes "hero",
                        // "a.b.png" becomes "a.b", and a key with no dot is kept whole.
                        int idx = keyNodes[n].InnerText.LastIndexOf(".");
                        if (idx < 0) {
                            idx = keyNodes[n].InnerText.Length;
                        }
                        newFrame.Name = keyNodes[n].InnerText.Substring(0, idx);

                        Rect frameRect = GetRect(frameNode, "frame");
                        // Position comes from the "frame" rect, while width and height come from
                        // "sourceColorRect".
                        newFrame.Position = new Vector2(frameRect.xMin, frameRect.yMin);
                        Rect sourceColorRect = GetRect(frameNode, "sourceColorRect");
                        newFrame.Height = sourceColorRect.height;
                        newFrame.Width = sourceColorRect.width;
                        Vector2 sourceSize = GetVector2(frameNode, "sourceSize");
                        newFrame.SourceWidth = sourceSize.x;
                        newFrame.SourceHeight = sourceSize.y;
                        // A missing key gives a zero rect, zero vector or false rather than an
                        // error.
                        newFrame.Rotated = GetBool(frameNode, "rotated");

                        Frames.Add(newFrame);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("Cocos2D Atlas Import error!");
                    Debug.LogError(e.Message);
                }
            }
        }
    }

    static bool GetBool(XmlNode subTexture, string name){
        XmlNode nameNode = subTexture.SelectSingleNode("key[.='" + name + "']");
        if(nameNode != null){
            XmlNode boolNode = nameNode.NextSibling;
            // Plist booleans are empty elements such as <true/>, so the element name carries the
            // value.
            return boolNode.Name.ToLower() == "true";
        }
        return false;
    }

    static Rect GetRect(XmlNode subTexture, string name){
        XmlNode nameNode = subTexture.SelectSingleNode("key[.='" + name + "']");
        if(nameNode != null){
            XmlNode rectNode = nameNode.NextSibling;
            return StringToRect(rectNode.InnerText);
        }
        return new Rect(0,0,0,0);
    }

    static Vector2 GetVector2(XmlNode subTexture, string name){
        XmlNode nameNode = subTexture.SelectSingleNode("key[.='" + name + "']");
        if(nameNode != null){
            XmlNode vectorNode = nameNode.NextSibling;
            return StringToVector2(vectorNode.InnerText);
        }
        return Vector2.zero;
    }

    static Rect StringToRect(string s){
        // For example, "{{2,3},{40,50}}" trims to "{2,3},{40,50}", splits into "{2,3" and
        // "40,50}", and regains its braces to give position (2,3) and size (40,50).
        string ss = s.Substring(1, s.Length-2); // cut off surrounding { }
        string[] ps = ss.Split(new string[]{"},{"}, StringSplitOptions.None);
        Vector2 pos = StringToVector2(ps[0] + "}");
        Vector2 size = StringToVector2("{" + ps[1]);
        return new Rect(pos.x, pos.y, size.x, size.y);
    }

    static Vector2 StringToVector2(string s){
        string ss = s.Substring(1, s.Length-2); // cut off surrounding { }
        string[] ps = ss.Split(',');
        // Convert.ToSingle parses with the current culture.
        return new Vector2(Convert.ToSingle(ps[0]), Convert.ToSingle(ps[1]));
    }
}
