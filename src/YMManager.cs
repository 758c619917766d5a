/*
 * Base for the game's managers: a ScriptableObject with empty virtual lifecycle hooks, plus an
 * _IsUpdate flag, read through IsUpdate, that subclasses set to true.
 */
using UnityEngine;

public class YMManager : ScriptableObject
{
    #region Protected Fields
 	protected bool _IsUpdate = false;
   #endregion // Protected Fields

     #region Public Methods
    public virtual bool Initialize() { return true; }
    public virtual void Terminate ( ) { }
	
	public virtual void PreTick() { }
    public virtual void Tick( float fDeltaTime ) { }
	public virtual void PostTick() { }
	
	public virtual void LateUpdate(){ }
	public virtual void OnGUI(){ }

	public bool IsUpdate(){ return _IsUpdate; }
    #endregion // Public Methods
}
