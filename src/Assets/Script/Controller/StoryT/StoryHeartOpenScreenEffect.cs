/*
 * Screen effect that, once enabled, waits delayTime, then grows the mask panel's clip size from 1
 * toward the set size, then hides itself and moves the story to the next episode page.
 */
using UnityEngine;
using System.Collections;

public class StoryHeartOpenScreenEffect : StoryObjectUnit {
	
	public UIPanel		maskPanel;				// 마스크 패널.
	public Vector4		maskInitVector;			// 마스크 초기 벡터.
	public float		delayTime;				// 출력 딜레이 타임.
	public float		scaleSpeed = 1f;		// 스케일 스피드.
	
	private void OnEnable()
	{
		StartHeartEffect();
	}
	
	private IEnumerator SetPanelSize()
	{
		Vector4 changingVector = new Vector4(maskInitVector.x, maskInitVector.y, 1, 1);
		// Runs until both width and height reach their targets, so either may overshoot by up to
		// one step of 10 times scaleSpeed.
		while(changingVector.z < maskInitVector.z || changingVector.w < maskInitVector.w)
		{	
			changingVector.z += 10 * scaleSpeed;
			changingVector.w += 10 * scaleSpeed;
			
			maskPanel.clipRange = changingVector;
			
			yield return new WaitForSeconds(0.01f);
		}
		
		// 오브젝트 비 활성화 시키기.
		gameObject.SetActive(false);
		StorySceneManager.Instance.OnNextEpisodePageBtn();
	}
	
	public void StartHeartEffect()
	{
		StartCoroutine(DelayTimer());
	}
	
	private IEnumerator DelayTimer()
	{
		float timer = 0;
		
		while(delayTime > timer)
		{
			yield return new WaitForSeconds(delayTime);
			timer += delayTime;
		}
			
		StartCoroutine(SetPanelSize());
	}
}
