/*
 * Lists the albums other than the current one each time the list is enabled. Picking one makes it
 * the current album and reloads the album scene.
 */
using UnityEngine;

public class OtherAlbumController : MonoBehaviour
{
    public UIGrid           albumUnitGrid;

    public OtherAlbumUnit[]    albumUnitArr;

	void OnEnable()
    {
        SetUnit();
    }

    /// <summary>
    /// Clearing prevAlbumInfo keeps the album scene's SceneEnable from opening a story page left
    /// from the previous album.
    /// </summary>
    public void OnGoOtherAlbumBtn(OtherAlbumUnit _albumUnit)
    {
        //현재 선택된 구간을 0으로 초기화
        Singleton<GameBase>.Instance.dataManager.UIdata.prevAlbumInfo = null;
        //현재 선택된 앨범의 타입을 저장한다
        Singleton<GameBase>.Instance.dataManager.UIdata.curAlbumType = _albumUnit.thisAlbumType;
        AudioController.Play("paper");
        Singleton<GameBase>.Instance.sceneManager.OnChangeScene(CommonDefine.eScene.Scene_Album);
    }
    private void SetUnit()
    {
        for (int i = 0; i < albumUnitArr.Length; i++)
        {
            albumUnitArr[i].SetThisAlbumVisible();
        }
        albumUnitGrid.repositionNow = true;
    }
}
