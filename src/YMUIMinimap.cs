/*
 * Draws a point-filtered minimap centred on the local player, redrawn only when the player's tile
 * changes. Each redraw fills the pixel buffer with the background colour. Then each texture pixel
 * over a map tile gets the BG space colour, the player colour, or the minimap colour from the
 * tile's item or BG data. In cave mode, StartCaveSetting marks visited tiles, SetShdowColors
 * floods shadow levels out from them, and EndCaveSetting tints every pixel by its level before the
 * buffer goes to the texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class YMUIMinimap : MonoBehaviour {

public int		MinimapTextureWidth = 64;
public int		MinimapTextureHeight = 64;

/// <summary>
/// Set in Start; the player sits at this offset from the texture's corner.
/// </summary>
int 			HalfMinimapTextureWidth = 0;
int 			HalfMinimapTextureHeight = 0;

public bool			DrawCenterLine = false;

public Color	_BackroundColor		 = new Color32(232, 232, 232, 255);		// 미니맵 배경 색상.
public Color	_BGSpaceColor		 = new Color32(254, 232, 197, 255);		// BG Layer로 채워진 미니맵 색상.
public Color	_PlayerColor		 = new Color32(255, 0, 0, 255);		// 미니맵 플레이어 색상..

public  Texture2D							MinimapTexture;
YMPoint											_PlayerPos;				///< 플레이어 최종 위치. 동일 시 갱신하지 않음.
YMUIGameScene									_UIGameScene;
Color[]											_PixelColors;
bool											_IsCaveMode;			///< 동굴 모드.

public List<UnityEngine.Color>					ShdowColors;			///< 그림자 색상 리스트.
public UnityEngine.Color						OutsideShadowColor;		///< 동굴 밖 색상.


/// <summary>
/// Level threshold in EndCaveSetting: tiles at or below it turn into outside colour when away from
/// the player.
/// </summary>
private byte									OutsideShadowLevel		 = 7;		///< 동굴밖과 경계색.
/// <summary>
/// Per map tile, true once the player has stood on it; sized MapWidth*MapHeight on the first cave
/// redraw.
/// </summary>
bool[]											_MinimapShadows;		///< 미니맵에 보여주는지 여부.

/// <summary>
/// Per map tile, an index into ShdowColors where lower means brighter; 255 is used only inside
/// EndCaveSetting for the outside colour.
/// </summary>
byte[]											_ShadowLevel;			///< 각 타일별 쉐도우 인덱스.

	// Use this for initialization
	void Start () {
		_UIGameScene						 = FindObjectOfType(typeof(YMUIGameScene)) as YMUIGameScene;

		// Point filtering keeps each tile a sharp square when the small texture is scaled up.
		MinimapTexture						 = new Texture2D(MinimapTextureWidth, MinimapTextureHeight, TextureFormat.RGB24, false);
		MinimapTexture.filterMode			 = FilterMode.Point;
		_UIGameScene.MinimapTexture.mainTexture = MinimapTexture;

		_PixelColors						 = new Color[MinimapTextureWidth * MinimapTextureHeight];
		HalfMinimapTextureWidth				 = MinimapTextureWidth / 2;
		HalfMinimapTextureHeight			 = MinimapTextureHeight / 2;

		// 동굴 모드 체크.
		if (YMMapManager.GetInstance().GameEntity.ContainsKey(YMGameEntityType.CAVE) == true) {
			// Cave mode also turns the area off the map black instead of the light background.
			_IsCaveMode						 = true;
			_BackroundColor					 = Color.black;
		}
	}
	
	// 플레이어가 움직일때만 갱신하도록 처리.
	void Update () {
		// Reused for every tile visited below, so only its x and y are written per pixel.
		YMPoint	Point								 = new YMPoint();

		YMLocalPlayerObject LocalPlayer 			 = YMObjectManager.GetInstance().GetLocalPlayer();		
		if (LocalPlayer == null) {
			return ;
		}

		YMPoint CurrentPoint						 = LocalPlayer.GetCurrentPoint();
		// Standing still costs nothing: the whole texture is rebuilt only after this check passes.
		if (_PlayerPos == CurrentPoint) {
			return ;	
		}

		_PlayerPos									 = CurrentPoint;


		YMMapManager MapManager			 			 = YMMapManager.GetInstance();		

		// Pixels whose map tile is off the map keep this colour, since the loops below skip them.
		SetBackground(_BackroundColor);
	
		// 루프 돌며 미니맵 작업 수행.
		UnityEngine.Color32 Pixel;		
		int MapWidth					 			 = MapManager.GetMapWidth();
		int MapHeight					 			 = MapManager.GetMapHeight();

		StartCaveSetting(CurrentPoint, MapWidth, MapHeight);

		int CurrentIndex						 	 = 0;
		int LoopCount							 	 = 0;
		for (int i = 0; i < MinimapTextureHeight; i++) {
			// Row i maps to map row player.y-32+i for a 64-high texture, so at y 50 rows 0 to 63
			// cover map rows 18 to 81.
			Point.y									 = CurrentPoint.y - HalfMinimapTextureHeight + i;
			if (Point.y < 0 || Point.y >= MapHeight) {
				continue;
			}

			for (int j = 0; j < MinimapTextureWidth; j++) {
				Point.x								 = CurrentPoint.x - HalfMinimapTextureWidth + j;
				if (Point.x < 0 || Point.x >= MapWidth) {
					continue;
				}

				// Buffer index of row i and column j, with MinimapTextureHeight as the row stride.
				CurrentIndex							 = MinimapTextureHeight * i + j;

				// 배경 색상 설정.
				_PixelColors[CurrentIndex]	 		 = _BGSpaceColor;
				YMTile Tile = MapManager.GetTile(Point);

				// 플레이어 그리기.
				if (Point == _PlayerPos) {
					// The player's pixel wins over any tile colour.
					_PixelColors[CurrentIndex] 		 = _PlayerColor;
				}
				else if (Tile != null && Tile.GetIsRemove() == false) {
					// An item tile's own minimap colour, when enabled, takes precedence over the
					// background tile's colour; removed tiles stay the BG space colour.
					if (Tile.ItemTileData != null &&
						Tile.ItemTileData.UseMinimapColor == true) {
							Pixel.r = (byte)Tile.ItemTileData.MinimapColorR;
							Pixel.g = (byte)Tile.ItemTileData.MinimapColorG;
							Pixel.b = (byte)Tile.ItemTileData.MinimapColorB;
							Pixel.a = 255;

							_PixelColors[CurrentIndex]	 = Pixel;
					}
					else if (Tile.BGTileData != null) {
							Pixel.r = (byte)Tile.BGTileData.MinimapColorR;
							Pixel.g = (byte)Tile.BGTileData.MinimapColorG;
							Pixel.b = (byte)Tile.BGTileData.MinimapColorB;
							Pixel.a = 255;

							_PixelColors[CurrentIndex]	 = Pixel;

					}
				}

				if (_IsCaveMode == true) {
					// Map index of this tile, row-major with MapWidth as stride, matching the
					// layout of both shadow arrays.
					int CurrentIndex2					 = Point.y * MapWidth + Point.x;
					byte ShdowLevel						 = 0;

					if (CurrentIndex2 < _MinimapShadows.Length &&
						_MinimapShadows[CurrentIndex2] == true) {

						// Both centre and start are this pixel, so the flood spreads from each
						// visited tile out to a radius under 10 pixels.
						SetShdowColors(j, i, MinimapTextureWidth, MinimapTextureHeight, j, i, Point.x, Point.y, MapWidth, MapHeight, ref LoopCount, ShdowLevel);
					}
				}

			}

		}

		// 동굴모드 처리.
		EndCaveSetting(CurrentPoint, MapWidth, MapHeight);


		// SetPixels puts row 0 at the bottom, so higher map y appears higher on the minimap.
		MinimapTexture.SetPixels(0, 0, MinimapTextureWidth, MinimapTextureHeight, _PixelColors);
		MinimapTexture.Apply();
	}

	/// <summary>
	/// Runs after all tile colours are written, since it multiplies each pixel by its shadow
	/// colour.
	/// </summary>
	void EndCaveSetting(YMPoint CurrentPoint, int MapWidth, int MapHeight)
	{ 
		if (_IsCaveMode == false) {
			return;
		}

		YMPoint Point						 		 = new YMPoint();

		{
		int CurrentIndex						 	 = 0;
		for (int i = 0; i < MinimapTextureHeight; i++) {
			Point.y									 = CurrentPoint.y - HalfMinimapTextureHeight + i;
			if (Point.y < 0 || Point.y >= MapHeight) {
				continue;
			}

			for (int j = 0; j < MinimapTextureWidth; j++) {
				Point.x								 = CurrentPoint.x - HalfMinimapTextureWidth + j;
				if (Point.x < 0 || Point.x >= MapWidth) {
					continue;
				}

				CurrentIndex							 = MinimapTextureHeight * i + j;

				int MapPointIndex						 = MapWidth * Point.y + Point.x;

				// 범위 밖.
				if (MapPointIndex >= _ShadowLevel.Length) {
					continue;
				}

				// 쉐도우 체크.
				int ShadowLevel							 = _ShadowLevel[MapPointIndex];

				// 동굴 밖에서.
				Vector2	MinimapCenterPoint				 = new Vector2((float)HalfMinimapTextureWidth, (float)HalfMinimapTextureHeight);
				Vector2 CurrentLength;

				// 셰도우 실패 체크.
				CurrentLength.x		 					 = j;
				CurrentLength.y		 					 = i;

				Vector2 Distance						 = (CurrentLength - MinimapCenterPoint);

				// 제곱으로 한번에 한바퀴 만 수행 가능.
				if (Distance.sqrMagnitude >= 100) {
					// Ten or more pixels from the player, a tile at level 7 or lower becomes
					// outside colour, while darker flooded levels keep their own colour.
					if (ShadowLevel <= OutsideShadowLevel) {
						ShadowLevel					 = 255;								
					}
				}
				else {
					// Within radius 10 the pixel distance is a floor on the level: at 3 pixels, a
					// stored level 1 is raised to 3.
					int NewShadowLevel				 = (int)(Distance.magnitude);
					if (NewShadowLevel > OutsideShadowLevel) {
						if (ShadowLevel <= OutsideShadowLevel) {
							ShadowLevel				 = 255;								
						}
					}
					else if (ShadowLevel < NewShadowLevel) {
						ShadowLevel 				 = NewShadowLevel;
					}
				}

				// 동굴 밖.
				if (ShadowLevel == 255) {
					// Colour times colour multiplies each channel, so these tints only darken or
					// recolour the tile colour.
					_PixelColors[CurrentIndex]		 = _PixelColors[CurrentIndex] * OutsideShadowColor;
				}
				else {
					_PixelColors[CurrentIndex]		 = _PixelColors[CurrentIndex] * ShdowColors[ShadowLevel];
				}
			}

		}
		}
	}

	/**
	 * 동굴모드 시작 처리.
	 */ 
	void StartCaveSetting(YMPoint CurrentPoint, int MapWidth, int MapHeight) {
		// 동굴 모드 아님.
		if (_IsCaveMode == false) {
			return;
		}

		// 최초.
		if (_MinimapShadows == null) {
			// Every tile starts at the darkest listed shadow, ShdowColors.Count-1.
			_MinimapShadows						 = new bool[MapWidth * MapHeight];
			_ShadowLevel						 = new byte[MapWidth * MapHeight];
			for (int i = 0; i < _ShadowLevel.Length; i++) {
				_ShadowLevel[i]					 = (byte)(ShdowColors.Count - 1);
			}
		}

		// Only the tile the player stands on is marked here; earlier marks stay, so the visited
		// area only grows.
		int CurrentIndex							 = CurrentPoint.y * MapWidth + CurrentPoint.x;
		_MinimapShadows[CurrentIndex] 				 = true;

	
	}

	
	// y, x가 최종 텍스쳐 상 지점은 필요 없음.
	void SetShdowColors(int x, int y, int Width, int Height, int CurrentX, int CurrentY, int MapPointX, int MapPointY, int MapWidth, int MapHeight, ref int LoopCount, byte MinShadowLevel) {
		// Counts every call, including the ones that return at once.
		LoopCount					 		 		 = LoopCount + 1;

		// 범위 밖임.
		if (x < 0 || x >= Width || y < 0 || y >= Height) {
			return;
		}

		// 범위 밖임.
		if (MapPointX < 0 || MapPointX >= MapWidth || MapPointY < 0 || MapPointY >= MapHeight) {
			return;
		}

		Vector2 Center								 = new Vector2(CurrentX, CurrentY);
		Vector2 CurrentPoint						 = new Vector2(x, y);
		// Stops the flood 10 pixels from the tile it started at.
		if ((CurrentPoint - Center).sqrMagnitude >= 100) {
			return;
		}

		int NewShdowLevel							 = (int)(CurrentPoint - Center).magnitude;
		// Stops where the distance has no listed shadow colour.
		if (NewShdowLevel >= ShdowColors.Count) {
			return;
		}

		int MapPointIndex							 = MapPointY * MapWidth + MapPointX;
		if (MapPointIndex < 0 || MapPointIndex >= _ShadowLevel.Length) {
			return;
		}

		// Stops where a level as bright or brighter is already stored, which ends the recursion
		// once nothing gets brighter.
		if (_ShadowLevel[MapPointIndex] <= NewShdowLevel) {
			return;
		}

		// Stores the brighter level and then recurses into the four neighbours, moving the texture
		// and map coordinates together.
		_ShadowLevel[MapPointIndex]					 = (byte)NewShdowLevel;

		// 주변 타일 검색 수행.
		// 위타일.
		SetShdowColors(x, y - 1, Width, Height, CurrentX, CurrentY, MapPointX, MapPointY - 1, MapWidth, MapHeight, ref LoopCount, MinShadowLevel);

		// 아래타일.
		SetShdowColors(x, y + 1, Width, Height, CurrentX, CurrentY, MapPointX, MapPointY + 1, MapWidth, MapHeight, ref LoopCount, MinShadowLevel);

		// 왼타일.
		SetShdowColors(x - 1, y, Width, Height, CurrentX, CurrentY, MapPointX - 1, MapPointY, MapWidth, MapHeight, ref LoopCount, MinShadowLevel);

		// 우타일.
		SetShdowColors(x + 1, y, Width, Height, CurrentX, CurrentY, MapPointX + 1, MapPointY, MapWidth, MapHeight, ref LoopCount, MinShadowLevel);

	}


	// 배경 채우기.
	void SetBackground(Color InColor) {
		int CurrentIndex 							 = 0;
		for (int i = 0; i < MinimapTextureWidth; i++) {
			for (int j = 0; j < MinimapTextureHeight; j++) {
				// Same buffer layout as the main loop, row j and column i, so every pixel is reset
				// before the redraw.
				CurrentIndex 						 = MinimapTextureHeight * j + i;				
				_PixelColors[CurrentIndex]	 		 = InColor;
			}	
		}
	}

}
