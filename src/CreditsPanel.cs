// The game's own credits roll, written from its caller (LaunchCredits, which enables it). In the Credits scene: when
// the scene is built it opens the scene's iris (GameManager's transition in); while enabled it moves its transform up
// at m_Speed units per second.
using UnityEngine;

public class CreditsPanel : MonoBehaviour
{
	public float m_Speed = 1f;

	void Awake()
	{
		GameManager.GetInstance().SetSceneState( eSceneState.TransitionIn );
	}

	void Update()
	{
		Vector3 pos = transform.position;

		transform.position = new Vector3( pos.x, pos.y + m_Speed * Time.deltaTime, pos.z );
	}
}
