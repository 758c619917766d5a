/*
 * On start, applies LayerIndex to this object through YMGlobalFunc.SetLayerRecursively.
 */
using UnityEngine;

public class YMUISetLayer : MonoBehaviour
{
	public int LayerIndex;

	void Start()
	{
		YMGlobalFunc.SetLayerRecursively( gameObject, LayerIndex );
	}
}
