/*
 * Shows this album's entry only when its type differs from the currently selected album type.
 */
using UnityEngine;

public class OtherAlbumUnit : MonoBehaviour
{
	public CommonDefine.eAlbumType thisAlbumType;

    public void SetThisAlbumVisible()
    {
        this.gameObject.SetActive((Singleton<GameBase>.Instance.dataManager.UIdata.curAlbumType != thisAlbumType));
    }
}
