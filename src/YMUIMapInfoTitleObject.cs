/*
 * Labels a title row in the map info popup. Initialize stores the title and links dragging to the
 * popup's item camera, and Start later copies the title to the label.
 */
using UnityEngine;

public class YMUIMapInfoTitleObject : MonoBehaviour
{
	public UILabel	TitleLabel;
	
	private string	_Title;
	void Start()
	{
		TitleLabel.text = _Title;
	}

	public void Initialize(YMUIMapInfoPopup UIMapInfoPopup, string Title)
	{
		_Title = Title;
		
		UIDragCamera DragCamera = gameObject.GetComponent<UIDragCamera>();

		if (DragCamera != null)
			DragCamera.draggableCamera = UIMapInfoPopup.ItemDraggableCamera;
	}
}
