using BundleManager;
using CommonDefine;
using UnityEngine;
using Xunit;

/// The heroine and NPCs drawn in their looks, poses and emotions.
public class CharacterTests : GameTest
{
	GirlObjectUnit girl;

	public CharacterTests()
	{
		Debug.Exceptions.Clear();
		// Bundles are loaded before the wait room is entered.
		Game.StartCoroutine(new BundleLogic().LoadBundles());
		PlayerLoop.RunUntilIdle(300);
		// The closet: the wait room's cloth cabinet.
		Go(eScene.Scene_WaitRoom, true);
		WaitRoomSceneManager.Instance.outSideContents.OnClothCabinet();
		PlayerLoop.RunUntilIdle(600);
		// A copy of the data's girl unit; the closet taps below redraw this copy.
		girl = Object.Instantiate(Game.dataManager.characterData.GetGirlUnit());
	}

	/// She owns the look's part (a set: all its parts) and taps it in the closet (five units per eGirlNormalLookType, in eNormalLookParts order).
	void Wear(eGirlNormalLookType look, eNormalLookParts part)
	{
		// A Set marks every part from Acc to Bottom as owned; any other part marks only itself.
		for (eNormalLookParts owned = eNormalLookParts.Acc; owned <= eNormalLookParts.Bottom; owned++)
			if (part == eNormalLookParts.Set || part == owned)
				Game.dataManager.SaveCurData(string.Format(CharacterData.HAVE_GIRL_LOOK, look, owned), "true");
		// Look value 2 and part value 3 pick unit 5 * 2 + 3 = 13.
		WaitRoomSceneManager.Instance.outSideContents.GetComponentsInChildren<CabinetMyLookUnit>()[5 * (int)look + (int)part].OnSelectItem();
	}

	UI2DSprite Part(int index) { return girl.girlPartArr[index]; }

	static string Sprite(UI2DSprite sprite) { return sprite.sprite2D.name; }

	[Fact]
	public void HeroineAndNpcAreDrawnInTheirLooksAndEmotions()
	{
		CharacterData character = Game.dataManager.characterData;
		character.SaveGirlSpecialLook(eGirlSpecialLookType.Swimsuit);
		girl.SetChangeGirlPose(eGirlLookType.SpecialLook, eCouplePoseType.Normal);
		girl.SetEmotion(1);

		Assert.Equal(eGirlLookType.SpecialLook, character.GetSavedGirlLookType());
		Assert.Equal("g1_set_swimsuit", Sprite(Part(3)));
		Assert.Equal("g1_arm_swimsuit", Sprite(Part(1)));
		// The special look shows look group 1 and hides group 0.
		Assert.True(girl.lookGroupArr[1].activeSelf);
		Assert.False(girl.lookGroupArr[0].activeSelf);
		Assert.Equal("g1_face_1", Sprite(Part(11)));
		Assert.True(girl.emotionMarkCtrl.emotionMarks[1].activeSelf);
		Assert.False(girl.emotionMarkCtrl.emotionMarks[0].activeSelf);

		// Wearing the Fairy set in the closet redraws her in its parts, with its deco.
		Wear(eGirlNormalLookType.Fairy, eNormalLookParts.Set);
		Assert.Equal(eGirlLookType.NormalLook, character.GetSavedGirlLookType());
		Assert.True(girl.lookGroupArr[0].activeSelf);
		Assert.Equal("g1_hair_1", Sprite(Part(4)));
		Assert.Equal("g1_top_1", Sprite(Part(6)));
		Assert.Equal("g1_acc_1", Sprite(Part(10)));
		Assert.Equal("deco_fairy_wing(Clone)", girl.normalPartsDecoRoot.transform.GetChild(0).name);

		// An NPC without the asked pose shows its default pose.
		NPCObjectUnit npc = Object.Instantiate(character.GetNPCUnit(eCharacterType.Jin));
		// Jin has no pose 2 in this look, so pose 0 shows its default emotion.
		npc.SetNPC(2, eOldType.SchoolLook);
		Assert.Equal("Emotion_Default_Jin_2", Sprite(npc.poseArr[0].emotionSprite));
		Assert.True(npc.poseArr[0].gameObject.activeSelf);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void TakenOffAccessoryIsHidden()
	{
		Wear(eGirlNormalLookType.Premium, eNormalLookParts.Acc);
		Assert.True(Part(10).gameObject.activeSelf);
		Assert.Equal("g1_acc_2", Sprite(Part(10)));

		// Tapping the worn accessory again takes it off: its wear slot empties and the part hides.
		Wear(eGirlNormalLookType.Premium, eNormalLookParts.Acc);
		Assert.Equal(string.Empty, Game.dataManager.characterData.GetGirlNormalLookWearDataArr()[1]);
		Assert.False(Part(10).gameObject.activeSelf);
		Assert.Equal("g1_hair_0", Sprite(Part(4)));
		Assert.Empty(Debug.Exceptions);
	}
}
