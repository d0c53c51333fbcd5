// The game's shared enums. Many names are also data strings (Enum.Parse of data, ToString as save/file keys) and some
// ints index inspector arrays or file names, so names and order matter where noted.
namespace CommonDefine
{
	// boy_1..boy_6 = 0..5 (loops i < 6, file numbers (int)+1); Jin is the first non-boy (type < Jin => boy); then the heroine, NPCs.
	public enum eCharacterType { boy_1, boy_2, boy_3, boy_4, boy_5, boy_6, Jin, girl, friend, teacher, cDefault, Undefine }

	// name = Unity scene name = name of the scene's root GameObject.
	public enum eScene { Scene_Album, Scene_Gotya, Scene_HisRoom, Scene_Intro, Scene_Main, Scene_MiniStory, Scene_Prologue, Scene_Record,
		Scene_ResourceDown, Scene_SelectDate, Scene_Story, Scene_WaitRoom, Undefine }

	// (int) indexes StorySceneManager.scriptLikePointBonusValue; every eDateType and eAlbumType name is also a name here.
	public enum eScriptType { Undefine, Episode, Competition, Prologue, Ending, NormalEnding, HappyEnding,
		NormalDate_1, NormalDate_2, SpecialDate_1, SpecialDate_2, Album_Nineteen, Album_Twenty, SpinOffStory }

	// 0..3 index date titles/illusts; > 1 = couple-look date, "X_n" => couple look n-1; >= 4 has no illust.
	public enum eDateType { NormalDate_1, NormalDate_2, SpecialDate_1, SpecialDate_2, Undefine }

	public enum eStoryInfoType { SpecialEpisodeStoryInfo, Undefine }

	// parsed from each comma token of ScriptData.CurStoryObjType (ForceChangeLookBoy is a data token read by StorySceneManager).
	public enum eStoryObjectType {
		Normal, Selection, Selection_Date, Answer, Message_Ring_Receive, Message_Ring_Send, Calling_Ring, Message_Me, Message_Friend,
		Message_Image_Me, Message_Image_Friend, Message_Script, Call, StoryObjectCut, MiniCut, ElevatorOpen, ElevatorClose, ClassDoorOpen,
		ClassDoorClose, Memory, Camera, Illust, Illust_End, Illust_NoScript, Shake, Focus, Ah, Scar, Band, Competition, Prologue, MentBox,
		HeartScreenEffect, BoySchoolLookWholeBody, BoyIntroduceObj, Prologue_Nineteen, StoryBubbleScript, ForceChangeLookWholeBody,
		PrologueEndObj, ForceChangeLookBoy
	}

	public enum eActorType { boy, girl, npc, Undefine }

	// (int) indexes NPCObjectUnit.poseArr and GirlObjectUnit.oldTypeObjectArr.
	public enum eOldType { Default, SchoolLook }

	public enum eBoyPoseType { Pose_0, Pose_WholeBody, Pose_Couple, Normal, Couple }
	public enum eBoyLookType { DefaultLook, CoupleLook, SpinOffLook, SpecialLook }
	public enum eGirlLookType { NowLook, NormalLook, CoupleLook, SpecialLook }

	// ShoulderCouple is re-parsed as GirlObjectUnit.eCoupleObj.
	public enum eCouplePoseType { Normal, ShoulderCouple, NowPose, Undefine }

	// "{boy}_{index}" = row index in JsonDatas/BoyCoupleLook/CoupleLook_{boy}: three couple looks per boy.
	public enum eGirlCoupleLookType {
		Undefine,
		boy_1_0, boy_1_1, boy_1_2, boy_2_0, boy_2_1, boy_2_2, boy_3_0, boy_3_1, boy_3_2,
		boy_4_0, boy_4_1, boy_4_2, boy_5_0, boy_5_1, boy_5_2, boy_6_0, boy_6_1, boy_6_2
	}

	// names = keys of JsonDatas/MyLookItemData, in order.
	public enum eGirlNormalLookType { Basic, Fairy, Premium, Casual }

	// names = keys of each look in JsonDatas/MyLookItemData; parts 1..4 are the wear slots (1 acc, 2 hair, 3 top, 4 bottom).
	public enum eNormalLookParts { Set, Acc, Hair, Top, Bottom }

	// names = keys of JsonDatas/GirlSpecialLookItemData, in item index order.
	public enum eGirlSpecialLookType { Wedding, Swimsuit, Hanbok }

	public enum eLookType { GirlNormal, GirlCouple, GirlSpecial }

	// currencies are below 4 (GoodsData.isGoods); other reward kinds of CanGetData come after.
	public enum eGoodsType { Gold, GotyaTicket, AlbumKey, BoyTicket, GOODS_MAXCOUNT, LikePoint, BoyLook, GirlLook }

	// 0..4 number the gotya eggs (egg_{n}_{k}).
	public enum eGotyaItemType { AlbumKey, DecoItem, InviteTicket, SpecialCloth, DecoInterior, Undefine }

	public enum eSpecialRewardType { Undefine, MovAds, ChargePopMovAds, OfferWall, Gotya, Episode, Ending, NormalDate, SpecialDate, BoyLook, GirlLook }
	public enum eChargeType { gold, gotya, eventPage }

	// (int) indexes album pages/puzzles.
	public enum eAlbumType { Album_Nineteen, Album_Twenty, None, Undefine }

	// boy endings 0..5 named like the boys, Normal = 6 (rows of SelectEndingStoryInfo).
	public enum eEndingType { boy_1, boy_2, boy_3, boy_4, boy_5, boy_6, Normal, Undefine }

	// parsed from StoryInfo.StoryConcept; (int) indexes ChangingObjByEpisode's bg/particle arrays.
	public enum eEpisodeConcept { Spring, Summer, Autumn, Winter }

	// ToString = save key.
	public enum eCondition { AttendanceCount, ShowCount, Day, OpenCount, CurScene }
	public enum eFinalSaveData { FinalDate }

	// (int) indexes SettingPopup.popupSize.
	public enum eLoginType { CloudLogin, Guest, Undefine }

	public enum eLoadResourceType { Sprite, Sound, GameObject }

	// (int) = emotion number.
	public enum eEmotionType { Normal, Smile }
	public enum eBoyEmotionType { Normal, Smile }
}
