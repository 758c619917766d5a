/*
 * Shows a speech bubble that follows a world object. ShowMessage must be called before Start,
 * which fills the label and sizes the background. Every frame the parent's position is mapped
 * through the game camera to screen space and back into UI world space.
 */
using UnityEngine;
using YMDebugDLL;
using Shared;
using YMPacket;

class YMWordBouble : MonoBehaviour
{
    public UILabel MessageLabel;
    public UISprite MessageBG;

    private tk2dCamera _Camera;

    private string _Message;
    private GameObject _ParentObject;

    public void ShowMessage(string Message, GameObject ParentObject)
    {
        _Message = Message;
        _ParentObject = ParentObject;
    }

    void Start()
    {
        MessageLabel.text = _Message;

		// Forcing the text update first makes the label height current, so the background ends up
		// 74 units taller than the wrapped text.
		MessageLabel.UpdateNGUIText();

        MessageBG.height = MessageLabel.height + 74;

        _Camera = YMCameraManager.GetInstance().GetCamera();

        UpdatePos();    //이동된 화면에서도 정상출력 되도록 함.
    }

    public void AnimationEnd()
    {
        GameObject.Destroy(this.gameObject);
    }

    private void UpdatePos()
    {
        if (_Camera == null)
        {
            return;
        }

        if (_ParentObject == null)
        {
            return;
        }

        //아이템의 월드 포지션을 스크린 포지션으로 변환시킴.
        Vector3 screenPosTemp = _Camera.ScreenCamera.WorldToScreenPoint(_ParentObject.transform.position);
        screenPosTemp.z = 0.0f;

        // If either camera or the parent is missing, the bubble keeps its last position.
        if (UICamera.currentCamera == null)
        {
            return;
        }
        
        //스크린포지션에서 UI카메라의 월드포지션으로 변환
        Vector3 worldPosTemp = UICamera.currentCamera.ScreenToWorldPoint(screenPosTemp);
        transform.position = worldPosTemp;
    }

    void Update()
    {
        UpdatePos();
    }
}
