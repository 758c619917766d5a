/*
 * Displays an item tile. Setup sets the sprite ID from Param0, turns the particle off only for
 * GreenCarrotBox and on for every other item, and caches the sprite's Renderer the first time.
 * Remove returns the instance to the pool and detaches its tile.
 */
using UnityEngine;
using Shared;

public class YMItemTileData : YMBaseTileData {
	public tk2dSprite ItemSpriteTile = null;
	public Material[] materials = null;
	public ParticleSystem Particle = null;
	private Renderer _ItemRenderer = null;
	
	public YMItemTileData() {
	}
	
	public override void Setup(int Param0 = 0, int Param1 = 0) {
		if (ItemSpriteTile != null) {
			ItemSpriteTile.spriteId = Param0;
			if (ItemSpriteTile.spriteId == (int)YMItemTileID.GreenCarrotBox) {
				Particle.gameObject.SetActive(false);
			}
			else {
				Particle.gameObject.SetActive(true);
			}
		}
		if (_ItemRenderer == null && ItemSpriteTile != null) {
			_ItemRenderer = ItemSpriteTile.GetComponent<Renderer>();
		}
	}
	
	public override void Hit() {
	}
	
	public override void Remove(bool Delete) {
		YMTileDataManager.GetInstance().RemoveTileData(this);
		SetTile(null);
	}
}
