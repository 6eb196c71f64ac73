/*
 * Plays a three-second resume countdown. StartResumeCountDown shows the object, starts the
 * coroutine and raises OnStartCountdown. The coroutine swaps digit sprites each frame using
 * unscaled time, so it still advances when the time scale is zero, and then hides the object.
 * OnFinishCountdown fires only if a GameUIManager pause did not clear m_bContinue first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace tangent.tomrun.ui.game.countdown {
	public class Countdown : MonoBehaviour {
	
		public delegate void ON_FINISH_COUNTDOWN();
		public static event ON_FINISH_COUNTDOWN OnFinishCountdown;
		public delegate void ON_START_COUNTDOWN();
		public static event ON_START_COUNTDOWN OnStartCountdown;

		public Sprite[] i_asprDigit;
		public Image i_imgRemainTime;

		private bool m_bContinue;
		private const float RESUME_COUNTDOWN_TARGET_TIME = 3.0f;

		
		void Awake(){
			Debug.Log("Countdown_Awake============");
			GameUIManager.OnPauseRunning += this.OnPauseRunning;
		}
		
		public void OnPauseRunning(){
			Debug.Log("Countdown_OnPauseRunning============");
			Stop();
		}
		
		public void Close(){
			Debug.Log("Countdown_Close============");
			this.gameObject.SetActive(false);
		}
		
		private void Stop(){
			Debug.Log("Countdown_Stop============");
			m_bContinue = false;
		}

		/// <summary>
		/// Starts the resume count down.
		/// 자동으로 클로즈도 해준다.
		/// </summary>
		public void StartResumeCountDown(){
			Debug.Log("Countdown_StartResumeCountDown============");
			this.gameObject.SetActive(true);
			m_bContinue = true;
			StartCoroutine(PlayResumeCountDown());

			if(OnStartCountdown != null) {
				OnStartCountdown();
			}
		}
	
		
		private IEnumerator PlayResumeCountDown(){
			Debug.Log("Countdown_PlayResumeCountDown============");
			var countDown = RESUME_COUNTDOWN_TARGET_TIME;
		
			while(countDown > 0 && m_bContinue){
				// Ceil turns the remaining time into a sprite index: 2.4 gives 3, so index 2; 0.3
				// gives 1, so index 0. The array therefore needs at least three sprites.
				var spriteIndex = (int)Mathf.Ceil(countDown);
				i_imgRemainTime.sprite = i_asprDigit[spriteIndex-1];
				countDown -= Time.unscaledDeltaTime;
				
				yield return null;
			}
			
			// Close runs whether the countdown ran out or was stopped; only the finish event
			// depends on m_bContinue.
			Close();
			if(m_bContinue && OnFinishCountdown != null){
				OnFinishCountdown();
			}
		}

	}
}
