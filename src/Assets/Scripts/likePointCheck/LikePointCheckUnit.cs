using UnityEngine;
using standardEnum = CommonDefine; 

/// <summary>
/// Like point check unit.
/// </summary>
public class LikePointCheckUnit : MonoBehaviour 
{
	/// <summary>
	/// Followed by the 1-based boy index, so enum value 0 uses "profile_p9_1".
	/// </summary>
	private const string PROFILE_SPRITE_NAME_HEADER = "profile_p9_";
	private const string NAFF_VALUE_BG_NAME = "percent_p9_1";
	private const string PERFECT_VALUE_BG_NAME = "percent_p9_2";
	private const string NAFF_TYPE_BG_NAME = "tag_p9_1";
	private const string PERFECT_TYPE_BG_NAME = "tag_p9_2";
	
	/// <summary>
	/// Color variables
	/// 
	/// 0 ~ 3
	/// 
	/// 0 == naff tag
	/// 1 == perfect tag
	/// 2 == naff value
	/// 3 == perfect value
	/// 
	/// </summary>
	public Color[] typeColorArr;
	
	/// <summary>
	/// Values index typeColorArr, so that array needs at least four entries.
	/// </summary>
	private enum eColorType
	{
		NaffType = 0, 
		PerfectType = 1, 
		NaffValue = 2, 
		PerfectValue = 3, 
		Undefine = 4, 
	}
	
	// name label
	public UILabel characterName;
	// current attractive type label
	public UILabel curAttractiveType;
	// attractive value label
	public UILabel attractiveValue;
	// 성격 차트
	public UIProgressBar progress;
	// atstractive type widget
	public UISprite attractiveTypeBG;
	// attractive value widget
	public UISprite attractiveValueBG;
	// character pic sprite
	public UISprite characterPic;
	
	/// <summary>
	/// Sets the boy unit.
	/// </summary>
	/// <param name="_boyType">_boy type.</param>
	public void SetBoyUnit ( standardEnum.eCharacterType _boyType ) 
	{
		// Set character name
		this.characterName.text = GameBase.Instance.dataManager.characterData.GetBoyName( _boyType ); 
		// set character pic
		this.characterPic.spriteName = PROFILE_SPRITE_NAME_HEADER + ( (int)_boyType + 1 ); 
		// set character value
		this.progress.value = this.GetLikeValueRate( _boyType ); 
		// set Attitude value label
		this.attractiveValue.text = System.Convert.ToInt32( this.progress.value * 100 ).ToString(); 
		
		// The percent label is the rate times 100 as an int: 0.456 shows 46. Only a rate below 1.0
		// switches to the naff look; otherwise sprites and colors are left as they were.
		if( this.GetLikeValueRate ( _boyType ) < 1.0f )
		{
			SetSpriteAndColor( true );
		}
	}
	
	public void SetSpriteAndColor ( bool _isNaff )
	{
		if( _isNaff )
		{
			attractiveValueBG.spriteName = NAFF_VALUE_BG_NAME;
			attractiveTypeBG.spriteName = NAFF_TYPE_BG_NAME;
			curAttractiveType.color = typeColorArr[ (int)eColorType.NaffType ];
			attractiveValue.color = typeColorArr[ (int)eColorType.NaffValue ];
			curAttractiveType.text = Localization.Get( "LIKE_POINT_TYPE_2" , true );
		}
		else
		{
			attractiveValueBG.spriteName = PERFECT_VALUE_BG_NAME;
			attractiveTypeBG.spriteName = PERFECT_TYPE_BG_NAME;
			
			curAttractiveType.color = typeColorArr[ (int)eColorType.PerfectType ];
			attractiveValue.color = typeColorArr[ (int)eColorType.PerfectValue ]; 
			curAttractiveType.text = Localization.Get( "COMMON_END_TYPE_1" , true );
		}
	}
	
	/// <summary>
	/// Gets the value of the like.
	/// </summary>
	/// <returns> The rate like value. </returns>
	private float GetLikeValueRate ( standardEnum.eCharacterType _boyType )
	{
		// 보이와 걸의 총 매력치에 대한 비율
		var boy = GameBase.Instance.dataManager.characterData.GetCharacterInfo ( _boyType );
		var boyattractionvalue = GameBase.Instance.dataManager.characterData.GetCharacterAttractive ( _boyType );
		var girlattractivevalue = GameBase.Instance.dataManager.characterData.GetGirlAttractionValue ( );
		
		// Boy plus girl attractiveness over the boy's max like value: 30 and 20 over 100 give 0.5.
		// A zero max gives infinity or NaN under float division.
		return ( System.Convert.ToSingle( boyattractionvalue ) + System.Convert.ToSingle( girlattractivevalue ) ) / ( System.Convert.ToSingle( boy.maxLikeValue ) );
	}
	
	/// <summary>
	/// Calcs the cur attractive.
	/// </summary>
	/// <returns>The cur attractive.</returns>
	/// <param name="_maxLikeValue">_max like value.</param>
	/// <param name="_boyType">_boy type.</param>
	private float CalcCurAttractive ( int _maxLikeValue , standardEnum.eCharacterType _boyType )
	{
		float nowAttractiveValue = GameBase.Instance.dataManager.characterData.GetCharacterAttractive ( _boyType );
		return nowAttractiveValue / _maxLikeValue;
	}
}
