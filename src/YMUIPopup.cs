/*
 * Creates popups from a prefab under one of two named scene roots, places each by layer at a fixed
 * local z, and removes them through a shared popup manager. Initialize stores the popup info that
 * DestoryPopup later reads, and the _IsDestory flag lets OnDestroy skip the manager once the popup
 * has already been destroyed.
 */
using UnityEngine;
using YMDebugDLL;

public class YMUIPopup : MonoBehaviour
{
	public static string	PopupRootName				= "UI Root (2D)";
	public static string    PopupTopRootName			= "UI Top Root";

	public static Vector3 	MiddlePopupLocalPosion 		= new Vector3( 0, 0 , -1000);	//中间弹出弹出窗口坐标
	public static Vector3 	MiddleTopInfos 				= new Vector3( 0, 0 , -1450);	//中间上方弹出窗口坐标
	public static Vector3 	PopupLocalPosition 			= new Vector3( 0, 0 , -2000);	//普通窗口坐标
	public static Vector3 	MessagePopupLocalPosition 	= new Vector3( 0, 0 , -2500);	//订阅消息弹出窗口坐标
	public static Vector3 	MiniPopupLocalPosition 		= new Vector3( 0, 0 , -5000);	//mini窗口坐标
	public static Vector3 	TopMostPosition 			= new Vector3( 0, 0 , -10000);  //最上的窗口显示坐标

	public static int		TopMostPanelDepth			= 10000;	//TOP窗口的DEPTH设置

	public static int		GUILayer					= 8;	//弹出窗口层
	public static int		TopGUILayer					= 9;    //最上层窗口层

	/// <summary>
	/// Set by Initialize. DestoryPopup reads its PopupLayer, so Initialize must run before the
	/// popup is closed or destroyed.
	/// </summary>
	private YMUIPopupInfo	_UIBasePopupInfo				= null;

	private bool			_IsDestory						= false;

	public static GameObject CreateUIObject(GameObject InObject, YMUIPopupLayer Layer)
	{	
		if( InObject == null )
		{
			YMDebug.Log( YMLogType.YM_LOG_EXCEPTION, "Create UI Object NULL" );
			DebugUtils.Assert(false);
		}

		Transform UI2DRootTransform = null;
		// Default, message, mini message and topmost popups go under the top root. All other
		// layers, including MIDDLE and MIDDLE_TOP_INFOS, go under the 2D root. If the chosen root
		// is missing, the method returns null before anything is instantiated.
		if( Layer == YMUIPopupLayer.DEFAULT || Layer == YMUIPopupLayer.MESSAGE 
			|| Layer == YMUIPopupLayer.MINI_MESSAGE || Layer == YMUIPopupLayer.TOPMOST)
		{
			GameObject RootObject = GameObject.Find( PopupTopRootName );
			if( RootObject == null )
			{
				return null;
			}
			UI2DRootTransform = RootObject.transform;
		}
		else
		{
			GameObject RootObject = GameObject.Find( PopupRootName );
			if( RootObject == null )
			{
				return null;
			}
			UI2DRootTransform = RootObject.transform;
		}

		GameObject ReturnObject		= GameObject.Instantiate( InObject ) as GameObject;
		ReturnObject.transform.parent = UI2DRootTransform;
		// Setting the parent keeps the world transform, which can change the local scale, so it is
		// reset to one.
		ReturnObject.transform.localScale		= new Vector3( 1, 1, 1 );

		// Layers not listed in the switch keep this default position.
		Vector3 PopupPosition = PopupLocalPosition;
		switch( Layer )
		{
		case YMUIPopupLayer.MIDDLE:
			PopupPosition = MiddlePopupLocalPosion;
			break;
		case YMUIPopupLayer.MIDDLE_TOP_INFOS:
			PopupPosition = MiddleTopInfos;
			break;
		case YMUIPopupLayer.DEFAULT:
			PopupPosition = PopupLocalPosition;
			break;
		case YMUIPopupLayer.MESSAGE:
			PopupPosition = MessagePopupLocalPosition;
			break;
		case YMUIPopupLayer.MINI_MESSAGE:
			PopupPosition = MiniPopupLocalPosition;
			break;
		case YMUIPopupLayer.TOPMOST:
			PopupPosition = TopMostPosition;
			break;
		}

		if( Layer == YMUIPopupLayer.TOPMOST ) //如果是最上的窗口，那么Depth设置成10000最上
		{
			UIPanel Panel = ReturnObject.GetComponent<UIPanel>();
			if( Panel != null )
			{
				Panel.depth = TopMostPanelDepth;
			}
		}

		ReturnObject.transform.localPosition	= PopupPosition;

		return ReturnObject;
	}

	public virtual void Initialize( YMUIPopupInfo UIPopupInfo )
	{
		_UIBasePopupInfo = UIPopupInfo;
	}

	void OnDestroy()
	{
		if( _IsDestory == false )
		{
			DestoryPopup();
		}
	}
		
	protected virtual void DestoryPopup()
	{
		// MIDDLE popups are handed to the manager without setting the flag or destroying the
		// object here. Other layers set the flag first, so when the Destroy below triggers
		// OnDestroy, that call does not run this method again.
		if( _UIBasePopupInfo.PopupLayer == YMUIPopupLayer.MIDDLE )
		{
			YMUIPopupManager.GetInstance().RemoveCurrentMiddlePopup( this );
		}
		else
		{
			_IsDestory = true;
			Destroy( this.gameObject );
			YMUIPopupManager.GetInstance().RemovePopup( _UIBasePopupInfo );
		}
	}

	public virtual void ClosePopup()
	{
		DestoryPopup();
	}

	/// <summary>
	/// Destroys without telling the manager. The flag makes OnDestroy skip DestoryPopup.
	/// </summary>
	public void ForceDestory()
	{
		_IsDestory = true;
		Destroy( this.gameObject );
	}

	public YMUIPopupInfo	GetUIPopupInfo()
	{
		return _UIBasePopupInfo;
	}

	public void SetActive( bool IsActive )
	{
		this.gameObject.SetActive( IsActive );
	}
}
