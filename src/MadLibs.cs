// The game's own word-game answers, written from its callers (GameManager's save and load). A component on
// GameManager's game-data prefab: one answer per eMadLibs member, empty until set.
using System;
using UnityEngine;

public class MadLibs : MonoBehaviour
{
	private static MadLibs m_Instance;

	private string[] m_MadLibsArray;

	private void Awake()
	{
		// the newest game data wins (StartNewGame replaces the prefab instance)
		m_Instance = this;

		m_MadLibsArray = new string[Enum.GetValues(typeof(eMadLibs)).Length];
		for (int loop = 0; loop < m_MadLibsArray.Length; loop++)
		{
			m_MadLibsArray[loop] = string.Empty;
		}
	}

	public static MadLibs GetInstance()
	{
		return m_Instance;
	}

	public string[] GetMadLibsArray()
	{
		return m_MadLibsArray;
	}

	public void SetString(eMadLibs madLibsID, string answer)
	{
		m_MadLibsArray[(int)madLibsID] = (answer == null) ? string.Empty : answer;
	}
}
