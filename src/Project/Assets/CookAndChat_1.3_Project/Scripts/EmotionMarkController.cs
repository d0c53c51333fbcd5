using UnityEngine;

// 감정 표시 (감정 번호 = emotionMarks 인덱스, 없는 번호는 모두 끔)
public class EmotionMarkController : MonoBehaviour
{
	public GameObject[] emotionMarks;

	public void SetEmotionMark(int _emotionNum)
	{
		for (int i = 0; i < emotionMarks.Length; i++)
		{
			emotionMarks[i].SetActive(i == _emotionNum);
		}
	}
}
