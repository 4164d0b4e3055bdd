// The game's own animated sprite, written from its caller (BarExteriorVD, through NPCAnimation). A scene object whose
// transform callers move and reparent; it has no members of its own that the scripts use.
using UnityEngine;

public class SuperSprite : MonoBehaviour
{
}
