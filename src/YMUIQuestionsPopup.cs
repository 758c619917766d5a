/*
 * Help popup whose Initialize fills two description labels with times shifted by the user's
 * time-zone difference, and whose toggles expand entries inside a scroll view. ItemClick saves the
 * scroll position before resetting it. BackButtonClick either collapses the first open toggle and
 * restores that position, or closes the popup when no toggle is open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class YMUIQuestionsPopupInfo : YMUIPopupInfo
{
    public YMUIQuestionsPopupInfo()
        : base(Shared.YMPopupType.YMPT_QUESTIONS, YMUIPopupLayer.MIDDLE)
    {
        this.UIPoupPrefab = YMGlobalUI.GetInstance().PopupQuestionsPrefab;
    }
}

public class YMUIQuestionsPopup : YMUIPopup
{
    private YMUIQuestionsPopupInfo _UIPopupInfo;

    public UIScrollView ScrollView;
    public List<UIToggle> Toggles;
    public UILabel StaminaDescLabel;
    public UILabel RankDescLabel;

    private Vector2 _Offset;
    private Vector3 _LocalPos;

    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);

        _UIPopupInfo = UIPopupInfo as YMUIQuestionsPopupInfo;

        TimeSpan diffUTC = new TimeSpan(4, 0, 0);
        TimeSpan diffTime = diffUTC + YMUserDataManager.GetInstance().GetDiffTimeZone();

        // The sum is wrapped once into the 0 to 24 hour range: a difference of -6 hours gives -2,
        // then 22, so the label shows 22 and 0.
        if (diffTime.TotalSeconds < 0) { diffTime += new TimeSpan(24, 0, 0); }
        else if (diffTime.TotalHours >= 24) { diffTime -= new TimeSpan(24, 0, 0); }  
        string descContent = string.Format(YMDataManager.GetInstance().GetString(5403, "StaminaDesc", YMLanguageType.Language), diffTime.Hours, diffTime.Minutes);
        StaminaDescLabel.text = descContent;

        // A fixed reference moment is shifted by the same time-zone difference, and only its
        // weekday, hour and minute are shown.
        DateTime diffDate = new DateTime(2016, 12, 18, 21, 0, 0);
        DateTime resolveTimeZone = diffDate + YMUserDataManager.GetInstance().GetDiffTimeZone();
        TimeSpan diffTime1 = new TimeSpan(21, 0, 0);

        string descContent1 = string.Format(YMDataManager.GetInstance().GetString(5415, "RankDesc", YMLanguageType.Language),
            YMGlobalFunc.GetDayOfWeekString(resolveTimeZone.DayOfWeek),
            resolveTimeZone.Hour,
            resolveTimeZone.Minute);
        RankDescLabel.text = descContent1;
    }

    public void BackButtonClick()
    {
        for (int i = 0; i < Toggles.Count; i++)
        {
            if (Toggles[i].value == true)
            {
                Toggles[i].value = false;

                ScrollView.ResetPosition();
                // ResetPosition runs before the saved offset and position are applied, so it does
                // not overwrite them.
                ScrollView.panel.clipOffset = _Offset;
                ScrollView.gameObject.transform.localPosition = _LocalPos;
                return;
            }
        }

        ClosePopup();
    }

    public void ItemClick()
    {
        _Offset = ScrollView.panel.clipOffset;
        _LocalPos = ScrollView.gameObject.transform.localPosition;

        ScrollView.ResetPosition();
    }
}
