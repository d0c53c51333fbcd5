/*
 * Plays the egg-opening result animation of a draw. SetEggResult shows one egg at once.
 * SetMultiResult runs as a coroutine per egg and delays each egg by its index. After the egg
 * flagged last, the controller waits, tells the result controller to go on, and raises the shared
 * end-effect event, so every enabled instance plays the ending clip and sound together.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public class EggResultAniController : MonoBehaviour 
{
    private enum eEggSprite
    {
        Botton = 1,
        Top,
        Icon,
        MAXCount
    }

    /// <summary>
    /// 애니메이션 ani
    /// </summary>
    public Animator eggResultAni;
    /// <summary>
    /// 배경
    /// </summary>
    public UISprite[] eggSprite;
    /// <summary>
    /// 결과창 백 object
    /// </summary>
    private GotyaResultController endActionCallObj;
    /// <summary>
    /// 알을 깨는 속도(다중뽑기 : 1/2/3/4/5개 간격)
    /// </summary>
    public float eggOpenSpeed = 0.3f;
    /// <summary>
    /// 마지막뽑기 딜레이타임 조절(다중뽑기 : 5개 간격)
    /// </summary>
    public float lastAniDelayTime = 3.0f;
    /// <summary>
    /// 결과창 사운드
    /// </summary>
    public string resultSound;

    /// <summary>
    /// The subscription lasts only while enabled, so a disabled egg does not replay the end effect.
    /// </summary>
    void OnEnable()
    {
        EventManager.EVENT_GOTYA_EFFECT_END += EventEndEffect;
    }

    void OnDisable()
    {
        EventManager.EVENT_GOTYA_EFFECT_END -= EventEndEffect;
    }

    void EventEndEffect()
    {
        eggResultAni.PlayInFixedTime("EndEggEffect");
        PlayResultSound();
    }

    /// <summary>
    /// 결과 사운드 재생
    /// </summary>
    public void PlayResultSound()
    {
        AudioController.Play(resultSound);
    }

    /// <summary>
    /// 기존 - 단일 결과창 이펙트
    /// </summary>
    public void SetEggResult(GotyaResultController _endActionCallObj, int _eggIndex)
    {
        endActionCallObj = _endActionCallObj;
        SetEggUI(_eggIndex);
        eggResultAni.PlayInFixedTime("EggResult");
    }

    /// <summary>
    /// 조각모음 뽑기 (n번째 이펙트)
    /// </summary>
    public IEnumerator SetMultiResult(GotyaResultController _endActionCallObj, int _eggType, int _index, bool _isLast)
    {
        endActionCallObj = _endActionCallObj;
        SetEggUI(_eggType);
        // Staggers the eggs: with eggOpenSpeed 0.3, egg index 3 starts after 0.9 seconds and index
        // 0 starts at once.
        yield return new WaitForSeconds(_index * eggOpenSpeed);
        eggResultAni.PlayInFixedTime("EggMultipleResult");

        if (_isLast)
        {
            StartCoroutine(LastEffect(_endActionCallObj));
        }
    }

    /// <summary>
    /// The result controller is told before the event fires, and the event reaches every subscribed
    /// egg, this one included.
    /// </summary>
    IEnumerator LastEffect(GotyaResultController _endActionCallObj)
    {
        yield return new WaitForSeconds(lastAniDelayTime);
        _endActionCallObj.OnMultipleNextAni();
        EventManager.EVENT_GOTYA_EFFECT_END();
    }

    /// <summary>
    /// Names each sprite egg_{type}_{n} with n counting from 1, so type 2 with three sprites gives
    /// egg_2_1, egg_2_2 and egg_2_3; the builder is emptied after each name.
    /// </summary>
    private void SetEggUI(int _eggType)
    {
        StringBuilder spriteName = new StringBuilder();
        for (int i = 0; i < eggSprite.Length; i++)
        {
            spriteName.Append("egg_");
            spriteName.Append(_eggType);
            spriteName.Append("_");
            spriteName.Append((i + 1));
            eggSprite[i].spriteName = spriteName.ToString();
            spriteName.Remove(0, (spriteName.Length));
        }

    }
    /// <summary>
    /// endActionCallObj is set only by SetEggResult or SetMultiResult, so one of them has to run
    /// first.
    /// </summary>
    public void OnEndEggAction()
    {
        endActionCallObj.OnNextAni();
    }
}
