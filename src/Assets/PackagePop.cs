/*
 * Package shop popup with tabs and a "don't show today" checkbox. When the popup opens by itself,
 * CheckMenuallyConditionCheck suppresses it while the saved isShowPK flag is true and the one-day
 * window saved with it has not passed. Once that window passes, the flag is cleared. The tab
 * buttons and tab pages are parallel arrays indexed by eTapGroup.
 */
using UnityEngine;
using BecomeSDK;
using CommonDefine;

public class PackagePop : RPopupController 
{
	public GameObject[] tapGroup;
	public PKSelectTapUnit[] selectTapGroup;
	public UIToggle checkBox;
	public UIGrid taPGrid;

	/// <summary>
	/// Saved-data keys for the day-limit record and for the hide flag, which is true when the
	/// player chose to hide the popup.
	/// </summary>
	private string PACK_SHOW_DAY = "pkHideDay";
	private string IS_SHOW_PK = "isShowPK";

	public enum eTapGroup
	{
		LimitedTap,
		StoryTap,
		GotyaTap,
		MAXCOUNT,
		Undefine,
	}

	public override void OnOpenPopup()
	{
		base.OnOpenPopup();

		SetCheckBox();

		for (int i = 0; i < selectTapGroup.Length; i++)
		{
			selectTapGroup[i].SetActiveState(selectTapGroup[i].isStartPop);			
			// Only tabs whose isStartPop is set start visible.
			tapGroup[i].gameObject.SetActive(selectTapGroup[i].isStartPop);			
		}
	}

	public override bool CheckMenuallyConditionCheck()
	{
		base.CheckMenuallyConditionCheck();

		if(isAutoOpen)
		{
			if(IsDontShowPop())
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		return true;
	}

	void SetCheckBox()
	{
		checkBox.value = bool.Parse(Singleton<GameBase>.Instance.dataManager.GetData(IS_SHOW_PK, "false"));
	}

	public void OnEndLimitedEvent()
	{
		// Once the limited event ends, the story tab becomes the starting tab and the limited tab
		// button is hidden.
		selectTapGroup[(int)eTapGroup.StoryTap].isStartPop = true;
		selectTapGroup[(int)eTapGroup.LimitedTap].gameObject.SetActive(false);
		OnSelectTapBtn(eTapGroup.StoryTap);
		taPGrid.repositionNow = true;
	}

	public void OnSelectTapBtn(eTapGroup _tapType)
	{
		for (int i = 0; i < tapGroup.Length; i++)
		{
			tapGroup[i].SetActive(i.Equals((int)_tapType));	
            selectTapGroup[i].SetActiveState(i.Equals((int)_tapType));	
		}
	}

	bool IsDontShowPop()
	{
		string isPackagePopClose = Singleton<GameBase>.Instance.dataManager.GetData(IS_SHOW_PK, "false");

		bool isClose = bool.Parse(isPackagePopClose);
		if(isClose)
		{
			Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~isDontShowPackPop");

			if(Singleton<GameBase>.Instance.timeCheckManager.IsPastLimitedDay(PACK_SHOW_DAY, true))
			{
				OnDontShowTodayCheck(false);

				return false;
			}
			else
			{
				return true;
			}
		}
		return false;
	}

	public void OnDontShowTodayCheck(bool _isCheck)
	{
		Singleton<GameBase>.Instance.dataManager.SaveCurData(IS_SHOW_PK, _isCheck.ToString());

		if(_isCheck)
		{
			Singleton<GameBase>.Instance.timeCheckManager.SaveLimitedDay(PACK_SHOW_DAY, TimeCheckManager.eTimerType.Day, 1, true);
		}
	}
}
