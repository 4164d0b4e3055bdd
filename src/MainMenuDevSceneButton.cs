using UnityEngine;

/// <summary>
/// The button hides itself on start, so it is never visible at runtime.
/// </summary>
public class MainMenuDevSceneButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		gameObject.SetActive(false);
	}
}
