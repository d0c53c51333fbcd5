/*
 * Runs prologue stages one after another. Start hides every stage and shows the first. Each stage
 * calls SetEndPrologueUnit when it is done, which keeps it active or hides it, moves the index on
 * and shows the next stage. After the last stage it asks the story scene to move to the next page.
 */
using UnityEngine;

public class PrologueGroupController : StoryObjectUnit {

    private enum ePrologueType {
        Start,
        Title,
        HeartScreenEffect,
        MAXCOUNT,
        Undefine,
    }

    public PrologueUnit[] prologueUnitArr;

    private int m_CurPrologueIndex;

    private void Start() {
        SetBGM();
        InitPrologueUnit();
        SetPrologueIndex();
    }

    private void SetBGM() {
    }
    
    private void InitPrologueUnit() {
        m_CurPrologueIndex = 0;
        for (int i = 0; i < prologueUnitArr.Length; i++) {
            prologueUnitArr[i].gameObject.SetActive(false);
        }
    }

    private void SetPrologueIndex() {
        // This also covers an empty array, which goes straight to the next page.
        if (m_CurPrologueIndex >= prologueUnitArr.Length) {
            StorySceneManager.Instance.OnNextEpisodePageBtn( );
            return;
        }

        prologueUnitArr[m_CurPrologueIndex].gameObject.SetActive(true);
    }

    public void SetEndPrologueUnit(bool _isActiveCurObj) {
        // Passing true leaves the finished stage active; false hides it.
        prologueUnitArr[m_CurPrologueIndex].gameObject.SetActive(_isActiveCurObj);
        m_CurPrologueIndex++;

        SetPrologueIndex();
    }
}
