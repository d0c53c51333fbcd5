/*
 * Plain record describing one story: illustration file, type, number, key, title, the boys tied to
 * it in several roles, wait-room placement, mid-story ad switch and album hint index. Every field
 * is a string, so readers must parse the flag values themselves.
 */
using UnityEngine;

public class StoryInfo
{
	public string IllustFileName			= string.Empty;
	public string StoryType					= string.Empty;
	public string StoryNum					= string.Empty;
	public string StoryKey					= string.Empty;
	public string Title						= string.Empty;
	public string ShowCharacterType			= string.Empty;
	public string SpinOffBoy				= string.Empty;
	public string ReviewBoy					= string.Empty;
	public string DateBoy					= string.Empty;
	public string AlbumBoy					= string.Empty;
	public string StoryConcept				= string.Empty;

	public string WaitRoomType				= "OutSide";	// InSide, OutSide
	public string AdjustKey					= string.Empty;
	public string	IsShowMidAD				= "false";		// 중간광고를 보여주는 여부.(true, false)
	public string selectGoldAdjust			= string.Empty; // 선택지에서 골드를 선택했을때 보여지는 마인드셋.
	public string AlbumInduceIndex			= string.Empty;
}
