/*
 * Plays music and effects through AudioController and keeps the Music and SFX category volumes and
 * the vibration setting in step with the saved UI data, which Start applies.
 */
using UnityEngine;
using SA.Common.Pattern;

public class SoundManager : MonoBehaviour {

	void Start()
	{
		InitSound();
	}

	void InitSound ()
	{
		AudioController.SetCategoryVolume("Music", Singleton<GameBase>.Instance.dataManager.UIdata.BgmVolume);
		AudioController.SetCategoryVolume("SFX", Singleton<GameBase>.Instance.dataManager.UIdata.SfxVolume);
	}
	
	public void PlayBGM(string _BGMName)
	{
		if (string.IsNullOrEmpty(_BGMName))
			return;

		// A track already playing with the same id keeps running; otherwise the requested music
		// starts.
		if ( AudioController.GetCurrentMusic() != null )
		{
			if(AudioController.GetCurrentMusic().audioID.Equals(_BGMName) == false )
				AudioController.PlayMusic(_BGMName, 1f, 0.0f, 0.0f);
		}
		else
		{
			AudioController.PlayMusic(_BGMName, 1f, 0.0f, 0.0f);
		}
	}

	public void PlaySFX(string _effectName)
	{
		AudioController.Play(_effectName);
	}

	/// <summary>
	/// Sets the live category volume and the saved value together, so the next Start restores it.
	/// </summary>
	public void SetBGMVolume (float _volume)
	{
		AudioController.SetCategoryVolume("Music", _volume);
		Singleton<GameBase>.Instance.dataManager.UIdata.BgmVolume = _volume;
	}

	public void SetSFXVolume (float _volume)
	{
		AudioController.SetCategoryVolume("SFX", _volume);
		Singleton<GameBase>.Instance.dataManager.UIdata.SfxVolume = _volume;
	}

	public void SetVibrate (bool _isOn)
	{
		Singleton<GameBase>.Instance.dataManager.UIdata.vibrateState = _isOn;
	}

	public void DoVibrate ()
	{
		if ( Singleton<GameBase>.Instance.dataManager.UIdata.vibrateState == false )
		{
			return;
		}
		
		Handheld.Vibrate();
	}
}
