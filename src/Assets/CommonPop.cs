/*
 * Generic alert or confirm popup that reports button presses back by name through Unity's
 * SendMessage. Create stores the target object and method names and fills the title, message and
 * button labels, treating the title and button texts as localization keys. Each button is shown
 * only when its key is non-empty. OK and Cancel send their message before closing, while a forced
 * close sends the cancel message after the base close.
 */
using UnityEngine;
using System.Text;
using BecomeSDK;

public class CommonPop : RPopupController
{
    public enum eBtnType
    {
        YES,
        NO,
        NONE,
    }

	/// <summary>
	/// NGUI color tag; Create wraps the message as [3e3e3e]text[-] unless the caller supplies its
	/// own colors.
	/// </summary>
	const string Default_LABEL_COLOR = "[3e3e3e]";

    [HideInInspector]
    public string m_OkMethod;
    [HideInInspector]
    public string m_CancelMethod;
    [HideInInspector]
    public GameObject m_targetObj;

    public UILabel titleLabel;
    public UILabel mentLabel;
	public UILabel okLabel;
	public UILabel cancelLabel;
	public GameObject[] btns;
    public GameObject closeBtn;

    public UIGrid btnGrid;

    public void Create(GameObject _targetObj, string _okMethod, string _cancelMethod,
                       string _title, string _ment, string _okBtnKey, string _cancelBtnKey, bool _isUseCloseBtn, bool _isCustomStringColor)
    {
        m_OkMethod = _okMethod;
        m_CancelMethod = _cancelMethod;
        m_targetObj = _targetObj;

		// StringBuilder.Append(null) adds nothing, so a null message becomes just the two tags and
		// the label below stays visible.
		if(!_isCustomStringColor)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(Default_LABEL_COLOR);
			sb.Append(_ment);
			sb.Append("[-]");
			_ment = sb.ToString();
		}

        titleLabel.gameObject.SetActive(_title != null);
        titleLabel.text = Localization.Get(_title);

        mentLabel.gameObject.SetActive(_ment != null);
        mentLabel.text = _ment;

        // btns is indexed by eBtnType: element 0 is the OK button and element 1 the cancel button.
        btns[(int)eBtnType.YES].SetActive(!string.IsNullOrEmpty(_okBtnKey));
        okLabel.text = Localization.Get(_okBtnKey);

		btns[(int)eBtnType.NO].SetActive(!string.IsNullOrEmpty(_cancelBtnKey));
		cancelLabel.text = Localization.Get(_cancelBtnKey);

        closeBtn.SetActive(_isUseCloseBtn);

        btnGrid.repositionNow = true;
    }

    public override void OnOpenPopup()
    {
        base.OnOpenPopup();
    }

    public void OnOK()
    {
        if (!string.IsNullOrEmpty(m_OkMethod) && m_targetObj != null)
        {
			m_targetObj.SendMessage (m_OkMethod, SendMessageOptions.RequireReceiver);
        }
        OnClosePopup();
    }

    public void OnCancel()
    {
        if(!string.IsNullOrEmpty(m_CancelMethod))
        {
            m_targetObj.SendMessage(m_CancelMethod);
        }
        OnClosePopup();
    }

    public void OnClose()
    {
        OnClosePopup();
    }

    public override void OnClosePopupForce()
    {
        base.OnClosePopupForce();
        if (!string.IsNullOrEmpty(m_CancelMethod))
        {
            m_targetObj.SendMessage(m_CancelMethod);
        }
    }
}
