/// <summary>
/// Plays story audio: SetBGM stores the track path on StorySceneManager and plays it unless
/// skipping, and SetFX plays each comma-separated clip in order.
/// </summary>
public class StorySoundManager : UnityEngine.MonoBehaviour
{
  public void SetBGM(string _filePath, bool _isSkip)
  {
    StorySceneManager.Instance.BGMFile = _filePath;

    if (_isSkip)
      return;

    Singleton<GameBase>.Instance.soundManager.PlayBGM(StorySceneManager.Instance.BGMFile);
  }

  public void SetFX(string _FXType)
  {
    string[] clips = _FXType.Split(',');
    if (clips.Length > 0)
    {
      for (int i = 0; i < clips.Length; i++)
      {
        AudioController.Play(clips[i]);
      }
    }
    else
      AudioController.Play(_FXType);
  }
}
