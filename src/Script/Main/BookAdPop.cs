/*
 * Shows an ad popup that can be hidden for a day. CheckMenuallyConditionCheck lets it open only
 * when the ad plugin is in use and no unexpired don't-show flag is saved. Checking the box saves
 * that flag and starts a one-day limit under BOOK_SHOW_DAY. Opening hides the icon ad and closing
 * shows it again.
 */
using UnityEngine;

public class BookAdPop : RPopupController
{
    // Field    
    const   string  BOOK_SHOW_DAY   = "bookHideDay";
    const   string  IS_SHOW_BOOK    = "isShowBook";

    public  string  linkURL         = string.Empty;
    public  UIToggle    checkBox;
// Method

    public override void OnOpenPopup()
    {
        base.OnOpenPopup();

        SetCheckBox();
        Singleton<GameBase>.Instance.SDKManager.iconAdView(false);
    }

    public override void OnClosePopup()
    {
        base.OnClosePopup();
        Singleton<GameBase>.Instance.SDKManager.iconAdView(true);
    }

    void        SetCheckBox()
    {
        // bool.Parse accepts the "True" or "False" written by OnDontShowTodayCheck. When nothing
        // is saved, the default "false" leaves the box unchecked.
        checkBox.value  = bool.Parse(Singleton<GameBase>.Instance.dataManager.GetData(IS_SHOW_BOOK, "false"));
    }

	public void GoNetwork()
	{
		Application.OpenURL("https://ref.ad-brix.com/v1/referrallink?ak=YOUR_APP_KEY&ck=YOUR_CAMPAIGN_KEY");
    }

    public void CheckShowAD(bool _isCheck)
    {
        OnDontShowTodayCheck(_isCheck);
    }

    /// <returns>False 일 경우 열지 않습니다. 모든 조건을 체크해서 True를 반환할 경우에만 이 팝업을 오픈해주세요. True일 경우에는 OpenPopup을 진행합니다.</returns>
    public override bool    CheckMenuallyConditionCheck()
    {
        // The base result is ignored; only IsDontShowPop decides whether the popup opens.
        base.CheckMenuallyConditionCheck();
        if (IsDontShowPop())
            return false;

        return true;
    }

    bool    IsDontShowPop()
    {
        // 광고 계약이 아닐시 꺼지도록 한다.
        if (!SA.Common.Pattern.Singleton<PelraRaPlugin>.Instance.isUsePelraRa())
            return true;

        string boolType = Singleton<GameBase>.Instance.dataManager.GetData(IS_SHOW_BOOK, string.Empty);
        // Empty means the box was never checked, so the popup shows.
        if(string.IsNullOrEmpty(boolType))
            return false;
        
        bool isTodayCheck = bool.Parse(boolType);
        if (isTodayCheck)
        {
            // Once the one-day limit has passed, the flag is reset to false, so the popup shows
            // again until the box is checked again.
            if (Singleton<GameBase>.Instance.timeCheckManager.IsPastLimitedDay(BOOK_SHOW_DAY, true))
            {
                OnDontShowTodayCheck(false);
                return false;
            }

            return true;
        }
        else
            return false;
    }

    public void OnDontShowTodayCheck(bool _isCheck)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(IS_SHOW_BOOK, _isCheck.ToString());

        // Unchecking only clears the flag. The old limit is then ignored, because IsDontShowPop
        // reads it only while the flag is true.
        if (_isCheck)
        {
            Singleton<GameBase>.Instance.timeCheckManager.SaveLimitedDay(BOOK_SHOW_DAY, TimeCheckManager.eTimerType.Day, 1, true);
        }
    }
}
