// Stand-in for the NAS offerwall Unity plugin (namespace Nas). The wall holds a point balance (Plugin.Points, set by the test
// or host); answers go to the handler object named in init, as the Android plugin's UnitySendMessage does.
using UnityEngine;

namespace Nas
{
	public class EventHandler : MonoBehaviour
	{
		protected string _handlerName;

		public virtual void OnNASWallClose() { }
		public virtual void OnUserPointSuccess(int point, string unit) { }
	}

	public class Plugin
	{
		public static int Points;
		static Plugin instance;
		public static Plugin Instance { get { return instance ?? (instance = new Plugin()); } }

		public string UserId;
		string handlerName;

		public void init(bool isTest, string userId, string handlerObjectName)
		{
			UserId = userId;
			handlerName = handlerObjectName;
		}

		// The wall is shown and the user closes it.
		public void open(string userId)
		{
			EventHandler h = Handler();
			if (h != null) h.OnNASWallClose();
		}

		public void getUserPoint()
		{
			EventHandler h = Handler();
			if (h != null) h.OnUserPointSuccess(Points, "point");
		}

		public void purchaseItem(string itemId, int point)
		{
			if (point > 0 && point <= Points) Points -= point;
		}

		EventHandler Handler()
		{
			GameObject go = handlerName != null ? GameObject.Find(handlerName) : null;
			return go != null ? go.GetComponent<EventHandler>() : null;
		}
	}
}
