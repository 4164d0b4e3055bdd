/*
 * Sets every stored preference, saves, restarts, and expects every value back. A second test marks
 * the stored preferences as written under version "0.9". The next start must then reset them, with
 * volume back to 1. The GameIsBought key keeps its value and the version is rewritten.
 */
using UnityEngine;
using Xunit;

public class PreferencesTests
{
	[Fact]
	public void PreferencesComeBackAtTheNextStart()
	{
		Game.Boot();
		GameManager gm = GameManager.GetInstance();
		gm.SetVolume(0.4f);
		gm.SetMusicOn(false);
		gm.SetDialogueToggle(eDialogueToggle.SubtitlesOnly);
		gm.SetDialogueAutoAdvOn(false);
		gm.SetLastAgeQuestionNum(17);
		gm.DisableHighlightTutorial();
		gm.DisableHighlightNewGame();
		// SavePreferences writes the values, and Game.Restart reads them back at the next start.
		gm.SavePreferences();

		Game.Restart();
		gm = GameManager.GetInstance();
		Assert.Equal(0.4f, gm.GetVolume());
		Assert.False(gm.IsMusicOn());
		Assert.Equal(eDialogueToggle.SubtitlesOnly, gm.GetDialogueToggle());
		Assert.False(gm.IsDialogueAutoAdvOn());
		Assert.Equal(17, gm.GetLastAgeQuestionNum());
		Assert.False(gm.HighlightTutorial());
		Assert.False(gm.HighlightNewGame());
		Game.NoExceptions();
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ANewVersionClearsThePreferencesButKeepsThePurchase(bool bought)
	{
		Game.Boot();
		if (bought)
		{
			GameManager.GetInstance().PurchaseGame();
		}
		GameManager.GetInstance().SetVolume(0.2f);
		GameManager.GetInstance().SavePreferences();
		// the preferences were stored by an older version
		PlayerPrefs.SetString("version", "0.9");
		PlayerPrefs.Save();

		Game.Restart();
		// The saved volume of 0.2 is reset to 1 and the version becomes "1.0". A bought game keeps
		// "true" and an unbought one keeps an empty string.
		Assert.Equal(1f, GameManager.GetInstance().GetVolume());
		Assert.Equal(bought ? "true" : "", PlayerPrefs.GetString("GameIsBought"));
		Assert.Equal("1.0", PlayerPrefs.GetString("version"));
	}
}
