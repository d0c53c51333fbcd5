/*
 * Draws decoration items for the gacha and keeps the owned ones in saved data as a comma-separated
 * string of item numbers under the "DecoItemHaveList" key. A draw picks a number from 0 to 19 that
 * is in neither the owned list read at the last refresh nor this round's draws. It fills the
 * shared item info and records the number in m_CompHaveItemList. The base controller's events then
 * decide what happens to that number: the save event appends the round's numbers to storage, the
 * remove event deletes them again before an ad redraw, and the end event clears the round list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;

public class GotyaDecoItemManager : GotyaItemController 
{
    /// <summary>
    /// Number picked by the current draw; SetDataStart sets it and SaveAndSetDecoItemGotya reads it
    /// right after.
    /// </summary>
    private int	randItemValue;

    /// <summary>
    /// Owned numbers as loaded from storage; only updated when RefreshList runs, which
    /// CheckHaveAllItem does.
    /// </summary>
    private List<string>	m_HaveItemList		= new List<string>();
    /// <summary>
    /// Numbers drawn in the current round, kept as strings to match the stored list; cleared when
    /// the round ends or is undone.
    /// </summary>
    private List<string>	m_CompHaveItemList	= new List<string>();
    /// <summary>
    /// One info object reused for every draw, so each call overwrites the previous result's fields.
    /// </summary>
    private GotyaItemInfo	m_GotyaItemInfo     = new GotyaItemInfo();

    protected override void EventSaveGotyaItem()
    {
        base.EventSaveGotyaItem();
        SaveItemDecoData();
    }

    protected override void EventResetSaveGotyaItem()
    {
        base.EventResetSaveGotyaItem();
        m_CompHaveItemList.Clear();
    }

    protected override void EventRemoveResultItem()
    {
        base.EventRemoveResultItem();
        RemovePrevItems();
    }

    private void RemovePrevItems()
    {
        Debug.Log("==-=-=-=-=-=-=-=-=-=-=-=- compHaveItemCount : " + m_CompHaveItemList.Count);
        // With nothing drawn this round there is nothing to undo, and storage is left untouched.
        if (m_CompHaveItemList.Count <= 0) return;
        List<string> curHaveList = GetHaveDecoList("DecoItemHaveList");

        for(int i = 0; i < m_CompHaveItemList.Count; i++)
        {
            // List.Remove drops only the first match, so one stored copy is removed per drawn
            // number.
            curHaveList.Remove(m_CompHaveItemList[i]);
            Debug.Log("=======/////////////////////// m_CompHaveItemList[i] : " + m_CompHaveItemList[i]);
        }
        m_CompHaveItemList.Clear();
        SaveResetItemDecoData(curHaveList);
    }

    private void SaveResetItemDecoData(List<string> _removeCompleteList)
    {
        StringBuilder decoItemList = new StringBuilder();

        // Joins without a trailing comma, e.g. [3, 7] becomes "3,7", and an empty list saves an
        // empty string.
        for(int i = 0; i < _removeCompleteList.Count; i++)
        {
            decoItemList.Append(_removeCompleteList[i]);

            if (i != _removeCompleteList.Count - 1)
                decoItemList.Append(',');
        }
        Singleton<GameBase>.Instance.dataManager.SaveCurData("DecoItemHaveList", decoItemList.ToString());
    }

    public void RefreshList()
    {
        m_HaveItemList = GetHaveDecoList("DecoItemHaveList");
    }
	public override bool CheckHaveAllItem ()
    {
        RefreshList();
        // 20 is also the size of the draw range in SetDataStart.
        int maxItemListCount = 20;
		// Counts stored items plus this round's draws, so a round that has already taken the last
		// free items reports everything owned.
		if ((m_HaveItemList.Count + m_CompHaveItemList.Count) >= maxItemListCount)
        {
			return true;
        }
        return false;
	}
	private List<string> GetHaveDecoList(string _key)
    {
        string haveString = Singleton<GameBase>.Instance.dataManager.GetData(_key, string.Empty);
        List<string> returnList = new List<string>();
        if(!string.IsNullOrEmpty(haveString))
        {
            string[] splitArr = haveString.Split(',');              
            for(int i = 0; i < splitArr.Length; i++)
            {
            	// Empty pieces are skipped, so stray or trailing commas never produce blank
            	// entries.
            	if (string.IsNullOrEmpty(splitArr[i]) )continue;
            	returnList.Add(splitArr[i]);
            }
        }

        return returnList;
    }
    private void SaveDecoList(string _key, string _decoList)
    {
        Singleton<GameBase>.Instance.dataManager.SaveCurData(_key, _decoList);
    }
    public GotyaItemInfo DoDeocoItemGotya()
    {
		bool isHaveResult = false;

        isHaveResult = SaveAndSetDecoItemGotya();

		if (!isHaveResult) return null;

        return m_GotyaItemInfo;
    }
    
    private bool SaveAndSetDecoItemGotya()
    {
        int maxItemListCount = 20;
        // Same full check as CheckHaveAllItem but on the cached list; returning false makes
        // DoDeocoItemGotya return null.
        if ((m_HaveItemList.Count + m_CompHaveItemList.Count) >= maxItemListCount) return false;

        randItemValue = 0;
        // StartCoroutine runs SetData, and the nested SetDataStart, at once up to their first
        // yield. The search loop has therefore already set randItemValue before the lines below
        // read it; only the WaitForEndOfFrame is deferred.
        StartCoroutine(SetData());



        // The number is cast to MyRoomDecoManager.eItemType, so its enum name builds both the icon
        // sprite name and the localization key.
        m_GotyaItemInfo.iconSpriteName = string.Format( "Icon_Item_{0}", ((MyRoomDecoManager.eItemType)randItemValue).ToString() );
        m_GotyaItemInfo.itemName = Localization.Get(string.Format("ITEM_{0}", (MyRoomDecoManager.eItemType)randItemValue), true);
        m_GotyaItemInfo.typeName = Localization.Get("MYROOM_ITEM_TITLE", true);
        m_CompHaveItemList.Add(randItemValue.ToString());

        return true;
    }
	private IEnumerator SetData()
    {
        yield return StartCoroutine(SetDataStart());
    }
    private IEnumerator SetDataStart ()
    {
        while (true)
        {
            // Random.Range with int arguments excludes the upper bound, so values run from 0 to
            // 19, and the loop retries until one is in neither list.
            randItemValue = UnityEngine.Random.Range(0, 20);
            if (!m_HaveItemList.Contains(randItemValue.ToString()) && !m_CompHaveItemList.Contains(randItemValue.ToString()))
                break;
        }
        yield return new WaitForEndOfFrame();
    }
    private void SaveItemDecoData()
    {
        if (m_CompHaveItemList.Count <= 0) return;
        StringBuilder decoItemList = new StringBuilder();
        string curDecoList = Singleton<GameBase>.Instance.dataManager.GetData("DecoItemHaveList", string.Empty);
        decoItemList.Append(curDecoList);

        bool endsWithChar = decoItemList.ToString().EndsWith(",");

        // A comma is added only between existing content and new entries, e.g. stored "3,7" plus
        // draws 5 and 9 saves "3,7,5,9".
        if (!string.IsNullOrEmpty(curDecoList) && !endsWithChar)
            decoItemList.Append(',');

        for(int i = 0; i < m_CompHaveItemList.Count; i++)
        {
            // Numbers already in the cached owned list are not written a second time.
            if (m_HaveItemList.Contains(m_CompHaveItemList[i])) continue;
            decoItemList.Append(m_CompHaveItemList[i]);
            endsWithChar = decoItemList.ToString().EndsWith(",");
            if (i != m_CompHaveItemList.Count - 1 && !endsWithChar)
                decoItemList.Append(",");
        }
        Singleton<GameBase>.Instance.dataManager.SaveCurData("DecoItemHaveList", decoItemList.ToString());
    }
}
