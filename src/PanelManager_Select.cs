/*
 * Spins a display model about its Y axis when the user drags across a panel, and shows one child
 * of an item holder at a time. Start adds BeginDrag, Drag and EndDrag entries to the panel's
 * EventTrigger. Each drag frame turns the model by the pointer's horizontal movement times a speed
 * that ramps up toward a cap. Ending the drag starts the RotateEnd coroutine, which keeps turning
 * the model with the last delta while the shared speed decays to zero. Nothing turns until
 * SetDisplayModelTransform has supplied the model.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class PanelManager_Select : MonoBehaviour
{
	public delegate void ON_CHANGE_SELECTED(int nSelectedIndex);

	public event ON_CHANGE_SELECTED				OnChangeSelectedEventHandler;

	public RectTransform						i_rtfmClip;	//	select	box
	
	public RectTransform						i_rtfmItemHolder;
	public RectTransform						i_rtfmPanelRotate;
	
	/// <summary>
	/// Null until SetDisplayModelTransform runs; both rotation paths return early while it is null.
	/// </summary>
	private Transform							m_trfRotator;
	private EventTrigger eventTrigger;
	
	/// <summary>
	/// AddItem uses a count of zero to decide that the item being added is shown and the others are
	/// hidden.
	/// </summary>
	private int									m_nItemCount = 0;
	private int									m_nSelectedItem = 0;
	
	private float								m_timeTouchBegin = 0f;
	/// <summary>
	/// Shared by the drag handlers and RotateEnd, so the spin after release starts from the speed
	/// the drag had built up.
	/// </summary>
	private float								m_speedRotation = 0f;


	// Variables for rotation speed

	private const float							m_maxSpeedRotation = 25f;
	/// <summary>
	/// Ramp factor is seconds since BeginDrag times 1.5 and reaches 1 after about 0.67 s; at 0.2 s
	/// the factor is 0.3, so speed moves from 0 to 7.5 toward the cap of 25.
	/// </summary>
	private const float							m_accelerationRotation = 1.5f;
	/// <summary>
	/// Decay factor is seconds since release times 0.5, so RotateEnd ends after about 2 s.
	/// </summary>
	private const float							m_decelerationRotation = 0.5f;

	void Start()
	{
		Debug.Log("PanelManager_Select_Start++++++++++++++++++");

		// Reuses the panel's EventTrigger if it has one; each Start appends three more entries.
		eventTrigger = i_rtfmPanelRotate.gameObject.GetComponent<EventTrigger>();
		if (eventTrigger == null)
			eventTrigger = i_rtfmPanelRotate.gameObject.AddComponent<EventTrigger>();
				
		EventTrigger.Entry		eBeginDrag = new EventTrigger.Entry();
		eBeginDrag.eventID = EventTriggerType.BeginDrag;
		eBeginDrag.callback.AddListener((data) => { OnBeginDrag((PointerEventData)data); });
		eventTrigger.triggers.Add(eBeginDrag);

		EventTrigger.Entry		eEndDrag = new EventTrigger.Entry();
		eEndDrag.eventID = EventTriggerType.EndDrag;
		eEndDrag.callback.AddListener((data) => { OnEndDrag((PointerEventData)data); });
		eventTrigger.triggers.Add(eEndDrag);

		EventTrigger.Entry		eDrag = new EventTrigger.Entry();
		eDrag.eventID = EventTriggerType.Drag;
		eDrag.callback.AddListener((data) => { OnDrag((PointerEventData)data); });
		eventTrigger.triggers.Add(eDrag);
		
		// Counts children already placed under the holder before any AddItem call.
		m_nItemCount = i_rtfmItemHolder.transform.childCount;
	}



	public void SetDisplayModelTransform(Transform _trfRotator)
	{
		Debug.Log("PanelManager_Select_SetDisplayModelTransform++++++++++++++++++");

		m_trfRotator = _trfRotator;
		m_trfRotator.eulerAngles = new Vector3(0, 0, 0);
	}
	public void SetDisplayModelTransform(Transform _trfRotator, Vector3 _eulerAngles)
	{
		Debug.Log("PanelManager_Select_SetDisplayModelTransform++++++++++++++++++");

		m_trfRotator = _trfRotator;
		m_trfRotator.eulerAngles = _eulerAngles;
	}
	/// <summary>
	/// Stops the coroutine started by OnEndDrag before zeroing the angles, so an inertia spin
	/// cannot turn the model after the reset; this also stops any other coroutine on this
	/// component, and the model must have been set first.
	/// </summary>
	public void ResetRotationDisplay()
	{
		Debug.Log("PanelManager_Select_ResetRotationDisplay++++++++++++++++++");

		// Stop all the Coroutine first
		StopAllCoroutines();
		
		// Reset rotation of m_trfRotator 
		m_trfRotator.eulerAngles = new Vector3(0f, 0f, 0f);
	}
	/************************ CALL form UNITY_EVENT *************************/

	public void OnBeginDrag(PointerEventData eventData)
	{
		Debug.Log("PanelManager_Select_OnBeginDrag++++++++++++++++++");

		// Caching touch-began time
		m_speedRotation = 0f;
		// Speed is zeroed and the clock restarted so each drag ramps up from standstill; stopping
		// RotateEnd by name works because OnEndDrag also starts it by name.
		m_timeTouchBegin = Time.time;
		
		// Stop rotation-end process
		StopCoroutine("RotateEnd");
	}

	public void OnDrag(PointerEventData eventData)
	{
		Debug.Log("PanelManager_Select_OnDrag++++++++++++++++++");

		// Rotate display
		RotateDisPlayModel(eventData.delta);		
	}

	/// <summary>
	/// The last frame's pointer delta fixes the direction and size of the whole spin that follows
	/// the release.
	/// </summary>
	public void OnEndDrag(PointerEventData eventData)
	{
		Debug.Log("PanelManager_Select_OnEndDrag++++++++++++++++++");

		// Calculate rotation speed and Rotate display until it stops
		StartCoroutine("RotateEnd", eventData.delta);	
	}
	
	/************************ CALL form UNITY_EVENT *************************/
	
	

		
	// Rotate display model
	private void RotateDisPlayModel(Vector2 deltaPos)
	{
		Debug.Log("PanelManager_Select_RotateDisPlayModel++++++++++++++++++");

		if (m_trfRotator == null) {
						return;
				}
		// Calculate rotation speed by touch-dragging duration 
		m_speedRotation = Mathf.Lerp(m_speedRotation, m_maxSpeedRotation, (Time.time - m_timeTouchBegin) * m_accelerationRotation);
		
		// Rotate container of user data display model
		Vector3		vRotate = new Vector3(0, -deltaPos.x, 0);
		// Turns by -delta.x × speed × frame time degrees about Y; a 10-pixel rightward move at
		// speed 25 and 0.016 s per frame gives -4 degrees.
		m_trfRotator.Rotate(vRotate * m_speedRotation * Time.deltaTime);
	}
	
	// Rotation Postprocessing
	private IEnumerator RotateEnd(Vector2 deltaPos)
	{
		Debug.Log("PanelManager_Select_RotateEnd++++++++++++++++++");
		// As in RotateDisPlayModel, nothing turns before a display model is set.
		if (m_trfRotator == null)
			yield break;
		float				deceleration = 0f;
		float				timeStart = Time.time;
		
		while (deceleration < 1f)
		{
			// Each frame lerps the already reduced speed toward zero by a growing factor, so speed
			// falls faster than linearly; at factor 1 the lerp gives 0 and the loop ends.
			deceleration = (Time.time - timeStart) * m_decelerationRotation;
			m_speedRotation = Mathf.Lerp(m_speedRotation, 0f, deceleration);
			
			// Rotate container of user data display model
			Vector3		vRotate = new Vector3(0, -deltaPos.x, 0);
			m_trfRotator.Rotate(vRotate * m_speedRotation * Time.deltaTime);

			yield return null;
		}		

		yield return null;
	}
	
	// Called when item is changed
	private void OnChangeSelected(int nIndex, bool forceDispatchEvent)
	{
		Debug.Log("PanelManager_Select_OnChangeSelected++++++++++++++++++");

		// Walks the children from last to first, showing only the one whose index equals nIndex;
		// with three children and nIndex 1, children 2 and 0 are hidden. An out-of-range index
		// hides every child.
		int		nChildCount = i_rtfmItemHolder.childCount;
		
		while (nChildCount-- > 0)
		{
			if (nChildCount != nIndex)
				i_rtfmItemHolder.GetChild(nChildCount).gameObject.SetActive(false);
			else
				i_rtfmItemHolder.GetChild(nChildCount).gameObject.SetActive(true);
		}
	}
	
	// Remove all items
	public void RemoveAll()
	{
		Debug.Log("PanelManager_Select_RemoveAll++++++++++++++++++");

		Transform		trf = i_rtfmItemHolder.transform;
		int				nChildCount = trf.childCount;
		
		// Going from the last index down keeps the indices of the children not yet visited
		// unchanged as each one is removed.
		while (nChildCount > 0)
		{
			nChildCount--;
			
			Transform	objChild = trf.GetChild(nChildCount);
			objChild.SetParent(null);
			objChild.gameObject.SetActive(false);
			// DestroyImmediate removes the object now rather than at the end of the frame.
			GameObject.DestroyImmediate(objChild.gameObject);
		}
		
		// Resetting the count makes the next added item the visible one.
		m_nItemCount = 0;
	}
	
	// Push a new item to the end
	public void AddItem(GameObject objItem)
	{
		Debug.Log("PanelManager_Select_AddItem++++++++++++++++++");

		Transform	trf = objItem.transform;
		
		// After reparenting, scale and position are reset so the item sits at the holder's origin
		// at unit scale.
		trf.SetParent(i_rtfmItemHolder);
		
		if (m_nItemCount == 0)
			objItem.SetActive(true);
		else objItem.SetActive(false);
		
		trf.localScale = Vector3.one;
		trf.localPosition = Vector3.zero;
		
		m_nItemCount++;
	}
	public void SelectItemForce(int nIndex)
	{
		Debug.Log("PanelManager_Select_SelectItemForce++++++++++++++++++");

		OnChangeSelected(nIndex, true);
	}

	
	
}
