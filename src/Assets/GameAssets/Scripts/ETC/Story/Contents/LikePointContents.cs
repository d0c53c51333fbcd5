/*
 * Shows a choice's like-point gain: it activates itself, writes "+n" on the label, and replays
 * every effect tween from its start.
 */
using UnityEngine;

// 선택지 호감도 상승 연출
public class LikePointContents : MonoBehaviour
{
	public UILabel likePointLabel;
	public UITweener[] effectTweens;

	public void StartLikePointEffect(int _likePoint)
	{
		gameObject.SetActive(true);
		likePointLabel.text = string.Format("+{0}", _likePoint);

		for (int i = 0; i < effectTweens.Length; i++)
		{
			effectTweens[i].ResetToBeginning();
			effectTweens[i].PlayForward();
		}
	}
}
