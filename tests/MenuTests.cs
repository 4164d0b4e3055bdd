/*
 * Covers the in-game menus: inventory layout and clicks under each verb, the verb menu and its
 * pointer icon, the touch-only toggle, the jukebox bonus, the drink menu, the language menu's
 * restart flow and font swap, the music crossfade and the ambient light. The helpers open the
 * inventory through the verb panel, collect its item buttons and read the shown text line. Most
 * tests start from Game.InGame and finish by asserting Game.NoExceptions.
 */
using MelraNo.Localization;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// SelectInventory sits inside the verb panel, so TogglePanel must come first. Each Press
	/// result is asserted so that a press with no effect fails here and not at a later check.
	/// </summary>
	static void OpenInventory()
	{
		Assert.True(Game.Press("VerbMenu", "TogglePanel"));
		Assert.True(Game.Press("VerbMenu", "SelectInventory"));
		Assert.True(InventoryMenu.GetInstance().IsShowing());
	}

	/// <summary>
	/// Collects the item buttons of every row in hierarchy order, so Items()[1] is the second item
	/// of the first row.
	/// </summary>
	static UIListButton[] Items()
	{
		return InventoryMenu.GetInstance().m_List.GetComponentsInChildren<UIListButton>();
	}

	/// <summary>
	/// Checks that the display is active before reading it, so a line is only read while one is
	/// shown.
	/// </summary>
	static string Line()
	{
		Assert.True(TextDisplay.GetInstance().IsActive());
		return TextDisplay.GetInstance().m_Text.text;
	}

	[Fact]
	public void InventoryShowsItemsInRowsOfFiveAndAClickSelectsOrInteracts()
	{
		Game.InGame();
		// With seven items held, rows of five give 2 rows: the first holds 5 buttons and the
		// second holds 2 (7 = 5 + 2).
		for (int i = 0; i < 7; i++)
		{
			InventoryManager.GetInstance().SetItemState((eInventoryItem)i, eInventoryItemState.InInventory);
		}
		InventoryMenu.GetInstance().RefreshInventory();
		Assert.Equal(2, InventoryMenu.GetInstance().m_List.Count);
		Assert.Equal(5, InventoryMenu.GetInstance().m_List.GetItem(0).gameObject.GetComponentsInChildren<UIListButton>().Length);
		Assert.Equal(2, InventoryMenu.GetInstance().m_List.GetItem(1).gameObject.GetComponentsInChildren<UIListButton>().Length);

		OpenInventory();
		// Open, the panel sits at (0,0,-46). After OK it moves to (0,-30,-46), the same closed
		// position asserted for GameMenu.
		Assert.Equal(new Vector3(0f, 0f, -46f), InventoryMenu.GetInstance().transform.position);
		// Opening the inventory switches the verb to PickUp, so clicking an item selects it, and
		// the item's image then shows on the verb menu.
		Assert.Equal(eVerbState.PickUp, PlayerController.GetInstance().GetVerbState());
		Assert.True(UIManager.Press(Items()[1].gameObject));
		Assert.Equal((eInventoryItem)1, InventoryManager.GetInstance().GetSelectedItem().itemID);
		Assert.True(VerbMenu.GetInstance().m_InventoryItemImage.gameObject.activeSelf);
		Assert.Same(InventoryManager.GetInstance().GetSelectedItem().itemImage, VerbMenu.GetInstance().m_InventoryItemImage.renderer.material.mainTexture);

		// Under Look, clicking the third item shows a line built from its enum name and adds
		// exactly one verb override.
		Game.Press("InventoryMenu", "SelectLook");
		UIManager.Press(Items()[2].gameObject);
		Assert.Equal("You look at the " + (eInventoryItem)2 + ".", Line());
		Assert.Equal(1, PlayerController.GetInstance().VerbOverridesActiveCount());

		// OK closes the panel and keeps Look, the verb last chosen inside it.
		Game.Press("InventoryMenu", "SelectOK");
		Assert.False(InventoryMenu.GetInstance().IsShowing());
		Assert.Equal(new Vector3(0f, -30f, -46f), InventoryMenu.GetInstance().transform.position);
		Assert.Equal(eVerbState.Look, PlayerController.GetInstance().GetVerbState());
	}

	[Fact]
	public void PerfumeAndAnyNPCRunTheirOverrides()
	{
		Game.InGame();
		InventoryMenu.GetInstance().MakePerfume();
		Assert.Equal("You mix the perfume.", Line());
		// The perfume line is dismissed and two frames pass; then AnyNPCGeneric returns true and
		// shows its own line.
		TextDisplay.GetInstance().Dismiss();
		EngineHost.RunFrames(2);
		Assert.True(InventoryMenu.GetInstance().AnyNPCGeneric());
		Assert.Equal("They don't want that.", Line());
		Game.NoExceptions();
	}

	[Fact]
	public void VerbButtonsSetTheVerbAndItsIconAndTheMenuClosesWhenItMust()
	{
		Game.InGame();
		VerbMenu verbs = VerbMenu.GetInstance();
		// TogglePanel both shows the verb panel and pauses the player. SelectDo then sets the verb
		// and swaps the pointer icon to the Do icon.
		Assert.True(Game.Press("VerbMenu", "TogglePanel"));
		Assert.True(PlayerController.GetInstance().IsPaused());
		Game.Press("VerbMenu", "SelectDo");
		Assert.Equal(eVerbState.Do, PlayerController.GetInstance().GetVerbState());
		Assert.Same(verbs.m_DoIcon, CustomPointer.GetInstance().m_PointerIcon);
		Game.Press("VerbMenu", "SelectInventoryQuickSlot");
		Assert.True(InventoryMenu.GetInstance().IsShowing());
		Game.Press("InventoryMenu", "SelectOK");

		// The verb menu stays hidden while a line is shown. It is also hidden when input is
		// blocked and time is stopped. Time scale and input are restored afterwards so the rest of
		// the test can run.
		InventoryMenu.GetInstance().MakePerfume();
		EngineHost.RunFrames(2);
		Assert.False(Game.Showing(verbs));
		TextDisplay.GetInstance().Dismiss();
		Game.Press("VerbMenu", "TogglePanel");
		GameManager.GetInstance().BlockInput(true);
		Time.timeScale = 0f;
		EngineHost.RunFrames(2);
		Assert.False(Game.Showing(verbs));
		Time.timeScale = 1f;
		GameManager.GetInstance().BlockInput(false);

		// In this room the verb menu offers Exit and not Walk, and on the default desktop platform
		// no VerbMenuToggle exists.
		GameManager.GetInstance().LoadScene("Room150BarUpstairsRoom");
		EngineHost.RunFrames(45);
		Assert.True(VerbMenu.GetInstance().m_ExitButton.activeSelf);
		Assert.False(VerbMenu.GetInstance().m_WalkButton.activeSelf);
		Assert.True(VerbMenuToggle.GetInstance() == null);
		Game.NoExceptions();
	}

	[Fact]
	public void TheVerbToggleExistsOnlyForTouchInput()
	{
		Game.Boot();
		// Switching to Android turns on touch input, so the verb menu starts hidden and the toggle
		// reveals it. The finally block restores WindowsPlayer so later tests see the desktop
		// platform.
		EngineHost.Platform = RuntimePlatform.Android;
		try
		{
			GameManager.GetInstance().StartNewGame();
			EngineHost.RunFrames(45);
			Assert.False(Game.Showing(VerbMenu.GetInstance()));
			Assert.True(UIManager.Press(VerbMenuToggle.GetInstance().gameObject));
			EngineHost.RunFrames(45);
			Assert.True(Game.Showing(VerbMenu.GetInstance()));
		}
		finally
		{
			EngineHost.Platform = RuntimePlatform.WindowsPlayer;
		}
	}

	[Fact]
	public void EachSongPlaysAndNineDifferentSongsGiveTheBonusOnce()
	{
		Game.InGame();
		Game.Press("JukeboxMenu", "Reveal");
		Assert.Equal(new Vector3(0f, 0f, -46f), Object.FindObjectsOfType<JukeboxMenu>()[0].transform.position);
		Game.Press("JukeboxMenu", "Song3");
		// The chosen song must be playing on one of the music manager's audio sources.
		Assert.Contains(MusicManager.GetInstance().GetComponents<AudioSource>(), a => a.isPlaying && a.clip.name == "Song3");
		Game.Press("JukeboxMenu", "Song3");
		for (int i = 1; i <= 8; i++)
		{
			Game.Press("JukeboxMenu", "Song" + i);
		}
		// Song3 twice followed by Song1 to Song8 makes eight distinct songs, because Song3 counts
		// once, so no points are earned yet. Song9 is the ninth distinct song and earns 1000.
		Assert.Equal(0, InGamePointsManager.instance.checkEarnedPoints());
		Game.Press("JukeboxMenu", "Song9");
		Assert.Equal(1000, InGamePointsManager.instance.checkEarnedPoints());
		Game.NoExceptions();
	}

	[Fact]
	public void ADrinkIsStoredAndItsDialogueRunsWhileNothingJustCloses()
	{
		Game.InGame();
		Game.Press("LeftyMenu", "Reveal");
		// Nothing closes the menu and leaves DrinkChoiceName empty. Whiskey stores its name and
		// shows the pour line.
		Game.Press("LeftyMenu", "Nothing");
		Assert.False(Game.Showing(LeftyMenu.GetInstance()));
		Assert.Equal("", GameVariables.GetInstance().GetString(eGameVariable.DrinkChoiceName));
		Game.Press("LeftyMenu", "Reveal");
		Game.Press("LeftyMenu", "Whiskey");
		Assert.Equal("Whiskey", GameVariables.GetInstance().GetString(eGameVariable.DrinkChoiceName));
		Assert.Equal("Lefty pours your drink.", Line());
	}

	[Fact]
	public void AnotherLanguageAsksThenIsStoredAndTheGameQuits()
	{
		Game.Boot();
		Game.Press("MainMenu", "Languages");
		LanguageMenu menu = LanguageMenu.GetInstance();
		// RestartGame does nothing at first, and toggling English neither quits nor turns English
		// off. Toggling German leaves its toggle Off while the confirmation is pending.
		Assert.False(Game.Press("LanguageMenu", "RestartGame"));
		Game.Press("LanguageMenu", "toggleLanguageEnglish");
		Assert.Equal("On", menu.m_English.StateName);
		Assert.False(EngineHost.QuitRequested);
		Game.Press("LanguageMenu", "toggleLanguageGerman");
		Assert.Equal("Off", menu.m_German.StateName);
		// No closes the confirmation and the menu stays open; the back key then closes the menu
		Game.Press("LanguageMenu", "hidePopUp");
		Assert.True(Game.Showing(menu));
		Assert.False(Game.Press("LanguageMenu", "RestartGame"));
		Game.Key(KeyCode.Escape);
		Assert.False(Game.Showing(menu));
		Game.Press("MainMenu", "Languages");
		Game.Press("LanguageMenu", "toggleLanguageGerman");
		// Confirming stores German as the current language and requests a quit. After the restart,
		// German is On and the dialogue toggle reads VoicedSubtitles.
		Assert.True(Game.Press("LanguageMenu", "RestartGame"));
		Assert.Equal(LocalizationManager.Language.German, LocalizationManager.m_CurrentLanguage);
		Assert.True(EngineHost.QuitRequested);

		Game.Restart();
		Assert.Equal(eDialogueToggle.VoicedSubtitles, GameManager.GetInstance().GetDialogueToggle());
		Assert.Equal("On", LanguageMenu.GetInstance().m_German.StateName);
	}

	[Theory]
	[InlineData(LocalizationManager.Language.Russian, true)]
	[InlineData(LocalizationManager.Language.Ukrainian, true)]
	[InlineData(LocalizationManager.Language.French, false)]
	public void FontsAreSwappedForRussianAndUkrainian(LocalizationManager.Language language, bool swapped)
	{
		Game.Boot();
		// Saving PlayerPrefs after the change lets Game.Restart start in that language. Russian
		// and Ukrainian get fontLib[1] and a material whose name has the given prefix; French gets
		// neither.
		LocalizationManager.changeLanguage(language);
		PlayerPrefs.Save();
		Game.Restart();
		SpriteText text = LanguageMenu.GetInstance().m_question;
		Assert.Equal(swapped, text.font == FontManager.m_instance.fontLib[1].txt);
		Assert.Equal(swapped, text.renderer.material.name.StartsWith("UKIJKuYB"));
	}

	[Fact]
	public void MusicCrossfadesBetweenItsTwoSourcesAndFollowsMusicOnOff()
	{
		Game.Boot();
		AudioSource[] sources = MusicManager.GetInstance().GetComponents<AudioSource>();
		AudioClip first = new AudioClip();
		AudioClip second = new AudioClip();
		// Both clips last 60 seconds, so neither ends during the frames run. After 30 frames
		// source 0 is at 0.5. The second clip fades source 0 down while source 1 comes up, and 30
		// frames later source 0 has stopped and source 1 holds 0.5.
		first.length = second.length = 60f;
		MusicManager.GetInstance().PlayMusic(first, true, true);
		EngineHost.RunFrames(30);
		Assert.Equal(0.5f, sources[0].volume);
		MusicManager.GetInstance().PlayMusic(second, true, true);
		EngineHost.RunFrames(8);
		Assert.True(sources[0].volume < 0.5f && sources[1].volume > 0f);
		EngineHost.RunFrames(30);
		Assert.False(sources[0].isPlaying);
		Assert.Equal(0.5f, sources[1].volume);

		// Turning music off stops the playing source, and turning it back on restarts it.
		GameManager.GetInstance().SetMusicOn(false);
		Assert.False(sources[1].isPlaying);
		GameManager.GetInstance().SetMusicOn(true);
		Assert.True(sources[1].isPlaying);
	}

	[Fact]
	public void TheAmbientLightMovesBetweenItsColours()
	{
		Game.InGame();
		Color before = RenderSettings.ambientLight;
		// Ten frames are enough for the ambient colour to change.
		EngineHost.RunFrames(10);
		Assert.NotEqual(before, RenderSettings.ambientLight);
	}
}
