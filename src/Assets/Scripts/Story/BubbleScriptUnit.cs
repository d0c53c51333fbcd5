/*
 * Configures a speech bubble. The sprite is named from the bubble type's enum name, the bubble is
 * scaled on x and y, and the text and font size are set.
 */
using UnityEngine;

public class BubbleScriptUnit : MonoBehaviour
{
    private const string BUBBLE_NAME = "prologue_txtbox_{0}";

    public UILabel scriptLabel;
    public UISprite bubbleSprite;

    public UITweener[] tweenerArr;

    public void SetBubble(string _script, StoryBubbleScript.eBubbleType _bubbleType, float _bubbleScale, int _fontSize)
    {
        this.bubbleSprite.spriteName = string.Format(BUBBLE_NAME, _bubbleType.ToString());
        // z stays at 1, so only width and height change.
        this.bubbleSprite.transform.localScale = new Vector3(_bubbleScale, _bubbleScale, 1);
        this.scriptLabel.text = _script;
        this.scriptLabel.fontSize = _fontSize;
    }
}
