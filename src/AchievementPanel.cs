/*
 * Shows a modal popup for each earned achievement, points award and the final score, one at a
 * time. ShowEarnedAchievement and ShowPopUPGamePoints append to queues and open the popup only
 * when AchievementsManager's AchivementIsOn flag is clear. The Bring methods then register the
 * popup camera, pause the game, block input and consume the head of their queue. DismissIAPPopup
 * undoes all of that and chains to the next queued popup.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AchievementPanel : MonoBehaviour 
{

	private bool showUrl;
	static private bool _instanceFound = false;
	private bool _debug						= true;

	public GameObject 	m_PopupBox;
	public SpriteText 	m_PopUpText;
	public SpriteText	m_ShareButtonText;
	public SpriteText	m_NotNowButtonText;
	public GameObject 	m_InputBlocker;

	public Camera 		m_Camera;
	public UIStateToggleBtn m_PickButton;
	/// <summary>
	/// Set while a points popup is open; it picks the points share text in ShareButtonPressed and
	/// makes AndroidBackable report true.
	/// </summary>
	private bool		InGamePoints = false;

	public List<eAchievement> listToShowAchievment	=	new List<eAchievement>();

	/// <summary>
	/// Parallel queues for points popups: entries here and in listtoShowPointsInt are added and
	/// removed together, so their heads always describe the same award.
	/// </summary>
	private List<InGamePointsManager.eGamePoints> listToShowPoints		=	new List<InGamePointsManager.eGamePoints>();
	private List<int>			listtoShowPointsInt = new List<int>();
	private string link;
	private string shareText;

	private int	current_achievement_int;
	private int showAchievmentCount 		=	0;//	Number of achievements waiting to be shown
	private int showPointsCount				=	0;
	AudioSource aa;

	static public AchievementPanel m_This = null;

	

	/// <summary>
	/// Set by showFinalPost so ShareButtonPressed posts the final score; cleared on every dismiss.
	/// </summary>
	private	bool	finalPost = false;

	public GameObject icon_twitter;
	public GameObject icon_facebook;

	void Awake()
	{
		_instanceFound = true;
		m_This = this;
		FontManager.m_instance.setChildren(gameObject);
	}

	void Start () 
	{
		link = "http://share.example/game";
		m_InputBlocker.SetActive(false);
		m_PopupBox.SetActive(false);
	}

	/// <summary>
	/// Opens the popup for one achievement, then drops the head entry of the achievement queue and
	/// lowers its count.
	/// </summary>
	public void BringInIAPPopup(eAchievement achievementID)
	{
		GameObject ui = GameObject.FindWithTag("UIManager");
		UIManager	uiManager = ui.GetComponent<UIManager>();

		// GetCameraID returns -1 for an unregistered camera, so the popup camera is added only
		// once even across chained popups.
		if(uiManager.GetCameraID(m_Camera) == -1)
		{
			uiManager.AddCamera(m_Camera, m_Camera.cullingMask, 100, 0);
		}
		
		// The string id is derived from the achievement: achievement 3 gives 3*2+4 = 10.
		m_PopUpText.Text = "<stringid:46," + ((int)achievementID * 2 + 4 ) + ">";
		// With neither network signed in, the share label is emptied and disabled and only the
		// dismiss label shows.
		if (!newTwitter.I.isAuthenticated && !newFacebook.I.isAuthenticated) 
		{	m_NotNowButtonText.Text = "<stringid:1,47>";
			m_NotNowButtonText.Text = m_NotNowButtonText.text.ToLower();
			m_ShareButtonText.Text = string.Empty;
			m_ShareButtonText.enabled = false;
		}
		else 
		{	m_ShareButtonText.enabled = true;
			m_ShareButtonText.Text = "<stringid:46,83>";
			m_NotNowButtonText.Text = "<stringid:46,84>";
		}

		icon_twitter.SetActive( newTwitter.I.isAuthenticated);
		icon_facebook.SetActive( newFacebook.I.isAuthenticated);
		m_Camera.enabled = true;
		m_InputBlocker.SetActive(true);
		m_PopupBox.SetActive(true);
		
		AchievementsManager.GetInstance().AchivementIsOn = true;
		GameManager.GetInstance().BlockInput(true);
		
		PlayerController.GetInstance().PauseGame(true);
		
		current_achievement_int = (int)achievementID;
		InGamePoints			= false;
		showAchievmentCount--;
		listToShowAchievment.RemoveAt(0);
	}

	/// <summary>
	/// Closes whichever popup is open, restores game and input, then chains to the next queued
	/// popup.
	/// </summary>
	public void DismissIAPPopup()
	{
		GameObject ui = GameObject.FindWithTag("UIManager");
		UIManager	uiManager = ui.GetComponent<UIManager>();
		
		if(uiManager.GetCameraID(m_Camera) != -1)
		{
			uiManager.RemoveCamera(m_Camera);
		}

		m_Camera.enabled = false;
		m_InputBlocker.SetActive(false);
		m_PopupBox.SetActive(false);
		
		AchievementsManager.GetInstance().AchivementIsOn = false;

		PlayerController.GetInstance().PauseGame(false);
		GameManager.GetInstance().BlockInput(false);

		// Queued achievements always go before queued points; points wait until the achievement
		// queue is empty.
		if(showAchievmentCount>0)
		{
			BringInIAPPopup(listToShowAchievment[0]);		
		}
		else if (showPointsCount>0)
		{
			BringUpPointsPanel	(listtoShowPointsInt[0],listToShowPoints[0]);
		}

		finalPost = false;
	}
	
	/// <summary>
	/// Without an internet connection nothing is posted and the popup simply closes.
	/// </summary>
	public void ShareButtonPressed()
	{
		if ( SocialManager.instance.IsInternetConnected() )
		{
			m_PopupBox.SetActive(false);

			// The achievement and points cases post only when this is not the final-score popup.
			if(!InGamePoints && !finalPost)
				SocialManager.instance.Share_new( AchievementsManager.GetInstance().m_achievementShareText[current_achievement_int] );
			
			else if(InGamePoints &&!finalPost)
			{
				SocialManager.instance.Share_new( shareText + " in Leisure Suit Larry: Reloaded" );
			}

			if(finalPost)
			{
				SocialManager.instance.Share_new( "You finished Leisure Suit Larry Reloaded with a score of " + InGamePointsManager.instance.checkEarnedPoints().ToString("N1").Remove((InGamePointsManager.instance.checkEarnedPoints().ToString("N1")).Length-2) + " " + link );
			}

			InGamePoints = false;
			DismissIAPPopup();
		}
		else
		{
			InGamePoints = false;
			DismissIAPPopup();
		}
	}
	
	public void NotNowButtonPressed()
	{
		InGamePoints = false;
		DismissIAPPopup();
	}


	/// <summary>
	/// Queues an achievement; if no popup is open it shows at once, otherwise DismissIAPPopup shows
	/// it later.
	/// </summary>
	public void ShowEarnedAchievement(eAchievement achievementID)
	{
		showAchievmentCount++;
		listToShowAchievment.Add(achievementID);

		if(AchievementsManager.GetInstance().AchivementIsOn == false)
			BringInIAPPopup(achievementID);
	}

	public void ShowPopUPGamePoints(int p, InGamePointsManager.eGamePoints pp)
	{
		showPointsCount++;
		listToShowPoints.Add(pp);
		listtoShowPointsInt.Add(p);
		if(AchievementsManager.GetInstance().AchivementIsOn == false)
			BringUpPointsPanel(p,pp);

	}

	public void BringUpPointsPanel (int p , InGamePointsManager.eGamePoints pp)
	{
		if(AchievementsManager.GetInstance().AchivementIsOn == false)
		{
			InGamePoints = true;
		}

		GameObject ui = GameObject.FindWithTag("UIManager");
		UIManager	uiManager = ui.GetComponent<UIManager>();
		
		if(uiManager.GetCameraID(m_Camera) == -1)
		{
			uiManager.AddCamera(m_Camera,m_Camera.cullingMask, 100, 0);
		}
		// Formatting with N1 and dropping the last two characters removes the decimal part, e.g.
		// 1500 gives 1,500.0 and then 1,500 under a culture using those separators.
		shareText = "You scored " + p.ToString("N1").Remove((p.ToString("N1")).Length-2) + " points for " + InGamePointsManager.instance.parseName(pp);
		
		m_PopUpText.Text = shareText;
		
	
		if (!newTwitter.I.isAuthenticated && !newFacebook.I.isAuthenticated) 
		{	m_NotNowButtonText.Text = "<stringid:1,47>";
			m_NotNowButtonText.Text = m_NotNowButtonText.text.ToLower();
			m_ShareButtonText.Text = string.Empty;
			m_ShareButtonText.enabled = false;
		}
		else 
		{	m_ShareButtonText.enabled = true;
			m_ShareButtonText.Text = "<stringid:46,83>";
			m_NotNowButtonText.Text = "<stringid:46,84>";
		}

		icon_twitter.SetActive( newTwitter.I.isAuthenticated);
		icon_facebook.SetActive( newFacebook.I.isAuthenticated);
		PlayerController.GetInstance().PauseGame(true);
		AchievementsManager.GetInstance().AchivementIsOn = true;
		m_Camera.enabled = true;
		m_InputBlocker.SetActive(true);
		m_PopupBox.SetActive(true);
		GameManager.GetInstance().BlockInput(true);	

		showPointsCount--;
		listtoShowPointsInt.RemoveAt(0);
		listToShowPoints.RemoveAt(0);		
	}

	/// <summary>
	/// Maps the toggle's state to the automatic-share setting and saves it as 1 or 0 in
	/// PlayerPrefs; other states change nothing.
	/// </summary>
	public void PickShow()
	{	
		Debug.Log(m_PickButton.StateName);
		if(m_PickButton.StateNum == 0)
		{
			Debug.Log("show dont");
			AchievementsManager.GetInstance().shareAutomatic = true;
			
			PlayerPrefs.SetInt("shareAutomatic",1);	
		}
		
		else if (m_PickButton.StateNum == 1)
		{	
			AchievementsManager.GetInstance().shareAutomatic = false;
			
			PlayerPrefs.SetInt("shareAutomatic",0);
			
			Debug.Log("show");
		}
	}

	/// <summary>
	/// Opens the final-score popup without touching either queue; ShareButtonPressed rebuilds this
	/// text with the link appended.
	/// </summary>
	public void showFinalPost()
	{

		finalPost = true;
		GameObject ui = GameObject.FindWithTag("UIManager");
		UIManager	uiManager = ui.GetComponent<UIManager>();
		
		if(uiManager.GetCameraID(m_Camera) == -1)
		{
			uiManager.AddCamera(m_Camera,m_Camera.cullingMask, 100, 0);
		}
		shareText = "You finished Leisure Suit Larry Reloaded with a score of " + InGamePointsManager.instance.checkEarnedPoints().ToString("N1").Remove((InGamePointsManager.instance.checkEarnedPoints().ToString("N1")).Length-2);
		
		m_PopUpText.Text = shareText;
		m_Camera.enabled = true;
		m_InputBlocker.SetActive(true);
		m_PopupBox.SetActive(true);
		AchievementsManager.GetInstance().AchivementIsOn = true;
		GameManager.GetInstance().BlockInput(true);
		PlayerController.GetInstance().PauseGame(true);
	}

	/// <summary>
	/// Reports whether the Android back key should close a popup: true while the popup flag or the
	/// points flag is set, false with no panel.
	/// </summary>
	public static bool AndroidBackable()
	{
		// if there's no instance, we cant do anything
		if (m_This == null ) {
			return false;
		}

		return (
			AchievementsManager.GetInstance().AchivementIsOn ||
			m_This.InGamePoints			);

	}

	public static void AndroidBack()
	{
		if (m_This != null ) {
			m_This.NotNowButtonPressed();
		}
	}
}
