/*
 * Checks scene scripts: the aquarium cinematic's timed input block, the VD death sprites being
 * moved under Larry's animations, the credits' three parts, and the hidden dev scene list. It also
 * checks that a main menu loaded after a Russian start still gets the swapped font.
 */
using MelraNo.Localization;
using UnityEngine;
using Xunit;

public class SceneScriptTests
{
	[Fact]
	public void TheCinematicBlocksInputForFiveSecondsThenReleasesItOnce()
	{
		Game.Boot();
		GameManager.GetInstance().LoadScene("Room700BackstageAquarium");
		EngineHost.RunFrames(45);
		Assert.True(GameManager.GetInstance().IsBlockInputActive());
		// The 45 + 150 frames cover the five-second block. Input blocked again afterwards stays
		// blocked, so the cinematic releases it only once.
		EngineHost.RunFrames(150);
		Assert.False(GameManager.GetInstance().IsBlockInputActive());
		GameManager.GetInstance().BlockInput(true);
		EngineHost.RunFrames(5);
		Assert.True(GameManager.GetInstance().IsBlockInputActive());
	}

	[Fact]
	public void TheVDDeathSpritesMoveUnderLarrysAnimationsWhenTriggered()
	{
		Game.Boot();
		GameManager.GetInstance().LoadScene("Room300CasinoExterior");
		EngineHost.RunFrames(45);
		// The trigger is set in one room and takes effect on entering the bar, where both
		// animation sprites must hang under Larry's basic animations.
		GameVariables.GetInstance().UpdateBool(eGameVariable.TriggerVDDeath, true);
		GameManager.GetInstance().LoadScene("Room100BarExterior");
		EngineHost.RunFrames(45);
		NPCAnimation vd = Object.FindObjectsOfType<NPCAnimation>()[0];
		Transform anims = PlayerController.GetInstance().GetLarryBasicAnims().transform;
		Assert.Same(anims, vd.m_AnimationList[0].m_SuperSprite.transform.parent);
		Assert.Same(anims, vd.m_AnimationList[1].m_SuperSprite.transform.parent);
	}

	[Fact]
	public void TheCreditsSwitchTheirThreePartsOn()
	{
		Game.Boot();
		Game.Press("MainMenu", "Credits");
		LaunchCredits credits = Object.FindObjectsOfType<LaunchCredits>()[0];
		Assert.True(credits.s.enabled && credits.s1.enabled && credits.s2.enabled);
	}

	[Fact]
	public void TheDevSceneButtonHidesItselfAndTheFontChangeSwapsItsChildren()
	{
		Game.Boot();
		// The dev scene list starts hidden on the main menu.
		Assert.False(UIManager.FindControl("MainMenu", "GameSceneList").activeSelf);
		// Russian is saved and the game restarted, so the start performs its own font swap before
		// the later main menu loads.
		LocalizationManager.changeLanguage(LocalizationManager.Language.Russian);
		PlayerPrefs.Save();
		Game.Restart();
		// a main menu loaded after the start's own swap
		GameManager.GetInstance().LoadScene("MainMenu");
		EngineHost.RunFrames(45);
		SpriteText title = MainMenu.GetInstance().GetComponentInChildren<SpriteText>();
		Assert.Same(FontManager.m_instance.fontLib[1].txt, title.font);
	}
}
