/*
 * Shows the result screen's score and coin totals and counts the collected coins up from zero
 * while their score share is added on top of the run score. Init copies the running data into
 * fields, sets both texts, and starts AddCoinScore only when at least one coin was collected. That
 * coroutine waits, starts the counting sound, and raises both numbers each frame over about
 * i_fCoinScoreTime seconds. StopEffect is hooked to the lobby-show and start-running events so the
 * sound can be stopped early.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using tangent.tomrun.sound;
using tangent.tomrun.data;
using tangent.tomrun.item;

namespace tangent.tomrun.ui.game.result
{
	public class Score : MonoBehaviour
	{
		public Text i_txtScore;
        public Text i_txtCoin;

		public float i_fWaitBeforeAddCoinScore = 1.0f;
        public float i_fCoinScoreTime = 2.0f;


		private long m_lScore;
        private long m_lCoin;
        private long m_lCoinScore;
        private long m_lScorePerCoin;
        private bool m_bPlay;

		public void Init()
		{   
			m_bPlay = false;
			m_lScore = GameDataManager.Instance.RunningData.Score;
			m_lCoin = GameDataManager.Instance.RunningData.Coin;
			m_lCoinScore = GameDataManager.Instance.RunningData.CoinScore;
			m_lScorePerCoin = GameDataManager.Instance.RunningData.ScoreMultiplier_Base; 

			// 初始化UI;
			SetScore(GameDataManager.Instance.RunningData.Score);
			SetCoin(0);

			// 添加CoinScore;
			if ( m_lCoin > 0 ) {
				StartCoroutine(AddCoinScore());
				// Setting this after StartCoroutine still works, because the coroutine stops at
				// its first WaitForSeconds before it reads m_bPlay.
				m_bPlay = true;
			}


			// Stops the counting sound if the player leaves the screen before the count finishes.
			// Removed first, so each result screen subscribes once.
			tangent.tomrun.ui.lobby.LobbyUIManager.Event_OnLobbyMainShow -= StopEffect;
			GameUIManager.OnStartRunning -= StopEffect;
			tangent.tomrun.ui.lobby.LobbyUIManager.Event_OnLobbyMainShow += StopEffect;
			GameUIManager.OnStartRunning += StopEffect;
		}

		private void StopEffect()
		{
			SoundManager.Instance.StopEffect(SoundManager.EFFECT.ScoreCounting);
		}


		IEnumerator AddCoinScore()
		{

			yield return new WaitForSeconds(i_fWaitBeforeAddCoinScore);

			SoundManager.Instance.PlayEffect(SoundManager.EFFECT.ScoreCounting);

			long lScoreFinal;

			double dCoinAddVal = 0;
			double dScoreAddVal = 0;
			
			while ( m_bPlay ) {
				// Coins grow in proportion to frame time: with 100 coins, i_fCoinScoreTime 2 and
				// deltaTime 0.02, each frame adds 1 coin. If i_fCoinScoreTime is 0 the sum becomes
				// infinite and the count finishes on the first frame.
				dCoinAddVal += m_lCoin * Time.deltaTime / i_fCoinScoreTime;
				// The test is strictly greater, so reaching exactly m_lCoin takes one more frame
				// before the final values are set and the loop ends.
				if ( dCoinAddVal > m_lCoin ) {
					dCoinAddVal = m_lCoin;
					// On the last frame the score share is set to CoinScore itself, so the final
					// total is exactly Score plus CoinScore.
					dScoreAddVal = m_lCoinScore;
					m_bPlay = false;
				} else {
					dScoreAddVal = dCoinAddVal * m_lScorePerCoin;
				}


				// This keeps the coins-times-multiplier estimate from passing CoinScore when
				// CoinScore is smaller than that product.
				if ( dScoreAddVal > m_lCoinScore) {
					dScoreAddVal = m_lCoinScore;
				}

				lScoreFinal = m_lScore + (long)dScoreAddVal;

				// 交给ui显示;
				SetScore(lScoreFinal);

				// 硬币显示;
				SetCoin((long)dCoinAddVal);

				yield return null;
			}
		}


		void SetScore( long lScore )
		{
			// N0 adds culture group separators and drops decimals, so 12345 shows as 12,345 under
			// an English culture.
			string strScore = System.String.Format("{0:N0}", lScore);
			i_txtScore.text = strScore;
		}

		void SetCoin(long lCoin)
		{
			string strCoin = System.String.Format("{0:N0}", lCoin);
			i_txtCoin.text = strCoin;
		}
	}

}
