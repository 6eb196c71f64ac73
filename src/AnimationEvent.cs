/*
 * Calls the registered callbacks one at a time, in the order they were added, advancing one step
 * per call. The position returns to the first callback each time the component is enabled. A call
 * past the end, or onto a null entry, logs an error and leaves the position unchanged, so every
 * later call fails the same way.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationEvent : MonoBehaviour
{
	public delegate void CALL_DELFUNC();
	int m_iCallindex =0;
	
	List<CALL_DELFUNC> lst_OnCallMethod = new List<CALL_DELFUNC>();
	
	
	void OnEnable(){
		m_iCallindex = 0;
	}

	public void CallFunction(){
		if(lst_OnCallMethod.Count == 0)
		{
			Debug.LogError("Not delegateMethod");
			return;
		}
		
		if(lst_OnCallMethod.Count <= m_iCallindex)
		{
			Debug.LogError("Method listIndex Out!");
			return;
		}
		
		if(lst_OnCallMethod[m_iCallindex] == null)
		{
			Debug.LogError("Not delegateMethod Index : "+ m_iCallindex);
			return;
		}
		
		lst_OnCallMethod[m_iCallindex].Invoke ();
		m_iCallindex++;
	}
	
	public void AddEventMethod(CALL_DELFUNC del){
		lst_OnCallMethod.Add(del);
	}
}
