/*
 * Passes one character type to every unit in albumUnit, so all of them refresh for that character.
 */
using UnityEngine;

public class RecordDateBoyAlbumManager : MonoBehaviour {

    public RecordDateBoyAlbumUnit[] albumUnit;

    public void SetAlbum(CommonDefine.eCharacterType _boyType) {
        for (int i = 0; i < albumUnit.Length; i++) {
            albumUnit[i].SetAlbumUnit(_boyType);
        }
    }
}
