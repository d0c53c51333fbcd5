/*
 * Passes the chapter number to every AlbumPuzzleUnit so each one decides whether its piece stays
 * visible.
 */
using UnityEngine;

public class AlbumPuzzleController : MonoBehaviour
{
    public CommonDefine.eAlbumType albumType;
    public AlbumPuzzleUnit[] puzzleUnit;
    public void SetPuzzle(int _chapterNum)
    {
        for (int i = 0; i < puzzleUnit.Length; i++)
        {
            puzzleUnit[i].SetPuzzle(_chapterNum);
        }
    }
}
