/*
 * Builds the country rows from CountryDataManager once, on the first Init. Later calls do nothing,
 * so the list does not refresh when the data changes.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.data;
using tangent.tomrun.ui.lobby;
using tangent.tomrun.ui;

namespace tangent.tomrun.ui.popup
{
	public class CountryList : MonoBehaviour {
		public VScrollPanelManager i_objCountryListPanel;
		public GameObject i_objCountryItem;

		private bool m_bInit;
		
		public void Init() {
			if( !m_bInit ) {
				m_bInit = true;
				SetData();

			}
		}

		private void SetData() {
			i_objCountryListPanel.RemoveAll();
			
			// Starts false, so the first row is tinted, the second white, and so on.
			bool bWhite = false;
			
			foreach( CountryData objCountry in CountryDataManager.Instance.CountryDataArray ) {
				GameObject objItem = Instantiate<GameObject>( i_objCountryItem );
				// Each row is added to the panel before SetData fills it.
				i_objCountryListPanel.AddItem( objItem );
				
				CountryItem objCountryItem = objItem.GetComponent<CountryItem>();
				objCountryItem.SetData( objCountry, bWhite );
				
				bWhite = !bWhite;
			}
			
		}
	}
	
}
