using UnityEngine;

public class CharacterObjectController : MonoBehaviour {
	protected const string DECO_PREFAB_PATH_HEAD = "Prefabs/Character/Deco/{0}";		// Resources path of a look's deco prefab

	public CommonDefine.eCharacterType thisCharacterType = CommonDefine.eCharacterType.Undefine;
}
