using UnityEngine;
using Shared;
using YMDebugDLL;


public class YMTestManager : MonoBehaviour
{
#region Monobehaviour MEMBER METHODS

    //main객체가 먼저 생성되어야하며, 그것이 이곳에서 전부 관리된다.
    void Awake()
    {
        //매니져를 참조해서 없으면 생성한다.
        if (YMManagerOfManager.GetInstance() == null)
        {
            // Runs only when no manager exists, for example when a scene is started directly in
            // the editor. It creates the main object that builds all managers.
            Object objectPrefab = Resources.Load("Prefabs/MainObject");

            if (objectPrefab == null)
            {
                YMDebug.Log(YMLogType.YMLT_ERROR, "YMTestManager CreateObject Error Path: Prefabs/MainObject");
                // Instantiate below still runs on a null prefab.
                DebugUtils.Assert(false);
            }
				
			YMDebug.Log(YMLogType.YMLT_ERROR, "-------------------- Create MainObject");
            GameObject MainGameObject = (GameObject) GameObject.Instantiate(objectPrefab);
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
#endregion
}
