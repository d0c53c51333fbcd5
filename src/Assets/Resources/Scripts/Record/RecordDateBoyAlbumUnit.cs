/*
 * Shows one illustration slot of a character's album, either the unlocked image or the locked
 * placeholder, loaded from an asset bundle whose name comes from the character type. SetAlbumUnit
 * must run before OnSelectIllust. OnSelectIllust reads the open flag, character and bundle that
 * SetAlbumUnit stores, and it opens the full-size view only when the slot is unlocked.
 */
using UnityEngine;

public class RecordDateBoyAlbumUnit : MonoBehaviour {

    /// <summary>
    /// The values double as indexes into illustArr and illustFileName, so both arrays need the Lock
    /// entry at 0 and the Open entry at 1.
    /// </summary>
    private enum eIllustType {
        Lock,
        Open,
        MAXCOUNT,
        Undefine,
    }
    private const string BUNDLE_HEADER = "illust_{0}";

    public UI2DSprite[] illustArr;

    public string[] illustFileName;

    public CommonDefine.eScriptType illustType;

    public string fullIllustFileNameHeader;

    public RecordShowIllustObj showIllustObj;

    public bool isShowEndingBtn;

    private bool m_IsOpenStory;

    private CommonDefine.eCharacterType m_CurCharacterBoy;

    private BundleManager.BundleName m_CurBundleType;

    public void SetAlbumUnit(CommonDefine.eCharacterType _boyType ) {
        //스토리 오픈 여부
        m_IsOpenStory = GameBase.Instance.dataManager.storyData.IsOpenIllust(illustType, _boyType.ToString());

        // Test mode unlocks every slot regardless of saved progress.
        if (GameBase.Instance.isTestMode) {
            m_IsOpenStory = true;
        }

        m_CurCharacterBoy = _boyType;
        string bundleName = string.Format(BUNDLE_HEADER, _boyType);
        // Enum.Parse throws if no BundleName member matches "illust_" plus the type name.
        m_CurBundleType = (BundleManager.BundleName)System.Enum.Parse(typeof(BundleManager.BundleName), bundleName);
        // Only the Open sprite object is toggled here; the Lock sprite's active state is left as
        // it is.
        illustArr[(int)eIllustType.Open].gameObject.SetActive(m_IsOpenStory);
        
        if (m_IsOpenStory) {
            SetOpenIllust(m_CurBundleType);
        }
        else {
            SetLockIllust(m_CurBundleType);
        }
    }

    private void SetOpenIllust(BundleManager.BundleName _bundleType) {
        GameBase.Instance.bundleManager.SetSpriteAsset(illustArr[(int)eIllustType.Open], illustFileName[(int)eIllustType.Open], _bundleType);
    }

    private void SetLockIllust(BundleManager.BundleName _bundleType) {
        GameBase.Instance.bundleManager.SetSpriteAsset(illustArr[(int)eIllustType.Lock], illustFileName[(int)eIllustType.Lock], _bundleType);
    }

    public void OnSelectIllust() {
        if (!m_IsOpenStory) {
            return;
        }

        // The header is a format string filled with the type's enum value plus one, so the first
        // enum member gives 1.
        string fullName = string.Format(fullIllustFileNameHeader, (int)m_CurCharacterBoy+1);
        showIllustObj.gameObject.SetActive(true);
        showIllustObj.SetIllust(m_CurBundleType, fullName, true, isShowEndingBtn);
    }
}
