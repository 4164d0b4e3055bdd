// Stand-in for the billing service: it answers unpaid. No store is reachable, so it never shows a purchase
// dialog and never purchases; GameManager keeps the game unbought.
using UnityEngine;

public class IAPManager : MonoBehaviour
{
	void Awake()
	{
		Debug.Log("Billing: no store available, the game stays unbought");
	}

	// True while a purchase dialog is open; this stand-in never opens one.
	public static bool Showing()
	{
		return false;
	}
}
