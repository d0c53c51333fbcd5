using System;
using UnityEngine;



/// <summary>
/// My room decoration view.
/// </summary>
public class MyRoomDecoTapController : MonoBehaviour 
{
	/// <summary>
	/// The values index cabinetObjArr: item 0, interior 1.
	/// </summary>
	public enum eTapType
	{
		item,
		interior,
		Undefine
	}

	public MyRoomDecoTapUnit[] tapUnitArr;							// tapUnit Array	
	public GameObject[]		   cabinetObjArr;						// cabinet Array
	public eTapType 		   defaultTapType;						// default tapMenu





    #region Normal functions


    private void OnEnable()
	{
		// Each enable goes back to the default tab.
		OnTapBtn( defaultTapType );
	}




    /// <summary>
    /// 데코 카테고리 버튼을 터치했으니?
    /// </summary>
    /// <param name="_tapType">Tap type.</param>
    public void OnTapBtn( eTapType _tapType )
	{
		for(int i=0; i<tapUnitArr.Length; i++)
			tapUnitArr[i].OnSelectTap( _tapType );

		SetShowCurCabinet( _tapType );
    }




    /// <summary>
    /// 선택된 Cabinet만 보여준다.
    /// </summary>
    /// <param name="_tapType">Tap type.</param>
    private void SetShowCurCabinet( eTapType _tapType )
	{
		// Only the cabinet whose index equals the tab value stays active.
		for(int i=0; i<cabinetObjArr.Length; i++)
			cabinetObjArr[i].SetActive( i.Equals( _tapType.GetHashCode() ) );
	}
	
	#endregion
}
