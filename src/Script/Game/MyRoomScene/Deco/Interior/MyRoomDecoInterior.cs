using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// My room decorate.
/// </summary>
public class MyRoomDecoInterior : MonoBehaviour 
{
	/// <summary>
	/// Filled with enum names, not numbers: Nature and Desk give "Furniture_Nature_Desk".
	/// </summary>
	private const string 					INTERIOR_ITEM_NAME = "Furniture_{0}_{1}";		// Item sprite name
	
	/// <summary>
	/// Indexed by the eInteriorType value, so it needs one sprite per type below MAXCOUNT, in enum
	/// order.
	/// </summary>
	public UISprite[] 			interiorSpriteArr;									// Array of interior wall's sprite 
	public UISprite				bedDeco;											// A sprite of bed deco
	public MyRoomInteriorDecoCabinet interiorCabinet;								// A object of interior deco cabinet
	
	/// <summary>
	/// Indexed by the eInteriorType value, like interiorSpriteArr.
	/// </summary>
	public Transform[]			effectPosArr;										// Array of Effect pos
	public GameObject			effectGroupObj;										// A root of effect 
	public ParticleSystem		activeEffect;										// Particle of active effect
	public Animation			effectFlowerAni;									// An animation of flower efect
	public GameObject 			effectFlowerObj;									// A root of flower efect 
	/// <summary>
	/// Indexed by the eInteriorType value; one sound per interior type.
	/// </summary>
	public string[] 			soundEffectArr;										// Array of sound effect
    
	/// <summary>
	/// One design per interior type; the index is the eInteriorType value. It is saved as
	/// comma-separated design numbers.
	/// </summary>
	private List<MyRoomDecoManager.eDesignType> m_CurSelectInteriorList = new List<MyRoomDecoManager.eDesignType>();
	// Now pick interior item list



    #region Normal functions


    /// <summary>
    /// 초기화.
    /// </summary>
    void Start()
	{
		CheckSelectItem();
    }




    /// <summary>
    /// Enable이 됬을 때 실행
    /// </summary>
    void OnEnable()
	{
		EventManager.EVENT_SELECT_INTERIOR += ActionSelectInteriorItem;
		
		effectFlowerObj.SetActive( false );
	}




    /// <summary>
    /// Disable이 됬을 때 실행
    /// </summary>
    private void OnDisable()
	{
		EventManager.EVENT_SELECT_INTERIOR -= ActionSelectInteriorItem;
	}




    /// <summary>
    /// 내 방 꾸미기에 저장된 대로 바꿔준다.
    /// </summary>
    private void CheckSelectItem()
	{
		// The saved text holds design numbers in eInteriorType order, e.g. "0,2,0,1,0".
		string 	_dataList 	= Singleton<GameBase>.Instance.dataManager.GetData( "MyroomDecoInterior", string.Empty );
		
		// null이라면 기본 Vintage 딜폴트로 깔아줌.
		if( string.IsNullOrEmpty( _dataList ) )
		{
			// With nothing saved, Bottom through Bed all get Vintage, five entries. Carpet lies
			// past MAXCOUNT, so it gets no slot.
			for(int i=0; i<MyRoomDecoManager.eInteriorType.MAXCOUNT.GetHashCode(); i++)
				m_CurSelectInteriorList.Add( MyRoomDecoManager.eDesignType.Vintage );
			
			// Defaults are written at once, so the next load takes the parsing branch.
			SaveDecoInteriorList();
		}
		else
		{
			SetCurSelectList( _dataList );
		}

		// The list must be filled first, because the cabinet indexes it by interior type for every
		// unit it builds.
		interiorCabinet.ReadBasicDecoInfo( m_CurSelectInteriorList );

		SetCurSelect();
    }




    /// <summary>
    /// 인테리어 아이템이 선택되었을 경우
    /// </summary>
    /// <param name="_designType">Design type.</param>
    /// <param name="_interiorType">Interior type.</param>
    private void ActionSelectInteriorItem( MyRoomDecoManager.eDesignType _designType, MyRoomDecoManager.eInteriorType _interiorType )
	{
		// The effect is moved to the changed slot before it plays.
		effectGroupObj.transform.localPosition 	= effectPosArr[ _interiorType.GetHashCode() ].localPosition;
		activeEffect.Play();

		// The list is updated before the sprite change and SetCurSelect, so the save below holds
		// the new choice.
		m_CurSelectInteriorList[ _interiorType.GetHashCode() ]	= _designType;

		ChangeInteriorItem( _designType, _interiorType );

		AudioController.Play( soundEffectArr[ _interiorType.GetHashCode() ] );
		
		effectFlowerObj.SetActive( true );
		effectFlowerAni.Play();

		// Reapplies every sprite and the bed deco, then saves the list.
		SetCurSelect();
	}




    /// <summary>
    /// 인테리어 아이템을 변경한다.
    /// </summary>
    /// <param name="_designType">Design type.</param>
    /// <param name="_interiorType">Interior type.</param>
    private void ChangeInteriorItem( MyRoomDecoManager.eDesignType _designType, MyRoomDecoManager.eInteriorType _interiorType )
	{
        interiorSpriteArr[ _interiorType.GetHashCode() ].spriteName     
            = string.Format(INTERIOR_ITEM_NAME, _designType, _interiorType);

        // Resizes the widget to the new sprite's native size, since sizes differ between designs.
        interiorSpriteArr[ _interiorType.GetHashCode() ].MakePixelPerfect();
    }




    /// <summary>
    /// 침대 벽화 아이템을 셋팅해준다.
    /// </summary>
    private void SetBedDecoItem()
	{
        // The bed deco follows the design chosen for Bed, but it uses the Carpet sprite name, e.g.
        // "Furniture_Vivid_Carpet".
        MyRoomDecoManager.eDesignType _designType
            = m_CurSelectInteriorList[MyRoomDecoManager.eInteriorType.Bed.GetHashCode()];

        UIAtlas _bedAtlas	= bedDeco.atlas;
		string _spriteName  = string.Format( INTERIOR_ITEM_NAME, _designType, MyRoomDecoManager.eInteriorType.Carpet );

		UISpriteData _sprite = _bedAtlas.GetSprite( _spriteName );

		// If the atlas has no such sprite, the bed deco is hidden instead of showing a missing
		// sprite.
		bedDeco.gameObject.SetActive( _sprite != null );
		
		if( _sprite != null )
			bedDeco.spriteName = _spriteName;
	}




    /// <summary>
    /// 현재 선택된 아이템들을 셋팅해준다.
    /// </summary>
    private void SetCurSelect()
	{
		// i is cast to eInteriorType, so the list order must match the enum order.
		for( int i=0; i<m_CurSelectInteriorList.Count; i++ )
			ChangeInteriorItem( m_CurSelectInteriorList[ i ], (MyRoomDecoManager.eInteriorType)i );

		SetBedDecoItem();

		SaveDecoInteriorList();
	}




    /// <summary>
    /// Set cur select item list.
    /// </summary>
    /// <param name="_dataList">Data list.</param>
    private void SetCurSelectList( string _dataList )
	{
		// Entries are appended to the current list. A non-numeric or empty entry makes
		// Convert.ToInt32 throw.
		string[] _decoData = _dataList.Split(',');
		
		foreach(string _data in _decoData)
		{
			int _decoNumber = Convert.ToInt32( _data );
			
			m_CurSelectInteriorList.Add( (MyRoomDecoManager.eDesignType)_decoNumber );
		}
	}




    /// <summary>
    /// 인테리어 리스트를 저장한다.
    /// </summary>
    private void SaveDecoInteriorList()
	{
		// Builds e.g. "0,2,0,1,0", with commas only between entries.
		StringBuilder _dataToSaveList = new StringBuilder();

		for(int i=0; i<m_CurSelectInteriorList.Count; i++)
		{
			_dataToSaveList.Append( m_CurSelectInteriorList[ i ].GetHashCode() );

			// Stops before the last comma, so no trailing separator is written.
			if( i == m_CurSelectInteriorList.Count-1 )
				break;
			
			_dataToSaveList.Append( "," );
		}
		
		Singleton<GameBase>.Instance.dataManager.SaveCurData( "MyroomDecoInterior", _dataToSaveList.ToString() );
		
	}

    #endregion
}
