/*
 * Play directions as signed values: Reverse -1, Toggle 0, Forward 1.
 */
namespace uTools
{
	public enum PlayDirection
	{
		Reverse = -1,
		Toggle,
		Forward
	}
}
