/*
 * Tracks which achievements the player has earned and reacts when a new one is earned. Start
 * builds three arrays indexed by the integer value of eAchievement: share text, Google services
 * IDs, and completion values where 100 marks an achievement as earned. EarnAchievement marks an
 * entry as earned. It then either shows the earned panel, polling until the scene returns to its
 * normal state, or shares the text automatically. Separately, it unlocks the achievement on Google
 * services when the device is online and that option is enabled. Completion values are saved to
 * and restored from a slash-separated game variable, and EarnAchievement does nothing until
 * LoadAchievments has restored a saved string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementsManager : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Awake and never replaced afterwards. Later instances stay alive, but
	/// GetInstance keeps returning the first one, and it returns null before any Awake has run.
	/// </summary>
	private static AchievementsManager m_Instance;
	
	/// <summary>
	/// Share text for each achievement, indexed by the integer value of eAchievement and filled in
	/// Start.
	/// </summary>
	public string[] m_achievementShareText;
	/// <summary>
	/// Achievement IDs passed to GooglePlusManager.UnlockAchievement; an entry equal to
	/// string.Empty skips the unlock.
	/// </summary>
	string[] m_GoogleServicesAchievmentID;
	/// <summary>
	/// Completion value for each achievement. 100 means earned, and EarnAchievement refuses any
	/// entry that is already at 100.
	/// </summary>
	float[] m_CompletionArray;
	
	/// <summary>
	/// Both flags gate EarnAchievement, ShowAchievements and ResetAchievements. Start sets them
	/// true, and the PlayerAuthenticated and AchievementsLoaded handlers also set them.
	/// </summary>
	private bool m_PlayerAuthenticated;
	private bool m_AchievementsLoaded;
	
	public bool AchivementIsOn = false;
	
	/// <summary>
	/// When true, earned achievements are shared through SocialManager instead of being shown on
	/// the AchievementPanel. Start reloads this value from PlayerPrefs, where any nonzero int means
	/// true.
	/// </summary>
	public bool shareAutomatic = false;
	private bool isLogged = false;
	
	eAchievement achievementIDT;
	bool check = false;
	/// <summary>
	/// Set by LoadAchievments once a saved completion string has been parsed; EarnAchievement does
	/// nothing while it is false.
	/// </summary>
	public bool isLoaded;
	/// <summary>
	/// Achievement waiting for AchievementInvoke to show it once the scene state returns to Normal.
	/// </summary>
	eAchievement aTemp;

	void Awake()
	{		
		if ( m_Instance == null )
		{
			m_Instance = this;
		}
	}
	
	public static AchievementsManager GetInstance()
	{
		return m_Instance;
	}
	
	void Start()
	{
		// This controls whether the game automatically shares new achievements
		// or shows the pop up panel to the user
		shareAutomatic = Convert.ToBoolean( PlayerPrefs.GetInt( "shareAutomatic", 0 ) );

		// Fill up the array values with the various message text
		int length = Enum.GetNames( typeof ( eAchievement ) ).Length;
		// All three arrays share this length. Casting an eAchievement to int therefore only
		// indexes correctly when the enum values run from 0 upward without gaps.
		m_achievementShareText = new string[ length ];
		// Every completion entry starts at 0, so nothing counts as earned until LoadAchievments or
		// the AchievementsLoaded handler writes values.
		m_CompletionArray = new float[ length ];
		
		m_achievementShareText[(int)eAchievement.Yankmaster]				="I just pulled a big one in Leisure Suit Larry: Reloaded. (A jackpot! What were you thinking?)";
		m_achievementShareText[(int)eAchievement.ThankYouSir]		="I just got drunk as hell in Leisure Suit Larry: Reloaded. (No, I'm not driving!)";
		m_achievementShareText[(int)eAchievement.NoBoundaries]			="I just took the phone sex quiz in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.TheOldAndTheHopeless]		="I just did something so weird in Leisure Suit Larry: Reloaded that I refuse to share it with you!";
		m_achievementShareText[(int)eAchievement.SafeCitizen]			="I'm now wearing a condom in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.PrettyGrossWoman]			="I just lost my virginity in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.YouLoveThisGame]			="I just played \"Angry Broads\" in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.CheapskateLadykiller]					="I just achieved the \"Cheapskate Ladykiller\" level in Leisure Suit Larry: Reloaded - for no good reason.";
		m_achievementShareText[(int)eAchievement.SecretAgentMan]						="I just escaped from some bed tie-downs in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.CreditWatch]				="I just discovered the secret credits screen in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.SomethingToTell]				="Olga and I just had, uh, something in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.HeyIsThisYours]		="I just gave Adam something he doesn't seem to need in Leisure Suit Larry: Re-loaded.";
		m_achievementShareText[(int)eAchievement.YesYesYes]				="I just revealed Eve in all her glory in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.IsThatAllThereIs]				="I just listened to every damn joke the comedian knows in Leisure Suit Larry: Reloaded ";
		m_achievementShareText[(int)eAchievement.ICanWalkTheWalk]				="I just completed the Larrywood Walk of Shame in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.IsThisSomething]		="I just died every which way in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.FiscallyResponsible]			="I just finished Leisure Suit Larry: Reload-ed without once begging. (For money!)";
		m_achievementShareText[(int)eAchievement.WholeLottaShakin]					="I just earned another weird accomplishment in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.OrderOfTheWhitePants]				="I just made it all the way through Leisure Suit Larry: Reloaded without getting peed on once!";
		m_achievementShareText[(int)eAchievement.CableSvengali]		="I just distracted the pimp in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.ToolGrabber]							="I just Dumpster-dived in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.ThatllDoPig]				="I just made a pig of myself in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.EnablerOfTheYear]					="I just gave away some good wine in Leisure Suit Larry: Reloaded. Why?";
		m_achievementShareText[(int)eAchievement.LubberBand]					="I just bought a condom at the Come 'n' Go in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.NotWithMyWhale]					="I just explored a blowhole in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.MakingFriends]						="I just used some discarded drug paraphernalia in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.FrontierPharmacist]						="I just earned \"Mixologist\" level in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.UnexpectedDiscoStud]					="I just got down with Fawn in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.WeWouldveBroughtAGift]					="I'm on my way to the Honeymoon Suite in Leisure Suit Larry: Reloaded - and I'm not alone!";
		m_achievementShareText[(int)eAchievement.LawAndOrder1]						="I just did a little breaking and entering in Leisure Suit Larry: Reloaded - but in a good way!";
		m_achievementShareText[(int)eAchievement.LawAndOrder2]					="I just committed a felony in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.HandyToHaveAround]			="I just repaired an inflatable woman in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.DefyingPhysics]				="I just rode Olga in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.OhMyGod]					="I just finished Leisure Suit Larry: Reloaded!";
		m_achievementShareText[(int)eAchievement.UrineLuck]					="I just got peed on in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.Busted]						="I just got busted for indecent exposure in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.SwirlieSwanSong]				="I just died a horrible death in Leisure Suit Larry: Reloaded. (I'm so proud.)";
		m_achievementShareText[(int)eAchievement.NuclearCrotch]		="I just had unprotected sex with the hooker in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.MuggerMayhem]				="I just got mugged in Leisure Suit Larry: Reloaded.";
		m_achievementShareText[(int)eAchievement.RoadRash]				="I just walked into traffic in Leisure Suit Larry: Reloaded.";
		
		m_GoogleServicesAchievmentID = new string[length];

		m_GoogleServicesAchievmentID[(int)eAchievement.Yankmaster]					="YOUR_ACHIEVEMENT_ID_01";
		m_GoogleServicesAchievmentID[(int)eAchievement.ThankYouSir]			="YOUR_ACHIEVEMENT_ID_02";
		m_GoogleServicesAchievmentID[(int)eAchievement.NoBoundaries]				="YOUR_ACHIEVEMENT_ID_03";
		m_GoogleServicesAchievmentID[(int)eAchievement.TheOldAndTheHopeless]		="YOUR_ACHIEVEMENT_ID_04";
		m_GoogleServicesAchievmentID[(int)eAchievement.SafeCitizen]				="YOUR_ACHIEVEMENT_ID_05";
		m_GoogleServicesAchievmentID[(int)eAchievement.PrettyGrossWoman]			="YOUR_ACHIEVEMENT_ID_06";
		m_GoogleServicesAchievmentID[(int)eAchievement.YouLoveThisGame]				="YOUR_ACHIEVEMENT_ID_07";
		m_GoogleServicesAchievmentID[(int)eAchievement.CheapskateLadykiller]						="YOUR_ACHIEVEMENT_ID_08";
		m_GoogleServicesAchievmentID[(int)eAchievement.SecretAgentMan]						="YOUR_ACHIEVEMENT_ID_09";
		m_GoogleServicesAchievmentID[(int)eAchievement.CreditWatch]					="YOUR_ACHIEVEMENT_ID_10";
		m_GoogleServicesAchievmentID[(int)eAchievement.SomethingToTell]					="YOUR_ACHIEVEMENT_ID_11";
		m_GoogleServicesAchievmentID[(int)eAchievement.HeyIsThisYours]			="YOUR_ACHIEVEMENT_ID_12";
		m_GoogleServicesAchievmentID[(int)eAchievement.YesYesYes]					="YOUR_ACHIEVEMENT_ID_13";
		m_GoogleServicesAchievmentID[(int)eAchievement.IsThatAllThereIs]					="YOUR_ACHIEVEMENT_ID_14";
		m_GoogleServicesAchievmentID[(int)eAchievement.ICanWalkTheWalk]					="YOUR_ACHIEVEMENT_ID_15";
		m_GoogleServicesAchievmentID[(int)eAchievement.IsThisSomething]			="YOUR_ACHIEVEMENT_ID_16";
		m_GoogleServicesAchievmentID[(int)eAchievement.FiscallyResponsible]				="YOUR_ACHIEVEMENT_ID_17";
		m_GoogleServicesAchievmentID[(int)eAchievement.WholeLottaShakin]					="YOUR_ACHIEVEMENT_ID_18";
		m_GoogleServicesAchievmentID[(int)eAchievement.OrderOfTheWhitePants]				="YOUR_ACHIEVEMENT_ID_19";
		m_GoogleServicesAchievmentID[(int)eAchievement.CableSvengali]		="YOUR_ACHIEVEMENT_ID_20";
		m_GoogleServicesAchievmentID[(int)eAchievement.ToolGrabber]							="YOUR_ACHIEVEMENT_ID_21";
		m_GoogleServicesAchievmentID[(int)eAchievement.ThatllDoPig]					="YOUR_ACHIEVEMENT_ID_22";
		m_GoogleServicesAchievmentID[(int)eAchievement.EnablerOfTheYear]						="YOUR_ACHIEVEMENT_ID_23";
		m_GoogleServicesAchievmentID[(int)eAchievement.LubberBand]					="YOUR_ACHIEVEMENT_ID_24";
		m_GoogleServicesAchievmentID[(int)eAchievement.NotWithMyWhale]						="YOUR_ACHIEVEMENT_ID_25";
		m_GoogleServicesAchievmentID[(int)eAchievement.MakingFriends]						="YOUR_ACHIEVEMENT_ID_26";
		m_GoogleServicesAchievmentID[(int)eAchievement.FrontierPharmacist]						="YOUR_ACHIEVEMENT_ID_27";
		m_GoogleServicesAchievmentID[(int)eAchievement.UnexpectedDiscoStud]						="YOUR_ACHIEVEMENT_ID_28";
		m_GoogleServicesAchievmentID[(int)eAchievement.WeWouldveBroughtAGift]						="YOUR_ACHIEVEMENT_ID_29";
		m_GoogleServicesAchievmentID[(int)eAchievement.LawAndOrder1]						="YOUR_ACHIEVEMENT_ID_30";
		m_GoogleServicesAchievmentID[(int)eAchievement.LawAndOrder2]						="YOUR_ACHIEVEMENT_ID_31";
		m_GoogleServicesAchievmentID[(int)eAchievement.HandyToHaveAround]			="YOUR_ACHIEVEMENT_ID_32";
		m_GoogleServicesAchievmentID[(int)eAchievement.DefyingPhysics]				="YOUR_ACHIEVEMENT_ID_33";
		m_GoogleServicesAchievmentID[(int)eAchievement.OhMyGod]					="YOUR_ACHIEVEMENT_ID_34";
		m_GoogleServicesAchievmentID[(int)eAchievement.UrineLuck]					="YOUR_ACHIEVEMENT_ID_35";
		m_GoogleServicesAchievmentID[(int)eAchievement.Busted]						="YOUR_ACHIEVEMENT_ID_36";
		m_GoogleServicesAchievmentID[(int)eAchievement.SwirlieSwanSong]				="YOUR_ACHIEVEMENT_ID_37";
		m_GoogleServicesAchievmentID[(int)eAchievement.NuclearCrotch]			="YOUR_ACHIEVEMENT_ID_38";
		m_GoogleServicesAchievmentID[(int)eAchievement.MuggerMayhem]					="YOUR_ACHIEVEMENT_ID_39";
		m_GoogleServicesAchievmentID[(int)eAchievement.RoadRash]				="YOUR_ACHIEVEMENT_ID_40";

		// Setting both flags here means the authentication and load guards pass as soon as Start
		// has run, without waiting for the handlers below.
		m_PlayerAuthenticated = true;
		m_AchievementsLoaded = true;
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Start must have run first, since it allocates the arrays indexed here. Example: with every
	/// guard passing and shareAutomatic false during a non-Normal scene state, the entry becomes
	/// 100, aTemp holds the achievement and a 0.2 second poll begins. Calling again with the same
	/// value then returns at the guard, because the entry is already 100.
	/// </summary>
	public void EarnAchievement( eAchievement achievementID )
	{
		Debug.Log( ( !m_PlayerAuthenticated || !m_AchievementsLoaded || m_CompletionArray[ (int)achievementID ] == 100.0f ) + " " + m_PlayerAuthenticated + " " + m_AchievementsLoaded + " " + m_CompletionArray[ (int)achievementID ] );

		// Returns without effect if authentication or loading has not happened, if the entry is
		// already 100, or if LoadAchievments has not yet set isLoaded.
		if ( !m_PlayerAuthenticated || !m_AchievementsLoaded || m_CompletionArray[ (int)achievementID ] == 100.0f || !isLoaded )
		{
			return;
		}
		Debug.Log ( "Earn achievement: " + achievementID );

		// If not previously earned, flag that it has been now.
		m_CompletionArray[ (int)achievementID ] = 100.0f;

		if ( !shareAutomatic )
		{
			// The panel is shown at once only in the Normal scene state; otherwise showing it is
			// deferred rather than dropped.
			if ( GameManager.GetInstance().GetSceneState() == eSceneState.Normal )
			{
				AchievementPanel.m_This.ShowEarnedAchievement( achievementID );
			}
			else
			{
				aTemp = achievementID;
				// Polls immediately and then every 0.2 seconds; AchievementInvoke cancels the
				// repeat once it has shown the panel.
				InvokeRepeating( "AchievementInvoke", 0f, 0.2f );
			}
		}
		else
		{
            // Automatic sharing posts this achievement's share text instead of showing the panel.
            SocialManager.instance.Share_new( m_achievementShareText[ (int)achievementID ] );
		}

        // Runs after whichever sharing branch was taken. The unlock also needs an internet
        // connection and the PlayerPrefs key "google" equal to 1. GetInt returns 0 when the key is
        // absent, so an unset key skips the unlock.
        if ( m_CompletionArray[ (int)achievementID ] == 100.0f && m_GoogleServicesAchievmentID[ (int)achievementID ] != string.Empty && SocialManager.instance.IsInternetConnected() && PlayerPrefs.GetInt( "google" ) == 1 )
		{
			GooglePlusManager.Instance.UnlockAchievement( m_GoogleServicesAchievmentID[ (int)achievementID ] );
		}
	}

	/// <summary>
	/// Restores m_CompletionArray from the AchievmentsEarned game variable that SaveAchievments
	/// writes. Example: "100/0/0" splits into three parts and yields 100, 0 and 0. Start must have
	/// run first, because the loop length comes from m_CompletionArray.
	/// </summary>
	public void LoadAchievments()
	{
		Debug.Log( "Setting achievments" );
		// A stored string of one character or less counts as nothing saved. isLoaded then stays as
		// it was, and EarnAchievement keeps refusing while it is false.
		if ( GameVariables.GetInstance().GetString( eGameVariable.AchievmentsEarned ).Length <= 1 )
		{
			return;
		}

		string[] temp = GameVariables.GetInstance().GetString( eGameVariable.AchievmentsEarned ).Split( '/' );

		for ( int i = 0; i < m_CompletionArray.Length; i++ )
		{
			// Each part is parsed as an int, so the loop expects at least as many slash-separated
			// parts as there are achievements.
			m_CompletionArray[ i ] = int.Parse( temp[ i ] );
		}

		isLoaded = true;
	}

	/// <summary>
	/// Appends every completion value followed by a slash, then removes the final slash. Example:
	/// values 100, 0 and 0 build "100/0/0/" and store "100/0/0", the form LoadAchievments splits
	/// back.
	/// </summary>
	public void SaveAchievments()
	{
		string temp = null;
		for ( int i = 0; i < m_CompletionArray.Length; i++ )
		{
			temp += m_CompletionArray[ i ].ToString() + "/";
		}
		temp = temp.Remove( temp.Length - 1 );
		GameVariables.GetInstance().UpdateString( eGameVariable.AchievmentsEarned, temp );
	}
	
	/// <summary>
	/// Polled by the InvokeRepeating in EarnAchievement. It keeps polling while the scene state is
	/// not Normal, then shows aTemp once and stops.
	/// </summary>
	void AchievementInvoke()
	{
		if ( GameManager.GetInstance().GetSceneState() == eSceneState.Normal )
		{
			AchievementPanel.m_This.ShowEarnedAchievement( aTemp );
			CancelInvoke( "AchievementInvoke" );
		}
	}

	/// <summary>
	/// Only logs, and only when both the authentication and load flags are set.
	/// </summary>
	public void ShowAchievements()
	{
		if ( !m_PlayerAuthenticated || !m_AchievementsLoaded )
		{
			return;
		}
		Debug.Log( "Show achievements" );
	}
	
	/// <summary>
	/// Only logs, behind the same two flags; zeroing the completion values happens in
	/// ResetAchievementsFinished.
	/// </summary>
	public void ResetAchievements()
	{
		if ( !m_PlayerAuthenticated || !m_AchievementsLoaded )
		{
			return;
		}
		Debug.Log( "Reset achievements" );
	}

	/// <summary>
	/// The handlers from here on only log what they receive, except PlayerAuthenticated,
	/// AchievementsLoaded and ResetAchievementsFinished, which change state.
	/// </summary>
	private void LoadPlayerDataFailed( string error )
	{
		Debug.Log ( "LoadPlayerDataFailed: " + error );
	}
	
	private void PlayerDataLoaded( List< GameCenterPlayer > players )
	{
		Debug.Log ( "PlayerDataLoaded" );
		foreach ( GameCenterPlayer player in players )
		{
			Debug.Log ( player );
		}
	}
	
	private void PlayerAuthenticated()
	{
		m_PlayerAuthenticated = true;
		
        Debug.Log ( "PlayerAuthenticated" );
	}
	
	private void PlayerFailedToAuthenticate( string error )
	{
		Debug.Log ( "PlayerFailedToAuthenticate: " + error );
	}
	
	private void PlayerLoggedOut()
	{
		Debug.Log ( "PlayerLoggedOut" );
	}
	
	private void ProfilePhotoLoaded( string path )
	{
		Debug.Log ( "ProfilePhotoLoaded: " + path );
	}
	
	private void ProfilePhotoFailed( string error )
	{
		Debug.Log ( "ProfilePhotoFailed: " + error );
	}
	
	private void ReportAchievementFailed( string error )
	{
		Debug.Log ( "ReportAchievementFailed: " + error );
	}
	
	private void ReportAchievementFinished( string identifier )
	{
		Debug.Log ( "ReportAchievementFinished: " + identifier );
	}
	
	private void LoadAchievementsFailed( string error )
	{
		Debug.Log ( "LoadAchievementsFailed: " + error );
	}
	
	/// <summary>
	/// Copies percentComplete into the completion entry whose eAchievement name equals the
	/// identifier. Example: an identifier equal to the name RoadRash writes into index
	/// (int)eAchievement.RoadRash, and identifiers matching no name are ignored. A copied value of
	/// 100 makes EarnAchievement treat that achievement as already earned.
	/// </summary>
	private void AchievementsLoaded( List< GameCenterAchievement > achievements )
	{
		m_AchievementsLoaded = true;
		
		foreach ( GameCenterAchievement achievement in achievements )
		{
			for ( int i = 0; i < m_CompletionArray.Length; i++ )
			{
				if ( achievement.identifier == ( ( eAchievement ) i ).ToString() )
				{
					m_CompletionArray[ i ] = achievement.percentComplete;
					// Names are unique within an enum, so the search can stop at the first match.
					break;
				}
			}
		}
		
		Debug.Log ( "AchievementsLoaded" );
	}
	
	private void ResetAchievementsFailed( string error )
	{
		Debug.Log ( "ResetAchievementsFailed: " + error );
	}
	
	/// <summary>
	/// Zeroing every entry lets EarnAchievement accept each achievement again, since its guard only
	/// refuses entries at 100.
	/// </summary>
	private void ResetAchievementsFinished()
	{
		for ( int i = 0; i < m_CompletionArray.Length; i++ )
		{
			m_CompletionArray[ i ] = 0.0f;
		}
		
		Debug.Log ( "ResetAchievementsFinished" );
	}
	
	private void RetrieveAchievementMetadataFailed( string error )
	{
		Debug.Log ( "RetrieveAchievementMetadataFailed: " + error );
	}
	
	private void AchievementMetadataLoaded( List< GameCenterAchievementMetadata > achievementMetadata )
	{
		Debug.Log ( "AchievementMetadataLoaded" );
		foreach ( GameCenterAchievementMetadata achievement in achievementMetadata )
		{
			Debug.Log ( achievement );
		}
	}
}
