// Stand-in for 2D Toolkit (tk2dSpriteCollectionData): a sprite collection's data. The game only names the
// type (in tk2dRuntime.ISpriteCollectionForceBuild, which it declares itself).
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
