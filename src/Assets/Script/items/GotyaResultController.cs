/*
 * Chooses each draw's reward type by weighted random over the enabled reward managers, and builds
 * the result screen. GetEnableGotya gathers the enabled rate entries, and GetGotyaItemTypeByRate
 * maps a random value onto their summed weights. SetResultObj adds one result item per draw while
 * drawing goes on, and ShowResultEffect later spawns one egg animation per drawn type; OnNextAni
 * reveals the item grid. The OK button ends the round and raises EVENT_GOTYA_RESULT_END, while the
 * ad button clears the screen and asks the scene manager for a redraw paid for by a video.
 */
using UnityEngine;
using System.Collections.Generic;

public class GotyaResultController : MonoBehaviour {

    public EggResultAniController m_EggResultObj;
    public GameObject eggRoot;
    public GameObject resultRoot;
    public GameObject resultItemRoot;
    
    public GotyaResultItem resultItemObj;
    public GameObject resultUnitRoot;
    public UIGrid eggGrid;
    public UIGrid itemGrid;

    public Animator ani_gotyaEffect;

    public GotyaItemController[] gotyaItemArr;

    public GameObject showMovADBtn;

    public TurtlActionController turtleActionCtrl;

    public UIGrid btnGrid;

    /// <summary>
    /// Rate entries enabled in the last GetEnableGotya call, in manager order;
    /// GetGotyaItemTypeByRate walks them in that same order.
    /// </summary>
    private List<GotyaRateInfo> GotyaEnableItemList = new List<GotyaRateInfo>();

    private void OnEnable()
    {
        // Every time the object is enabled, it starts from an empty result screen.
        ResetResult();
    }

    private void SetBtns(bool _isShowBtn)
    {
        showMovADBtn.SetActive( _isShowBtn);
        btnGrid.repositionNow = true;
    }

    public CommonDefine.eGotyaItemType GetEnableGotya()
    {
        GotyaEnableItemList.Clear();
        int rateTotal = 0;

        for (int i = 0; i < gotyaItemArr.Length; i++)
        {
            // GetGotyaRateInfo is called again for each field read, and each call reruns the
            // manager's ownership check.
            if (gotyaItemArr[i].GetGotyaRateInfo().isEnableGotya)
            {
                rateTotal += System.Convert.ToInt32(gotyaItemArr[i].GetGotyaRateInfo().gotyaRate);
                GotyaEnableItemList.Add(gotyaItemArr[i].GetGotyaRateInfo());
            }
        }

        // A zero total means every reward is owned out or weighted zero; Undefine tells GotyaStart
        // to skip this draw.
        if (rateTotal.Equals(0))
            return CommonDefine.eGotyaItemType.Undefine;

        // randValue falls between 0 and rateTotal - 1.
        int randValue = UnityEngine.Random.Range(0, rateTotal);

        return GetGotyaItemTypeByRate(randValue);
    }
    // _randValue를 기준으로 GotyaRateInfo를 파악하고 해당 타입을 return.
    private CommonDefine.eGotyaItemType GetGotyaItemTypeByRate(int _randValue)
    {
        // Returned only if no range matches.
        CommonDefine.eGotyaItemType randItemType = CommonDefine.eGotyaItemType.AlbumKey;
        int curValue = 0;
        int prevValue = 0;
        for(int i  = 0 ; i < GotyaEnableItemList.Count; i++)
        {
            curValue += System.Convert.ToInt32(GotyaEnableItemList[i].gotyaRate);
            // Each entry covers the range from the previous running sum up to its own sum,
            // excluding the end. E.g. with rates 50, 30, 20 and randValue 65: 65 is not below 50,
            // but it is at least 50 and below 80, so the second entry wins.
            if (prevValue <= _randValue && curValue > _randValue)
            {
                randItemType = GotyaEnableItemList[i].gotyaItemType;
                break;
            }
            prevValue = curValue;
        }

        return randItemType;
    }

    public void ShowResultEffect(List<CommonDefine.eGotyaItemType> _typeList, bool _showAdBtn)
    {
        SetBtns(_showAdBtn);
        resultRoot.SetActive(true);

        MakeResultAni(_typeList);
    }
    public bool IsContainRandValue(string _min, string _max, int _randValue)
    {
        // Both bounds are inclusive, e.g. min "1" and max "10" match both 1 and 10.
        if (_randValue >= StringToInt(_min) && _randValue <= StringToInt(_max))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public int StringToInt(string _value)
    {
        return System.Convert.ToInt32(_value);
    }
    private void MakeResultAni(List<CommonDefine.eGotyaItemType> _typeList)
    {
        for (int i = 0; i < _typeList.Count; i++)
        {
            EggResultAniController eggResultObj = Instantiate(this.m_EggResultObj);
            eggResultObj.transform.parent = this.eggRoot.transform;
            eggResultObj.transform.localPosition = Vector3.zero;
            eggResultObj.transform.localScale = Vector3.one;

			// A single draw uses the single-egg animation; with several draws, each egg gets its
			// index and a flag marking the last one.
			if (_typeList.Count <= 1)
			{
                eggResultObj.SetEggResult(this, (int)_typeList[i]);
			}
			else
			{
                StartCoroutine(eggResultObj.SetMultiResult(this, (int)_typeList[i], i, i == _typeList.Count - 1));
			}
        }

        eggGrid.repositionNow = true;
    }


    public void SetResultObj(CommonDefine.eGotyaItemType _type, GotyaItemInfo _info = null)
    {
        GotyaResultItem resultObj = Instantiate(this.resultItemObj);
        resultObj.transform.parent = resultUnitRoot.transform;
        resultObj.transform.localScale = Vector3.one;
        resultObj.transform.localPosition = Vector3.zero;
        resultObj.SetItemInfoUI(_type, _info);
    }
    public void OnNextAni()
    {
        // Only the first call re-lays out and shows the grid; later calls leave it as it is.
        if (!resultItemRoot.activeSelf)
        {
            itemGrid.repositionNow = true;
            resultItemRoot.SetActive(true);
        }
    }
    public void OnMultipleNextAni()
    {
        ani_gotyaEffect.PlayInFixedTime(@"GotyaEffect");
    }
    public void OnOkBtn()
    {
        GotyaSceneManager.Instance.GotyaEnd();
        turtleActionCtrl.EndAction();
        // The end event clears each manager's round list, so a later undo event no longer removes
        // items that are now kept.
        EventManager.EVENT_GOTYA_RESULT_END();
        ResetResult();
    }

    public void OnShowADBtn()
    {
        GotyaSceneManager.Instance.UseBtnEnable(false);
        // Old result objects are cleared before the video, since the reward redraw creates new
        // ones.
        ResetResult();
        GotyaSceneManager.Instance.OnGotyaByMov();
    }

    public void ResetResult()
    {
        // Destroy takes effect at the end of the frame, so the children still exist during the
        // rest of this call.
        foreach(Transform child in resultUnitRoot.transform)
        {
            Destroy(child.gameObject);
        }
        foreach(Transform child in eggRoot.transform)
        {
            Destroy(child.gameObject);
        }
        resultRoot.SetActive(false);
        resultItemRoot.SetActive(false);
    }
}
