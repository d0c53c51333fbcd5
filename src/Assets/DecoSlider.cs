/*
 * Computes the player's room-decoration score as a share of the maximum possible score, drives two
 * sliders from it, and unlocks album chapters whose decoration requirement that share has reached.
 * OnEnable totals the maximum from the interior and item value JSON files and totals the current
 * score from the owned-item and installed-interior lists in saved data. RefreshValue then compares
 * the percentage with each chapter's DecoRequire. The saved NextAlbumOpenIndex records the first
 * chapter not yet announced, or -1 once every chapter is open, and OpenNextAlbumAlertPop shows one
 * popup per newly opened chapter in sequence.
 */
using UnityEngine;
using System.Collections;
using BecomeSDK;
using System.Collections.Generic;

public class DecoSlider : MonoBehaviour
{
	const int MAX_RATE = 100;

	private enum eSliderType
	{
		CurScore = 0,
		NextScore,
	}

	public UISlider[] decoSlider;
	public UILabel percentLabel;
	public float maxDecoScore;
	public float curDecoScore;

	[HideInInspector]
	public int nextOpenChapterNum = 0;

	public DecoInfoPop decoInfoPop;

	public GameObject alertRoot;
	public NextAlbumOpenAlertPop nextAlbumOpenAlertPop;

	bool isAlertPopOk = false;

	List<AlbumChapterInfo> albumChapterInfoList = new List<AlbumChapterInfo>();

	void OnEnable()
	{
		InitStaticValue();
		RefreshValue();
	}

	void InitStaticValue()
	{
		albumChapterInfoList = XmlParser.Read<AlbumChapterInfo>("Datas/AlbumChapterInfoData", false, false, false);
		maxDecoScore = curDecoScore = 0;
		SetMaxValue();
		SetCurDecoValue();
	}

	void SetMaxValue()
	{
		//설치 가구의 최대치
		for (int i = 0; i < (int)MyRoomDecoManager.eDesignType.MAXCOUNT; i++)
		{
			for (int j = 0; j < (int)MyRoomDecoManager.eInteriorType.MAXCOUNT; j++)
			{
				// Every design and interior pairing counts toward the maximum, e.g. 3 designs and
				// 4 interior slots add 12 values.
				maxDecoScore += GetCurInteriorDecoValue((MyRoomDecoManager.eDesignType)i, (MyRoomDecoManager.eInteriorType)j);
			}
		}

		//가구 최대치
		for (int i = 0; i < (int)MyRoomDecoManager.eItemType.MAXCOUNT; i++)
		{
			JSONObject jsonData =  Singleton<GameBase>.Instance.dataManager.GetJsonData("JsonDatas/MyRoomItemDecoValueData");
			// Only the first eItemType.MAXCOUNT entries of the item value array count toward the
			// maximum.
			int value = System.Convert.ToInt32(jsonData[i].ToString());
			maxDecoScore += value;
		}
	}

	void SetCurDecoValue()
	{
		//가구상세가구값
		List<string> decoList = GetHaveItemDecoList("DecoItemHaveList");
		{
			JSONObject jsonData =  Singleton<GameBase>.Instance.dataManager.GetJsonData("JsonDatas/MyRoomItemDecoValueData");
			int decoValue = 0;
			int itemIndex = 0;
			int i = 0;

			for (i = 0; i < decoList.Count; i++)
			{
				if(string.IsNullOrEmpty(decoList[i]))
				{
					continue;
				}
	
				// Saved entries are item indices into the same array whose values are summed.
				itemIndex = System.Convert.ToInt32(decoList[i]);
				
				decoValue = System.Convert.ToInt32(jsonData[itemIndex].ToString());
				
				curDecoScore += decoValue;
			}
		}

		//설치된 가구
		List<string> interiorHaveItemList = GetHaveItemDecoList("InteriorHaveItemList");
		for (int i = 0; i < interiorHaveItemList.Count; i++)
		{
			if(string.IsNullOrEmpty(interiorHaveItemList[i]))
			{
				continue;
			}
			curDecoScore += GetInteriorItemDecoValue(interiorHaveItemList[i]);
		}
	}

	private int GetInteriorItemDecoValue(string _deco)
	{
		// Entries are "<eDesignType>_<eInteriorType>" member names; Enum.Parse throws on any other
		// text.
		string[] parts = _deco.Split('_');

		MyRoomDecoManager.eDesignType design = (MyRoomDecoManager.eDesignType)System.Enum.Parse(typeof(MyRoomDecoManager.eDesignType), parts[0]);
		MyRoomDecoManager.eInteriorType interior = (MyRoomDecoManager.eInteriorType)System.Enum.Parse(typeof(MyRoomDecoManager.eInteriorType), parts[1]);

		return GetCurInteriorDecoValue(design, interior);
	}

	List<string> GetHaveItemDecoList(string _key)
	{
		string decoHaveData = Singleton<GameBase>.Instance.dataManager.GetData(_key, string.Empty);
		List<string> decoHaveList = new List<string>();

		if (!string.IsNullOrEmpty(decoHaveData))
		{
			// Comma-separated list; empty pieces are kept here and skipped by the callers.
			string[] indexList = decoHaveData.Split(',');
			
			for (int i = 0; i < indexList.Length; i++)
			{
				decoHaveList.Add(indexList[i]);
			}
		}

		return decoHaveList;
	}

	private int GetCurInteriorDecoValue(MyRoomDecoManager.eDesignType _designType, MyRoomDecoManager.eInteriorType _interiorType)
	{
		// Reloads and parses the JSON file on each call.
		JSONObject jsonData = Singleton<GameBase>.Instance.dataManager.GetJsonData("JsonDatas/MyRoomInteriorDecoValueData");
		JSONObject designTypeData = jsonData[_designType.ToString()];
		string designTypeDecoValue = designTypeData[_interiorType.ToString()].ToString();
		return System.Convert.ToInt32(designTypeDecoValue);
	}

	public void RefreshValue()
	{
		float newPercent = 0;
		float percent = 0;

		for (int listIndex = 0; listIndex < albumChapterInfoList.Count; listIndex++)
		{
			Debug.Log("==========!@?!@?! linstIndex  : " + listIndex);

			float reqDecoPercent = System.Convert.ToInt64(albumChapterInfoList[listIndex].DecoRequire);
			///////해금
			string nextDecoSaveData = Singleton<GameBase>.Instance.dataManager.GetData("NextAlbumOpenIndex", "0");
			
			percent = (curDecoScore / maxDecoScore) * 100;

			// "-1" means every chapter is already open, so no chapter is checked and newPercent
			// stays 0.
			if(!nextDecoSaveData.Equals("-1"))
			{
				// Chapters are checked in list order, and the first whose requirement is not below
				// the current percentage is the next target. Example: with saved index 1, percent
				// 35 and requirements 10, 30 and 50, index 2 matches, newPercent becomes 50, index
				// 2 is saved and a popup is shown for index 1 only.
				if(percent <= reqDecoPercent)
				{
					newPercent = reqDecoPercent;

					if(listIndex >= System.Convert.ToInt32(nextDecoSaveData))
					{
						// Reaching 100% marks every chapter open and includes the matched chapter
						// itself in the popup range.
						if(percent >= MAX_RATE)
						{
							Singleton<GameBase>.Instance.dataManager.SaveCurData("NextAlbumOpenIndex", "-1");
							StartCoroutine(OpenNextAlbumAlertPop(System.Convert.ToInt32(nextDecoSaveData), listIndex));
						}
						else
						{
							Singleton<GameBase>.Instance.dataManager.SaveCurData("NextAlbumOpenIndex", listIndex.ToString());
							StartCoroutine(OpenNextAlbumAlertPop(System.Convert.ToInt32(nextDecoSaveData), listIndex - 1));
						}
					}
					break;
				}
			}
		}

		// An empty chapter list leaves percent at 0.
		double roundedPercent = System.Math.Round(percent);

		decoSlider[(int)eSliderType.CurScore].value = curDecoScore / maxDecoScore;

		// At a rounded 100% there is no next target, so the second slider is hidden.
		if(roundedPercent < 100)
		{
			decoSlider[(int)eSliderType.NextScore].value = newPercent * 0.01f;
		}
		else
		{
			decoSlider[(int)eSliderType.NextScore].gameObject.SetActive(false);
		}
	}

	IEnumerator OpenNextAlbumAlertPop(int _startAlbumIndex, int _lastAlbumIndex)
	{
		// The event and the new-album flag fire only when at least one chapter is in range.
		if(_lastAlbumIndex - _startAlbumIndex >= 0)
		{
			if (EventManager.EVENT_OPEN_ALBUM_STORY != null)
				EventManager.EVENT_OPEN_ALBUM_STORY();

			Singleton<GameBase>.Instance.dataManager.UIdata.SaveNewAlbumStory(true);
		}

		string nextDecoSaveData = Singleton<GameBase>.Instance.dataManager.GetData("NextAlbumOpenIndex", "0");
		bool isLastOpen = nextDecoSaveData.Equals("-1");
		
		for (int i = _startAlbumIndex; i <= _lastAlbumIndex; i++)
		{
			isAlertPopOk = false;

			NextAlbumOpenAlertPop popup = Instantiate(nextAlbumOpenAlertPop);
			popup.transform.parent = Singleton<GameBase>.Instance.popupRoot.transform;
			popup.transform.localPosition = Vector3.zero;
			popup.transform.localScale = Vector3.one;

			// Waiting on each popup's InitObj shows the popups one after another; the flag marks
			// the last one, and the chapter number is the index plus one.
			yield return StartCoroutine (popup.InitObj(i == _lastAlbumIndex, albumChapterInfoList[i], i + 1));
		}
	}

	public void OnOk()
	{
		isAlertPopOk = true;
	}

	private double GetPercentByDecoScore(float _value)
	{
		// Math.Round rounds halves to even, e.g. 12.5 becomes 12.
		return System.Math.Round(_value / maxDecoScore * 100);
	}

	private int GetScoreValueByPercent(double _percent)
	{
		// Example: a maximum of 200 and 25% give 50.
		float returnValue = ((float)_percent / 100f) * maxDecoScore;

		return System.Convert.ToInt32(returnValue);
	}

	void SetSlider(float _curValue, float _nextPercent, double _curPercent)
	{
		decoSlider[(int)eSliderType.CurScore].value = _curValue / maxDecoScore;

		percentLabel.text = string.Format("{0}%",_curPercent.ToString());
	}

	public double GetCurDecoPoint()
	{
		return curDecoScore;
	}

	public double GetCurDecoPercent()
	{
		double percent = (curDecoScore / maxDecoScore) * 100;

		// Both scores at zero give 0/0, which is NaN; the totals are then rebuilt from data and
		// the share is recomputed.
		if(double.IsNaN(percent))
		{
			InitStaticValue();
			percent = (curDecoScore / maxDecoScore) * 100;
		}
		
		return percent; 
	}

	public void OnDecoInfoBtn()
	{	
		Singleton<GameBase>.Instance.popupManager.OpenPopupForce (decoInfoPop, false);
	}
}
