/*
 * Title stage of the prologue: it switches the music and, when its animation ends, tells the group
 * controller to advance while keeping this stage active.
 */
using UnityEngine;

public class IntroTitleController : PrologueUnit {

    public PrologueGroupController groupController;

    public void SetChangeMusic() {
        AudioController.PlayMusic("title_theme_a");
    }

    public void EndTitleAni() {
        groupController.SetEndPrologueUnit(true);
    }
}
