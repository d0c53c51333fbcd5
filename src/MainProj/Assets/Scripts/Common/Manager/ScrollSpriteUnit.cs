/*
 * Shows one illustration copied from MainIllustController.originSpriteArr and can step to the next
 * one by index.
 */
using UnityEngine;

public class ScrollSpriteUnit : MonoBehaviour {
    public UI2DSprite illustSprite;
    public MainIllustController illustCtrl;

    private int m_IllustIndex;

    public void InitScrollSprite(int _illustIndex)
    {
        m_IllustIndex = _illustIndex;
        SetIllust(_illustIndex);
    }

    private void SetIllust(int _illustIndex)
    {
        illustSprite.sprite2D = illustCtrl.originSpriteArr[_illustIndex].sprite2D;
        
        Debug.LogFormat("illustIndex : {0}\t/\tillustName : {1}", _illustIndex, illustSprite.sprite2D.name);
    }

    public void SetScrollNextSprite()
    {
        // GetRepeatType decides the actual next index from index + 1. If InitScrollSprite was
        // never called, stepping starts from 0 + 1.
        m_IllustIndex = illustCtrl.GetRepeatType(m_IllustIndex + 1);

        Debug.Log("SetScrollNextSprite call!! :"+m_IllustIndex);
        SetIllust(m_IllustIndex);
    }
}
