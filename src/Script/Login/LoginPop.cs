/*
 * On Start it shows only the button for the Google cloud, indexed by eCloudType, and hides the
 * rest.
 */
using UnityEngine;

public class LoginPop : MonoBehaviour
{
    /// <summary>
    /// The order of cloudBtns must match this enum: googleCloud is index 0 and iCloud is index 1.
    /// </summary>
    enum eCloudType
    {
        googleCloud,
        iCloud,

        MAXCOUNT,
        Undefine,
    }

    // Field
    public GameObject[]    cloudBtns;

    // Method
	void Start () {
        SetCloudBtns(eCloudType.googleCloud);
	}

    void    SetCloudBtns(eCloudType _curCloudType)
    {
        for (int i = 0; i < cloudBtns.LongLength; i++)
        {
            if (i.Equals((int)_curCloudType))
                cloudBtns[i].SetActive(true);
            else
                cloudBtns[i].SetActive(false);
        }
    }
}
