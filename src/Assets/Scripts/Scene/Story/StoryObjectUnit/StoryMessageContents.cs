/*
 * One chat bubble in the story message list. It shows only the MessageObj that matches its message
 * type and sizes its collider to its content for drag scrolling.
 */
using UnityEngine;
using CommonDefine;

public class StoryMessageContents : MonoBehaviour
{
    public enum eMessageType
    {
        MyMessage,
        FriendMessage,
        Image_MyMessage,
        Image_FriendMessage,
        Undefine,
    }

    /// <summary>
    /// Indexed by (int)messageType, so the order must follow the enum: MyMessage, FriendMessage,
    /// Image_MyMessage, Image_FriendMessage. Undefine maps to index 4.
    /// </summary>
    public MessageObj[] messageObjs;

    /// <summary>
    /// StoryMessageManager fills the fields below on the template before cloning it.
    /// </summary>
    [HideInInspector]
    public eMessageType messageType;
    [HideInInspector]
    public string message;
    [HideInInspector]
    public string characterName;
    [HideInInspector]
    public string filePath;
    [HideInInspector]
    public eCharacterType characterType;
    [HideInInspector]
    public Vector3 pos;

    public UIDragScrollView dragScroll;
    //collider : item의 너비와 높이를 알기 위함.
    public BoxCollider2D collider;

    private void ResetObjectVisible()
    {
        for (int i = 0; i < messageObjs.Length; i++)
        {
            messageObjs[i].gameObject.SetActive(false);
        }
    }

    public Bounds SetScroll(UIScrollView _scrollView)
    {
        dragScroll.scrollView = _scrollView;

        Bounds widgetBounds = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform);

        // The drag area is set to the measured bubble bounds so it covers the whole bubble.
        collider.size = widgetBounds.size;
        return widgetBounds;
    }

    public void InitObjectType()
    {
        ResetObjectVisible();
        messageObjs[(int)messageType].gameObject.SetActive(true);
        // pos must be set before this call; the bubble is moved there and its content is applied.
        gameObject.transform.localPosition = pos;
        ShowMessage();
    }

    public void ShowMessage()
    {
        messageObjs[(int)messageType].SetObj(message, characterName, filePath, characterType);
    }
}
