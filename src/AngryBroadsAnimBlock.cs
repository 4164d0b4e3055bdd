using UnityEngine;

/**
 * Explicit class for blocking the game during the start of Angry Broads cinematic.
 */
public class AngryBroadsAnimBlock : MonoBehaviour {

	private const float m_BlockTime = 5f; // In seconds

	private float m_BlockTimer = 0f;
	private bool m_Unblocked = false;

	//----------------------------------------------------------------------
	private void Update() {
		if (!m_Unblocked) {
			if (m_BlockTimer < m_BlockTime) {
				// Keep blocking
				m_BlockTimer += Time.deltaTime;
				// Re-asserted on every frame while blocking.
				GameManager.GetInstance().BlockInput(true);
			} else {
				// Unblock
				m_Unblocked = true;
				// Runs once, on the frame after the timer reaches five seconds; m_Unblocked stops
				// any repeat.
				GameManager.GetInstance().BlockInput(false);
			}
		}
	}
}
