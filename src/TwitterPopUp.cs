using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Single PIN-entry popup. The first instance wins, and any later copy made while it exists
/// destroys itself in Awake.
/// </summary>
public class TwitterPopUp : MonoBehaviour
{
    private static bool _instanceFound = false;
    public UITextField     m_PINInput;			// Entry field for PIN
    public SpriteText      m_StatusText;			// Status text
	public GameObject      m_PopupBox;			// Main popup bit
	public SpriteText      m_PopUpText;			// Main text string
	public SpriteText      m_ConnectButtonText;	// Connect button label
	public GameObject      m_InputBlocker;			// Input blocker
	public Camera          m_Camera;			// Camera to be shown while the popup is active
	private bool		   m_DefaultText = true;	// Flag for whether PIN text is default
	private bool		   m_FirstShowSave = true;	// Flag for whether this is the first time PIN entry has been shown

	public static TwitterPopUp m_This = null;
    private void Awake()
    {
        // The flag is static, so it outlives scene loads. Any popup created while the first one
        // still exists is destroyed before it can overwrite m_This.
        if (_instanceFound && m_This != null)
        {
            Destroy(gameObject);
            return;
        }

        _instanceFound = true;

        m_This = this;
    }

    // Use this for initialization
    void Start()
    {
		m_InputBlocker.SetActive( false );

		m_StatusText.Hide( true );
		m_PopupBox.SetActive( false );

		m_PINInput.SetFocusDelegate( FocusSaveName );
		m_PINInput.SetValidationDelegate( ValidatePIN );
    }

	public void BringInIAPPopup()
	{
		
		GameObject UIObj = GameObject.FindWithTag( "UIManager" );
		UIManager UIMgr = UIObj.GetComponent< UIManager >();

		// GetCameraID returns -1 for an unregistered camera. Adding only in that case keeps
		// repeated openings from registering the camera twice.
		if ( UIMgr.GetCameraID( m_Camera ) == -1 )
		{
			UIMgr.AddCamera( m_Camera, m_Camera.cullingMask, 100.0f, 0 );
		}

        GameManager.GetInstance().ShowDefaultPointer(true);

        m_PopUpText.Text = "Please enter your PIN here from the website";
        m_ConnectButtonText.Text = "Connect";

		m_Camera.enabled = true;
        m_InputBlocker.SetActive(true);
		m_PopupBox.SetActive( true );

		m_PINInput.controlIsEnabled = true;
		m_PINInput.Text = "Enter PIN"; // HACK - as empty string doesn't pickup default text
		// Marks the field as holding placeholder text, so the next focus clears it.
		m_DefaultText = true;
	}

	public void DismissIAPPopup()
	{
		GameObject UIObj = GameObject.FindWithTag( "UIManager" );
		UIManager UIMgr = UIObj.GetComponent< UIManager >();

		// The camera is removed only while it is registered, so dismissing twice never tries to
		// remove it again.
		if ( UIMgr.GetCameraID( m_Camera ) != -1 )
		{
			UIMgr.RemoveCamera( m_Camera );
		}

		m_Camera.enabled = false;
		m_InputBlocker.SetActive( false );
		m_PopupBox.SetActive( false );
        GameManager.GetInstance().BlockInput(false);

		m_PINInput.controlIsEnabled = false;
    }


    public void ConnectButtonPressed()
    {
        if ( SocialManager.instance.IsInternetConnected() )
        {
            if ( m_PINInput.text.Length > 0 )
            {
                DismissIAPPopup();
            }
            else
            {
                DismissIAPPopup();
            }
		}
		else
		{
			DismissIAPPopup();
		}
    }
	
	private void FocusSaveName( UITextField field )
	{
		// The first focus after opening clears the placeholder. Clearing also ends
		// m_FirstShowSave, so later focuses keep whatever the user typed.
		if ( m_DefaultText )
		{
			m_DefaultText = false;
			m_FirstShowSave = false;
			field.Text = string.Empty;
		}
		else if ( m_FirstShowSave )
		{
			m_FirstShowSave = false;
			field.Text = string.Empty;
		}
	}

	private string ValidatePIN( UITextField field, string text, ref int insertionPoint )
	{
		// Every non-digit is stripped, so typed or pasted letters never reach the field. Input
		// with no digits becomes an empty string.
		text = Regex.Replace( text, "[^0-9]", string.Empty );
		return  text;
		
	}
}
