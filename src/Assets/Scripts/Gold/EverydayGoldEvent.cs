using UnityEngine;
using System;

/// <summary>
/// Everyday gold event.
/// </summary>
public class EverydayGoldEvent : MonoBehaviour 
{
	/// <summary>
	/// eventObj , timerLabel , goldGetAlertGroup : Inspector 동기화
	/// </summary>
	public GameObject eventObj;
	public UILabel timerLabel;
	public GameObject goldGetAlertGroup;

	// event state
	private bool m_isCanGetReward = false;
	
	// adject control key
	/// <summary>
	/// The inAppID.
	/// </summary>
	public string inAppID = "ilzzin2_pk_everygold"; // *inspector 동기화
	// item key
	public string itemKey = "everyGold"; // *inspector 동기화
	// daily check key
	public string dailyRewadKey = "everyGold_Daily"; // *inspector 동기화   

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable ()
	{
		Debug.Log("==============================1");
		// The state is checked before subscribing, so a start event cannot arrive before the first
		// check.
		this.SetCheckBuyState( );
		EventManager.EVENT_EVRY_GOLD_EVENT_START += this.GoldEventStart;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable ()
	{
		EventManager.EVENT_EVRY_GOLD_EVENT_START -= this.GoldEventStart;
	}

	/// <summary>
	/// Golds the event start.
	/// </summary>
	private void GoldEventStart ()
	{
		// 골드이벤트 Key를 일단 추가해준다.
		StartCoroutine( BecomeInappManager.Instance.GetPurchasesList() );

		// 골드 이벤트
		this.DoShowEvent();
	}
	
	/// <summary>
	/// Determines whether this instance is buy item by local.
	/// </summary>
	private bool IsBuyItemByLocal ( string _itemKey )
	{
		return GameBase.Instance.SDKManager.inAppManager.GetIsBuyCompleteItem ( itemKey );
	}
	
	/// <summary>
	/// Determines whether this instance is buy item by server.
	/// </summary>
	private bool IsBuyItemByServer ( string _inAppID )
	{
		return BecomeInappManager.Instance.IsBuyItem( _inAppID );
	}

	/// <summary>
	/// Sets the check buy state.
	/// </summary>
	public void SetCheckBuyState()
	{
		// The event hides only when neither the server list nor the local record shows a purchase.
		if( !this.IsBuyItemByServer( this.inAppID ) && !this.IsBuyItemByLocal( this.itemKey ) )
		{
			this.eventObj.SetActive( false );
		}
		else
		{
			Debug.Log("==============================2 : "+BecomeInappManager.Instance.GetItemBuyRegDate( this.inAppID ));
			// An empty registration date falls back to the current date, so a purchase known only
			// locally counts from today. A non-empty date that cannot be parsed makes
			// DateTime.Parse throw.
			DateTime paydate = string.Empty.Equals( BecomeInappManager.Instance.GetItemBuyRegDate( this.inAppID ) ) ? GameBase.Instance.timeCheckManager.GetCurDate() : DateTime.Parse( BecomeInappManager.Instance.GetItemBuyRegDate( this.inAppID ) );
			// The time of day is dropped so the difference counts whole days from the purchase
			// day.
			DateTime insertdate = new DateTime( paydate.Year , paydate.Month , paydate.Day );
			
			// 구매일로부터 14일이 지나면 없앤다.
			if( GameBase.Instance.timeCheckManager.GetDifferenceToToday( insertdate ).Days > 14 )
			{
				// Days 0 through 14 after the purchase day still show. At 15 or more the event is
				// hidden.
				this.eventObj.SetActive( false );
			}
			else
			{
				this.DoShowEvent();
			}

		}
	}
	
	// 이벤트 처리
	private void DoShowEvent ( bool _isForceShow = false )
	{
		this.eventObj.SetActive( true );
		Debug.Log("==============================3");
		
		// No saved daily key means the reward was never claimed, so it can be claimed now.
		if( !GameBase.Instance.timeCheckManager.IsSavedLimitedDay( this.dailyRewadKey ) )
		{
			this.m_isCanGetReward = true;
			Debug.Log("==============================4_1");
		}
		else
		{
			// Otherwise it can be claimed again only once the one-day limit saved at the last
			// claim has passed.
			this.m_isCanGetReward = this.IsPastLimitedDay( this.dailyRewadKey );
			Debug.Log("==============================4_2");
		}
		
		Debug.Log("=============================5");
		Debug.Log("=====================m_isCanGetReward : "+m_isCanGetReward);
		
		this.goldGetAlertGroup.SetActive( this.m_isCanGetReward );
		
		// remain event date
		this.SetRemainEventTime( this.itemKey , _isForceShow ); 
	}
	
	/// <summary>
	/// Raises the gold reward event.
	/// </summary>
	public void OnGoldReward ()
	{
		// This guard stops a second popup and a second 5000 gold grant from repeated taps.
		if( !this.m_isCanGetReward ) { return; }
		// reward!! and alert!!!!!
		GameBase.Instance.popupManager.CreateCommonPopup( gameObject , string.Empty , string.Empty , Localization.Get( "COMMON_ALERT" , true ) , Localization.Get( "EVERY_GOLD_GET_ALERT" , true ) , Localization.Get( "COMMON_OK" , true ) , string.Empty );
		GameBase.Instance.goodsManager.SetGoodsValue( CommonDefine.eGoodsType.Gold , 5000.ToString() );
		
		// 획득 처리했으니 설정하자
		GameBase.Instance.timeCheckManager.SaveLimitedDay( this.dailyRewadKey , TimeCheckManager.eTimerType.Day , 1 , true ); 
		
		// 버튼 잠시 막기~
		this.m_isCanGetReward = false;
		// The flag stays false until DoShowEvent checks the daily key again.
		this.goldGetAlertGroup.SetActive( false );
		
		// remain event date
		var eventremaintime = GameBase.Instance.timeCheckManager.GetRemainEventTime( this.itemKey ); 
		// Runs after the daily key is saved, so the claim is stored with the cloud data.
		GameBase.Instance.dataManager.SaveCloud();
	}

	/// <summary>
	/// Gets a value indicating whether this instance is event time.
	/// </summary>
	/// <value><c>true</c> if this instance is event time; otherwise, <c>false</c>.</value>
	private bool IsPastLimitedDay ( string _itemKey ) 
	{
		// Events is time out? .. is past now return true
		return GameBase.Instance.timeCheckManager.IsPastLimitedDay( _itemKey , true ); 
	}	
	
	/// <summary>
	/// Sets the remain event time.
	/// </summary>
	/// <param name="_itemKey">_item key.</param>
	/// <param name="_isFoceShow">If set to <c>true</c> _is foce show.</param>
	private void SetRemainEventTime ( string _itemKey , bool _isFoceShow = false ) 
	{
		// With no registration date the label is left as it was.
		string itemBuyRegDate = BecomeInappManager.Instance.GetItemBuyRegDate( this.inAppID );

		if( !string.Empty.Equals( itemBuyRegDate ) )
		{
			DateTime paydate = DateTime.Parse( itemBuyRegDate );
			DateTime insertdate = new DateTime( paydate.Year , paydate.Month , paydate.Day );
			TimeSpan remainTime = GameBase.Instance.timeCheckManager.GetDifferenceToToday( insertdate );
			// Bought 3 days ago gives 11. From day 14 on, "Day" is shown instead of a number,
			// including day 14, which SetCheckBuyState still shows.
			int remainDay = 14 - remainTime.Days;

			string day = remainDay.ToString();
			if( remainDay <= 0 )
			{
				day = "Day";
			}

			this.timerLabel.text = string.Format( Localization.Get( "D-DAY_ALERT" , true ) , day );
		}
	}
}
