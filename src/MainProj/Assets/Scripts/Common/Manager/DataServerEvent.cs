// 서버 시간 이벤트 (TimeEventManager -> TimeEventCheckManager)
public class DataServerEvent
{
	public string evtName;
	/// <summary>
	/// One entry per data row sharing evtName, in file order, as TimeEventManager builds it.
	/// </summary>
	public Reward[] compList;

	public DataServerEvent(string _evtName, Reward[] _compList)
	{
		evtName = _evtName;
		compList = _compList;
	}

	public class Reward
	{
		public int compIdx;
		public int compCnt;
		public string compDesc;
	}
}
