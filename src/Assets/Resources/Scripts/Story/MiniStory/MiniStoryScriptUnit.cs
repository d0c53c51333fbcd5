/*
 * One character slot in a mini story, driven only by static events that it subscribes to while
 * enabled. A show event activates the slot whose curTransIndex matches and sets its sprite and
 * current character. A speech event shows the bubble only on the slot that holds the speaking
 * character. Next and reset events clear the slot. Every clear puts the current character back to
 * Undefine, so an empty slot ignores speech events unless the speaker is Undefine.
 */
using UnityEngine;

public class MiniStoryScriptUnit : MonoBehaviour {

    private const string CHARACTER_SPRITE_NAME_HEADER = "SD_{0}";

    private CommonDefine.eCharacterType m_CurCharacterType = CommonDefine.eCharacterType.Undefine;

    public UILabel speechBubbleLabel;

    public UISprite characterSprite;

    public int curTransIndex;

    public GameObject enableRoot;

    public GameObject speechBubbleObject;

    public UITweener speechTweenAni;

    private void OnEnable( ) {
        EventManager.EVENT_MINISTORY_SPEECH_CHARACTER += OnEventSpeechCharacter;
        EventManager.EVENT_MINISTORY_SHOW_CHARACTER += OnEventShowCharacter;
        EventManager.EVENT_MINISTORY_NEXT_BTN += OnEventNextScript;
        EventManager.EVENT_MINISTORY_RESET_CHARACTER += OnEventResetCharacter;
    }

    /// <summary>
    /// Unsubscribing on disable keeps inactive or destroyed slots from receiving the static events.
    /// </summary>
    private void OnDisable( ) {
        EventManager.EVENT_MINISTORY_SPEECH_CHARACTER -= OnEventSpeechCharacter;
        EventManager.EVENT_MINISTORY_SHOW_CHARACTER -= OnEventShowCharacter;
        EventManager.EVENT_MINISTORY_NEXT_BTN -= OnEventNextScript;
        EventManager.EVENT_MINISTORY_RESET_CHARACTER -= OnEventResetCharacter;
    }

    private void OnEventNextScript() {
        ResetCharacterState( );
    }

    private void OnEventResetCharacter() {
        ResetCharacterState( );
    }

    private void OnEventShowCharacter(int _showTransIndex, CommonDefine.eCharacterType _showCharacterType) {
        if (curTransIndex.Equals(_showTransIndex)) {
            enableRoot.SetActive(true);

            m_CurCharacterType = _showCharacterType;
            characterSprite.spriteName = string.Format(CHARACTER_SPRITE_NAME_HEADER, _showCharacterType.ToString());
        }

        // This runs for every slot, matched or not; unmatched slots just resize the sprite they
        // already have.
        characterSprite.MakePixelPerfect( );
    }

    private void OnEventSpeechCharacter(CommonDefine.eCharacterType _speechCharacter, string _script) {
        if (m_CurCharacterType.Equals(_speechCharacter)) {
            SetSpeechCharacter(_speechCharacter, _script);
        }
    }

    private void SetSpeechCharacter(CommonDefine.eCharacterType _speechCharacter, string _script) {
        speechBubbleObject.SetActive(true);
        speechTweenAni.enabled = true;
        speechTweenAni.PlayForward( );
        // The placeholders "UserName" and "FullName" in the script text are replaced with the
        // results of GetUserName(false) and GetUserName(true).
        speechBubbleLabel.text = _script.Replace("UserName", GameBase.Instance.dataManager.characterData.GetUserName(false)).Replace("FullName", GameBase.Instance.dataManager.characterData.GetUserName(true));
    }

    private void ResetCharacterState() {
        m_CurCharacterType = CommonDefine.eCharacterType.Undefine;
        speechBubbleObject.SetActive(false);
        enableRoot.SetActive(false);
        speechTweenAni.enabled = false;
        // Disabling and rewinding the tween lets the next SetSpeechCharacter replay the bubble
        // animation from its start.
        speechTweenAni.ResetToBeginning( );
    }
}
