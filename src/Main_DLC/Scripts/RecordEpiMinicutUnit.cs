/*
 * One minicut slot. It shows the minicut sprite when opened, or always in test mode; otherwise it
 * shows a per-boy lock sprite from that boy's illustration bundle. Tapping an opened slot shows it
 * through showIllustObj.
 */
using UnityEngine;

public class RecordEpiMinicutUnit : MonoBehaviour
{
	private const string BUNDLE_HEADER = "illust_{0}";
	
	private const string MINICUT_HEADER = "minicut_{0}";
	
	private const string LOCK_HEADER = "minicut_p14_lock_{0}";
	
	public UI2DSprite lockSprite;
	
	public UI2DSprite minicutSprite;
	
	public RecordShowIllustObj showIllustObj;
	
	private bool m_IsOpenedMiniCut = false;
	
	public void SetMiniCutObj(CommonDefine.eCharacterType _boyType, int _minicutNum, bool _isOpenedMinicut)
	{
		m_IsOpenedMiniCut = _isOpenedMinicut;
		if(Singleton<GameBase>.Instance.isTestMode)
		{
			// Test mode opens every slot, whatever the saved state.
			m_IsOpenedMiniCut = true;
		}
		minicutSprite.gameObject.SetActive(m_IsOpenedMiniCut);
		if(m_IsOpenedMiniCut)
		{
			// minicutNum 3 gives "minicut_3", loaded from the minicut bundle.
			string minicutSpriteName = string.Format(MINICUT_HEADER, _minicutNum);
			Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(minicutSprite, minicutSpriteName, BundleManager.BundleName.minicut);
		}
		else
		{
			BundleManager.BundleName bundleName = GetMinicutBundleName(_boyType);
			// boy_1 gives "minicut_p14_lock_boy_1", loaded from bundle "illust_boy_1".
			string lockSpriteName = string.Format(LOCK_HEADER, _boyType.ToString());
			Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(lockSprite, lockSpriteName, bundleName, true);
		}
	}
	
	private BundleManager.BundleName GetMinicutBundleName(CommonDefine.eCharacterType _boyType)
	{
		BundleManager.BundleName bundleName;
		string bundleNameString = string.Format(BUNDLE_HEADER, _boyType.ToString());
		// Throws if BundleName has no member named, for example, "illust_boy_1".
		bundleName = (BundleManager.BundleName) System.Enum.Parse(typeof(BundleManager.BundleName), bundleNameString);
		return bundleName;
	}
	public void OnMinicutBtn()
	{
		if(!m_IsOpenedMiniCut)
		{
			return;
		}
		Debug.Log("========================onMinicutBTN CALL!!");
		// Passes false as the full-illustration flag, so closing hides the illustration.
		showIllustObj.SetIllust(minicutSprite, false);
	}
}
