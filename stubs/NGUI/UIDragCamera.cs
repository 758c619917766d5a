// Stand-in for NGUI (UIViewport, UIDraggableCamera, UIDragCamera): a camera that shows a scrolled view
// (UIViewport.fullSize is its orthographic size at full view), the camera dragging moves, and the object
// whose drags move it.
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	public float fullSize = 1f;
}

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}
