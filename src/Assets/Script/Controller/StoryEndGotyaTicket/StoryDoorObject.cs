using UnityEngine;

public class StoryDoorObject : StoryObjectUnit {
	public UITweener[]		openTweenArr;	// 열기 트윈 모음.
	public UITweener[]		closeTweenArr;	// 닫기 트윈 모음.

	public UI2DSprite[]		doorSpriteArr;	// 문 스프라이트.
	public Color[]			doorColor;	// 문 색상.
	
	private enum eDoorColorType
	{
		ClassDoor,
		ClassDoor1,
		MAXCOUNT,
		Undefine	
	}
	
	public override void InitObjectUnit(GameObject _callObject, string _callFunc)
	{
		base.InitObjectUnit(_callObject, _callFunc);
	}
	
	/// <summary>
	/// A non-empty _doorColorType must exactly match an eDoorColorType name, or Enum.Parse throws.
	/// Its value indexes doorColor, so doorColor needs an entry for each name.
	/// </summary>
	public void DoPlayAni(bool _isOpen, string _doorColorType = "")
	{
		
		if(_isOpen)	// 문을 연다.
			ResetAndPlay(openTweenArr);			
		else	// 문을 닫는다.
			ResetAndPlay(closeTweenArr);
		
		
		// 문 색상이 지정 되어 있다면 색지정을 해준다.
		if(!string.IsNullOrEmpty(_doorColorType))
		{
			eDoorColorType colorType = (eDoorColorType)System.Enum.Parse(typeof(eDoorColorType), _doorColorType);
			for(int i = 0;i < doorSpriteArr.Length;++i)
				doorSpriteArr[i].color = doorColor[(int)colorType];
		}
	}
	
	private void ResetAndPlay(UITweener[] _tweener)
	{
		// 문을 동작 시킨다.		
		for(int i = 0;i < _tweener.Length;++i)
		{			
			// Re-enable in case the tween was switched off, then restart from its start value so
			// every call replays it.
			_tweener[i].enabled = true;
			_tweener[i].ResetToBeginning();
			_tweener[i].PlayForward();
		}		
	}	
}
