using System.Collections.Generic;
using BundleManager;
using CommonDefine;
using UnityEngine;
using Xunit;

/// The heroine and NPCs drawn in their looks, poses and emotions (J43).
public class CharacterTests : GameTest
{
	GirlObjectUnit girl;

	public CharacterTests()
	{
		Debug.Exceptions.Clear();
		// The character prefabs with their inspector lists, as the game ships them under Resources.
		Resources.Register("Prefabs/Character/Girl/girl", () =>
		{
			GirlObjectUnit unit = GameObject.CreatePrefab("girl").AddComponent<GirlObjectUnit>();
			unit.girlPartArr = new UI2DSprite[13];
			for (int i = 0; i < unit.girlPartArr.Length; i++)
				unit.girlPartArr[i] = Boot.Part<UI2DSprite>(unit.transform, "part" + i);
			unit.setItemTypeArr = new[] { eGirlLookType.CoupleLook, eGirlLookType.SpecialLook };
			unit.couplePoseTypeArr = new[] { eCouplePoseType.ShoulderCouple };
			unit.coupleArmPose = new List<eCouplePoseType> { eCouplePoseType.ShoulderCouple };
			unit.objectPose = new List<eCouplePoseType> { eCouplePoseType.ShoulderCouple };
			Boot.Fill(unit);
			return unit.gameObject;
		});
		Resources.Register("Prefabs/Character/NPC/Jin", () =>
		{
			NPCObjectUnit unit = GameObject.CreatePrefab("Jin").AddComponent<NPCObjectUnit>();
			unit.poseArr = new[] { Boot.Part<NPCPoseUnit>(unit.transform, "DefaultPose"), null };
			return unit.gameObject;
		});
		Game.StartCoroutine(new BundleLogic().LoadBundles());
		PlayerLoop.RunUntilIdle(300);
		girl = Object.Instantiate(Game.dataManager.characterData.GetGirlUnit());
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
		Assert.Equal("g1_set_swimsuit.png", Sprite(Part(3)));
		Assert.Equal("g1_arm_swimsuit.png", Sprite(Part(1)));
		Assert.True(girl.lookGroupArr[1].activeSelf);
		Assert.False(girl.lookGroupArr[0].activeSelf);
		Assert.Equal("g1_face_1.png", Sprite(Part(11)));
		Assert.True(girl.emotionMarkCtrl.emotionMarks[1].activeSelf);
		Assert.False(girl.emotionMarkCtrl.emotionMarks[0].activeSelf);

		// Wearing the Fairy set in the closet redraws her in its parts, with its deco.
		EventManager.EVENT_SELECT_MY_LOOK_ITEM(eGirlNormalLookType.Fairy, eNormalLookParts.Set, true);
		Assert.Equal(eGirlLookType.NormalLook, character.GetSavedGirlLookType());
		Assert.True(girl.lookGroupArr[0].activeSelf);
		Assert.Equal("g1_hair_1.png", Sprite(Part(4)));
		Assert.Equal("g1_top_1.png", Sprite(Part(6)));
		Assert.Equal("g1_acc_1.png", Sprite(Part(10)));
		Assert.Equal("deco_fairy_wing(Clone)", girl.normalPartsDecoRoot.transform.GetChild(0).name);

		// An NPC without the asked pose shows its default pose.
		NPCObjectUnit npc = Object.Instantiate(character.GetNPCUnit(eCharacterType.Jin));
		npc.SetNPC(2, eOldType.SchoolLook);
		Assert.Equal("Emotion_Default_Jin_2.png", Sprite(npc.poseArr[0].emotionSprite));
		Assert.True(npc.poseArr[0].gameObject.activeSelf);
		Assert.Empty(Debug.Exceptions);
	}

	[Fact]
	public void TakenOffAccessoryIsHidden()
	{
		EventManager.EVENT_SELECT_MY_LOOK_ITEM(eGirlNormalLookType.Premium, eNormalLookParts.Acc, true);
		Assert.True(Part(10).gameObject.activeSelf);
		Assert.Equal("g1_acc_2.png", Sprite(Part(10)));

		EventManager.EVENT_SELECT_MY_LOOK_ITEM(eGirlNormalLookType.Premium, eNormalLookParts.Acc, true);
		Assert.Equal(string.Empty, Game.dataManager.characterData.GetGirlNormalLookWearDataArr()[1]);
		Assert.False(Part(10).gameObject.activeSelf);
		Assert.Equal("g1_hair_0.png", Sprite(Part(4)));
		Assert.Empty(Debug.Exceptions);
	}
}
