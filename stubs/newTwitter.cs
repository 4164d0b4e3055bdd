// Stand-in for the Twitter service, plain: Authenticate shows the PIN box that TwitterPin registered; its OK button
// (SubmitPin) signs in when the PIN field holds digits, its Cancel button (CancelPin) gives up; either reports to
// MainMenu.onLogCallBack(1, success). The session is kept in PlayerPrefs until LogOut; Share records the post.
using System.Collections.Generic;
using UnityEngine;

public class newTwitter : MonoBehaviour
{
	private const string m_SessionPref = "TwitterSession";

	public static newTwitter I;

	// Registered by TwitterPin: the PIN box, its buttons and its PIN field.
	public GameObject confirmationBox;
	public UIButton OK;
	public UIButton Cancel;
	public UITextField textField;

	public bool isAuthenticated;

	// Every text shared while signed in, in order.
	public List<string> posts = new List<string>();

	private bool m_IsInited = false;

	void Awake()
	{
		I = this;
		DontDestroyOnLoad(gameObject);
	}

	// Restores the session a previous sign-in stored, once per run.
	public void Init()
	{
		if (m_IsInited)
			return;
		m_IsInited = true;

		if (PlayerPrefs.GetString(m_SessionPref, string.Empty) != string.Empty)
		{
			isAuthenticated = true;
			Debug.Log("Twitter: session restored");
			MainMenu.m_Instance.onLogCallBack(1, true);
		}
	}

	public void Authenticate()
	{
		if (confirmationBox == null)
		{
			Debug.Log("Twitter: no PIN box registered");
			MainMenu.m_Instance.onLogCallBack(1, false);
			return;
		}

		Debug.Log("Twitter: enter the PIN");
		textField.Text = string.Empty;
		confirmationBox.SetActive(true);
	}

	// The OK button's method.
	public void SubmitPin()
	{
		string pin = textField.Text;
		bool success = pin.Length > 0;
		foreach (char c in pin)
		{
			if (!char.IsDigit(c))
				success = false;
		}

		isAuthenticated = success;
		if (success)
		{
			PlayerPrefs.SetString(m_SessionPref, pin);
		}
		Debug.Log("Twitter: sign-in " + (success ? "succeeded" : "failed, the PIN must be digits"));
		confirmationBox.SetActive(false);
		MainMenu.m_Instance.onLogCallBack(1, success);
	}

	// The Cancel button's method.
	public void CancelPin()
	{
		Debug.Log("Twitter: sign-in cancelled");
		confirmationBox.SetActive(false);
		MainMenu.m_Instance.onLogCallBack(1, false);
	}

	public void LogOut()
	{
		isAuthenticated = false;
		PlayerPrefs.SetString(m_SessionPref, string.Empty);
		Debug.Log("Twitter: logged out");
	}

	public void Share(string text)
	{
		if (!isAuthenticated)
		{
			Debug.Log("Twitter: not signed in, nothing shared");
			return;
		}
		posts.Add(text);
		Debug.Log("Twitter: shared \"" + text + "\"");
	}
}
