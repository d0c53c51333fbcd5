/*
 * Shows one boy and a localized line from the album induce data, then sends the player to the
 * memory album. SetInduceInfo takes a pending index from UI data, clears it, and uses it to pick
 * an entry, spawn that boy's object and set the label.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlbumInduceInfo
{
	public string InduceIndex = string.Empty;
	public string ShowCharacterType = string.Empty;
	public string MentKey = string.Empty;
}

public class AlbumInducePop : RPopupController 
{
	public GameObject boyRoot;
	public UILabel induceInfoLabel;
	
	List<AlbumInduceInfo> induceInfoList = new List<AlbumInduceInfo>();
	
	/// <summary>
	/// Called when [open popup].
	/// </summary>
	public override void OnOpenPopup ()
	{
		base.OnOpenPopup ();
		
		SetInduceInfo();
	}
	
	private void SetInduceInfo()
	{
		int index = GameBase.Instance.dataManager.UIdata.albumInduceIndex;
		// The index is reset to -1 before it is used, so each request is consumed once;
		// MyRoomContents opens this popup only while the index is zero or more.
		GameBase.Instance.dataManager.UIdata.albumInduceIndex = -1;
		
		induceInfoList = XmlParser.Read<AlbumInduceInfo> ( "Datas/AlbumInduceData" , false , false , false );
		
		// The index must be a valid position in the list read from Datas/AlbumInduceData, or the
		// lookup throws.
		string boyType = induceInfoList[index].ShowCharacterType;
		string key = induceInfoList[index].MentKey;
		
		// ShowCharacterType must match an eCharacterType member name exactly, or Enum.Parse
		// throws.
		CommonDefine.eCharacterType eBoyType = (CommonDefine.eCharacterType) System.Enum.Parse ( typeof( CommonDefine.eCharacterType ) , boyType );
		
		BoyObjectUnit boyObject = Instantiate( GameBase.Instance.dataManager.characterData.GetBoyObjectUnit( eBoyType ) );
		boyObject.transform.parent = boyRoot.transform;
		boyObject.transform.localPosition = Vector3.zero;
		boyObject.transform.localScale = Vector3.one;
		boyObject.SetPose( CommonDefine.eBoyPoseType.Pose_WholeBody , false );
		
		induceInfoLabel.text = Localization.Get( key , true );
	}
	
	public void OnGoAlbum()
	{
		WaitRoomSceneManager.Instance.myRoomContents.OnMemoryAlbum();
		OnClosePopup();
	}
}
