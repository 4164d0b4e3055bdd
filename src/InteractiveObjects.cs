// The game's own interactive scene object, written from its caller (InventoryMenu.AnyNPCGeneric). Its verb overrides
// (VerbOverrideBase components on the same object, each for one verb) decide what a verb does to it; with no override
// that starts, it shows its default line.
using UnityEngine;

public class InteractiveObjects : MonoBehaviour
{
	public string m_DefaultText = string.Empty;

	public bool HasValidOverride( eVerbState verbState )
	{
		foreach( VerbOverrideBase verbOverride in gameObject.GetComponents<VerbOverrideBase>() )
		{
			if( verbOverride.m_Verb == verbState && verbOverride.IsValid() )
			{
				return true;
			}
		}

		return false;
	}

	public void StartInteraction( eVerbState verbState )
	{
		// the first override for this verb that starts, as GameManager.DoVerbOverrideBase does for all verbs
		foreach( VerbOverrideBase verbOverride in gameObject.GetComponents<VerbOverrideBase>() )
		{
			if( verbOverride.m_Verb == verbState && verbOverride.StartVerbActions() )
			{
				return;
			}
		}

		if( null != TextDisplay.GetInstance() )
		{
			TextDisplay.GetInstance().ShowText( m_DefaultText, null );
		}
	}
}
