using UnityEngine;

/// <summary>
/// One step of the second tutorial: the step (its coroutine has the same name) and the mission UI
/// prefab it shows.
/// </summary>
[System.Serializable]
public class YMTutorailSceneInfo02
{
    public YMTutorailSceneType02    SceneType;
    public GameObject               Prefab;
}
