// The game's own record of the bartender's hints, written from its callers (GameManager's save and load). A component
// on GameManager's game-data prefab: a fixed number of hints, each enabled and/or purchased.
using UnityEngine;

public class LeftyHints : MonoBehaviour
{
	private const int m_TotalHints = 10; // amount of all hints

	public class Hint
	{
		public bool enabled = false;
		public bool purchased = false;
	}

	private static LeftyHints m_Instance;

	private Hint[] m_HintsArray = new Hint[m_TotalHints];

	private void Awake()
	{
		// the newest game data wins (StartNewGame replaces the prefab instance)
		m_Instance = this;

		for (int loop = 0; loop < m_TotalHints; loop++)
		{
			m_HintsArray[loop] = new Hint();
		}
	}

	public static LeftyHints GetInstance()
	{
		return m_Instance;
	}

	public Hint[] GetHintsArray()
	{
		return m_HintsArray;
	}

	public void SetHintStatus(int arrayIndex, bool enabled, bool purchased)
	{
		// indices outside the array (e.g. from a longer saved list) are ignored
		if (arrayIndex >= 0 && arrayIndex < m_TotalHints)
		{
			m_HintsArray[arrayIndex].enabled = enabled;
			m_HintsArray[arrayIndex].purchased = purchased;
		}
	}
}
