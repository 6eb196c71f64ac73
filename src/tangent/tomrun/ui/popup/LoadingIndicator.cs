namespace tangent.tomrun.ui.popup
{
	/// <summary>
	/// Blocking "please wait" layer while an ad, a purchase or a network answer is pending: the
	/// same hidden-until-Open layer as ConnectBilling, off the back-button stack.
	/// </summary>
	public class LoadingIndicator : ConnectBilling {
	}
}
