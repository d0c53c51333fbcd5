using UnityEngine;
using standardDefine = CommonDefine;

/// <summary>
/// My room contents.
/// </summary>
public class MyRoomContents : WaitPlaceController 
{
	/// <summary>
	/// CheckOpenForceTap sends a member name through SendMessage, so every member except Undefine
	/// needs a public method of the same name on this object.
	/// </summary>
	public enum eOpenTapType
	{
		OnGotYa , 
		OnDecoItem , 
		OnMemoryBox , 
		OnMiniStory , 
		OnMemoryAlbum , 
		Undefine , 
	}
	
	/// <summary>
	/// The girl unit.
	/// </summary>
	public GirlObjectUnit girlUnit;
	
	/// <summary>
	/// The album select popup.
	/// </summary>
	public MemoryAlbumSelectPop albumSelectPop;
	
	/// <summary>
	/// The my room deco manager.
	/// </summary>
	public MyRoomDecoManager myRoomDecoManager; 

	// girl unit instance;
	private GirlObjectUnit m_GirlUnit;
	
	// girl unit root
	public GameObject girlRoot; 

	public GameObject openMark;
	
	public AlbumInducePop albumInducePop;
	
	private const string FIRST_CHECK_KEY = "MyRoomFirst";

	/// <summary>
	/// Starts this instance.
	/// </summary>
	public override void DoStart ()
	{
		base.DoStart (); 
		
		this.CheckFirstTime();
		
		// 강제로 창을 여는 곳이 존재.. 
		this.CheckOpenForceTap ();
		
		// init girl object unit
		this.InitGirlObject (); 
		
		// Added on every DoStart and removed in DoDisable; two DoStarts without a DoDisable
		// between them attach the handler twice.
		EventManager.EVENT_OPEN_ALBUM_STORY += EventOpenAlbumStory;
		
		CheckOpenMark();
		
		CheckAlbumInducePop();
	}
	
	private void CheckAlbumInducePop()
	{
		// A negative albumInduceIndex means no induce popup is pending.
		if( GameBase.Instance.dataManager.UIdata.albumInduceIndex >= 0 )
		{
			GameBase.Instance.popupManager.OpenPopupForce( albumInducePop, false );
		}
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	public override void DoDisable ()
	{
		base.DoDisable (); 
		
		EventManager.EVENT_OPEN_ALBUM_STORY -= EventOpenAlbumStory;
	}
	
	private void EventOpenAlbumStory()
	{
		this.openMark.SetActive( true );
	}
	
	private void CheckOpenMark()
	{
		this.openMark.SetActive( GameBase.Instance.dataManager.UIdata.GetNewAlbumStory() );
	}

	private void CheckFirstTime()
	{
		// Only the exact string "true" marks a visited room. The default "false" or any other
		// value counts as a first visit.
		if( GameBase.Instance.dataManager.GetLocalData( FIRST_CHECK_KEY ,"false" ).Equals( "true" ) )
		{
			return;
		}
		
		GameBase.Instance.dataManager.SaveLocalData( FIRST_CHECK_KEY , "true" );
		
		GameBase.Instance.dataManager.UIdata.ShowMyRoomFirstAlert();
	}
	
	/// <summary>
	/// Checks the open force tap.
	/// </summary>
	private void CheckOpenForceTap ()
	{
		// Reset to Undefine after sending, so a forced tab opens only once.
		if( GameBase.Instance.dataManager.UIdata.openForceTapType != eOpenTapType.Undefine )
		{
			this.gameObject.SendMessage( GameBase.Instance.dataManager.UIdata.openForceTapType.ToString() ); 
			GameBase.Instance.dataManager.UIdata.openForceTapType = eOpenTapType.Undefine;
		}
	}
	
	
	private void InitGirlObject ()
	{
		// The girl instance is created once and reused. Pose and emotion are reapplied on every
		// call.
		if( this.m_GirlUnit == null )
		{
			this.m_GirlUnit = Instantiate( this.girlUnit ); 

			this.m_GirlUnit.transform.parent = this.girlRoot.transform;
			this.m_GirlUnit.transform.localPosition = Vector3.zero;
			this.m_GirlUnit.transform.localScale = Vector3.one;
		}

		this.m_GirlUnit.SetChangeGirlPose ( standardDefine.eGirlLookType.NowLook , standardDefine.eCouplePoseType.Normal , standardDefine.eOldType.Default );
		this.m_GirlUnit.SetEmotion ( (int)standardDefine.eEmotionType.Smile );
	}
	
	
	public void OnDecoItem ()
	{
		myRoomDecoManager.OnShowDecoCabinet();	
	}
	
	
	// 트레이너(주인공이 불려짐)
	public void OnGotYa () 
	{
		GameBase.Instance.sceneManager.OnChangeScene( standardDefine.eScene.Scene_Gotya , true );
	}
	
	/// <summary>
	/// Ons the memory storage.
	/// 
	/// 스토리를 바로 볼 수 있게 해주자
	/// 
	/// </summary>
	public void OnMemoryBox () 
	{
		// 선택 값을 none으로
		GameBase.Instance.dataManager.UIdata.selectRecordTapBoy = standardDefine.eCharacterType.Undefine; 
		GameBase.Instance.sceneManager.OnChangeScene( standardDefine.eScene.Scene_Record , true );
	}
	
	/// <summary>
	/// Ons the mini story.
	/// </summary>
	public void OnMiniStory () 
	{	
		GameBase.Instance.sceneManager.OnChangeScene( standardDefine.eScene.Scene_MiniStory , true );
	}

	public void OnMemoryAlbum ()
	{
		GameBase.Instance.popupManager.OpenPopupForce( this.albumSelectPop , false ); 
		
		// 확인 했으니 아이콘 업데이트
		this.openMark.SetActive( false );
	}
}
