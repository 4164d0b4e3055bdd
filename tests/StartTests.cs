/*
 * Boots the game for one frame, then checks that the scene starts in TransitionIn with input
 * blocked and reaches Normal with input open after thirty frames.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void GameManagerBootsAndTheMainMenuOpensThroughTheIris()
	{
		Game.Boot(frames: 1);

		GameManager gm = GameManager.GetInstance();
		Assert.Equal(eSceneState.TransitionIn, gm.GetSceneState());
		Assert.True(gm.IsBlockInputActive());

		EngineHost.RunFrames(30);
		Assert.Equal(eSceneState.Normal, gm.GetSceneState());
		Assert.False(gm.IsBlockInputActive());
		Assert.Contains("Main Menu loading", EngineHost.Log);
		Game.NoExceptions();
	}
}
