/*
 * Base cabinet: on Start it creates six ShopLookGroupUnit rows under unitListRoot, one per
 * character type value 0 to 5. It then asks the grid to reposition and calls the InitIndivisual
 * hook for subclasses.
 */
using UnityEngine;
using System.Collections.Generic;

public class LookCabinetController : MonoBehaviour {

	public GameObject unitListRoot;
	public UIGrid listGrid;
	public UIScrollView scrollView;
	public ShopLookGroupUnit lookGroupUnit;
	List<ShopLookGroupUnit>	unitList = new List<ShopLookGroupUnit>();

	void Start () {
		InitObj();
	}

	void InitObj(){
		// A non-empty list means the rows already exist, so a second call does not duplicate them.
		if(unitList.Count > 0)
			return;

		for(int i = 0 ; i < 6 ; i++)
		{
			ShopLookGroupUnit tmpGroup = Instantiate(lookGroupUnit);
			tmpGroup.transform.parent = unitListRoot.transform;
			tmpGroup.transform.localPosition = Vector3.zero;
			tmpGroup.transform.localScale = Vector3.one;
			// Loop index i is cast directly to eCharacterType, so the rows follow the enum's
			// numeric order.
			tmpGroup.InitBoyLookUnit((CommonDefine.eCharacterType)i, scrollView);
			unitList.Add(tmpGroup);
		}
		
		listGrid.repositionNow = true;

		InitIndivisual();
	}

	protected virtual void InitIndivisual(){}

}
