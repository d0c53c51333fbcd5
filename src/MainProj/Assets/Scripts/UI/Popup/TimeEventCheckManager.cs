/*
 * While enabled, receives server time events from TimeEventManager and grants each listed reward.
 * compIdx picks gold, Gotya tickets or album keys; the goods manager gets the count, a reward
 * popup is queued, and the data is saved to the cloud.
 */
using UnityEngine;

public class TimeEventCheckManager : MonoBehaviour
{
    private const int EVENT_GOLD = 0;
    private const int EVENT_GOTYA = 1;
    private const int EVENT_ALBUM_KEY = 2;

    public GetEventItemRewardPop rewardPop;

    void OnEnable()
    {
        // Subscribing and unsubscribing are paired with enable and disable, so a hidden checker
        // grants no rewards and keeps no stale handler.
        Singleton<TimeEventManager>.Instance.OnHasEvent += OnHasEvent;
    }

    void OnDisable()
    {
        Singleton<TimeEventManager>.Instance.OnHasEvent -= OnHasEvent;
    }

    private void OnHasEvent(DataServerEvent _data)
    {
        string evtName = _data.evtName;
        // An empty compList grants and saves nothing.
        for(int i = 0; i < _data.compList.Length; i++)
        {
            GetTImeEventReward(_data.compList[i], evtName);
        }
    }

    private void GetTImeEventReward(DataServerEvent.Reward _reward, string _eventName)
    {
        int rewardIdx = _reward.compIdx;
        int rewardCount = _reward.compCnt;
        string rewardDesc = _reward.compDesc;

        // Unknown indices are skipped but still lead to the cloud save below.
        switch (_reward.compIdx)
        {
            //Gold
            case EVENT_GOLD:
                // E.g. compIdx 0 with compCnt 100 passes "100" to SetGoodsValue and formats
                // GOLD_GET_COUNT with 100 for the popup.
                GetGold(rewardCount, rewardDesc);
                break;
            //Gotya
            case EVENT_GOTYA:
                GetGotya(rewardCount, rewardDesc);
                break;
            //Album
            case EVENT_ALBUM_KEY:
                GetAlbumKey(rewardCount, rewardDesc);
                break;
        }

        Singleton<GameBase>.Instance.dataManager.SaveCloud();
    }

    private void GetGold(int _count, string _desc)
    {
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.Gold, _count.ToString());
        OpenRewardPop("image_gold_2", _desc, "GOLD_GET_COUNT", _count,"effect_gold");
    }

    private void GetGotya(int _count, string _desc)
    {
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.GotyaTicket, _count.ToString());
        OpenRewardPop("ticket_0", _desc, "TICKET_GET_COUNT", _count, "effect_openmarble");
    }

    private void GetAlbumKey(int _count, string _desc)
    {
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.AlbumKey, _count.ToString());
        // No sound name is passed, so the popup's audioSound stays empty.
        OpenRewardPop("image_key_1", _desc, "ALBUM_GET_COUNT", _count);
    }

    private void OpenRewardPop(string _spriteName, string _desc, string _itemKeyHeader, int _count, string _audio ="")
    {
        // Each reward waits as its own copy, hidden under the popup manager, until the manager shows a copy of it.
        GameObject holder = new GameObject("RewardPop");
        holder.SetActive(false);
        holder.transform.parent = Singleton<GameBase>.Instance.popupManager.transform;
        // Sets the copy's icon, description, localized count text and optional audio before it is
        // queued with AddPopup.
        GetEventItemRewardPop pop = Instantiate(rewardPop);
        pop.transform.parent = holder.transform;
        pop.iconSpriteName = _spriteName;
        pop.itemDesc = _desc;
        pop.getItemInfo = string.Format(Localization.Get(_itemKeyHeader), _count);
        pop.audioSound = _audio;
        Singleton<GameBase>.Instance.popupManager.AddPopup(pop);
    }
}
