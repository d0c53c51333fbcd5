using UnityEngine;

public class StoryPhoneUIController : ObjectManager 
{
	public enum ePhoneStateType
	{
		Message,
		Calling,
		Undefine
	}

	public GameObject[]	phoneObjs		= null;
	
	// Label
	public UILabel[]	alertLabel		= null;

	public override void InitObj()
	{
		base.InitObj();
	}

	/// <summary>
	/// phoneObjs and alertLabel are indexed by ePhoneStateType, so both arrays need the Message UI
	/// at 0 and the Calling UI at 1.
	/// </summary>
	public void SetPhoneState(ePhoneStateType _phoneStateType, string _alertText, bool _isVibration)
	{
		m_ObjRoot.SetActive(true);
		// Hides every phone UI first so only the requested one stays visible.
		SetPhoneStateActive(false);

		// 1. 메시지 알림인지 콜링 랭알림인지...
		// 지정된 핸드폰 UI 를 켜준다. (캔버스를 껐다켜진거랑은 조금 다른상황임...)
		phoneObjs[(int)_phoneStateType].SetActive(true);

		// 2. 지정된 텍스트를 알림 메시지 텍스트에 넣어준다.
		alertLabel[(int)_phoneStateType].text = _alertText;

		// 3. 진동을 요청받았다면 Vibrate.
		if(_isVibration)
		{
			Singleton<GameBase>.Instance.soundManager.DoVibrate();
		}

		// Page advancing stays off until OnNextPage turns it back on.
		StorySceneManager.Instance.SetNextPageColliderEnable(false);
	}

	public void OnNextPage()
	{
		StorySceneManager.Instance.SetNextPageColliderEnable(true);
		StorySceneManager.Instance.OnNextEpisodePageBtn(false, -1);
	}

	private void SetPhoneStateActive(bool _isVisible)
	{
		for(int i = 0; i < phoneObjs.Length; ++i)
		{
			phoneObjs[i].SetActive(_isVisible);
		}
	}
}
