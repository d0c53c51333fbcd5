/*
 * Draws house interior decorations as gacha results. Owned items come from the comma-separated key
 * InteriorHaveItemList, and items drawn but not yet saved wait in a pending list. A draw picks a
 * random design and interior pair that is in neither list. Saving appends the pending items to the
 * key, removal takes them out again, and 25 owned plus pending items make the full set.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public class GotyaDecoInteriorManager : GotyaItemController
{
    /// <summary>
    /// Owned items as of the last RefreshList; draws check this copy, not the saved key.
    /// </summary>
    private List<string> m_HaveInteriorList = new List<string>();
    /// <summary>
    /// Items drawn since the last reset or removal, each written as design_interior, such as "2_3".
    /// </summary>
    private List<string> m_CompInteriorList = new List<string>();
    private int m_RandomDesign = 0;
    private int m_RandomInterior = 0;
    private bool m_IsGetItem = false;

    private GotyaItemInfo m_GotyaItemInfo = new GotyaItemInfo();
    private string m_RandomInteriorItem = string.Empty;

    protected override void EventSaveGotyaItem()
    {
        base.EventSaveGotyaItem();
        SaveInteriorDecoData();
    }

    protected override void EventResetSaveGotyaItem()
    {
        base.EventResetSaveGotyaItem();
        m_CompInteriorList.Clear();
    }

    protected override void EventRemoveResultItem()
    {
        base.EventRemoveResultItem();
        RemovePrevItems();
    }

    private void RemovePrevItems()
    {
        // With nothing pending, the save key is left untouched.
        if (m_CompInteriorList.Count <= 0)
        {
            return;
        }

        List<string> decoList = GetHaveDecoList("InteriorHaveItemList");

        for (int i = 0; i < m_CompInteriorList.Count; i++)
        {
            // List.Remove drops only the first match, so a duplicated entry in the key keeps one
            // copy.
            decoList.Remove(m_CompInteriorList[i]);
        }

        m_CompInteriorList.Clear();

        SaveResetInteriorDecoData(decoList);
    }

    private void SaveResetInteriorDecoData(List<string> _removeCompleteList)
    {
        StringBuilder strBuilder = new StringBuilder();

        // Puts commas only between entries, so an empty list saves an empty string.
        for (int i = 0; i < _removeCompleteList.Count; i++)
        {
            strBuilder.Append(_removeCompleteList[i]);
            
            if (i != _removeCompleteList.Count - 1)
            {
                strBuilder.Append(',');
            }
        }

        Singleton<GameBase>.Instance.dataManager.SaveCurData("InteriorHaveItemList", strBuilder.ToString());
    }

    public void RefreshList()
    {
        m_HaveInteriorList = GetHaveDecoList("InteriorHaveItemList");
    }

    public override bool CheckHaveAllItem()
    {
        RefreshList();
        int totalCount = 25;
        if (m_HaveInteriorList.Count + m_CompInteriorList.Count >= totalCount)
        {
            return true;
        }

        return false;
    }

    private List<string> GetHaveDecoList(string _key)
    {
        string getData = Singleton<GameBase>.Instance.dataManager.GetData(_key, string.Empty);
        List<string> decoList = new List<string>();

        // Empty entries are dropped, so "0_1,,2_3," reads as 0_1 and 2_3; a missing key gives an
        // empty list.
        if (!string.IsNullOrEmpty(getData))
        {
            string[] decoListArr = getData.Split(',');

            for (int i = 0; i < decoListArr.Length; i++)
            {
                if (string.IsNullOrEmpty(decoListArr[i]))
                {
                    continue;
                }

                decoList.Add(decoListArr[i]);
            }
        }
        return decoList;
    }

    private void SaveDecoList(string _key, string _decoList)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(_key, _decoList);
    }

    /// <summary>
    /// //하우스 데코 뽑기
    /// </summary>
    public GotyaItemInfo DoInteriorGotya()
    {
        bool isGetdata = SaveAndSetDecoInteriorGotya();

        if (!isGetdata)
        {
            // Returns null once owned plus pending items reach 25; otherwise the same
            // m_GotyaItemInfo instance is refilled on every draw.
            return null; // 모두 해금시 널값 반환.
        }
        return m_GotyaItemInfo;
    }

    private bool SaveAndSetDecoInteriorGotya()
    {
        int totalCount = 25;
        if (m_HaveInteriorList.Count + m_CompInteriorList.Count >= totalCount)
        {
            return false;
        }

        // SetDataStart's picking loop runs synchronously up to its first yield, so the random
        // fields are already set when the next lines read them.
        StartCoroutine(SetData());
        m_GotyaItemInfo.iconSpriteName = string.Format("Icon_{0}_{1}", ((MyRoomDecoManager.eDesignType)m_RandomDesign).ToString(), ((MyRoomDecoManager.eInteriorType)m_RandomInterior).ToString());
        string designName = Localization.Get(string.Format("DESIGN_{0}", ((MyRoomDecoManager.eDesignType)m_RandomDesign).ToString()));
        string interiorName = Localization.Get(string.Format("INTERIOR_{0}", ((MyRoomDecoManager.eInteriorType)m_RandomInterior).ToString()));
        // The combined name is built from words that are already localized, and it is passed
        // through Localization.Get once more.
        m_GotyaItemInfo.itemName = Localization.Get(string.Format("{0} {1}", designName, interiorName));
        m_GotyaItemInfo.typeName = Localization.Get("MYROOM_INTERIOR_TITLE");

        m_CompInteriorList.Add(m_RandomInteriorItem);
        return true;
    }


    IEnumerator SetData()
    {
        yield return StartCoroutine(SetDataStart());
    }


    private IEnumerator SetDataStart()
    {
        // Draws again until the pair is in neither list, so an owned or pending item is never
        // repeated.
        while (true)
        {
            m_RandomDesign = Random.Range(0, (int)MyRoomDecoManager.eDesignType.MAXCOUNT);
            m_RandomInterior = Random.Range(0, (int)MyRoomDecoManager.eInteriorType.MAXCOUNT);
            m_RandomInteriorItem = string.Format("{0}_{1}", m_RandomDesign, m_RandomInterior);

            if (!m_HaveInteriorList.Contains(m_RandomInteriorItem) && !m_CompInteriorList.Contains(m_RandomInteriorItem))
                break;
        }

        yield return new WaitForEndOfFrame();
    }


    private void SaveInteriorDecoData()
    {
        StringBuilder strBuilder = new StringBuilder();
        string getLastData = Singleton<GameBase>.Instance.dataManager.GetData("InteriorHaveItemList", string.Empty);
        strBuilder.Append(getLastData);

        // Adds one comma between the saved text and the first new item; saved "0_1" with pending
        // 2_3 and 4_0 becomes "0_1,2_3,4_0".
        if (!string.IsNullOrEmpty(getLastData) && m_CompInteriorList.Count > 0)
        {
            strBuilder.Append(',');
        }

        for (int i = 0; i < m_CompInteriorList.Count; i++)
        {
            // Skipping an owned item can leave an empty entry, which GetHaveDecoList drops when it
            // reads the key.
            if(m_HaveInteriorList.Contains(m_CompInteriorList[i]))
                continue;

            strBuilder.Append(m_CompInteriorList[i]);

            if (i != m_CompInteriorList.Count - 1)
            {
                strBuilder.Append(',');
            }
        }

        Singleton<GameBase>.Instance.dataManager.SaveCurData("InteriorHaveItemList", strBuilder.ToString());
    }
}
