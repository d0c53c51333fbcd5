/*
 * Debug screen for picking a fake current date. Buttons shift a day offset from the server time,
 * and OnNextScene hands the result to TimeCheckManager.testDateTime, which GetCurDate returns in
 * test mode, then loads the intro scene.
 */
using UnityEngine;

public class TestScene : MonoBehaviour 
{
    public UILabel curDateLabel;
    public UILabel settingLabel;
    
    private System.DateTime m_SaveDate;
    private int day = 0;

    void OnEnable()
    {
    }

    private void SetCurDate()
    {
        curDateLabel.text = GetDateTime().ToString();
    }

	private System.DateTime GetDateTime()
	{
		string localCurTime = GameBase.Instance.conditionManager.curServerTime;
		
		// With no server time, DateTime.MinValue is formatted and then parsed back.
		if (string.IsNullOrEmpty(localCurTime))
		{
			System.DateTime logoutTime = System.DateTime.MinValue;
			localCurTime = logoutTime.ToString();
		}
		
		return System.Convert.ToDateTime(localCurTime);
	}

    public void OnPlusDay()
    {
        day++;
        m_SaveDate = GetDateTime().AddDays(day);
        SetCurDate();
        settingLabel.text = m_SaveDate.ToString();
    }

    public void OnMinusDay()
    {
        // AddDays throws below DateTime.MinValue, so the date can reach MinValue but go no lower;
        // with no server time the offset stays at 0 or above.
        if (GetDateTime().AddDays(day) < System.DateTime.MinValue.AddDays(1)) return;
        day--;
        m_SaveDate = GetDateTime().AddDays(day);
        SetCurDate();
        settingLabel.text = m_SaveDate.ToString();
    }

    public void OnResetDay()
    {
        m_SaveDate = GetDateTime();
        settingLabel.text = m_SaveDate.ToString();
        SetCurDate();
        day = 0;
    }

    /// <summary>
    /// m_SaveDate is MinValue, DateTime's default, until a day button is pressed.
    /// </summary>
    public void OnNextScene()
    {
        GameBase.Instance.timeCheckManager.testDateTime = m_SaveDate;
        GameBase.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Intro, false);
    }
}
