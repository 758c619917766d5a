/*
 * Base input controller that player code polls for direction state. It holds the up, down, left,
 * right and stop flags plus a lock flag, with virtual getters and setters for each. Touch, start,
 * end and button hooks are left empty for subclasses; subclasses write the protected fields
 * directly.
 */
using UnityEngine;

public class YMController : MonoBehaviour
{
	//  4방향키
	protected bool _Up;
    protected bool _Down;
    protected bool _Left;
    protected bool _Right;
    protected bool _Stop;

    /// <summary>
    /// Set from outside, for example by the portal and teleport effects. This class only stores it;
    /// subclasses decide what a lock does.
    /// </summary>
    protected bool _IsControllerLock;

    public YMController()
	{
    }

	public virtual void Reset()
    {
    }
    public virtual void StartController(YMLocalPlayerObject InPlayerObject)
    {
    }
    public virtual void EndController()
    {
    }
    public virtual void InputBegin(Vector2 TouchPos)
    {
    }
    public virtual void InputMove(Vector2 TouchPos)
    {
    }
    public virtual void InputEnd(Vector2 TouchPos)
    {
    }

	public virtual bool GetLeft()
    {
        return _Left;
    }
    public virtual bool GetRight()
    {
        return _Right;
    }
    public virtual bool GetDown()
    {
        return _Down;
    }
    public virtual bool GetUp()
    {
        return _Up;
    }
    public virtual bool GetStop()
    {
        return _Stop;
    }
    public virtual void SetLeft(bool Value) 	
    {
        _Left = Value;
    }
    public virtual void SetRight(bool Value) 	
    {
        _Right = Value;
    }
    public virtual void SetDown(bool Value) 	
    {
        _Down = Value;
    }
    public virtual void SetUp(bool Value) 
    {
        _Up = Value;
    }
    public virtual void SetStop(bool Value) 	
    {
        _Stop = Value;
    }

	//======================

	public virtual void ButtonClick(Object InObject)
	{
	}
	
    public virtual bool IsUsingController()
    {
        return false;
    }
    /// <summary>
    /// Stores the flag only. It takes effect when a subclass checks it, for example in its
    /// per-frame update or in ButtonClick.
    /// </summary>
    public void SetContrllerLock(bool Value)
    {
        _IsControllerLock = Value;
    }
    public bool GetContrllerLock()
    {
        return _IsControllerLock;
    }
}
