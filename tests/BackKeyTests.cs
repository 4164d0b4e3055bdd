/*
 * Drives the Escape key through a booted game and checks what each press closes. On the main menu,
 * the open panel closes first; with nothing open, a quit confirmation appears, and a second Escape
 * dismisses it without quitting. In game, the inventory, the radial menu and the pause menu close
 * in that order before the same confirmation appears. Escape also leaves the credits for the main
 * menu, and it does nothing while input is blocked.
 */
using UnityEngine;
using Xunit;

public class BackKeyTests
{
	[Fact]
	public void BackClosesTheTopmostMainMenuPanelThenAsksToQuit()
	{
		Game.Boot();
		Game.Press("MainMenu", "Options");
		Game.Key(KeyCode.Escape);
		Assert.False(Game.Showing(OptionsMenu.GetInstance()));
		Game.Press("MainMenu", "Load");
		Game.Key(KeyCode.Escape);
		Assert.False(Game.Showing(SaveLoadMenu.GetInstance()));
		Game.Press("MainMenu", "Languages");
		Game.Key(KeyCode.Escape);
		Assert.False(Game.Showing(LanguageMenu.GetInstance()));

		// With every panel closed, Escape raises the confirmation box instead of quitting, and
		// Escape again only closes that box.
		Game.Key(KeyCode.Escape);
		ConfirmationBox box = GameManager.GetInstance().GetConfirmationBox();
		Assert.True(box.Showing());
		Game.Key(KeyCode.Escape);
		Assert.False(box.Showing());
		Assert.False(EngineHost.QuitRequested);
		Game.NoExceptions();
	}

	[Fact]
	public void InGameBackClosesTheInventoryThenTheRadialMenuThenThePauseMenuThenAsksToQuit()
	{
		Game.InGame();
		Game.Press("VerbMenu", "TogglePanel");
		Game.Press("VerbMenu", "SelectInventory");
		Game.Key(KeyCode.Escape);
		Assert.False(InventoryMenu.GetInstance().IsShowing());
		Game.Press("VerbMenu", "SelectGameMenu");
		Game.Press("RadialMenu", "Reveal");
		Game.Key(KeyCode.Escape);
		Assert.False(Game.Showing(RadialMenu.GetInstance()));
		Assert.True(Game.Showing(GameMenu.GetInstance()));
		Game.Key(KeyCode.Escape);
		Assert.False(Game.Showing(GameMenu.GetInstance()));
		Game.Key(KeyCode.Escape);
		Assert.True(GameManager.GetInstance().GetConfirmationBox().Showing());
		Game.NoExceptions();
	}

	[Fact]
	public void BackLeavesTheCreditsForTheMainMenu()
	{
		Game.Boot();
		Game.Press("MainMenu", "Credits");
		Game.Key(KeyCode.Escape);
		// The 45 frames let the scene change finish before the loaded level name is read.
		EngineHost.RunFrames(45);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void BackDoesNothingWhileInputIsBlocked()
	{
		Game.Boot();
		// While BlockInput(true) holds, Escape must not even raise the confirmation box.
		GameManager.GetInstance().BlockInput(true);
		Game.Key(KeyCode.Escape);
		Assert.False(GameManager.GetInstance().GetConfirmationBox().Showing());
	}
}
