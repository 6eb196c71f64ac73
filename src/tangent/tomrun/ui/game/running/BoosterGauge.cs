/*
 * Drives three radial gauge bars, one for each of three consumable items, from per-use angle
 * tables. Awake subscribes to running-state events and to inventory consume events for those
 * items, and OnDestroy removes the same handlers. Reset hides the object and empties the bars.
 * Open shows it and closes it again after five seconds. GaugeData pairs a bar with its table and
 * tracks the target for the current use count, which Play_FillGauge ramps the bar's fill toward.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using tangent.tomrun.sound;
using tangent.tomrun.item;
using LitJson;

namespace tangent.tomrun.ui.game.running
{
	public class BoosterGauge : MonoBehaviour 
	{
		/// <summary>
		/// This is added straight into fillAmount, so it is fill units per second: 0.5 fills an
		/// empty bar in 2 seconds.
		/// </summary>
		public float i_fFillAnglePerSecond;

		[Header("ScoreBooster")]
		public Image i_imgScoreBoosterGaugeBar;
		/// <summary>
		/// Index n is the target fill after n uses and index 0 is the starting fill. The array must
		/// have an entry for every count it reaches, or AddOne goes out of range.
		/// </summary>
		public float[] i_afAngle_ScoreBoosterGaugeBar;


		[Header("MegaHeadStart")]
		public Image i_imgMegaHeadStartGaugeBar;
		public float[] i_afAngle_MegaHeadStartGaugeBar;


		[Header("RideTimeBooster")]
		public Image i_imgRideTimeBoosterGaugeBar;
		public float[] i_afAngle_RideTimeBoosterGaugeBar;


		#region Private Variables
		/// <summary>
		/// This guard stops a second Open from starting another close timer while the gauge is
		/// already showing.
		/// </summary>
		private bool m_bOpen;
		private int m_nScoreBoosterCount;
		private int m_nMegaHeadStartCount;
		private int m_nRideTimeBoosterCount;

		private GaugeData m_objGaugeDataForScoreBooster;
		private GaugeData m_objGaugeDataForMegaHeadStart;
		private GaugeData m_objGaugeDataForRideTimeBooster;
		#endregion





		#region MonoBehaviour
		void Awake()
		{
			// These are static events, so the matching removals in OnDestroy are needed or a
			// destroyed gauge would stay subscribed.
			GameUIManager.OnStartRunning += OnStartRunning;
			GameUIManager.OnPauseRunning += OnPauseRunning;
			GameUIManager.OnResumeRunning += OnResumeRunning;

			Inventory.Instance.EventManager.AddListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_2X_OBTAIN_START, OnUseScoreBooster);
			Inventory.Instance.EventManager.AddListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_MEGA_HEAD_START, OnUseMegaHeadStart);
			Inventory.Instance.EventManager.AddListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_RIDE_TIME_BOOSTER, OnUseRideTimeBooster);
		}

		void OnDestroy()
		{
			GameUIManager.OnStartRunning -= OnStartRunning;
			GameUIManager.OnPauseRunning -= OnPauseRunning;
			GameUIManager.OnResumeRunning -= OnResumeRunning;

			Inventory.Instance.EventManager.RemoveListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_2X_OBTAIN_START, OnUseScoreBooster);
			Inventory.Instance.EventManager.RemoveListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_MEGA_HEAD_START, OnUseMegaHeadStart);
			Inventory.Instance.EventManager.RemoveListener(InventoryEventType.CONSUME, ITEM_PREDEFINED_ID.T_RIDE_TIME_BOOSTER, OnUseRideTimeBooster);
		}
		#endregion





		#region Event Functions
		// 进入奔跑状态;
		public void OnStartRunning()
		{

		}

		// 进入暂停状态;
		public void OnPauseRunning()
		{
			
		}

		// 从暂停状态恢复;
		public void OnResumeRunning()
		{
			
		}


		public void OnUseScoreBooster(Item objItem, long lUseCount)
		{
			
		}
		
		public void OnUseMegaHeadStart(Item objItem, long lUseCount)
		{

		}

		public void OnUseRideTimeBooster(Item objItem, long lUseCount)
		{

		}
		#endregion





		#region Utility Functions
		public void Reset()
		{
			// 初始化自身local属性;
			Close();
			m_nScoreBoosterCount = 0;
			m_nMegaHeadStartCount = 0;
			m_nRideTimeBoosterCount = 0;

			m_objGaugeDataForScoreBooster = null;
			m_objGaugeDataForMegaHeadStart = null;
			m_objGaugeDataForRideTimeBooster = null;

			// 初始化ui;
			i_imgScoreBoosterGaugeBar.fillAmount = 0;
			i_imgMegaHeadStartGaugeBar.fillAmount = 0;
			i_imgRideTimeBoosterGaugeBar.fillAmount = 0;
		}

		/// <summary>
		/// A repeated Open within the five seconds returns early, so the close time is not
		/// extended.
		/// </summary>
		private void Open()
		{
			if (m_bOpen == true) {
				return;
			}

			// 开启;
			gameObject.SetActive(true);
			// SetActive runs before StartCoroutine because Unity cannot start a coroutine on an
			// inactive object.
			m_bOpen = true;
			StartCoroutine(Play_WaitAndClose());
		}

		private void Close()
		{
			// 关闭;
			gameObject.SetActive(false);
			m_bOpen = false;
		}

		private IEnumerator Play_WaitAndClose()
		{
			// 播放5秒钟;
			yield return new WaitForSeconds(5.0f);

			// 关闭;
			Close();
		}

		/// <summary>
		/// The fill starts at the table's first entry rather than the bar's current fill. It only
		/// ever rises: from 0 to a target of 0.3 at 0.6 per second and 0.1-second frames, it climbs
		/// 0.06 per frame and arrives in 5 frames. The outer loop then idles frame by frame waiting
		/// for a higher target, and it has no exit of its own.
		/// </summary>
		private IEnumerator Play_FillGauge(GaugeData objData)
		{
			yield return null;

			float fStartAngle = objData.StartAngle;

			while (true) {
				while (objData.TargetAngle > fStartAngle) {

					fStartAngle += i_fFillAnglePerSecond * Time.deltaTime;
					// This clamp stops the last step from overshooting, so the bar lands exactly
					// on the target angle.
					if (fStartAngle > objData.TargetAngle) {
						fStartAngle = objData.TargetAngle;
					}

					objData.GaugeBarImage.fillAmount = fStartAngle;
					yield return null;
				}

				yield return null;
			}
		}
		#endregion





		#region Private Inner Classes

		private class GaugeData
		{
			private Image m_imgGaugeBar;
			private int m_nCount;
			private float m_fTargetAngle;
			private float[] m_afAngle;

			/// <summary>
			/// The count starts at 0, so the first target equals StartAngle and the bar stays still
			/// until AddOne is called. The angle array must not be empty.
			/// </summary>
			public GaugeData(Image imgGaugeBar, float[] afAngle)
			{
				m_imgGaugeBar = imgGaugeBar;
				m_afAngle = afAngle;

				m_nCount = 0;
				UpdateTargetInfo();
			}

			public void AddOne()
			{
				m_nCount++;
				UpdateTargetInfo();
			}

			private void UpdateTargetInfo()
			{
				m_fTargetAngle = m_afAngle[m_nCount];
			}


			public Image GaugeBarImage
			{
				get
				{
					return m_imgGaugeBar;
				}
			}
			public float TargetAngle
			{
				get
				{
					return m_fTargetAngle;
				}
			}
			public float StartAngle
			{
				get
				{
					return m_afAngle[0];
				}
			}
		}
		#endregion
	}
}
