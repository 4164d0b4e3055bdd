/*
 * Tests for the age check reached by starting a new game from the main menu. Each test picks an
 * age group and then advances the text with clicks and answers quiz questions by pressing buttons.
 * It then checks the text shown, the stamps and the scene that loads. The right answer for a
 * question comes from localization table 45.
 */
using System.Collections.Generic;
using MelraNo.Localization;
using UnityEngine;
using Xunit;

public class AgeCheckTests
{
	/// <summary>
	/// Boots, presses New and takes the first AgeVerification found. A click must reveal the age
	/// query panel, and then the chosen group is pressed and 60 frames run.
	/// </summary>
	static AgeVerification StartCheck(string ageGroup)
	{
		Game.Boot();
		Game.Press("MainMenu", "New");
		AgeVerification age = Object.FindObjectsOfType<AgeVerification>()[0];
		Click();
		Assert.True(age.m_AgeQueryPanel.activeSelf);
		Game.Press("AgeVerification", ageGroup);
		EngineHost.RunFrames(60);
		return age;
	}

	static void Click()
	{
		EngineHost.Click(new Vector2(10, 10));
		EngineHost.RunFrames(5);
	}

	// the id of the question shown, read from its string id
	static int QuestionId(AgeVerification age)
	{
		// Reads the number after the comma, so "<stringid:45,12>" becomes "12>" and, with the '>'
		// trimmed, 12.
		string text = age.m_Question.text;
		return int.Parse(text.Substring(text.IndexOf(',') + 1).TrimEnd('>'));
	}

	static void Pick(AgeVerification age, bool right)
	{
		// The answer key is table 45's string at the question id plus 5, expected to be one of a
		// to d.
		string key = LocalizationManager.GetString(45, QuestionId(age) + 5);
		// A right pick presses the same letter in capitals. A wrong pick presses the next letter
		// and wraps, so key "d" (index 3) gives (3 + 1) % 4 = 0, which is "A". A key outside a to
		// d gives IndexOf -1, which throws for a right pick and presses "A" for a wrong one.
		string option = "ABCD"[right ? "abcd".IndexOf(key) : ("abcd".IndexOf(key) + 1) % 4].ToString();
		Game.Press("AgeVerification", "PickOption" + option);
		EngineHost.RunFrames(60);
	}

	[Fact]
	public void FourRightAnswersStartANewGameInTheBarExterior()
	{
		AgeVerification age = StartCheck("AgeGroup3");
		Assert.Equal("<stringid:45,327>", age.m_TextDisplayText.text);
		Click();
		Assert.Equal("<stringid:45,331>", age.m_TextDisplayText.text);
		Click();
		// Adding to the set fails on a repeat, so the four questions asked must all differ.
		HashSet<int> asked = new HashSet<int>();
		for (int i = 0; i < 4; i++)
		{
			Assert.True(asked.Add(QuestionId(age)));
			Pick(age, true);
		}
		Assert.Equal("<stringid:45,340>", age.m_TextDisplayText.text);
		// A reference to the old GameVariables object is kept; after the load it must compare
		// false, as destroyed objects do.
		GameObject oldData = GameVariables.GetInstance().gameObject;
		Click();
		EngineHost.RunFrames(45);
		Assert.Equal("Room100BarExterior", Application.loadedLevelName);
		Assert.False(oldData);
		Assert.Equal("Room100BarExterior", GameVariables.GetInstance().GetString(eGameVariable.CurrentSceneName));
		Assert.Equal("", GameVariables.GetInstance().GetString(eGameVariable.LastSceneName));
		Assert.NotNull(PlayerController.GetInstance());
		Game.NoExceptions();
	}

	[Fact]
	public void AWrongAnswerShowsItsMessageAfterTheStampThenTheNextQuestion()
	{
		AgeVerification age = StartCheck("AgeGroup2");
		Click();
		Click();
		int first = QuestionId(age);
		string key = LocalizationManager.GetString(45, first + 5);
		// The wrong-answer stamp must show at once and the text display must hide, and only after
		// 60 frames does the message appear.
		Game.Press("AgeVerification", "PickOption" + "ABCD"[("abcd".IndexOf(key) + 1) % 4]);
		Assert.True(age.m_StampWrong.activeSelf);
		Assert.False(age.m_TextDisplay.activeSelf);
		EngineHost.RunFrames(60);
		Assert.True(age.m_TextDisplay.activeSelf);
		Assert.Equal(LocalizationManager.GetString(45, 333) + "\n\n" + LocalizationManager.GetString(45, 334), age.m_TextDisplayText.text);
		Click();
		Assert.NotEqual(first, QuestionId(age));

		// after the last of the 50 questions the queue starts again at the first
		for (int i = 1; i < 50; i++)
		{
			Pick(age, false);
			Click();
		}
		Assert.Equal(first, QuestionId(age));
		Game.NoExceptions();
	}

	[Fact]
	public void TheTooYoungGroupEndsAtTheMainMenu()
	{
		AgeVerification age = StartCheck("AgeGroup1");
		Assert.True(age.m_StampWrong.activeSelf);
		Click();
		EngineHost.RunFrames(45);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void CtrlAltXSkipsToTheNewGame()
	{
		AgeVerification age = StartCheck("AgeGroup4");
		Click();
		Click();
		foreach (KeyCode key in new KeyCode[] { KeyCode.LeftControl, KeyCode.LeftAlt, KeyCode.X })
		{
			// Holding a key makes it down in the next frame and held afterwards, so all three
			// count as pressed together within the two frames that follow.
			EngineHost.HoldKey(key, true);
		}
		EngineHost.RunFrames(2);
		Assert.Equal("<stringid:45,341>", age.m_TextDisplayText.text);
		foreach (KeyCode key in new KeyCode[] { KeyCode.LeftControl, KeyCode.LeftAlt, KeyCode.X })
		{
			EngineHost.HoldKey(key, false);
		}
		Click();
		Assert.Equal("<stringid:45,342>", age.m_TextDisplayText.text);
		Click();
		EngineHost.RunFrames(45);
		Assert.Equal("Room100BarExterior", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeAsksToQuitToTheMainMenu()
	{
		StartCheck("AgeGroup5");
		Game.Key(KeyCode.Escape);
		// Answer 2 must keep the age check open, and answer 1 must return to MainMenu.
		Game.Answer(2);
		Assert.Equal("AgeVerification", Application.loadedLevelName);
		Game.Key(KeyCode.Escape);
		Game.Answer(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Game.NoExceptions();
	}
}
