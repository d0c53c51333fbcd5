/*
 * Story unit that shows one text line in a label; its next button asks StorySceneManager to
 * advance to the next episode page.
 */
using UnityEngine;

public class StoryBoxMentObject : StoryObjectUnit {

    public UILabel mentLabel = null;

    public void SetMent(string _ment)
    {
        mentLabel.text = _ment;
    }

    // 넘기기 버튼 클릭 시
    public void OnNext()
    {
        StorySceneManager.Instance.OnNextEpisodePageBtn(false, -1);
    }
}
