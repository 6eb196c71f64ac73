/*
 * Exposes the most recently awakened gauge through a static field so other code can set its bar's
 * fill amount.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.sound;

namespace tangent.tomrun.ui.game.running
{
	public class FriendHPGauge : MonoBehaviour
	{
		public Image i_imgGaugeBar;

		public static FriendHPGauge Instance;

		void Awake()
		{
			Instance = this;
		}

		public void SetGaugeBar(float fFillAmount)
		{
			i_imgGaugeBar.fillAmount = fFillAmount;
		}
	}
}
