// The game's own verb override, written from its callers (GameManager.HasValidVerbOverrideBase/DoVerbOverrideBase,
// InteractiveObjects, InventoryInteraction). A component on an interactive object: it is valid while its condition
// on a game variable holds, and its action shows its line through TextDisplay; it counts as running (in
// PlayerController.VerbOverridesActiveCount) until that line is dismissed.
using UnityEngine;

public class VerbOverrideBase : MonoBehaviour
{
	// the verb this override answers (used by InteractiveObjects)
	public eVerbState m_Verb = eVerbState.Look;

	// condition: m_Check applied to m_Variable (NotApplicable: always valid)
	public eGameVariable m_Variable;
	public eCheckVariableStatus m_Check = eCheckVariableStatus.NotApplicable;
	public int m_IntValue = 0;
	public string m_StringValue = string.Empty;

	// the line shown by the action, and its optional voice
	public string m_Text = string.Empty;
	public AudioClip m_Voice;

	private int m_LineID = 0;

	public bool IsValid()
	{
		if( m_Check == eCheckVariableStatus.NotApplicable )
		{
			return true;
		}

		GameVariables gv = GameVariables.GetInstance();

		switch( m_Check )
		{
		case eCheckVariableStatus.BoolIsTrue:
			return gv.GetBool( m_Variable );
		case eCheckVariableStatus.BoolIsFalse:
			return !gv.GetBool( m_Variable );
		case eCheckVariableStatus.IntegerGreaterThan:
			return gv.GetInt( m_Variable ) > m_IntValue;
		case eCheckVariableStatus.IntegerLessThan:
			return gv.GetInt( m_Variable ) < m_IntValue;
		case eCheckVariableStatus.IntegerEquals:
			return gv.GetInt( m_Variable ) == m_IntValue;
		case eCheckVariableStatus.IntegerNotEquals:
			return gv.GetInt( m_Variable ) != m_IntValue;
		case eCheckVariableStatus.StringIs:
			return gv.GetString( m_Variable ) == m_StringValue;
		case eCheckVariableStatus.StringIsNot:
			return gv.GetString( m_Variable ) != m_StringValue;
		}

		return false;
	}

	public bool StartVerbActions()
	{
		TextDisplay textDisplay = TextDisplay.GetInstance();

		if( !IsValid() || null == textDisplay )
		{
			return false;
		}

		m_LineID = textDisplay.ShowText( m_Text, m_Voice );

		if( null != PlayerController.GetInstance() )
		{
			PlayerController.GetInstance().AddActiveVerbOverride( this );
		}

		return true;
	}

	public bool IsRunning()
	{
		TextDisplay textDisplay = TextDisplay.GetInstance();

		return m_LineID != 0 && null != textDisplay && textDisplay.IsShowingLine( m_LineID );
	}
}
