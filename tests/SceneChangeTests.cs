/*
 * Checks the scene change around LoadScene: it moves through TransitionOut and TransitionIn back
 * to Normal, blocks input until it finishes, and records the last and current scene names. A
 * second test follows the disco bouncer and cage guy variables as the player passes between the
 * disco rooms and another room.
 */
using UnityEngine;
using Xunit;

public class SceneChangeTests
{
	[Fact]
	public void LoadSceneBlocksInputIrisesOutAndInAndRecordsTheScenes()
	{
		Game.Boot();
		GameManager gm = GameManager.GetInstance();
		gm.StartNewGame();
		// StartNewGame enters TransitionOut with input blocked. After 20 frames the new room is
		// loaded in TransitionIn, and 20 more return to Normal and release input.
		Assert.Equal(eSceneState.TransitionOut, gm.GetSceneState());
		Assert.True(gm.IsBlockInputActive());
		EngineHost.RunFrames(20);
		Assert.Equal("Room100BarExterior", Application.loadedLevelName);
		Assert.Equal(eSceneState.TransitionIn, gm.GetSceneState());
		EngineHost.RunFrames(20);
		Assert.Equal(eSceneState.Normal, gm.GetSceneState());
		Assert.False(gm.IsBlockInputActive());

		gm.LoadScene("Room300CasinoExterior");
		EngineHost.RunFrames(45);
		// Each change moves the old CurrentSceneName into LastSceneName. MainMenu is not counted
		// as an in-game scene.
		Assert.Equal("Room100BarExterior", GameVariables.GetInstance().GetString(eGameVariable.LastSceneName));
		Assert.Equal("Room300CasinoExterior", GameVariables.GetInstance().GetString(eGameVariable.CurrentSceneName));
		gm.LoadScene("MainMenu");
		EngineHost.RunFrames(45);
		Assert.Equal("Room300CasinoExterior", GameVariables.GetInstance().GetString(eGameVariable.LastSceneName));
		Assert.False(gm.IsCurrentSceneInGame());
		Game.NoExceptions();
	}

	[Fact]
	public void TheDiscoBouncerAndCageGuyFollowTheDoors()
	{
		Game.Boot();
		GameManager gm = GameManager.GetInstance();
		GameVariables vars = GameVariables.GetInstance();
		gm.LoadScene("Room610DiscoInterior");
		EngineHost.RunFrames(45);
		vars.UpdateBool(eGameVariable.CageGuyPresent, true);
		vars.UpdateInt(eGameVariable.FawnLocation, (int)eFawnLocation.CageGuy);
		gm.LoadScene("Room600DiscoExterior");
		EngineHost.RunFrames(45);
		// Walking out from the interior with Fawn at CageGuy sets BouncerSawPass and keeps the
		// cage guy present. With FawnLocation at 0 he is gone, and entering another exterior
		// clears BouncerSawPass.
		Assert.True(vars.GetBool(eGameVariable.BouncerSawPass));
		Assert.True(vars.GetBool(eGameVariable.CageGuyPresent));

		gm.LoadScene("Room610DiscoInterior");
		EngineHost.RunFrames(45);
		Assert.True(vars.GetBool(eGameVariable.BouncerSawPass));
		vars.UpdateInt(eGameVariable.FawnLocation, 0);
		gm.LoadScene("Room600DiscoExterior");
		EngineHost.RunFrames(45);
		Assert.False(vars.GetBool(eGameVariable.CageGuyPresent));

		gm.LoadScene("Room500QuikMartExterior");
		EngineHost.RunFrames(45);
		Assert.False(vars.GetBool(eGameVariable.BouncerSawPass));
	}
}
