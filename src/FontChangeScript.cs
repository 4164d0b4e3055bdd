/*
 * Passes this GameObject to FontManager's setChildren as soon as it wakes.
 */
using UnityEngine;

public class FontChangeScript : MonoBehaviour 
{
	void Awake()
	{
		FontManager.m_instance.setChildren(gameObject);
	}
}
