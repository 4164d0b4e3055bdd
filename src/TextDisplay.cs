// The game's own dialogue-line display, written from its callers (GameMenu, VerbMenuToggle, VerbOverrideBase). A
// game-scene object with an AudioSource for the line's voice: a line shows in m_Box until the player presses the
// box's button (method "Dismiss") or, with auto-advance on, until its voice has ended and m_DisplayTime seconds of
// unpaused play have passed. While a line shows, the pointer shows its advance icon and the verb toggle is hidden.
using MelraNo.Localization;
using UnityEngine;

public class TextDisplay : MonoBehaviour
{
	private static TextDisplay m_Instance;

	public GameObject m_Box;
	public SpriteText m_Text;
	public float m_DisplayTime = 3f;

	private int m_LineCount = 0;
	private int m_CurrentLine = 0;
	private float m_Timer = 0f;

	void Awake()
	{
		if( m_Instance == null )
		{
			m_Instance = this;
		}
		else
		{
			Destroy( gameObject );
			Debug.LogWarning( "Tried to create another TextDisplay." );
			return;
		}

		m_Box.SetActive( false );
	}

	public static TextDisplay GetInstance()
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

	void Update()
	{
		if( !IsActive() || !GameManager.GetInstance().IsDialogueAutoAdvOn() )
		{
			return;
		}

		if( null != PlayerController.GetInstance() && PlayerController.GetInstance().IsPaused() )
		{
			return;
		}

		m_Timer += Time.deltaTime;

		if( m_Timer >= m_DisplayTime && !audio.isPlaying )
		{
			Dismiss();
		}
	}

	public bool IsActive()
	{
		return m_Box.activeSelf;
	}

	public bool IsShowingLine( int lineID )
	{
		return IsActive() && m_CurrentLine == lineID;
	}

	/// <summary>
	/// Shows a line (a "<stringid:T,N>" tag or plain text) and plays its voice when there is one; returns the
	/// line's id.
	/// </summary>
	public int ShowText( string text, AudioClip voice )
	{
		m_LineCount++;
		m_CurrentLine = m_LineCount;
		m_Timer = 0f;

		m_Text.Text = LocalizationManager.LocalizeString( text );
		m_Box.SetActive( true );

		audio.Stop();
		audio.clip = voice;

		if( null != voice )
		{
			audio.Play();
		}

		GameManager.GetInstance().ShowAdvancePointer( true );

		if( null != VerbMenuToggle.GetInstance() )
		{
			VerbMenuToggle.GetInstance().Hide( true );
		}

		return m_CurrentLine;
	}

	public void Dismiss()
	{
		if( !IsActive() )
		{
			return;
		}

		audio.Stop();
		audio.clip = null;
		m_Box.SetActive( false );
		m_Text.Text = string.Empty;

		GameManager.GetInstance().ShowAdvancePointer( false );

		if( null != VerbMenuToggle.GetInstance() )
		{
			VerbMenuToggle.GetInstance().Hide( false );
		}
	}
}
