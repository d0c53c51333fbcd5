/// <summary>
/// One entry of a prologue script read from XML. The string fields hold enum member names or
/// "true"/"false" text, which the prologue units parse, and the values here are their starting
/// defaults.
/// </summary>
public class PrologueStoryData {
    public string Ment = string.Empty;
    public int MentPosIndex;
    public string ObjectType = string.Empty;
    public float delayTime;
    public string EffectPlay = "true"; //초기값 체리블러썸 이펙트 플레이 여부
    public string isResetMent = "false";
    public string bgType = "basicBG";
    public int FontSize = 40;
}
