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
		Assert.NotNull(gm.GetConfirmationBox());
		Assert.NotNull(CustomPointer.GetInstance());
		Assert.NotNull(OptionsMenu.GetInstance());
		Assert.NotNull(SaveLoadMenu.GetInstance());
		Assert.NotNull(AchievementPanel.m_This);
		Assert.NotNull(GameVariables.GetInstance());
		Assert.NotNull(GameObject.FindWithTag("UIManager"));

		EngineHost.RunFrames(30);
		Assert.Equal(eSceneState.Normal, gm.GetSceneState());
		Assert.False(gm.IsBlockInputActive());
		Assert.Contains("Main Menu loading", EngineHost.Log);
		Game.NoExceptions();
	}
}
