/*
 * Sets one character's profile sprite and point text. Undefine falls back to the current story boy
 * from storyData.
 */
using System;
using UnityEngine;

public class LikePointUpUnit : MonoBehaviour
{
    private const string PROFILE_SPRITE_HEADER = "profile_p15_{0}";

    public UISprite boySprite;
    public UILabel pointLabel;

    public void SetUnit(CommonDefine.eCharacterType _boyType, int _pointValue)
    {
        if (_boyType.Equals(CommonDefine.eCharacterType.Undefine))
        {
            _boyType = Singleton<GameBase>.Instance.dataManager.storyData.curStoryBoy;
        }

        // The sprite name uses the enum's name, not its number: "profile_p15_" followed by that
        // name.
        this.boySprite.spriteName = string.Format(PROFILE_SPRITE_HEADER, _boyType);
        this.pointLabel.text = _pointValue.ToString();
    }
}
