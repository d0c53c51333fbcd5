/*
 * A record layer that shows activeUIObj while enabled and hides it when disabled; SelectDateBoy
 * only returns to the previous layer.
 */
using UnityEngine;

public class RecordEpisodeManager : RLayerController
{
	public GameObject activeUIObj;
	
	public override void DoEnable()
	{
		base.DoEnable();
		activeUIObj.SetActive(true);
	}
	public override void DoDisable()
	{
		base.DoDisable();
		activeUIObj.SetActive(false);
	}
	public void SelectDateBoy()
	{
		GoBackPrevLayer();
	}
}
