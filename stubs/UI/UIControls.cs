// Part of the stand-in for the UI kit: the controls (buttons, toggles, radio and list buttons, 3D button, text field).
// A press (UIManager.Press) plays soundOnClick, invokes methodToInvoke on scriptWithMethodToInvoke by
// name (private methods too, no arguments) and then calls the value-changed delegates with the control.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IEZDragDrop
{
	object Data { get; set; }
}

public interface IUIObject : IEZDragDrop
{
}

public delegate void EZValueChangedDelegate( IUIObject obj );

public abstract class AutoSpriteControlBase : SpriteRoot, IUIObject
{
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public AudioSource soundOnOver;
	public AudioSource soundOnClick;

	private object m_Data;
	private List<EZValueChangedDelegate> m_ValueChangedDelegates = new List<EZValueChangedDelegate>();

	public object Data
	{
		get { return m_Data; }
		set { m_Data = value; }
	}

	public void AddValueChangedDelegate( EZValueChangedDelegate del )
	{
		m_ValueChangedDelegates.Add( del );
	}

	// What a touch on the control does; UIManager.Press calls it once input is allowed.
	public virtual void OnPress()
	{
		Fire();
	}

	protected void Fire()
	{
		if ( soundOnClick != null )
		{
			soundOnClick.Play();
		}
		if ( scriptWithMethodToInvoke != null && !string.IsNullOrEmpty( methodToInvoke ) )
		{
			EngineHost.SendOrLog( scriptWithMethodToInvoke, methodToInvoke, Debug.LogWarning );
		}
		foreach ( EZValueChangedDelegate del in m_ValueChangedDelegates.ToArray() )
		{
			try
			{
				del( this );
			}
			catch ( Exception e )
			{
				EngineHost.Report( e );
			}
		}
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum State
	{
		Normal,
		Highlight,
		Press
	}

	public enum CONTROL_STATE
	{
		NORMAL,
		DISABLED
	}

	private EZTransitionList[] m_Transitions;

	// One list per State, each with the transitions into that state from the two others.
	public EZTransitionList[] Transitions
	{
		get
		{
			if ( m_Transitions == null )
			{
				m_Transitions = new EZTransitionList[]
				{
					new EZTransitionList( "From Highlight", "From Press" ),
					new EZTransitionList( "From Normal", "From Press" ),
					new EZTransitionList( "From Normal", "From Highlight" )
				};
			}
			return m_Transitions;
		}
	}

	public CONTROL_STATE controlState
	{
		get { return controlIsEnabled ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED; }
	}

	// Normal -> Press, then back Press -> Normal, then the button's action.
	public override void OnPress()
	{
		Transitions[( int )State.Press].list[0].Run( transform );
		Transitions[( int )State.Normal].list[1].Run( transform );
		Fire();
	}
}

public class UIButton3D : AutoSpriteControlBase
{
}

public class UIListButton : UIButton
{
	// Width of the button sprite.
	public float width = 1.0f;
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public string[] stateNames = new string[] { "On", "Off" };
	public Color color = Color.white;
	public PackedSprite checkbox;

	private int m_StateNum;

	public int StateNum
	{
		get { return m_StateNum; }
	}

	public string StateName
	{
		get { return stateNames[m_StateNum]; }
	}

	public void SetToggleState( int s )
	{
		m_StateNum = Mathf.Clamp( s, 0, stateNames.Length - 1 );
	}

	public void SetToggleState( string stateName )
	{
		int index = Array.IndexOf( stateNames, stateName );
		if ( index >= 0 )
		{
			m_StateNum = index;
		}
	}

	// A press steps to the next state first.
	public override void OnPress()
	{
		m_StateNum = ( m_StateNum + 1 ) % stateNames.Length;
		Fire();
	}
}

public class UIRadioBtn : AutoSpriteControlBase
{
	private bool m_Value;
	private Color m_Color = Color.white;

	public bool Value
	{
		get { return m_Value; }
		set { m_Value = value; }
	}

	public object data
	{
		get { return Data; }
		set { Data = value; }
	}

	public Color Color
	{
		get { return m_Color; }
		set { m_Color = value; }
	}
}

public delegate void UITextFieldFocusDelegate( UITextField field );
public delegate string UITextFieldValidationDelegate( UITextField field, string text, ref int insertionPoint );

public class UITextField : AutoSpriteControlBase
{
	private UITextFieldFocusDelegate m_FocusDelegate;
	private UITextFieldValidationDelegate m_ValidationDelegate;

	public void SetFocusDelegate( UITextFieldFocusDelegate del )
	{
		m_FocusDelegate = del;
	}

	public void SetValidationDelegate( UITextFieldValidationDelegate del )
	{
		m_ValidationDelegate = del;
	}

	// A press focuses the field.
	public override void OnPress()
	{
		if ( m_FocusDelegate != null )
		{
			m_FocusDelegate( this );
		}
	}

	// One typed character: added at the end, then the whole text goes through the validation delegate.
	public void TypeCharacter( char c )
	{
		int insertionPoint = m_Text.Length + 1;
		string newText = m_Text + c;
		if ( m_ValidationDelegate != null )
		{
			newText = m_ValidationDelegate( this, newText, ref insertionPoint );
		}
		Text = newText;
	}
}
