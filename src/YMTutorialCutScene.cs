/*
 * Shows a series of cut-scene objects one at a time. Start activates only the first. Each Click
 * hides the current one and shows the next, and a Click on the last destroys this object.
 */
using System.Collections.Generic;

using UnityEngine;

public class YMTutorialCutScene : MonoBehaviour
{
    public List<GameObject> CutSceneObject;

    private int _CurrentIndex;

	void Start () 
    {
        if (CutSceneObject.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < CutSceneObject.Count; ++i)
        {
            CutSceneObject[i].gameObject.SetActive(false);
        }

        CutSceneObject[0].SetActive(true);
	}

    public void Click()
    {
        if (_CurrentIndex >= CutSceneObject.Count - 1)
        {
            Destroy(gameObject);
            return;
        }

        CutSceneObject[_CurrentIndex].SetActive(false);
        _CurrentIndex++;
        CutSceneObject[_CurrentIndex].SetActive(true);
    }

}
