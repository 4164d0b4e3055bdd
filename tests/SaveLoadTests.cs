/*
 * Drives saving, loading and deleting through the pause menu and the main menu. A save types a
 * name into the save panel and writes an XML file and a PNG under the data path, and the list
 * shows the newest entry first. Loading from the pause menu asks for confirmation, while loading
 * from the main menu does not. A load restores variables, inventory, hints, mad libs, punchlines,
 * the verb and Larry's position. Deleting asks first and removes both files. Cloud records stored
 * in one slot file are listed alongside local saves and removed one by one.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

public class SaveLoadTests
{
	static void PauseMenu(string button)
	{
		// TogglePanel is pressed only when AndroidBackable is false. Every press is asserted so
		// that a missing button fails at once.
		if (!VerbMenu.AndroidBackable())
		{
			Assert.True(Game.Press("VerbMenu", "TogglePanel"));
		}
		Assert.True(Game.Press("VerbMenu", "SelectGameMenu"));
		Assert.True(Game.Press("GameMenu", button));
	}

	static UIScrollList List()
	{
		return SaveLoadMenu.GetInstance().m_SavedGameList;
	}

	/// <summary>
	/// Opens the save panel from the pause menu, types the name into its input field and presses
	/// the panel's Save button.
	/// </summary>
	static void Save(string typed)
	{
		PauseMenu("Save");
		Assert.True(UIManager.Type(SaveLoadMenu.GetInstance().m_SaveNameInput.gameObject, typed));
		Assert.True(Game.Press("SaveLoadPanel(Clone)", "Save"));
	}

	/// <summary>
	/// Matches entries by their shown text and presses the radio button inside each match. If two
	/// entries share a name, both are pressed.
	/// </summary>
	static void Select(string saveName)
	{
		for (int i = 0; i < List().Count; i++)
		{
			if (List().GetItem(i).Text == saveName)
			{
				Assert.True(UIManager.Press(List().GetItem(i).gameObject.GetComponentInChildren<UIRadioBtn>().gameObject));
			}
		}
	}

	[Fact]
	public void PauseMenuOpensSaveLoadOptionsAndConfirmsRestartAndQuit()
	{
		Game.InGame();
		PauseMenu("Resume");
		Assert.False(Game.Showing(GameMenu.GetInstance()));
		// Resume hides the menu at (0,-30,-46) and unpauses the player. Load shows the panel in
		// load mode at (0,0,-46) and pauses.
		Assert.Equal(new Vector3(0f, -30f, -46f), GameMenu.GetInstance().transform.position);
		Assert.False(PlayerController.GetInstance().IsPaused());
		PauseMenu("Load");
		Assert.True(Game.Showing(SaveLoadMenu.GetInstance()));
		Assert.Equal(new Vector3(0f, 0f, -46f), SaveLoadMenu.GetInstance().transform.position);
		Assert.True(SaveLoadMenu.GetInstance().m_TitleLoad.activeSelf);
		Assert.True(PlayerController.GetInstance().IsPaused());
		Game.Press("SaveLoadPanel(Clone)", "Cancel");
		PauseMenu("Options");
		Assert.True(Game.Showing(OptionsMenu.GetInstance()));
		Game.Press("OptionsPanel(Clone)", "Back");

		// TriggerVDDeath shows whether a restart happened: answer 2 keeps it true, and answer 1
		// restarts so that after 30 frames it is false.
		GameVariables.GetInstance().UpdateBool(eGameVariable.TriggerVDDeath, true);
		PauseMenu("ConfirmRestart");
		Game.Answer(2);
		Assert.True(GameVariables.GetInstance().GetBool(eGameVariable.TriggerVDDeath));
		PauseMenu("ConfirmRestart");
		Game.Answer(1);
		EngineHost.RunFrames(30);
		Assert.False(GameVariables.GetInstance().GetBool(eGameVariable.TriggerVDDeath));

		// No lets the paused voice of the line shown play on
		TextDisplay display = TextDisplay.GetInstance();
		// The 60-second clip keeps the voice running long enough for the pause-and-resume check.
		display.ShowText("<stringid:1,28>", new AudioClip { length = 60f });
		PauseMenu("ConfirmQuit");
		Assert.False(display.audio.isPlaying);
		Game.Answer(2);
		Assert.True(display.audio.isPlaying);
		// Declining leaves the player in the same room. Accepting returns to MainMenu after 30
		// frames.
		Assert.Equal("Room100BarExterior", Application.loadedLevelName);
		PauseMenu("ConfirmQuit");
		Game.Answer(1);
		EngineHost.RunFrames(30);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Game.NoExceptions();
	}

	[Fact]
	public void SaveWritesEveryPartUnderTheCleanedNameAndListsItFirst()
	{
		Game.InGame();
		GameManager gm = GameManager.GetInstance();
		GameVariables.GetInstance().UpdateString(eGameVariable.DrinkChoiceName, "Wine");
		InventoryManager.GetInstance().SetItemState(eInventoryItem.Wine, eInventoryItemState.InInventory);
		// "My game!?" is stored as "My game": the punctuation is dropped from both the file names
		// and the list entry.
		Save("My game!?");
		Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error"));
		string xml = Path.Combine(Application.persistentDataPath, "My game.xml");
		Assert.True(File.Exists(xml));
		byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "My game.png"));
		// 0x89 is the first byte of the PNG signature, so the screenshot was written as a PNG.
		Assert.Equal(0x89, png[0]);
		Assert.Equal("My game", List().GetItem(0).Text);

		XmlDocument doc = new XmlDocument();
		doc.Load(xml);
		Assert.Equal("Room100BarExterior", doc.GetElementsByTagName("SceneName")[0].InnerText);
		// LarryPosition is written as comma-separated x,y,z values. In this room a new game stands
		// at 1,-2,-1 with the verb Look.
		Assert.Equal("1,-2,-1", doc.GetElementsByTagName("LarryPosition")[0].InnerText);
		Assert.Equal("Look", doc.GetElementsByTagName("VerbState")[0].InnerText);
		// There is one VariableStatus per game variable and one MadLibsAnswer per mad libs entry.
		// Inventory states number one less than the enum's values, hints follow the hints array,
		// and there are 24 punchlines.
		Assert.Equal(Enum.GetValues(typeof(eGameVariable)).Length, doc.GetElementsByTagName("VariableStatus").Count);
		Assert.Equal(Enum.GetValues(typeof(eInventoryItem)).Length - 1, doc.GetElementsByTagName("InventoryItemState").Count);
		Assert.Equal(LeftyHints.GetInstance().GetHintsArray().Length, doc.GetElementsByTagName("LeftyHintStatus").Count);
		Assert.Equal(Enum.GetValues(typeof(eMadLibs)).Length, doc.GetElementsByTagName("MadLibsAnswer").Count);
		Assert.Equal(24, doc.GetElementsByTagName("PunchlineStatus").Count);
		foreach (XmlElement variable in doc.GetElementsByTagName("VariableStatus"))
		{
			if (variable.GetAttribute("varID") == "GameIsBougth")
			{
				// GameIsBougth is stored through gm.CodeString rather than as plain text, while
				// DrinkChoiceName is stored as written.
				Assert.Equal(gm.CodeString("False"), variable.GetAttribute("varString"));
			}
			else if (variable.GetAttribute("varID") == "DrinkChoiceName")
			{
				Assert.Equal("Wine", variable.GetAttribute("varString"));
			}
		}

		// Saving under an existing name replaces that entry: three saves leave 2 entries, and the
		// re-saved "My game" returns to the top.
		Save("Other");
		Save("My game");
		Assert.Equal(2, List().Count);
		Assert.Equal("My game", List().GetItem(0).Text);
		Game.NoExceptions();
	}

	[Fact]
	public void LoadRestoresTheSavedGameAndPlacesLarry()
	{
		Game.InGame();
		GameVariables.GetInstance().UpdateString(eGameVariable.DrinkChoiceName, "Beer");
		InventoryManager.GetInstance().SetItemState(eInventoryItem.Condom, eInventoryItemState.InInventory);
		// Every store gets a distinct value before the save. Some are changed in another room
		// afterwards, so only a real load brings the saved values back.
		LeftyHints.GetInstance().SetHintStatus(2, true, true);
		MadLibs.GetInstance().SetString((eMadLibs)1, "blue");
		ComedianPunchlines.GetInstance().SetPunchlineStatus(5, true);
		PlayerController.GetInstance().SetVerbState(eVerbState.Do, true);
		GameObject.Find("Larry").transform.position = new Vector3(3f, -1.5f, -2f);
		AchievementsManager.GetInstance().EarnAchievement(eAchievement.Busted);
		// The Busted achievement is earned before this save, which the restart part at the end
		// relies on.
		Game.Press("AchievementPanel(Clone)", "NotNowButtonPressed");
		Save("First");

		GameManager.GetInstance().LoadScene("Room300CasinoExterior");
		EngineHost.RunFrames(45);
		GameVariables.GetInstance().UpdateString(eGameVariable.DrinkChoiceName, "Water");
		InventoryManager.GetInstance().SetItemState(eInventoryItem.Condom, eInventoryItemState.NotHeld);
		PauseMenu("Load");
		Select("First");
		// From the pause menu ConfirmLoad asks first. Answer 1 accepts, and 45 frames let the
		// saved room load.
		Assert.True(Game.Press("SaveLoadPanel(Clone)", "ConfirmLoad"));
		Game.Answer(1);
		EngineHost.RunFrames(45);

		Assert.Equal("Room100BarExterior", Application.loadedLevelName);
		Assert.Equal("Beer", GameVariables.GetInstance().GetString(eGameVariable.DrinkChoiceName));
		Assert.Equal(eInventoryItemState.InInventory, InventoryManager.GetInstance().GetInventoryItemsList()[(int)eInventoryItem.Condom].itemState);
		Assert.True(LeftyHints.GetInstance().GetHintsArray()[2].purchased);
		Assert.Equal("blue", MadLibs.GetInstance().GetMadLibsArray()[1]);
		Assert.True(ComedianPunchlines.GetInstance().GetPunchlinesArray()[5].heardIt);
		Assert.Equal(eVerbState.Do, PlayerController.GetInstance().GetVerbState());
		Assert.Equal(new Vector3(3f, -1.5f, -2f), PlayerController.GetInstance().GetLarryObject().transform.position);
		// A load does not carry a purchase: the game stays unbought and GameIsBought is not
		// "true".
		Assert.False(GameManager.GetInstance().IsGamePurchased());
		Assert.NotEqual("true", PlayerPrefs.GetString("GameIsBought"));
		Game.NoExceptions();

		// loaded in a new start, the save brings back the achievement earned before it: only another one shows
		Game.Restart();
		Game.Press("MainMenu", "Load");
		// The entry's button shows the saved screenshot, 128 pixels wide.
		Assert.Equal(128, List().GetItem(0).gameObject.GetComponentsInChildren<UIButton>(true)[0].renderer.material.mainTexture.width);
		Select("First");
		Game.Press("SaveLoadPanel(Clone)", "ConfirmLoad");
		EngineHost.RunFrames(45);
		AchievementsManager.GetInstance().EarnAchievement(eAchievement.Busted);
		// Busted came back with the save, so earning it again shows no popup. RoadRash is new and
		// does show one.
		Assert.False(AchievementPanel.m_This.m_PopupBox.activeSelf);
		AchievementsManager.GetInstance().EarnAchievement(eAchievement.RoadRash);
		Assert.True(AchievementPanel.m_This.m_PopupBox.activeSelf);
	}

	[Fact]
	public void TheListShowsNewestFirstAndASaveWithUnknownVariablesStillLoads()
	{
		// Boot returns the data folder that holds the saves. The three files differ only in name,
		// and each has one variable that eGameVariable does not know.
		string data = Game.Boot();
		foreach (string name in new string[] { "Old", "Newest", "Middle" })
		{
			File.WriteAllText(Path.Combine(data, name + ".xml"), "<SaveGame><SceneName>Room330ElevatorLobby</SceneName><LarryPosition>20,1,1</LarryPosition>"
				+ "<VerbState>Walk</VerbState><GameVariablesList><VariableStatus varID=\"NoSuchVariable\" varBool=\"True\" varInt=\"1\" varFloat=\"0\" varString=\"x\" />"
				+ "<VariableStatus varID=\"DrinkChoiceName\" varBool=\"False\" varInt=\"0\" varFloat=\"0\" varString=\"Vodka\" /></GameVariablesList></SaveGame>");
		}
		// The write times are Old two days ago, Middle one day ago and Newest now. The list orders
		// entries by write time, newest first.
		File.SetLastWriteTime(Path.Combine(data, "Old.xml"), DateTime.Now.AddDays(-2));
		File.SetLastWriteTime(Path.Combine(data, "Middle.xml"), DateTime.Now.AddDays(-1));
		Game.Restart();
		Assert.Equal(new string[] { "Newest", "Middle", "Old" }, new string[] { List().GetItem(0).Text, List().GetItem(1).Text, List().GetItem(2).Text });

		// from the main menu a load needs no confirmation
		Game.Press("MainMenu", "Load");
		Select("Old");
		Game.Press("SaveLoadPanel(Clone)", "ConfirmLoad");
		EngineHost.RunFrames(45);
		Assert.Equal("Room330ElevatorLobby", Application.loadedLevelName);
		Assert.Equal("Vodka", GameVariables.GetInstance().GetString(eGameVariable.DrinkChoiceName));
		// the lobby's correction moves Larry back into the room
		Assert.Equal(0.03199089f, PlayerController.GetInstance().GetLarryObject().transform.position.x);
		Game.NoExceptions();
	}

	[Fact]
	public void DeleteAsksThenRemovesBothFilesAndTheEntry()
	{
		Game.InGame();
		Save("Doomed");
		PauseMenu("Load");
		Game.Press("SaveLoadPanel(Clone)", "ConfirmDelete");
		// With nothing selected, ConfirmDelete asks nothing. After a selection, answer 2 keeps the
		// entry and answer 1 removes it along with its xml and png files.
		Assert.False(GameManager.GetInstance().GetConfirmationBox().Showing());
		Select("Doomed");
		Game.Press("SaveLoadPanel(Clone)", "ConfirmDelete");
		Game.Answer(2);
		Assert.Equal(1, List().Count);
		Game.Press("SaveLoadPanel(Clone)", "ConfirmDelete");
		Game.Answer(1);
		Assert.Equal(0, List().Count);
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Doomed.xml")));
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "Doomed.png")));
		Game.NoExceptions();
	}

	[Fact]
	public void TheMainMenuButtonsWaitWhileItsLoadPanelAsksToDelete()
	{
		Game.InGame();
		Save("Kept");
		Game.Restart();
		Assert.True(Game.Press("MainMenu", "Load"));
		Select("Kept");
		Game.Press("SaveLoadPanel(Clone)", "ConfirmDelete");
		Game.Answer(2);
		// After the delete is declined and the load panel is still open, the main menu's Options
		// button still does nothing.
		Game.Press("MainMenu", "Options");
		Assert.False(Game.Showing(OptionsMenu.GetInstance()));
		Game.NoExceptions();
	}

	/// <summary>
	/// Builds one cloud record from four fields: the file name, the current time, the XML body and
	/// a base64 PNG of an 8x5 texture. Each field is followed by the separator, so records can be
	/// joined end to end.
	/// </summary>
	static string CloudRecord(string name)
	{
		return name + ".xml/IsI/" + DateTime.Now.ToString() + "/IsI/<SaveGame />/IsI/" + Convert.ToBase64String(new Texture2D(8, 5).EncodeToPNG()) + "/IsI/";
	}

	[Fact]
	public void ACloudListLoadedAfterSignInIsShownAndADeleteTakesOnlyItsRecordFromTheCloud()
	{
		string data = Game.Boot();
		string rainy = CloudRecord("Rainy");
		// Three records go into cloud slot 0. Together with the local Cloud.xml, the list shows 4
		// entries after the restart.
		GooglePlusManager.Instance.SaveToCloud(System.Text.Encoding.Default.GetBytes(CloudRecord("Cloudy") + rainy + CloudRecord("Sunny")), 0);
		File.WriteAllText(Path.Combine(data, "Cloud.xml"), "<SaveGame />");
		Game.Restart();
		Assert.Equal(4, List().Count);

		// a local save named like a part of a cloud record, then the first and the last cloud record
		foreach (string name in new string[] { "Cloud", "Cloudy", "Sunny" })
		{
			Game.Press("MainMenu", "Load");
			Select(name);
			Game.Press("SaveLoadPanel(Clone)", "ConfirmDelete");
			Game.Answer(1);
			Game.Press("SaveLoadPanel(Clone)", "Cancel");
		}
		Assert.Equal(1, List().Count);
		// Only Rainy's record is left in the slot file, unchanged. Each delete removed just its
		// own record, and deleting the local "Cloud", whose name begins "Cloudy", touched no cloud
		// data.
		Assert.Equal(rainy, File.ReadAllText(Path.Combine(data, "cloud_slot0.bin")));
		Game.NoExceptions();
	}
}
