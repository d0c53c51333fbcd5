/*
 * Builds the list of the girl's special-look shop entries. After InitLookUnit receives the scroll
 * view, it creates one entry for each special look counted in the character data. Each entry is
 * parented under unitRoot with unit scale and zero position, then given its index and the scroll
 * view so dragging an entry scrolls the list.
 */
using UnityEngine;

public class GirlSpecialLookGroupUnit : MonoBehaviour {


    public UIDragScrollView dragScrollView;
    
    private UIScrollView m_ScrollView;


    private int m_CurItemIndex = 0;


    public GirlSpecialLookShopUnit girlSpecialLookShopUnit;

    public GameObject unitRoot;




    public void InitLookUnit(UIScrollView _scrollView)
    {
        m_ScrollView = _scrollView;
        dragScrollView.scrollView = _scrollView;
        CreateShopUnit();
    }


    private void CreateShopUnit()
    {
        int iSpecialLookCount = GameBase.Instance.dataManager.characterData.GetGirlSpecialLookCount();

        for (int i = 0; i < iSpecialLookCount; ++i)
        {
            GirlSpecialLookShopUnit girlSpecialLookUnit = Instantiate(girlSpecialLookShopUnit);
            girlSpecialLookUnit.transform.parent = unitRoot.transform;
            girlSpecialLookUnit.transform.localScale = Vector3.one;
            girlSpecialLookUnit.transform.localPosition = Vector3.zero;

            // The loop index becomes the entry's special-look enum value.
            girlSpecialLookUnit.InitSpecialLookUnit(i, m_ScrollView);
        }
    }






	
}
