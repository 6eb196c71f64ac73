namespace tangent.tomrun.ui
{
	/// <summary>
	/// A UI that can be paused; TweenTool and YieldTool hold their clocks while IsPause is true.
	/// </summary>
	public interface INeedPauseState
	{
		bool IsPause();
	}
}
