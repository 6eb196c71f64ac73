using UnityEngine;

namespace tangent.tomrun.data
{
	/// <summary>
	/// 서버 통신 저장, 사라지는 데이터,
	/// </summary>
	public class PlayerPrefsSaveManager : MonoBehaviour
	{
		void OnApplicationPause(bool bPause)
		{
			// Runs on both pause and resume. It forces every value out, since a quit may not
			// follow on mobile.
			PlayerPrefsManager.Instance.SaveAllForce();
		}

		void OnApplicationQuit()
		{
			PlayerPrefsManager.Instance.SaveAllForce();
		}
	}
}
