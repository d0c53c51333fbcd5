/*
 * Plain record pairing a character type and key with a like-point count, defaulting to Undefine,
 * empty and zero.
 */
using UnityEngine;

public class LikePointInfo {

	public CommonDefine.eCharacterType characterType = CommonDefine.eCharacterType.Undefine;
	public string key = string.Empty;
	public int likePoint = 0;

	public LikePointInfo ()
	{

	}
}
