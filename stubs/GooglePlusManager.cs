// Stand-in for the Google Play games service (sign-in, achievements, cloud save), plain: sign-in always succeeds a frame later,
// the sign-in state is kept in PlayerPrefs, and each cloud slot is a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GooglePlusManager
{
	private const string m_IsLogedPref = "GooglePlusIsLoged";
	private const string m_FirstLaunchPref = "GooglePlusFirstLaunch";

	private static GooglePlusManager m_Instance = null;

	private bool m_Authenticated = false;
	private bool m_Authenticating = false;

	public event Action<bool> OnLogCallBack;
	public event Action<int, byte[], bool> OnLoadCloudCallBack;
	public event Action<bool> OnSaveCloudCallBack;

	// Ids passed to UnlockAchievement while signed in, in order, each once.
	public readonly List<string> UnlockedAchievements = new List<string>();

	public static GooglePlusManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new GooglePlusManager();
			}
			return m_Instance;
		}
	}

	// For the host: drops the service's in-memory state, as a restart of the app does.
	public static void Reset()
	{
		m_Instance = null;
	}

	public bool Authenticated
	{
		get { return m_Authenticated; }
	}

	public bool Authenticating
	{
		get { return m_Authenticating; }
	}

	public int IsLoged
	{
		get { return PlayerPrefs.GetInt(m_IsLogedPref, 0); }
	}

	public int FirstLaunch
	{
		get { return PlayerPrefs.GetInt(m_FirstLaunchPref, 0); }
		set { PlayerPrefs.SetInt(m_FirstLaunchPref, value); }
	}

	// Signs in silently when the last run ended signed in.
	public void Authenticate()
	{
		if (!m_Authenticated && IsLoged == 1)
		{
			SingIn();
		}
	}

	// The answer comes in the next Update, as the service answers over the network.
	public void SingIn()
	{
		if (m_Authenticating)
		{
			return;
		}
		m_Authenticating = true;
		GameObject request = new GameObject("GooglePlusSignIn");
		UnityEngine.Object.DontDestroyOnLoad(request);
		request.AddComponent<GooglePlusSignIn>();
	}

	private void FinishSignIn()
	{
		Debug.Log("Google: signed in");
		m_Authenticated = true;
		PlayerPrefs.SetInt(m_IsLogedPref, 1);
		PlayerPrefs.SetInt(m_FirstLaunchPref, 1);
		m_Authenticating = false;

		if (OnLogCallBack != null)
		{
			OnLogCallBack(true);
		}

		LoadFromCloud(0);
		LoadFromCloud(1);
	}

	private class GooglePlusSignIn : MonoBehaviour
	{
		void Update()
		{
			Destroy(gameObject);
			Instance.FinishSignIn();
		}
	}

	public void SaveToCloud(byte[] data, int slot)
	{
		bool success = false;
		if (m_Authenticated)
		{
			File.WriteAllBytes(SlotPath(slot), data);
			success = true;
			Debug.Log("Google: saved " + data.Length + " bytes to cloud slot " + slot);
		}
		else
		{
			Debug.Log("Google: not signed in, cloud slot " + slot + " not saved");
		}

		if (OnSaveCloudCallBack != null)
		{
			OnSaveCloudCallBack(success);
		}
	}

	public void UnlockAchievement(string id)
	{
		if (!m_Authenticated)
		{
			Debug.Log("Google: not signed in, achievement " + id + " not unlocked");
			return;
		}
		if (!UnlockedAchievements.Contains(id))
		{
			UnlockedAchievements.Add(id);
		}
		Debug.Log("Google: achievement unlocked " + id);
	}

	public void ShowAchievementsUI()
	{
		Debug.Log("Google: achievements UI, " + UnlockedAchievements.Count + " unlocked: " + string.Join(", ", UnlockedAchievements));
	}

	// An empty slot (no file yet) answers without data and without success.
	private void LoadFromCloud(int slot)
	{
		string path = SlotPath(slot);
		byte[] data = null;
		if (File.Exists(path))
		{
			data = File.ReadAllBytes(path);
		}
		Debug.Log("Google: cloud slot " + slot + (data != null ? " loaded, " + data.Length + " bytes" : " is empty"));

		if (OnLoadCloudCallBack != null)
		{
			OnLoadCloudCallBack(slot, data, data != null);
		}
	}

	private string SlotPath(int slot)
	{
		return Path.Combine(Application.persistentDataPath, "cloud_slot" + slot + ".bin");
	}
}
