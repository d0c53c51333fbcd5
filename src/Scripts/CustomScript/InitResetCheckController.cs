/*
 * Sets UIdata.dailyBonusGotya to 3 when conditionMng reports that at least one day has passed.
 */
using UnityEngine;
using CommonDefine;

public class InitResetCheckController : MonoBehaviour {

    public RConditionManager conditionMng;

    private void CheckDaily() {
        if (conditionMng.isPastOneDayMore(1)) {
            Singleton<GameBase>.Instance.dataManager.UIdata.dailyBonusGotya = int.Parse("3");
        }
    }
}
