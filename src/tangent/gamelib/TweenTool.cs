using System.Collections;
using UnityEngine;
using tangent.tomrun.ui;

namespace tangent.gamelib
{
	public static class TweenTool
	{
		/// <summary>
		/// Moves rt's anchored position to target in a straight line over time seconds, one step a
		/// frame; the clock stands still while pauseState reports a pause.
		/// </summary>
		public static IEnumerator UIPositionTween(RectTransform rt, Vector2 target, float time, bool ignoreTimeScale = false, INeedPauseState pauseState = null)
		{
			Vector2 start = rt.anchoredPosition;
			float fElapsed = 0f;
			while (fElapsed < time)
			{
				yield return null;
				if (pauseState != null && pauseState.IsPause())
					continue;

				fElapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
				float t = fElapsed < time ? fElapsed / time : 1f;
				rt.anchoredPosition = new Vector2(start.x + (target.x - start.x) * t, start.y + (target.y - start.y) * t);
			}
			rt.anchoredPosition = target;
		}
	}
}
