// The game's own NPC animation list, written from its caller (BarExteriorVD). On an NPC's scene object: the NPC's
// animations, each held by a SuperSprite.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NPCAnimation : MonoBehaviour
{
	[Serializable]
	public class NPCAnim
	{
		public SuperSprite m_SuperSprite;
	}

	public List<NPCAnim> m_AnimationList = new List<NPCAnim>();
}
