// Stand-in for the TNK offerwall Unity plugin (namespace TnkAd). The wall holds a point balance (Plugin.Points, set by the test
// or host); answers go to the handler object named by the caller, as the Android plugin's UnitySendMessage does.
using UnityEngine;

namespace TnkAd
{
	public class EventHandler : MonoBehaviour
	{
		public string handlerName;

		public virtual void onReturnQueryPoint(int point) { }
		public virtual void onReturnPurchaseItem(long curPoint, long seqId) { }
	}

	public class Plugin
	{
		public static int Points;
		static Plugin instance;
		public static Plugin Instance { get { return instance ?? (instance = new Plugin()); } }

		public bool Started;
		public string UserName;
		long seq;

		public void initInstance() { }
		public void applicationStarted() { Started = true; }
		public void setUserName(string userName) { UserName = userName; }

		// The wall is shown and closed; on return to the app each handler queries its points.
		public void showAdList()
		{
			foreach (EventHandler h in Object.FindObjectsOfType<EventHandler>())
				queryPoint(h.handlerName);
		}

		public void queryPoint(string handlerName)
		{
			EventHandler h = Find(handlerName);
			if (h != null) h.onReturnQueryPoint(Points);
		}

		public void purchaseItem(int cost, string itemId, string handlerName)
		{
			if (cost <= 0 || cost > Points) return;
			Points -= cost;
			EventHandler h = Find(handlerName);
			if (h != null) h.onReturnPurchaseItem(Points, ++seq);
		}

		static EventHandler Find(string handlerName)
		{
			GameObject go = GameObject.Find(handlerName);
			return go != null ? go.GetComponent<EventHandler>() : null;
		}
	}
}
