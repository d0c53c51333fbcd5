/*
 * Shows a paged goods ad popup that can be hidden for a day. goodsSpriteArr, adTitleKeyArr and
 * adURLArr are read with the same index, so each needs an entry for every page, and indexSpriteArr
 * marks the current page. The next and previous buttons wrap the index and redraw the texture,
 * title and page dots. A checked box saves a flag and a one-day limit, and
 * CheckMenuallyConditionCheck reads them to decide whether the popup may open.
 */
using UnityEngine;
using System.Collections;

public class CharacterGoodsPop : RPopupController
{
    // Const
    const   string  GOODS_SHOW_DAY  = "goodsHideDay";
    const   string  IS_SHOW_GOODS   = "isShowGoods";

    const   string  ACTIVE_INDEX_SPRITE = "popup_event3_page1";
    const   string  DEACTIVE_INDEX_SPRITE = "popup_event3_page2";

    // Field
    int     m_CurAdIndex;
    public  Texture[]   goodsSpriteArr;
    public UISprite[]   indexSpriteArr;

    public  UITexture   curADSprite;
    public  string[]    adURLArr;

    public string[] adTitleKeyArr;
    public UILabel  adTitleLabel;

	public  UIToggle    checkBox;
    // Method
    public override void OnOpenPopup()
    {
        base.OnOpenPopup();

        SetCheckBox();
        SetGoodsAD();

        StartCoroutine(DoADTimer());
    }

    /// <summary>
    /// Hides the icon ad after a 0.1-second wait instead of at once.
    /// </summary>
    IEnumerator    DoADTimer()
    {
        yield return new WaitForSeconds(0.1f);
        Singleton<GameBase>.Instance.SDKManager.iconAdView(false);
    }
    public override void OnClosePopup()
    {
        base.OnClosePopup();
        Singleton<GameBase>.Instance.SDKManager.iconAdView(true);
	}
   
    void        SetCheckBox()
    {
        // The stored value comes from bool.ToString, which bool.Parse reads back. The default
        // "false" applies when nothing is saved.
        checkBox.value  = bool.Parse(Singleton<GameBase>.Instance.dataManager.GetData(IS_SHOW_GOODS, "false"));
    }

    // Method
    public void OnNextAD()
    {
        // Wraps past the end. For example, with 3 pages, index 2 goes to 3 and then back to 0.
        m_CurAdIndex++;
        if (m_CurAdIndex >= goodsSpriteArr.Length)
            m_CurAdIndex = 0;

        SetGoodsAD();
    }

    public void OnPrevAD()
    {
        // Wraps below zero. For example, with 3 pages, index 0 goes to -1 and then to 2.
        m_CurAdIndex--;
        if (m_CurAdIndex < 0)
            m_CurAdIndex = goodsSpriteArr.Length - 1;

        SetGoodsAD();
    }

    void    SetGoodsAD()
    {
        // Throws if adTitleKeyArr is shorter than goodsSpriteArr.
        curADSprite.mainTexture = goodsSpriteArr[m_CurAdIndex];
        adTitleLabel.text       = Localization.Get(adTitleKeyArr[m_CurAdIndex]);
        SetIndexSprite();
    }

    void    SetIndexSprite()
    {
        // Exactly one dot gets the active sprite when the current index is inside indexSpriteArr.
        // The page dots are matched to pages by position.
        for (int i = 0; i < indexSpriteArr.Length; i++)
        {
            if (m_CurAdIndex.Equals(i))
            {
                indexSpriteArr[i].spriteName    = ACTIVE_INDEX_SPRITE;
            }
            else
            {
                indexSpriteArr[i].spriteName    = DEACTIVE_INDEX_SPRITE;
            }
        }
    }

    public void OnGoADPage()
    {
        // Opens the URL that shares the current page's index.
        Application.OpenURL(adURLArr[m_CurAdIndex]);
    }


    /// <returns>False 일 경우 열지 않습니다. 모든 조건을 체크해서 True를 반환할 경우에만 이 팝업을 오픈해주세요. True일 경우에는 OpenPopup을 진행합니다.</returns>
    public override bool    CheckMenuallyConditionCheck()
    {
        base.CheckMenuallyConditionCheck();
        if (IsDontShowPop())
            return false;

        return true;
    }

    /// <summary>
    /// Returns true to suppress the popup when the plugin reports it is not in use, or when the
    /// flag is true and the day limit has not passed. When the limit has passed, it clears the flag
    /// and allows the popup.
    /// </summary>
    bool    IsDontShowPop()
    {
        // 광고 계약이 아닐시 꺼지도록 한다.
        if (!SA.Common.Pattern.Singleton<PelraRaPlugin>.Instance.isUsePelraRa())
            return true;

        string boolType = Singleton<GameBase>.Instance.dataManager.GetData(IS_SHOW_GOODS, string.Empty);
        if (string.IsNullOrEmpty(boolType))
            return false;

        bool isTodayCheck = bool.Parse(boolType);
        if (isTodayCheck)
        {
            if (Singleton<GameBase>.Instance.timeCheckManager.IsPastLimitedDay(GOODS_SHOW_DAY, true))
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
        Singleton<GameBase>.Instance.dataManager.SaveCurData(IS_SHOW_GOODS, _isCheck.ToString());

        if (_isCheck)
        {
            // Starts a one-day limit under GOODS_SHOW_DAY, which IsDontShowPop checks while the
            // flag is true.
            Singleton<GameBase>.Instance.timeCheckManager.SaveLimitedDay(GOODS_SHOW_DAY, TimeCheckManager.eTimerType.Day, 1, true);
        }
    }
}
