/*
 * A puzzle piece tied to one character. SetPuzzle hides it when the chapter shows that character
 * by default or its story was already bought. While enabled it listens for EVENT_OPEN_PUZZLE; when
 * the event names its character it plays its tween and opens that story.
 */
using UnityEngine;

public class AlbumPuzzleUnit : MonoBehaviour
{
    public CommonDefine.eCharacterType _puzzleCharacterType = CommonDefine.eCharacterType.cDefault;
    public UITweener diableTweener;

    private void OnEnable()
    {
        diableTweener.enabled = false;
        // Paired with the removal in OnDisable, so only enabled pieces react and re-enabling does
        // not subscribe twice.
        EventManager.EVENT_OPEN_PUZZLE += OnBuyStoryEvent;
    }

    private void OnDisable()
    {
        EventManager.EVENT_OPEN_PUZZLE -= OnBuyStoryEvent;
    }

    private void OnBuyStoryEvent(CommonDefine.eCharacterType _characterType)
    {
        if (System.Object.Equals(_characterType, _puzzleCharacterType))
        {
            ShowDisablePuzzleEffect();
            AlbumSceneManager.Instance.OpenStory(_characterType);
        }
    }

    private void ShowDisablePuzzleEffect()
    {
        diableTweener.enabled = true;
        diableTweener.ResetToBeginning();
        diableTweener.PlayForward();
    }

    public void SetPuzzle(int _chapterNum)
    {
        AlbumChapterInfo curSelectAlbumInfo = AlbumSceneManager.Instance.curSelectAlbumInfo;
        if (IsContainShowCharacter(curSelectAlbumInfo.DefaultShowCharacter))
        {
            gameObject.SetActive(false);
            return;
        }
        // Bought state is keyed by album type, chapter and character. A missing entry reads as
        // "false", and Convert.ToBoolean throws on any text other than true or false.
        string storyBuyDataKey = string.Format("ISBuyAlbumStory_{0}_{1}_{2}", Singleton<GameBase>.Instance.dataManager.UIdata.curAlbumType, _chapterNum, _puzzleCharacterType);
        string buyState = Singleton<GameBase>.Instance.dataManager.GetData(storyBuyDataKey, "false");
        gameObject.SetActive(!System.Convert.ToBoolean(buyState));
    }

    public bool IsContainShowCharacter(string _showCharInfo)
    {
        // Split does not trim, so an entry with a space after the comma never matches.
        string[] showCharArr = _showCharInfo.Split(',');

        for(int i = 0; i < showCharArr.Length; i++)
        {
            string showChar = showCharArr[i];
            if (string.Equals(showChar, _puzzleCharacterType.ToString()))
                return true;
        }

        return false;
    }
}
