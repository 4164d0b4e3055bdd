// The game's own store of game variables, written from its callers (GameManager, AchievementsManager, BarExteriorVD,
// LeftyMenu). A component on GameManager's game-data prefab: one VariableStatus per eGameVariable, in enum order.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameVariables : MonoBehaviour
{
	public class VariableStatus
	{
		public eGameVariable varID;
		public bool varBool = false;
		public int varInt = 0;
		public float varFloat = 0f;
		public string varString = string.Empty;
	}

	private static GameVariables m_Instance;

	private List<VariableStatus> m_VariableList;

	private void Awake()
	{
		// the newest game data wins (StartNewGame replaces the prefab instance)
		m_Instance = this;

		m_VariableList = new List<VariableStatus>();
		foreach (eGameVariable varID in Enum.GetValues(typeof(eGameVariable)))
		{
			VariableStatus vs = new VariableStatus();
			vs.varID = varID;
			m_VariableList.Add(vs);
		}
	}

	public static GameVariables GetInstance()
	{
		return m_Instance;
	}

	public List<VariableStatus> GetVariableList()
	{
		return m_VariableList;
	}

	public void SetVariableStatus(VariableStatus varStatus)
	{
		VariableStatus vs = m_VariableList[(int)varStatus.varID];
		vs.varBool = varStatus.varBool;
		vs.varInt = varStatus.varInt;
		vs.varFloat = varStatus.varFloat;
		vs.varString = (varStatus.varString == null) ? string.Empty : varStatus.varString;
	}

	public string GetString(eGameVariable varID)
	{
		return m_VariableList[(int)varID].varString;
	}

	public void UpdateString(eGameVariable varID, string value)
	{
		m_VariableList[(int)varID].varString = (value == null) ? string.Empty : value;
	}

	public bool GetBool(eGameVariable varID)
	{
		return m_VariableList[(int)varID].varBool;
	}

	public void UpdateBool(eGameVariable varID, bool value)
	{
		m_VariableList[(int)varID].varBool = value;
	}

	public int GetInt(eGameVariable varID)
	{
		return m_VariableList[(int)varID].varInt;
	}

	public void UpdateInt(eGameVariable varID, int value)
	{
		m_VariableList[(int)varID].varInt = value;
	}
}
