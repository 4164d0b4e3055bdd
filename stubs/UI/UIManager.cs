// Part of the stand-in for the UI kit: UIManager, the component that keeps the UI cameras, and the host's way to
// touch controls (Press, Type) and to find a button by the method it invokes (FindControl).
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	private List<Camera> m_Cameras = new List<Camera>();

	public int GetCameraID( Camera cam )
	{
		return m_Cameras.IndexOf( cam );
	}

	public void AddCamera( Camera cam, int mask, float depth, int index )
	{
		m_Cameras.Insert( Mathf.Clamp( index, 0, m_Cameras.Count ), cam );
	}

	public void RemoveCamera( Camera cam )
	{
		m_Cameras.Remove( cam );
	}

	// Presses the control on the object as a touch would. False when the touch is ignored.
	public static bool Press( GameObject control )
	{
		AutoSpriteControlBase ctrl = control.GetComponent<AutoSpriteControlBase>();
		if ( ctrl == null || !TakesInput( ctrl ) )
		{
			return false;
		}
		ctrl.OnPress();
		return true;
	}

	// Focuses the text field, then types each character through its validation delegate.
	public static bool Type( GameObject textField, string text )
	{
		UITextField field = textField.GetComponent<UITextField>();
		if ( field == null || !TakesInput( field ) )
		{
			return false;
		}
		field.OnPress();
		foreach ( char c in text )
		{
			field.TypeCharacter( c );
		}
		return true;
	}

	// The live control that invokes method on a script sitting on the object named scriptObjectName.
	public static GameObject FindControl( string scriptObjectName, string method )
	{
		GameObject found = null;
		foreach ( AutoSpriteControlBase ctrl in FindObjectsOfType<AutoSpriteControlBase>( true ) )
		{
			if ( ctrl.methodToInvoke == method && ctrl.scriptWithMethodToInvoke != null
				&& ctrl.scriptWithMethodToInvoke.gameObject.name == scriptObjectName )
			{
				if ( ctrl.gameObject.activeInHierarchy )
				{
					return ctrl.gameObject;
				}
				if ( found == null )
				{
					found = ctrl.gameObject;
				}
			}
		}
		return found;
	}

	private static bool TakesInput( AutoSpriteControlBase ctrl )
	{
		if ( !ctrl.gameObject.activeInHierarchy || !ctrl.controlIsEnabled || ctrl.IsHidden() )
		{
			return false;
		}
		for ( Transform t = ctrl.transform; t != null; t = t.parent )
		{
			UIBistateInteractivePanel panel = t.GetComponent<UIBistateInteractivePanel>();
			if ( panel != null && !panel.IsShowing )
			{
				return false;
			}
		}
		float z = ctrl.transform.position.z;
		foreach ( GameObject blocker in GameObject.FindGameObjectsWithTag( "BlockInput" ) )
		{
			if ( blocker.transform.position.z < z )
			{
				return false;
			}
		}
		return true;
	}
}
