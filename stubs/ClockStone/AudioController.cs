// Stand-in for ClockStone's AudioController / AudioObject (audio toolkit): plays no sound, but keeps what is playing,
// so IsPlaying and the game's BGM logic answer truly. A played effect counts as playing until stopped (no clip lengths
// exist); music is one current track that PlayMusic replaces.
using System.Collections.Generic;

public class AudioObject
{
	public string audioID;
	bool playing = true;

	public AudioObject(string id) { audioID = id; }

	public bool IsPlaying() { return playing; }

	public void Stop()
	{
		playing = false;
		AudioController.Forget(this);
	}
}

public static class AudioController
{
	static readonly List<AudioObject> playing = new List<AudioObject>();
	static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
	static AudioObject music;

	public static AudioObject Play(string audioID)
	{
		AudioObject obj = new AudioObject(audioID);
		playing.Add(obj);
		return obj;
	}

	public static AudioObject PlayMusic(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
	{
		if (music != null)
			music.Stop();
		music = Play(audioID);
		return music;
	}

	public static AudioObject GetCurrentMusic()
	{
		return music;
	}

	public static bool IsPlaying(string audioID)
	{
		return playing.Exists(o => o.audioID == audioID);
	}

	public static void Stop(string audioID)
	{
		foreach (AudioObject obj in playing.FindAll(o => o.audioID == audioID))
			obj.Stop();
	}

	public static void SetCategoryVolume(string category, float volume)
	{
		categoryVolumes[category] = volume;
	}

	internal static void Forget(AudioObject obj)
	{
		playing.Remove(obj);
		if (music == obj)
			music = null;
	}
}
