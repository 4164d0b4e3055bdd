// The game's own player controller, written from its callers (GameManager, VerbMenu, InventoryMenu, the menus,
// BarExteriorVD). GameManager instantiates its prefab once per game scene (LoadForGameScene): it holds the current
// verb and the last valid one, the pause flag, Larry (the scene object named "Larry") with the basic-anims holder
// parented under him, and the verb overrides that are running. At Start it takes GameManager's load state and starts
// the scene's iris-in.
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	private static PlayerController m_Instance;

	// child of the prefab; parented under Larry when he is found
	public GameObject m_LarryBasicAnims;

	private GameObject m_Larry;

	private eVerbState m_VerbState = eVerbState.Look;
	private eVerbState m_LastValidVerbState = eVerbState.Look;

	private bool m_Paused = false;

	private List<VerbOverrideBase> m_ActiveVerbOverrides = new List<VerbOverrideBase>();

	void Awake()
	{
		if( m_Instance == null )
		{
			m_Instance = this;
		}
		else
		{
			Destroy( gameObject );
			Debug.LogWarning( "Tried to create another PlayerController." );
			return;
		}

		m_Larry = GameObject.Find( "Larry" );

		if( null != m_Larry && null != m_LarryBasicAnims )
		{
			m_LarryBasicAnims.transform.parent = m_Larry.transform;
			m_LarryBasicAnims.transform.localPosition = Vector3.zero;
		}
	}

	public static PlayerController GetInstance()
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

	void Start()
	{
		GameManager gm = GameManager.GetInstance();

		if( gm.GetLoadState() == GameManager.eLoadState.SavedGame )
		{
			SetVerbState( gm.GetLoadVerbState(), true );

			if( gm.LoadLarryFromSave() && null != m_Larry )
			{
				m_Larry.transform.position = gm.GetLoadLarryPosition();
			}
		}
		else
		{
			SetVerbState( gm.GetLastSceneVerbState(), true );
		}

		gm.SetLoadState( GameManager.eLoadState.InGame );

		// the scene has been built: open the iris (the transition out is over)
		gm.SetSceneState( eSceneState.TransitionIn );
	}

	public void SetVerbState( eVerbState verbState, bool lastValid )
	{
		m_VerbState = verbState;

		if( lastValid )
		{
			m_LastValidVerbState = verbState;
		}

		if( null != VerbMenu.GetInstance() )
		{
			VerbMenu.GetInstance().SetSelectedVerbIcon( verbState );
		}
	}

	public void SetToLastValidVerbState()
	{
		SetVerbState( m_LastValidVerbState, true );
	}

	public eVerbState GetVerbState()
	{
		return m_VerbState;
	}

	public eVerbState GetLastValidVerbState()
	{
		return m_LastValidVerbState;
	}

	public void PauseGame( bool pause )
	{
		m_Paused = pause;
	}

	public bool IsPaused()
	{
		return m_Paused;
	}

	public GameObject GetLarryObject()
	{
		return m_Larry;
	}

	public GameObject GetLarryBasicAnims()
	{
		return m_LarryBasicAnims;
	}

	public void AddActiveVerbOverride( VerbOverrideBase verbOverride )
	{
		if( !m_ActiveVerbOverrides.Contains( verbOverride ) )
		{
			m_ActiveVerbOverrides.Add( verbOverride );
		}
	}

	public int VerbOverridesActiveCount()
	{
		// finished (or destroyed) overrides drop out of the list
		m_ActiveVerbOverrides.RemoveAll( vo => vo == null || !vo.IsRunning() );

		return m_ActiveVerbOverrides.Count;
	}
}
