/*
 * Picks the background sprite and the single active particle effect for the current story episode
 * whenever the object is enabled. It reads the episode list from Datas/EpisodeStoryInfo, takes the
 * entry at the current episode number and parses its StoryConcept text into eEpisodeConcept, whose
 * integer value indexes both bgNameArr and particleArr. When the episode number is at or past the
 * list's count, defaultParticleType is used instead.
 */
using UnityEngine;
using BecomeSDK;
using System.Collections.Generic;

public class ChangingObjByEpisode : MonoBehaviour
{
	public UI2DSprite bg;
	public ParticleSystem[] particleArr;
	public string[] bgNameArr;

	public CommonDefine.eEpisodeConcept defaultParticleType;

	void OnEnable ()
	{
		SetObj ();
	}

	private void SetObj ()
	{
		List<StoryInfo> _dataList = new List<StoryInfo> ();
		_dataList = XmlParser.Read<StoryInfo> ("Datas/EpisodeStoryInfo", false);
		int _episodeNum = System.Convert.ToInt32 (Singleton<GameBase>.Instance.dataManager.storyData.GetCurEpisodeNum ());
		// Episode numbers index the list from 0, so with 10 entries an episode number of 10 or
		// more counts as complete.
		bool _isCompleteEpisode = (_episodeNum >= _dataList.Count) ? true : false;
		Debug.Log ("episodeNum : " + _episodeNum);
		if (_isCompleteEpisode)
		{
			SetBG (defaultParticleType, _isCompleteEpisode);
			SetParticle (defaultParticleType, _isCompleteEpisode);
		}
		else
		{
			string _concept = _dataList [_episodeNum].StoryConcept;
			// Enum.Parse throws ArgumentException when StoryConcept is not an eEpisodeConcept
			// name.
			CommonDefine.eEpisodeConcept _episodeConcept = (CommonDefine.eEpisodeConcept)System.Enum.Parse (typeof(CommonDefine.eEpisodeConcept), _concept);
		
		
			SetBG (_episodeConcept, _isCompleteEpisode);
			SetParticle (_episodeConcept, _isCompleteEpisode);
		}
	}

	private void SetBG (CommonDefine.eEpisodeConcept _concept, bool _isCompleteEpisode)
	{
		if (_isCompleteEpisode)
		{
			Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset (bg, bgNameArr [(int)defaultParticleType], BundleManager.BundleName.bg);
		}
		else
		{
			Singleton<GameBase>.Instance.bundleManager.SetSpriteAsset (bg, bgNameArr [(int)_concept], BundleManager.BundleName.bg);
		}
	}

	private void SetParticle (CommonDefine.eEpisodeConcept _concept, bool _isCompleteEpisode)
	{
		if (_isCompleteEpisode)
		{
			SetParticleVisible ((int)defaultParticleType);
		}
		else
		{
			SetParticleVisible ((int)_concept);
		}
	}

	/// <summary>
	/// Only the element whose index matches is active; an index outside the array hides them all.
	/// </summary>
	private void SetParticleVisible (int _index)
	{
		for (int i = 0; i < particleArr.Length; i++)
		{
			particleArr [i].gameObject.SetActive (_index.Equals (i));
		}
	}
}
