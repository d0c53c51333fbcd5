/*
 * Picks a random special look the player doesn't yet own, either a boy look or a girl look, and
 * holds it as a pending reward. The base controller's save or remove events later commit it or
 * roll it back. Ownership checks rebuild the two "don't have" lists from saved character data and
 * the JSON item tables. Anything already held in the "comp" lists counts as owned, so one session
 * never picks the same look twice. DoSpecialClothGotya fills the shared m_GotyaItemInfo with name,
 * icon and type text. EventSaveGotyaItem then writes each held look and raises the matching
 * mission count, and EventRemoveResultItem undoes both.
 */
using UnityEngine;
using System.Collections.Generic;

public class GotyaSpecialClothManager : GotyaItemController {
	
	/// <summary>
	/// One instance is reused for every draw: each gotya overwrites its name, icon and type fields
	/// and returns this same object.
	/// </summary>
	private GotyaItemInfo m_GotyaItemInfo = new GotyaItemInfo();
	
	/// <summary>
	/// Boy entries are the character type's enum name, a hyphen and the look index. Enum names
	/// can't contain a hyphen, so Split('-') later gives back exactly these two parts.
	/// </summary>
	private List<string> m_DontHaveBoySpecialLookList = new List<string>();
	/// <summary>
	/// Girl entries are the look index alone as a decimal string, e.g. "3".
	/// </summary>
	private List<string> m_DontHaveGirlLookList = new List<string>();
	
	/// <summary>
	/// Looks drawn but not yet saved. EventSaveGotyaItem writes them and EventRemoveResultItem
	/// reverses them.
	/// </summary>
	private List<string> m_CompGotyaBoyLookList = new List<string>();
	private List<string> m_CompGotyaGirlLookList = new List<string>();
	
	/// <summary>
	/// Only boyLook and girlLook are drawn; MAXCOUNT is the exclusive upper bound of the random
	/// roll.
	/// </summary>
	private enum eSpecialLookGotyaType{
		boyLook = 0,
		girlLook,
		MAXCOUNT,
		Undefine
	}

	#region 보상 상자 저장하기.
	
	protected override void EventSaveGotyaItem (){
		base.EventSaveGotyaItem ();
		// The mission count rises once per held entry, even when SaveBoySpecialLookData finds the
		// look already owned and writes nothing.
		for (int i = 0; i < m_CompGotyaBoyLookList.Count; i++) {
			Singleton <GameBase>.Instance.dataManager.characterData.SaveSpecialRewardMissionCount (CommonDefine.eSpecialRewardType.BoyLook, 1);
			SaveBoySpecialLookData (m_CompGotyaBoyLookList[i]);
		}
		for (int i = 0; i < m_CompGotyaGirlLookList.Count; i++) {
			Singleton <GameBase>.Instance.dataManager.characterData.SaveSpecialRewardMissionCount (CommonDefine.eSpecialRewardType.GirlLook, 1);
			SaveGirlSpecialLookData (m_CompGotyaGirlLookList[i]);
		}
	}

	/// <summary>
	/// Empties the pending lists without touching saved data, so looks held before this call are
	/// neither saved nor rolled back afterwards.
	/// </summary>
	protected override void EventResetSaveGotyaItem (){
		base.EventResetSaveGotyaItem ();
		m_CompGotyaBoyLookList.Clear ();
		m_CompGotyaGirlLookList.Clear ();
	}

	protected override void EventRemoveResultItem () {
		base.EventRemoveResultItem ();
		RemovePrevItems();
	}
	
	/// <summary>
	/// Reverses a save: each held look lowers its mission count by one and is removed from
	/// character data. The lists are then emptied, so a repeat call does nothing.
	/// </summary>
	private void RemovePrevItems (){
		if (m_CompGotyaBoyLookList.Count > 0) {
			for (int i = 0; i < m_CompGotyaBoyLookList.Count; i++) {
				Singleton <GameBase>.Instance.dataManager.characterData.SaveSpecialRewardMissionCount (CommonDefine.eSpecialRewardType.BoyLook, -1);
				RemoveBoySpecialLookData (m_CompGotyaBoyLookList[i]);
			}
			m_CompGotyaBoyLookList.Clear ();
		}
		if (m_CompGotyaGirlLookList.Count > 0) {
			for (int i = 0; i < m_CompGotyaGirlLookList.Count; i++) {
				Singleton <GameBase>.Instance.dataManager.characterData.SaveSpecialRewardMissionCount (CommonDefine.eSpecialRewardType.GirlLook, -1);
				RemoveGirlSpecialLookData (m_CompGotyaGirlLookList[i]);
			}
			m_CompGotyaGirlLookList.Clear ();
		}
	}
	
	#endregion
	
	
	#region 가지고 있는 지 여부 확인
	
	
	/// <summary>
	/// The two "don't have" lists are cleared only here; the IsHaveAll methods append without
	/// clearing. Because of &amp;&amp;, the girl scan runs only when every boy look is owned, so
	/// otherwise the girl list stays empty after this call.
	/// </summary>
	public override bool CheckHaveAllItem (){
		base.CheckHaveAllItem ();
		m_DontHaveBoySpecialLookList.Clear();
		m_DontHaveGirlLookList.Clear();
		if (IsHaveAllBoysSpecialLook () && IsHaveAllGirlSpecialLook ()) {
			return true;
		}
		return false;
	}
	
	private bool IsHaveAllBoysSpecialLook (){
		bool haveAll = true;
		// Walks character types 0 to 5 and every look index in that type's JSON table. A look
		// counts as missing when it is neither saved nor pending.
		for (int i = 0; i < 6; i++) {
			for (int j = 0; j < GetCurBoySpecialLookCount((CommonDefine.eCharacterType)i); j++) {
				if(!Singleton<GameBase>.Instance.dataManager.characterData.IsHaveBoySpecialLook ((CommonDefine.eCharacterType)i, j) 
				&& !m_CompGotyaBoyLookList.Contains(string.Format("{0}-{1}", (CommonDefine.eCharacterType)i, j))){
					m_DontHaveBoySpecialLookList.Add (string.Format("{0}-{1}", (CommonDefine.eCharacterType)i, j));
					haveAll = false;
				}
			}
		}
		return haveAll;
	}

	private bool IsHaveAllGirlSpecialLook (){
		bool haveAll = true;
		// Index i is both the position in the girl JSON table and the saved girl look number.
		for (int i = 0; i < GetGirlSpecialLookCount (); i++) {
			if(!Singleton<GameBase>.Instance.dataManager.characterData.IsHaveGirlSpecialLook (i)
			   && !m_CompGotyaGirlLookList.Contains(i.ToString())){
				m_DontHaveGirlLookList.Add (i.ToString ());
				haveAll = false;
			}
		}
		return haveAll;
	}

	#endregion
	
	#region JsonObj

	private int GetGirlSpecialLookCount(){
		return GetGirlJsonObj ().Count;
	}
	
	private int GetCurBoySpecialLookCount (CommonDefine.eCharacterType _boyType){
		return GetBoyJsonObj (_boyType).Count;
	}
	
	private BecomeSDK.JSONObject GetGirlJsonObj (){
		return Singleton <GameBase>.Instance.dataManager.GetJsonData ("JsonDatas/GirlSpecialLookItemData");
	}
	
	private BecomeSDK.JSONObject GetBoyJsonObj (CommonDefine.eCharacterType _boyType){
		// Resolves to JsonDatas/BoySpecialLook/SpecialLook_ followed by the character type's name,
		// giving one table per boy.
		string boyJsonPath = string.Format ("JsonDatas/Boy{0}/{1}_{2}", CommonDefine.eBoyLookType.SpecialLook, CommonDefine.eBoyLookType.SpecialLook, _boyType);
		return Singleton <GameBase>.Instance.dataManager.GetJsonData (boyJsonPath);
	}
	
	#endregion
	
	#region 도구

	public GotyaItemInfo DoSpecialClothGotya (){
		// Unity's integer Random.Range excludes the maximum, so this yields 0 (boy) or 1 (girl)
		// with equal odds.
		int lookRandType = Random.Range(0, (int)eSpecialLookGotyaType.MAXCOUNT);
		Debug.Log ("======================= lookRandType : " + lookRandType);
		switch (lookRandType) {
		case (int)eSpecialLookGotyaType.boyLook:
			DoBoyClothGotya ();
			break;
		case (int)eSpecialLookGotyaType.girlLook:
			DoGirlClothGotya ();
			break;
		}
		// Returns the shared info object whichever branch ran.
		return m_GotyaItemInfo;
	}

	private GotyaItemInfo DoBoyClothGotya (){
		// Re-runs the boy scan, which appends to m_DontHaveBoySpecialLookList. A random entry is
		// then split back into type and index, which build the localized name and the icon lookup.
		if (!IsHaveAllBoysSpecialLook ()) {
			int randIndex = Random.Range(0, m_DontHaveBoySpecialLookList.Count);
			string[] boyTypeArr = m_DontHaveBoySpecialLookList[randIndex].Split('-');
			
			CommonDefine.eCharacterType characterType = (CommonDefine.eCharacterType)System.Enum.Parse (typeof(CommonDefine.eCharacterType), boyTypeArr[0]);
			int itemIndex = System.Convert.ToInt32(boyTypeArr[1]);
			
			SetGotyaItemNames (characterType, boyTypeArr[1]);
			// The icon comes from the entry's Shop_Info.IconSpriteName; Trim strips the double
			// quotes around the value's text form.
			m_GotyaItemInfo.iconSpriteName = GetBoyJsonObj (characterType)[itemIndex]["Shop_Info"]["IconSpriteName"].ToString ().Trim (new char[]{'"'});
			// Adding the key here makes later scans count this look as owned until a save or
			// rollback.
			m_CompGotyaBoyLookList.Add(m_DontHaveBoySpecialLookList[randIndex]);
		}else{
			// When every boy look is owned, this falls back to a girl look from
			// m_DontHaveGirlLookList as the last scan left it. This branch doesn't rescan girls.
			int randIndex = Random.Range(0, m_DontHaveGirlLookList.Count);
			SetGotyaItemNames (CommonDefine.eCharacterType.girl, m_DontHaveGirlLookList[randIndex]);
			int itemIndex = System.Convert.ToInt32(m_DontHaveGirlLookList[randIndex]);
			
			// Girl entries keep the icon in a top-level IconSprite field, unlike the boy tables'
			// Shop_Info.IconSpriteName.
			m_GotyaItemInfo.iconSpriteName = GetGirlJsonObj ()[itemIndex]["IconSprite"].ToString ().Trim (new char[]{'"'});
			m_CompGotyaGirlLookList.Add(m_DontHaveGirlLookList[randIndex]);
		}
		m_GotyaItemInfo.typeName = Localization.Get("ITEM_TYPE_4");
		return m_GotyaItemInfo;
	}

	private GotyaItemInfo DoGirlClothGotya (){
		// Mirrors DoBoyClothGotya with the roles swapped: it scans girls first, then falls back to
		// the boy list as it stands when every girl look is owned.
		if (!IsHaveAllGirlSpecialLook ()) {
			int randIndex = Random.Range(0, m_DontHaveGirlLookList.Count);
			SetGotyaItemNames (CommonDefine.eCharacterType.girl, m_DontHaveGirlLookList[randIndex]);
			int itemIndex = System.Convert.ToInt32(m_DontHaveGirlLookList[randIndex]);

			m_GotyaItemInfo.iconSpriteName = GetGirlJsonObj ()[itemIndex]["IconSprite"].ToString ().Trim (new char[]{'"'});
			m_CompGotyaGirlLookList.Add(m_DontHaveGirlLookList[randIndex]);
		}else{
			int randIndex = Random.Range(0, m_DontHaveBoySpecialLookList.Count);
			string[] boyTypeArr = m_DontHaveBoySpecialLookList[randIndex].Split('-');

			CommonDefine.eCharacterType characterType = (CommonDefine.eCharacterType)System.Enum.Parse (typeof(CommonDefine.eCharacterType), boyTypeArr[0]);
			int itemIndex = System.Convert.ToInt32(boyTypeArr[1]);

			SetGotyaItemNames (characterType, boyTypeArr[1]);
			m_GotyaItemInfo.iconSpriteName = GetBoyJsonObj (characterType)[itemIndex]["Shop_Info"]["IconSpriteName"].ToString ().Trim (new char[]{'"'});
			m_CompGotyaBoyLookList.Add(m_DontHaveBoySpecialLookList[randIndex]);
		}
		m_GotyaItemInfo.typeName = Localization.Get("ITEM_TYPE_4");
		return m_GotyaItemInfo;
	}
	
	private void SetGotyaItemNames (CommonDefine.eCharacterType _characterType, string _index){
		// Builds the key ITEM_<type>_SpecialLook_<index>; girl looks pass eCharacterType.girl as
		// the type.
		m_GotyaItemInfo.itemName = Localization.Get(string.Format ("ITEM_{0}_SpecialLook_{1}", _characterType.ToString(), _index));
	}
	
	#endregion

	#region 스페셜 룩 데이타 저장하기
	/// <summary>
	/// Skips the write when the look is already owned, so committing an owned look leaves saved
	/// data unchanged.
	/// </summary>
	private void SaveGirlSpecialLookData (string _lookIndex){
		if (Singleton <GameBase>.Instance.dataManager.characterData.IsHaveGirlSpecialLook (System.Int32.Parse(_lookIndex))) {
			return;
		}
		Singleton <GameBase>.Instance.dataManager.characterData.SetAddHaveGirlSpecialLookIndex (_lookIndex);
	}

	private void RemoveGirlSpecialLookData (string _lookIndex){
		Singleton <GameBase>.Instance.dataManager.characterData.SetRemoveGirlSpecialLookIndex (_lookIndex);
	}
	
	/// <summary>
	/// Parses the hyphenated key back into the enum value and the integer index before the
	/// ownership check.
	/// </summary>
	private void SaveBoySpecialLookData (string _boyData){
		string[] boyData = _boyData.Split ('-');
		CommonDefine.eCharacterType boyType = (CommonDefine.eCharacterType)System.Enum.Parse (typeof(CommonDefine.eCharacterType), boyData[0]);
		int index = System.Convert.ToInt32(boyData[1]);
		bool isSaveData = Singleton <GameBase>.Instance.dataManager.characterData.IsHaveBoySpecialLook (boyType, index);
		if(isSaveData){return;}
		
		Singleton <GameBase>.Instance.dataManager.characterData.SetAddHaveBoysSpecialLookIndex (boyType, index);
	}
	
	/// <summary>
	/// Passes the index on as the raw string part of the key, while the save path converts it to an
	/// int.
	/// </summary>
	private void RemoveBoySpecialLookData (string _boyData){
		string[] boyData = _boyData.Split ('-');
		CommonDefine.eCharacterType boyType = (CommonDefine.eCharacterType)System.Enum.Parse (typeof(CommonDefine.eCharacterType), boyData[0]);
		Singleton <GameBase>.Instance.dataManager.characterData.SetRemoveBoySpecialLookIndex (boyType, boyData[1]);
	}
	#endregion
	
}
