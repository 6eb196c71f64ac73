using UnityEngine;

namespace tangent.gamelib
{
	/// <summary>
	/// Helpers for the list UIs: copies of a source item under a holder, and the holder's children.
	/// </summary>
	public static class GameObjectTool
	{
		/// <summary>
		/// Makes a copy of objSource under tfmParent, keeping the copy's local layout, and sets it
		/// active or not.
		/// </summary>
		public static GameObject CreateAndAttach(GameObject objSource, Transform tfmParent, bool bActive)
		{
			GameObject obj = Object.Instantiate<GameObject>(objSource);
			obj.transform.SetParent(tfmParent, false);
			obj.SetActive(bActive);
			return obj;
		}

		/// <summary>
		/// Detaches every child at once, so a list built right after sees only its new rows, and
		/// destroys them.
		/// </summary>
		public static void RemoveAllChild(Transform tfmParent)
		{
			for (int i = tfmParent.childCount - 1; i >= 0; --i)
			{
				Transform tfmChild = tfmParent.GetChild(i);
				tfmChild.SetParent(null);
				Object.Destroy(tfmChild.gameObject);
			}
		}

		public static void DisableAllChild(Transform tfmParent)
		{
			for (int i = 0; i < tfmParent.childCount; ++i)
				tfmParent.GetChild(i).gameObject.SetActive(false);
		}

		/// <summary>
		/// The first child that is itself switched off (its own flag, not its parents'), or null.
		/// </summary>
		public static GameObject FindFirstSelfInactiveChild(Transform tfmParent)
		{
			for (int i = 0; i < tfmParent.childCount; ++i)
			{
				GameObject obj = tfmParent.GetChild(i).gameObject;
				if (!obj.activeSelf)
					return obj;
			}
			return null;
		}
	}
}
