/*
 * Daily attendance popup. On open, it grants the reward read from JsonDatas/DailyRewardData,
 * stamps a one-day limit under a fixed key, and shows a random boy with a matching line.
 * CheckMenuallyConditionCheck uses that saved time to decide whether the popup should open by
 * itself. Watching a video ad runs the parameterless SetReward again, then closes the popup and
 * shows an alert. DailyReward applies the same JSON reward through a lighter overload that only
 * changes goods.
 */
using UnityEngine; 

using standardEnum = CommonDefine;

public class DailyAttendancePop : RPopupController 
{
	private const string BOY_MENT = "DAILY_ATTENDANCE_MENT_{0}"; 	
	private const string REWARD_NAME = "GOODS_NAME_{0}"; 	
	/// <summary>
	/// SetReward saves this key and CheckMenuallyConditionCheck reads its save time, so the two
	/// must keep the same key.
	/// </summary>
	private const string REWARD_CHECK_KEY = "DailyAttendDay"; 
	/// <summary>
	/// The reward label.
	/// </summary>
	public UILabel rewardLabel; 

	/// <summary>
	/// The boy label.
	/// </summary>
	public UILabel boyMentLabel;

	/// <summary>
	/// The character root.
	/// </summary>
	public GameObject characterRoot;

	/// <summary>
	/// The character panel.
	/// </summary>
	public UIPanel characterPanel;
	
	/// <summary>
	/// Raises the open popup event.
	/// </summary>
	public override void OnOpenPopup ()
	{
		base.OnOpenPopup ();
		
		// 보상을 설정한다
		this.SetReward ();
		// 캐릭터 연출
		this.SetBoy ();
	}
	
	public override void SetPanelDepth ( int _depth )
	{
		base.SetPanelDepth ( _depth );
		
		// The character panel sits one depth above the popup's panel so the boy draws over it; for
		// example, a popup at depth 10 puts the character at 11.
		this.characterPanel.depth = _depth + 1;
	}
	
	/// <summary>
	/// Sets the reward.
	/// </summary>
	private void SetReward ()
	{
		// The day limit is stamped before the goods are granted, with a length of one day.
		GameBase.Instance.timeCheckManager.SaveLimitedDay ( REWARD_CHECK_KEY , TimeCheckManager.eTimerType.Day , 1 , true ); 
		
		var dailyrewardJson = GameBase.Instance.dataManager.GetJsonData( "JsonDatas/DailyRewardData" );
		
		// ToString on these JSON values keeps the surrounding quotes, which Trim strips before the
		// value is parsed or shown.
		string rewardtype = dailyrewardJson["PrizeType"].ToString().Trim(new char[]{'"'});
		string rewardvalue = dailyrewardJson["Value"].ToString().Trim(new char[]{'"'});
		string langkey = Localization.Get( string.Format( REWARD_NAME , rewardtype ) , true ); 

		// PrizeType must match an eGoodsType member name, or Enum.Parse throws.
		standardEnum.eGoodsType rewardEnum = ( standardEnum.eGoodsType )System.Enum.Parse( typeof( standardEnum.eGoodsType ) , rewardtype ); 
		// apply
		GameBase.Instance.goodsManager.SetGoodsValue( rewardEnum , rewardvalue ); 
		
		// Langstring format
		this.rewardLabel.text = string.Format( Localization.Get( "DAILY_ATTENDANCE_REWARD" , true ) , langkey , rewardvalue );

		GameBase.Instance.dataManager.SaveCloud();
	}
	
	/// <summary>
	/// Sets the boy.
	/// </summary>
	private void SetBoy ()
	{
		// The integer Random.Range excludes its upper bound, so the result is 0 to 5, one of six
		// characters.
		standardEnum.eCharacterType boytype = ( standardEnum.eCharacterType )Random.Range( 0, 6 );
		// Formatting an enum inserts its member name, so the key becomes DAILY_ATTENDANCE_MENT_
		// followed by the character name.
		string langstring = string.Format( BOY_MENT , boytype );
		langstring = Localization.Get( langstring , true );
		this.boyMentLabel.text = langstring;
		
		// create a boy object !
		var boyobj = Instantiate( GameBase.Instance.dataManager.characterData.GetBoyObjectUnit( boytype ) ); 
		boyobj.transform.parent = this.characterRoot.transform;
		boyobj.transform.localPosition = Vector3.zero;
		boyobj.transform.localScale = Vector3.one;
		boyobj.SetPose( standardEnum.eBoyPoseType.Pose_WholeBody , false );
		boyobj.SetEmotion( standardEnum.eBoyEmotionType.Smile );
	}
	
	public override bool CheckMenuallyConditionCheck ()
	{
		base.CheckMenuallyConditionCheck ();
		// The popup opens by itself only when the special attendance count is at least 5 and the
		// saved time for the key is past its limit. In every other case the method returns false.
		if( GameBase.Instance.dataManager.UIdata.GetSpecialAttendanceRewardCount() >= 5 )
		{
			var savetime = GameBase.Instance.timeCheckManager.GetSaveTime( REWARD_CHECK_KEY ); 
			var reward = GameBase.Instance.dataManager.UIdata.GetSpecialAttendanceRewardCount();
		
			if( GameBase.Instance.timeCheckManager.IsPastLimitedDay( savetime , true ) ) 
			{
				return true; 
			}
		}
		
		return false;
	}
	
	public void DailyReward()
	{	
		var dailyrewardJson = GameBase.Instance.dataManager.GetJsonData( "JsonDatas/DailyRewardData" );
		
		string rewardtype = dailyrewardJson["PrizeType"].ToString().Trim(new char[]{'"'});
		string rewardvalue = dailyrewardJson["Value"].ToString().Trim(new char[]{'"'});
		
		// apply
		this.SetReward(rewardtype, rewardvalue);
	}
	
	/// <summary>
	/// Unlike the parameterless SetReward, this overload only adds goods. It saves no day limit,
	/// sets no label and does no cloud save.
	/// </summary>
	private void SetReward( string _rewardType, string _value )
	{	
		standardEnum.eGoodsType rewardEnum = ( standardEnum.eGoodsType )System.Enum.Parse( typeof( standardEnum.eGoodsType ) , _rewardType ); 
		// apply
		GameBase.Instance.goodsManager.SetGoodsValue( rewardEnum , _value );
	}
	
	/// <summary>
	/// Raises the ad effect event.
	/// </summary>
	private System.Action EventVideoComplete; 
	private System.Action EventVideoCancel; 
	
	public void OnShowAD () 
	{
		// Both handlers go into the fields passed to the SDK. Each callback removes both handlers,
		// so the next OnShowAD subscribes from scratch.
		EventVideoComplete += OnVideoComplete; 
		EventVideoCancel += OnVideoCancel; 
		
		// Show AD
		GameBase.Instance.SDKManager.DoShowVideo( EventVideoComplete , EventVideoCancel ) ;
		
	}
	
	/// <summary>
	/// Raises the video cancel event.
	/// </summary>
	private void OnVideoCancel () 
	{
		this.EventVideoComplete -= OnVideoComplete; 
		this.EventVideoCancel -= OnVideoCancel; 
		
	}
	
	/// <summary>
	/// Raises the video complete event.
	/// </summary>
	private void OnVideoComplete () 
	{
		this.EventVideoComplete -= OnVideoComplete; 
		this.EventVideoCancel -= OnVideoCancel; 		
		
		// set reward
		this.SetReward();
		
		// close
		this.OnClosePopup(); 
		
		// The alert is created after OnClosePopup and is owned by this popup's gameObject.
		GameBase.Instance.popupManager.CreateCommonPopup( gameObject , string.Empty , string.Empty , Localization.Get( "COMMON_ALERT" , true ) , Localization.Get( "AD_ALERT" , true ) , Localization.Get( "COMMON_OK" , true ) , string.Empty );
	}

}
