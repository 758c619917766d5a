using UnityEngine;

/// <summary>
/// One step of the first tutorial: the step (its coroutine has the same name) and the mission UI
/// prefab it shows.
/// </summary>
[System.Serializable]
public class YMTutorailSceneInfo01
{
    public YMTutorailSceneType01    SceneType;
    public GameObject               Prefab;
}
