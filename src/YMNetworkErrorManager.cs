/*
 * Keeps one manager object that lives across scene loads and shows or hides a network error
 * overlay built from a prefab. GetInstance first looks for an existing component and only creates
 * a new GameObject if none is found. VisibleWaitingObject builds the overlay on first use, moves
 * it, then switches it on or off. The overlay is parented under the manager's own GameObject but
 * takes its scale from the popup root.
 */
using System;
using UnityEngine;
using Shared;

internal class YMNetworkErrorManager : MonoBehaviour 
{
    #region Unity - Field

    private GameObject _NetworkErrorObject;

    #endregion

    #region Singleton
	
	// For Instance
	private static YMNetworkErrorManager instance;
	
	public YMNetworkErrorManager() 
	{
	}
	
	// Singleton Get Instance
	public static YMNetworkErrorManager GetInstance()
	{
		// Unity's bool conversion treats a destroyed component as false, so a destroyed instance
		// also triggers a new lookup.
		if( !instance ) 
		{
			instance = FindObjectOfType(typeof(YMNetworkErrorManager)) as YMNetworkErrorManager;
			if (!instance) 
			{
				instance = new GameObject("YMNetworkErrorManager").AddComponent(typeof(YMNetworkErrorManager)) as YMNetworkErrorManager;
				DontDestroyOnLoad(instance);
			}
		}
		return instance;
	}
	
	#endregion
	
	#region Unity - Method
    
    /// <summary>
    /// 기다림 오브젝트 표시
    /// </summary>
    /// <param name="Visible">표시 여부</param>
    public void VisibleWaitingObject(bool Visible)
    {
        if (_NetworkErrorObject == null)
        {
            // If the prefab fails to load, the field stays null, and the check before the move
            // skips the overlay.
            CreateWaitingObject();
        }

		// 게임안에서는 로딩 안보이도록
		Vector3 Temp;
		// Outside the game scene the overlay goes back to the origin, which undoes the off-screen
		// offset left from an earlier game-scene call.
		Temp.x = 0.0f;
		Temp.y = 0.0f;
		Temp.z = 0.0f;

		if (YMSceneManager.GetInstance().GetCurrentSceneID() == YMScenes.YMS_GAME)
		{
			// The object is still activated in the game scene, but the offset of -10000 on x puts
			// it out of view.
			Temp.x = -10000.0f;
		}
		
		if( _NetworkErrorObject )
		{
			_NetworkErrorObject.transform.localPosition = Temp;

            _NetworkErrorObject.gameObject.SetActive(Visible);
		}
    }
	
	#endregion
	
	#region Method
    
    /// <summary>
    /// 기다림 오브젝트 생성
    /// </summary>
    private void CreateWaitingObject()
    {
        _NetworkErrorObject = YMManagerOfManager.GetInstance().CreateObject("Prefabs/Scenes/Global/NetworkError");
        if (_NetworkErrorObject == null)
        {
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.LOG, "Create Waiting Object NULL!! [YMWaitingManager::Start]");
            return;
        }

        Transform PopupRoot = GameObject.Find(YMUIPopup.PopupRootName).transform;
        _NetworkErrorObject.transform.parent = gameObject.transform;
        // Only the popup root's scale is copied; the popup root is not made the parent.
        _NetworkErrorObject.transform.localScale = PopupRoot.localScale;
    }
	#endregion
}
