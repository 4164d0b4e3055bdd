// The game's own radial verb panel, written from its callers (VerbMenu, GameManager's back-key routing). A game-scene
// panel with a UIBistateInteractivePanel and the quick-slot image of the selected inventory item; the back key
// closes it while it shows.
using UnityEngine;

public class RadialMenu : MonoBehaviour
{
	private static RadialMenu m_Instance;

	public UIButton m_InventoryItemImage;

	private UIBistateInteractivePanel m_Panel;

	void Awake()
	{
		if( m_Instance == null )
		{
			m_Instance = this;
		}
		else
		{
			Destroy( gameObject );
			Debug.LogWarning( "Tried to create another RadialMenu." );
		}

		m_Panel = gameObject.GetComponent<UIBistateInteractivePanel>();
	}

	public static RadialMenu GetInstance()
	{
		return m_Instance;
	}

	void OnDestroy()
	{
		if( m_Instance == this )
		{
			m_Instance = null;
		}
	}

	public static bool AndroidBackable()
	{
		if( m_Instance == null || m_Instance.m_Panel == null )
		{
			return false;
		}

		return m_Instance.m_Panel.IsShowing;
	}

	public static void AndroidBack()
	{
		if( m_Instance != null && m_Instance.m_Panel != null && !m_Instance.m_Panel.IsTransitioning )
		{
			m_Instance.m_Panel.Hide();
		}
	}
}
