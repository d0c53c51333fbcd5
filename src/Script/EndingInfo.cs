/*
 * Plain data holder for a story character type string, empty by default.
 */
using UnityEngine;

public class EndingInfo {

	public string StoryCharacterType = string.Empty;

	public EndingInfo ()
	{

	}
}
