// The game's own scene-transition state, written from its callers (GameManager.SetSceneState and the scenes).
// Normal is first, so a fresh GameManager starts in the normal state.
public enum eSceneState
{
	Normal,
	TransitionIn,
	TransitionOut
}
