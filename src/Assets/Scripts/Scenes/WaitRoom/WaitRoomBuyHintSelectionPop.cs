/*
 * When opened, creates six hint units under the root, one for each character type from enum value
 * 0 to 5, and then has the grid lay them out.
 */
using UnityEngine;
using CommonDefine;

public class WaitRoomBuyHintSelectionPop : RPopupController
{
	public BuyHintUnit hintUnitObj;
	public GameObject unitRoot;
	public UIGrid unitGrid;

	public override void OnOpenPopup()
	{
		base.OnOpenPopup();
		
		SetUnitObjs();
	}

	/// <summary>
	/// 캐릭터 수만큼 생성 후 정렬
	/// </summary>
	private void SetUnitObjs()
	{
		for(int i = 0; i < 6; i++)
		{
			BuyHintUnit buyHintUnit = Instantiate(hintUnitObj);
			buyHintUnit.transform.parent = unitRoot.transform;
			buyHintUnit.transform.localPosition = Vector3.zero;
			buyHintUnit.transform.localScale = Vector3.one;

			buyHintUnit.SetUnitObj((eCharacterType)i);
		}

		unitGrid.repositionNow = true;
	}
}
