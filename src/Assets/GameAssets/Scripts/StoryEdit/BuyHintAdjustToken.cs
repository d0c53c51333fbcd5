/// <summary>
/// Holds one key string; StorySelectionBuyPop reads a list of these by boy type.
/// </summary>
public class BuyHintAdjustToken
{
  public string key = string.Empty;
}
