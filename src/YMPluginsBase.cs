/*
 * Default plugin that ignores every request; platform subclasses override Request.
 */
using UnityEngine;

public class YMPluginsBase : ScriptableObject
{
	public virtual void Request(YMRequestType RequestType, string Param)
	{
	}
}
