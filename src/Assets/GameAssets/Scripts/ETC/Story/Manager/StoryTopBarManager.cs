/// <summary>
/// Shows the current story's name in the story top bar label.
/// </summary>
public class StoryTopBarManager : UnityEngine.MonoBehaviour
{
  public UILabel storyNameLabel;

  public void SetTopBar(string _storyName)
  {
    this.storyNameLabel.text = _storyName;
  }
}
