/*
 * Spawns a boy model under boyRoot and forces it to show the look at a given index.
 */
using UnityEngine;

public class StoryForceLookBoyObject : StoryObjectUnit {
	
	public GameObject	boyRoot;	// 보이 루트.
	
	public void SetBoyLookForce(CommonDefine.eCharacterType _boyType, int _index)
	{
		// 보이 생성.
		BoyObjectUnit boyObjectUnit = Instantiate(Singleton<GameBase>.Instance.dataManager.characterData.GetBoyObjectUnit(_boyType));
		// Parent first, then reset local position and scale, so the copy sits at the root's origin
		// at unit size.
		boyObjectUnit.transform.parent =  boyRoot.transform;
		boyObjectUnit.transform.localPosition = Vector3.zero;
		boyObjectUnit.transform.localScale = Vector3.one;
		
		// 강제로 특정인덱스의 룩을 보여준다.
		boyObjectUnit.SetChangeLookForce(_boyType, _index);
	}
}
