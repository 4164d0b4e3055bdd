/*
 * Tests for the achievement flow. Hearing every punchline raises one popup and blocks input, and
 * the points award queued behind it follows. Hearing them all again earns nothing more. Nothing is
 * earned before saved progress loads. A popup waits out a scene transition, and automatic sharing
 * keeps the popup hidden. Each test starts from Game.InGame() and drives frames through
 * EngineHost.
 */
using UnityEngine;
using Xunit;

public class AchievementTests
{
	/// <summary>
	/// Every test reaches the one panel through its static m_This field, so these assertions see
	/// whatever panel the running game holds.
	/// </summary>
	static AchievementPanel Panel()
	{
		return AchievementPanel.m_This;
	}

	/// <summary>
	/// Checks each punchline by its string id and then runs two frames before the caller asserts,
	/// so the popup has frames in which to appear.
	/// </summary>
	static void HearAllJokes()
	{
		foreach (ComedianPunchlines.PunchlineStatus joke in ComedianPunchlines.GetInstance().GetPunchlinesArray())
		{
			ComedianPunchlines.GetInstance().CheckPunchline(joke.stringID);
		}
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void AllJokesHeardEarnTheAchievementThenItsPointsOnce()
	{
		Game.InGame();
		HearAllJokes();
		Assert.True(Panel().m_PopupBox.activeSelf);
		// The expected string id is twice the achievement's enum value plus four; an achievement
		// numbered 5 would give "<stringid:46,14>".
		Assert.Equal("<stringid:46," + ((int)eAchievement.IsThatAllThereIs * 2 + 4) + ">", Panel().m_PopUpText.text);
		Assert.True(GameManager.GetInstance().IsBlockInputActive());
		Assert.Equal("500", InGamePointsPanel.instance.m_pointsText.text);

		// achievements before points: Not Now brings up the queued points
		Assert.True(Game.Press("AchievementPanel(Clone)", "NotNowButtonPressed"));
		Assert.Equal("You scored 500 points for Listen to every joke", Panel().m_PopUpText.text);
		// offline, Share just closes
		Assert.True(Game.Press("AchievementPanel(Clone)", "ShareButtonPressed"));
		Assert.False(Panel().m_PopupBox.activeSelf);
		Assert.False(GameManager.GetInstance().IsBlockInputActive());

		// A second full round must leave the popup closed. The earned points stay at 500 and the
		// stored EarnedPoints still names the one award, so the reward is counted only once.
		HearAllJokes();
		Assert.False(Panel().m_PopupBox.activeSelf);
		Assert.Equal(500, InGamePointsManager.instance.checkEarnedPoints());
		Assert.Equal("Listen_to_every_joke", PlayerPrefs.GetString("EarnedPoints"));
		Assert.Equal(500, PlayerPrefs.GetInt("InGamePoints"));

		Panel().showFinalPost();
		Assert.Contains("with a score of 500", Panel().m_PopUpText.text);
		Game.NoExceptions();
	}

	[Fact]
	public void NothingIsEarnedBeforeTheSavedProgressIsLoaded()
	{
		Game.InGame();
		AchievementsManager am = AchievementsManager.GetInstance();
		// With isLoaded forced off, this Busted is expected to leave no record, since Busted still
		// raises a popup later. Loading before any progress string is stored must leave isLoaded
		// false.
		am.isLoaded = false;
		am.EarnAchievement(eAchievement.Busted);
		am.LoadAchievments();
		Assert.False(am.isLoaded);

		// string.Join of 40 nulls gives 39 slashes, and each becomes "0/", so with the final "0"
		// there are 40 zero entries. Remove(0, 2) drops the first "0/" and Insert puts "100/"
		// there, which keeps 40 entries with "100" first.
		string progress = string.Join("/", new string[40]).Replace("/", "0/") + "0";
		GameVariables.GetInstance().UpdateString(eGameVariable.AchievmentsEarned, progress.Remove(0, 2).Insert(0, "100/"));
		am.LoadAchievments();
		Assert.True(am.isLoaded);
		am.EarnAchievement(eAchievement.Yankmaster);
		Assert.False(Panel().m_PopupBox.activeSelf);

		am.EarnAchievement(eAchievement.Busted);
		Assert.True(Panel().m_PopupBox.activeSelf);
		am.SaveAchievments();
		// The saved string must keep all 40 entries. Entry 0 stays "100", Busted's entry becomes
		// "100" and entry 1 stays "0", so only the earned slot changed.
		string[] saved = GameVariables.GetInstance().GetString(eGameVariable.AchievmentsEarned).Split('/');
		Assert.Equal(40, saved.Length);
		Assert.Equal("100", saved[0]);
		Assert.Equal("100", saved[(int)eAchievement.Busted]);
		Assert.Equal("0", saved[1]);
	}

	[Fact]
	public void APopupWaitsForTheSceneToSettle()
	{
		Game.InGame();
		// During TransitionIn the popup must stay hidden for 3 frames, then appear within the next
		// 20.
		GameManager.GetInstance().SetSceneState(eSceneState.TransitionIn);
		AchievementsManager.GetInstance().EarnAchievement(eAchievement.RoadRash);
		EngineHost.RunFrames(3);
		Assert.False(Panel().m_PopupBox.activeSelf);
		EngineHost.RunFrames(20);
		Assert.True(Panel().m_PopupBox.activeSelf);
	}

	[Fact]
	public void WithAutoShareOnAnAchievementIsSharedInsteadOfShown()
	{
		Game.InGame();
		// the toggle starts off, as the stored choice does, and one press turns automatic sharing on
		Assert.True(Game.Press("AchievementPanel(Clone)", "PickShow"));
		Assert.Equal(1, PlayerPrefs.GetInt("shareAutomatic"));
		AchievementsManager.GetInstance().EarnAchievement(eAchievement.Busted);
		EngineHost.RunFrames(2);
		Assert.False(Panel().m_PopupBox.activeSelf);
		Game.NoExceptions();
	}
}
