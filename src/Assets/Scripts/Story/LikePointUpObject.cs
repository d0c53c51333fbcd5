/*
 * Shows the like-point gain popup. InitObject clears old units and adds one for each positive
 * entry in the current story's like-point list. For NormalDate_1 and NormalDate_2 the shown value
 * is capped at 20 if the like-point reward was already given, else at 30. Closing is accepted only
 * after colliderFalseSec has passed since enable, and it then calls OnOkBtn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LikePointUpObject : StoryEndObjectController
{
    public GameObject activeRoot;
    public LikePointUpUnit pointUpUnit;
    public GameObject unitRoot;
    public UIGrid unitGrid;
    public string soundEffectName;
    public Collider2D nextCollider;
    /// <summary>
    /// Becomes true after colliderFalseSec elapses in ColliderTimerCheck.
    /// </summary>
    private bool isColliderEnable;

    public float colliderFalseSec = 1.3f;

    private void OnEnable()
    {
        // The timer starts on every enable.
        this.StartCoroutine(this.ColliderTimerCheck());
    }

    public void InitObj()
    {
        this.nextCollider.enabled = true;

        this.ResetUnitRoot();
        this.activeRoot.SetActive(true);

        var resourceData = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData;
        var pointList = Singleton<GameBase>.Instance.dataManager.storyData.GetStoryLikePointList(resourceData.scriptType, StorySceneManager.Instance.GetCurStoryInfo().StoryKey);
        for (int i = 0; i < pointList.Count; i++)
        {
            // Entries with zero or negative points get no unit.
            if (pointList[i].likePoint <= 0) continue;
            var newPointUp = Instantiate(this.pointUpUnit);
            newPointUp.transform.parent = this.unitRoot.transform;
            newPointUp.transform.localPosition = Vector3.zero;
            newPointUp.transform.localScale = Vector3.one;
            newPointUp.gameObject.SetActive(true);

            var likePoint = pointList[i].likePoint;
            if (likePoint <= 0)
            {
                continue;
            }

            if (resourceData.scriptType.Equals(CommonDefine.eScriptType.NormalDate_1) ||
                resourceData.scriptType.Equals(CommonDefine.eScriptType.NormalDate_2))
            {
                if (Singleton<GameBase>.Instance.dataManager.storyData.IsAlreadyGetRewardItem(resourceData.scriptType, StorySceneManager.Instance.GetCurStoryInfo().StoryKey, CommonDefine.eGoodsType.LikePoint))
                {
                    // For example, 45 points shows 20 if already rewarded, otherwise 30. Other
                    // script types show the raw value.
                    likePoint = Math.Min(likePoint, 20);
                }
                else
                {
                    likePoint = Math.Min(likePoint, 30);
                }
            }

            newPointUp.SetUnit(pointList[i].characterType, likePoint);
        }

        this.unitGrid.repositionNow = true;
        AudioController.Play(this.soundEffectName);
    }

    public void OnClosePointUpObj()
    {
        // Taps before the timer finishes are ignored.
        if (!isColliderEnable)
        {
            return;
        }

        this.nextCollider.enabled = false;
        this.activeRoot.SetActive(false);
        this.OnOkBtn();
    }

    IEnumerator ColliderTimerCheck()
    {
        yield return new WaitForSeconds(colliderFalseSec);
        this.isColliderEnable = true;
    }

    private void ResetUnitRoot()
    {
        foreach (Transform child in this.unitRoot.transform)
        {
            // Unity's Destroy is deferred to the end of the frame, so old units disappear after
            // the new ones are added.
            Destroy(child.gameObject);
        }
    }
}
