/*
 * Shows a store price as a currency-type sprite plus a formatted amount. It remembers the last
 * type and amount, so repeated calls cost nothing, and other code can read them back.
 */
using UnityEngine;

public class YMUIBuyTypeObject : MonoBehaviour
{
    public UILabel BuyTextLabel = null;
    public UISprite BuyTypeSprite = null;
    public UILabel BuyValueLabel = null;
    private YMPacket.YMStoreBuyType _BeforeBuyType = default(YMPacket.YMStoreBuyType);
    /// <summary>
    /// Starts at -1, so the first SetBuyType call redraws unless the amount passed is also -1 and
    /// the type is the enum default.
    /// </summary>
    private int _BeforeBuyValue = -1;

    public void SetBuyType(YMPacket.YMStoreBuyType BuyType, int BuyValue)
    {
        if (_BeforeBuyType == BuyType && _BeforeBuyValue == BuyValue)
        {
            return;
        }
        _BeforeBuyType = BuyType;
        _BeforeBuyValue = BuyValue;

        BuyTypeSprite.spriteName = GetBuyTypeName(BuyType);
        // Groups thousands with commas, for example 1234567 becomes "1,234,567" and 0 becomes "0".
        BuyValueLabel.text = BuyValue.ToString("#,##0");
    }

    /// <summary>
    /// Sets the buy text.
    /// </summary>
    /// <param name="BuyText">Buy text.</param>
    public void SetBuyText(string BuyText)
    {
        BuyTextLabel.text = BuyText;
    }


    /// <summary>
    /// Cash and money map to their background sprites, and any other type gets the sprite named
    /// "None".
    /// </summary>
    protected string GetBuyTypeName(YMPacket.YMStoreBuyType BuyType)
    {
        if (BuyType == YMPacket.YMStoreBuyType.YMSBT_CASH)
        {
            return "CashBG";
        }
        else if (BuyType == YMPacket.YMStoreBuyType.YMSBT_MONEY)
        {
            return "MoneyBG";
        }

        return "None";
    }


    /// <summary>
    /// Returns the enum default until SetBuyType has stored a type.
    /// </summary>
    public YMPacket.YMStoreBuyType GetBuyType()
    {
        return _BeforeBuyType;
    }

    public int GetBuyValue()
    {
        return _BeforeBuyValue;
    }
}
