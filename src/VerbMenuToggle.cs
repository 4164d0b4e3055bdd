using UnityEngine;

/// <summary>
/// This object is attached to the VerbMenu toggle button, which can show
/// the currently selected verb, and can visible pop up the VerbMenu.
/// </summary>
public class VerbMenuToggle : MonoBehaviour 
{
	private static VerbMenuToggle m_Instance;
	
	private UIButton m_Button;
	
	/// <summary>
	/// The toggle exists only for touch input. Under any other input it destroys itself, so
	/// GetInstance stays null and callers must check for that.
	/// </summary>
	void Awake()
	{
		if ( GameManager.GetInstance().ForTouchInput() )
		{
			if ( m_Instance == null )
			{
				m_Instance = this;
			}
			else
			{
				Destroy( gameObject );
				Debug.LogWarning ( "Tried to create another VerbMenuToggle." );
			}
			
			m_Button = ( UIButton )gameObject.GetComponent( "UIButton" );
		}
		else
		{
			Destroy( gameObject );
		}
	}
	
	public static VerbMenuToggle GetInstance()
	{
		return m_Instance;
	}
	
	void Start()
	{
		GameManager.GetInstance().SetupButtonTransitions( gameObject );
		GameManager.GetInstance().SetupButtonSFX( gameObject );
	}
	
	public void SetButtonIcon( Texture2D verbIcon )
	{
		m_Button.renderer.material.mainTexture = verbIcon;
	}

	public static bool AndroidBackable()
	{
		if ( m_Instance == null )
		{
			return false;
		}

		// Back is treated as handled only while the button is visible.
		return m_Instance.gameObject.activeSelf;
	}
	
	public static void AndroidBack()
	{
		if ( VerbMenu.GetInstance() != null )
		{
			VerbMenu.GetInstance().TogglePanel();
		}
	}
	
	public void Hide( bool hide )
	{
        //Keep the toggle button hidden while the pointer is showing its default setting
        //or while the text display panel is active.
        if (!hide)
        {
            if (CustomPointer.GetInstance().IsShowingDefault() || TextDisplay.GetInstance().IsActive())
            {
                hide = true;
            }
        }
        gameObject.SetActive(!hide);
	}
}
