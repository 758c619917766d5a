/*
 * Drives a tile's tk2d sprite animator through its lifecycle states by playing the "Idle",
 * "Landing", "Hitted" and "Remove" clips. Each state method activates the animator's GameObject
 * before playing. Where a clip needs a follow-up, it assigns AnimationCompleted so the matching
 * delegate runs when the clip ends. Setup hides and stops the animator. Remove hands the tile back
 * to YMTileDataManager, and the path where Delete is false also plays the removal clip.
 */
using UnityEngine;

public class YMAnimationTileData : YMBaseTileData {
	/// <summary>
	/// When this is null, every state method does nothing except the YMTileDataManager calls in
	/// Remove.
	/// </summary>
	public tk2dSpriteAnimator EffectAniTile = null;
	public YMAnimationTileData() {
	}
	
	public override void Setup(int Param0 = 0, int Param1 = 0) {
		if (EffectAniTile != null) {
			EffectAniTile.gameObject.SetActive(false);
			EffectAniTile.Stop();
		}
	}
	public override void Idle() {
		if (EffectAniTile != null) {
			EffectAniTile.gameObject.SetActive(true);
			// GetClipIdByName returns -1 for a clip the animation does not define, so Play is only
			// called when an "Idle" clip exists.
			if (EffectAniTile.GetClipIdByName("Idle") != -1) {
				EffectAniTile.Play("Idle");
			}
		}
	}
	public override void Landing() {
		if (EffectAniTile != null) {
			EffectAniTile.gameObject.SetActive(true);
	        EffectAniTile.Play("Landing");
			// Assigning with = rather than += replaces any earlier completion handler, so only
			// LandingCompleteDelegate runs when this clip ends.
			EffectAniTile.AnimationCompleted = LandingCompleteDelegate;
		}
	}
	public override void Hit() {
		if (EffectAniTile != null) {
			EffectAniTile.gameObject.SetActive(true);
			if (EffectAniTile.GetClipIdByName("Hitted") != -1) {
				EffectAniTile.Play("Hitted");
				// The handler is set only when the "Hitted" clip exists, so HittedComplete never
				// runs for animations without that clip.
				EffectAniTile.AnimationCompleted = HittedCompleteDelegate;
			}
		}
	}
	
	public override void RemoveSound() {
		if (YMGlobalUI.GetInstance().SoundBreakTile != null) {
			YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
			if (Player != null) {
				Player.Play3DSound(YMGlobalUI.GetInstance().SoundBreakTile, this.transform.position);
			}
		}
	}
	
	public override void Remove(bool Delete) {
		if (EffectAniTile != null) {
			EffectAniTile.Stop();
		}
		YMTileDataManager.GetInstance().RemoveTileData(this);
		if (Delete) {
			if (EffectAniTile != null) {
				EffectAniTile.Stop();
			}
			YMTileDataManager.GetInstance().RemoveTileData(this);
		}
		else if (EffectAniTile != null) {
			EffectAniTile.gameObject.SetActive(true);
			EffectAniTile.Play("Remove");
			EffectAniTile.AnimationCompleted = RemoveCompleteDelegate;
		}
	}
	
	/// <summary>
	/// Empty hook for subclasses, called by HittedCompleteDelegate before the animator object is
	/// hidden.
	/// </summary>
	public virtual void HittedComplete() {}
	
	public void RemoveCompleteDelegate(tk2dSpriteAnimator InSprite, tk2dSpriteAnimationClip clipId) {
	    if (InSprite != null) {
	        InSprite.Stop();
			
			YMTileDataManager.GetInstance().RemoveTileData(this);
	        InSprite = null;
	    }
	}
	
	public void HittedCompleteDelegate(tk2dSpriteAnimator InSprite, tk2dSpriteAnimationClip clipId) {
		HittedComplete();
		InSprite.gameObject.SetActive(false); 
	}
	
	public void LandingCompleteDelegate(tk2dSpriteAnimator InSprite, tk2dSpriteAnimationClip clipId) {
		InSprite.Stop();
		InSprite.gameObject.SetActive(false);
	}
}
