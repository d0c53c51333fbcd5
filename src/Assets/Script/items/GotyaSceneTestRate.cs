/*
 * Holds an integer test rate typed into a field, set to 0 when the text does not parse.
 */
using UnityEngine;

public class GotyaSceneTestRate : MonoBehaviour {

    [HideInInspector]
    public int rateValue;

    public void OnChangeValue(string _value)
    {
        int.TryParse(_value, out rateValue);
        Debug.Log("rateValue" + rateValue);
    }

}
