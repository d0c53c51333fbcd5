using UnityEngine;

/// <summary>
/// Each touch restarts the tween from its beginning, even if it is still playing.
/// </summary>
public class MiniStoryCharacterUnit : MonoBehaviour 
{
    //캐릭터 타입
    public CommonDefine.eCharacterType          curCharacterType;

    //연결된 트윈 컴포넌트
    public UITweener                            tweener;

	//캐릭터를 터치했을때 실행할 함수
	public void OnTouchCharacter()
	{
        //트윈 컴포넌트를 활성화
        tweener.enabled = true;
        //트윈 컴포넌트 초기화
        tweener.ResetToBeginning();
        //트윈 컴포넌트 시작
        tweener.PlayForward();
	}
}
