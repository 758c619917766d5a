/*
 * Groups the parent object, animated count label and sprite of one bag slot.
 */
using UnityEngine;
using Shared;
using YMPacket;
using YMDebugDLL;

[System.Serializable]
public class UIBagItem
{
	public GameObject ParentObject;
    public YMUINumberAnimation CountLabel;
    public UISprite ItemSprite;
}
