/*
 * Sample consumer of CouponManager. While enabled it listens to OnReward and OnFailed. It starts a
 * check only when the device is online and a user ID exists. It grants gold or an item for each
 * reward and closes the popup after either outcome.
 */
using UnityEngine;

public class RewardSample : MonoBehaviour
{
    void OnEnable()
    {
        Singleton<CouponManager>.Instance.OnReward += getReward;
		Singleton<CouponManager>.Instance.OnFailed += Onfailed;
    }

    void OnDisable()
    {
        if(Singleton<CouponManager>.Instance != null)
        {
            Singleton<CouponManager>.Instance.OnReward -= getReward;
    		Singleton<CouponManager>.Instance.OnFailed -= Onfailed;
        }
    }

    public void checkCoupon(string code)
    {
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Unlike CouponManager.CouponCheck, this does not fetch a missing ID; it only logs.
            if(Singleton<CouponID>.Instance.UserID == string.Empty)
            {
                Debug.Log("통신이 실패 하였습니다. 잠시 후 다시 시도해 주세요.");
            }
            else
            {
                Singleton<CouponManager>.Instance.CouponCheck(code);
            }
        }
        else
        {
            Debug.Log("네트워크 환경이 원활하지 않습니다.");
        }
    }

    private void getReward(CouponServerData.Reward[] rewards)
    {
        for (int i = 0; i < rewards.Length; i++)
        {
            getReward(rewards[i]);
        }

        // The popup closes once, after all rewards are granted, not once per reward.
        closePopup();
    }

    private void getReward(CouponServerData.Reward reward)
    {
        int idx = reward.compIdx;
        string itemID = string.Empty;
        int qty = 0;

        // Index 0 grants compCnt gold; index 1 ignores compCnt and grants a fixed item plus a
        // fixed 2000 gold; any other index grants nothing.
        switch (idx)
        {
            case 0: //gold
            {
                qty = reward.compCnt;
                getGold(qty);
                    
                Debug.Log(string.Format("{0} 엽전을 획득했습니다.", qty));
                      
		   		break;
            }
            case 1: // item
            {
                itemID = "100024"; // item code
                qty = 2000; // 캐시아이템 지급

                getItem(itemID);
                getGold(qty);

                Debug.Log(string.Format("축하합니다!\n보상이 지급되었습니다.\ngold : {0} item : {1}", qty, itemID));
                
                break;
            }
        }
    }

    private void Onfailed(string code, string des)
    {
        // Puts the description first, then a newline, then the code in parentheses, so
        // ConnectionError appears on the second line.
        string systemMsg = string.Format("{0}\n({1})", des, code);

        Debug.Log(systemMsg);

        closePopup();
    }

    private void getGold(int gold)
    {
        Debug.Log("골드 지급 : " + gold);
    }

    private void getItem(string itemID)
    {
        Debug.Log("아이템 지급 : " + itemID);
    }

    private void closePopup()
    {
        Debug.Log("close");
    }
}
