/*
 * Loads a sprite from an asset bundle onto this GameObject's UI2DSprite whenever the object is
 * enabled, if isSettingEnable is on. The bundle is picked by parsing the serialized bundleType
 * string into BundleManager.BundleName, and the sprite is picked by assetName. The Sound and
 * GameObject cases do nothing.
 */
using UnityEngine;

public class RAssetResourceContents : MonoBehaviour
{
    //번들로 불러오는 리소스의 종류
    [SerializeField]
    private CommonDefine.eLoadResourceType loadType;
    
    //로드 리소스의 종류
    [SerializeField]
    private string bundleType;

    //리소스 이름
    [SerializeField]
    private string assetName;
    
    //리소스를 불러오는 오브젝트
    private GameObject assetObj;

    public bool isSettingEnable;

    /// <summary>
    /// Passed on so the sprite can be resized with MakePixelPerfect after loading.
    /// </summary>
    public bool isUseMakePixelPerfect = true;
    
    /// <summary>
    /// Runs on every enable, so re-enabling the object reloads the sprite.
    /// </summary>
    private void OnEnable()
    {
        Init();
    }


    private void Init()
    {
        assetObj = gameObject;

        if(isSettingEnable)
            LoadAssetResource();
    }

    private void LoadAssetResource()
    {
        switch (loadType)
        {
            case CommonDefine.eLoadResourceType.Sprite:
            {
                LoadSpriteAsset();
                break;
            }
            case CommonDefine.eLoadResourceType.Sound:
            {
                break;
            }
            case CommonDefine.eLoadResourceType.GameObject:
            {
                break;
            }
            default:
            {
                Debug.LogError("Choice type of asset object");
                break;
            }
        }
    }

    private void LoadSpriteAsset()
    {
        if (string.IsNullOrEmpty(bundleType))
        {
            Debug.LogWarningFormat("BundleTypeIsNull!!!! [bundleName : {0}]", assetName);
            return;
        }

        // Enum.Parse needs an exact, case-sensitive member name, and any other string throws
        // ArgumentException.
        BundleManager.BundleName getBundleType = (BundleManager.BundleName)System.Enum.Parse(typeof(BundleManager.BundleName), bundleType);

        // Requires a UI2DSprite component on this same GameObject.
        Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset(assetObj.GetComponent<UI2DSprite>(), assetName, getBundleType,isUseMakePixelPerfect);
    }

    private void LoadSoundAsset()
    {

    }

    private void LoadGameObjectAsset()
    {

    }
}
