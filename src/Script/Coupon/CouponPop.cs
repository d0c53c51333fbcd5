/*
 * Handles the coupon entry popup. Opening shows the test button only in test mode and hides the
 * icon ad, and closing shows the icon ad again. OnOK needs network access and a non-empty coupon
 * user ID. It then hands the code to CouponManager, closes the popup and turns on the loading
 * indicator; otherwise it shows an alert and the popup stays open.
 */
using UnityEngine;

public class CouponPop : RPopupController
{
    // Field
    public GameObject testObj;

    // Method
    public override void OnOpenPopup()
    {
        base.OnOpenPopup();

        testObj.SetActive(Singleton<GameBase>.Instance.isTestMode);
        Singleton<GameBase>.Instance.SDKManager.iconAdView(false);
    }

    /// <summary>
    /// Builds a one-item reward list from fixed values and runs GoodsData's SetRewardItem coroutine
    /// on this component, so the reward flow can be tried without a coupon.
    /// </summary>
    public void OnTest()
    {
        System.Collections.Generic.List<RewardItemInfo> CuponTestRewardList=new System.Collections.Generic.List<RewardItemInfo>();

        RewardItemInfo cuponTestItem = new RewardItemInfo();
        cuponTestItem.canGetDataIndex = 4;
        cuponTestItem.getValue = 1000;

        cuponTestItem.itemDesc = string.Empty;

        CuponTestRewardList.Add(cuponTestItem);
        
        // The coroutine runs on this popup's MonoBehaviour, so it depends on this object staying
        // active.
        StartCoroutine(Singleton<GameBase>.Instance.dataManager.goodsData.SetRewardItem(CuponTestRewardList, true));
    }

    public override void OnClosePopup()
    {
        base.OnClosePopup();
        Singleton<GameBase>.Instance.SDKManager.iconAdView(true);
    }

    public void     OnCancel()
    {
        OnClosePopup();
    }

    public void     OnOK(string _inputString)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // With network access but no user ID, NETWORK_FAIL is shown instead of
            // NETWORK_CHECK_ALERT.
            if(string.IsNullOrEmpty(Singleton<CouponID>.Instance.UserID))
                Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), Localization.Get("NETWORK_FAIL"), Localization.Get("COMMON_OK"), string.Empty);
            else
            {
                // The check is started before the popup closes, and the loading indicator is
                // switched on last.
                Singleton<CouponManager>.Instance.CouponCheck(_inputString);
                OnClosePopup();
                Singleton<GameBase>.Instance.loadingObj.SetLoading(true);
            }
        }
        else
        {
            Singleton<GameBase>.Instance.popupManager.CreateCommonPopup(gameObject, string.Empty, string.Empty, Localization.Get("COMMON_ALERT"), Localization.Get("NETWORK_CHECK_ALERT"), Localization.Get("COMMON_OK"), string.Empty);

        }
    }
}
