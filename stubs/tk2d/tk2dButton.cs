// Stand-in for 2D Toolkit (tk2dButton): a world-space button. The game only names the type, as the parameter
// of a handler the button calls by name.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
}
