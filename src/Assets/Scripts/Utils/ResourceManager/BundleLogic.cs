/*
 * Loads one asset bundle per BundleName value, one per frame, into a static dictionary shared by
 * every instance. It then sets a cache flag in PlayerPrefs and fires the completion event once.
 * LoadBundles must run as a coroutine, and getAssetBundle gives null for any bundle not loaded
 * yet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BundleManager
{
	public enum BundleName
	{
		album_chapter_image, bg, episode_illust, girl_acc, girl_arm, girl_bottom, girl_face, girl_hair, girl_set, girl_top,
		highschool_girl, illust_album, minicut, ministory_illust, npc, object_cut, select_date_boy_illust, story_bg, twitter,
		illust_boy_1, illust_boy_2, illust_boy_3, illust_boy_4, illust_boy_5, illust_boy_6,
		highschool_boy_1, highschool_boy_2, highschool_boy_3, highschool_boy_4, highschool_boy_5, highschool_boy_6,
	}

	// 에셋 번들 로더: 번들은 엔진이 제공 (그림은 빈 이미지), 한 번 받으면 캐시 표시
	public class BundleLogic
	{
		private const string CACHE_KEY = "BundleCached";

		private static Dictionary<BundleName, AssetBundle> m_BundleDic = new Dictionary<BundleName, AssetBundle>();

		// 로드 완료 시 한 번 호출 후 비움 (씬마다 다시 등록함)
		public static event EventDelegate.Callback OnCompleteLoad;

		public bool CacheCheck()
		{
			return PlayerPrefs.GetInt(CACHE_KEY, 0) == 1;
		}

		public IEnumerator LoadBundles()
		{
			foreach (BundleName name in Enum.GetValues(typeof(BundleName)))
			{
				// Bundles already held are skipped without yielding, so a repeat run finishes in
				// the frame it starts.
				if (getAssetBundle(name) == null)
				{
					m_BundleDic[name] = new AssetBundle(name.ToString());
					yield return null;
				}
			}
			PlayerPrefs.SetInt(CACHE_KEY, 1);

			// Copied and cleared before the call, so a handler that registers again during the
			// callback is kept for the next load and not run or wiped now.
			EventDelegate.Callback callback = OnCompleteLoad;
			OnCompleteLoad = null;
			if (callback != null)
			{
				callback();
			}
		}

		public static AssetBundle getAssetBundle(BundleName _bundleName)
		{
			AssetBundle bundle;
			m_BundleDic.TryGetValue(_bundleName, out bundle);
			return bundle;
		}
	}
}
