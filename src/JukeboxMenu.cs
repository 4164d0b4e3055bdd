/*
 * Slides a jukebox panel between an off-screen and an on-screen position, pausing the game and
 * showing the default pointer while it is in, and forwards each of the nine song buttons to the
 * jukebox script. Every song press plays its selection, but only the first press of each song adds
 * to a shared counter, so the points award fires once nine different songs have been picked.
 * SetJukeboxScript has to run before any song button is pressed.
 */
using UnityEngine;

public class JukeboxMenu : MonoBehaviour {

	/// <summary>
	/// Set only through SetJukeboxScript; PickSong dereferences it, so it must be assigned before
	/// the panel's buttons are used.
	/// </summary>
	BarInteriorJukebox m_JukeboxScript;
	/// <summary>
	/// Number of distinct songs picked so far; it grows only on each song's first pick, so it can
	/// reach 9 just once per instance.
	/// </summary>
	int songPlayed;
	/// <summary>
	/// Each pN flag records that song N has already been counted toward songPlayed.
	/// </summary>
	bool p1 = false;
	bool p2 = false;
	bool p3 = false;
	bool p4 = false;
	bool p5 = false;
	bool p6 = false;
	bool p7 = false;
	bool p8 = false;
	bool p9 = false;
	
	void Awake()
	{
        FontManager.m_instance.setChildren(this.gameObject);
	}

	void Start()
	{
		Vector3 inPos = new Vector3(0.0f, 0.0f, -46);
		Vector3 outPos = new Vector3(0.0f, -30.0f, -46);

		// The panel starts 30 units below its shown position, out of view, until the in transition
		// moves it.
		gameObject.transform.position = outPos;
		
		UIBistateInteractivePanel panel = gameObject.GetComponent<UIBistateInteractivePanel>();

		// in transition
		EZTransition trans = panel.Transitions.list[0];//"Bring In Forward"
		// Transition list index 0 gets a linear move from outPos to inPos.
		AnimParams animParams = trans.AddElement(EZAnimation.ANIM_TYPE.POSITION);
		animParams.easing = EZAnimation.EASING_TYPE.Linear;
		animParams.mode = EZAnimation.ANIM_MODE.FromTo;
		animParams.vec = outPos;
		animParams.vec2 = inPos;
		trans.AddTransitionStartDelegate(TransitionStartDelegate);

		// out transition
		trans = panel.Transitions.list[2];//"Dismiss Forward"
		// Index 2 gets the reverse move, from inPos back to outPos.
		animParams = trans.AddElement(EZAnimation.ANIM_TYPE.POSITION);
		animParams.easing = EZAnimation.EASING_TYPE.Linear;
		animParams.mode = EZAnimation.ANIM_MODE.FromTo;
		animParams.vec = inPos;
		animParams.vec2 = outPos;
		trans.AddTransitionStartDelegate(TransitionStartDelegate);

		GameManager.GetInstance().SetupButtonTransitions(gameObject);
        GameManager.GetInstance().SetupButtonSFX(gameObject);
	}

	/// <summary>
	/// The names are compared as strings, so a renamed transition would leave the game unpaused
	/// when the panel opens.
	/// </summary>
	void TransitionStartDelegate(EZTransition transition)
	{
		// when bringing the menu in...
		if (transition.name == "Bring In Forward")
		{
			//... freeze all player actions i.e pause the game
			PlayerController.GetInstance().PauseGame(true);
            GameManager.GetInstance().ShowDefaultPointer(true);
		}
		
		// and when taking the menu out...
		else if (transition.name == "Dismiss Forward")
		{
			//... un-freeze all player actions i.e un-pause the game
			PlayerController.GetInstance().PauseGame(false);
            GameManager.GetInstance().ShowDefaultPointer(false);
		}
	}
	
	public void SetJukeboxScript(BarInteriorJukebox js)
	{
		m_JukeboxScript = js;
	}
	
	void PickSong(int songNumber)
	{
		m_JukeboxScript.PlaySelection(songNumber);
	}
	
	/// <summary>
	/// The song plays on every press; the counting runs only the first time. Example: Song1 pressed
	/// twice, then Songs 2 to 9 once each, gives songPlayed 9 on the Song9 press and adds 1000
	/// points.
	/// </summary>
	void Song1()
	{
		PickSong(1);
		if (p1 == true)
			return;
		songPlayed = songPlayed + 1;
		if( songPlayed == 9 )
			InGamePointsManager.instance.AddPoints(InGamePointsManager.eGamePoints.Play_every_song_on_Leftys_jukebox, 1000);
		p1 = true;
	}
	
	void Song2()
	{
		PickSong(2);
		if (p2 == true)
			return;
		songPlayed = songPlayed + 1;
		if( songPlayed == 9 )
			InGamePointsManager.instance.AddPoints(InGamePointsManager.eGamePoints.Play_every_song_on_Leftys_jukebox, 1000);
		p2 = true;
	}
	
	void Song3()
	{
		PickSong(3);
		if (p3 == true)
			return;
		songPlayed = songPlayed + 1;
		if( songPlayed == 9 )
			InGamePointsManager.instance.AddPoints(InGamePointsManager.eGamePoints.Play_every_song_on_Leftys_jukebox, 1000);
		p3 = true;
	}
	
	void Song4()
	{
		PickSong(4);
		if (p4 == true)
			return;
		songPlayed = songPlayed + 1;
		if( songPlayed == 9 )
			InGamePointsManager.instance.AddPoints(InGamePointsManager.eGamePoints.Play_every_song_on_Leftys_jukebox, 1000);
		p4 = true;
	}
	
	void Song5()
	{
		PickSong(5);
		if (p5 == true)
			return;
		// The flag is set before counting here, but nothing reads it in between, so the result
		// matches the other songs.
		p5 = true;
		songPlayed = songPlayed + 1;
		if( songPlayed == 9 )
			InGamePointsManager.instance.AddPoints(InGamePointsManager.eGamePoints.Play_every_song_on_Leftys_jukebox, 1000);
	}
	
	void Song6()
	{
		PickSong(6);
		if (p6 == true)
			return;
		songPlayed = songPlayed + 1;
		if( songPlayed == 9 )
			InGamePointsManager.instance.AddPoints(InGamePointsManager.eGamePoints.Play_every_song_on_Leftys_jukebox, 1000);
		p6 = true;
	}
	
	void Song7()
	{
		PickSong(7);
		if (p7 == true)
			return;
		songPlayed = songPlayed + 1;
		if( songPlayed == 9 )
			InGamePointsManager.instance.AddPoints(InGamePointsManager.eGamePoints.Play_every_song_on_Leftys_jukebox, 1000);
		p7 = true;
	}
	
	void Song8()
	{
		PickSong(8);
		if (p8 == true)
			return;
		songPlayed = songPlayed + 1;
		if( songPlayed == 9 )
			InGamePointsManager.instance.AddPoints(InGamePointsManager.eGamePoints.Play_every_song_on_Leftys_jukebox, 1000);
		p8 = true;
	}
	
	void Song9()
	{
		PickSong(9);
		if (p9 == true)
			return;
		songPlayed = songPlayed + 1;
		if( songPlayed == 9 )
			InGamePointsManager.instance.AddPoints(InGamePointsManager.eGamePoints.Play_every_song_on_Leftys_jukebox, 1000);
		p9 = true;
	}
}
