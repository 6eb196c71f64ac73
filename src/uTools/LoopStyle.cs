/*
 * Repeat modes Once, Loop and PingPong, with Once as the zero default.
 */
namespace uTools
{
	public enum LoopStyle
	{
		Once,
		Loop,
		PingPong
	}
}
