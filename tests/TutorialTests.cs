/*
 * Drives the tutorial scene from the main menu and checks which line shows under Next, Back, voice
 * clips, auto-advance and the Escape quit box. Open is the shared entry: it sets the dialogue mode
 * and auto-advance, presses the Tutorial control, waits for the level, and asserts an empty text
 * during TransitionIn. It then runs twenty frames so the first line is up. Each test reads
 * m_SpriteText.text to know the current line.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static TutorialScene Open(eDialogueToggle mode, bool autoAdvance = true)
	{
		Game.Boot();
		// Set before the Tutorial control is pressed, so the scene opens under these modes.
		GameManager.GetInstance().SetDialogueToggle(mode);
		GameManager.GetInstance().SetDialogueAutoAdvOn(autoAdvance);
		UIManager.Press(UIManager.FindControl("MainMenu", "Tutorial"));
		while (Application.loadedLevelName != "Tutorial")
		{
			EngineHost.Frame();
		}
		// One more frame lets the loaded level create its TutorialScene before it is looked up.
		EngineHost.Frame();
		TutorialScene tutorial = Object.FindObjectsOfType<TutorialScene>()[0];
		Assert.Equal(eSceneState.TransitionIn, GameManager.GetInstance().GetSceneState());
		Assert.Equal("", tutorial.m_SpriteText.text);
		EngineHost.RunFrames(20);
		return tutorial;
	}

	[Fact]
	public void NextAndBackStepThroughTheLinesThenTheTutorialEndsAtTheMainMenu()
	{
		TutorialScene tutorial = Open(eDialogueToggle.SubtitlesOnly);
		Assert.Equal("<stringid:47,3>", tutorial.m_SpriteText.text);
		Assert.False(tutorial.m_BackButton.gameObject.activeSelf);
		Assert.True(Game.Press("Tutorial", "TutorialNext"));
		Assert.Equal("<stringid:47,4>", tutorial.m_SpriteText.text);
		Assert.True(tutorial.m_Arrow[4].gameObject.activeSelf);
		Assert.True(Game.Press("Tutorial", "TutorialNext"));
		Assert.Equal("<stringid:47,6>", tutorial.m_SpriteText.text);
		Assert.False(tutorial.m_Arrow[4].gameObject.activeSelf);
		Assert.True(tutorial.m_BottomRightIcon.gameObject.activeSelf);
		// Assert.Same compares references, so the icon must carry that exact texture object.
		Assert.Same(tutorial.m_EyeBottomRight, tutorial.m_BottomRightIcon.renderer.material.mainTexture);
		// Two Back presses undo the two Next presses, back to 47,3, where the Back button is
		// hidden again.
		Game.Press("Tutorial", "TutorialBack");
		Game.Press("Tutorial", "TutorialBack");
		Assert.Equal("<stringid:47,3>", tutorial.m_SpriteText.text);
		Assert.False(tutorial.m_BackButton.gameObject.activeSelf);

		// From 47,3, twenty-seven Next presses still stay in the Tutorial level; the next press
		// ends it and the main menu loads.
		for (int i = 1; i < 28; i++)
		{
			Assert.True(Game.Press("Tutorial", "TutorialNext"));
			Game.NoExceptions();
		}
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Game.Press("Tutorial", "TutorialNext");
		EngineHost.RunFrames(15);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.False(GameManager.GetInstance().HighlightTutorial());
	}

	[Fact]
	public void VoiceOnlyPlaysTheClipWithoutTextAndFallsBackToTextWithoutAClip()
	{
		TutorialScene tutorial = Open(eDialogueToggle.VoiceOnly);
		AudioSource voice = tutorial.GetComponent<AudioSource>();
		Assert.True(voice.isPlaying);
		Assert.Equal("", tutorial.m_SpriteText.text);
		// each clip lasts a second and the next line follows its end: 47,3 47,4 and 47,6 are voiced, 47,8 is not
		EngineHost.RunFrames(95);
		Assert.Equal("<stringid:47,8>", tutorial.m_SpriteText.text);
		Assert.Null(voice.clip);
		// 47,8 has no clip, so it shows as text, and 47,10 follows only after a longer wait.
		EngineHost.RunFrames(125);
		Assert.Equal("<stringid:47,10>", tutorial.m_SpriteText.text);
	}

	[Theory]
	[InlineData(eDialogueToggle.VoicedSubtitles, true, "<stringid:47,10>")]
	[InlineData(eDialogueToggle.VoicedSubtitles, false, "<stringid:47,3>")]
	[InlineData(eDialogueToggle.SubtitlesOnly, true, "<stringid:47,3>")]
	public void LinesAdvanceByThemselvesOnlyWithVoicedSubtitlesAndAutoAdvance(eDialogueToggle mode, bool autoAdvance, string after)
	{
		TutorialScene tutorial = Open(mode, autoAdvance);
		Assert.Equal("<stringid:47,3>", tutorial.m_SpriteText.text);
		// 95 plus 125 frames is the time the VoiceOnly case takes to reach 47,10; with voiced
		// subtitles and auto-advance the lines get there, otherwise 47,3 stays.
		EngineHost.RunFrames(95 + 125);
		Assert.Equal(after, tutorial.m_SpriteText.text);
	}

	[Fact]
	public void EscapePausesTheVoiceAndAsksToQuit()
	{
		TutorialScene tutorial = Open(eDialogueToggle.VoicedSubtitles);
		AudioSource voice = tutorial.GetComponent<AudioSource>();
		// Escape pauses the clip and opens the quit box; sixty frames later the line has not
		// moved.
		Game.Key(KeyCode.Escape);
		Assert.False(voice.isPlaying);
		EngineHost.RunFrames(60);
		Assert.Equal("<stringid:47,3>", tutorial.m_SpriteText.text);
		// Answer 2 closes the box without quitting and resumes the clip.
		Game.Answer(2);
		Assert.True(voice.isPlaying);
		// a line without a clip does not advance behind the box, and gets its four seconds again after No
		for (int i = 0; i < 200 && tutorial.m_SpriteText.text != "<stringid:47,8>"; i++)
		{
			EngineHost.Frame();
		}
		Game.Key(KeyCode.Escape);
		EngineHost.RunFrames(150);
		Assert.Equal("<stringid:47,8>", tutorial.m_SpriteText.text);
		Game.Answer(2);
		Assert.Equal("<stringid:47,8>", tutorial.m_SpriteText.text);
		EngineHost.RunFrames(80);
		Assert.Equal("<stringid:47,10>", tutorial.m_SpriteText.text);
		Game.Key(KeyCode.Escape);
		Game.Answer(1);
		EngineHost.RunFrames(20);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// The boot itself logs one Main Menu load, so subtracting it shows quitting loads the menu
		// exactly once.
		Assert.Equal(1, EngineHost.Log.FindAll(l => l == "Main Menu loading").Count - 1);
		Game.NoExceptions();
	}
}
