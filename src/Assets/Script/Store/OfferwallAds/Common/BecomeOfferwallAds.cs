/*
 * Hosts four offerwall handlers as child objects and passes show requests and point rewards
 * between them and the game. One second after Start it reads a user id, creates TnkHandler,
 * AdpopcornHandler, NasHandler and TapjoyHandler children, and initialises each one with that id.
 * Handlers report earned points through GivePointForUser, which forwards them to
 * Event_OfferwallSuccess listeners. The Send methods pass first-time, buy and retention events
 * straight to Adbrix.
 */
using UnityEngine;
using System.Collections;

public class BecomeOfferwallAds : MonoBehaviour {

	private static BecomeOfferwallAds _instance;

	private TnkHandler _tnkHandler;
	private AdpopcornHandler _adpopcornHandler;
	private NasHandler _nasHandler;
	private TapjoyHandler _tapjoyHandler;

	public static BecomeOfferwallAds Instance 
	{
		get 
		{
			if (_instance == null) 
			{
				// Found by scene search and cached; this is null while no such object is active.
				_instance = (BecomeOfferwallAds) FindObjectOfType (typeof(BecomeOfferwallAds)) ;
			}
			return _instance;
		}
	}

	public static event System.Action<int> Event_OfferwallSuccess;

	/// <summary>
	/// Returns true only when at least one listener is subscribed. On false, handlers skip spending
	/// or acknowledging the points, so nothing is deducted.
	/// </summary>
	public bool GivePointForUser(int point)
	{
		if (Event_OfferwallSuccess != null) {
			Event_OfferwallSuccess (point);
			return true;
		}
		return false;
	}

	private GameObject AddChildObject(string componentName) {
		GameObject childObject = new GameObject ();
		childObject.transform.parent = transform;
		childObject.name = componentName;

		return childObject;
	}

	private IEnumerator Start () 
	{
		// Until this delay ends, the handler fields are null and every Show method does nothing.
		yield return new WaitForSeconds(1);

		string userId = getUserId ();
		_tnkHandler = AddChildObject ("TnkHandler").AddComponent<TnkHandler> ();
		_tnkHandler.InitOfferwall (userId);

		_adpopcornHandler = AddChildObject ("AdpopcornHandler").AddComponent<AdpopcornHandler> ();
		_adpopcornHandler.InitOfferwall (userId);

		_nasHandler = AddChildObject ("NasHandler").AddComponent<NasHandler> ();
		_nasHandler.InitOfferwall (userId);

		_tapjoyHandler = AddChildObject ("TapjoyHandler").AddComponent<TapjoyHandler> ();
		_tapjoyHandler.InitOfferwall (userId);
	}

	public void ShowPopup(string popupKey)
	{
		if (_adpopcornHandler != null) _adpopcornHandler.ShowPopup (popupKey);
	}

	/// <summary>
	/// Opens TNK when getOfferwall returns TNK in any letter case, otherwise Adpopcorn.
	/// ShowOfferwall2 opens the other one of the two.
	/// </summary>
	public void ShowOfferwall1()
	{
		string strOffer = PelraRaPlugin.Instance.getOfferwall ();
		if (strOffer.ToUpper().Equals("TNK")) {
			ShowOfferwallTnk();
		} else {
			ShowOfferwallAdpopcorn ();
		}
	}

	public void ShowOfferwall2()
	{
		string strOffer = PelraRaPlugin.Instance.getOfferwall ();
		if (strOffer.ToUpper().Equals("TNK")) {
			ShowOfferwallAdpopcorn ();
		} else {
			ShowOfferwallTnk ();
		}
	}

	public void ShowOfferwall3()
	{
		ShowOfferwallNas ();
	}
	public void ShowOfferwall4()
	{
		ShowOfferwallTapjoy ();
	}
	public void ShowOfferwallTnk()
	{
		if (_tnkHandler != null) _tnkHandler.ShowOfferwall ();
	}

	public void ShowOfferwallAdpopcorn()
	{
		if (_adpopcornHandler != null) _adpopcornHandler.ShowOfferwall ();
	}

	public void ShowOfferwallNas()
	{
		if (_nasHandler != null) _nasHandler.ShowOfferwall ();
	}

	public void ShowOfferwallTapjoy()
	{
		if (_tapjoyHandler != null) _tapjoyHandler.ShowOfferwall ();
	}

	public void SendFirstTimeExperience(string name)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name);
	}

	public void SendFirstTimeExperience(string name, string param)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(name, param);
	}

	public void SendBuy(string name)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.buy(name);
	}

	public void SendBuy(string name, string param)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.buy(name, param);
	}

	public void SendRetention(string name)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(name);
	}

	public void SendRetention(string name, string param)
	{
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(name, param);
	}

	public string getUserId()
	{
		// Uses the same SYSTEM_GUID key as BecomeInappManager.GetUserId, which reads it through
		// dataManager instead of PlayerPrefs.
		string userId = PlayerPrefs.GetString("SYSTEM_GUID", string.Empty);
		if (userId.Length == 0) 
		{
			userId = System.Guid.NewGuid().ToString();
			PlayerPrefs.SetString("SYSTEM_GUID", userId);
			PlayerPrefs.Save();
		}

		return userId;
	}
}
