using UnityEngine;


/// <summary>
/// My room deco list unit.
/// </summary>
public class MyRoomDecoListUnit : MonoBehaviour
{
	public UIDragScrollView dragScrollView;									// A drag scroll view of item listunit
	public UILabel itemNameLabel;											// A label of item name
	public UISprite itemIconSprite;											// Item's icon
	public UILabel itemDecoValueLabel;										// A label of decovalue
	public GameObject curSelectObj;											// A root of cur select item
    /// <summary>
    /// Indexed by eColor: selectName, deselectName, dontHaveIcon, haveIcon. It needs at least four
    /// entries.
    /// </summary>
    public Color[] UIColor;                                   // UIColors


    #region HideInInspector

    /// <summary>
    /// Set by the subclasses' init methods; hidden from the inspector.
    /// </summary>
    [HideInInspector]
    public bool					m_IsHaveItem        = false;				// are you have this item
	[HideInInspector]
	public bool					m_IsSelectItem       = false;				// is select item
    #endregion

    /// <summary>
    /// e.g. "Icon_Space_Bed".
    /// </summary>
    public const string			ICON_SPRITE_HEADER 				= "Icon_{0}_{1}";					// header of itemList's icon
	public const string			ITEM_NAME_DESIGN_HEADER			= "DESIGN_{0}";						// 아이템 디자인 접두어
	public const string			ITEM_NAME_INTERIOR_HEADER		= "INTERIOR_{0}";					// 아이템 인테리어 접두어




    #region UIColor

    private enum eColor
    {
        selectName,
        deselectName,
        dontHaveIcon,
        haveIcon,
        Undefine
    }

    #endregion


    #region Normal functions


    /// <summary>
    /// 데코 리스트 각 아이템 유닛 초기화.
    /// </summary>
    public void InitDecoUnit( UIScrollView _scrollView, string _itemName, string _iconSpriteName, int _decoValue )
	{
		// ScrollView에 붙혀준다.
		dragScrollView.scrollView 			= _scrollView;

		itemNameLabel.text 					= _itemName;							// 아이템 이름 초기화
		itemIconSprite.spriteName 			= _iconSpriteName;						// 아이템 아이콘 초기화
		itemDecoValueLabel.text 			= _decoValue.ToString();				// 아이템 꾸미기 수치
        
		// Subclasses set the flags before calling, since the mark and colours read them here.
		curSelectObj.SetActive( m_IsSelectItem );									// 선택된 아이템 여부 확인

        SetUIColor();
    }




    /// <summary>
    /// 이 유닛을 선택한다.
    /// </summary>
    /// <param name="_isSelect">If set to <c>true</c> is select.</param>
    public void SetSelectThisItem( bool _isSelect )
	{
		// Sets the state explicitly, unlike SetSelectItemToggle, which flips it.
		m_IsSelectItem 	= _isSelect;

		curSelectObj.SetActive( _isSelect );

        SetUIColor();
    }




    /// <summary>
    /// Selectes the item.
    /// </summary>
    public void SetSelectItemToggle()
	{
		m_IsSelectItem 	= !m_IsSelectItem;
		
		curSelectObj.SetActive( m_IsSelectItem );

        SetUIColor();
    }




    /// <summary>
    /// UIColor를 셋팅한다.
    /// </summary>
    public void SetUIColor()
    {
        // 가지고 있지 않은 아이템이면 회색으로
        itemIconSprite.color = ( !m_IsHaveItem ) ? UIColor[eColor.dontHaveIcon.GetHashCode()] : UIColor[eColor.haveIcon.GetHashCode()];

        // Owned state colours the icon; selected state colours the name.
        itemNameLabel.color = (!m_IsSelectItem) ? UIColor[eColor.deselectName.GetHashCode()] : UIColor[eColor.selectName.GetHashCode()];
    }
	
	#endregion
}
