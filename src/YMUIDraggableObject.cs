using UnityEngine;

/// <summary>
/// Base of the UI items that sit in a scrolled (dragged) list.
/// </summary>
public class YMUIDraggableObject : MonoBehaviour
{
}
