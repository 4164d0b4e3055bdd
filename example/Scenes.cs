/*
 * Registers a build action with EngineHost for each scene the game loads, builds the startup
 * GameManager object with its prefabs and service children, and builds each scene's objects when
 * EngineHost runs that scene's action. Every script is added through Add, which fills the script's
 * empty public fields with child objects, components on child objects, and 4x4 textures. Fields
 * that the code then sets by hand are named in Add's skip list so that Fill does not first make a
 * generic child for them. Buttons and toggles are child objects named after the script method they
 * invoke, so a renamed method must be renamed in these strings too. Each scene builder calls
 * MainCamera first, because loading a scene destroys the previous scene's root objects.
 */
using System;
using System.Reflection;
using UnityEngine;

// --------------------------------------------
//
// The engine's part of the game: the startup objects with GameManager's
// prefabs, and every scene the code loads, built from the scripts in src/
// with their inspector fields filled (blank placeholder art).
//
// --------------------------------------------
public static class Scenes
{
	/// <summary>
	/// Each name is registered as a scene built by RoomScene. RoomScene picks its room-specific
	/// extras by comparing against three of these exact strings, so a renamed entry must also be
	/// renamed there.
	/// </summary>
	public static readonly string[] m_RoomNames = { "Room100BarExterior", "Room150BarUpstairsRoom", "Room300CasinoExterior", "Room330ElevatorLobby",
		"Room500QuikMartExterior", "Room600DiscoExterior", "Room610DiscoInterior", "Room700BackstageAquarium" };

	// depths: menus sit at -46, blockers in front of them, popups in front of the blockers
	const float m_BlockerDepth = -50f;
	const float m_PopupDepth = -60f;

	// the font the scenes' texts are drawn with; FontManager swaps it for Russian and Ukrainian
	static readonly Material m_TextFont = new Material();

	static Scenes()
	{
		// Every SpriteText made by Fill, and the main menu title, points at this one instance
		// instead of getting its own material.
		m_TextFont.name = "AnconaCDHeavy";
	}

	/// <summary>
	/// Registration order is the scene index that EngineHost passes to OnLevelWasLoaded: MainMenu
	/// 0, AgeVerification 1, Tutorial 2, Credits 3, GameSceneList 4, then the rooms 5 to 12 in
	/// array order. Lookups by name take the first match, so a duplicate name would never be built.
	/// </summary>
	public static void RegisterAll()
	{
		EngineHost.RegisterScene("MainMenu", MainMenuScene);
		EngineHost.RegisterScene("AgeVerification", AgeVerificationScene);
		EngineHost.RegisterScene("Tutorial", TutorialScene);
		EngineHost.RegisterScene("Credits", CreditsScene);
		// This scene has only the camera and the UI manager.
		EngineHost.RegisterScene("GameSceneList", () => MainCamera());
		foreach (string room in m_RoomNames)
		{
			// A foreach variable is a fresh variable in each iteration, so each lambda keeps its
			// own room name rather than the last one.
			EngineHost.RegisterScene(room, () => RoomScene(room));
		}
	}

	#region Startup

	public static void Startup()
	{
		GameObject go = new GameObject("GameManager");
		// The prefab fields are skipped so that Fill does not put live child objects in them.
		// m_BlockInput is not skipped, so Fill creates it as a child named "m_BlockInput", and the
		// next lines set it up.
		GameManager gm = Add<GameManager>(go, "m_GameDataPrefab", "m_CustomPointerPrefab", "m_OptionsPanelPrefab", "m_SaveLoadPanelPrefab",
			"m_UIManagerPrefab", "m_PlayerControllerPrefab", "m_ConfirmationBoxPrefab", "m_AchievementPanelPrefab", "m_IAPManager");
		gm.m_VersionString = "1.0";
		gm.m_BlockInput.tag = "BlockInput";
		// At -50 the blocker sits in front of the menus at -46. It starts inactive.
		gm.m_BlockInput.transform.position = new Vector3(0f, 0f, m_BlockerDepth);
		gm.m_BlockInput.SetActive(false);

		gm.m_GameDataPrefab = EngineHost.Prefab("GameData", p =>
		{
			Add<GameVariables>(p);
			// One texture for each eInventoryItem value except one, which matches the items
			// RoomScene builds interactions for once it skips None.
			Add<InventoryManager>(p).m_ItemImages = Textures(Enum.GetValues(typeof(eInventoryItem)).Length - 1);
			Add<LeftyHints>(p);
			Add<MadLibs>(p);
			Add<ComedianPunchlines>(p);
			Add<AchievementsManager>(p).isLoaded = true;
			Add<InGamePointsManager>(p);
		});
		gm.m_CustomPointerPrefab = EngineHost.Prefab("CustomPointer", p => Add<CustomPointer>(p));
		gm.m_OptionsPanelPrefab = EngineHost.Prefab("OptionsPanel", p =>
		{
			Panel(p);
			// The three toggle fields are skipped because Toggle makes each toggle on its own
			// child, named after the method, with a checkbox child.
			OptionsMenu options = Add<OptionsMenu>(p, "m_MusicToggle", "m_AutoAdvToggle", "m_DialogueToggle");
			options.m_MusicToggle = Toggle(options, "ToggleMusic");
			options.m_AutoAdvToggle = Toggle(options, "ToggleAutoAdvance");
			options.m_DialogueToggle = Toggle(options, "ToggleDialogue", "VoicedSubtitles", "SubtitlesOnly", "VoiceOnly");
			Buttons(options, "VolumeUp", "VolumeDown", "Back");
		});
		gm.m_SaveLoadPanelPrefab = EngineHost.Prefab("SaveLoadPanel", SaveLoadPanel);
		gm.m_UIManagerPrefab = EngineHost.Prefab("UIManager", p =>
		{
			p.tag = "UIManager";
			p.AddComponent<UIManager>();
		});
		gm.m_PlayerControllerPrefab = EngineHost.Prefab("PlayerController", p => Add<PlayerController>(p));
		gm.m_ConfirmationBoxPrefab = EngineHost.Prefab("ConfirmationBox", p =>
		{
			p.transform.position = new Vector3(0f, 0f, m_PopupDepth);
			ConfirmationBox box = Add<ConfirmationBox>(p);
			// These buttons go under m_Box, which Fill created, rather than under the box script's
			// own object.
			Buttons(box, box.m_Box, "Button1", "Button2");
		});
		gm.m_AchievementPanelPrefab = EngineHost.Prefab("AchievementPanel", p =>
		{
			AchievementPanel panel = Add<AchievementPanel>(p, "m_PickButton");
			panel.m_PickButton = Toggle(panel, "PickShow");
			panel.m_PickButton.SetToggleState(1); // off, as "shareAutomatic" starts
			panel.m_InputBlocker.tag = "BlockInput";
			// The blocker at -65 and the box at -70 place this panel in front of ConfirmationBox
			// at -60, with the box in front of its own blocker.
			panel.m_InputBlocker.transform.position = new Vector3(0f, 0f, m_PopupDepth - 5f);
			panel.m_PopupBox.transform.position = new Vector3(0f, 0f, m_PopupDepth - 10f);
			Buttons(panel, panel.m_PopupBox, "ShareButtonPressed", "NotNowButtonPressed");
		});
		gm.m_IAPManager = EngineHost.Prefab("IAPManager", p => p.AddComponent<IAPManager>());

		// services and managers live with GameManager, which keeps itself across scenes
		Add<FontManager>(Child(go, "FontManager")).fontLib = new FontManager.FontToChange[] { Font("Upheaval"), Font("UKIJKuYB"), Font("Spare1"), Font("Spare2") };
		Add<MusicManager>(Child(go, "MusicManager"));
		// The sources follow Enum.GetNames order, which is sorted by value, so index k holds the
		// child named after the k-th eAudioType.
		Add<AudioManager>(Child(go, "AudioManager")).m_AudioSources = Sources(go, Enum.GetNames(typeof(eAudioType)));
		Add<SocialManager>(Child(go, "SocialManager"));
		Add<newFacebook>(Child(go, "newFacebook"));
		Add<newTwitter>(Child(go, "newTwitter"));
		TwitterPopUp popup = Add<TwitterPopUp>(Child(go, "TwitterPopUp"));
		// At -70 this box sits at the same depth as the achievement popup box, in front of every
		// other popup.
		popup.m_PopupBox.transform.position = new Vector3(0f, 0f, m_PopupDepth - 10f);
		Buttons(popup, popup.m_PopupBox, "ConnectButtonPressed", "DismissIAPPopup");
	}

	static void SaveLoadPanel(GameObject p)
	{
		Panel(p);
		// m_SaveNameInput is not skipped, so Fill has already created it, and it is only renamed
		// here.
		SaveLoadMenu menu = Add<SaveLoadMenu>(p, "m_SavedGameItemPrefab", "m_SaveCameraPrefab", "m_SaveButton", "m_LoadButton");
		menu.m_SaveNameInput.gameObject.name = "SaveName";
		Child(menu.m_SaveNameInput.gameObject, "Placeholder").AddComponent<SpriteText>();
		menu.m_SavedGameItemPrefab = EngineHost.Prefab("SavedGameItem", item =>
		{
			item.AddComponent<UIListItemContainer>();
			Child(item, "Select").AddComponent<UIRadioBtn>();
			Child(item, "Image").AddComponent<UIButton>();
			Child(item, "Label").AddComponent<SpriteText>();
		});
		menu.m_SaveCameraPrefab = EngineHost.Prefab("SaveCamera", c => c.AddComponent<Camera>().enabled = false);
		// The field keeps the button's GameObject, and the button on it invokes Save on the menu.
		menu.m_SaveButton = Button(menu, "Save").gameObject;
		menu.m_LoadButton = Button(menu, "ConfirmLoad").gameObject;
		Buttons(menu, "Cancel", "ConfirmDelete");
	}

	static FontManager.FontToChange Font(string name)
	{
		FontManager.FontToChange font = new FontManager.FontToChange();
		font.mat = new Material();
		font.mat.name = name;
		font.txt = new TextAsset(name);
		return font;
	}

	#endregion Startup

	#region Scenes

	static void MainMenuScene()
	{
		MainCamera();
		GameObject go = new GameObject("MainMenu");
		MainMenu menu = Add<MainMenu>(go, "m_NewButton", "m_TutorialButton", "m_QuitButton", "m_facebook", "m_twitter", "m_google");
		go.AddComponent<FontChangeScript>();
		// The title's SpriteText is added directly rather than through Fill, so it is given the
		// shared font by hand.
		Child(go, "Title").AddComponent<SpriteText>().renderer.sharedMaterial = m_TextFont;
		menu.m_blockInput.tag = "BlockInput";
		menu.m_blockInput.transform.position = new Vector3(0f, 0f, m_BlockerDepth);
		menu.m_NewButton = Button(menu, "New");
		menu.m_TutorialButton = Button(menu, "Tutorial");
		menu.m_QuitButton = Button(menu, "Quit").gameObject;
		menu.m_facebook = Toggle(menu, "Facebook");
		menu.m_twitter = Toggle(menu, "Twitter");
		menu.m_google = Toggle(menu, "Google");
		Buttons(menu, "Load", "Options", "Credits", "Languages");
		// The button invokes GameSceneList on the menu and carries a MainMenuDevSceneButton as
		// well. The scene with the same name holds only a camera.
		Button(menu, "GameSceneList").gameObject.AddComponent<MainMenuDevSceneButton>();

		GameObject languages = new GameObject("LanguageMenu");
		Panel(languages);
		LanguageMenu lm = Add<LanguageMenu>(languages, "m_English", "m_Polish", "m_French", "m_Spanish", "m_Italian", "m_Russian", "m_German", "m_popUp", "m_ok", "m_not");
		foreach (string language in new string[] { "English", "Polish", "French", "Spanish", "Italian", "Russian", "German" })
		{
			// "m_" plus the language must match a public field of LanguageMenu exactly. Otherwise
			// GetField returns null and SetValue throws. For example, "German" gives child
			// "toggleLanguageGerman" stored in m_German.
			typeof(LanguageMenu).GetField("m_" + language).SetValue(lm, Toggle(lm, "toggleLanguage" + language));
		}
		lm.m_popUp = Button(lm, "showPopUp");
		lm.m_ok = Button(lm, "RestartGame");
		lm.m_not = Button(lm, "hidePopUp"); // No closes the confirmation; the menu stays open
		lm.m_popUp.Hide(true); // the confirmation shows only once a language is picked
		lm.m_ok.Hide(true);
		lm.m_not.Hide(true);
		lm.m_question.Hide(true);
		Buttons(lm, "Resume");

		GameObject pinBox = new GameObject("TwitterPin");
		pinBox.transform.position = new Vector3(0f, 0f, m_PopupDepth);
		TwitterPin pin = Add<TwitterPin>(pinBox, "OK", "Cancel");
		// The script is null, so the parent must be passed: Button uses the parent instead of
		// script.gameObject, and these controls have no script to invoke on.
		pin.OK = Button(null, "SubmitPin", pinBox);
		pin.Cancel = Button(null, "CancelPin", pinBox);
		// The pin field was created by Fill as a component on a child object named "pin"; this
		// line renames that child.
		pin.pin.gameObject.name = "TwitterPinField";
	}

	static void AgeVerificationScene()
	{
		MainCamera();
		GameObject go = new GameObject("AgeVerification");
		AgeVerification age = Add<AgeVerification>(go, "m_AgeGroup1", "m_AgeGroup2", "m_AgeGroup3", "m_AgeGroup4", "m_AgeGroup5", "m_AgeGroup6",
			"m_OptionA", "m_OptionB", "m_OptionC", "m_OptionD");
		for (int i = 1; i <= 6; i++)
		{
			// For i = 3 this gives child and method "AgeGroup3", with four named states, stored by
			// reflection in m_AgeGroup3. The toggle is then moved under the query panel that Fill
			// created.
			UIStateToggleBtn group = Toggle(age, "AgeGroup" + i, "Off", "On", "Wrong", "Right");
			group.transform.parent = age.m_AgeQueryPanel.transform;
			typeof(AgeVerification).GetField("m_AgeGroup" + i).SetValue(age, group);
		}
		foreach (string option in new string[] { "A", "B", "C", "D" })
		{
			UIStateToggleBtn pick = Toggle(age, "PickOption" + option, "Off", "On", "Wrong", "Right");
			pick.transform.parent = age.m_QuestionPanel.transform;
			typeof(AgeVerification).GetField("m_Option" + option).SetValue(age, pick);
		}
	}

	static void TutorialScene()
	{
		MainCamera();
		GameObject go = new GameObject("Tutorial");
		TutorialScene tutorial = Add<TutorialScene>(go, "m_BackButton", "m_NextButton");
		tutorial.m_Arrow = Fill<PackedSprite>(go, "m_Arrow", 6);
		// Fill leaves array fields untouched, so the 15 transforms are built here as children
		// named "m_TutorialObjPos0" through "m_TutorialObjPos14". m_Arrow likewise gets six
		// PackedSprites on children "m_Arrow0" through "m_Arrow5".
		tutorial.m_TutorialObjPos = new Transform[15];
		for (int i = 0; i < tutorial.m_TutorialObjPos.Length; i++)
		{
			tutorial.m_TutorialObjPos[i] = Child(go, "m_TutorialObjPos" + i).transform;
		}
		// greyed out until the second line
		tutorial.m_BackButton = Button3D(tutorial, "TutorialBack");
		tutorial.m_BackButton.gameObject.SetActive(false);
		tutorial.m_NextButton = Button3D(tutorial, "TutorialNext");
	}

	static void CreditsScene()
	{
		MainCamera();
		GameObject go = new GameObject("Credits");
		LaunchCredits credits = Add<LaunchCredits>(go);
		// Fill created s, s1 and s2 as components on child objects, and they start disabled. s2's
		// firework array is set by hand because Fill skips arrays.
		credits.s.enabled = false;
		credits.s1.enabled = false;
		credits.s2.enabled = false;
		credits.s2.m_Fireworks = new GameObject[] { Child(go, "Firework1"), Child(go, "Firework2") };
	}

	/// <summary>
	/// Every room gets the same menus, text display and radial menu. Only three room names add
	/// their own objects at the end.
	/// </summary>
	static void RoomScene(string room)
	{
		MainCamera();
		GameObject larry = new GameObject("Larry");
		larry.transform.position = new Vector3(1f, -2f, -1f);

		GameObject gameMenu = new GameObject("GameMenu");
		Panel(gameMenu);
		GameMenu pause = Add<GameMenu>(gameMenu, "m_google");
		Buttons(pause, "Save", "Load", "Options", "ConfirmRestart", "ConfirmQuit", "Resume");
		pause.m_google = Toggle(pause, "Google");
		pause.m_blockInput.tag = "BlockInput";
		// The position is local, so the blocker sits 10 units in front of the GameMenu object.
		pause.m_blockInput.transform.localPosition = new Vector3(0f, 0f, -10f);
		pause.m_blockInput.SetActive(false);

		GameObject verbs = new GameObject("VerbMenu");
		Panel(verbs);
		VerbMenu verbMenu = Add<VerbMenu>(verbs, "m_WalkButton", "m_ExitButton", "m_InventoryItemImage", "m_TopTrigger");
		verbMenu.m_WalkButton = Button(verbMenu, "SelectWalk").gameObject;
		verbMenu.m_ExitButton = Button(verbMenu, "SelectExit").gameObject;
		// the quick slot, with the selected item's image over it
		verbMenu.m_InventoryItemImage = Child(Button(verbMenu, "SelectInventoryQuickSlot").gameObject, "ItemImage").AddComponent<UIButton>();
		Buttons(verbMenu, "SelectLook", "SelectDo", "SelectSay", "SelectTasteSmell", "SelectZipper", "SelectInventory", "SelectGameMenu");
		// This button lives on its own root object. Together with the VerbMenuToggle control
		// below, that makes two controls invoking TogglePanel on the verb menu.
		verbMenu.m_TopTrigger = Button(verbMenu, "TogglePanel", new GameObject("VerbMenuTrigger"));
		GameObject toggle = new GameObject("VerbMenuToggle");
		Control<UIButton>(toggle, verbMenu, "TogglePanel");
		toggle.AddComponent<VerbMenuToggle>();

		GameObject inventory = new GameObject("InventoryMenu");
		Panel(inventory);
		InventoryMenu inventoryMenu = Add<InventoryMenu>(inventory, "m_ListRowPrefab", "m_ListButtonPrefab");
		inventoryMenu.m_ListRowPrefab = EngineHost.Prefab("InventoryRow", p => p.AddComponent<UIListItemContainer>());
		inventoryMenu.m_ListButtonPrefab = EngineHost.Prefab("InventoryButton", p => p.AddComponent<UIListButton>());
		foreach (eInventoryItem item in Enum.GetValues(typeof(eInventoryItem)))
		{
			if (item != eInventoryItem.None)
			{
				// Each item gets a child of m_Interactions named after it. For an item X, the
				// child "X" gets the look line "You look at the X.".
				InventoryInteraction interaction = Add<InventoryInteraction>(Child(inventoryMenu.m_Interactions, item.ToString()));
				interaction.m_ItemID = item;
				interaction.m_ItemName = item.ToString();
				Override(interaction.gameObject, eVerbState.InventoryItem, "You look at the " + item + ".");
			}
		}
		Override(inventoryMenu.m_MakePerfume, eVerbState.InventoryItem, "You mix the perfume.");
		Override(inventoryMenu.m_AnyNPC, eVerbState.InventoryItem, "They don't want that.");
		inventoryMenu.m_AnyNPC.AddComponent<InteractiveObjects>();
		Buttons(inventoryMenu, "SelectLook", "SelectDo", "SelectPickup", "SelectOK", "MakePerfume", "AnyNPCGeneric");

		GameObject jukebox = new GameObject("JukeboxMenu");
		Panel(jukebox);
		JukeboxMenu jukeboxMenu = Add<JukeboxMenu>(jukebox);
		for (int i = 1; i <= 9; i++)
		{
			Button(jukeboxMenu, "Song" + i);
		}
		Opener(jukebox);
		// Panel must run first: without a UIBistateInteractivePanel, GetComponent gives null, and
		// Button would read gameObject from a null script because no parent is passed.
		Button(jukebox.GetComponent<UIBistateInteractivePanel>(), "Hide");
		BarInteriorJukebox bar = Add<BarInteriorJukebox>(new GameObject("Jukebox"), "m_JukeboxMenu");
		bar.m_JukeboxMenu = jukeboxMenu;
		// The clips are named "Song1" to "Song9", 1-based like the Song buttons above, and each is
		// 3 seconds long.
		bar.m_Songs = Clips("Song", 9);

		GameObject lefty = new GameObject("LeftyMenu");
		Panel(lefty);
		LeftyMenu leftyMenu = Add<LeftyMenu>(lefty);
		Buttons(leftyMenu, "ARound", "Champagne", "Wine", "LightBeer", "Vodka", "Beer", "Whiskey", "Nothing");
		GameObject drinkDialogue = new GameObject("LeftyDrinkDialogue");
		Override(drinkDialogue, eVerbState.Say, "Lefty pours your drink.");
		leftyMenu.SetDialogue(drinkDialogue);
		Opener(lefty);

		GameObject text = new GameObject("TextDisplay");
		text.transform.position = new Vector3(0f, 0f, m_PopupDepth);
		text.AddComponent<AudioSource>();
		TextDisplay display = Add<TextDisplay>(text);
		Buttons(display, display.m_Box, "Dismiss");
		GameObject radial = new GameObject("RadialMenu");
		Panel(radial);
		Add<RadialMenu>(radial);
		Opener(radial);
		Add<InGamePointsPanel>(new GameObject("InGamePointsPanel"));
		Add<AnimateAmbientColor>(new GameObject("AmbientColor")).m_AmbientColors = new Color[] { Color.gray, Color.white, Color.black };

		if (room == "Room100BarExterior")
		{
			NPCAnimation anim = Add<NPCAnimation>(new GameObject("VDDeath"));
			anim.gameObject.AddComponent<BarExteriorVD>();
			// Two entries, each with a SuperSprite on children "VDSprite0" and "VDSprite1" under
			// the VDDeath object.
			for (int i = 0; i < 2; i++)
			{
				NPCAnimation.NPCAnim npcAnim = new NPCAnimation.NPCAnim();
				npcAnim.m_SuperSprite = Add<SuperSprite>(Child(anim.gameObject, "VDSprite" + i));
				anim.m_AnimationList.Add(npcAnim);
			}
		}
		else if (room == "Room150BarUpstairsRoom")
		{
			Add<CloseUpScene>(new GameObject("CloseUp"));
		}
		else if (room == "Room700BackstageAquarium")
		{
			Add<AngryBroadsAnimBlock>(new GameObject("AngryBroadsAnimBlock"));
		}
	}

	#endregion Scenes

	#region Building

	// every scene has its camera and the UI kit's manager
	static void MainCamera()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GameObject ui = new GameObject("UIManager");
		ui.tag = "UIManager";
		ui.AddComponent<UIManager>();
	}

	static void Panel(GameObject go)
	{
		go.AddComponent<UIBistateInteractivePanel>();
	}

	// what a player touches in the room to bring a panel in (the jukebox, the bartender)
	static void Opener(GameObject panel)
	{
		// For the jukebox panel this makes a root object "JukeboxMenuOpener" whose button invokes
		// Reveal on the panel. The panel must already have its UIBistateInteractivePanel.
		Button(panel.GetComponent<UIBistateInteractivePanel>(), "Reveal", new GameObject(panel.name + "Opener"));
	}

	static void Override(GameObject go, eVerbState verb, string line)
	{
		// The component is added directly, so Fill does not run on it, and only the verb and the
		// text are set.
		VerbOverrideBase verbOverride = go.AddComponent<VerbOverrideBase>();
		verbOverride.m_Verb = verb;
		verbOverride.m_Text = line;
	}

	static void Buttons(MonoBehaviour script, params string[] methods)
	{
		Buttons(script, script.gameObject, methods);
	}

	/// <summary>
	/// Each method gets its own child of the parent, named after the method, so two identical names
	/// would make two separate buttons.
	/// </summary>
	static void Buttons(MonoBehaviour script, GameObject parent, params string[] methods)
	{
		foreach (string method in methods)
		{
			Button(script, method, parent);
		}
	}

	// a control on the object that invokes the script's method when pressed
	static T Control<T>(GameObject go, MonoBehaviour script, string method) where T : AutoSpriteControlBase
	{
		T control = go.AddComponent<T>();
		control.scriptWithMethodToInvoke = script;
		// The control stores only the script and a method name, so the name must match a method on
		// that script.
		control.methodToInvoke = method;
		return control;
	}

	static UIButton Button(MonoBehaviour script, string method, GameObject parent = null)
	{
		// The parent defaults to the script's object, so with a null script the caller has to pass
		// a parent.
		return Control<UIButton>(Child(parent ?? script.gameObject, method), script, method);
	}

	static UIButton3D Button3D(MonoBehaviour script, string method)
	{
		// The button also gets an empty child named "Label".
		UIButton3D button = Control<UIButton3D>(Child(script.gameObject, method), script, method);
		Child(button.gameObject, "Label");
		return button;
	}

	static UIStateToggleBtn Toggle(MonoBehaviour script, string method, params string[] states)
	{
		UIStateToggleBtn toggle = Control<UIStateToggleBtn>(Child(script.gameObject, method), script, method);
		toggle.checkbox = Child(toggle.gameObject, "checkbox").AddComponent<PackedSprite>();
		// With no states passed, the toggle keeps whatever stateNames it already has.
		if (states.Length > 0)
		{
			toggle.stateNames = states;
		}
		return toggle;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		// The new child sits exactly at its parent's position.
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	static T[] Fill<T>(GameObject parent, string name, int count) where T : Component
	{
		T[] array = new T[count];
		for (int i = 0; i < count; i++)
		{
			// Names are 0-based: Fill with "m_Arrow" and 6 makes "m_Arrow0" to "m_Arrow5".
			array[i] = Child(parent, name + i).AddComponent<T>();
		}
		return array;
	}

	static Texture2D[] Textures(int count)
	{
		Texture2D[] array = new Texture2D[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = new Texture2D(4, 4);
		}
		return array;
	}

	static AudioClip[] Clips(string name, int count)
	{
		AudioClip[] array = new AudioClip[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = new AudioClip();
			array[i].name = name + (i + 1);
			array[i].length = 3f;
		}
		return array;
	}

	static AudioSource[] Sources(GameObject parent, string[] names)
	{
		AudioSource[] array = new AudioSource[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			array[i] = Child(parent, names[i]).AddComponent<AudioSource>();
		}
		return array;
	}

	// Adds the script and fills its empty inspector fields (objects, components and blank art), except those named in skip.
	static T Add<T>(GameObject go, params string[] skip) where T : Component
	{
		T script = go.AddComponent<T>();
		// Depth 2 means a component field of the script is filled with depth 1, and that part's
		// own component fields with depth 0. At depth 0, component fields stay null, but
		// GameObject and Texture2D fields are still filled.
		Fill(script, skip, 2);
		return script;
	}

	static void Fill(Component script, string[] skip, int depth)
	{
		// Only public instance fields are visited; non-public fields are never filled.
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			// A value-type field is boxed and never null, so it is always skipped, and a field
			// that already holds a value is kept. The same skip array is passed down at every
			// depth, so a skipped name is also skipped on nested parts.
			if (field.GetValue(script) != null || Array.IndexOf(skip, field.Name) >= 0 || field.IsDefined(typeof(HideInInspector), true)
				|| type == typeof(MonoBehaviour) || type == typeof(Component))
			{
				continue;
			}
			if (type == typeof(GameObject))
			{
				field.SetValue(script, Child(script.gameObject, field.Name));
			}
			else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && depth > 0)
			{
				// The child is named after the field: a field m_Box becomes a child "m_Box"
				// carrying that component type. Abstract types are skipped because AddComponent
				// cannot create them.
				Component part = Child(script.gameObject, field.Name).AddComponent(type);
				if (part is SpriteText)
				{
					part.renderer.sharedMaterial = m_TextFont;
				}
				// The part is filled before it is stored, with one less depth.
				Fill(part, skip, depth - 1);
				field.SetValue(script, part);
			}
			else if (type == typeof(Texture2D))
			{
				field.SetValue(script, new Texture2D(4, 4));
			}
		}
	}

	#endregion Building
}
