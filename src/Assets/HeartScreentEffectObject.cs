/*
 * Prologue heart effect: on Start it plays the "pr_heart" sound and shrinks the mask panel's clip
 * size from maskInitVector, then reports the prologue unit as finished.
 */
using UnityEngine;
using System.Collections;

public class HeartScreentEffectObject : PrologueUnit 
{
	public UIPanel maskPanel;
	public Vector4 maskInitVector;
	public PrologueGroupController groupController;

	public float scaleSpeed = 1f;
    
	void Start () 
	{
        StartHeartEffect();

		AudioController.Play ("pr_heart");
	}

	IEnumerator SetPanelSize()
	{
		Vector4 changingVector = maskInitVector;
		// Steps until both width and height are 100 or less, e.g. 600 by 400 at speed 1 takes 50
		// steps and leaves w at -100.
		while(changingVector.z > 100f
		      || changingVector.w > 100f)
		{
			changingVector.z -= 10f * scaleSpeed;
			changingVector.w -= 10f * scaleSpeed;
			
			maskPanel.clipRange = changingVector;
			yield return new WaitForSeconds(0.01f);
        }

		groupController.SetEndPrologueUnit(true);
	}

	public void StartHeartEffect()
	{
		StartCoroutine (SetPanelSize ());
	}
}
