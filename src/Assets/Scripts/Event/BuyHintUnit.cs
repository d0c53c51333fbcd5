using UnityEngine; 
using standardDefine = CommonDefine; 
using System.Text; 
using System.Collections.Generic; 

/// <summary>
/// Buy hint unit.
/// </summary>
public class BuyHintUnit : MonoBehaviour
{
	// adjust token path
	private const string adjustKeyPath = "Datas/BuyHintAdjustToken"; 
	
	/// <summary>
	/// Have and DontHave index haveStateObj. undefine has no object.
	/// </summary>
	private enum eHaveState
	{
		Have = 0,
		DontHave = 1,
		undefine = 2,
	} 

	//characterPicHeader
	private const string CHARACTER_PIC_HEADER = "item_p9_"; 
	// sprite object
	public UISprite characterSprite; 
	// boy name
	public UILabel nameTagLabel; 
	// boy have check label
	public UILabel haveStateLabel; 
	// boy have State obj : 0 = have_state bg, 1 = nohave_state bg
	public GameObject[] haveStateObj; 

	// is already by bool value
	private bool m_IsBuyhint = false; 

	// boy type
	private standardDefine.eCharacterType m_BoyType = standardDefine.eCharacterType.Undefine; 

	/// <summary>
	/// Sets the unit object.
	/// </summary> <param name="_boyType">_boy type.</param>
	public void SetUnitObj ( standardDefine.eCharacterType _boyType ) 
	{
		// Purchase flag key is "BuySelectionHint_<boyType>". A missing key reads as not bought.
		this.m_BoyType = _boyType; 

		StringBuilder key = new StringBuilder(); 
		key.Append( "BuySelectionHint_" ); 
		key.Append( _boyType.ToString() ); 
		string dataString = GameBase.Instance.dataManager.GetData( key.ToString() , "false" ); 
		bool isHaveHint = System.Convert.ToBoolean( dataString ); 

		// save key by hint bool
		this.m_IsBuyhint = isHaveHint; 

		// set haveObj : if isHave == true >> states bg toggle
		this.SetHaveStateObj( isHaveHint ); 
		
		// set basic UISprite and name value
		this.SetBasicUI( _boyType ); 
	}

	/// <summary>
	/// Sets the bas ui.
	/// </summary>
	/// <param name="_boyType">_boy type.</param>
	private void SetBasicUI ( standardDefine.eCharacterType _boyType ) 
	{
		StringBuilder spriteKey = new StringBuilder(); 
		spriteKey.Append( BuyHintUnit.CHARACTER_PIC_HEADER ); 
		// 1-based: boy type 0 gives "item_p9_1".
		spriteKey.Append( (int)_boyType + 1 ); 
		characterSprite.spriteName = spriteKey.ToString(); 
		
		string langString = string.Format( Localization.Get( "BOY_HINT" , true ) , GameBase.Instance.dataManager.characterData.GetBoyName( _boyType ) ); 
		nameTagLabel.text = langString; 
	}

	/// <summary>
	/// Raises the buy ok event.
	/// </summary>
	public void OnBuyOk() 
	{
		// create key
		StringBuilder key = new StringBuilder(); 
		
		key.Append( "BuySelectionHint_" ); 
		key.Append( m_BoyType.ToString() ); 

		// play sound
		AudioController.Play("popup_lovemeter");

		// don forget do adjust..
		this.DoAdjust(); 
		
		// save data and game data modify
		GameBase.Instance.dataManager.SaveCurData( key.ToString() , "true" ); 

		// Read adjust token
		List<BuyHintAdjustToken> buyhintadjusttoken = new List<BuyHintAdjustToken> (); 
		// The token file needs an entry at the boy type's index, or the lookup below throws.
		buyhintadjusttoken = XmlParser.Read<BuyHintAdjustToken> ( BuyHintUnit.adjustKeyPath , false , false , false); 

		// Get adjust token
		string adjust = buyhintadjusttoken[ (int)m_BoyType ].key.ToString().Trim(new char[]{'"'}); 

		// Send retention
		BecomeOfferwallAds.Instance.SendRetention ( nameTagLabel.text );

		// set opend states
		this.SetHaveStateObj( true ); 
		// Once set, OnBuyHintBtn ignores further taps for this unit.
		this.m_IsBuyhint = true; 
	}

	/// <summary>
	/// Dos the adjust.
	/// </summary>
	private void DoAdjust () 
	{
		// Get my adjust token
		string adjust = GameBase.Instance.dataManager.characterData.GetCharacterInfo( m_BoyType ).HintAdjust ;
		// Retention is sent here only when the boy has a non-empty HintAdjust.
		if( !string.IsNullOrEmpty( adjust ) )
		{
			string boyName = GameBase.Instance.dataManager.characterData.GetBoyName( m_BoyType ); 
			BecomeOfferwallAds.Instance.SendRetention ( string.Format( Localization.Get( "BOY_HINT" , true ) , boyName ) );
		}
	}

	/// <summary>
	/// Raises the buy hint button event.
	/// </summary>
	public void OnBuyHintBtn () 
	{
		// When already that case make block event
		if( this.m_IsBuyhint ) { return; } 

		// BOY_HINT with the boy's name is nested inside BUY_HINT_CONFIRM.
		string confirmMessage = string.Format( Localization.Get( "BOY_HINT" , true ) , GameBase.Instance.dataManager.characterData.GetBoyName( m_BoyType ) ); 

		// language string format and apply
		confirmMessage = string.Format( Localization.Get( "BUY_HINT_CONFIRM" , true ) , confirmMessage ); 
		// The popup is given "CheckBuy" by name, so that string and the method name must stay in
		// step.
		GameBase.Instance.popupManager.CreateCommonPopup( base.gameObject , "CheckBuy" , string.Empty , Localization.Get( "COMMON_ALERT" , true ) , confirmMessage , Localization.Get( "COMMON_YES" , true ) , Localization.Get( "COMMON_NO" , true ) ); 
	}
	
	/// <summary>
	/// Checks the buy.
	/// </summary>
	public void CheckBuy() 
	{
		// buy check by gold
		string price = GameBase.Instance.dataManager.characterData.GetBuyHintValue().ToString(); 
		// check...
		if( GameBase.Instance.goodsManager.IsCanBuyValue( price , true ) )
		{
			// Gold is reduced by sending a negative string (a price of 100 gives "-100"), and only
			// after IsCanBuyValue approves.
			GameBase.Instance.goodsManager.SetGoodsValue( CommonDefine.eGoodsType.Gold , string.Format("-{0}" , price) );
			// do Success
			this.OnBuyOk(); 
		}
	}

	/// <summary>
	/// Sets the have state object.
	/// </summary> <param name="_isHaveUnit">If set to <c>true</c> _is have unit.</param>
	private void SetHaveStateObj ( bool _isHaveUnit ) 
	{
		// All obj dumps
		this.ResetObj(); 

		// This holded obj
		if( _isHaveUnit )
		{
			// Have Ohhh yeahhh..
			this.haveStateObj[ (int)BuyHintUnit.eHaveState.Have ].SetActive( true ); 
			// set text
			this.haveStateLabel.text = Localization.Get( "COMMON_HAVE_ITEM" , true ); 
		}
		else 
		{
			// In real Not... don't have 
			this.haveStateObj[ (int)BuyHintUnit.eHaveState.DontHave ].SetActive( true ); 
			// set text
			this.haveStateLabel.text = GameBase.Instance.dataManager.characterData.GetBuyHintValue().ToString(); 
		}
	}
	
	/// <summary>
	/// Resets the object.
	/// </summary>
	private void ResetObj () 
	{
		// Object reset
		for( int i=0; i<this.haveStateObj.Length; i++ )
		{
			// Everything is hidden first, so only one state object is shown afterwards.
			this.haveStateObj[ i ].SetActive( false ); 
		}
	}
}
