/*
 * Relays animation events to a chosen GameObject through SendMessage, calling the method named by
 * Method with no argument, a string or an int; events can also switch the target and the method
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationEvent : MonoBehaviour {

    public int targetIdx;
    public List<GameObject> target;
    private GameObject mainTarget;


    public string Method;

    private void sendMessage()
    {
        if (mainTarget != null)
        {
            mainTarget.SendMessage(Method);
        }
    }

    private void sendMessageString(string str)
    {
        if (mainTarget != null)
        {
            mainTarget.SendMessage(Method, str);
        }
    }

    private void sendMessageInt(int i)
    {
        if (mainTarget != null)
        {
            mainTarget.SendMessage(Method, i);
        }
    }

    #region Event_Method

    private void Awake()
    {
        if (target.Count > 0)
        {
            // With an empty list mainTarget stays null and every send does nothing; targetIdx must
            // be a valid index or this throws.
            mainTarget = target[targetIdx];
        }
    }

    public void setTarget(GameObject Target)
    {
        mainTarget = Target;
        // Appends without updating targetIdx, so targetIdx no longer matches mainTarget.
        target.Add(Target);
    }

    private void changeTarget(int idx)
    {
        targetIdx = idx;
        mainTarget = target[targetIdx];
    }

    private void changeMethod(string method)
    {
        Method = method;
    }

    private void disableOnEnd()
    {
        this.gameObject.SetActive(false);
    }
    #endregion
}
