/*
 * Builds the staging for each story script line. SetObject takes a ScriptData and splits its
 * object type list. For each type it gathers hide flags from inspector-configured lists and calls
 * DoByObjType. That call either spawns a prefab under objectRoot or forwards to the scene's
 * selection, phone, message and script managers. Objects from the previous line are destroyed
 * first, and the last cut image is remembered across calls so a repeated image can be detected.
 * After the loop it writes the line's text unless suppressed, toggles the deco UI, and returns
 * whether characters stay visible.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StoryObjectManager : MonoBehaviour 
{
	/// <summary>
	/// Keys for prefabs spawned by CreateStoryObject; each member's ordinal is the index into
	/// storyObjUnitArr, so reordering members or the array breaks the mapping. For example
	/// ScriptIllust is ordinal 18 and loads storyObjUnitArr[18].
	/// </summary>
	private enum eAniObjectType
	{
		Elevator,
		ClassDoor,
		Memory,
		Camera,
		Focus,
		Object_Cut,
		MiniCut,
		Illust,
		Competition,
		Prologue,
		MentBox,
		HeartScreenEffect,
		BoySchoolLookWholeBody,
		BoyIntroduceObj,
		Prologue_Nineteen,
		StoryBubbleScript,
		ForceChangeLookBoy,
		PrologueEndObj,
		ScriptIllust,
		Undefine,
	}

	private enum eSpecialClothType
	{
		SchoolLook,
		Undefine
	}
	
	private enum eScreenEffectType
	{
		Focus,
		ShakeCam,
		Undefine
	}

	public CommonDefine.eStoryObjectType[] characterActiveFalseObjArr	= null;				// 캐릭터가 숨겨져야할때. 예를 들어, 교수님의 목소리만 들리는 씬, 핸드폰 메시지 씬에서 캐릭터는 비활성화되어  보여지지않아야함.
	public CommonDefine.eStoryObjectType[] scriptGroupActiveFalseObjArr	= null;				// 텍스트영역이 비활성화되어야할 때. 또, 메시지 이미지같이 화면에 보여지는 일러스트들도 비활성화.
	public CommonDefine.eStoryObjectType[] noMentGroupArr				= null;				// 자막화면을 비활성화시켜야할때.
	public CommonDefine.eStoryObjectType[] noUseScreenUI				= null;				// 스킵버튼과 해딩 등 UI를 비활성화시켜야할 때. 
	public StoryObjectUnit[] storyObjUnitArr							= null;				// 각 이펙트의 오브젝트속성. 해당 오브젝트는 오브젝트타입과 1:1매핑이어야함. 

	private ScriptData			m_CurScriptData						= null;				// 대사와 오브젝트를 저장한 스크립트 데이터

	public StoryCameraController storyCamController					= null;				// 스토리씬 카메라의 컨트롤러
	public	bool				isUseScarObject						= false;			// 거울에 비친 흉터를 보여줄지 여부.
	public	bool				isUseBandObject 					= false;			// 붕대.

	public GameObject objectRoot										= null;				// 생성되는 오브젝트의 루트.
	public GameObject scriptGroup										= null;				// 텍스트를 보여주는 영역의 루트.(대사판)
	public GameObject decoUI											= null;				// 해딩,스킵버튼,다음페이지버튼,피로도 바의 루트.
	/// <summary>
	/// Runtime copies of the four inspector arrays above, filled once by the lazy fill methods and
	/// searched with Contains in SetObject.
	/// </summary>
	private List<CommonDefine.eStoryObjectType> m_CharActiveFalseList	= new List<CommonDefine.eStoryObjectType>();
	private List<CommonDefine.eStoryObjectType> m_ScriptActiveFalseList= new List<CommonDefine.eStoryObjectType>();
	private List<CommonDefine.eStoryObjectType> m_NoMentList			= new List<CommonDefine.eStoryObjectType>();
	private List<CommonDefine.eStoryObjectType> m_NoUseUIList			= new List<CommonDefine.eStoryObjectType>();

	/// <summary>
	/// Cut image chosen on the current line; SetObject clears it before dispatch, and CheckLast
	/// copies it into m_PrevCutImage afterward so the next line can tell whether its image repeats.
	/// </summary>
	private string		m_CurCutImage									= string.Empty;
	private string		m_PrevCutImage									= string.Empty;

	/// <summary>
	/// Runs one object type of the current line; _objIndex is that type's position in the line's
	/// list and selects the matching comma-separated piece of FilePath where a handler needs one.
	/// Requires m_CurScriptData, which SetObject sets before calling this.
	/// </summary>
	public void DoByObjType(CommonDefine.eStoryObjectType _curObjType, int _objIndex)
	{
		// 하나의 대사에 다수의 연출오브젝트가 있을경우.
		switch(_curObjType)
		{
		case CommonDefine.eStoryObjectType.Selection:
			// Selection and Selection_Date differ only in the bool passed to the selection
			// manager. The board text is cleared here, but SetScriptMent at the end of SetObject
			// writes Script_1 again unless one of the line's types is in the no-ment list.
			StorySceneManager.Instance.selectionMng.SetSelections(m_CurScriptData, _curObjType, false);
			SetScriptMentMenually(string.Empty, string.Empty);
			break;
		case CommonDefine.eStoryObjectType.Selection_Date:
			StorySceneManager.Instance.selectionMng.SetSelections(m_CurScriptData, _curObjType, true);
			SetScriptMentMenually(string.Empty, string.Empty);
			break;
		case CommonDefine.eStoryObjectType.Answer:
			SetAnswer();
			break;
		case CommonDefine.eStoryObjectType.Message_Ring_Receive:
			// Phone alerts pass a localization key and whether to vibrate; Message_Ring_Send is
			// the only one that does not vibrate.
			SetRingControl(StoryPhoneUIController.ePhoneStateType.Message, "MESSAGE_RECEIVE", true);
			SetScriptMentMenually(string.Empty, string.Empty);
			break;
		case CommonDefine.eStoryObjectType.Message_Ring_Send:
			SetRingControl(StoryPhoneUIController.ePhoneStateType.Message, "MESSAGE_SEND", false);
			SetScriptMentMenually(string.Empty, string.Empty);
			break;
		case CommonDefine.eStoryObjectType.Calling_Ring:
			SetRingControl(StoryPhoneUIController.ePhoneStateType.Calling, "CALLING_ALERT", true);
			SetScriptMentMenually(string.Empty, string.Empty);
			break;
		case CommonDefine.eStoryObjectType.Message_Me:
		case CommonDefine.eStoryObjectType.Message_Friend:
		case CommonDefine.eStoryObjectType.Message_Image_Me:
		case CommonDefine.eStoryObjectType.Message_Image_Friend:
			// CharacterType must be an exact eCharacterType member name, since Enum.Parse throws
			// on empty or unknown strings.
			SetShowMessage(_curObjType, m_CurScriptData.FilePath, (CommonDefine.eCharacterType)System.Enum.Parse(typeof(CommonDefine.eCharacterType), m_CurScriptData.CharacterType), _objIndex);
			SetScriptMentMenually(string.Empty, string.Empty);
			break;
		// Message_Script, Call and Ah do nothing here but still count toward the hide flags
		// gathered in SetObject.
		case CommonDefine.eStoryObjectType.Message_Script:
			break;
		case CommonDefine.eStoryObjectType.Call:
			break;
		case CommonDefine.eStoryObjectType.StoryObjectCut:
			SetCutImage(m_CurScriptData.FilePath, BundleManager.BundleName.object_cut, CommonDefine.eStoryObjectType.StoryObjectCut, _objIndex);
			break;
		case CommonDefine.eStoryObjectType.MiniCut:
			// MiniCut reuses the Object_Cut prefab; only the bundle name and type passed along
			// differ from StoryObjectCut.
			SetCutImage(m_CurScriptData.FilePath, BundleManager.BundleName.minicut, CommonDefine.eStoryObjectType.MiniCut, _objIndex);
			break;
		case CommonDefine.eStoryObjectType.ElevatorOpen:
			SetElevatorObject(true);
			break;
		case CommonDefine.eStoryObjectType.ElevatorClose:
			SetElevatorObject(false);
			break;
		case CommonDefine.eStoryObjectType.ClassDoorOpen:
			SetClassDoorObject(true, m_CurScriptData.FilePath, _objIndex);
			break;
		case CommonDefine.eStoryObjectType.ClassDoorClose:
			SetClassDoorObject(false, m_CurScriptData.FilePath, _objIndex);
			break;
		case CommonDefine.eStoryObjectType.Memory:
			SetMemoryObject();
			break;
		case CommonDefine.eStoryObjectType.Camera:
			SetCameraObject();
			break;
		case CommonDefine.eStoryObjectType.Illust:
			SetScriptIllust(m_CurScriptData.FilePath, _objIndex);
			break;
		case CommonDefine.eStoryObjectType.Illust_End:
			SetIllust(m_CurScriptData.FilePath, true, _objIndex);
			break;
		case CommonDefine.eStoryObjectType.Illust_NoScript:
			SetIllust(m_CurScriptData.FilePath, false, _objIndex);
			break;
		case CommonDefine.eStoryObjectType.Shake:
			DoCameraShake();
			break;
		case CommonDefine.eStoryObjectType.Focus:
			SetFocusObject();
			break;
		case CommonDefine.eStoryObjectType.Ah:
			break;
		case CommonDefine.eStoryObjectType.Scar:
			// Scar and Band only set the public flags; InitObject turns both off again at the
			// start of the next line.
			SetScarGroup(true, false);
			break;
		case CommonDefine.eStoryObjectType.Band:
			SetScarGroup(false, true);
			break;
		case CommonDefine.eStoryObjectType.Competition:
			// Script_1 and Script_2 are passed as the win and lose story files; the story number
			// comes from the loaded story's resource data.
			SetCompetition(m_CurScriptData.CharacterType, m_CurScriptData.Script_1, m_CurScriptData.Script_2);
			break;
		case CommonDefine.eStoryObjectType.Prologue:
			SetPrologue();
			break;
		case CommonDefine.eStoryObjectType.MentBox:
			SetMentBox(m_CurScriptData.Script_1);
			break;
		case CommonDefine.eStoryObjectType.HeartScreenEffect:
			SetOpenHeartScreenEffect();
			break;
		case CommonDefine.eStoryObjectType.BoySchoolLookWholeBody:
			SetBoySchoolLookWholeBody(m_CurScriptData.CharacterType, m_CurScriptData.ShowEffectType);
			break;
		case CommonDefine.eStoryObjectType.BoyIntroduceObj:
			SetBoyIntroduceObj();
			break;
		case CommonDefine.eStoryObjectType.Prologue_Nineteen:
			SetPrologueNineteen();
			break;
		case CommonDefine.eStoryObjectType.StoryBubbleScript:
			SetBubbleScript(m_CurScriptData.FilePath, _objIndex);
			break;
		case CommonDefine.eStoryObjectType.ForceChangeLookWholeBody:
			SetBoyLookChangeForceWholeBody(m_CurScriptData.CharacterType);
			break;
		case CommonDefine.eStoryObjectType.PrologueEndObj:
			SetPrologueEndObj();
			break;
		}
	}

	private void SetPrologueEndObj()
	{
		StoryPrologueEndObj prologueEndObj = CreateStoryObject(StoryObjectManager.eAniObjectType.PrologueEndObj) as StoryPrologueEndObj;
		prologueEndObj.DoStartPrologueEnd();
	}

	private void SetBoyLookChangeForce(string _boyType)
	{

	}

	private void SetBoyLookChangeForceWholeBody(string _boyType)
	{
		// Parses the boy name with Enum.Parse, which throws on an unknown name, then applies the
		// forced look with a fixed second argument of 0.
		CommonDefine.eCharacterType boyType = (CommonDefine.eCharacterType)System.Enum.Parse(typeof(CommonDefine.eCharacterType),_boyType);

		StoryForceLookBoyObject forceLookBoyObj = CreateStoryObject(StoryObjectManager.eAniObjectType.ForceChangeLookBoy) as StoryForceLookBoyObject;
		forceLookBoyObj.SetBoyLookForce(boyType, 0);
	}

	private void SetBubbleScript(string _filePath, int _objIndex)
	{
		StoryBubbleScript bubbleSc = CreateStoryObject(StoryObjectManager.eAniObjectType.StoryBubbleScript) as StoryBubbleScript;
		bubbleSc.SetBubbleScript(GetCurIndexString(_filePath, _objIndex));
	}

	private void SetPrologueNineteen()
	{
		StoryPrologueNineteenObject nineteenObj = CreateStoryObject(StoryObjectManager.eAniObjectType.Prologue_Nineteen) as StoryPrologueNineteenObject;
		nineteenObj.StartStory();
	}

	private void SetBoyIntroduceObj()
	{
		StoryBoyIntroduceObject boyIntroduceObj = CreateStoryObject(StoryObjectManager.eAniObjectType.BoyIntroduceObj) as StoryBoyIntroduceObject;
		boyIntroduceObj.SetObj();
	}

	private void SetBoySchoolLookWholeBody(string _boyType, int _showEffectType)
	{
		StorySchoolLookWholeBody schoolBodyObj = CreateStoryObject(StoryObjectManager.eAniObjectType.BoySchoolLookWholeBody) as StorySchoolLookWholeBody;
		schoolBodyObj.SetBoyObject(_boyType, _showEffectType);
	}

	private void SetOpenHeartScreenEffect()
	{
		StoryHeartOpenScreenEffect heartEffect = CreateStoryObject(StoryObjectManager.eAniObjectType.HeartScreenEffect) as StoryHeartOpenScreenEffect;
		heartEffect.StartHeartEffect();
	}

	private void SetMentBox(string _ment)
	{
		StoryBoxMentObject mentObj = CreateStoryObject(StoryObjectManager.eAniObjectType.MentBox) as StoryBoxMentObject;
		mentObj.SetMent(_ment);
	}

	private void SetPrologue()
	{
		CreateStoryObject(StoryObjectManager.eAniObjectType.Prologue);
	}

	private void SetCompetition(string _competitionNPC, string _winStoryFilePath, string _loseStoryFilePath)
	{
		StoryResourceData resourceData = Singleton<GameBase>.Instance.dataManager.storyData.storyResourceData;
		StoryCompetitionObject competition = CreateStoryObject(StoryObjectManager.eAniObjectType.Competition) as StoryCompetitionObject;
		competition.InitCompetition(resourceData.storyInfo.StoryNum, _competitionNPC, _winStoryFilePath, _loseStoryFilePath);
	}

	/// <summary>
	/// Passes the whole FilePath without splitting it by index, and always passes true as the
	/// second argument, unlike SetScriptIllust.
	/// </summary>
	private void SetIllust(string _fileName, bool _isEndIllust, int _curObjIndex)
	{
		StoryIllustObjectUnit illustObj = CreateStoryObject(StoryObjectManager.eAniObjectType.Illust) as StoryIllustObjectUnit;
		illustObj.SetIllust(_fileName, true, _isEndIllust);
	}

	/// <summary>
	/// Records the file as the current cut so CheckLast carries it forward; the second argument is
	/// true only when it differs from the previous line's image. Example: two consecutive lines
	/// naming the same illustration pass false on the second.
	/// </summary>
	private void SetScriptIllust(string _fileName, int _curObjIndex)
	{
		m_CurCutImage = _fileName;
		bool isSameWithPrevImage = m_CurCutImage.Equals(m_PrevCutImage);

		StoryIllustObjectUnit illustObj = CreateStoryObject(StoryObjectManager.eAniObjectType.ScriptIllust) as StoryIllustObjectUnit;
		illustObj.SetIllust(_fileName, !isSameWithPrevImage, false);
	}

	// 쉼표로 구분한 데이터를 나눈 후, 인덱스로 현재 object의 데이터만 가져온다.
	private string GetCurIndexString(string _fullString, int _index)
	{
		// Example: "a,b" with index 1 returns "b"; a value with no comma returns itself for any
		// index, so one file can serve several objects. With two or more pieces, an index past the
		// last one throws IndexOutOfRangeException.
		string[] curFilePathArr = _fullString.Split(',');

		if(curFilePathArr.Length > 1) 
		{
			return curFilePathArr[_index];
		}

		return _fullString;
	}
	
	private void SetCutImage(string _imageFilePath, BundleManager.BundleName _bundleName, CommonDefine.eStoryObjectType _objType, int _objIndex)
	{
		// When a line has several cuts, m_CurCutImage is overwritten each time, so only the last
		// one processed becomes the previous cut for the next line.
		m_CurCutImage = GetCurIndexString(_imageFilePath, _objIndex);
		bool isSameWithPrevImage = m_CurCutImage.Equals(m_PrevCutImage);

		StoryImageCutObject imageObj = CreateStoryObject(StoryObjectManager.eAniObjectType.Object_Cut) as StoryImageCutObject;
		imageObj.SetObject(GetCurIndexString(_imageFilePath, _objIndex), _bundleName, _objType, !isSameWithPrevImage);
	}
	
	private void SetFocusObject()
	{
		CreateStoryObject(StoryObjectManager.eAniObjectType.Focus);
	}
	
	private void SetCameraObject()
	{
		CreateStoryObject(StoryObjectManager.eAniObjectType.Camera);
	}
	
	private void SetMemoryObject()
	{
		CreateStoryObject(StoryObjectManager.eAniObjectType.Memory);
	}

	private void SetElevatorObject(bool _isOpen)
	{
		StoryDoorObject storyDoorObj = CreateStoryObject(StoryObjectManager.eAniObjectType.Elevator) as StoryDoorObject;
		storyDoorObj.DoPlayAni(_isOpen, string.Empty);
	}

	private void SetClassDoorObject(bool _isOpen, string _doorType, int _objIndex)
	{
		StoryDoorObject storyDoorObj = CreateStoryObject(StoryObjectManager.eAniObjectType.ClassDoor) as StoryDoorObject;
		storyDoorObj.DoPlayAni(_isOpen, GetCurIndexString(_doorType, _objIndex));
	}

	/// <summary>
	/// Clones the prefab for the given type and parents it under objectRoot at zero offset and unit
	/// scale, so ResetObjectRoot clears it on the next line. Callers cast with as, which yields
	/// null, and then a NullReferenceException, if the prefab in that slot is not the expected
	/// component.
	/// </summary>
	private StoryObjectUnit CreateStoryObject(StoryObjectManager.eAniObjectType _objType)
	{
		StoryObjectUnit newObj = GameObject.Instantiate(storyObjUnitArr[(int)_objType]);
		newObj.transform.parent = objectRoot.transform;
		newObj.transform.localPosition = Vector3.zero;
		newObj.transform.localScale = Vector3.one;

		return newObj;
	}

	/// <summary>
	/// Called at the start of every line: clears the scar and band flags and removes the previous
	/// line's spawned objects.
	/// </summary>
	private void InitObject()
	{
		isUseScarObject = false;
		isUseBandObject = false;
		ResetObjectRoot();
	}

	private void ResetObjectRoot()
	{
		// Unity defers Destroy until the end of the frame, so old children still exist while new
		// ones are added this frame.
		foreach(Transform behindObject in objectRoot.transform)
			Destroy(behindObject.gameObject);
	}

	private void SetScarGroup(bool _isScarOn, bool _isBandOn)
	{
		isUseScarObject = _isScarOn;
		isUseBandObject = _isBandOn;
	}
	
	/// <summary>
	/// Does nothing while the cover page is shown.
	/// </summary>
	public void DoCameraShake()
	{
		if(StorySceneManager.Instance.isOnCoverPage)
			return;

		storyCamController.DoCameraShake();
	}
	
	private void SetRingControl(StoryPhoneUIController.ePhoneStateType _phoneStateType, string _alertMessageKey, bool _isVibrate)
	{
		// The key is looked up through Localization before reaching the phone controller, which
		// also disables the next-page collider until its OnNextPage runs.
		string retAlertText = Localization.Get(_alertMessageKey);
		StorySceneManager.Instance.phoneStateCtrl.SetPhoneState(_phoneStateType, retAlertText, _isVibrate);
	}
	
	/// <summary>
	/// Writes the current line's Script_1 and Name unless the line had a no-ment type; it runs
	/// after all handlers, so it replaces text they cleared.
	/// </summary>
	private void SetScriptMent(bool _isNoMent)
	{
		if(!_isNoMent)
		{
			StorySceneManager.Instance.scriptMng.SetScript(m_CurScriptData.Script_1, m_CurScriptData.Name);
		}
	}

	/// <summary>
	/// This overload toggles the deco UI root; the parameterless SetNoUseUI only fills the list.
	/// </summary>
	private void SetNoUseUI(bool _isNoUseUI)
	{
		decoUI.SetActive(!_isNoUseUI);
	}
	
	private void SetScriptMentMenually(string _script, string _name)
	{
		StorySceneManager.Instance.scriptMng.SetScript(_script, _name);
	}
	
	// 스토리 씬에서 받아온 스크립트 데이터를 바탕으로, 
	// 각 object 타입을 체크후 그 타입에 따른 오브젝트를 세팅한다.
	// 여러개의 오브젝트가 한번에 나올수도 있다.
	public bool SetObject(ScriptData _scriptData)
	{
		// The four hide lists fill from the inspector arrays on first use; later calls return
		// early.
		SetCharacterEnableList();
		SetScriptActiveFalseList();
		SetNoMentList();
		SetNoUseUI();
		
		bool isCharEnable = true;
		
		// Stored before dispatch because every handler reads the current line's fields from
		// m_CurScriptData.
		m_CurScriptData = _scriptData;

		// Each piece becomes one object type, and its index i is passed on as _objIndex.
		string[] curObjTypeStrArr = StorySceneManager.Instance.GetSplitString(_scriptData.CurStoryObjType);

		// Old objects are cleared before new ones spawn, and m_CurCutImage is reset so a line with
		// no cut leaves it empty for CheckLast.
		InitObject();

		m_CurCutImage = string.Empty;

		CommonDefine.eStoryObjectType curObjType;
		
		bool	isNoMent		= false;
		bool	isNoUseUI		= false;
		bool	isNoScript		= false;
		
		for(int i = 0; i < curObjTypeStrArr.Length; ++i)
		{
			// Empty entries become Normal, which has no case in DoByObjType; any other name that
			// is not an eStoryObjectType member makes Enum.Parse throw.
			if(string.IsNullOrEmpty(curObjTypeStrArr[i])) 
				curObjTypeStrArr[i] = CommonDefine.eStoryObjectType.Normal.ToString();

			curObjType = (CommonDefine.eStoryObjectType)System.Enum.Parse(typeof(CommonDefine.eStoryObjectType), curObjTypeStrArr[i]);	
			
			// These flags are sticky: once any type in the line matches a list they stay true, or
			// isCharEnable stays false, for the rest of the loop.
			if(!isNoMent)
				isNoMent = m_NoMentList.Contains(curObjType);

			if(!isNoUseUI)
				isNoUseUI = m_NoUseUIList.Contains(curObjType);
			
			if(m_CharActiveFalseList.Contains(curObjType))
				isCharEnable = false;
			
			if(!isNoScript)
				isNoScript = m_ScriptActiveFalseList.Contains(curObjType);
			
			// Applied before each handler runs, so the board is already hidden once the current or
			// an earlier type asked for it.
			scriptGroup.SetActive(!isNoScript);
			
			DoByObjType(curObjType, i);
		}
		
		// Text and deco UI are set once, after all handlers, from the combined flags.
		SetScriptMent(isNoMent);
		SetNoUseUI(isNoUseUI);

		// Must run after dispatch so this line's cut becomes the previous cut for the next call.
		CheckLast();

		// False if any of the line's types is in the character-hide list.
		return isCharEnable;
	}

	/// <summary>
	/// Both branches store the current cut, an empty one included, so a line without a cut makes
	/// the next line's image count as new.
	/// </summary>
	private void CheckLast()
	{
		if(string.IsNullOrEmpty(m_CurCutImage))
		{
			m_PrevCutImage = string.Empty;
		}
		else
		{
			m_PrevCutImage = m_CurCutImage;
		}
	}
	
	private void ResetString()
	{
	}
	
	private void SetCharacterEnableList()
	{
		// Copies the inspector array only when the list is empty; an empty array leaves it empty
		// and is re-read next time, while a null array throws.
		if(m_CharActiveFalseList.Count > 0) 
			return;
		
		for(int i = 0; i < characterActiveFalseObjArr.Length; ++i)
		{
			m_CharActiveFalseList.Add(characterActiveFalseObjArr[i]);
		}
	}
	
	private void SetScriptActiveFalseList()
	{
		if(m_ScriptActiveFalseList.Count > 0)
			return;
		
		for(int i = 0; i < scriptGroupActiveFalseObjArr.Length; ++i)
		{
			m_ScriptActiveFalseList.Add(scriptGroupActiveFalseObjArr[i]);
		}
	}
	
	private void SetNoMentList()
	{
		if(m_NoMentList.Count > 0)
			return;
		
		for(int i = 0; i < noMentGroupArr.Length;++i)
		{
			m_NoMentList.Add(noMentGroupArr[i]);
		}
	}
	
	private void SetNoUseUI()
	{
		if(m_NoUseUIList.Count > 0)
			return;
		
		for(int i = 0; i < noUseScreenUI.Length;++i)
		{
			m_NoUseUIList.Add(noUseScreenUI[i]);
		}		
	}
	
	private void SetAnswer()
	{
		// Picks the option text chosen last: the stored selection index is converted to int and
		// used to index the current script list, so it must lie within that list.
		List<string> scriptList = StorySceneManager.Instance.GetCurScriptList();
		
		int selectedIndex = Convert.ToInt32(StorySceneManager.Instance.storyDataMng.GetLastSelectionIndex());
		
		StorySceneManager.Instance.scriptMng.SetScript(scriptList[selectedIndex], m_CurScriptData.Name);
	}
	
	private void SetMessageRing(bool _isReceiv)
	{
		
	}

	private void SetShowMessage(CommonDefine.eStoryObjectType _type, string _filePath, CommonDefine.eCharacterType _characterType, int _curObjIndex)
	{
		// Sends the index piece of FilePath with the line's first script and name, then re-enables
		// the next-page collider so the player can advance past the message.
		StorySceneManager.Instance.messageMng.SetObject(_type, m_CurScriptData.Script_1, m_CurScriptData.Name, GetCurIndexString(_filePath, _curObjIndex), _characterType);
		StorySceneManager.Instance.SetNextPageColliderEnable(true);
	}

	private void SetCallRing()
	{
		
	}

	private void SetCall()
	{
		
	}

	private void SetStoryObjCut()
	{

	}

	private void SetMiniCut()
	{
		
	}

	private void SetAniObject(StoryObjectManager.eAniObjectType _aniObjType, bool _isPlayReverse)
	{
		
	}
	
	private void SetMemory()
	{

	}

	private void SetIllust(bool _isEnd)
	{

	}

	private void SetSpecialCloth(StoryObjectManager.eSpecialClothType _clothType)
	{

	}

	private void SetScreenEffect(StoryObjectManager.eScreenEffectType _effectType)
	{
		
	}	

	private void SetMessageScript()
	{
		
	}
}
