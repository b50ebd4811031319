/*
 * Each Update builds the label's Text from a global variable looked up by name. The prefix, the
 * value and the suffix are each passed through Localization before they are joined, and then the
 * base Label updates.
 */
using UnityEngine;

[ AddComponentMenu( "GUI/GlobalVar Label" ) ]
[ ExecuteInEditMode ]
public class GlobalVarLabel : Label
{
	public string m_variableName = string.Empty;
	public string m_prefix 		 = string.Empty;	
	public string m_suffix 		 = string.Empty;	
	
	public string VariableName
	{
		get { return m_variableName; }
		set { m_variableName = value; }
	}
	
	public string Prefix
	{
		get { return m_prefix; }
		set { m_prefix = value; }
	}
	
	public string Suffix
	{
		get { return m_suffix; }
		set { m_suffix = value; }
	}
	
	protected override void Update ()
	{
		if ( Application.isEditor && !Application.isPlaying )
		{
			Prefix 		= m_prefix;
			Suffix 		= m_suffix;
			VariableName = m_variableName;
		}
		
		object variable = null;
		
		if ( VariableName != null && VariableName.Length > 0 )
		{
			if ( GlobalVars.Exists( VariableName ) )
			{
				variable = GlobalVars.GetVariable( VariableName );
			}
			else
			{
				variable = "undefined";
			}
		}
		
		// The value is still null when the name is empty or the stored value is null, so both
		// cases show "null"; an unknown name shows "undefined" instead.
		if ( variable == null )
		{
			variable = "null";
		}
		
		Text = Localization.TranslateText( Prefix ) + Localization.TranslateText( variable.ToString() ) + Localization.TranslateText( Suffix );
		
		base.Update ();
	}
}
