/*
 * Renders a background tile. Setup sets the base sprite ID and picks its offset. The tile overlays
 * a crack sprite chosen from the owning YMTile's remaining HP, can show a top sprite and a warning
 * sprite, and spawns a break particle when removed. Setup and Hit read the tile through GetTile(),
 * so SetTile must have been called before them. Remove clears that tile again.
 */
using UnityEngine;

public class YMBGTileData : YMBaseTileData {
	public tk2dSprite BGTopSpriteTile = null;
	public tk2dSprite BGSpriteTile = null;
	public tk2dSprite GlassSpriteTile = null;
	public tk2dSprite WarningSprite = null;
	public Vector3 BGSpritePos = Vector3.zero;
	public Vector3 BreakBGSpritePos = Vector3.zero;
	
	public YMBGTileData() {
	}
	
	public override void Setup(int Param0 = 0, int Param1 = 0) {
		if (BGSpriteTile != null) {
			BGSpriteTile.gameObject.SetActive(true);
			BGSpriteTile.spriteId = Param0;
			// A positive Param1 selects BreakBGSpritePos; zero or negative selects BGSpritePos.
			if (Param1 > 0) {
				BGSpriteTile.transform.localPosition = BreakBGSpritePos;
			}
			else {
				BGSpriteTile.transform.localPosition = BGSpritePos;
			}
		}
		UpdateGlassTile();
		UpdateTopBGTile();
		base.Setup(Param0, Param1);
	}
	
	private void UpdateTopBGTile() {
		bool ShowTopTile = false;
		YMTile Tile = GetTile();
		if (Tile != null) {
			// The top sprite is shown only on tiles whose Point.y is 10 and whose BGTileData has a
			// positive TopTileDataID. In every other case, including no tile, it is hidden below.
			if (Tile.Point.y == 10 && Tile.BGTileData != null && Tile.BGTileData.TopTileDataID > 0) {
				ShowTopTile = true;
				BGTopSpriteTile.spriteId = Tile.BGTileData.TopTileDataID;
				BGTopSpriteTile.gameObject.SetActive(true);
			}
		}
		if (ShowTopTile == false) {
			BGTopSpriteTile.gameObject.SetActive(false);
		}
	}
	
	public override void UpdateTileWarning(bool IsWarning) {
		if (IsWarning) {
			WarningSprite.gameObject.SetActive(true);
		}
		else {
			WarningSprite.gameObject.SetActive(false);
		}
	}
	
	public override void Remove(bool Delete) {
		YMTileDataManager.GetInstance().RemoveTileData(this);
		if (Delete == false) {
			// GetTile() must still be set here, because SetTile(null) runs only at the end. The
			// particle spawns 40 units above the sprite position.
			Vector3 ParticlePos = GetTile().GetSpritePos();
			ParticlePos.y += 40f;
			YMParticleManager.GetInstance().PlayEffect(ParticlePath.TileBreak, ParticlePos);
		}
		if (BGSpriteTile != null) {
			BGSpriteTile.gameObject.SetActive(false);
		}
		if (GlassSpriteTile != null) {
			// Resetting spriteId to 0 means a reused pooled instance starts without a leftover
			// crack frame.
			GlassSpriteTile.spriteId = 0;
			GlassSpriteTile.gameObject.SetActive(false);
		}
		SetTile(null);
	}

	public override void Hit() {
		UpdateGlassTile();
	}
	
	private void UpdateGlassTile() {
		if (GetTile() == null) {
			return;
		}
		if (GlassSpriteTile != null) {
			int TileID = GetHPPercentTileID(GetTile().CellMaxHP, GetTile().CellHP);
			if (TileID == -1) {
				GlassSpriteTile.gameObject.SetActive(false);
			}
			else {
				GlassSpriteTile.gameObject.SetActive(true);
				GlassSpriteTile.spriteId = TileID;
			}
		}
	}
	
	/// <summary>
	/// Maps the HP fraction to a crack sprite ID in ten-point bands, with the lower bound
	/// exclusive. Example: MaxHP 200 and HP 150 gives 75%, which is above 70, so the result is 2.
	/// Exactly 90% gives 1. Zero HP or zero MaxHP returns 10. 100% or more returns -1, which hides
	/// the overlay, and a negative HP also falls through to -1.
	/// </summary>
	private int GetHPPercentTileID(int MaxHP, int HP) {
		if (MaxHP == 0 || HP == 0) {
			return 10;
		}
		
		float Percent = (HP * 100f) / MaxHP;
		if (Percent >= 100) {
			return -1;
		}
		
		if (Percent > 90) {
			return 0;
		}
		else if (Percent > 80) {
			return 1;
		}
		else if (Percent > 70) {
			return 2;
		}
		else if (Percent > 60) {
			return 3;
		}
		else if (Percent > 50) {
			return 4;
		}
		else if (Percent > 40) {
			return 5;
		}
		else if (Percent > 30) {
			return 6;
		}
		else if (Percent > 20) {
			return 7;
		}
		else if (Percent > 10) {
			return 8;
		}
		else if (Percent > 0) {
			return 9;
		}
		return -1;
	}
}
