using System;
using System.Text;
using UnityEngine;


///////////////////////////////////////////////////////////
/// <summary>
/// Utility functions for GameObjects
/// </summary>
public class GameObjectUtil
{
    //////////////////////////////////////////////////////////
    /// <summary>
    /// returns a fully-qualified string of the path of the Game Object in the hierarchy.
    /// </summary>
    /// <param name="obj">the input GameObject</param>
    /// <returns>returns a fully-qualified string of the path of the Game Object in the hierarchy.</returns>
    public static string GetFullyQualifiedName(GameObject obj)
    {
        // A null object gives null, so a null result cannot be told apart from a missing object.
        if (obj == null)
        {
            return null;
        }
        StringBuilder name = new StringBuilder();
        if (obj.transform.parent != null)
        {
            name.Append(GameObjectUtil.GetFullyQualifiedName(obj.transform.parent.gameObject));
        }
        // Each level adds a leading slash, so a root object named Root with a child named Child
        // gives "/Root/Child".
        name.Append("/");
        name.Append(obj.name);
        return name.ToString();
    }
}
