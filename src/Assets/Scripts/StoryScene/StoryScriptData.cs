// 스토리에서 사용되는 각가의 스크립트.(한사람의 대사)
public class ScriptData
{
	public string BGMFileName			= string.Empty;
	public string BGFileName			= string.Empty;
	public string FxSoundType			= string.Empty;
	/// <summary>
	/// Split by StorySceneManager.GetSplitString into object type names for
	/// StoryObjectManager.SetObject; empty pieces count as Normal.
	/// </summary>
	public string CurStoryObjType		= string.Empty;
	/// <summary>
	/// May hold one comma-separated piece per object type; GetCurIndexString picks the piece at
	/// that type's position.
	/// </summary>
	public string FilePath				= string.Empty;
	public string CharacterType			= string.Empty;
	public string Script_1				= string.Empty;
	public string Script_2				= string.Empty;
	public string Script_3				= string.Empty;
	public string Name					= string.Empty;
	public string EmotionType			= string.Empty;
	public string LikePoint				= string.Empty;
	public string SelectionGold			= string.Empty;
	public string PoseType				= string.Empty;
	public string LookType				= string.Empty;
	public string DefaultAcc			= string.Empty;
	
	/// <summary>
	/// Passed as an int to the whole-body school look object.
	/// </summary>
	public int ShowEffectType			= 0;
}
