/*
 * Marks a pickable object. Its highlight sprites are shown only while the object manager's
 * CurrentPickingObject is this component, and OnPicking passes a pick on to the owning
 * YMGameObject.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 픽킹 오브젝트
/// </summary>
public class YMPickingObject : MonoBehaviour 
{
    public YMGameObject TaregtObject;
    public List<tk2dSprite> OverSprites;
    void Start()
    {
        if (OverSprites.Count > 0)
        {
            for (int i = 0; i < OverSprites.Count; i++)
            {
                OverSprites[i].gameObject.SetActive(false);
            }
        }

        // The lookup here replaces any target set in the inspector; this object is searched first,
        // then its parents.
        TaregtObject = gameObject.GetComponent<YMGameObject>();
        if (TaregtObject == null)
        {
            TaregtObject = gameObject.GetComponentInParent<YMGameObject>();
        }
    }
    
    void Update()
    {
        // With no highlight sprites there is nothing to toggle.
        if ( OverSprites.Count <= 0 )
            return;
        if (YMObjectManager.GetInstance().CurrentPickingObject == this)
        {
            for (int i = 0; i < OverSprites.Count; i++)
            {
                OverSprites[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < OverSprites.Count; i++)
            {
                OverSprites[i].gameObject.SetActive(false);
            }
        }
    }

    public void OnPicking()
    {
        if (TaregtObject == null)
            return;
        TaregtObject.Picking(this);
    }
}
