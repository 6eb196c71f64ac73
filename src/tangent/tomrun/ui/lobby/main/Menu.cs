/*
 * Animates the height of a RectTransform between a shrunk and an expanded size, keeping its width.
 * OnClick flips the direction and sets how much time is left, and Update turns that remaining time
 * into a height each frame. Init resets to the shrunk state on Start and every OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace tangent.tomrun.ui.lobby.main
{
	public class Menu : MonoBehaviour
	{
	    public RectTransform 	i_rtfmExpand;
	    public float 			i_fShrinkSize;
	    public float 			i_fExpandSize;
		public float 			i_fTargetTime;

		void Start ()
		{
			Init ();
		}

		void OnEnable ()
		{
			Init();
		}

		private void Init ()
		{
			SetSize(i_fShrinkSize);
			m_bExpand = false;
			m_fRemainTime = 0.0f;
			// Distance is the height covered by a full animation; a shrunk size of 100 and an
			// expanded size of 300 give 200.
			m_fDistance = i_fExpandSize - i_fShrinkSize;
		}

		private void SetSize (float fSize)
		{
			// Clamping keeps the final frame, where the remaining time has gone slightly below
			// zero, from overshooting either limit.
			if(fSize < i_fShrinkSize)
			{
				fSize = i_fShrinkSize;
			}
            else if(fSize > i_fExpandSize)
            {
                fSize = i_fExpandSize;
            }
            
            Vector2 vRT = new Vector2(i_rtfmExpand.sizeDelta.x, fSize);
			i_rtfmExpand.sizeDelta = vRT;
		}
		
		public void OnClick ()
		{
			// 보정한다.
			if(m_fRemainTime < 0.0f)
			{
				m_fRemainTime = 0.0f;
			}

			// Taking the remainder from the full time makes a reversal continue from the current
			// height: with a 0.5 s time, expanding with 0.3 s left sits at 40% of the distance,
			// and after a click 0.2 s remain and shrinking also starts at 40%.
			m_fRemainTime = i_fTargetTime - m_fRemainTime;
			
			m_bExpand = !m_bExpand;
		}
		
		//=================================================================================================
		// Shrink SW
		//=================================================================================================
		private bool 	m_bExpand;
	    private float 	m_fRemainTime;
		private float 	m_fDistance;
		
		void Update ()
		{
			// Nothing moves once the remaining time reaches zero or below; with a target time of
			// 0, OnClick leaves it at zero and the size never changes.
			if(m_fRemainTime > 0.0f)
			{
				m_fRemainTime -= Time.deltaTime;
				
				float fProgress = 0.0f;
				if(m_bExpand)
				{
					// Expanding, progress grows as time runs out: with 0.1 s left of 0.5 s and a
					// distance of 200, the height is the shrunk size plus 160.
					fProgress = m_fDistance * (1.0f - (m_fRemainTime / i_fTargetTime));
				}
				else
				{
					fProgress = m_fDistance * (m_fRemainTime / i_fTargetTime);
				}
				
				float fSize = i_fShrinkSize + fProgress;
				
				SetSize(fSize);
			}
		}
	}
}
