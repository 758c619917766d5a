using UnityEngine;

using YMPacket;

/// <summary>
/// Shared state for timed effects. _ActiveTime counts down from _TotalActiveTime in seconds.
/// </summary>
public class YMCharacterEffectBase : ScriptableObject {
	protected YMEffectType _EffectType;
	protected YMCharacterObject _CharacterObject;
	protected bool _IsActive;
	protected float _ActiveTime;
	protected float _TotalActiveTime;

	/// <summary>
	/// Initialize.
	/// </summary>
	/// <param name="CharacterObject">Character object.</param>
	/// <param name="EffectType">Effect type.</param>
	public virtual void Initialize(YMCharacterObject CharacterObject, YMEffectType EffectType) {
		_CharacterObject = CharacterObject;
		_EffectType = EffectType;
	}

	/// <summary>
	/// The base class never activates, so unhandled effect types report false.
	/// </summary>
	public virtual bool Active(int Param0, int Param1) {
		return false;
	}

	public virtual void Deactivate() {
	}

	public virtual void Update() {
	}

	/// <summary>
	/// Gets the type of the effect.
	/// </summary>
	/// <returns>The effect type.</returns>
	public YMEffectType GetEffectType() {
		return _EffectType;
	}

	public bool IsActive() {
		return _IsActive;
	}

	public float ActiveTime() {
		return _ActiveTime;
	}

	public float TotalActiveTime() {
		return _TotalActiveTime;
	}
}
