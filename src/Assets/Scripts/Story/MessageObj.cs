/*
 * Fills whichever optional labels and sprites are assigned and skips null ones. The message and
 * name text pass through ScriptTagToUserName. anchorLabel receives the same converted message as
 * messageLabel. The profile sprite is chosen from the character type's enum name.
 */
using System;
using UnityEngine;

public class MessageObj : MonoBehaviour 
{
    public UILabel messageLabel;
    public UILabel nameLabel;
    public UISprite imageMessageSprite;
    public UISprite profileImageSprite;
    public UILabel anchorLabel;

    public void SetObj(string _message, string _name, string _spriteName, CommonDefine.eCharacterType _characterType)
    {
        if (this.anchorLabel != null)
        {
            this.anchorLabel.text = this.ScriptTagToUserName(_message);
        }

        if (this.messageLabel != null)
        {
            this.messageLabel.text = this.ScriptTagToUserName(_message);
        }

        if (this.nameLabel != null)
        {
            this.nameLabel.text = this.ScriptTagToUserName(_name);
        }

        if (this.imageMessageSprite != null)
        {
            this.imageMessageSprite.spriteName = _spriteName;
            // MakePixelPerfect resizes the sprite widget to the sprite's native size after the
            // name changes.
            this.imageMessageSprite.MakePixelPerfect();
        }

        if (this.profileImageSprite != null)
        {
            this.profileImageSprite.spriteName = string.Format("profile_p15_{0}", _characterType.ToString());
            this.profileImageSprite.MakePixelPerfect();
        }
    }

    private string ScriptTagToUserName(string _scriptTag)
    {
        var changeString = _scriptTag.Replace("UserName",
                                              Singleton<GameBase>.Instance.dataManager.characterData.GetUserName())
                                      .Replace("FullName",
                                                Singleton<GameBase>.Instance.dataManager.characterData.GetUserName(true));

        return changeString;
    }
}
