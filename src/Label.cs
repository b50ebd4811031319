using UnityEngine;

/// <summary>
/// A text GUI object.
/// </summary>
[ ExecuteInEditMode ]
public class Label : GUIObject
{
	public string m_text = string.Empty;

	public string Text
	{
		get { return m_text; }
		set { m_text = value; }
	}
}
