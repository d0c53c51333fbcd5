/*
 * A wait-room place layer that, when enabled, reports its place type to the wait room manager so
 * the tab toggles match. DoDisable has an empty body, so the base disable step is not run. Going
 * back resets the remembered place to Undefine.
 */
using UnityEngine;

public class WaitPlaceController : RLayerController
{
	public bool isDefaultTap;
	public WaitPlaceManager.eWaitPlaceType placeType;
	
	public override void DoEnable()
	{
		base.DoEnable();
		
		DoStart();
	}
	
	public override void DoDisable()
	{
	}

	#region DataInit

	public virtual void DoStart()
	{
		WaitRoomSceneManager.Instance.waitRoomManager.InitWaitPlace(placeType);
	}

	#endregion

	public override void GoBackPrevLayer()
	{
		base.GoBackPrevLayer();

		Singleton<GameBase>.Instance.dataManager.UIdata.lastWaitRoomType = WaitPlaceManager.eWaitPlaceType.Undefine;
	}
}
