/*
 * Country picker popup: opening pushes it onto the back-button stack, shows it, and asks
 * CountryList to build its rows, which happens only once.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.data;
using tangent.tomrun.ui.sprite;

namespace tangent.tomrun.ui.popup
{
	public class Country : MonoBehaviour, BackButtonHandler.IBackButtonReceiver {
		public CountryList i_objCountryList;

		public Image i_imgMyCountryFlag;
		public Text i_txtMyCountryName;

		
		public void Open() {
			Debug.Log("Country_Open==========");
			BackButtonHandler.Instance.Push( this, false );
			
			gameObject.SetActive( true );

			i_objCountryList.Init();
		}
		public void Close() {
			BackButtonHandler.Instance.Pop( this );
			CloseForce();
		}
		/// <summary>
		/// Hides without popping from the back-button stack.
		/// </summary>
		public void CloseForce() {
			gameObject.SetActive( false );
		}
		
		public void OnClick_BackButton() {
			Close();
		}
		
		public void OnClick_Close() {
			Close();
		}
	}
}
