// Part of the stand-in for the UI kit: panels, the scroll list and its item containers.
using System.Collections.Generic;
using UnityEngine;

// Two-state panel. Reveal/BringIn run "Bring In Forward", Hide/Dismiss run "Dismiss Forward":
// start delegates, IsShowing changed, animation elements' final values put on the panel, end delegates.
// The panel never deactivates its GameObject; controls under a panel that is not showing take no input.
public class UIBistateInteractivePanel : MonoBehaviour
{
	public bool startShowing;

	private EZTransitionList m_Transitions;
	private bool m_ShowingSet;
	private bool m_IsShowing;
	private bool m_IsTransitioning;

	public EZTransitionList Transitions
	{
		get
		{
			if ( m_Transitions == null )
			{
				m_Transitions = new EZTransitionList( "Bring In Forward", "Bring In Back", "Dismiss Forward", "Dismiss Back" );
			}
			return m_Transitions;
		}
	}

	public bool IsShowing
	{
		get { return m_ShowingSet ? m_IsShowing : startShowing; }
	}

	public bool IsTransitioning
	{
		get { return m_IsTransitioning; }
	}

	public void Reveal()
	{
		RunTransition( 0, true );
	}

	public void BringIn()
	{
		RunTransition( 0, true );
	}

	public void Hide()
	{
		RunTransition( 2, false );
	}

	public void Dismiss()
	{
		RunTransition( 2, false );
	}

	public void DismissImmediate()
	{
		RunTransition( 2, false );
	}

	private void RunTransition( int index, bool showing )
	{
		m_IsTransitioning = true;
		Transitions.list[index].Run( transform, delegate
		{
			m_ShowingSet = true;
			m_IsShowing = showing;
			m_IsTransitioning = false;
		} );
	}
}

public class UIPanel : MonoBehaviour
{
}

// What a scroll list holds.
public interface IUIListObject
{
	GameObject gameObject { get; }
	string Text { get; set; }
}

// Its Text is the stored text of SpriteRoot.
public class UIListItemContainer : SpriteRoot, IUIListObject
{
	public void MakeChild( GameObject child )
	{
		child.transform.parent = transform;
	}
}

// Items are parented under the list; removing them destroys them when asked, else detaches them.
public class UIScrollList : MonoBehaviour
{
	private List<IUIListObject> m_Items = new List<IUIListObject>();

	public int Count
	{
		get { return m_Items.Count; }
	}

	public void AddItem( GameObject itemObject )
	{
		AddItem( itemObject.GetComponent<UIListItemContainer>() );
	}

	public void AddItem( IUIListObject item )
	{
		InsertItem( item, m_Items.Count );
	}

	public void InsertItem( IUIListObject item, int index )
	{
		item.gameObject.transform.parent = transform;
		m_Items.Insert( index, item );
	}

	public IUIListObject GetItem( int index )
	{
		return m_Items[index];
	}

	public void RemoveItem( int index, bool destroy )
	{
		IUIListObject item = m_Items[index];
		m_Items.RemoveAt( index );
		if ( destroy )
		{
			Destroy( item.gameObject );
		}
		else
		{
			item.gameObject.transform.parent = null;
		}
	}

	public void ClearList( bool destroy )
	{
		while ( m_Items.Count > 0 )
		{
			RemoveItem( m_Items.Count - 1, destroy );
		}
	}

	// the list draws nothing, so there is nothing to scroll
	public void ScrollListTo( float pos )
	{
	}
}
