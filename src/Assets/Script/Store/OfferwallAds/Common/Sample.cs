/*
 * Test screen with four tall buttons that open each offerwall through BecomeOfferwallAds.Instance.
 * While the component is enabled, it logs the points delivered by Event_OfferwallSuccess.
 */
using UnityEngine;

public class Sample : MonoBehaviour {

	void OnEnable()
	{
		// While subscribed, GivePointForUser returns true, so handlers go on to spend or
		// acknowledge the granted points.
		BecomeOfferwallAds.Event_OfferwallSuccess += OfferwallSuccess;
    }

	void OnDisable()
	{
		BecomeOfferwallAds.Event_OfferwallSuccess -= OfferwallSuccess;
    }

    void OfferwallSuccess(int point)
    {
		Debug.Log ("Offerwall Recive point : " + point);
    }

    void OnGUI()
    {
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height - 50));
		
		if (GUILayout.Button("Show TNK", GUILayout.Height(100)))
		{
			BecomeOfferwallAds.Instance.ShowOfferwallTnk();
		}

		if (GUILayout.Button("Show Adpopcorn", GUILayout.Height(100)))
		{
			BecomeOfferwallAds.Instance.ShowOfferwallAdpopcorn();
		}
		
		if (GUILayout.Button("Show Nas", GUILayout.Height(100)))
		{
			BecomeOfferwallAds.Instance.ShowOfferwallNas();
		}
		
		if (GUILayout.Button("Show Tapjoy", GUILayout.Height(100)))
		{
			BecomeOfferwallAds.Instance.ShowOfferwallTapjoy();
		}

		GUILayout.EndArea();
    }
}
