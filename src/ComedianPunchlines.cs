/*
 * Tracks which of 24 jokes the player has heard, and grants an achievement and points once all of
 * them are heard. Awake stores the first instance in a static field, and later copies destroy
 * themselves. Start creates each status entry and gives it a string ID, so CheckPunchline and
 * SetPunchlineStatus need Start to have run first, or the entries are null. Callers report a heard
 * joke by ID, set its flag by index, or read the shared array directly.
 */
using UnityEngine;

public class ComedianPunchlines : MonoBehaviour
{
	// =========================================
	// CONSTS
	// =========================================
	
	private const int m_TotalPunchlines	= 24; // amount of all punchlines

	// =========================================
	// INNER TYPES
	// =========================================
	
	//
	// I encapsulate all needed into this small class
	//
	public class PunchlineStatus
	{
		/// <summary>
		/// CheckPunchline matches this by exact string equality, so callers must pass the same ID
		/// text.
		/// </summary>
		public string stringID = string.Empty;
		public bool heardIt = false;
	}

	// =========================================
	// PRIVATE FIELDS
	// =========================================
	
	private static ComedianPunchlines m_Instance = null;
	/// <summary>
	/// The array is sized from the constant, but its slots stay null until Start fills them.
	/// </summary>
	private PunchlineStatus[] m_PunchlinesArray = new PunchlineStatus[m_TotalPunchlines];

	// =========================================
	// PUBLIC METHODS
	// =========================================
	
	private void Awake()
	{
		// singleton
		if(m_Instance == null)
		{
			m_Instance = this;
		}
		else
		{
			// don't want more instances
			Destroy(gameObject);
			// Unity destroys the object at the end of the frame, so this copy still finishes
			// Awake, and the static field keeps pointing at the first instance.
			Debug.LogWarning("Tried to create another ComedianPunchlines.");
		}
	}

	public static ComedianPunchlines GetInstance()
	{
		// This is null until some instance's Awake has run.
		return m_Instance;
	}

	private void Start()
	{
		// init all punchline stats
		for (int loop = 0; loop < m_TotalPunchlines; loop++)
		{
			// Each entry starts unheard with an empty ID until the assignments below run.
			m_PunchlinesArray[loop] = new PunchlineStatus();
		}
		// magic id's from localization manager
		m_PunchlinesArray[00].stringID = "<stringid:18,177>";
		m_PunchlinesArray[01].stringID = "<stringid:18,181>";
		m_PunchlinesArray[02].stringID = "<stringid:18,188>";
		m_PunchlinesArray[03].stringID = "<stringid:18,192>";
		m_PunchlinesArray[04].stringID = "<stringid:18,195>";
		m_PunchlinesArray[05].stringID = "<stringid:18,199>";
		m_PunchlinesArray[06].stringID = "<stringid:18,206>";
		m_PunchlinesArray[07].stringID = "<stringid:18,210>";
		m_PunchlinesArray[08].stringID = "<stringid:18,216>";
		m_PunchlinesArray[09].stringID = "<stringid:18,219>";
		m_PunchlinesArray[10].stringID = "<stringid:18,225>";
		m_PunchlinesArray[11].stringID = "<stringid:18,231>";
		m_PunchlinesArray[12].stringID = "<stringid:18,241>";
		m_PunchlinesArray[13].stringID = "<stringid:18,244>";
		m_PunchlinesArray[14].stringID = "<stringid:18,246>";
		m_PunchlinesArray[15].stringID = "<stringid:18,248>";
		m_PunchlinesArray[16].stringID = "<stringid:18,255>";
		m_PunchlinesArray[17].stringID = "<stringid:18,258>";
		m_PunchlinesArray[18].stringID = "<stringid:18,267>";
		m_PunchlinesArray[18].stringID = "<stringid:18,278>";
		m_PunchlinesArray[19].stringID = "<stringid:18,283>";
		m_PunchlinesArray[20].stringID = "<stringid:18,308>";
		m_PunchlinesArray[21].stringID = "<stringid:18,312>";
		m_PunchlinesArray[22].stringID = "<stringid:18,320>";
		m_PunchlinesArray[23].stringID = "<stringid:18,333>";
	}


	public PunchlineStatus[] GetPunchlinesArray()
	{
		return m_PunchlinesArray;
	}

	public void CheckPunchline(string stringID)
	{
		// This starts true, and only an entry that is neither the reported one nor already heard
		// sets it to false.
		bool heardAll = true;
		// loop through all punchlines (I assume that the list is not so huge so the performance is ok :D)
		for(int loop = 0; loop < m_TotalPunchlines; loop++)
		{
			// Every entry with an equal ID is marked, so duplicate IDs are all set. An unknown ID
			// marks nothing, but the scan still checks the rest.
			if(m_PunchlinesArray[loop].stringID == stringID)
			{
				m_PunchlinesArray[loop].heardIt = true;
			}
			else if(m_PunchlinesArray[loop].heardIt == false)
			{
				// we still didn't hear this one
				heardAll = false;
			}
		}
		
		// For example, with 23 entries already heard, passing the last entry's ID leaves this true
		// and the reward runs. Once all entries are heard, any later call reaches this point
		// again, whatever ID it passes.
		if(heardAll)
		{
			// achievement!
			AchievementsManager.GetInstance().EarnAchievement(eAchievement.IsThatAllThereIs);
			InGamePointsManager.instance.AddPoints(InGamePointsManager.eGamePoints.Listen_to_every_joke, 500);
		}
	}


	public void SetPunchlineStatus(int arrayIndex, bool heardIt)
	{
		// An index outside 0 to 23 is ignored without notice. This method can also clear a flag,
		// while CheckPunchline only ever sets one.
		if(arrayIndex >= 0 && arrayIndex < m_TotalPunchlines)
		{
			m_PunchlinesArray[arrayIndex].heardIt = heardIt;
		}
	}

}
