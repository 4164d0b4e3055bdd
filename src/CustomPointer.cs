// The game's own pointer, written from its callers (GameManager, VerbMenu, VerbMenuToggle). On GameManager's pointer
// prefab: draws an icon at the mouse position from GameManager's OnGUI (InternalOnGUI): hidden, or the advance icon,
// or the default icon, or the current verb's icon, in that order of precedence. PulsePointer draws an image at a
// screen position for a short time, growing from the icon's size to twice that size.
using UnityEngine;

public class CustomPointer : MonoBehaviour
{
	private static CustomPointer m_Instance;

	public Texture2D m_DefaultIcon;
	public Texture2D m_AdvanceIcon;
	public Texture2D m_PointerIcon;
	public float m_IconSize = 64f;
	public float m_PulseTime = 0.5f;

	private bool m_ShowDefault = true;
	private bool m_ShowAdvance = false;
	private bool m_HidePointer = false;

	private float m_PulseTimer = 0f;
	private Vector3 m_PulsePosition = Vector3.zero;
	private Texture2D m_PulseImage;

	void Awake()
	{
		if( m_Instance == null )
		{
			m_Instance = this;
		}
		else
		{
			Destroy( gameObject );
			Debug.LogWarning( "Tried to create another CustomPointer." );
		}
	}

	public static CustomPointer GetInstance()
	{
		return m_Instance;
	}

	void Update()
	{
		if( m_PulseTimer > 0f )
		{
			m_PulseTimer -= Time.deltaTime;
		}
	}

	public void SetShowDefault( bool showDefault )
	{
		m_ShowDefault = showDefault;
	}

	public bool IsShowingDefault()
	{
		return m_ShowDefault;
	}

	public void SetShowAdvance( bool showAdvance )
	{
		m_ShowAdvance = showAdvance;
	}

	public void SetHidePointer( bool hide )
	{
		m_HidePointer = hide;
	}

	public void SetPointerIcon( Texture2D icon )
	{
		m_PointerIcon = icon;
	}

	/// <summary>
	/// Starts a pulse at a screen position; a running pulse is only replaced when forced.
	/// </summary>
	public void PulsePointer( Vector3 position, bool force, Texture2D useImage )
	{
		if( m_PulseTimer > 0f && !force )
		{
			return;
		}

		m_PulsePosition = position;
		m_PulseImage = ( null != useImage ) ? useImage : m_PointerIcon;
		m_PulseTimer = m_PulseTime;
	}

	public void InternalOnGUI()
	{
		if( m_HidePointer )
		{
			return;
		}

		if( m_PulseTimer > 0f && null != m_PulseImage )
		{
			float size = m_IconSize * ( 2f - m_PulseTimer / m_PulseTime );
			DrawIcon( m_PulseImage, m_PulsePosition.x, m_PulsePosition.y, size );
		}

		Texture2D icon;

		if( m_ShowAdvance )
		{
			icon = m_AdvanceIcon;
		}
		else if( m_ShowDefault )
		{
			icon = m_DefaultIcon;
		}
		else
		{
			icon = m_PointerIcon;
		}

		if( null != icon )
		{
			DrawIcon( icon, Input.mousePosition.x, Input.mousePosition.y, m_IconSize );
		}
	}

	// screen positions count y up from the bottom, GUI rects from the top
	private void DrawIcon( Texture2D icon, float x, float y, float size )
	{
		GUI.DrawTexture( new Rect( x - size / 2f, Screen.height - y - size / 2f, size, size ), icon );
	}
}
