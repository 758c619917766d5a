// Stand-in for Unity Standard Assets' image effect (UnityStandardAssets.ImageEffects.Grayscale): the game
// only keeps a reference to it (GetComponent on its camera); an empty MonoBehaviour, no effect is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Grayscale : MonoBehaviour
	{
	}
}
