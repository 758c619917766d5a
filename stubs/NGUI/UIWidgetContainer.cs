// Stand-in for NGUI (UIWidgetContainer, UIButtonColor): the bases of NGUI's controls.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
}
