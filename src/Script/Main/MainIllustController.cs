/*
 * Controls scrolling illustrations. GetRepeatType maps an illustration slot to a source sprite
 * index. OnEndMovingScrolling moves each ScrollSpriteUnit to its next sprite and replays the
 * scroll tween from the start.
 */
using UnityEngine;

public class MainIllustController : MonoBehaviour
{
    // Field
    public ScrollSpriteUnit[]   scrollSpriteArr;
    public UI2DSprite[]         originSpriteArr;
    public  UITweener           scrollTweener;

    // Method

	void Start ()
    {
	}

    void    InitObj()
    {
        int     cnt = 0;
        for (int i = 0; i < scrollSpriteArr.Length; i++)
        {
            scrollSpriteArr[i].InitScrollSprite(GetRepeatType(i));
            cnt++;
        }
    }

    /// <summary>
    /// Returns the index unchanged while it is below originSpriteArr.Length, and 0 otherwise. For
    /// example, with 3 originals, slots 0 to 2 keep their index and slot 4 gets 0.
    /// </summary>
    public int  GetRepeatType(int _illustIndex)
    {
        int repeatType  = _illustIndex;

        if(_illustIndex >= originSpriteArr.Length)
        {
            repeatType = 0;
        }

        return repeatType;
    }

    public  void    OnEndMovingScrolling()
    {
        for (int i = 0; i < scrollSpriteArr.Length; i++)
        {
            scrollSpriteArr[i].SetScrollNextSprite();
        }
        // Resets before playing forward, so the tween restarts from its first frame each time the
        // scroll ends.
        scrollTweener.ResetToBeginning();
        scrollTweener.PlayForward();
    }
}
