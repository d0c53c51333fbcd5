using UnityEngine;
using standardDefine = CommonDefine;

/// <summary>
/// My room check toast alert.
/// </summary>
public class MyRoomCheckToastAlert : MonoBehaviour 
{
    public GameObject toastPopRoot;
    public WaitRoomGoldToastPop goldToastPop;
    /// <summary>
    /// Starts the check.
    /// </summary>
    public void DoCheckStart ()
    {
        // 창열기 기능 체크가 존재
        this.CheckOpenWindow();
    }
    
    /// <summary>
    /// Checks the open window.
    /// </summary>
    private void CheckOpenWindow ()
    {
    }

    // 대화 후 npc에게 골드를 주는 팝업이 존재하면 체크하여 보여줌.
    private void CheckStoryGoldPop()
    {
        // Saved story gold must parse as an int. Only a positive amount is granted, and it is then
        // reset so the same amount is paid once.
        string storyGold = GameBase.Instance.dataManager.storyData.GetStoryGold();
        int convertValue = System.Convert.ToInt32(storyGold);
        if(convertValue > 0)
        {
            CreateGetGoldObj(storyGold);
            GameBase.Instance.dataManager.storyData.ResetStoryGold();
        }
    }

    /// <summary>
    /// Gold is credited before the toast is built, so the toast shows an amount already saved.
    /// </summary>
    private void CreateGetGoldObj(string _goldValue)
    {
        GameBase.Instance.goodsManager.SetGoodsValue ( CommonDefine.eGoodsType.Gold , _goldValue );
       
        var toastPop = Instantiate( this.goldToastPop  );
        toastPop.transform.parent = this.toastPopRoot.transform;
        toastPop.transform.localScale = Vector3.one;
        toastPop.transform.localPosition = Vector3.zero;

        toastPop.SetGoldToast( _goldValue , this.gameObject , "OnEndToast" );
       
    }
    
    public void OnEndToast ()
    {
        this.ResetToastPopRoot();
    }
    
    /// <summary>
    /// Destroy is deferred until the end of the frame, so removing children inside this loop does
    /// not disturb the iteration.
    /// </summary>
    public void ResetToastPopRoot ()
    {
        // 토스트 루트의 자식들을 삭제
        foreach( Transform tf in this.toastPopRoot.transform )
        {
            Destroy( tf.gameObject );
        }
    }
}
