/*
 * Resets the resolution and hides the waiting indicator when the loading scene starts, then
 * updates the resolution each frame.
 */
using UnityEngine;
using YMDebugDLL;

public class YMUILoadingScene : MonoBehaviour {

    void Start()
    {
        YMGlobalFunc.ResetResolution();
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);
    }

    void Update()
    {
        YMGlobalFunc.UpdateResolution();
    }
}
