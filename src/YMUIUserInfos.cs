/*
 * Refreshes the HUD nickname every frame and derives the level, experience gauge and progress text
 * from the experience table.
 */
using System.Text;
using Shared;
using UnityEngine;

public class YMUIUserInfos : MonoBehaviour
{
    public UILabel UserNameLabel;
    public UILabel LevelLabel;
    public UISprite ExpGaugeSprite;
	public UILabel ExpPercentLabel;

    private int _beforeLevel = -1;
    private int _beforeExp = -1;

    void Update()
    {
        YMUserDataManager userDataManager = YMUserDataManager.GetInstance();
        if (userDataManager == null)
        {
            return;
        }

        UserNameLabel.text = userDataManager.UserInfo.NickName;

        int currentExp = (int) userDataManager.UserInfo.EXP;

        //Exp가 변해지면 계산
        if (_beforeExp != currentExp)
        {
            YMExpTable expTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_EXP) as YMExpTable;
            YMExpTable.ExpTableData expData = expTable.GetExpTableDataExp(currentExp);
            if (expData == null)
            {
                // With no matching level row the level shows a dash, and the gauge and progress
                // text keep their last values.
                LevelLabel.text = "-";
                return;
            }

            //게이지, 레벨 계산
            var szTemp = new StringBuilder();
            float rateExp = 0.0f;
            // Progress is measured within the current level: with a level row at 1000 exp, the
            // next at 1500 and 1200 exp held, nowExp 200 and nextExp 500 give a fill of 0.4 and
            // the text 200 / 500.
            YMExpTable.ExpTableData expDataNext = expTable.GetExpTableDataLevel(expData.Level + 1);
            if (expDataNext != null)
            {
                int nowExp = currentExp - expData.Exp;
                int nextExp = expDataNext.Exp - expData.Exp;
                // At exactly the level threshold nowExp is 0 and the gauge stays empty; without a
                // next level row the gauge is 0 and the text blank.
                if (nowExp > 0 && nextExp > 0)          //플러스 의 값만 사용
                {
                    rateExp = (float)nowExp / nextExp;
                }

                // The #,##0 format adds thousands separators, so 12345 becomes 12,345 in a culture
                // that uses commas.
                szTemp.Append(nowExp.ToString("#,##0"));
                szTemp.Append(" / ");
                szTemp.Append(nextExp.ToString("#,##0"));
            }

            short newLevel = (short) expData.Level;

            //레벨이 바뀌었을 때만 셋팅
            if (_beforeLevel != newLevel)
            {
                // The level label is rebuilt only when the level differs from the last one shown.
                _beforeLevel = newLevel;
                StringBuilder levelText = new StringBuilder();
                levelText.Append("Lv.");
                levelText.Append(newLevel.ToString());
				LevelLabel.text = levelText.ToString();
            }

            ExpGaugeSprite.fillAmount = rateExp;
            ExpPercentLabel.text = szTemp.ToString();            
        }
    }
}
