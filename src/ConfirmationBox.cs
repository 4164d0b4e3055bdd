// The game's own yes/no confirmation box, written from its callers (AgeVerification, GameMenu, MainMenu,
// SaveLoadMenu, TutorialScene, GameManager). On GameManager's confirmation-box prefab: Show opens m_Box with the
// question and button texts; its two buttons (methods "Button1" and "Button2") record the answer and close it. The
// callers poll GetResponse() (0 none yet, 1 first button, 2 second) and then call ResetResponse(). The back key
// (HideBackAndroid) answers as the second button.
using MelraNo.Localization;
using UnityEngine;

public class ConfirmationBox : MonoBehaviour
{
	public enum eConfirmationResponse
	{
		NONE = 0,
		YES = 1,
		NO = 2
	};

	public GameObject m_Box;
	public SpriteText m_QuestionText;
	public SpriteText m_Button1Text;
	public SpriteText m_Button2Text;

	private int m_Response = (int)eConfirmationResponse.NONE;

	void Awake()
	{
		m_Box.SetActive( false );
	}

	public void SetQuestionText( string text )
	{
		m_QuestionText.Text = LocalizationManager.LocalizeString( text );
	}

	public void SetButton1Text( string text )
	{
		m_Button1Text.Text = LocalizationManager.LocalizeString( text );
	}

	public void SetButton2Text( string text )
	{
		m_Button2Text.Text = LocalizationManager.LocalizeString( text );
	}

	public void Show()
	{
		m_Response = (int)eConfirmationResponse.NONE;
		m_Box.SetActive( true );
	}

	public bool Showing()
	{
		return m_Box.activeSelf;
	}

	public int GetResponse()
	{
		return m_Response;
	}

	public void ResetResponse()
	{
		m_Response = (int)eConfirmationResponse.NONE;
	}

	public void HideBackAndroid()
	{
		Button2();
	}

	private void Button1()
	{
		Answer( eConfirmationResponse.YES );
	}

	private void Button2()
	{
		Answer( eConfirmationResponse.NO );
	}

	private void Answer( eConfirmationResponse response )
	{
		m_Response = (int)response;
		m_Box.SetActive( false );
	}
}
