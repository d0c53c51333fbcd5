/*
 * Receives animation events from the title animation: it plays named sounds and passes the end and
 * music-change events to the parent title controller, which must be assigned.
 */
using UnityEngine;

public class PrologueAniController : MonoBehaviour {

    public IntroTitleController _parentObj;

    public void PlayPushSound() {
        AudioController.Play("prologue_title1");
    }

    public void PlayKickSound() {
        AudioController.Play("prologue_title2");
    }

    public void PlayNewVersionSound() {
        AudioController.Play("wink");
    }

    public void EndTitleAni() {
        _parentObj.EndTitleAni( );
    }

    public void ChangeMusic() {
        _parentObj.SetChangeMusic( );
    }
}
