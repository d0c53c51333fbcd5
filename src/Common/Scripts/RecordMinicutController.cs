/*
 * On Start, builds one minicut unit for each record in the minicut XML and marks it open when its
 * MiniCutNum text appears in the story data's opened list. It then flags the grid to reposition.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Both fields stay as text until use: BoyType is parsed as an eCharacterType name and MiniCutNum
/// as an int.
/// </summary>
public class MiniCutRecordInfo
{
	public string BoyType = string.Empty;
	public string MiniCutNum = string.Empty;
}
public class RecordMinicutController : MonoBehaviour
{
	public RecordEpiMinicutUnit minicutUnit;
	
	public GameObject minicutRoot;
	public UIGrid unitGrid;
	
	void Start()
	{
		SetMinicutUnit();
	}
	
	public void SetMinicutUnit()
	{
		List<MiniCutRecordInfo> minicutInfoList = XmlParser.Read<MiniCutRecordInfo>("Datas/RecordData/MiniCutRecordData");
		List<string> openedList = Singleton<GameBase>.Instance.dataManager.storyData.GetRecordMinicutIndexList();
		for(int i = 0; i < minicutInfoList.Count; i++)
		{
			// Enum.Parse and Convert.ToInt32 throw on text that is not a valid name or integer.
			CommonDefine.eCharacterType boyType = (CommonDefine.eCharacterType)System.Enum.Parse(typeof(CommonDefine.eCharacterType), minicutInfoList[i].BoyType);
			int minicutNum = System.Convert.ToInt32(minicutInfoList[i].MiniCutNum);
			
			RecordEpiMinicutUnit epiMinicutUnit = Object.Instantiate(minicutUnit);
			epiMinicutUnit.gameObject.SetActive(true);
			epiMinicutUnit.transform.parent = minicutRoot.transform;
			epiMinicutUnit.transform.localPosition = Vector3.zero;
			epiMinicutUnit.transform.localScale = Vector3.one;
			// Matching compares raw strings, so "3" and "03" differ. A null opened list leaves
			// every unit locked.
			bool isOpened = (openedList != null && openedList.Contains(minicutInfoList[i].MiniCutNum))? true : false;
			epiMinicutUnit.SetMiniCutObj(boyType, minicutNum, isOpened);
		}
		unitGrid.repositionNow = true;
	}
}
