using CommonDefine;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartUpTakesServerTimeAndLoadsTheIntro()
	{
		Assert.True(Game.conditionManager.isSuccess);
		Assert.Equal(eScene.Scene_Intro, Game.sceneManager.curScene.curSceneType);
		Assert.Empty(Debug.Exceptions);
	}
}
