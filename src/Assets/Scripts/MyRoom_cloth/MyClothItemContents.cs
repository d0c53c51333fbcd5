using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// My cloth item contents.
/// </summary>
public class MyClothItemContents : MonoBehaviour 
{
	/// <summary>
	/// The item data.
	/// </summary>
	public List<ItemData> clothItemInfoList = new List<ItemData>();

	/// <summary>
	/// Used item infomation class for save to server.
	/// </summary>
	public class ItemData
	{
		public string Type = string.Empty;
		public int Index;
		public string FileName = string.Empty;
		public string ItemName = string.Empty;
		public int CharmPoint;
		public int Price;
		public string SetItemIndex;
		public bool IsEventItem;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start ()
	{
		this.LoadMyClothItemXml();
	}

	/// <summary>
	/// Splits on commas and parses each piece; any non-numeric piece, including an empty one from a
	/// trailing comma, makes int.Parse throw.
	/// </summary>
	private int[] StringToIntArray( string _stringArray )
	{
		string[] strs = _stringArray.Split(',');
		int[] numbers = System.Array.ConvertAll<string, int>(strs, int.Parse);

		return numbers;
	}

	/// <summary>
	/// Loads my cloth item xml.
	/// </summary>
	public void LoadMyClothItemXml()
	{
		// Replaces the whole list on each call; Start runs it once.
		this.clothItemInfoList = XmlParser.Read<ItemData> ( "Datas/MyClothItemInfo" , false , false , false );
	}
}
