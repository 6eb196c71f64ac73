/*
 * Plays the startup splash: Start hides both logos and the warning, then PlayLogoWarning shows the
 * two logos for i_fLogoShowTime seconds, requests the MCC and shows the warning for i_fShowTime
 * seconds, and finally calls StartLoading on the linked Loading.
 */
using System.Collections;
using tangent.tomrun.data;
using UnityEngine;
using UnityEngine.SceneManagement;
namespace tangent.tomrun.loading
{
	public class Logo : MonoBehaviour
	{
		public GameObject i_objTangentLogo;
		public GameObject i_objElrerenLogo;
		public GameObject i_objWarning;
		public Loading i_objLoading;
		public float i_fLogoShowTime = 1f;
		public float i_fShowTime = 0.5f;

		private void Start()
		{
			this.i_objTangentLogo.SetActive(false);
			this.i_objElrerenLogo.SetActive(false);
			this.i_objWarning.SetActive(false);
			base.StartCoroutine(this.PlayLogoWarning());
		}
		private IEnumerator PlayLogoWarning()
		{
			// Yielding on StartCoroutine waits for each nested coroutine to finish, so the logos,
			// the warning and the loading start run strictly in order.
			yield return base.StartCoroutine(this.ShowTangentLogo());
			yield return base.StartCoroutine(this.ShowWarning());
			this.i_objLoading.StartLoading();
		}
		private IEnumerator ShowTangentLogo()
		{
			this.i_objTangentLogo.SetActive(true);
			this.i_objElrerenLogo.SetActive(true);
			yield return new WaitForSeconds(this.i_fLogoShowTime);
			this.i_objTangentLogo.SetActive(false);
			this.i_objElrerenLogo.SetActive(false);
			yield break;
		}
		private IEnumerator ShowWarning()
		{
			CountryDataManager.Instance.GetMCC();
			this.i_objWarning.SetActive(true);
			yield return new WaitForSeconds(this.i_fShowTime);
			this.i_objWarning.SetActive(false);
			yield break;
		}
	}
}
