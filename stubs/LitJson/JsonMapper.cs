// Stand-in for LitJson: the game only imports the namespace (`using LitJson;`) and calls nothing in it, so the namespace holds
// an empty JsonMapper only to exist.
namespace LitJson
{
	/// <summary>
	/// Empty here, unlike LitJson's JsonMapper, which has ToJson and ToObject.
	/// </summary>
	public static class JsonMapper
	{
	}
}
