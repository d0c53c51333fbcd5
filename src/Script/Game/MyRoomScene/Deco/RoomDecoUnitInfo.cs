/// <summary>
/// Room deco unit info.
/// </summary>
public class RoomDecoUnitInfo
{
	/// <summary>
	/// Plain state for one list unit.
	/// </summary>
	public bool		isSelect;										// is select item
	public bool		isHaveItem;										// is have item
	public string	itemName			= string.Empty;				// item name
	public string	iconSpriteName		= string.Empty;				// item icon sprite name
	/// <summary>
	/// Held as text, not a number.
	/// </summary>
	public string	decoValue			= string.Empty;				// deco value
}
