/// <summary>
/// Serializable data pairing a preference key and a set of conditions with a message string.
/// </summary>
[System.Serializable]
public class ConditionInfo
{
  public string prefKey;
  public Conditions[] conditions;
  public string sendMessage;
}
