// The game's own in-game points, written from its callers (ComedianPunchlines, JukeboxMenu, AchievementPanel,
// InGamePointsPanel, SaveLoadMenu, GameManager). A component on GameManager's game-data prefab. Each eGamePoints
// entry is earned once; the earned entries and the total live in PlayerPrefs "EarnedPoints" ("/"-separated names)
// and "InGamePoints" (int), which GameManager.SaveGame copies into the save and LoadEarnedPoints copies back.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InGamePointsManager : MonoBehaviour
{
	public enum eGamePoints
	{
		Listen_to_every_joke,
		Play_every_song_on_Leftys_jukebox
	}

	private const string m_EarnedPointsKey = "EarnedPoints";
	private const string m_TotalPointsKey = "InGamePoints";

	// the newest game data wins (StartNewGame replaces the prefab instance)
	public static InGamePointsManager instance;

	// false while a saved game is being loaded (SaveLoadMenu); points are not earned until LoadEarnedPoints
	public bool isLoaded = true;

	private List<eGamePoints> m_EarnedPoints = new List<eGamePoints>();
	private int m_TotalPoints = 0;

	private void Awake()
	{
		instance = this;

		// a new game starts with no points; otherwise the stored points carry on
		if (GameManager.GetInstance() != null && GameManager.GetInstance().GetLoadState() == GameManager.eLoadState.NewGame)
		{
			PlayerPrefs.SetString(m_EarnedPointsKey, string.Empty);
			PlayerPrefs.SetInt(m_TotalPointsKey, 0);
		}

		ReadPrefs();
	}

	public int checkEarnedPoints()
	{
		return m_TotalPoints;
	}

	public string parseName(eGamePoints gamePoints)
	{
		return gamePoints.ToString().Replace('_', ' ');
	}

	// Called by GameManager when a saved game is loaded, after the saved game variables are restored.
	public void LoadEarnedPoints()
	{
		GameVariables gv = GameVariables.GetInstance();
		if (gv != null && GameManager.GetInstance().GetLoadState() == GameManager.eLoadState.SavedGame)
		{
			PlayerPrefs.SetString(m_EarnedPointsKey, gv.GetString(eGameVariable.InGamePointsEarned));
			PlayerPrefs.SetInt(m_TotalPointsKey, gv.GetInt(eGameVariable.InGamePoints));
		}

		ReadPrefs();
		isLoaded = true;
	}

	public void AddPoints(eGamePoints gamePoints, int points)
	{
		if (!isLoaded || m_EarnedPoints.Contains(gamePoints))
		{
			return;
		}
		Debug.Log("Earn points: " + gamePoints + " " + points);

		m_EarnedPoints.Add(gamePoints);
		m_TotalPoints += points;

		string earned = string.Empty;
		foreach (eGamePoints gp in m_EarnedPoints)
		{
			earned += gp.ToString() + "/";
		}
		PlayerPrefs.SetString(m_EarnedPointsKey, earned.Remove(earned.Length - 1));
		PlayerPrefs.SetInt(m_TotalPointsKey, m_TotalPoints);

		if (InGamePointsPanel.instance != null)
		{
			InGamePointsPanel.instance.showPoints(m_TotalPoints);
		}

		if (AchievementPanel.m_This != null)
		{
			AchievementPanel.m_This.ShowPopUPGamePoints(points, gamePoints);
		}
	}

	private void ReadPrefs()
	{
		m_EarnedPoints.Clear();
		foreach (string name in PlayerPrefs.GetString(m_EarnedPointsKey).Split('/'))
		{
			if (Enum.IsDefined(typeof(eGamePoints), name))
			{
				m_EarnedPoints.Add((eGamePoints)Enum.Parse(typeof(eGamePoints), name));
			}
		}
		m_TotalPoints = PlayerPrefs.GetInt(m_TotalPointsKey);
	}
}
