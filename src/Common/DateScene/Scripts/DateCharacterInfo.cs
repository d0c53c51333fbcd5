/*
 * Shows one date boy's name on every label in nameLabelArr and switches an on/off button pair when
 * the select-date-boy event fires. SetBoyInfo must run first to set boyType. While the object is
 * enabled, each event hides all buttons and then shows the On button if the event's boy is this
 * one, or the Off button otherwise.
 */
using UnityEngine;

public class DateCharacterInfo : MonoBehaviour
{
	private enum eBtnType
	{
		On,
		Off,
		
		Undefine,
	};
	
	public GameObject[] btnArr;
	public UILabel[] nameLabelArr;
	
	[HideInInspector]
	public CommonDefine.eCharacterType boyType = CommonDefine.eCharacterType.Undefine;

	void OnEnable()
	{
		EventManager.EVENT_SELECT_DATE_BOY += EventSelectDateBoy;
	}
	void OnDisable()
	{
		EventManager.EVENT_SELECT_DATE_BOY -= EventSelectDateBoy;
	}
	
	public void SetBoyInfo(CommonDefine.eCharacterType _boyType)
	{
		boyType = _boyType;
		Debug.Log("DateBoyType : " + _boyType);
		for(int i = 0; i < nameLabelArr.Length; i++)
		{
			nameLabelArr[i].text = Singleton<GameBase>.Instance.dataManager.characterData.GetBoyName(_boyType);
		}
	}
	
	public void EventSelectDateBoy(CommonDefine.eCharacterType _boyType)
	{
		ResetBtn();
		eBtnType btnType = _boyType.Equals(boyType) ? eBtnType.On : eBtnType.Off;
		// The enum value is used as the array index, so btnArr[0] is the On button and btnArr[1]
		// is the Off button; the array needs at least two entries.
		btnArr[(int)btnType].SetActive(true);
	}
	
	private void ResetBtn()
	{
		for(int i = 0; i < btnArr.Length; i++)
		{
			btnArr[i].SetActive(false);
		}
	}
}
