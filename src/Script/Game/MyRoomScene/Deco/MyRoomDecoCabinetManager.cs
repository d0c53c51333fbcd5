using UnityEngine;
using System.Collections;

/// <summary>
/// My room deco cabinet manager.
/// </summary>
public class MyRoomDecoCabinetManager : RLayerController 
{
	public GameObject			cabinetObj;					// Cabinet object
	/// <summary>
	/// Indexed by eTween: 0 is Disappear, 1 is Appear.
	/// </summary>
	public UITweener[] 			selectTweener;				// A tweener of select deco item
	/// <summary>
	/// True when a hide comes from a selection and the list should come back; false when closing
	/// for real.
	/// </summary>
	private bool				m_IsUseTweenSet		= false;// Is use tween

	/// <summary>
	/// Blocks button input while a tween runs; OnEndTween turns it off.
	/// </summary>
	public GameObject 			btnDefenceCollider;			// A root of button's collider 



    #region TapTitleColor


    private enum eTapTitleColor
    {
        active,
        deactive,
        Undefine
    }


    #endregion



    #region Tween type


    private enum eTween
    {
        Disappear,
        Appear,
        Undefine
    }


    #endregion




    #region Layer



    /// <summary>
    /// 레이어 시작
    /// </summary>
    public override void DoEnable()
	{
		base.DoEnable();

		EventManager.EVENT_SELECT_INTERIOR += ActionSelectInteriorItem;
		EventManager.EVENT_SELECT_ITEM 	+= ActionSelectItem;

		// The cabinet stays hidden until SetShow(true).
		cabinetObj.SetActive(false);
	}




    /// <summary>
    /// 레이어 꺼짐.
    /// </summary>
    public override void DoDisable()
	{
		EventManager.EVENT_SELECT_INTERIOR -= ActionSelectInteriorItem;
		EventManager.EVENT_SELECT_ITEM 	-= ActionSelectItem;
	}




    /// <summary>
    /// 뒤로가기 처리
    /// </summary>
    public override void GoBackPrevLayer()
	{
        base.GoBackPrevLayer();

        OnExitBtn();
    }




    /// <summary>
    /// 인테리어 아이템이 선택이 된 경우.
    /// </summary>
    /// <param name="_designType">Design type.</param>
    /// <param name="_interiorType">Interior type.</param>
    private void ActionSelectInteriorItem( MyRoomDecoManager.eDesignType _designType, MyRoomDecoManager.eInteriorType _interiorType )
	{
		// After a selection, the list slides out, waits 0.6 seconds and slides back in.
		m_IsUseTweenSet = true;
		btnDefenceCollider.SetActive( true );
		
		PlayTweener( eTween.Disappear );
	}




    /// <summary>
    /// 아이템이 선택이 된 경우
    /// </summary>
    /// <param name="_selectItemType">Select item type.</param>
    public void ActionSelectItem( MyRoomDecoManager.eItemType _selectItemType )
	{
		m_IsUseTweenSet = true;
		btnDefenceCollider.SetActive( true );
		
		PlayTweener( eTween.Disappear );
    }




    /// <summary>
    /// Tween이 끝나면 콜백
    /// </summary>
    public void OnEndTween()
	{
		btnDefenceCollider.SetActive( false );
    }




    /// <summary>
    /// 트윈이 끝나고 다시 트윈플레이.
    /// </summary>
    /// <returns>The interior.</returns>
    private IEnumerator WaitChangeInterior()
	{
		// The list stays hidden for 0.6 seconds before reappearing.
		yield return new WaitForSeconds( 0.6f );
		
		PlayTweener( eTween.Appear );
	}




    /// <summary>
    /// 트위너 플레이
    /// </summary>
    /// <param name="_tweenType">Tween type.</param>
    private void PlayTweener( eTween _tweenType )
	{
		selectTweener[ (int)_tweenType ].enabled = true;
		// Resetting first lets a finished tween run again from its start.
		selectTweener[ (int)_tweenType ].ResetToBeginning();
		selectTweener[ (int)_tweenType ].PlayForward();

	}




    /// <summary>
    /// 트위너가 다했다면.
    /// </summary>
    public void OnDisappearTweenEnd()
	{
		// A selection brings the list back; a real close deactivates cabinetObj.
		if(m_IsUseTweenSet)
			StartCoroutine( WaitChangeInterior() );
        
		if( !m_IsUseTweenSet )
			cabinetObj.SetActive( false );

	}




    /// <summary>
    /// Manager를 끄고 킨다.
    /// </summary>
    /// <param name="_isShow">If set to <c>true</c> is show.</param>
    public void SetShow( bool _isShow )
    {
        if( _isShow )
            OpenList();
        else
            CloseList();
        
        // Input stays blocked during either tween until OnEndTween.
        btnDefenceCollider.SetActive( true );
    }




    /// <summary>
    /// 리스트를 연다.
    /// </summary>
    private void OpenList()
    {
        cabinetObj.SetActive( true );

        m_IsUseTweenSet = false;
        PlayTweener( eTween.Appear );

        AddLayer();
    }




    /// <summary>
    /// 닫힘 Tween 실행.
    /// </summary>
    private void CloseList()
    {
        // False here, so the end of the disappear tween deactivates cabinetObj.
        m_IsUseTweenSet = false;
        PlayTweener( eTween.Disappear );
    }




    /// <summary>
    /// 나가기 버튼 클릭.
    /// </summary>
    public void OnExitBtn()
    {
        SetShow( false );

        btnDefenceCollider.SetActive( true );
    }

    #endregion
}
