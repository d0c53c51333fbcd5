/*
 * Hands out album keys as draw results and counts the keys drawn since the last reset; the count
 * is sent to the goods manager on save, and sent negated on removal.
 */
using UnityEngine;

public class GotyaAlbumKeyManager : GotyaItemController
{
    private GotyaItemInfo itemInfo = new GotyaItemInfo();
    private int m_CompGotyaKeyCount = 0;

    /// <summary>
    /// Refills and returns the same GotyaItemInfo instance on every call.
    /// </summary>
    public GotyaItemInfo DoAlbumKeyGotya()
    {
        itemInfo.iconSpriteName = "image_key_1";
        itemInfo.itemName = Localization.Get("ITEM_TYPE_3");
        itemInfo.typeName = Localization.Get("ITEM_TYPE_3");
        m_CompGotyaKeyCount += 1;
        return itemInfo;
    }

    protected override void EventSaveGotyaItem()
    {
        base.EventSaveGotyaItem();
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.AlbumKey, m_CompGotyaKeyCount.ToString());
    }

    protected override void EventResetSaveGotyaItem()
    {
        base.EventResetSaveGotyaItem();
        m_CompGotyaKeyCount = 0;
    }

    protected override void EventRemoveResultItem()
    {
        base.EventRemoveResultItem();
        RemovePrevItems();
    }

    private void RemovePrevItems()
    {
        // Three drawn keys are sent as "-3"; the count is then zeroed, so a second removal sends
        // "0".
        int key = m_CompGotyaKeyCount * -1;
        Singleton<GameBase>.Instance.goodsManager.SetGoodsValue(CommonDefine.eGoodsType.AlbumKey, key.ToString());
        m_CompGotyaKeyCount = 0;
    }

    /// <summary>
    /// Always false, whatever the base returns, so album keys never count as fully collected.
    /// </summary>
    public override bool CheckHaveAllItem()
    {
        base.CheckHaveAllItem();
        return false;
    }
}
