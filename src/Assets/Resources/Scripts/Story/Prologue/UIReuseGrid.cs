/*
 * Lays out one cell object per data entry, making new cells only when the entries outnumber them
 * and reusing existing cells on each update; this class only ever adds cells.
 */
using System.Collections.Generic;
using UnityEngine;

// 데이터 목록을 세로로 배치한 칸(cellPrefab 복사본)으로 보여줌
public class UIReuseGrid : MonoBehaviour
{
	public GameObject cellPrefab;
	public float cellHeight = 100f;

	private List<ItemCellData> m_DataList = new List<ItemCellData>();
	private List<GameObject> m_CellList = new List<GameObject>();

	public void AddItem(ItemCellData _data, bool _isUpdate)
	{
		m_DataList.Add(_data);
		if (_isUpdate)
		{
			UpdateAllCellData();
		}
	}

	public void UpdateAllCellData()
	{
		for (int i = 0; i < m_DataList.Count; i++)
		{
			if (m_CellList.Count <= i)
			{
				GameObject cell = Instantiate(cellPrefab);
				cell.transform.parent = transform;
				cell.transform.localScale = Vector3.one;
				m_CellList.Add(cell);
			}
			m_CellList[i].name = m_DataList[i].ImgName;
			// Position comes from the entry's Index rather than its list slot: Index 3 with
			// cellHeight 100 sits at y = -300.
			m_CellList[i].transform.localPosition = new Vector3(0f, -m_DataList[i].Index * cellHeight, 0f);
		}
	}
}
