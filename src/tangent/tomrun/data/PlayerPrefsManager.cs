using System.Collections.Generic;
using UnityEngine;
using tangent.tomrun.constant;

namespace tangent.tomrun.data
{
	/// <summary>
	/// The store behind every PlayerPrefsContainer. A container hands itself over on each change
	/// (SaveOne) and is written at once, unless updates are inhibited (while loading and during a
	/// run): then it waits, dirty, until updates are allowed again or SaveAllForce runs on pause and
	/// quit. Each container's value is also kept in SharedData.localDatas, which the cloud save
	/// writes out.
	/// </summary>
	public class PlayerPrefsManager
	{
		private static PlayerPrefsManager s_objSingleton;

		public static PlayerPrefsManager Instance
		{
			get
			{
				if (null == s_objSingleton)
				{
					s_objSingleton = new PlayerPrefsManager();
				}
				return s_objSingleton;
			}
		}

		private bool m_bInhibit;
		private readonly List<PlayerPrefsContainer> m_listWaiting = new List<PlayerPrefsContainer>();

		/// <summary>
		/// Marks the first run of this install.
		/// </summary>
		public void CheckFirst()
		{
			if (!PlayerPrefs.HasKey(PlayerPrefsKey.FIRST_RUN))
			{
				Debug.Log("PlayerPrefsManager : first run");
				PlayerPrefs.SetInt(PlayerPrefsKey.FIRST_RUN, PlayerPrefsValue.TRUE);
				PlayerPrefs.Save();
			}
		}

		public void Inhibit_UpdatePlayerPrefs()
		{
			m_bInhibit = true;
		}

		/// <summary>
		/// With _bSaveNow the changes made while inhibited are written now; otherwise they wait for
		/// the next SaveAllForce.
		/// </summary>
		public void Allow_UpdatePlayerPrefs(bool _bSaveNow)
		{
			m_bInhibit = false;
			if (_bSaveNow)
			{
				SaveWaiting();
			}
		}

		/// <summary>
		/// Writes every waiting change, inhibited or not.
		/// </summary>
		public void SaveAllForce()
		{
			SaveWaiting();
		}

		public void SaveOne(PlayerPrefsContainer _container)
		{
			if (m_bInhibit)
			{
				if (!m_listWaiting.Contains(_container))
				{
					m_listWaiting.Add(_container);
				}
				return;
			}
			_container.SetPlayerPrefsValue();
		}

		/// <summary>
		/// A string or date read unchanged from the store is not written again, so its value is
		/// put in the cloud save data here.
		/// </summary>
		public void AddPlayerPrefsContainer(PlayerPrefsContainer _container)
		{
			if (_container is PlayerPrefsString)
			{
				SharedData.Instance.SetLocalData(_container.Key, ((PlayerPrefsString)_container).Value);
			}
			else if (_container is PlayerPrefsDateTime)
			{
				SharedData.Instance.SetLocalData(_container.Key, ((PlayerPrefsDateTime)_container).Value);
			}
		}

		public bool HasKey(string _key)
		{
			return PlayerPrefs.HasKey(_key);
		}

		public int GetInt(string _key)
		{
			return PlayerPrefs.GetInt(_key);
		}

		public void SetInt(string _key, int _value)
		{
			PlayerPrefs.SetInt(_key, _value);
		}

		public string GetString(string _key)
		{
			return PlayerPrefs.GetString(_key);
		}

		public void SetString(string _key, string _value)
		{
			PlayerPrefs.SetString(_key, _value);
		}

		private void SaveWaiting()
		{
			foreach (PlayerPrefsContainer container in m_listWaiting)
			{
				container.SetPlayerPrefsValue();
			}
			m_listWaiting.Clear();
			PlayerPrefs.Save();
		}
	}
}
