/*
 * Shows the girl's attraction as a progress bar and a percentage, refreshed on enable and on every
 * EVENT_CHANGE_ATTRACTION_VALUE, which also opens an alert with the change. The ratio is current
 * attraction divided by GirlMaxAttractiveValue from JsonDatas/CharacterInfoData, reloaded before
 * each refresh.
 */
using UnityEngine;
using BecomeSDK;
using System;

public class AttractionObjectController : MonoBehaviour
{
	public UISlider progressBar;
	public UILabel attractionPercent;

	public WaitRoomAttractiveAlertPop changeAttractionValueAlert;

	public float m_MaxAttractionValue;

	void OnEnable ()
	{
		EventManager.EVENT_CHANGE_ATTRACTION_VALUE += EventChangeAttractionValue;
		InitAttractionObj ();
	}
	
	private void OnDisable ()
	{
		EventManager.EVENT_CHANGE_ATTRACTION_VALUE -= EventChangeAttractionValue;
	}

	private void EventChangeAttractionValue (string _changeValue, string _totalValue)
	{
		SetAttractionObj ();
		OpenAttractionAlertPop (_changeValue);
	}

	/// <summary>
	/// Relies on m_MaxAttractionValue having just been reloaded by SetAttractionObj in the event
	/// handler.
	/// </summary>
	private void OpenAttractionAlertPop (string _changeValue)
	{
		changeAttractionValueAlert.InitObj (_changeValue, CurRate (), CurPercentText ());
	}

	private void InitAttractionObj ()
	{
		SetAttractionObj ();
	}

	private void SetAttractionObj ()
	{
		JSONObject _characterInfoObjectData = Singleton<GameBase>.Instance.dataManager.GetJsonData ("JsonDatas/CharacterInfoData");
		string maxValue = _characterInfoObjectData ["GirlMaxAttractiveValue"].ToString ();
		m_MaxAttractionValue = System.Convert.ToSingle (maxValue);

		progressBar.value = CurRate ();

		attractionPercent.text = CurPercentText ();
	}

	private float CurRate ()
	{
		return Singleton<GameBase>.Instance.dataManager.characterData.GetGirlAttractionValue () / m_MaxAttractionValue;
	}

	/// <summary>
	/// Example: attraction 45 of a maximum 60 gives 0.75 and "75 %". Math.Round rounds halves to
	/// even, so 62.5 shows as 62, and the text is capped at 100 although the slider rate is not
	/// capped here.
	/// </summary>
	private string CurPercentText ()
	{
		string _percentString = "{0} %";
		double _percentValue = Math.Round (CurRate () * 100);
		_percentValue = Math.Min (_percentValue, 100);

		return string.Format (_percentString, _percentValue);
	}
}
