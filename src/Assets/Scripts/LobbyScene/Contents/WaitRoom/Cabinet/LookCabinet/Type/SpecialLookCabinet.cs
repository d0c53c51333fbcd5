/*
 * Fills the cabinet list with one special-look group unit for each group counted by character
 * data. Each unit is parented under unitListRoot with zero local position and unit scale, then the
 * grid is told to reposition.
 */
using System;
using System.Collections.Generic;

public class SpecialLookCabinet : LookCabinetController
{
	public GirlSpecialLookGroupUnit girlSpecialLookGroupUnit;
	private List<GirlSpecialLookGroupUnit> m_GirlSpecialUnitList = new List<GirlSpecialLookGroupUnit>();
	protected override void InitIndivisual()
	{
		base.InitIndivisual();
		// Units are built only once; later calls return early, so repeated initialisation never
		// duplicates them.
		if (this.m_GirlSpecialUnitList.Count > 0)
		{
			return;
		}
		for (int i = 0; i < Singleton<GameBase>.Instance.dataManager.characterData.GetSpecialLookGroupCount(); i++)
		{
			GirlSpecialLookGroupUnit groupUnit = UnityEngine.Object.Instantiate<GirlSpecialLookGroupUnit>(this.girlSpecialLookGroupUnit);
			groupUnit.transform.parent = this.unitListRoot.transform;
			groupUnit.transform.localPosition = UnityEngine.Vector3.zero;
			groupUnit.transform.localScale = UnityEngine.Vector3.one;
			groupUnit.InitLookUnit(this.scrollView);
			this.m_GirlSpecialUnitList.Add(groupUnit);
		}
		this.listGrid.repositionNow = true;
	}
}
