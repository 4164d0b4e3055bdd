/*
 * Keeps one persistent manager alive across scene loads. It spawns the shared UI, pointer,
 * purchase and game-data objects as its own children, runs the timed iris transition between
 * scenes, and saves and restores game state as XML locally and as one delimited string in the
 * cloud. It also keeps player options in PlayerPrefs. LoadScene and LoadSavedGame only start a
 * TransitionOut and record what to load. OnGUI counts the transition down, and when it drops below
 * zero it calls ExecuteLoadScene or ExecuteLoadSavedGame, chosen by m_LoadState. After the level
 * loads, OnLevelWasLoaded spawns the player controller for in-game scenes.
 */
using UnityEngine;
using System.Text;
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Text.RegularExpressions;

// --------------------------------------------
//
// Manage persistent Game systems
//
// --------------------------------------------
public class GameManager : MonoBehaviour
{
	
	/// <summary>
	/// Length in seconds of each iris transition. OnGUI counts m_TransitionCountdown down from this
	/// value and also divides by it to scale the iris.
	/// </summary>
	public const float m_TransitionTime = 0.5f;
	/// <summary>
	/// At the fullest point of a transition the iris square is this many screen widths wide. With a
	/// width of 1000 px it grows to 1300 px.
	/// </summary>
	private const float m_MaxIrisScale = 1.3f;

	public const eVerbState m_DefaultVerbState = eVerbState.Say;
	
	/// <summary>
	/// Set by the first Awake. Any later GameManager destroys its own GameObject, so GetInstance
	/// always returns the first one.
	/// </summary>
	private static GameManager m_Instance;
    /// <summary>
    /// Compared with the stored "version" preference in delPrefsOnNewVersion. Any change to this
    /// string wipes PlayerPrefs on the next start.
    /// </summary>
    public String m_VersionString = string.Empty;
	
	// game data
	public GameObject m_GameDataPrefab;
	/// <summary>
	/// Replaced by a fresh prefab instance in StartNewGame. The old one is destroyed immediately.
	/// </summary>
	private GameObject m_GameData;

	// custom pointer
	public GameObject m_CustomPointerPrefab;
	private CustomPointer m_CustomPointer;

	public GameObject m_OptionsPanelPrefab;
	public GameObject m_SaveLoadPanelPrefab;

	public GameObject m_UIManagerPrefab;

	public GameObject m_PlayerControllerPrefab;

	public Texture2D m_IrisingShape;
	public Texture2D m_IrisBorder;
	public Texture2D m_Hourglass;

	// input control
	public GameObject m_BlockInput;
	public GameObject m_ConfirmationBoxPrefab;
	private ConfirmationBox m_ConfirmationBox;

	public GameObject m_AchievementPanelPrefab;

	public GameObject m_IAPManager;

	/// <summary>
	/// Selects what OnGUI does each repaint: nothing when Normal, otherwise draw the iris and count
	/// down.
	/// </summary>
	private eSceneState m_SceneState;
	
	/// <summary>
	/// Set by LoadScene and used by ExecuteLoadScene once the transition out ends. It is cleared
	/// after the level load is requested.
	/// </summary>
	private String m_LoadingSceneName = string.Empty;

	/// <summary>
	/// Zero means no sample has been taken yet, so the first Update only records the time and
	/// leaves m_RealDeltaTime at zero.
	/// </summary>
	private float m_LastRealTime = 0f;
	/// <summary>
	/// Measured from Time.realtimeSinceStartup, which ignores Time.timeScale. It keeps advancing
	/// while OnApplicationFocus has set the scale to zero.
	/// </summary>
	private float m_RealDeltaTime = 0f;
	/// <summary>
	/// Seconds left in the current transition. It is reset by SetSceneState and decreased per
	/// repaint in OnGUI.
	/// </summary>
	private float m_TransitionCountdown = 0f;

	/// <summary>
	/// The verb state captured by LoadScene just before leaving a scene. It is forced to Look for
	/// new games or when no PlayerController exists.
	/// </summary>
	private eVerbState m_LastSceneVerbState = eVerbState.Look;

	private bool m_CurrentSceneInGame = false;

	private bool m_GamePurchased = false;

	/// <summary>
	/// Tells OnGUI which loader to run when a transition out finishes. NewGame becomes InGame
	/// inside ExecuteLoadScene.
	/// </summary>
	private eLoadState m_LoadState = eLoadState.InGame;	// assume we're just starting off in a game scene

	/// <summary>
	/// The save name passed to LoadSavedGame. ExecuteLoadSavedGame reads it to find the file or
	/// cloud entry, then clears it.
	/// </summary>
	private String m_LoadingSaveName = String.Empty;

	/// <summary>
	/// Filled from the save's VerbState element by ExecuteLoadSavedGame.
	/// </summary>
	private eVerbState m_LoadVerbState;

	/// <summary>
	/// True only when the last loaded save contained a LarryPosition element.
	/// </summary>
	private bool m_LoadLarryFromSave = false;

	private Vector3 m_LoadLarryPosition = Vector3.zero;

	public enum eLoadState
	{
		InGame = 0,
		SavedGame = 1,
		NewGame = 2
	};

	/// <summary>
	/// The enum names double as PlayerPrefs keys through ToString. LoadSavedPreferences casts 0 up
	/// to count-1 back to this enum, so the values must stay contiguous from zero.
	/// </summary>
	private enum eOptions
	{
		Volume = 0,
		MusicOn = 1,
		DialogueToggle = 2,
		DialogueAutoAdvOn = 3,
		LastAgeQuestionNum = 4,
		HighlightTutorial = 5,
		HighlightNewGame = 6
	};

	/// <summary>
	/// These defaults stay in effect for any option whose key is absent from PlayerPrefs.
	/// </summary>
	private float m_Volume = 1.0f;
	private bool m_MusicOn = true;
	private eDialogueToggle m_DialogueToggle = eDialogueToggle.VoiceOnly;
	private bool m_DialogueAutoAdvOn = true;
	private int m_LastAgeQuestionNum;
	private bool m_HighlightTutorial = true;
	private bool m_HighlightNewGame = true;

	/// <summary>
	/// Decided once in Awake by SetDeviceSize.
	/// </summary>
	private bool m_IsSmallDevice;

	public AudioSource m_ButtonOverSFX;
	public AudioSource m_ButtonClickSFX;
    bool isLogged=false;
    bool getCloud =false;
    bool check = false;
    string str;
    bool save = false;
    /// <summary>
    /// Set by LoadSavedGame to tell ExecuteLoadSavedGame whether to read the XML from
    /// SaveLoadMenu's cloud list instead of a local file.
    /// </summary>
    bool loadFromCloud = false;
	#region Unity

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        else
        {
            Destroy(gameObject);
            Debug.LogWarning("Tried to create another GameManager.");
        }
		// Runs on every instance, including a duplicate whose destruction has only been scheduled.
		SetDeviceSize();
    }

	public static GameManager GetInstance()
	{
		return m_Instance;
	}

	void Start()
	{
		// Runs before LoadSavedPreferences, so options wiped for a new version are not read back
		// into the fields.
		delPrefsOnNewVersion();
        
		GooglePlusManager.Instance.Authenticate();
        
	    // Keeps this object, and every child parented to it below, alive across
	    // Application.LoadLevel calls.
	    DontDestroyOnLoad(gameObject);
        
		LoadSavedPreferences();

	    AddUIManager();

		// instantiate custom pointer

		GameObject goPointerClone = Instantiate(m_CustomPointerPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// Parenting each instance to the manager is what carries it through scene loads with the
		// manager.
		goPointerClone.transform.parent = gameObject.transform;
		m_CustomPointer = goPointerClone.GetComponent<CustomPointer>();

		// instantiate confirmation component
		
        goPointerClone = Instantiate(m_ConfirmationBoxPrefab) as GameObject;
		goPointerClone.transform.parent = gameObject.transform;
		m_ConfirmationBox = goPointerClone.GetComponent<ConfirmationBox>();

        // instantiate OptionsPanel

		goPointerClone = Instantiate(m_OptionsPanelPrefab) as GameObject;
		goPointerClone.transform.parent = gameObject.transform;

		// instantiate SaveLoadPanel

		goPointerClone = Instantiate(m_SaveLoadPanelPrefab) as GameObject;
		goPointerClone.transform.parent = gameObject.transform;

		// instantiate AchievementPanel

		goPointerClone = Instantiate(m_AchievementPanelPrefab) as GameObject;
		goPointerClone.transform.parent = gameObject.transform;



		goPointerClone = Instantiate(m_IAPManager) as GameObject;
		goPointerClone.transform.parent = gameObject.transform;

		// instantiate game data

		m_GameData = Instantiate(m_GameDataPrefab) as GameObject;
		m_GameData.transform.parent = gameObject.transform;
    
		// OnLevelWasLoaded is not raised for the scene already open at startup. When play begins
		// directly in a Room scene, the in-game flag and the player controller are set up here
		// instead.
		if( Application.loadedLevelName.StartsWith( "Room" ) )
		{
			m_CurrentSceneInGame = true;
			ShowDefaultPointer(false);
			LoadForGameScene();
		}
    }

    void delPrefsOnNewVersion()
    {
        // The current version string is the default, so a first run with no stored key counts as
        // the same version and nothing is deleted.
        String prevVersion = PlayerPrefs.GetString("version", m_VersionString);

        if (prevVersion != m_VersionString)
        {
            Debug.Log("deleted");
			// Only the purchase flag survives the wipe. It is written back right after DeleteAll,
			// and every other preference falls back to its default.
			if( PlayerPrefs.GetString("GameIsBought") == "true")
			{
				PlayerPrefs.DeleteAll();
				PlayerPrefs.SetString("GameIsBought", "true");
			}
			else
			{
				PlayerPrefs.DeleteAll();
			}
        }
        PlayerPrefs.SetString("version", m_VersionString);
    }
	
	void Update()
	{
		// Samples unscaled time once per frame, so GetRealDeltaTime gives the previous frame's
		// real length.
		if( m_LastRealTime == 0f )
		{
			m_LastRealTime = Time.realtimeSinceStartup;
		}
		else
		{
			float currRealTime = Time.realtimeSinceStartup;
			
			m_RealDeltaTime = currRealTime - m_LastRealTime;
			
			m_LastRealTime = currRealTime;
		}

		// Polled every frame so the back key is checked even while time is scaled to zero.
		ProcessAndroidBackButton();
	}

	#endregion Unity

	#region Accessors

	public float GetRealDeltaTime()
	{
		return m_RealDeltaTime;
	}

	public ConfirmationBox GetConfirmationBox()
	{
		return m_ConfirmationBox;
	}
	#endregion Accessors

	#region Public
	
	public bool IsGamePurchased()
	{
		return m_GamePurchased;
	}

	/// <summary>
	/// Sets the flag and mirrors it into GameVariables as b.ToString(). Unlike PurchaseGame, it
	/// does not touch the GameIsBought preference.
	/// </summary>
	public void LoadGamePurchase(bool b)
	{
		m_GamePurchased = b;
		GameVariables.GetInstance().UpdateString(eGameVariable.GameIsBougth, b.ToString());
		Debug.Log("Game purchased  " + m_GamePurchased);
	}
	/// <summary>
	/// Writes the purchase to the field, the game variable and the GameIsBought preference.
	/// delPrefsOnNewVersion keeps that preference through a version wipe.
	/// </summary>
	public void PurchaseGame()
	{
		m_GamePurchased = true;
		GameVariables.GetInstance().UpdateString(eGameVariable.GameIsBougth, "true");
		PlayerPrefs.SetString("GameIsBought", "true");
	}
	
	/// <summary>
	/// Turns each char into its uppercase hex code, then writes the decimal ASCII code of every hex
	/// digit. Example: "true" becomes hex "74727565", then "5552555055535453".
	/// </summary>
	public string CodeString(string s)
	{
		// A null start is fine because string concatenation treats null as empty.
		string str = null;
		foreach(char c in s)
		{
			int value = (int)c;
			// {0:X} adds no padding, so only codes 0x10–0xFF give the two digits that DecodeString
			// expects per char.
			str += string.Format("{0:X}", value);
		}
		// Hex digits '0'–'9' and 'A'–'F' have ASCII codes 48–57 and 65–70. Each byte therefore
		// prints as exactly two decimal digits.
		byte[] bytes = System.Text.ASCIIEncoding.ASCII.GetBytes(str);
		
		str = null;
		foreach (byte btr in bytes)
		{
			str += btr.ToString();
		}
		
		return str;
	}	
	
	/// <summary>
	/// Reverses CodeString. Each two decimal digits become one byte, the bytes are read as ASCII
	/// hex text, and each two hex digits become one char. Example: "5552555055535453" → bytes
	/// 55,52,55,50,55,53,54,53 → "74727565" → "true".
	/// </summary>
	public string DecodeString(string s)
	{
		string hexval = null;
		// Integer division drops a trailing odd digit.
		byte[] bytes = new byte[s.Length / 2];
		hexval = null;
		for (int i = 0; i < bytes.Length; i++)
			
		{
			// Char plus string concatenates, so s[i*2] and s[i*2+1] form a two-digit decimal text
			// before parsing.
			int value = int.Parse(s[i * 2] + s[i * 2 + 1].ToString());
			bytes[i] = (byte)(value);
		}
		
		hexval = System.Text.ASCIIEncoding.ASCII.GetString(bytes);
		
		
		string convcharstring = string.Empty;
		hexval = hexval.Replace(" ", string.Empty);
		// Consumes two hex digits per pass. The text must have even length, or the final
		// Substring(2, …) throws.
		for (; hexval.Length > 0; hexval = hexval.Substring(2, hexval.Length-2))
		{
			convcharstring += System.Convert.ToChar(System.Convert.ToUInt32(hexval.Substring(0, 2),16)).ToString();
		}
		return convcharstring;
	}

	public bool ForTouchInput()
	{
		// Touch input is reported only for Android and iPhone players.
		if( RuntimePlatform.Android == Application.platform || RuntimePlatform.IPhonePlayer == Application.platform )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Losing focus sets Time.timeScale to zero, which freezes scaled time, including the
	/// Time.deltaTime that drives transitions.
	/// </summary>
	void OnApplicationFocus(bool focus) {
		if (focus)
			Time.timeScale = 1;
		else
			Time.timeScale = 0;
	}

	public bool IsCurrentSceneInGame()
	{
		return m_CurrentSceneInGame;
	}

	#endregion Public

	#region Rendering + Overrides

	void OnGUI()
	{
		// OnGUI runs once per GUI event. Acting only on Repaint draws once and subtracts
		// Time.deltaTime once per frame instead of once per event.
		if( Event.current.type != EventType.Repaint )
		{
			return;
		}
		
		// The pointer is drawn before the iris, so the iris covers it.
		if( null != CustomPointer.GetInstance() )
		{
			CustomPointer.GetInstance().InternalOnGUI();
		}

		if( m_SceneState == eSceneState.Normal )
		{
			// do nothing
		}
		else if( m_TransitionCountdown < 0f )
		{
			if( m_SceneState == eSceneState.TransitionIn )
			{
				// After the iris opens fully, Normal resets the countdown and unblocks input.
				SetSceneState( eSceneState.Normal );
			}
			else
			{
				// finish transition out
				Rect r = new Rect( 0,0, Screen.width, Screen.height );
				
				GUI.color = Color.black;
				GUI.DrawTexture( r, m_IrisBorder );
				GUI.color = Color.white;
                if (m_LoadState == eLoadState.SavedGame)
                {
                    ExecuteLoadSavedGame();
                }
                else
                {
                    ExecuteLoadScene();
                }
			}
		}
		else
		{			
			// Both branches reduce to drawing the iris in any scene except Startup and
			// GameSceneList. Elsewhere the countdown still runs but nothing is drawn.
			if( ( m_SceneState == eSceneState.TransitionOut && IsIrisScene( Application.loadedLevelName ) )
			   || ( m_SceneState == eSceneState.TransitionIn && IsIrisScene( Application.loadedLevelName ) ) )
			{
				GUI.color = Color.black;
				
				float size;
				
				if( m_SceneState == eSceneState.TransitionIn )
				{
					// Opening grows from 0 to 1.3 widths and closing shrinks the same way.
					// Example: width 1000, countdown 0.25 of 0.5 gives 1000 × 1.3 × 0.5 = 650 px
					// either way.
					size = (float)Screen.width * m_MaxIrisScale * ( 1 - ( m_TransitionCountdown / m_TransitionTime ) );
				}
				else
				{
					size = (float)Screen.width * m_MaxIrisScale * ( ( m_TransitionCountdown / m_TransitionTime ) );
				}
				
				// These are the top-left corner of the centred square. Example: 1000×600 screen,
				// size 650 → centerX 175, centerY -25.
				int centerX = ( Screen.width - ( int ) size ) / 2;
				int centerY = ( Screen.height - ( int ) size ) / 2;
				
				Rect r = new Rect( centerX, centerY, size, size );
				
				GUI.DrawTexture( r, m_IrisingShape, ScaleMode.ScaleToFit);
				
				int x,y,width,height;
				// Fills the black strips left and right of the square when it is narrower than the
				// screen. The +1 overlaps the rounding gap. Example: strips of width 176 at x 0
				// and x 825.
				if( centerX > 0 )
				{
					x = 0;
					y = 0;
					width = centerX + 1;
					height = Screen.height + 1;
					r = new Rect( x, y, width, height );
					
					GUI.DrawTexture( r, m_IrisBorder, ScaleMode.StretchToFill );
					
					x = centerX + ( int ) size;
					r = new Rect( x, y, width, height );
					
					GUI.DrawTexture( r, m_IrisBorder, ScaleMode.StretchToFill );
				}
				
				// Fills the strips above and below the square when it is shorter than the screen.
				// No strips are drawn once it overflows vertically.
				if( centerY > 0 )
				{
					x = centerX;
					y = 0;
					width = ( int ) size + 1;
					height = centerY + 1;					
					r = new Rect( x, y, width, height );
					
					GUI.DrawTexture( r, m_IrisBorder, ScaleMode.StretchToFill );
					
					y = centerY + ( int ) size;
					r = new Rect( x, y, width, height );
					
					GUI.DrawTexture( r, m_IrisBorder, ScaleMode.StretchToFill );
				}
				
				GUI.color = Color.white;
			}
            // Scaled delta is used, so a transition stalls while Time.timeScale is zero.
            m_TransitionCountdown -= Time.deltaTime;
		}
	}

	#endregion Rendering + Overrides

	#region Private

	/// <summary>
	/// Only the two named scenes skip the iris. Every other scene name is treated as an iris scene.
	/// </summary>
	private bool IsIrisScene( string sceneName )
	{
		if( sceneName == "Startup" || sceneName == "GameSceneList" )
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Each state change also resets the countdown and the input block. Starting either transition
	/// blocks input for its whole length.
	/// </summary>
	public void SetSceneState( eSceneState sceneState )
	{
		m_SceneState = sceneState;
		
		switch( m_SceneState )
		{
		case eSceneState.Normal:
			m_TransitionCountdown = 0f;
			BlockInput( false );
			break;
		case eSceneState.TransitionIn:
			m_TransitionCountdown = m_TransitionTime;
			BlockInput( true );
			break;
		case eSceneState.TransitionOut:
			m_TransitionCountdown = m_TransitionTime;
			BlockInput( true );
			break;
		}
	}

	public eSceneState GetSceneState()
	{
		return m_SceneState;
	}

	public eVerbState GetLastSceneVerbState()
	{
		return m_LastSceneVerbState;
	}

	public eLoadState GetLoadState()
	{
		return m_LoadState;
	}

	public void SetLoadState( eLoadState loadState )
	{
		m_LoadState = loadState;
	}

	public eVerbState GetLoadVerbState()
	{
		return m_LoadVerbState;
	}

	public bool LoadLarryFromSave()
	{
		return m_LoadLarryFromSave;
	}

	/// <summary>
	/// For five scenes, a loaded position beyond the coordinate limit checked for that scene is
	/// replaced with a fixed position. The replacement is stored back in m_LoadLarryPosition, so
	/// later calls return the same value.
	/// </summary>
	public Vector3 GetLoadLarryPosition()
	{
		String currSceneName = GameVariables.GetInstance().GetString( eGameVariable.CurrentSceneName );

		if( currSceneName == "Room300CasinoExterior" )
		{ 
			if( m_LoadLarryPosition.z > -0.98f )
			{
				m_LoadLarryPosition = new Vector3( 0.3192128f, -7.147736f, -4.67762f );
			}
		}
		else if( currSceneName == "Room500QuikMartExterior" )
		{ 
			if( m_LoadLarryPosition.z > -0.14f )
			{
				m_LoadLarryPosition = new Vector3( -4.116932f, -7.757984f, -2.8771f );
			}
		}
		else if( currSceneName == "Room150BarUpstairsRoom" )
		{ 
			if( m_LoadLarryPosition.z > -1.23f && m_LoadLarryPosition.x > -4.25f )
			{
				m_LoadLarryPosition = new Vector3( -4.678813f, 0.2426233f, -0.5665072f );
			}
		}
		else if( currSceneName == "Room330ElevatorLobby" )
		{
			if( m_LoadLarryPosition.x < -15.5f || m_LoadLarryPosition.x > 15.5f )
			{
				m_LoadLarryPosition = new Vector3( 0.03199089f, -9.834163f, -16.94326f );
			}
		}
		else if( currSceneName == "Room700BackstageAquarium" )
		{
			if( m_LoadLarryPosition.z > -0.5f )
			{
				m_LoadLarryPosition = new Vector3( 6.482773f, 5.585524f, -0.5061316f );
			}
		}

		return m_LoadLarryPosition;
	}

	/// <summary>
	/// Besides toggling the blocker object, it swaps the verb toggle icon to the hourglass while
	/// blocked. When unblocking, VerbMenu.GetInstance must be non-null whenever a VerbMenuToggle
	/// exists.
	/// </summary>
	public void BlockInput( bool block )
	{
        m_BlockInput.SetActive(block);
		
		VerbMenuToggle vmt = VerbMenuToggle.GetInstance();
		
		if( null != vmt )
		{
			if( block )
			{
				vmt.SetButtonIcon( m_Hourglass );
			}
			else
			{
				VerbMenu.GetInstance().ResetSelectedVerbIcon();
			}
		}
	}
	
	public bool IsBlockInputActive()
	{
		// Reports the blocker object's own active flag, not whether it is active in the hierarchy.
		return m_BlockInput.activeSelf;
	}
	
    /// <summary>
    /// DestroyImmediate removes the tagged old manager before the new one is created, so only one
    /// UIManager exists afterwards.
    /// </summary>
    public void AddUIManager()
    {
        GameObject currUIManager = GameObject.FindWithTag("UIManager");

        if (null != currUIManager)
        {
            DestroyImmediate(currUIManager);
        }

        Instantiate(m_UIManagerPrefab);
    }

	/// <summary>
	/// Does not load anything itself. It records the target, applies scene-exit rules and starts
	/// the transition out, and OnGUI calls ExecuteLoadScene when the countdown runs out.
	/// </summary>
	public void LoadScene( String sceneName )
	{
		m_LoadingSceneName = sceneName;

		if( m_LoadState == eLoadState.NewGame )
		{
			// New games always start in Look and skip the scene-exit rules below.
			m_LastSceneVerbState = eVerbState.Look;
		}
		else
		{	
			PlayerController pc = PlayerController.GetInstance();
			
			if( null == pc )
			{
				m_LastSceneVerbState = eVerbState.Look;
			}
			else
			{
				m_LastSceneVerbState = pc.GetVerbState();
			}	
			
			// Leaving Room600DiscoExterior for any scene other than Room610DiscoInterior clears
			// BouncerSawPass. Returning from 610 to 600 sets it and clears CageGuyPresent, unless
			// FawnLocation is CageGuy.
			if( Application.loadedLevelName == "Room600DiscoExterior" && sceneName != "Room610DiscoInterior" )
			{
				GameVariables.GetInstance().UpdateBool( eGameVariable.BouncerSawPass, false );
			}
			else if( Application.loadedLevelName == "Room610DiscoInterior" && sceneName == "Room600DiscoExterior" )
			{
				if( GameVariables.GetInstance().GetInt( eGameVariable.FawnLocation ) != (int)eFawnLocation.CageGuy )
				{
					GameVariables.GetInstance().UpdateBool( eGameVariable.CageGuyPresent, false );
				}
				
				GameVariables.GetInstance().UpdateBool( eGameVariable.BouncerSawPass, true );
			}
		}
	
		if( VerbMenu.GetInstance() != null)
		{
			VerbMenu.GetInstance().Hide();
		}

		SetSceneState( eSceneState.TransitionOut );
		
		// Audio fades toward the destination scene in step with the visual transition.
		AudioManager.GetInstance().FadeOut( sceneName );
	}
	
	/// <summary>
	/// Runs from OnGUI once the transition out has finished, with m_LoadingSceneName already set.
	/// </summary>
	private void ExecuteLoadScene()
	{	
		if( m_LoadState == eLoadState.NewGame )
		{
			// start in game after RoomList is complete
			m_LoadState = eLoadState.InGame;
            GameVariables.GetInstance().UpdateString(eGameVariable.LastSceneName, "");
		}
		else
		{
			// Only Room scenes count as a previous scene. Menu scenes store an empty string.
			if( Application.loadedLevelName.StartsWith( "Room" ) )
			{
				GameVariables.GetInstance().UpdateString( eGameVariable.LastSceneName, Application.loadedLevelName );
			}
			else
			{
				GameVariables.GetInstance().UpdateString( eGameVariable.LastSceneName, string.Empty );
			}
		}

		if( m_LoadingSceneName.StartsWith( "Room" ) )
		{
			m_CurrentSceneInGame = true;
			ShowDefaultPointer(false);
		}
		else
		{
			m_CurrentSceneInGame = false;

			// Only non-Room destinations that skip the iris return to Normal here. For other
			// destinations the scene state is left as it is.
			if( !IsIrisScene( m_LoadingSceneName ) )
			{
				SetSceneState( eSceneState.Normal );
			}

			ShowDefaultPointer(true);
		}

		// CurrentSceneName is set before LoadLevel, so code in the new scene, such as
		// GetLoadLarryPosition, already sees the target name.
		GameVariables.GetInstance().UpdateString( eGameVariable.CurrentSceneName, m_LoadingSceneName );
		Application.LoadLevel( m_LoadingSceneName );
		m_LoadingSceneName = string.Empty;
	}
	
	/// <summary>
	/// Menu scenes get input unblocked on arrival. In-game scenes keep the current block state.
	/// </summary>
	void OnLevelWasLoaded( int level )
	{		
		if( !IsCurrentSceneInGame() )
		{
			BlockInput( false );
		}
		
		LoadForGameScene();
	}

	private void LoadForGameScene()
	{		
		// Only in-game scenes get a PlayerController instance.
		if( IsCurrentSceneInGame() )
		{
			Instantiate( m_PlayerControllerPrefab, Vector3.zero, Quaternion.identity );
		}
	}
	
	public void StartNewGame()
	{
		// NewGame must be set before LoadScene, so that it forces Look, skips the disco rules, and
		// ExecuteLoadScene later clears LastSceneName.
		m_LoadState = eLoadState.NewGame;
		AudioManager.GetInstance().FadeOutAll();
		LoadScene( "Room100BarExterior" );
		// The game data is swapped at once, while the transition out is still running, not when
		// the new scene loads.
		DestroyImmediate( m_GameData );
		m_GameData = Instantiate( m_GameDataPrefab ) as GameObject;
		m_GameData.transform.parent = gameObject.transform;
		DontDestroyOnLoad( m_GameData );
	}
	
    /// <summary>
    /// Writes one XML per save with sections that ExecuteLoadSavedGame finds by tag name. It then
    /// writes a PNG beside it and pushes both to the cloud blob.
    /// </summary>
    public void SaveGame(String saveName, Texture2D saveImage)
    {
		// Achievements and points are flushed first, so the points values stored in GameVariables
		// are current when the variable list is written.
		AchievementsManager.GetInstance().SaveAchievments();
		GameVariables.GetInstance().UpdateString(eGameVariable.InGamePointsEarned, PlayerPrefs.GetString("EarnedPoints"));
		GameVariables.GetInstance().UpdateInt(eGameVariable.InGamePoints, PlayerPrefs.GetInt("InGamePoints"));

		XmlDocument xmlDoc = new XmlDocument();
		
		XmlElement saveGameRoot = (XmlElement)xmlDoc.AppendChild(xmlDoc.CreateElement("SaveGame"));
		
		XmlElement saveElement = (XmlElement)saveGameRoot.AppendChild(xmlDoc.CreateElement("SceneName"));
		saveElement.InnerText = Application.loadedLevelName;

		// PlayerController.GetInstance must be non-null here. Only the Larry object may be
		// missing, and then the position element is omitted.
		GameObject go = PlayerController.GetInstance().GetLarryObject();

		if( null != go )
		{
			Vector3 pos = go.transform.position;
			
			// If the culture writes floats with a decimal comma, components are joined with ';'.
			// Otherwise ',' is used. Example: "1,5;2;3" versus "1.5,2,3"; the loader picks the
			// split character the same way.
			String tst = pos.x + " ";
			
			if( tst.Contains( "," ) )
			{
				saveElement = (XmlElement)saveGameRoot.AppendChild(xmlDoc.CreateElement("LarryPosition"));
				saveElement.InnerText = pos.x + ";" + pos.y + ";" + pos.z;
			}
			else
			{		
				saveElement = (XmlElement)saveGameRoot.AppendChild(xmlDoc.CreateElement("LarryPosition"));
				saveElement.InnerText = pos.x + "," + pos.y + "," + pos.z;
			}
		}

		saveElement = (XmlElement)saveGameRoot.AppendChild(xmlDoc.CreateElement("VerbState"));
		saveElement.InnerText = PlayerController.GetInstance().GetLastValidVerbState().ToString();

		// VariableStatusList
		saveElement = (XmlElement)saveGameRoot.AppendChild(xmlDoc.CreateElement("GameVariablesList"));
				
		foreach( GameVariables.VariableStatus gvs in GameVariables.GetInstance().GetVariableList() )
		{
			// Only the GameIsBougth variable has its string passed through CodeString. An empty
			// value is replaced by the current purchase flag as text before encoding.
			if( gvs.varID == eGameVariable.GameIsBougth )
			{
				XmlElement vsElement = (XmlElement)saveElement.AppendChild(xmlDoc.CreateElement("VariableStatus"));
				
				vsElement.SetAttribute("varID", gvs.varID.ToString());
				vsElement.SetAttribute("varBool", gvs.varBool.ToString());
				vsElement.SetAttribute("varInt", gvs.varInt.ToString());
				vsElement.SetAttribute("varFloat", gvs.varFloat.ToString());

				Debug.Log("--- test ----" + gvs.varString + " " + gvs.varString.Length);
				if( gvs.varString.Length == 0)
				{
					vsElement.SetAttribute("varString", CodeString(IsGamePurchased().ToString()));
				}
				else
				{
					vsElement.SetAttribute("varString", CodeString(gvs.varString));
				}
			}
			else
			{
				XmlElement vsElement = (XmlElement)saveElement.AppendChild(xmlDoc.CreateElement("VariableStatus"));
				
				vsElement.SetAttribute("varID", gvs.varID.ToString());
				vsElement.SetAttribute("varBool", gvs.varBool.ToString());
				vsElement.SetAttribute("varInt", gvs.varInt.ToString());
				vsElement.SetAttribute("varFloat", gvs.varFloat.ToString());
				vsElement.SetAttribute("varString", gvs.varString);				
			}
		}

		// InventoryItemStateList
		saveElement = (XmlElement)saveGameRoot.AppendChild(xmlDoc.CreateElement("InventoryItemsList"));
				
		foreach( InventoryManager.InventoryItem iItem in InventoryManager.GetInstance().GetInventoryItemsList() )
		{
			XmlElement iiElement = (XmlElement)saveElement.AppendChild(xmlDoc.CreateElement("InventoryItemState"));
			
			iiElement.SetAttribute("itemID", iItem.itemID.ToString());
			iiElement.SetAttribute("itemState", iItem.itemState.ToString());
		}

		// LeftyHintsArray
		saveElement = (XmlElement)saveGameRoot.AppendChild(xmlDoc.CreateElement("LeftyHintsArray"));

		// arrayID is written for reference. The loader ignores it and restores hints in document
		// order.
		int index = 0;
		foreach( LeftyHints.Hint hint in LeftyHints.GetInstance().GetHintsArray() )
		{
			XmlElement lhElement = (XmlElement)saveElement.AppendChild(xmlDoc.CreateElement("LeftyHintStatus"));
			
			lhElement.SetAttribute("arrayID", index.ToString());
			lhElement.SetAttribute("enabled", hint.enabled.ToString());
			lhElement.SetAttribute("purchased", hint.purchased.ToString());
			index++;
		}

		// MadLibsArray
		saveElement = (XmlElement)saveGameRoot.AppendChild(xmlDoc.CreateElement("MadLibsArray"));
		
		index = 0;
		foreach( String answer in MadLibs.GetInstance().GetMadLibsArray() )
		{
			XmlElement mlElement = (XmlElement)saveElement.AppendChild(xmlDoc.CreateElement("MadLibsAnswer"));
			
			// The enum ID is derived from the array position, so the MadLibs array order must
			// match the eMadLibs values.
			eMadLibs madLibsID = (eMadLibs)index;
			
			mlElement.SetAttribute("madLibsID", madLibsID.ToString());
			mlElement.SetAttribute("answer", answer);
			index++;
		}

		// PunchlinesArray
		saveElement = (XmlElement)saveGameRoot.AppendChild(xmlDoc.CreateElement("PunchlinesArray"));
		
		index = 0;
		foreach( ComedianPunchlines.PunchlineStatus ps in ComedianPunchlines.GetInstance().GetPunchlinesArray() )
		{
			XmlElement pElement = (XmlElement)saveElement.AppendChild(xmlDoc.CreateElement("PunchlineStatus"));
			
			pElement.SetAttribute("arrayID", index.ToString());
			pElement.SetAttribute("heardIt", ps.heardIt.ToString());
			index++;
		}

		// Save the XML Node from the xmlDoc XML Document.
        FileStream fShSave = new FileStream
            (Application.persistentDataPath + "/" + saveName + ".xml", FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
		
		xmlDoc.Save(fShSave);
		
		fShSave.Close();

        byte[] bytes = saveImage.EncodeToPNG();

        File.WriteAllBytes(Application.persistentDataPath + "/" + saveName + ".png", bytes);

        Debug.Log(" -- save to cloud " + xmlDoc.InnerText);
        SaveToCloud(saveName, bytes, xmlDoc);
	}

    /// <summary>
    /// The cloud blob is a flat "/IsI/"-separated list of four-field records: name.xml, timestamp,
    /// XML text and Base64 PNG. Records whose first field contains saveName are dropped, and the
    /// new record is placed first.
    /// </summary>
    private void SaveToCloud(string saveName, byte[] savePNG, XmlDocument saveXML)
    {
        if (SocialManager.instance.IsInternetConnected() && GooglePlusManager.Instance.Authenticated)
        {
            String str = SaveLoadMenu.GetInstance().StringFromCloud;
            if (null == str)
            {
                str = String.Empty;
            }

            string[] strArray = Regex.Split(str, "/IsI/");
            // A blob ending in "/IsI/" splits into one extra empty element, which integer division
            // discards. Example: 9 parts → 2 records.
            int num = strArray.Length / 4;
            Debug.Log(" num - " + num + " str = " + str + " name test" + saveName);
            str = null;
            for (int i = 0; i < num; i++)
            {
                if (strArray[i * 4].Contains(saveName))
                {
                    continue;
                }
                else
                {
                    str += strArray[i * 4] + "/IsI/" + strArray[i * 4 + 1] + "/IsI/" + strArray[i * 4 + 2] + "/IsI/" + strArray[i * 4 + 3] + "/IsI/";
                }
            }

            // Appending to null works because concatenation treats null as empty, so the new
            // record is never null by this point.
            String save = null;
            save += saveName + ".xml/IsI/";
            save += System.DateTime.Now.ToString() + "/IsI/";

            StringWriter wrt = new StringWriter();
            XmlTextWriter xmlText = new XmlTextWriter(wrt);
            saveXML.WriteTo(xmlText);
            Debug.Log(wrt.ToString());
            save += wrt + "/IsI/";
            save += Convert.ToBase64String(savePNG) + "/IsI/";
            save += str;
            Debug.Log("Save File "+save);
            if (save != null)
            {
                // The blob is encoded with Encoding.Default before upload.
                GooglePlusManager.Instance.SaveToCloud(Encoding.Default.GetBytes(save), 0);
            }
        }
    }

	/// <summary>
	/// A local XML file takes priority. Otherwise a save listed in SaveLoadMenu.NameList is loaded
	/// from the cloud, but only when online. If neither applies, nothing happens.
	/// </summary>
	public void LoadSavedGame(String saveName)
	{
        Debug.Log(saveName);
        if (File.Exists(Application.persistentDataPath + "/" + saveName + ".xml"))
        {
            AudioManager.GetInstance().FadeOutAll();
            InventoryManager.GetInstance().DeselectItem();
            m_LoadState = GameManager.eLoadState.SavedGame;
            m_LoadingSaveName = saveName;
            loadFromCloud = false;
            SetSceneState( eSceneState.TransitionOut );
        }
        else if (SaveLoadMenu.GetInstance().NameList.Contains(saveName+".xml") && SocialManager.instance.IsInternetConnected())
        {
            m_LoadState = GameManager.eLoadState.SavedGame;
            m_LoadingSaveName = saveName;
            SetSceneState( eSceneState.TransitionOut );
            loadFromCloud = true;
        }
	}
	
	/// <summary>
	/// Called from OnGUI after the transition out. It restores every system from the XML and then
	/// loads the saved scene.
	/// </summary>
	private void ExecuteLoadSavedGame()
	{
        m_CurrentSceneInGame = true;
		// Create an XmlDocument.		
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, the XmlDocument does not fetch external DTDs or entities while
		// parsing.
		xmlDoc.XmlResolver = null;
        if (loadFromCloud)
        {
            // NameList and XmlList are used as parallel lists. The name's index in one selects the
            // XML text in the other.
            xmlDoc.LoadXml(SaveLoadMenu.GetInstance().XmlList[SaveLoadMenu.GetInstance().NameList.IndexOf(m_LoadingSaveName+".xml")]);
            loadFromCloud = false;
        }
        else
        {
            // Load the XmlDocument from file.
            using (FileStream fShLoad = new FileStream
                (Application.persistentDataPath + "/" + m_LoadingSaveName + ".xml", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                xmlDoc.Load(fShLoad);
            }

        }
		// Get the single node form the Xml.
		XmlNodeList saveNodeList = xmlDoc.GetElementsByTagName( "SceneName" );
		
		// A SceneName element is required. The code reads the first match without checking the
		// count.
		String sceneName = saveNodeList[0].InnerText;
		
		// Get the single node form the Xml.
		saveNodeList = xmlDoc.GetElementsByTagName( "LarryPosition" );
		
		if( saveNodeList.Count == 0 )
		{
			m_LoadLarryFromSave = false;
		}
		else
		{
			m_LoadLarryFromSave = true;
			
			String[] posStrArr;
			
			// The separator is chosen the same way SaveGame chose it. float.Parse uses the current
			// culture, so the decimal format must match the device that saved.
			if( saveNodeList[0].InnerText.Contains( ";" ) )
			{
				posStrArr = saveNodeList[0].InnerText.Split(';');
			}
			else
			{
				posStrArr = saveNodeList[0].InnerText.Split(',');
			}
			
			m_LoadLarryPosition = new Vector3( float.Parse( posStrArr[0] ), float.Parse( posStrArr[1] ), float.Parse( posStrArr[2] ) );
		}
		
		// Get the single node form the Xml.
		saveNodeList = xmlDoc.GetElementsByTagName( "VerbState" );
		
		m_LoadVerbState = ( eVerbState )Enum.Parse( typeof(eVerbState), saveNodeList[0].InnerText );
		
		// Get the single node form the Xml.		
		saveNodeList = xmlDoc.GetElementsByTagName( "VariableStatus" );
		
		foreach( XmlNode node in saveNodeList )
		{
			XmlElement xElement = ( XmlElement )node;

			// Entries whose varID is not a name in eGameVariable are skipped rather than failing
			// the whole load.
			if( Enum.IsDefined( typeof(eGameVariable), xElement.GetAttribute( "varID" ) ) )
			{
				GameVariables.VariableStatus varStatus = new GameVariables.VariableStatus();			
				varStatus.varID = ( eGameVariable )Enum.Parse( typeof(eGameVariable), xElement.GetAttribute( "varID" ) );			
				varStatus.varBool = Boolean.Parse( xElement.GetAttribute( "varBool" ) );
				varStatus.varInt = int.Parse( xElement.GetAttribute( "varInt" ) );
				varStatus.varFloat = float.Parse( xElement.GetAttribute( "varFloat" ) );

				// For GameIsBougth, the string is decoded only when the game is not yet purchased
				// and the device is offline. Otherwise varString keeps its default, and a decoded
				// "true" also sets the GameIsBought preference.
				if( varStatus.varID == eGameVariable.GameIsBougth )
				{
					if( !IsGamePurchased() && !SocialManager.instance.IsInternetConnected())
					{
						varStatus.varString = DecodeString( xElement.GetAttribute( "varString" ));
						if( varStatus.varString == "true")
						{
							PlayerPrefs.SetString("GameIsBought", "true");
						}
					}
				}
				else
				{
					varStatus.varString = xElement.GetAttribute( "varString" );
				}

				GameVariables.GetInstance().SetVariableStatus( varStatus );
			}
		}

		// Get the single node form the Xml.		
		saveNodeList = xmlDoc.GetElementsByTagName( "InventoryItemState" );
		
		foreach( XmlNode node in saveNodeList )
		{
			XmlElement xElement = ( XmlElement )node;

			// An entry is applied only when both its item and its state name match enum members.
			if( Enum.IsDefined( typeof(eInventoryItem), xElement.GetAttribute( "itemID" ) )
			   && Enum.IsDefined( typeof(eInventoryItemState), xElement.GetAttribute( "itemState" ) ) )
			{
				eInventoryItem invID = ( eInventoryItem )Enum.Parse( typeof(eInventoryItem), xElement.GetAttribute( "itemID" ) );
				eInventoryItemState invState = ( eInventoryItemState )Enum.Parse( typeof(eInventoryItemState), xElement.GetAttribute( "itemState" ) );
				
				InventoryManager.GetInstance().SetItemState( invID, invState );
			}
		}

		// Get the single node form the Xml.		
		saveNodeList = xmlDoc.GetElementsByTagName( "LeftyHintStatus" );
		
		int index = 0;
		foreach( XmlNode node in saveNodeList )
		{
			XmlElement xElement = ( XmlElement )node;

			// Hints and punchlines are restored by document order, so the save must list them in
			// array order.
			LeftyHints.GetInstance().SetHintStatus( index++, 
			                                       Boolean.Parse( xElement.GetAttribute( "enabled" ) ), 
			                                       Boolean.Parse( xElement.GetAttribute( "purchased" ) ) );
		}

		// Get the single node form the Xml.		
		saveNodeList = xmlDoc.GetElementsByTagName( "MadLibsAnswer" );
		
		foreach( XmlNode node in saveNodeList )
		{
			XmlElement xElement = ( XmlElement )node;

			eMadLibs madLibsID =  ( eMadLibs )Enum.Parse( typeof(eMadLibs), xElement.GetAttribute( "madLibsID" ) );

			MadLibs.GetInstance().SetString( madLibsID, xElement.GetAttribute( "answer" ) );
		}

		// Get the single node form the Xml.		
		saveNodeList = xmlDoc.GetElementsByTagName( "PunchlineStatus" );
		
		index = 0;
		foreach( XmlNode node in saveNodeList )
		{
			XmlElement xElement = ( XmlElement )node;
			
			ComedianPunchlines.GetInstance().SetPunchlineStatus( index++, 
			                                                    Boolean.Parse( xElement.GetAttribute( "heardIt" ) ) );
		}

		ShowDefaultPointer(false);
		GameVariables.GetInstance().UpdateString( eGameVariable.CurrentSceneName, sceneName );
        // Points and achievements reload after the variables are restored.
        InGamePointsManager.instance.LoadEarnedPoints();
        AchievementsManager.GetInstance().LoadAchievments();

        // The purchase flag is taken from the restored variable only when the game is not already
        // marked purchased.
        if (!IsGamePurchased())
        {
            if (GameVariables.GetInstance().GetString(eGameVariable.GameIsBougth) == "true")
            {
                LoadGamePurchase(true);
            }
            else
            {
                LoadGamePurchase(false);
            }
        }
		// The m_LoadLarryFromSave, position and verb-state fields set above stay available for the
		// new scene to read.
		Application.LoadLevel( sceneName );
		m_LoadingSaveName = string.Empty;
	}

	/// <summary>
	/// Only the local XML and PNG files are removed, and the cloud blob is unchanged. File.Delete
	/// does not throw when a file is absent.
	/// </summary>
	public void DeleteSavedGame(String saveName)
	{
		File.Delete( Application.persistentDataPath + "/" + saveName + ".xml" );
		File.Delete( Application.persistentDataPath + "/" + saveName + ".png" );
	}

	/// <summary>
	/// Returns true as soon as any VerbOverrideBase component on the object reports IsValid.
	/// </summary>
	public bool HasValidVerbOverrideBase(GameObject go)
	{
		VerbOverrideBase[] verbArray = go.GetComponents<VerbOverrideBase>();
		
		for( int i = 0; i < verbArray.Length; ++i )
		{
			if( verbArray[i].IsValid() )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Tries the components in order and returns the first whose StartVerbActions returns true.
	/// Later components are not tried, and null means none started.
	/// </summary>
	public VerbOverrideBase DoVerbOverrideBase(GameObject go)
	{
		VerbOverrideBase[] verbArray = go.GetComponents<VerbOverrideBase>();
		
		for( int i = 0; i < verbArray.Length; ++i )
		{
			if( verbArray[i].StartVerbActions() )
			{
				return verbArray[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// update=false applies the value without rewriting the preference, which LoadSavedPreferences
	/// relies on.
	/// </summary>
	public void SetVolume( float volume, bool update = true )
	{
		m_Volume = volume;
		
		AudioListener.volume = m_Volume;
		
		if( update )
		{
			PlayerPrefs.SetFloat( eOptions.Volume.ToString(), m_Volume );
		}
	}
	
	public float GetVolume()
	{
		return m_Volume;
	}
	
	public void SetMusicOn( bool musicOn, bool update = true )
	{
		m_MusicOn = musicOn;
		
		AudioManager.GetInstance().SetMusicOn( m_MusicOn );
		
		if( update )
		{
			PlayerPrefs.SetString( eOptions.MusicOn.ToString(), m_MusicOn.ToString() );
		}
	}
	
	public bool IsMusicOn()
	{
		return m_MusicOn;
	}
	
	public void SetDialogueToggle( eDialogueToggle dialogueToggle, bool update = true )
	{
		m_DialogueToggle = dialogueToggle;
		
		if( update )
		{
			PlayerPrefs.SetString( eOptions.DialogueToggle.ToString(), m_DialogueToggle.ToString() );
		}
	}
	
	public eDialogueToggle GetDialogueToggle()
	{
		return m_DialogueToggle;
	}
	
	public void SetDialogueAutoAdvOn( bool dialogueAutoAdvOn, bool update = true )
	{
		m_DialogueAutoAdvOn = dialogueAutoAdvOn;
		
		if( update )
		{
			PlayerPrefs.SetString( eOptions.DialogueAutoAdvOn.ToString(), m_DialogueAutoAdvOn.ToString() );
		}
	}
	
	public bool IsDialogueAutoAdvOn()
	{
		return m_DialogueAutoAdvOn;
	}
	
	public void SetLastAgeQuestionNum( int qNum, bool update = true )
	{
		m_LastAgeQuestionNum = qNum;
		
		if( update )
		{
			PlayerPrefs.SetInt( eOptions.LastAgeQuestionNum.ToString(), m_LastAgeQuestionNum );
		}
	}
	
	public int GetLastAgeQuestionNum()
	{
		return m_LastAgeQuestionNum;
	}
	
	/// <summary>
	/// Saved immediately with no update flag. Once disabled, the highlight stays off for later
	/// runs.
	/// </summary>
	public void DisableHighlightTutorial()
	{
		m_HighlightTutorial = false;
		PlayerPrefs.SetString( eOptions.HighlightTutorial.ToString(), m_HighlightTutorial.ToString() );
	}
	
	public bool HighlightTutorial()
	{
		return m_HighlightTutorial;
	}

	public void DisableHighlightNewGame()
	{
		m_HighlightNewGame = false;
		PlayerPrefs.SetString( eOptions.HighlightNewGame.ToString(), m_HighlightNewGame.ToString() );
	}
	
	public bool HighlightNewGame()
	{
		return m_HighlightNewGame;
	}
	
	public void SavePreferences()
	{
		// PlayerPrefs.Save flushes the pending preference writes to storage.
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Any option without a stored key keeps its field default. Boolean.Parse accepts the
	/// "True"/"False" text that bool.ToString wrote.
	/// </summary>
	private void LoadSavedPreferences()
	{		
		for( int i = 0; i < Enum.GetValues( typeof(eOptions) ).Length; i++ )
		{
			eOptions optionVar = (eOptions)i;
			
			if( PlayerPrefs.HasKey( optionVar.ToString() ) )
			{
				switch( optionVar )
				{
				case GameManager.eOptions.Volume:
					float volume = PlayerPrefs.GetFloat( optionVar.ToString() );
					SetVolume( volume, false );
					break;
				case GameManager.eOptions.MusicOn:
					bool musicOn = Boolean.Parse( PlayerPrefs.GetString( optionVar.ToString() ) );
					SetMusicOn( musicOn, false );
					break;
				case GameManager.eOptions.DialogueToggle:					
					eDialogueToggle dialogueToggle = (eDialogueToggle)Enum.Parse( typeof(eDialogueToggle), PlayerPrefs.GetString( optionVar.ToString() ) );
					SetDialogueToggle( dialogueToggle, false );
					break;
				case GameManager.eOptions.DialogueAutoAdvOn:					
					bool dialogueAutoAdvOn = Boolean.Parse( PlayerPrefs.GetString( optionVar.ToString() ) );
					SetDialogueAutoAdvOn( dialogueAutoAdvOn, false );
					break;
				case GameManager.eOptions.LastAgeQuestionNum:
					int qNum = PlayerPrefs.GetInt( optionVar.ToString() );
					SetLastAgeQuestionNum( qNum, false );
					break;
				case GameManager.eOptions.HighlightTutorial:
					// The two highlight flags are assigned directly because they have no setter
					// taking an update flag.
					m_HighlightTutorial = Boolean.Parse( PlayerPrefs.GetString( optionVar.ToString() ) );
					break;
				case GameManager.eOptions.HighlightNewGame:
					m_HighlightNewGame = Boolean.Parse( PlayerPrefs.GetString( optionVar.ToString() ) );
					break;
				}
			}
		}
	}

	/// <summary>
	/// Adds 0.25 s linear scale tweens to every button, including inactive ones. Normal returns to
	/// the scale read now, and Highlight and Press grow to 1.2×. Each transition list must already
	/// hold an element, and Normal needs two.
	/// </summary>
	public void SetupButtonTransitions( GameObject gobj )
	{
		float growSize = 1.2f;

		UIButton[] buttonArray = gobj.GetComponentsInChildren<UIButton>(true);
		
		foreach( UIButton biButton in buttonArray )
		{
			// Normal
			EZTransition easyTrans = biButton.Transitions[( int )UIButton.State.Normal].list[0];
			AnimParams tweenScaleParam = easyTrans.AddElement( EZAnimation.ANIM_TYPE.SCALE );
			tweenScaleParam.duration = 0.25f;
			tweenScaleParam.easing = EZAnimation.EASING_TYPE.Linear;
			tweenScaleParam.mode = EZAnimation.ANIM_MODE.To;
			tweenScaleParam.vec = biButton.gameObject.transform.localScale;
			
			// Highlight
			easyTrans = biButton.Transitions[( int )UIButton.State.Highlight].list[0];
			tweenScaleParam = easyTrans.AddElement( EZAnimation.ANIM_TYPE.SCALE );
			tweenScaleParam.duration = 0.25f;
			tweenScaleParam.easing = EZAnimation.EASING_TYPE.Linear;
			tweenScaleParam.mode = EZAnimation.ANIM_MODE.To;
			tweenScaleParam.vec = biButton.gameObject.transform.localScale * growSize;
			
			// Press
			easyTrans = biButton.Transitions[( int )UIButton.State.Press].list[0];
			tweenScaleParam = easyTrans.AddElement( EZAnimation.ANIM_TYPE.SCALE );
			tweenScaleParam.duration = 0.25f;
			tweenScaleParam.easing = EZAnimation.EASING_TYPE.Linear;
			tweenScaleParam.mode = EZAnimation.ANIM_MODE.To;
			tweenScaleParam.vec = biButton.gameObject.transform.localScale * growSize;
			
			// Normal, second transition
			easyTrans = biButton.Transitions[( int )UIButton.State.Normal].list[1];
			tweenScaleParam = easyTrans.AddElement( EZAnimation.ANIM_TYPE.SCALE );
			tweenScaleParam.duration = 0.25f;
			tweenScaleParam.easing = EZAnimation.EASING_TYPE.Linear;
			tweenScaleParam.mode = EZAnimation.ANIM_MODE.To;
			tweenScaleParam.vec = biButton.gameObject.transform.localScale;
		}
	}

	public void SetupButtonSFX( GameObject gobj )
	{
		UIButton[] buttonArray = gobj.GetComponentsInChildren<UIButton>(true);
		
		// Assigns the shared over and click sounds to every UIButton under the object, including
		// inactive ones.
		foreach( UIButton biButton in buttonArray )
		{
			biButton.soundOnOver = m_ButtonOverSFX;
			biButton.soundOnClick = m_ButtonClickSFX;
		}
	}

	/// <summary>
	/// Showing the default pointer also hides the verb menu toggle, and hiding the default pointer
	/// shows it.
	/// </summary>
	public void ShowDefaultPointer(bool showDefault)
	{
		if( null != m_CustomPointer )
		{
			m_CustomPointer.SetShowDefault(showDefault);
		}

		VerbMenuToggle vmt = VerbMenuToggle.GetInstance();

		if( null != vmt )
		{
			vmt.Hide(showDefault);
		}
	}

	public void HidePointer(bool hide)
	{
		if( null != m_CustomPointer )
		{
			m_CustomPointer.SetHidePointer(hide);
		}
	}
	
	public void ShowAdvancePointer(bool showAdvance)
	{
		if( null != m_CustomPointer )
		{
			m_CustomPointer.SetShowAdvance(showAdvance);
		}
	}
	
	public void ShowPulsePointer(Vector3 position, bool force = false, Texture2D useImage = null)
	{
		if( null != m_CustomPointer )
		{
			m_CustomPointer.PulsePointer(position, force, useImage);
		}
	}

	/// <summary>
	/// Estimates screen width in inches. Example: 1080 px at 400 dpi gives 2.7 in, which counts as
	/// small. An unknown dpi of 0 leaves the flag false.
	/// </summary>
	private void SetDeviceSize()
	{
		if( Screen.dpi > 0f )
		{
			float inches = ( ( float )Screen.currentResolution.width / Screen.dpi);
			
			if( inches < 6f )
			{
				m_IsSmallDevice = true;
			}
		}
	}

	public bool IsSmallDevice()
	{
		return m_IsSmallDevice;
	}

	private void ProcessAndroidBackButton()
	{
		// On Android, Unity reports the system back button as KeyCode.Escape.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
		  Debug.Log("Escape  "+GameMenu.isInstance()+" "+ m_ConfirmationBox.Showing() + " " + MainMenu.AndroidBackable());
            // Menus are walked only when input is unblocked and no transition is running.
            if (null != GetInstance() && GetInstance().IsBlockInputActive() == false && GetInstance().GetSceneState() == eSceneState.Normal)
            {
                // The first menu in this priority list that reports it can go back handles the
                // key. Open confirmation boxes and IAP panels are excluded first.
                if(!m_ConfirmationBox.Showing() && !IAPManager.Showing()) {
				
					if( SaveLoadMenu.AndroidBackable() )
					{
						SaveLoadMenu.AndroidBack();
					}
					else if( LanguageMenu.AndroidBackable() )
					{
						LanguageMenu.AndroidBack();
					}
					else if( OptionsMenu.AndroidBackable() )
					{
						OptionsMenu.AndroidBack();
					}
					else if( InventoryMenu.AndroidBackable() )
					{
						InventoryMenu.AndroidBack();
					}
					else if( RadialMenu.AndroidBackable() )
					{
						RadialMenu.AndroidBack();
					} 
					else if( GameMenu.AndroidBackable() )
					{
						GameMenu.AndroidBack();
					}
                    else if(GameMenu.GetInstance())
                    {
                        GameMenu.AndroidBack();
                    }
					else if( VerbMenu.AndroidBackable() )
					{
						VerbMenu.AndroidBack();
					}
					else if( VerbMenuToggle.AndroidBackable() )
					{
						VerbMenuToggle.AndroidBack();
					}
					else if( MainMenu.AndroidBackable() )
					{
						MainMenu.AndroidBack();
					}
				}
				else
				{
					// Only the confirmation box is dismissed by back. An open IAP panel is left as
					// it is.
					if( m_ConfirmationBox.Showing() )
					{
						m_ConfirmationBox.HideBackAndroid();
					}
				}
            }
            else if (GetInstance().IsBlockInputActive() == true && AchievementPanel.AndroidBackable() == true)
            {
                AchievementPanel.AndroidBack();
            }

			// These scene checks run on every back press, whatever happened above. Credits returns
			// to MainMenu and Startup quits the application.
			if( Application.loadedLevelName == "Credits" ) {
				LoadScene( "MainMenu" );
			}
            else if (Application.loadedLevelName == "Startup")
            {
                Debug.Log("in startup quit");
                Application.Quit();
            }
		}
	}
	
	#endregion Private
}
