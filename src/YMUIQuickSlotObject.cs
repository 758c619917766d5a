/*
 * Shows the local player's two quick-slot item icons and pulses each occupied slot's background.
 * Update calls Init until a local player exists and its first slot ID is non-negative. Once a
 * local player is found, every frame refreshes both icons from the player's slot IDs and steps the
 * colour pulse.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class YMUIQuickSlotObject : MonoBehaviour
{
    private bool IsInit = false;

    private YMLocalPlayerObject _Player;

    public List<UISprite>           SlotItemSprites;

    public List<AnimatedColor>      SlotBgColor;

    private Color DefaultColor = new Color(1f, 1f, 1f, 0.7f);

    private float AlarmSpeed = 0.3f;

    public void Init()
    {
        if (null == _Player)
        {
            _Player = YMObjectManager.GetInstance().GetLocalPlayer();
            if (null == _Player)         //아직 _Player는 null임.
            {
                return;
            }
        }

        if (_Player.GetQuickSlotItemID(0) < 0)  //내자신인지  , _Player.GetQuickSlotItemID(0)  이값이 - 면 아직 초기화 않됨.
        {   
            return;
        }

        IsInit = true;
        QuickSlotReflesh();
    }

    void Update()
    {
        if (false == IsInit)
            Init();

        if (null == _Player)
            return;

        QuickSlotReflesh();

        ColorAlarm();
    }

    public void QuickSlotReflesh()
    {
        for (int i = 0; i < 2; i++)
        {
            SetItemSprite(_Player.GetQuickSlotItemID(i), SlotItemSprites[i]);
        }
    }

    void SetItemSprite(int ItemID, UISprite _Sprite)
    {
        // A slot ID of zero or less means empty and hides the sprite.
        if (0 >= ItemID)
        {
            _Sprite.enabled = false;
            return;
        }
        _Sprite.enabled = true;

        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        if (false == ItemTable.TableData.ContainsKey(ItemID))
        {
            return;
        }
        string atlasName = "Icon_" + ItemTable.TableData[ItemID].ItemIcon.ToString();

        // An icon missing from the atlas falls back to Icon_0.
        if (null == _Sprite.atlas.GetSprite(atlasName))
        {
            atlasName = "Icon_0";
        }
        _Sprite.spriteName = atlasName;
        _Sprite.MakePixelPerfect();

        return;
    }

    void UseQuickSlotItemOne()
    {
        _Player.UseQuickSlotItem(0);

        QuickSlotReflesh();
    }
    void UseQuickSlotItemTwo()
    {
        _Player.UseQuickSlotItem(1);

        QuickSlotReflesh();
    }

    void ColorAlarm()
    {
        for (int i = 0; i < SlotBgColor.Count; ++i)
        {
            if (0 < _Player.GetQuickSlotItemID(i))
            {
                // Green decays by a fraction of itself each frame. At g 1.0, 60 fps and AlarmSpeed
                // 0.3, it drops about 0.005 per frame. Once below 0.8 it snaps back to
                // DefaultColor, so the pulse repeats.
                if (SlotBgColor[i].color.g < 0.8f)
                    SlotBgColor[i].color = DefaultColor;
                else
                {
                    float deltaColor = SlotBgColor[i].color.g * Time.deltaTime * AlarmSpeed;
                    Color FinalColor = SlotBgColor[i].color;
                    FinalColor.g -= deltaColor;
                    SlotBgColor[i].color = FinalColor;
                }
            }
            else
            {
                SlotBgColor[i].color = DefaultColor;
            }
        }
    }

}
