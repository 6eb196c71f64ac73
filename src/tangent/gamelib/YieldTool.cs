using System.Collections;
using UnityEngine;
using tangent.tomrun.ui;

namespace tangent.gamelib
{
	public static class YieldTool
	{
		/// <summary>
		/// Waits seconds of game time (or real time with ignoreTimeScale); frames spent while
		/// pauseState reports a pause do not count.
		/// </summary>
		public static IEnumerator WaitForSecond(float seconds, bool ignoreTimeScale = false, INeedPauseState pauseState = null)
		{
			float fElapsed = 0f;
			while (fElapsed < seconds)
			{
				yield return null;
				if (pauseState != null && pauseState.IsPause())
					continue;

				fElapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			}
		}
	}
}
