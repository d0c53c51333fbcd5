/*
 * Builds a scrolling chat log of story messages. Each SetObject call clones the
 * StoryMessageContents template and stacks the clone below the last bubble. Once the log is taller
 * than the panel's view, the panel scrolls to show the newest bubble. OnResetPage destroys the
 * bubbles and rewinds the panel, and the root stays hidden until the first message arrives.
 */
using UnityEngine;
using CommonDefine;
using System.Collections.Generic;

public class StoryMessageManager : ObjectManager
{
    public float paddingY;
    private int instantiateIndex = -1;

    public GameObject messageListRoot;

    public UIPanel scrollPanel;

    /// <summary>
    /// Template whose public fields are set before each Instantiate. Unity serializes public
    /// fields, including HideInInspector ones, so each clone carries those values.
    /// </summary>
    public StoryMessageContents messageContents;
    
    /// <summary>
    /// Bubbles in display order; the last entry anchors the position of the next one.
    /// </summary>
    List<StoryMessageContents> contentsList = new List<StoryMessageContents>();
    private float contentsSize_Y;

    public UIScrollView scrollView;// : 스크롤 동작 전체를 관리

    public override void InitObj()
    {
        base.InitObj();
        // Stays hidden until SetObject receives the first message.
        m_ObjRoot.SetActive(false);
    }

    public override void OnResetPage()
    {
        base.OnResetPage();

        // Panel position and clip offset are both reset to zero so the emptied log starts at the
        // top.
        DestroyMessage();
        scrollPanel.transform.localPosition = Vector3.zero;
        scrollPanel.clipOffset = Vector2.zero;
    }

    private void DestroyMessage()
    {
        foreach (Transform _child in messageListRoot.transform)
        {
            // Destroy takes effect at the end of the frame, while the list is cleared at once.
            Destroy(_child.gameObject);
        }
        contentsList.Clear();
    }

    public void SetObject(eStoryObjectType _objType, string _message, string _name, string _filePath, eCharacterType _characterType)
    {
        if (!m_ObjRoot.activeSelf)
        {
            m_ObjRoot.SetActive(true);
        }
        switch (_objType)
        {
            case eStoryObjectType.Message_Me:
                {
                    MakeMessageContents(StoryMessageContents.eMessageType.MyMessage, _message, _name, _filePath, _characterType);
                }
                break;
            case eStoryObjectType.Message_Friend:
                {
                    MakeMessageContents(StoryMessageContents.eMessageType.FriendMessage, _message, _name, _filePath, _characterType);
                }
                break;
            // Image messages pass no text, and any object type not listed here adds nothing.
            case eStoryObjectType.Message_Image_Me:
                {
                    MakeMessageContents(StoryMessageContents.eMessageType.Image_MyMessage, string.Empty, _name, _filePath, _characterType);
                }
                break;
            case eStoryObjectType.Message_Image_Friend:
                {
                    MakeMessageContents(StoryMessageContents.eMessageType.Image_FriendMessage, string.Empty, _name, _filePath, _characterType);
                }
                break;
        }
    }

    /// <summary>
    /// Recomputes the total height from every bubble's current bounds, so heights of 120, 80 and
    /// 200 give 400.
    /// </summary>
    private float GetContentsSizeY()
    {
        float value = 0;

        for (int i = 0; i < contentsList.Count; i++)
        {
            Bounds boundSize = NGUIMath.CalculateRelativeWidgetBounds(contentsList[i].transform);

            value += boundSize.size.y;            
        }

        return value;
    }

    private void MakeMessageContents(StoryMessageContents.eMessageType _messageType, string _message, string _name, string _filePath, eCharacterType _characterType)
    {
        messageContents.messageType = _messageType;
        messageContents.message = _message;
        messageContents.characterName = _name;
        messageContents.filePath = _filePath;
        messageContents.characterType = _characterType;

        StoryMessageContents content = Instantiate(messageContents);
        content.transform.parent = messageListRoot.transform;
        // Scale is reset after reparenting so the new parent's transform does not rescale the
        // bubble.
        content.transform.localScale = Vector3.one; ;

        content.SetScroll(scrollView);

        float yPos = 0;
        Bounds boundSize = new Bounds();        
        // Each bubble is stacked under the previous one at the previous y minus the previous
        // height. A first bubble at 0 with height 120 puts the second at -120, and an 80-high
        // second puts the third at -200.
        if (contentsList.Count != 0)
        {
            StoryMessageContents beforeContents = contentsList[contentsList.Count - 1];

            boundSize = NGUIMath.CalculateRelativeWidgetBounds(beforeContents.transform);            
            yPos = beforeContents.transform.localPosition.y - boundSize.size.y;
            contentsSize_Y += boundSize.size.y;

            content.pos = new Vector3(0, yPos, 0);
        }
        else
        {
            content.pos = new Vector3(0, 0, 0);
        }

        content.InitObjectType();
        contentsList.Add(content);

        Vector2 clipOffsetSize = scrollPanel.clipOffset;
        Vector3 panelPos = scrollPanel.transform.localPosition;

        // This runs only when the content overflows the view. With a view height of 600 and a
        // total of 750, clipOffset.y becomes -150 and the panel moves up by 150. Content and clip
        // shift in opposite directions, scrolling the log up by the overflow.
        if (GetContentsSizeY() > scrollPanel.GetViewSize().y)
        {
            scrollView.ResetPosition();
            float clipOffset_y = scrollPanel.GetViewSize().y - GetContentsSizeY();
            scrollPanel.clipOffset = new Vector2(0, clipOffset_y);
            scrollPanel.transform.localPosition = new Vector3(panelPos.x, -1 * clipOffset_y, panelPos.z);
        }
    }
}
