/*
 * Fetches sprites and textures from asset bundles chosen by BundleManager.BundleName. Each method
 * looks up the bundle, appends .png to the given name, checks that LoadAsset finds the asset, then
 * loads it again to use it. Failures are logged and reported as null, false or an untouched target
 * rather than thrown.
 */
using UnityEngine;

public class RBundleResourceLoadManager : MonoBehaviour
{

    /// <summary>
    /// Holds the bundle from the most recent call; each method overwrites it before use.
    /// </summary>
    private AssetBundle bundle;
    
    public UI2DSprite GetSpriteBundle(string _bundleName, BundleManager.BundleName _bundleType)
    {
        bundle = BundleManager.BundleLogic.getAssetBundle(_bundleType);

        // Example: "icon_gold" becomes "icon_gold.png", the asset name looked up in the bundle.
        string resPath = string.Format("{0}{1}", _bundleName, ".png");

        UI2DSprite sprite;
        if (bundle == null)
        {
            Debug.Log("bundleManager is Null! BundleType : " + _bundleType);
            return null;
        }
        else if (bundle.LoadAsset<Sprite>(resPath) == null)
        {
            Debug.Log("Bundle Resource is Null!");
            return null;
        }
        else
        {
            // Creates a new GameObject named after the asset; the caller owns it and must parent
            // or destroy it.
            sprite = new GameObject(_bundleName).AddComponent<UI2DSprite>();
            sprite.sprite2D = bundle.LoadAsset<Sprite>(resPath);
            return sprite;
        }
    }

    /// <summary>
    /// On success the caller's variable is replaced through ref; on any failure it is left as it
    /// was.
    /// </summary>
    public void SetResourceBundle<T>(ref T _targetObj , string _bundlename , BundleManager.BundleName _bundleType) where T : MonoBehaviour
    {
        bundle = BundleManager.BundleLogic.getAssetBundle(_bundleType);

        string resPath = string.Format("{0}{1}", _bundlename, ".png");

        if (_targetObj == null) {
            Debug.Log("CurTarget is Null");
            return;
        }

        if (bundle == null)
        {
            Debug.Log("bundleManager is Null!!");
            return;
        }
        else if (bundle.LoadAsset<T>(resPath) == null)
        {
            Debug.Log("Bundle Resource is Null!");
            return;
        }
        else
        {
            _targetObj =  bundle.LoadAsset<T>(resPath);
            return;
        }
    }

    /// <summary>
    /// Returns true only when the sprite was assigned. A null target, a missing bundle or a missing
    /// asset each return false.
    /// </summary>
    public bool SetSpriteAsset(UI2DSprite _targetObj, string _bundlename, BundleManager.BundleName _bundleType, bool _isUseMakePixelPerfect = true)
    {
        bundle = BundleManager.BundleLogic.getAssetBundle(_bundleType);

        string resPath = string.Format("{0}{1}", _bundlename, ".png");

        if (_targetObj == null)
        {
            Debug.Log("// CurTarget is Null");
            return false;
        }

        if (bundle == null)
        {
            Debug.Log("// bundleManager is Null!!");
            return false;
        }
        else if (bundle.LoadAsset<Sprite>(resPath) == null)
        {
            Debug.LogFormat("Bundle Resource is Null! : {0} / {1}", _bundleType, resPath);
            return false;
        }
        else
        {
            _targetObj.sprite2D = bundle.LoadAsset<Sprite>(resPath);

            // MakePixelPerfect runs after the assignment so it works from the new sprite.
            if (_isUseMakePixelPerfect)
            {
                _targetObj.MakePixelPerfect();
            }

            return true;
        }
    }

    /// <summary>
    /// Returns null when either the bundle or the texture is missing.
    /// </summary>
    public Texture2D GetTextureAsset(string _bundleName, BundleManager.BundleName _bundleType)
    {
        bundle = BundleManager.BundleLogic.getAssetBundle(_bundleType);

        string resPath = string.Format("{0}{1}", _bundleName, ".png");

        if (bundle == null)
        {
            Debug.Log("// bundleManager is Null!!");
            return null;
        }
        else if (bundle.LoadAsset<Texture2D>(resPath) == null)
        {
            Debug.LogFormat("Bundle Resource is Null! : {0} / {1}", _bundleType, resPath);
            return null;
        }
        else
        {
            return bundle.LoadAsset<Texture2D>(resPath);
        }
    }
}
