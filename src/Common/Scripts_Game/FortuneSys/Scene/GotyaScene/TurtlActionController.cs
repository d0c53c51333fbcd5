/*
 * Plays the gotya turtle's animations: a random emotion clip while the gotya button is usable, and
 * the egg reveal clip for a result. After the reveal, the scene shows its result effect. Clip
 * names are the enum member names, so they must match the Animator's state names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class TurtlActionController : MonoBehaviour {

	public Animator turAni;
	public UISprite resultEggSprite = null;
	
	private enum eAniType{
		TurtleEmotion_0,
		TurtleEmotion_1,
		TurtleEmotion_2,
		TurtleEmotion_3,
		TurtleEmotion_4,
		RaondomMaxCount,
		ResutEggAni
	}
	
	public void EndAction (){
		Debug.Log ("-----------------------GotyaSceneManager.Instance.IsUseGotyaBtn() : " + GotyaSceneManager.Instance.IsUseGotyaBtn());
		if (GotyaSceneManager.Instance.IsUseGotyaBtn ()) {
			PlayRandomAction();
		}
	}

	public void PlayRandomAction (){
		// Turning the object off and on again resets the Animator, so the new clip starts from its
		// beginning.
		turAni.gameObject.SetActive (false);
		// Rolls TurtleEmotion_0 to TurtleEmotion_4, because RaondomMaxCount is exclusive.
		eAniType aniType = (eAniType)Random.Range(0, (int)eAniType.RaondomMaxCount);
		turAni.gameObject.SetActive (true);
		turAni.PlayInFixedTime (aniType.ToString());
	}
	
	public void DoResultAction (List<CommonDefine.eGotyaItemType> _eggType){
		Debug.Log ("============DoResultAction");
		StringBuilder eggName = new StringBuilder();
		eggName.Append("turtle_p12_egg");
		// Only the first result picks the egg, e.g. an item type valued 2 gives the sprite
		// turtle_p12_egg2.
		eggName.Append ((int)_eggType [0]);
		resultEggSprite.spriteName = eggName.ToString();

		turAni.gameObject.SetActive (false);
		turAni.gameObject.SetActive (true);
		turAni.PlayInFixedTime (eAniType.ResutEggAni.ToString());
	}

	public void EndResultAction (){
		EndAction ();
		GotyaSceneManager.Instance.DoShowResultEffect ();
	}
}
