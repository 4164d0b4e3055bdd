using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, in a fresh data folder, and drives it.
public static class Game
{
	public static string Boot(string dataPath = null, int frames = 45)
	{
		EngineHost.EchoLog = false;
		EngineHost.DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Restart(frames);
		return EngineHost.DataPath;
	}

	// a new game, reached as a player reaches it
	public static void InGame()
	{
		Boot();
		GameManager.GetInstance().StartNewGame();
		EngineHost.RunFrames(45);
		Assert.Equal("Room100BarExterior", Application.loadedLevelName);
	}

	// a new start of the app on the same data folder
	public static void Restart(int frames = 45)
	{
		EngineHost.Reset();
		GooglePlusManager.Reset();
		Facebook.FB.Logout();
		Facebook.FB.Posts.Clear();
		Scenes.RegisterAll();
		EngineHost.Boot("MainMenu", Scenes.Startup);
		EngineHost.RunFrames(frames);
	}

	public static bool Press(string scriptObject, string method)
	{
		bool pressed = UIManager.Press(UIManager.FindControl(scriptObject, method));
		EngineHost.RunFrames(45);
		return pressed;
	}

	public static void Key(KeyCode key)
	{
		EngineHost.PressKey(key);
		EngineHost.RunFrames(2);
	}

	// answers the shared confirmation box: 1 the first button, 2 the second
	public static void Answer(int button)
	{
		Assert.True(GameManager.GetInstance().GetConfirmationBox().Showing());
		Assert.True(Press(GameManager.GetInstance().GetConfirmationBox().gameObject.name, "Button" + button));
	}

	public static bool Showing(MonoBehaviour menu)
	{
		return menu.GetComponent<UIBistateInteractivePanel>().IsShowing;
	}

	public static void NoExceptions()
	{
		Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions.Select(e => e.ToString())));
	}
}
