/*
 * Shows the run's target score and resizes its panel to fit the number's digit count, doing so on
 * Awake and again each time the object is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.game.running
{
	public class HighScore : MonoBehaviour 
	{
		public RectTransform i_rtfmHighScore;
		public Text i_txtTargetScore;

		void Awake()
		{
			UpdateUI_HighScore();
		}

		void OnEnable()
		{
			StartCoroutine(UpdateUI_TargetScore());
		}

		IEnumerator UpdateUI_TargetScore()
		{
			UpdateUI_HighScore();
			yield return new WaitForEndOfFrame();
		}

		private void UpdateUI_HighScore()
		{
			string strTargetScore = GameDataManager.Instance.RunningData.TargetScore.ToString();
			i_txtTargetScore.text = strTargetScore;
			
			int nLength = strTargetScore.Length;
			{
				// The width is 23 per character plus 42 of padding, so "12345" gives 23 × 5 + 42 =
				// 157, while the height is kept unchanged.
				float fWidth = 23 * nLength + 42;
				i_rtfmHighScore.sizeDelta = new Vector2(fWidth, i_rtfmHighScore.sizeDelta.y);
			}
		}
	}
}
