/*
 * Runs a step-by-step tutorial screen in which a counter walks through MobileTextArray. Each step
 * shows a localized text line, plays a matching voice-over when one can be loaded, and switches,
 * reparents or pulses sprites to point at part of the interface. Update holds back the first step
 * until the scene state reaches Normal. It advances on its own when a clip ends in voice-only or
 * voiced auto-advance modes, and it animates the current highlights every frame. Escape pauses
 * voice and any pending timed advance behind a quit confirmation, and Exit loads MainMenu at most
 * once.
 */
using UnityEngine;
using MelraNo.Localization;

public class TutorialScene : MonoBehaviour
{
	private const int m_MaxTutorialScenes = 49;
	private const float m_BottomY = -10.5f;
	public PackedSprite	m_LarryLipO;
	public PackedSprite	m_LarryThumbsO;
    public PackedSprite m_AMan;
    public PackedSprite m_AManApple;
    public PackedSprite m_AManAppleO;
    public PackedSprite m_AManO;
	public PackedSprite	m_EyeFaded;
	public PackedSprite	m_EyeOutline;
	public PackedSprite	m_HandFaded;
	public PackedSprite	m_HandOutline;
	public PackedSprite	m_InventoryFaded;
	public PackedSprite	m_InventoryOutline;
	public PackedSprite	m_OptionsFaded;
	public PackedSprite	m_OptionsOutline;
	public PackedSprite	m_RadialFaded;
	public PackedSprite	m_RadialOutline;
	public PackedSprite	m_TalkFaded;
	public PackedSprite	m_TalkOutline;
	public PackedSprite	m_TasteFaded;
	public PackedSprite	m_TasteOutline;
	public PackedSprite	m_UndressFaded;
	public PackedSprite	m_UndressOutline;
	public PackedSprite	m_UseFaded;
	public PackedSprite	m_UseLip;
	public PackedSprite	m_UseOutline;
	public PackedSprite	m_LipsterineImage;
	public PackedSprite	m_WalkFaded;
	public PackedSprite	m_WalkOutline;
	public GameObject	m_InventoryImage;
	public GameObject	m_InvEye;
	public GameObject	m_InvHand;
	public GameObject	m_InvArrow;
    public SimpleSprite m_BottomRightIcon;
    public Texture2D m_LipsterineBottomRight;
    public Texture2D m_EyeBottomRight;
    public UIButton3D m_BackButton;
    public UIButton3D m_NextButton;
    public PackedSprite m_LarrySadO;
    public PackedSprite m_ArrowV;
    /// <summary>
    /// Anchor transforms that m_ArrowV is parented to. ShowNextTutorialScene uses indices 0 to 10
    /// and 12 to 14, so the array needs at least 15 entries.
    /// </summary>
    public Transform[] m_TutorialObjPos;
    public GameObject[] m_ObjPositions;
    /// <summary>
    /// Start deactivates the first six entries, so the array must hold at least six. Entries 4 and
    /// 5 bob up and down in Update whenever they are active.
    /// </summary>
    public PackedSprite[] m_Arrow;
	
	/// <summary>
	/// Drives every pulse animation and grows by 0.15 per second in Update. Each step resets it to
	/// 0, so a new highlight starts its pulse from the smallest scale.
	/// </summary>
	private float m_ScaleTimer = 0.0f;
	/// <summary>
	/// Base scale for ScaleImage and ScaleImageBottomRight, which add their pulse on top of it.
	/// </summary>
	private float m_ScaleOffset = 0.9f;
	
	/// <summary>
	/// Index of the current step in MobileTextArray. It starts at -1 so the first TutorialNext
	/// lands on index 0, and it then stays within 0 to Length - 1.
	/// </summary>
	private int m_StringPOSCounter = -1;
	public SpriteText m_SpriteText = null;
	
	/// <summary>
	/// Created lazily by PlayVoiceOver, so it stays null until a line is shown in a mode other than
	/// SubtitlesOnly. A null clip on it means the current line has no voice.
	/// </summary>
	AudioSource m_VoiceOver = null;
	/// <summary>
	/// Set by Exit so that a second exit request, such as auto-advance past the last step together
	/// with a YES answer, does not load the menu twice.
	/// </summary>
	bool m_Exiting = false;
	/// <summary>
	/// Seconds spent fading the voice-over during the transition out. After 0.5 s the volume is at
	/// 0.
	/// </summary>
	float m_VOFadeTimer = 0.0f;
	/// <summary>
	/// The highlight that ScaleImageVerb pulses each frame. Setting it to null stops the pulse but
	/// leaves the object at whatever scale it last had.
	/// </summary>
	private GameObject m_ScaleImage = null;
	/// <summary>
	/// The bottom-right icon that is pulsed each frame. As with m_ScaleImage, null only stops the
	/// animation and does not hide the object.
	/// </summary>
	private GameObject m_BottomRightScaleImage = null;
	
	private ConfirmationBox m_ConfirmationBox = null;
	
	private enum eConfirmationState
	{
		None,
		ConfirmRestart,
		ConfirmQuit,
	}	
	
	/// <summary>
	/// While this is ConfirmQuit, Update only polls the box and returns early, so auto-advance and
	/// all animations are frozen.
	/// </summary>
	private eConfirmationState m_ConfirmationState = eConfirmationState.None;
	
	private int[] StandardTextArray = new int[30]
    {
        3,
               4,
               5,
               7,
               9,
               11,
               13,
               15,
               17,
               18,
               19,
               20,
               21,
               22,
               24,
               26,
               27,
               28,
               29,
               31,
               32,
               34,
               35,
               37,
               38,
               39,
               40,
               41,
               42,
               43
    };
	
	
    /// <summary>
    /// Order of the tutorial steps. Each value is used both as the entry number in the text tag and
    /// as the case label in ShowNextTutorialScene, and every value here has a matching case. There
    /// are 28 entries, so the last index is 27.
    /// </summary>
    private int[] MobileTextArray = new int[28]
    {
        3,
        4,
        6,
        8,
        10,
        12,
        14,
        16,
        17,
        18,
        19,
        20,
        21,
        23,
        25,
        27,
        28,
        30,
        33,
        34,
        36,
        37,
        38,
        39,
        40,
        41,
        42,
        43
    };
	
	private bool m_ShowFirstLine = true;

    void Awake()
    {
        FontManager.m_instance.setChildren(this.gameObject);
    }

	// Use this for initialization
	void Start ()
	{
		// Starting in TransitionIn is what makes Update wait. The first line is shown only once
		// the scene state becomes Normal.
		GameManager.GetInstance().SetSceneState(eSceneState.TransitionIn);
        GameManager.GetInstance().DisableHighlightTutorial();
		m_ConfirmationBox = GameManager.GetInstance().GetConfirmationBox();
		// Clears any text left over from the scene setup, because nothing is shown until the first
		// step runs.
		m_SpriteText.Text = string.Empty;
		
		for(int i = 0; i < 6; i++)
		{
			m_Arrow[i].gameObject.SetActive(false);
		}
        m_NextButton.gameObject.SetActive(true);
    }

	// Update is called once per frame
	void Update ()
	{
		// The box's response is NONE until the player picks a button, so this check runs every
		// frame until a choice is made.
		if(m_ConfirmationState == eConfirmationState.ConfirmQuit)
		{
			if(m_ConfirmationBox.GetResponse() != (int)ConfirmationBox.eConfirmationResponse.NONE)
			{
				// YES leaves the tutorial. Otherwise the step resumes: a line with a clip
				// continues from where ConfirmQuit paused it.
				if(m_ConfirmationBox.GetResponse() == (int)ConfirmationBox.eConfirmationResponse.YES)
				{
					Exit();
				}
				else if(m_VoiceOver != null && m_VoiceOver.clip == null)
				{
					// a line without a clip starts its 4-second timer again
					ShowText("<stringid:47," + MobileTextArray[m_StringPOSCounter] + ">");
				}
				else if(m_VoiceOver != null)
				{
					m_VoiceOver.Play();
				}
				
				// Resetting the response keeps the next confirmation from reading this answer
				// again.
				m_ConfirmationBox.ResetResponse();
				m_ConfirmationState = eConfirmationState.None;
			}
			
			return;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			ConfirmQuit();
		}

        if (GameManager.GetInstance().GetSceneState() == eSceneState.TransitionOut)
        {
			// Linear fade over 0.5 s. For example, after 0.25 s percent is 0.5 and the volume is
			// 0.5. Once the volume reaches 0, this branch stops running.
			if(m_VoiceOver != null && m_VoiceOver.volume > 0.0f)
			{
				float percent = m_VOFadeTimer / 0.5f;
				if(percent > 1.0f)
					percent = 1.0f;
			
				m_VoiceOver.volume = Mathf.Lerp(1.0f, 0.0f, percent);
				m_VOFadeTimer += Time.deltaTime;
			}
        }
		
		// The first line waits until the scene reaches Normal, so its voice-over does not start
		// during the transition in. The flag makes this happen only once.
		if(m_ShowFirstLine)
		{
			if(GameManager.GetInstance().GetSceneState() == eSceneState.Normal)
			{
				m_ShowFirstLine = false;
				TutorialNext();
			}
		}
		
		// Auto-advance applies only in voice-only mode, or with voiced subtitles while
		// auto-advance is on. Lines without a clip use the 4-second Invoke set in ShowText
		// instead.
		if ((GameManager.GetInstance().GetDialogueToggle() == eDialogueToggle.VoiceOnly) ||
			(GameManager.GetInstance().GetDialogueToggle() == eDialogueToggle.VoicedSubtitles && GameManager.GetInstance().IsDialogueAutoAdvOn()))
		{
			if ((m_VoiceOver != null) && (m_VoiceOver.clip != null))
			{
				// A paused clip is not playing but keeps a nonzero time, so both tests are needed
				// to treat only a stopped, rewound clip as finished.
				if ((m_VoiceOver.isPlaying == false) && (m_VoiceOver.time == 0))
				{
					TutorialNext();
				}
			}
		}
		
		// The two side arrows bob only while a step has switched them on, which happens in case 4.
		if(m_Arrow[4].gameObject.activeSelf == true)
        {
            MoveImage(m_Arrow[4].gameObject, 0.0f);
        } 
		if(m_Arrow[5].gameObject.activeSelf == true)
        {
            MoveImage(m_Arrow[5].gameObject, 0.0f);
        }
        
		if(m_ArrowV.gameObject.activeSelf == true)
        {
            ScaleImage(m_ArrowV.gameObject, 0.0f);
        }
        
        if (m_ScaleImage != null)
        {
            ScaleImageVerb(m_ScaleImage, 0.0f);
        }
        
        if (m_BottomRightScaleImage != null)
        {
            ScaleImageBottomRight(m_BottomRightScaleImage, 0.0f);
        }

        // At 0.15 per second, the 0.1 ping-pong in ScaleImage takes about 0.67 s to rise and the
        // same to fall.
        m_ScaleTimer += Time.deltaTime * 0.15f;
    }
	
	/// <summary>
	/// Called from Update when Escape is pressed, and public so it can also be called from outside
	/// this class. The voice-over is paused rather than stopped so that a NO answer can resume it.
	/// </summary>
	public void ConfirmQuit()
	{
		if(m_VoiceOver != null)
			m_VoiceOver.Pause();	
		// A pending timed advance would otherwise fire while the box is open. For a line without a
		// clip, Update restarts that timer by calling ShowText again.
		CancelInvoke("TutorialNext");
		m_ConfirmationBox.SetQuestionText("<stringid:1,37>");
		m_ConfirmationBox.SetButton1Text("<stringid:1,24>");
		m_ConfirmationBox.SetButton2Text("<stringid:1,25>");
		m_ConfirmationBox.Show();
		
		m_ConfirmationState = eConfirmationState.ConfirmQuit;
	}
	
	/// button selector
	private void TutorialNext()
	{
		// Moves one step forward, or exits once the last step has been shown. For example, from
		// index 26 this moves to 27 and shows step 43; the next call exits.
		if(m_StringPOSCounter < (MobileTextArray.Length - 1))
		{
			m_StringPOSCounter ++;
			ShowText("<stringid:47," + MobileTextArray[m_StringPOSCounter] + ">");
			
			//Back Button lit on second tutorial scene
			if(m_StringPOSCounter > 0)
			{
				// Turns on both the back button's first child and its collider object so it looks
				// active and can be clicked again.
				m_BackButton.transform.GetChild(0).gameObject.SetActive(true);
				m_BackButton.collider.gameObject.SetActive(true);
			}
			ShowNextTutorialScene();
		}
		else
		{
			Exit();
		}
	}
	
	/// <summary>
	/// Does nothing at index 0, so the counter never goes below 0 once a step has been shown.
	/// </summary>
	private void TutorialBack()
	{
		if((m_StringPOSCounter - 1) >= 0)
		{
			m_StringPOSCounter --;
			ShowText("<stringid:47," + MobileTextArray[m_StringPOSCounter] + ">");
			
			//Back Button greyed out on first tutorial scene
			if(m_StringPOSCounter == 0)
			{
				// At the first step the back button is hidden and its collider is turned off, so
				// it cannot be pressed.
				m_BackButton.transform.GetChild(0).gameObject.SetActive(false);
				m_BackButton.collider.gameObject.SetActive(false);
			}

			// Reruns the case for the earlier step. Each case only sets some objects, so anything
			// it does not touch keeps the state the later step left behind.
			ShowNextTutorialScene();
		}
	}

	/// <summary>
	/// Clears the text at once, so no line is left on screen while the menu loads.
	/// </summary>
	private void Exit()
	{
		if(!m_Exiting)
		{
			m_Exiting = true;
			m_SpriteText.Text = string.Empty;
			GameManager.GetInstance().LoadScene("MainMenu");
		}
	}
	
    private void MoveImage(GameObject go, float speed)
    {
        // Overwrites the whole local position: x and z go to 0, and y swings from 0 to 1 and back
        // every 2 s. The visible position therefore comes from the object's parent.
        go.transform.localPosition = new Vector3(0.0f, Mathf.PingPong(Time.time, 1.0f), 0.0f);
    }

    private void ScaleImage(GameObject go, float speed)
    {
        // Scale swings from 0.9 to 1.0. The z scale is set to 0, so these sprites are treated as
        // flat.
        float scaleMod = Mathf.PingPong(m_ScaleTimer, 0.1f);
        go.transform.localScale = new Vector3(scaleMod + m_ScaleOffset, scaleMod + m_ScaleOffset, 0.0f);
    }

    private void ScaleImageVerb(GameObject go, float speed)
    {
        float scaleMod = Mathf.PingPong(m_ScaleTimer, 0.1f);
        // Same pulse as ScaleImage but starts from a fixed 0.7, so verb highlights swing from 0.7
        // to 0.8.
        go.transform.localScale = new Vector3(scaleMod + 0.7f, scaleMod + 0.7f, 0.0f);
    }
    
    private void ScaleImageBottomRight(GameObject go, float speed)
    {
        // This icon runs 1.8 times faster with a wider range: the scale goes from 0.9 to 1.2, and
        // each half cycle takes about 1.1 s (0.3 / 0.27 per second).
        float scaleMod = Mathf.PingPong(m_ScaleTimer * 1.8f, 0.3f);
        
        go.transform.localScale = new Vector3(scaleMod + m_ScaleOffset, scaleMod + m_ScaleOffset, 0.0f);
    }

	/// <summary>
	/// The outline and faded sets each hold the same nine top-bar buttons. Steps combine on and off
	/// calls for each set to choose how the bar is drawn.
	/// </summary>
	private void TurnOffTopBarOutline()
	{
		m_HandOutline.gameObject.SetActive(false);
		m_WalkOutline.gameObject.SetActive(false);
		m_UseOutline.gameObject.SetActive(false);
		m_EyeOutline.gameObject.SetActive(false);
		m_OptionsOutline.gameObject.SetActive(false);
		m_TasteOutline.gameObject.SetActive(false);
		m_InventoryOutline.gameObject.SetActive(false);
		m_UndressOutline.gameObject.SetActive(false);
		m_TalkOutline.gameObject.SetActive(false);
	}
	
	private void TurnOnTopBarOutline()
	{
        m_HandOutline.gameObject.SetActive(true);
		m_WalkOutline.gameObject.SetActive(true);
		m_UseOutline.gameObject.SetActive(true);
		m_EyeOutline.gameObject.SetActive(true);
		m_OptionsOutline.gameObject.SetActive(true);
		m_TasteOutline.gameObject.SetActive(true);
		m_InventoryOutline.gameObject.SetActive(true);
		m_UndressOutline.gameObject.SetActive(true);
		m_TalkOutline.gameObject.SetActive(true); 
	}
	
	private void TurnOffTopBarFaded()
	{
		m_HandFaded.gameObject.SetActive(false);
		m_WalkFaded.gameObject.SetActive(false);
		m_UseFaded.gameObject.SetActive(false);
		m_EyeFaded.gameObject.SetActive(false);
		m_OptionsFaded.gameObject.SetActive(false);
		m_TasteFaded.gameObject.SetActive(false);
		m_InventoryFaded.gameObject.SetActive(false);
		m_UndressFaded.gameObject.SetActive(false);
		m_TalkFaded.gameObject.SetActive(false);
	}
	
	private void TurnOnTopBarFaded()
	{
		m_HandFaded.gameObject.SetActive(true);
		m_WalkFaded.gameObject.SetActive(true);
		m_UseFaded.gameObject.SetActive(true);
		m_EyeFaded.gameObject.SetActive(true);
		m_OptionsFaded.gameObject.SetActive(true);
		m_TasteFaded.gameObject.SetActive(true);
		m_InventoryFaded.gameObject.SetActive(true);
		m_UndressFaded.gameObject.SetActive(true);
		m_TalkFaded.gameObject.SetActive(true);
	}
	//calls to show image on-screen based on value
	private void ShowNextTutorialScene()
	{
		// Switches on the step value, not the index. Each case resets m_ScaleTimer and only
		// changes some objects, so what appears on screen also depends on the steps shown before
		// it.
		switch(MobileTextArray[m_StringPOSCounter])
		{
			case 3://Using
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				TurnOffTopBarFaded();
				m_Arrow[5].gameObject.SetActive(false);
				m_Arrow[4].gameObject.SetActive(false);
				//Inventory Image
				m_InventoryImage.SetActive(false);
				break;

			case 4://How to Play The Game
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				TurnOffTopBarFaded();
				m_Arrow[5].gameObject.SetActive(true);
				m_Arrow[4].gameObject.SetActive(true);
				m_BottomRightIcon.gameObject.SetActive(false);
				m_LarrySadO.gameObject.SetActive(false);
				m_ArrowV.gameObject.SetActive(false);
				// Setting the parent and then zeroing the local rotation and position and setting
				// the scale to one snaps the arrow onto the anchor. Later cases repeat this
				// pattern with other anchors.
				m_ArrowV.transform.parent = m_TutorialObjPos[9];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				TurnOffTopBarOutline();
				break;
			
			case 6://Pick Up Hair Gel
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				TurnOffTopBarFaded();
				m_Arrow[5].gameObject.SetActive(false);
				m_Arrow[4].gameObject.SetActive(false);
				// The same icon object is reused with different textures. Cases 6 and 23 load the
				// eye texture, and case 33 loads the other one.
				m_BottomRightIcon.renderer.material.mainTexture = m_EyeBottomRight;
				m_BottomRightIcon.gameObject.SetActive(true);
				m_BottomRightScaleImage = m_BottomRightIcon.gameObject;
				m_LarrySadO.gameObject.SetActive(true);
				m_ArrowV.gameObject.SetActive(false);
				m_WalkOutline.gameObject.SetActive(false);
				
				m_ScaleImage = null;
				//show topbar again
				TurnOnTopBarOutline();
				TurnOffTopBarFaded();
				break;
			
			case 8://Walk
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				TurnOnTopBarFaded();
				m_BottomRightIcon.gameObject.SetActive(false);
				m_LarrySadO.gameObject.SetActive(false);
				m_ArrowV.gameObject.SetActive(false);
				
				m_WalkOutline.gameObject.SetActive(true);
				// From here to case 21, each step lights one verb outline, makes it the pulsing
				// image, turns off the next verb's outline, and moves the arrow to that verb's
				// anchor.
				m_ScaleImage = m_WalkOutline.gameObject;
				m_ArrowV.gameObject.SetActive(false);
				m_EyeOutline.gameObject.SetActive(false);
				m_ArrowV.transform.parent = m_TutorialObjPos[0];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				break;

			case 10://Look
				m_ScaleTimer = 0.0f;
				// Faded icons are left as case 8 set them, so moving through the verb steps keeps
				// the faded bar visible.
				TurnOffTopBarOutline();

				m_WalkOutline.gameObject.SetActive(false);
				
				m_EyeOutline.gameObject.SetActive(true);
				m_ScaleImage = m_EyeOutline.gameObject;

				m_HandOutline.gameObject.SetActive(false);
				m_ArrowV.transform.parent = m_TutorialObjPos[1];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				break;

			case 12://Hand
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				
				m_EyeOutline.gameObject.SetActive(false);

				m_HandOutline.gameObject.SetActive(true);
				m_ScaleImage = m_HandOutline.gameObject;

				m_TalkOutline.gameObject.SetActive(false);
				m_ArrowV.transform.parent = m_TutorialObjPos[2];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				break;

			case 14://Talk
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				
				m_HandOutline.gameObject.SetActive(false);
				m_TalkOutline.gameObject.SetActive(true);
				m_ScaleImage = m_TalkOutline.gameObject;				

				m_TasteOutline.gameObject.SetActive(false);
				m_ArrowV.transform.parent = m_TutorialObjPos[3];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				break;

			case 16://Taste
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				
				m_TalkOutline.gameObject.SetActive(false);
				m_TasteOutline.gameObject.SetActive(true);
				m_ScaleImage = m_TasteOutline.gameObject;

				m_UndressOutline.gameObject.SetActive(false);
				m_ArrowV.transform.parent = m_TutorialObjPos[4];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				break;

			case 17://Undress
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				
				m_TasteOutline.gameObject.SetActive(false);
				m_UndressOutline.gameObject.SetActive(true);
				m_ScaleImage = m_UndressOutline.gameObject;
								
				m_UseOutline.gameObject.SetActive(false);
				m_ArrowV.transform.parent = m_TutorialObjPos[5];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				break;

			case 18://Use
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				
				m_UndressOutline.gameObject.SetActive(false);
				m_UseLip.gameObject.SetActive(false);
				m_UseOutline.gameObject.SetActive(true);
				m_ScaleImage = m_UseOutline.gameObject;
				
				m_ArrowV.transform.parent = m_TutorialObjPos[6];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				break;

			case 19:
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				m_UseOutline.gameObject.SetActive(false);
				m_UseLip.gameObject.SetActive(true);
				m_ScaleImage = m_UseLip.gameObject;
				
				m_InventoryOutline.gameObject.SetActive(false);
				// Shares anchor 6 with the previous step, so the arrow stays in place while the
				// highlighted image changes.
				m_ArrowV.transform.parent = m_TutorialObjPos[6];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				break;

			case 20://Inventory
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				m_UseLip.gameObject.SetActive(false);
				m_InventoryOutline.gameObject.SetActive(true);
				m_ScaleImage = m_InventoryOutline.gameObject;
				
				m_OptionsOutline.gameObject.SetActive(false);
				m_ArrowV.transform.parent = m_TutorialObjPos[7];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				break;

			case 21://Options
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				m_ArrowV.gameObject.SetActive(false);
				m_OptionsOutline.gameObject.SetActive(true);
				m_ScaleImage = m_OptionsOutline.gameObject;
				
				m_RadialOutline.gameObject.SetActive(false);
				m_BottomRightIcon.gameObject.SetActive(false);
				m_ArrowV.transform.parent = m_TutorialObjPos[8];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				break;

			case 23: //Show Hotspots
				m_ScaleTimer = 0.0f;
				TurnOnTopBarOutline();
				// Clearing m_ScaleImage stops the verb pulse and moves the animation to the
				// bottom-right icon instead.
				m_ScaleImage = null;
                m_BottomRightIcon.renderer.material.mainTexture = m_EyeBottomRight;
				m_BottomRightScaleImage = m_BottomRightIcon.gameObject;
				m_BottomRightIcon.gameObject.SetActive(true);
				m_ArrowV.gameObject.SetActive(false);
				m_RadialOutline.gameObject.SetActive(false);
				break;
			
			case 25://Quick Actions
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				TurnOnTopBarFaded();
				m_ScaleImage = null;
				m_BottomRightScaleImage = null;
				m_BottomRightIcon.gameObject.SetActive(false);
				m_ArrowV.gameObject.SetActive(true);
				m_RadialOutline.gameObject.SetActive(true);
				m_InventoryImage.SetActive(false);
				m_ArrowV.transform.parent = m_TutorialObjPos[10];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				break;

			case 27://Inventory Image
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				TurnOffTopBarFaded();
				m_InventoryImage.SetActive(true);
				m_ArrowV.gameObject.SetActive(false);
				m_RadialOutline.gameObject.SetActive(false);
				m_InventoryImage.SetActive(true);
				// From here on, the pulsing image is one of the inventory children (eye, hand,
				// then arrow) instead of a top-bar verb.
				m_ScaleImage = m_InvEye;
				break;

			case 28://Search
				m_ScaleTimer = 0.0f;
				TurnOffTopBarFaded();
				m_ArrowV.gameObject.SetActive(true);
				m_ScaleImage = m_InvHand;
				m_ArrowV.transform.parent = m_TutorialObjPos[12];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				break;

			case 30:
				m_ScaleTimer = 0.0f;
				m_ScaleImage = m_InvArrow;
				m_BottomRightScaleImage = null;
				m_BottomRightIcon.gameObject.SetActive(false);
				m_ArrowV.transform.parent = m_TutorialObjPos[13];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				break;

			case 33://Space Bar
				m_ScaleTimer = 0.0f;
				m_ScaleImage = null;
                m_BottomRightIcon.renderer.material.mainTexture = m_LipsterineBottomRight;
				m_BottomRightScaleImage = m_BottomRightIcon.gameObject;
				m_BottomRightIcon.gameObject.SetActive(true);
				m_ArrowV.gameObject.SetActive(true);
				m_LarrySadO.gameObject.SetActive(false);
				m_ArrowV.transform.parent = m_TutorialObjPos[14];
                m_ArrowV.transform.localRotation = Quaternion.identity;
				m_ArrowV.transform.localPosition = Vector3.zero;
				m_ArrowV.transform.localScale = Vector3.one;
				break;
			
			case 34://Holding Space Bar
				m_ScaleTimer = 0.0f;
				m_ArrowV.gameObject.SetActive(false);
				// Stops the bottom-right pulse but does not hide the icon, which stays at the
				// scale it last had.
				m_BottomRightScaleImage = null;
				m_InventoryImage.SetActive(true);
				m_LarrySadO.gameObject.SetActive(false);
				break;

			case 36://Image view of subject
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				TurnOffTopBarFaded();
				m_InventoryImage.SetActive(false);
				m_LarrySadO.gameObject.SetActive(true);
				m_LarryLipO.gameObject.SetActive(false);
				break;
			
			case 37://Larrys lip ring
				m_ScaleTimer = 0.0f;
				m_LarryLipO.gameObject.SetActive(true);
                m_AManO.gameObject.SetActive(false);
				m_LarrySadO.gameObject.SetActive(false);
				break;
			
			case 38://show apple
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				TurnOffTopBarFaded();
				m_LarryLipO.gameObject.SetActive(false);
				m_LarrySadO.gameObject.SetActive(true);
                m_AManO.gameObject.SetActive(true);
				break;
			
			case 39://show apple and rummaging
				m_ScaleTimer = 0.0f;
				m_LarryLipO.gameObject.SetActive(false);
				m_LipsterineImage.gameObject.SetActive(false);
				m_LarrySadO.gameObject.SetActive(true);
                m_AManO.gameObject.SetActive(true);
                m_BottomRightIcon.gameObject.SetActive(true);
				break;
			
			case 40://more rumaging
				m_ScaleTimer = 0.0f;
				m_LarryLipO.gameObject.SetActive(false);
				m_LarrySadO.gameObject.SetActive(true);
                m_AManO.gameObject.SetActive(false);
				m_BottomRightIcon.gameObject.SetActive(false);
				break;
			
			case 41://Turn Off Top Bar		
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				TurnOffTopBarFaded();
				m_BottomRightIcon.gameObject.SetActive(false);
				break;
			
			case 42://Excellent
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				TurnOffTopBarFaded();
				m_LarrySadO.gameObject.SetActive(true);
				m_LarryThumbsO.gameObject.SetActive(false);
				break;
			
			case 43://Stuff Edge Over
				m_ScaleTimer = 0.0f;
				TurnOffTopBarOutline();
				TurnOffTopBarFaded();
				m_LarrySadO.gameObject.SetActive(false);
				m_LarryThumbsO.gameObject.SetActive(true);
				break;
		}
	}
	
	private void ShowText(string stringID)
	{
		// The voice-over is loaded first so that the clip checks below reflect this line, not the
		// previous one.
		PlayVoiceOver(stringID);
		// Cancels a pending timed advance from the previous line, so moving on manually cannot
		// trigger an extra jump 4 s later.
		CancelInvoke("TutorialNext");
		// Text is hidden only in voice-only mode when this line has a clip. If the clip is
		// missing, the text is shown so the line is not lost.
		if((GameManager.GetInstance().GetDialogueToggle() != eDialogueToggle.VoiceOnly) || (m_VoiceOver != null && m_VoiceOver.clip == null))
		{
			m_SpriteText.Text = stringID;
	
			// Raises the text as it gets more lines. For example, 2 lines with LineSpan 1.5 and a
			// y scale of 0.5 give -1 + 2 * 1.5 * 0.5 = 0.5.
			float yPos = -1f + m_SpriteText.GetDisplayLineCount() * m_SpriteText.LineSpan * m_SpriteText.gameObject.transform.localScale.y;
			m_SpriteText.transform.localPosition = new Vector3(0.0f, yPos, 0.0f);
		
			if ((GameManager.GetInstance().GetDialogueToggle() == eDialogueToggle.VoiceOnly) ||
				(GameManager.GetInstance().GetDialogueToggle() == eDialogueToggle.VoicedSubtitles && GameManager.GetInstance().IsDialogueAutoAdvOn()))
			{
				if ((m_VoiceOver != null) && (m_VoiceOver.clip == null))
				{
					// Lines without a clip advance after 4 s instead of waiting for the end of a
					// clip, which Update can never detect for them.
					Invoke("TutorialNext", 4f);
				}
			}
		}
		else
		{
			m_SpriteText.Text = string.Empty;
		}
	}
	
	private void PlayVoiceOver(string stringID)
	{
		// In subtitles-only mode no AudioSource is touched, so m_VoiceOver can stay null
		// throughout the tutorial.
		if(GameManager.GetInstance().GetDialogueToggle() == eDialogueToggle.SubtitlesOnly)
			return;
		
		if(m_VoiceOver == null)
		{
			m_VoiceOver = gameObject.AddComponent<AudioSource>();
			m_VoiceOver.playOnAwake = false;
		}
		else
		{
			// Clearing the old clip matters: if the lookup below fails, the clip stays null, and
			// ShowText and Update treat that as a line without voice.
			m_VoiceOver.Stop();
			m_VoiceOver.clip = null;
		}

		string audioName = LocalizationManager.GetAudioFileName(stringID);
		if(audioName != string.Empty)
		{
			// Lookup order: first VO/VO_Tut, then a folder named after the first five characters
			// of the name, then VO/SFX for names starting with SFX_. For example, ABCDE_01 tries
			// VO/VO_Tut/ABCDE_01 and then VO/ABCDE/ABCDE_01.
			m_VoiceOver.clip = Resources.Load("VO/VO_Tut/" + audioName) as AudioClip;
			
			if(m_VoiceOver.clip == null)
			{
				// Names that reach this fallback need at least five characters, because
				// Substring(0, 5) throws on shorter ones.
				string strChapDir = audioName.Substring(0, 5);
				m_VoiceOver.clip = Resources.Load("VO/" + strChapDir + "/" + audioName) as AudioClip;
				if(m_VoiceOver.clip == null && audioName.StartsWith("SFX_"))
				{
					m_VoiceOver.clip = Resources.Load("VO/SFX/" + audioName) as AudioClip;
				}
			}
		}
		
		if(m_VoiceOver.clip != null)
		{
			m_VoiceOver.Play();
		}
	}
}
