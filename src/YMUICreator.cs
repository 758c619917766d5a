/*
 * At start, instantiates the assigned prefab as a child of this object and keeps a reference to
 * it.
 */
using UnityEngine;

public class YMUICreator : MonoBehaviour
{
    public GameObject Preab = null;
    public GameObject CreatedObject = null;
    // Use this for initialization
    void Start ()
    {
        if (Preab == null)
        {
            Debug.LogError("Preab == NULL");
            return;
        }

        CreatedObject = NGUITools.AddChild(gameObject, Preab);
    }
}
