using System;
using MelraNo.Localization;
using UnityEngine;

// --------------------------------------------
//
// Does the engine's part: boots the startup objects and the main menu,
// runs frames and obeys commands typed on standard input.
//
// --------------------------------------------
public static class Program
{
	const int m_FramesPerCommand = 45;

	public static int Main(string[] args)
	{
		Scenes.RegisterAll();
		EngineHost.Boot("MainMenu", Scenes.Startup);
		EngineHost.RunFrames(m_FramesPerCommand);

		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length > 0)
			{
				Console.WriteLine("> " + line.Trim());
				if (!Run(line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries)))
				{
					break;
				}
			}
		}
		Console.WriteLine(EngineHost.QuitRequested ? "the game quit" : "input ended");
		PlayerPrefs.Save();
		return 0;
	}

	// press <object> <method> | press <control> | select <list item> | type <field> <text> | key <KeyCode> | hold <KeyCode> | release <KeyCode>
	// click [x y] | hear <n> | frames <n> | look <object> | scene | quit
	static bool Run(string[] cmd)
	{
		switch (cmd[0])
		{
		case "press":
			GameObject control = cmd.Length > 2 ? UIManager.FindControl(cmd[1], cmd[2]) : Find(cmd[1]);
			Console.WriteLine(control == null ? "no such control" : (UIManager.Press(control) ? "pressed " : "ignored ") + control.name);
			break;
		case "select":
			GameObject item = Item(string.Join(" ", cmd, 1, cmd.Length - 1));
			Console.WriteLine(item == null ? "no such item" : (UIManager.Press(item) ? "selected " : "ignored ") + item.transform.parent.GetComponent<UIListItemContainer>().Text);
			break;
		case "type":
			GameObject field = Find(cmd[1]);
			Console.WriteLine(field == null ? "no such field" : "text: " + (UIManager.Type(field, cmd.Length > 2 ? cmd[2] : "") ? field.GetComponent<UITextField>().Text : "(ignored)"));
			break;
		case "key":
			EngineHost.PressKey(Key(cmd[1]));
			break;
		case "hold":
		case "release":
			EngineHost.HoldKey(Key(cmd[1]), cmd[0] == "hold");
			break;
		case "click":
			EngineHost.Click(cmd.Length > 2 ? new Vector2(float.Parse(cmd[1]), float.Parse(cmd[2])) : new Vector2(Screen.width / 2, Screen.height / 2));
			break;
		case "hear":
			// the comedian's punchline n is heard, as the game's dialogue (outside these scripts) reports it
			ComedianPunchlines jokes = ComedianPunchlines.GetInstance();
			jokes.CheckPunchline(jokes.GetPunchlinesArray()[int.Parse(cmd[1])].stringID);
			break;
		case "frames":
			EngineHost.RunFrames(int.Parse(cmd[1]));
			return !EngineHost.QuitRequested;
		case "look":
			Look(Find(cmd[1]));
			return true;
		case "scene":
			Console.WriteLine("scene: " + Application.loadedLevelName + " (" + GameManager.GetInstance().GetSceneState() + ")");
			return true;
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command: " + cmd[0]);
			return true;
		}
		EngineHost.RunFrames(m_FramesPerCommand);
		return !EngineHost.QuitRequested;
	}

	// an object by name, shown ones first
	public static GameObject Find(string name)
	{
		Transform found = null;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>(true))
		{
			if (t.gameObject.name == name && (found == null || !found.gameObject.activeInHierarchy))
			{
				found = t;
			}
		}
		return found == null ? null : found.gameObject;
	}

	// the selection button of the list item that shows this text
	static GameObject Item(string text)
	{
		foreach (UIListItemContainer item in UnityEngine.Object.FindObjectsOfType<UIListItemContainer>())
		{
			if (item.Text == text)
			{
				return item.GetComponentInChildren<UIRadioBtn>().gameObject;
			}
		}
		return null;
	}

	// prints what a player would see of an object: shown or not, its panel, its text
	static void Look(GameObject go)
	{
		if (go == null)
		{
			Console.WriteLine("nothing named so");
			return;
		}
		UIBistateInteractivePanel panel = go.GetComponent<UIBistateInteractivePanel>();
		SpriteText text = go.GetComponent<SpriteText>() ?? go.GetComponentInChildren<SpriteText>();
		UIStateToggleBtn toggle = go.GetComponent<UIStateToggleBtn>();
		Console.WriteLine(go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + (panel == null ? "" : (panel.IsShowing ? ", showing" : ", hidden") + " at " + go.transform.position)
			+ (toggle == null ? "" : ", state " + toggle.StateName + (string.IsNullOrEmpty(toggle.Text) ? "" : ", label \"" + toggle.Text + "\"")) + (text == null ? "" : ", text \"" + LocalizationManager.LocalizeString(text.text) + "\""));
	}

	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}
}
