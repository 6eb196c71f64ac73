/*
 * Fetches the current time as UTC by sending web requests in a coroutine. It reads the HTTP Date
 * response header and stops at the first address that answers without error. Awake publishes the
 * component through the static Instance and sets up state once, and callers read the result from
 * ConnectTime after the coroutine ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System;
using System.Diagnostics;

public class NetworkTimeManager : MonoBehaviour
{
	public static NetworkTimeManager				Instance;
	private bool									m_bInit = false;
	private UnityWebRequest							myHttpWebRequest;
	private DateTime								m_connectTime;	
	
	private Stopwatch								m_stopWatch;
	
	/// <summary>
	/// Addresses are tried in array order, and a later one is contacted only after every earlier
	/// one has failed.
	/// </summary>
	private string[] ntpURLs = new string[]{"time.google.com","http://www.microsoft.com"};

	public DateTime ConnectTime
	{
		get {return m_connectTime;}
	}
	
	void Awake()
	{
		Instance = this;
		
		if (!m_bInit)
			Init();
	}
	
	private void Init()
	{
		m_bInit = true;
		
		m_stopWatch = new Stopwatch();
	}

	public IEnumerator RequestUTC()
	{
		// 이벤트 시작전에 호출해주는것이 좋음
		for (int i = 0; i < ntpURLs.Length; i++) { 
			myHttpWebRequest = UnityWebRequest.Get(ntpURLs [i]);
			
			print ("request start");
			yield return myHttpWebRequest.Send();
			
			// A failed request is logged and skipped; if every address fails, m_connectTime keeps
			// its previous value, which is DateTime's default until a request succeeds.
			if (myHttpWebRequest.isError) {
				TLog.Log (myHttpWebRequest.error + " - " + myHttpWebRequest.url);
				continue;
			} else {
				TLog.Log ("connect NTP URL:" + myHttpWebRequest.url);
				
				string dateString = myHttpWebRequest.GetResponseHeader ("date");
				// Parse reads the header into local time, and ToUniversalTime brings it back to
				// UTC.
				m_connectTime = DateTime.Parse (dateString).ToUniversalTime();
				    
				print ("ConnectTime: "+m_connectTime);
				break;
			}
		}

		yield return null;
	}
}
