using UnityEngine; 
using System.Collections; 

/// <summary>
/// Event timer check.
/// </summary>
public class EventTimerCheck : MonoBehaviour 
{
	/// <summary>
	/// InApp key for event item.
	/// </summary>
	[SerializeField]
	private string INAPP_KEY = string.Empty; 
	
	/// <summary>
	/// The timer info label.
	/// </summary>
	public UILabel timerInfoLabel; 
	
	/// <summary>
	/// The time info label localize key.
	/// </summary>
	public string timeInfoLabelLocalizeKey; 
	
	/// <summary>
	/// The event end call object.
	/// </summary>
	public GameObject eventEndCallObj; 
	
	/// <summary>
	/// The event end call function.
	/// </summary>
	public string eventEndCallFunc; 
	
	/// <summary>
	/// The curret object. use control event item
	/// </summary>
	public GameObject curObj;
	
	// check key
	private string checkKey = string.Empty; 
	
	// is used time checker
	public bool isUseTimeChecker; 
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable ()
	{
		// check initalize init
		this.SetCheckEnable();
		
		// bind inapp event
		EventManager.EVENT_INAPP_BUY_COMPLETE += this.InAppSuccess;
		
		// start duration time checker
		if( this.isUseTimeChecker )
		{
			// SetCheckEnable runs inside the loop before the first wait, so the item is checked at
			// once and then every 60 seconds while the coroutine lives.
			StartCoroutine ( TimeChecker () ); 
		}
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable ()
	{
		// release inapp
		EventManager.EVENT_INAPP_BUY_COMPLETE -= this.InAppSuccess; 
	}
	
	/// <summary>
	/// In apps the success callback.
	/// </summary>
	/// <param name="_itemKey">_item key.</param>
	private void InAppSuccess ( string _itemKey )
	{
		// Event execute...
		if( _itemKey.Equals( GameBase.Instance.SDKManager.inAppManager.GetDataKeyByInAppKey ( this.INAPP_KEY ) ) )
		{
			// buy check
			this.SetShowItemEvent( false );
		}
	}
	
	/// <summary>
	/// Sets the show item event.
	/// </summary>
	/// <param name="_isShowEvent">If set to <c>true</c> _is show event.</param>
	private void SetShowItemEvent ( bool _isShowEvent )
	{
		// Unit obj on change
		this.curObj.SetActive( false );
		
		// Send message check
		if( this.eventEndCallObj != null && !string.IsNullOrEmpty( this.eventEndCallFunc ) )
		{
			// SendMessage finds the receiver by method name, so eventEndCallFunc must match a
			// method on eventEndCallObj exactly.
			this.eventEndCallObj.SendMessage( eventEndCallFunc );
		}
	}
	
	/// <summary>
	/// Sets the check enable.
	/// </summary>
	private void SetCheckEnable () 
	{
		// Purchase state and saved dates are keyed by the data key, while GetSellTime below takes
		// the InApp key.
		string itemkey = GameBase.Instance.SDKManager.inAppManager.GetDataKeyByInAppKey ( this.INAPP_KEY ); 
		
		bool isbuyComplete = GameBase.Instance.SDKManager.inAppManager.GetIsBuyCompleteItem ( itemkey ); 
		
		// Already buy && duration check complete
		if( isbuyComplete || this.IsPastLimitedDay( itemkey ) ) 
		{
			
			// Returns before any date is saved, so a bought or expired item never gets a new
			// period stored.
			this.SetShowItemEvent( false ); 
			return;
		}
		
		// Check saved yet playerprefs
		if( !GameBase.Instance.timeCheckManager.IsAlreadySaveDate( itemkey ) )
		{
			// Duration Date save...
			this.SaveShowItemTime( itemkey , GameBase.Instance.SDKManager.inAppManager.GetSellTime ( this.INAPP_KEY ) ); 
			// Cloud save happens only when the start date is first stored, not on every 60-second
			// check.
			GameBase.Instance.dataManager.SaveCloud();
		}
		
		// saved event date && not duration check			
		this.SetRemainEventTime ( itemkey ); 
	}
	
	/// <summary>
	/// Timers the checker.
	/// </summary>
	/// <returns>The checker.</returns>
	private IEnumerator TimeChecker () 
	{
		// time check per 60 sec
		while( true ) 
		{
			this.SetCheckEnable(); 	
			yield return new WaitForSeconds( 60.0f ); 
		}
	}
	
	/// <summary>
	/// Sets the remain event time.
	/// </summary>
	private void SetRemainEventTime ( string _itemKey ) 
	{
		// The day is shown plus one. For example, 1 day 3 hours left shows "2" and "3", and under
		// 24 hours left shows day "1".
		System.TimeSpan remainEventTime = GameBase.Instance.timeCheckManager.GetRemainEventTime( _itemKey ); 
		
		// Set remain event time label
		// Day + 1 >> for bug
		this.timerInfoLabel.text = string.Format( Localization.Get( this.timeInfoLabelLocalizeKey , true ) , ( remainEventTime.Days + 1 ).ToString() , remainEventTime.Hours.ToString() ); 
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is event time.
	/// </summary>
	/// <value><c>true</c> if this instance is event time; otherwise, <c>false</c>.</value>
	private bool IsPastLimitedDay ( string _itemKey ) 
	{
		// Events is time out? .. is past now return true
		return GameBase.Instance.timeCheckManager.IsAlreadySaveDate( _itemKey ) && GameBase.Instance.timeCheckManager.IsPastLimitedDay( _itemKey , false ); 
	}	
	
	/// <summary>
	/// Saves the show item time.
	/// </summary>
	/// <param name="_itemKey">_item key.</param>
	public void SaveShowItemTime ( string _itemKey , string _durationDate ) 
	{
		// _durationDate must look like "TYPE_VALUE", as in "DAY_3" or "HOUR_12". A string without
		// '_' or with a non-numeric value makes the next line throw.
		string [] durationArr = _durationDate.Split( '_' ); 
		// Duration value
		int durationValue = int.Parse( durationArr[ 1 ] ); 
		
		
		// Any prefix other than DAY or HOUR stays Undefine and is still passed to SaveLimitedDay.
		TimeCheckManager.eTimerType durationType = TimeCheckManager.eTimerType.Undefine; 
		// duration date set
		switch( durationArr[0] )
		{
		case "DAY":
			durationType = TimeCheckManager.eTimerType.Day; 
			break; 
			
		case "HOUR":
			durationType = TimeCheckManager.eTimerType.Hour; 
			break; 
		}
		
		// Check success
		GameBase.Instance.timeCheckManager.SaveLimitedDay( _itemKey , durationType , durationValue , false ); 
	}
}
