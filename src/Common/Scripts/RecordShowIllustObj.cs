/*
 * A layer that shows an illustration and plays its intro tweens. Both SetIllust overloads set the
 * illustration type, assign the sprite (directly or through the bundle manager) and then replay
 * the tweens. For a full illustration, closing toggles the overlay UI tweens; otherwise closing
 * hides the illustration root.
 */
using UnityEngine;

public class RecordShowIllustObj : RLayerController
{
	public UITweener[] illustTweener;
	public UI2DSprite illust;
	public GameObject illustRoot;
	public GameObject illustShowGroup;
	public GameObject illustTipGroup;
	public UITweener[] illustUITweener;
	private bool m_isFullIllust = false;
	/// <summary>
	/// Starts true, so the first close on a full illustration hides the overlay UI.
	/// </summary>
	private bool m_IsUIShow = true;
	
	public GameObject showEndingBtn;
	
	public UIGrid btnGrid;
	
	public override void DoEnable()
	{
		base.DoEnable();
	}
	
	public void SetIllust(UI2DSprite _sprite, bool _isFullIllust)
	{
		SetIllustType(_isFullIllust);
		
		illust.sprite2D = _sprite.sprite2D;
		illust.MakePixelPerfect();
		
		ShowAni();
	}
	
	public void SetIllust(BundleManager.BundleName _bundleType, string _bundleName, bool _isFullIllust, bool _isShowEndingBtn = false)
	{
		SetIllustType(_isFullIllust);
		
		showEndingBtn.SetActive(_isShowEndingBtn);
		btnGrid.repositionNow = true;
		
		Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(illust, _bundleName, _bundleType, true);
		
		ShowAni();
	}
	
	private void SetIllustType(bool _isFullIllust)
	{
		illustRoot.SetActive(true);
		m_isFullIllust = _isFullIllust;
		illustTipGroup.SetActive(m_isFullIllust);
	}
	
	private void ShowAni()
	{
		Debug.Log("==========ShowAni");
		illustRoot.SetActive(true);
		illustShowGroup.SetActive(true);
		for(int i = 0; i < illustTweener.Length; i++)
		{
			// Resetting before PlayForward restarts the show animation on every call.
			illustTweener[i].ResetToBeginning();
			illustTweener[i].PlayForward();
		}
	}
	
	public void OnCloseIllust()
	{
		if(m_isFullIllust)
		{
			VisibleUI();
		}
		else
		{
			illustRoot.SetActive(false);
		}
	}
	
	private void VisibleUI()
	{
		// Toggles on each call: the first call sets it to false and plays the UI tweens forward,
		// and the next call plays them in reverse.
		m_IsUIShow = !m_IsUIShow;
		if(m_IsUIShow)
		{
			for(int i = 0; i < illustUITweener.Length; i++)
			{
				illustUITweener[i].PlayReverse();
			}
		}
		else
		{
			for(int i = 0; i < illustUITweener.Length; i++)
			{
				// Enabling each tweener before PlayForward makes sure it runs.
				illustUITweener[i].enabled = true;
				illustUITweener[i].PlayForward();
			}
		}
	}
	
	public void OnCloseFullIllust()
	{
		illustRoot.SetActive(false);
	}
}
