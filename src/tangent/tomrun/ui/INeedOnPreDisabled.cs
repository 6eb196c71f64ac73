/*
 * Single-method contract for UI objects that implement OnPreDisabled.
 */
namespace tangent.tomrun.ui
{
	internal interface INeedOnPreDisabled
	{
		void OnPreDisabled();
	}
}
