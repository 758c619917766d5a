/*
 * Owns one instance of each registered character effect, keyed by effect type, and routes
 * activation, per-frame updates and state queries to it. Initialize binds every effect to a
 * character and must run before any activation. Effects read that character when activated, and
 * some create their scene objects during Initialize.
 */
using UnityEngine;
using System.Collections.Generic;
using YMPacket;

public class YMCharacterEffectManager {
	private Dictionary<YMEffectType, YMCharacterEffectBase> _Effects = new Dictionary<YMEffectType, YMCharacterEffectBase>();

	public YMCharacterEffectManager() {
		// Nine types are registered. For any other type, ActiveEffect and IsActive return false
		// and GetCharacterEffect returns null.
		_Effects.Add(YMEffectType.YMET_HP, ScriptableObject.CreateInstance<YMHPEffect>());
		_Effects.Add(YMEffectType.YMET_BOMB, ScriptableObject.CreateInstance<YMBombEffect>());
		_Effects.Add(YMEffectType.YMET_DYNAMITE, ScriptableObject.CreateInstance<YMDynamiteEffect>());
		_Effects.Add(YMEffectType.YMET_RESURRECTION, ScriptableObject.CreateInstance<YMResurrectionEffect>());
		_Effects.Add(YMEffectType.YMET_POWERUP, ScriptableObject.CreateInstance<YMStrongBuffEffect>());
		_Effects.Add(YMEffectType.YMET_O2_UP, ScriptableObject.CreateInstance<YMO2BuffEffect>());
		_Effects.Add(YMEffectType.YMET_DEFENCE_UP, ScriptableObject.CreateInstance<YMDefenceBuffEffect>());
		_Effects.Add(YMEffectType.YMET_TELEPORT, ScriptableObject.CreateInstance<YMTeleportEffect>());
		_Effects.Add(YMEffectType.YMET_PORTAL, ScriptableObject.CreateInstance<YMPortalEffect>());
	}

	public void Initialize(YMCharacterObject CharacterObject) {
		foreach(KeyValuePair<YMEffectType, YMCharacterEffectBase> Effect in _Effects) {
			Effect.Value.Initialize(CharacterObject, Effect.Key);
		}
	}
	
	/// <summary>
	/// EffectIndex becomes the effect's Param0, its effect table key, and Param0 becomes Param1.
	/// </summary>
	public bool ActiveEffect(YMEffectType EffectType, int EffectIndex, int Param0) {
		if(!_Effects.ContainsKey(EffectType)) {
			return false;
		}
		return _Effects[EffectType].Active(EffectIndex, Param0);
	}

	/// <summary>
	/// Call once per frame. Each inactive effect returns at once.
	/// </summary>
	public void Update() {
		foreach(KeyValuePair<YMEffectType, YMCharacterEffectBase> Effect in _Effects) {
			Effect.Value.Update();
		}
	}

	public bool IsActive(YMEffectType EffectType) {
		if(!_Effects.ContainsKey(EffectType)) {
			return false;
		}
		return _Effects[EffectType].IsActive();
	}

	public YMCharacterEffectBase GetCharacterEffect(YMEffectType EffectType) {
		if(!_Effects.ContainsKey(EffectType)) {
			return null;
		}
		return _Effects[EffectType];
	}
}
