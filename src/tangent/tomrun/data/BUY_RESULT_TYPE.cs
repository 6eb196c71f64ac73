/*
 * Outcome codes for a purchase attempt, with NONE at -1 and SUCCESS at 0.
 */
namespace tangent.tomrun.data
{
	public enum BUY_RESULT_TYPE
	{
		NONE = -1,
		SUCCESS,
		FAIL_INVALID_ARGUMENT,
		FAIL_NOT_ENOUGH_COIN,
		FAIL_NOT_ENOUGH_KEY,
		FAIL_BILLING_PROCESS_FAIL,
		FAIL_BILLING_CANCELED,
		FAIL_NEED_BASE_COSTUME,
		WAIT_CALLBACK
	}
}
