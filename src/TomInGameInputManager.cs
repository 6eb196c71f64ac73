/*
 * Turns pointer events from a UI EventTrigger and arrow/space key presses into runner actions:
 * swipes in four directions, and a ride on a quick double tap or on space. Start registers the
 * pointer-down, pointer-up and drag callbacks on the trigger and hooks the game UI's pause, resume
 * and start events so that pausing disables the trigger. touchStartPos, lastTouchDownTime and
 * m_bDrag carry state from one press to the next. A press resets m_bDrag, and the first swipe seen
 * by Drag or OnPointerUp sets it, so each press yields at most one swipe. Input is ignored unless
 * the game state is PLAYING.
 */
using UnityEngine;
using System.Collections;

public class TomInGameInputManager : MonoBehaviour {
	private TomRunnerController runner;
    public UnityEngine.EventSystems.EventTrigger i_eventTrigger;
	/// <summary>
	/// Swipe threshold in pixels, set once in Start from minSwipeInch and the screen DPI.
	/// </summary>
	private float minSwipeDistancePixels;
	/// <summary>
	/// True once the current press has produced a swipe. This blocks further swipes and stops the
	/// next tap from counting as the second tap of a double tap.
	/// </summary>
	private bool m_bDrag;	
	private Vector2 touchStartPos;
	private float lastTouchDownTime;
	private const float doubleClickTimeLimit = 0.25f;
	public float minSwipeInch = 0.03f;

	private void Start () {
        // Screen.dpi is 0 when the platform cannot report it, so 200 is used instead; with the
        // default 0.03 inch that gives a 6-pixel threshold.
        float dpi = 200.0f;
        if (Screen.dpi != 0)
        {
            dpi = Screen.dpi;
        }
		
		minSwipeDistancePixels = minSwipeInch * dpi;
		runner = GetComponent<TomRunnerController>();
        // Any exception while adding the entries is logged, and Start still goes on to subscribe
        // to the UI events below.
        try
        {
            UnityEngine.EventSystems.EventTrigger.Entry pointerDownEntry = new UnityEngine.EventSystems.EventTrigger.Entry();

            pointerDownEntry.eventID = UnityEngine.EventSystems.EventTriggerType.PointerDown;
            pointerDownEntry.callback.AddListener((data) => { OnPointerDown((UnityEngine.EventSystems.PointerEventData)data); });
            i_eventTrigger.triggers.Add(pointerDownEntry);

            UnityEngine.EventSystems.EventTrigger.Entry pointerUpEntry = new UnityEngine.EventSystems.EventTrigger.Entry();

            pointerUpEntry.eventID = UnityEngine.EventSystems.EventTriggerType.PointerUp;
            pointerUpEntry.callback.AddListener((data) => { OnPointerUp((UnityEngine.EventSystems.PointerEventData)data); });
            i_eventTrigger.triggers.Add(pointerUpEntry);

            UnityEngine.EventSystems.EventTrigger.Entry dragEntry = new UnityEngine.EventSystems.EventTrigger.Entry();

            dragEntry.eventID = UnityEngine.EventSystems.EventTriggerType.Drag;
            dragEntry.callback.AddListener((data) => { Drag((UnityEngine.EventSystems.PointerEventData)data); });
            i_eventTrigger.triggers.Add(dragEntry);
        }
        catch
        {
            TLog.LogError("Event Trigger Error");
        }

        // These are static events, so the handlers stay subscribed beyond this component unless
        // they are removed elsewhere.
        tangent.tomrun.ui.game.GameUIManager.OnPauseRunning += SetTriggerDisabled;
        tangent.tomrun.ui.game.GameUIManager.OnResumeRunning += SetTriggerEnabled;
        tangent.tomrun.ui.game.GameUIManager.OnStartRunning += SetTriggerEnabled;
    }
    private void SetTriggerEnabled()
    {
        i_eventTrigger.enabled = true;
    }

    private void SetTriggerDisabled()
    {
        i_eventTrigger.enabled = false;
    }

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (InGameManager.Instance.GetState() != InGameManager.STATE.PLAYING)
            return;

        touchStartPos = eventData.position;
        if (runner.IsGoldPocket)
        {
            runner.m_GoldPocketController.CreateTapCoin();
        }
        
        // A ride fires when this press comes within 0.25 s of the previous one, the previous press
        // made no swipe, and neither gold pocket nor touch delay is active.
        if (!m_bDrag && !runner.IsGoldPocket && !runner.isTouchDelay && Time.time - lastTouchDownTime < doubleClickTimeLimit)
        {
            runner.TryRide();
        }
        // Cleared only after the double-tap check, so that check still sees whether the previous
        // press swiped.
        m_bDrag = false;
        lastTouchDownTime = Time.time;
    }

    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (InGameManager.Instance.GetState() != InGameManager.STATE.PLAYING)
            return;

        TLog.Log("pointer up");

        // In gold pocket mode taps make coins instead of swipes, and a press that already swiped
        // in Drag must not swipe again on release.
        if (runner.IsGoldPocket || m_bDrag)
        {
            return;
        }
        Vector2 endpos = eventData.position;
        float distance = Vector2.Distance(endpos, touchStartPos);
        if (distance > minSwipeDistancePixels)
        {
            float y = endpos.y - touchStartPos.y;
            float x = endpos.x - touchStartPos.x;
            // Atan2(x, y) measures the angle clockwise from straight up, in the range -180 to 180.
            // Subtracting 45 and wrapping into 0–360 centres each 90° sector on a direction. A
            // right swipe (100, 0) gives 90 and then 45, so Right; up (0, 100) gives 0 and then
            // 315, so Up; down gives 180 and then 135, so Down; left gives -90 and then 225, so
            // Left.
            float angle = 180 / Mathf.PI * Mathf.Atan2(x, y);
            angle = (360 + angle - 45) % 360.0f;
            Debug.Log(angle);
            SwipeGesture(angle);
            m_bDrag = true;
        }
    }

    public void Drag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Logs before the state check, so drags are logged even while the game is not playing.
        TLog.Log("Drag: " + eventData.position);

        if (InGameManager.Instance.GetState() != InGameManager.STATE.PLAYING)
            return;
        if (runner.IsGoldPocket || m_bDrag)
        {
            return;
        }

        Vector2 endpos = eventData.position;
        float distance = Vector2.Distance(endpos, touchStartPos);
        if (distance > minSwipeDistancePixels)
        {
            float y = endpos.y - touchStartPos.y;
            float x = endpos.x - touchStartPos.x;
            float angle = 180 / Mathf.PI * Mathf.Atan2(x, y);
            angle = (360 + angle - 45) % 360.0f;
            SwipeGesture(angle);
            m_bDrag = true;
        }
    }

    IEnumerator MoveCoroutine(Touch[] touches)
    {
        for (int i = 0; i < touches.Length; i++)
        {
            Touch touch = Input.touches[i];
            Vector2 endpos = touch.position;
            float distance = Vector2.Distance(endpos, touchStartPos);
            if (distance > minSwipeDistancePixels)
            {
                float y = endpos.y - touchStartPos.y;
                float x = endpos.x - touchStartPos.x;
                float angle = 180 / Mathf.PI * Mathf.Atan2(x, y);
                angle = (360 + angle - 45) % 360.0f;
                Debug.Log(angle);
                SwipeGesture(angle);
                m_bDrag = false;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Maps a shifted angle from the formula above to a direction: 0–90 Right, 90–180 Down, 180–270
    /// Left, 270–360 Up.
    /// </summary>
    void SwipeGesture(float angle)
	{
		if(angle < 90)
		{
			runner.Right();
		}	
		else if (angle < 180)
		{
			runner.Down();
		}	
		else if(angle < 270)
		{
			runner.Left();
		}
		else
        {
            runner.Up();
        }
	}

	private void Update()
	{
        if (InGameManager.Instance.GetState() != InGameManager.STATE.PLAYING)
            return;


        if (!runner.IsGoldPocket)
		{
			// The else-if chain handles at most one key per frame, checked in the order left,
			// right, up, down, space.
			if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				runner.Left();
			}
			else if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				runner.Right();
			}
			else if (Input.GetKeyDown(KeyCode.UpArrow))
			{
				runner.Up();
			}
			else if (Input.GetKeyDown(KeyCode.DownArrow))
			{
				runner.Down();
			}
			else if (!runner.IsGoldPocket && Input.GetKeyDown(KeyCode.Space))
			{
				runner.TryRide();
			}
		}
	}

	/// <summary>
	/// Runs the same threshold, angle and direction mapping as OnPointerUp for a single Touch, and
	/// reports whether a swipe was triggered.
	/// </summary>
	bool TestForSwipeGesture(Touch touch)
	{
		Vector2 endpos = touch.position;
		float distance = Vector2.Distance(endpos, touchStartPos);
		if (distance > minSwipeDistancePixels)
		{
			float y = endpos.y - touchStartPos.y;
			float x = endpos.x - touchStartPos.x;
			float angle = 180 / Mathf.PI * Mathf.Atan2(x, y);
			angle = (360 + angle - 45) % 360.0f;
			Debug.Log(angle);
			if(angle < 90)
			{
				runner.Right();
			}	
			else if (angle < 180)
			{
				runner.Down();
			}	
			else if(angle < 270)
			{
				runner.Left();
			}
			else
			{
				runner.Up();
			}
			return true;
		}
		return false;
	}
}
