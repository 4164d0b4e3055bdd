/*
 * Once the game singletons and player animations exist, moves this object's NPC animation sprites
 * under the player's basic animation object if TriggerVDDeath is set.
 */
using UnityEngine;


public class BarExteriorVD : MonoBehaviour
{
	bool m_SetAnimations = true;

	void Update () 
	{
		if( GameVariables.GetInstance() == null
		    || PlayerController.GetInstance() == null
		    || PlayerController.GetInstance().GetLarryBasicAnims() == null)
			return;

		if( m_SetAnimations )
		{
			// Cleared first, so the check runs only once even when the variable is false.
			m_SetAnimations = false;

			if( GameVariables.GetInstance().GetBool(eGameVariable.TriggerVDDeath) )
			{
				NPCAnimation anim = gameObject.GetComponent<NPCAnimation>();

				for(int i = 0; i < anim.m_AnimationList.Count; i++)
				{
					SuperSprite sprite = anim.m_AnimationList[i].m_SuperSprite;
					sprite.transform.parent = PlayerController.GetInstance().GetLarryBasicAnims().transform;
					sprite.transform.localPosition = Vector3.zero;
					sprite.transform.localScale = Vector3.one;
				}
			}
		}
	}
}
