using UnityEngine;

public class GotyaSceneTestRate : MonoBehaviour {

    [HideInInspector]
    public int rateValue;

    public void OnChangeValue(string _value)
    {
        rateValue = int.Parse(_value);
        Debug.Log("rateValue" + rateValue);
    }

}
