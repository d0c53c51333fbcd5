using UnityEngine;

using BecomeSDK;

/// <summary>
/// My room deco cabinet controller.
/// </summary>
public class MyRoomDecoCabinetController : MonoBehaviour 
{
	/// <summary>
	/// Once set, LoadDecoInfoData skips reading the file.
	/// </summary>
	public JSONObject				decoInfoJson		= null;		// DecoInfoJson

	public GameObject 				unitListRoot;					// A root of DecoList Item Unit
	public UIGrid 					listGrid;						// A grid of DecoList
	public UIScrollView 			scrollView;						// Root Scroll view

	/// <summary>
	/// Path handed to GetJsonData; set per cabinet.
	/// </summary>
	public string 					dataFilePath		= string.Empty;	


	/// <summary>
	/// 기초 아이템 명단 정보를 읽어온다.
	/// </summary>
	public void LoadDecoInfoData()
	{
		// Loads once per instance; later calls reuse the parsed JSON.
		if(decoInfoJson != null)
			return;
		
		decoInfoJson = Singleton<GameBase>.Instance.dataManager.GetJsonData( dataFilePath );
	}
}
