/*
 * Presses main menu buttons on a booted game and checks that each one opens its panel or loads its
 * scene. While a panel is open, the other buttons do not act. Quit asks first: answer 2 keeps the
 * game running and answer 1 requests the quit. The pulsing highlight sits on the tutorial button
 * and moves to New once the tutorial highlight is disabled.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void ButtonsOpenTheirPanelsAndScenesAndQuitAsksFirst()
	{
		Game.Boot();
		Assert.True(Game.Press("MainMenu", "Options"));
		Assert.True(Game.Showing(OptionsMenu.GetInstance()));
		// the options panel holds PanelOn: the other buttons wait until it closes
		Game.Press("MainMenu", "Credits");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Game.Press("OptionsPanel(Clone)", "Back");
		Assert.False(Game.Showing(OptionsMenu.GetInstance()));

		Game.Press("MainMenu", "Load");
		Assert.True(Game.Showing(SaveLoadMenu.GetInstance()));
		Assert.True(SaveLoadMenu.GetInstance().m_TitleLoad.activeSelf);
		Game.Press("SaveLoadPanel(Clone)", "Cancel");

		Game.Press("MainMenu", "Languages");
		Assert.True(Game.Showing(LanguageMenu.GetInstance()));
		Game.Press("LanguageMenu", "Resume");

		Game.Press("MainMenu", "Quit");
		// Answer 2 declines and answer 1 accepts, as the QuitRequested checks on either side show.
		Game.Answer(2);
		Assert.False(EngineHost.QuitRequested);
		Game.Press("MainMenu", "Quit");
		Game.Answer(1);
		Assert.True(EngineHost.QuitRequested);
		Game.NoExceptions();
	}

	[Theory]
	[InlineData("New", "AgeVerification")]
	[InlineData("Tutorial", "Tutorial")]
	[InlineData("Credits", "Credits")]
	public void SceneButtonsLoadTheirScene(string button, string scene)
	{
		Game.Boot();
		Game.Press("MainMenu", button);
		// The New button goes to AgeVerification rather than straight into a room.
		Assert.Equal(scene, Application.loadedLevelName);
		Game.NoExceptions();
	}

	[Fact]
	public void TheTutorialButtonPulsesUntilTheTutorialIsSeenThenNewGamePulses()
	{
		Game.Boot();
		Transform tutorial = MainMenu.GetInstance().m_TutorialButton.transform;
		float before = tutorial.localScale.x;
		// Five frames are enough for the pulsing button's scale to leave its starting value, while
		// New stays at scale 1 as long as the tutorial is highlighted.
		EngineHost.RunFrames(5);
		Assert.NotEqual(before, tutorial.localScale.x);
		Assert.Equal(1f, MainMenu.GetInstance().m_NewButton.transform.localScale.x);

		GameManager.GetInstance().DisableHighlightTutorial();
		Transform newGame = MainMenu.GetInstance().m_NewButton.transform;
		EngineHost.RunFrames(5);
		Assert.NotEqual(1f, newGame.localScale.x);
	}
}
