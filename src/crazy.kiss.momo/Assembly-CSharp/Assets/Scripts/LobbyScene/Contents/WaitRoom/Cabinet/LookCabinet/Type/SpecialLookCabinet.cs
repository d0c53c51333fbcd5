using System;
using System.Collections.Generic;

public class SpecialLookCabinet : LookCabinetController
{
	public GirlSpecialLookGroupUnit girlSpecialLookGroupUnit;
	private List<GirlSpecialLookGroupUnit> m_GirlSpecialUnitList = new List<GirlSpecialLookGroupUnit>();
	protected override void InitIndivisual()
	{
		base.InitIndivisual();
		if (this.m_GirlSpecialUnitList.Count > 0)
		{
			return;
		}
		for (int i = 0; i < Singleton<GameBase>.Instance.dataManager.characterData.GetSpecialLookGroupCount(); i++)
		{
			GirlSpecialLookGroupUnit girlSpecialLookGroupUnit = UnityEngine.Object.Instantiate<GirlSpecialLookGroupUnit>(this.girlSpecialLookGroupUnit);
			girlSpecialLookGroupUnit.transform.parent = this.unitListRoot.transform;
			girlSpecialLookGroupUnit.transform.localPosition = UnityEngine.Vector3.zero;
			girlSpecialLookGroupUnit.transform.localScale = UnityEngine.Vector3.one;
			girlSpecialLookGroupUnit.InitLookUnit(this.scrollView);
			this.m_GirlSpecialUnitList.Add(girlSpecialLookGroupUnit);
		}
		this.listGrid.repositionNow = true;
	}
}
