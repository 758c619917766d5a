/*
 * Shows stamina as a count out of 1000 together with a fill gauge. The bag item's unique ID is
 * looked up by item type until it is found. Each frame, the bag count minus recorded uses is
 * shown, redrawn only when it changes, and frames are skipped while the save-item manager is
 * saving.
 */
using UnityEngine;
using YMPacket;
using System.Text;

public class YMUIStaminaBar : MonoBehaviour
{
	public UILabel StaminaLabel;
	public UISprite GaugeBarSprite;

	long _StaminaUniqueID = 0L;

	int _BeforeStamina = -1;

	void Update()
	{
		//셋팅 안되어 있으면 셋팅.
		if( 0l >= _StaminaUniqueID )
			_StaminaUniqueID = YMBagManager.GetInstance().GetItemUniqueIDToItemType( YMItemType.YMIT_RECHARGE_ITEM, 1 );

		YMBagItemObject BagItemObject = YMBagManager.GetInstance().GetBagItem( _StaminaUniqueID );
		if( null == BagItemObject )
			return;

		if( YMSaveItemManager.GetInstance().IsSaving )
			return;

		int stamina = (int)BagItemObject.ItemCount;
		int usedItem = YMSaveItemManager.GetInstance().GetUsedItem( BagItemObject.ItemUniqueID );
		if( 0 < usedItem )
		{
			stamina -= usedItem;
		}

		if( _BeforeStamina != stamina )
		{
			_BeforeStamina = stamina;

			//포맷토스트링은 부하가 크므로 변경
            StringBuilder strStamina = new StringBuilder();
            strStamina.Append(stamina);
            strStamina.Append(" / ");
            strStamina.Append(1000);
            StaminaLabel.text = strStamina.ToString();

			//표시하는 값 + 사용중인 값 = 보유중 스테미나 값이니까 사용중인 값이 있다면 그걸 보유중인 스태미나에서 뺀다.
			if (0 < stamina)
			{
				// For example, 250 remaining fills 0.25; values of zero or less empty the gauge.
				float gaugeSize = (float)stamina / 1000f;
				GaugeBarSprite.fillAmount = gaugeSize;
			}
			else
			{
				GaugeBarSprite.fillAmount = 0f;
			}
		}
	}

}
