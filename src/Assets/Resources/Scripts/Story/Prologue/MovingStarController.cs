/*
 * Fills the child reuse grid with count data items, indexed 0 to count-1, then refreshes all cells
 * at once. The grid is looked up in Awake, so it is ready before Start adds items.
 */
using UnityEngine;

public class MovingStarController : MonoBehaviour {

    public int count;

    private UIReuseGrid grid;

    public UIReuseGrid Grid {
        get { return grid; }
    }

    private void Awake() {
        grid = GetComponentInChildren<UIReuseGrid>( );
    }

    private void Start() {
        for (int i = 0; i < count; i++) {
            ItemCellData data = new ItemCellData();
            data.Index = i;
            data.ImgName = string.Format("name:{0}", i);

            grid.AddItem(data, false);
        }
        grid.UpdateAllCellData( );
    }


}
