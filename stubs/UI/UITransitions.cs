// Part of the stand-in for the UI kit: transitions, their animation elements and the small enum holders.
// Animations finish at once: running a transition applies each element's final value.
using System.Collections.Generic;
using UnityEngine;

public class EZAnimation
{
	public enum ANIM_TYPE
	{
		POSITION,
		MOVE_ABSOLUTE,
		Translate,
		POSITION_LOCAL,
		SCALE
	}

	public enum EASING_TYPE
	{
		Linear,
		ElasticOut,
		BackOut
	}

	public enum ANIM_MODE
	{
		To,
		From,
		FromTo
	}
}

// One animation element of a transition; AddElement hands it out to be filled in place.
public class AnimParams
{
	public EZAnimation.ANIM_TYPE type;
	public float duration;
	public float delay;
	public EZAnimation.EASING_TYPE easing;
	public EZAnimation.ANIM_MODE mode;
	public Vector3 vec;
	public Vector3 vec2;

	public AnimParams( EZAnimation.ANIM_TYPE animType )
	{
		type = animType;
	}

	// The value the element ends on: To ends on vec, From and FromTo end on vec2.
	public Vector3 FinalValue
	{
		get { return mode == EZAnimation.ANIM_MODE.To ? vec : vec2; }
	}
}

public delegate void EZTransitionDelegate( EZTransition transition );

public class EZTransition
{
	private string m_Name;
	private List<AnimParams> m_Elements = new List<AnimParams>();
	private List<EZTransitionDelegate> m_StartDelegates = new List<EZTransitionDelegate>();
	private List<EZTransitionDelegate> m_EndDelegates = new List<EZTransitionDelegate>();

	public EZTransition( string transitionName )
	{
		m_Name = transitionName;
	}

	public string name
	{
		get { return m_Name; }
	}

	public AnimParams AddElement( EZAnimation.ANIM_TYPE animType )
	{
		AnimParams element = new AnimParams( animType );
		m_Elements.Add( element );
		return element;
	}

	public void AddTransitionStartDelegate( EZTransitionDelegate del )
	{
		m_StartDelegates.Add( del );
	}

	public void AddTransitionEndDelegate( EZTransitionDelegate del )
	{
		m_EndDelegates.Add( del );
	}

	private void RunDelegates( List<EZTransitionDelegate> delegates )
	{
		foreach ( EZTransitionDelegate del in delegates.ToArray() )
		{
			del( this );
		}
	}

	// Puts every element's final value on the target.
	private void ApplyElements( Transform target )
	{
		foreach ( AnimParams element in m_Elements )
		{
			switch ( element.type )
			{
			case EZAnimation.ANIM_TYPE.POSITION:
			case EZAnimation.ANIM_TYPE.MOVE_ABSOLUTE:
			case EZAnimation.ANIM_TYPE.Translate:
				target.position = element.FinalValue;
				break;
			case EZAnimation.ANIM_TYPE.POSITION_LOCAL:
				target.localPosition = element.FinalValue;
				break;
			case EZAnimation.ANIM_TYPE.SCALE:
				target.localScale = element.FinalValue;
				break;
			}
		}
	}

	// Start delegates, then what the runner does once started (a panel changes IsShowing), elements applied, end delegates.
	public void Run( Transform target, System.Action started = null )
	{
		RunDelegates( m_StartDelegates );
		if ( started != null )
		{
			started();
		}
		ApplyElements( target );
		RunDelegates( m_EndDelegates );
	}
}

public class EZTransitionList
{
	public EZTransition[] list;

	public EZTransitionList( params string[] names )
	{
		list = new EZTransition[names.Length];
		for ( int i = 0; i < names.Length; ++i )
		{
			list[i] = new EZTransition( names[i] );
		}
	}
}

public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		TAP,
		MOVE
	}
}
