using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace tangent.tomrun.ui {
/**
 * BackButton 처리 관리자
 */
public class BackButtonHandler : MonoBehaviour {

	// 모든 UI에서 자신의 BackButton처리를 하고자 할 때 사용할 Interface
	public interface IBackButtonReceiver {
		/// <summary>
		/// Called on the receiver at the top of the stack; implementations are expected to close
		/// themselves and call Pop with the same receiver.
		/// </summary>
		void OnClick_BackButton ();
	}

	// Singleton Instance
	public static BackButtonHandler Instance;

	// 스텍에 쌓아서 터치 막는용
	private Stack<IBackButtonReceiver> m_stackReceiver;
	
	void Awake()
	{
		Debug.Log("BackButtonHandler_Awake===============");
		// Only the first instance becomes the singleton, but every instance still gets its own
		// stack.
		if ( Instance == null )	{
			Instance = this;
		}
		m_stackReceiver = new Stack<IBackButtonReceiver>();
	}

	void Update()
	{
		// The Android back key arrives as Escape.
		if (Input.GetKeyDown(KeyCode.Escape))
			Back();
	}

	public void DataClear()
	{
		Debug.Log("BackButtonHandler_DataClear===============");
		m_stackReceiver.Clear();
		// Clearing Instance lets the next Awake register a new handler.
		Instance = null;
	}


	// Android BackButton 눌렀을때 타는 곳
	private void Back()
	{
		Debug.Log("BackButtonHandler_Back===============");
		if(Util.CheckCurrentScene("ReLogin") == true)
		{
			return;
		}
		// With nothing stacked, in any scene or state, the key does nothing.
		if(m_stackReceiver.Count == 0)
		{
			return;
		}
		var current = m_stackReceiver.Peek();

		Debug.LogError(current);
		current.OnClick_BackButton();
	}

	// Callback을 받을수 있는 클래스는 자신이 화면에 보일때(Open) 호출하여 Stack에 등록
	public void Push(IBackButtonReceiver objReceiver, bool isPrevClose = false)
	{
		Debug.Log("BackButtonHandler_Push===============");
		// With isPrevClose, the current top closes itself first, but only when more than one
		// receiver is stacked, so the bottom entry is never closed this way.
		if(isPrevClose == true && (m_stackReceiver.Count > 1))
		{
			Debug.Log("BackButtonHandler_Push===============000");
			m_stackReceiver.Peek().OnClick_BackButton();
		}

		if(objReceiver is tangent.tomrun.ui.lobby.LobbyUIManager == true)
		{
			Debug.Log("BackButtonHandler_Push===============111");
			// The lobby main view is visible only while the lobby manager is on top of the stack,
			// so pushing anything over it hides it.
			tangent.tomrun.ui.lobby.LobbyUIManager.Instance.OnLobbyMainShow();
		}
		else if((m_stackReceiver.Count > 0) && (m_stackReceiver.Peek() is tangent.tomrun.ui.lobby.LobbyUIManager == true))
		{
			Debug.Log("BackButtonHandler_Push===============222");
			tangent.tomrun.ui.lobby.LobbyUIManager.Instance.OnLobbyMainHide();
		}
		Debug.Log("BackButtonHandler_Push===============333");
		m_stackReceiver.Push(objReceiver); 
	}

	// Callback을 받을수 있는 클래스는 자신이 화면에서 닫힐때(Close) 호출하여 Stack에서 삭제
	public void Pop(IBackButtonReceiver objReceiver)
	{
		Debug.Log("BackButtonHandler_Pop===============");
		if(objReceiver is tangent.tomrun.ui.lobby.LobbyUIManager)
		{
			tangent.tomrun.ui.lobby.LobbyUIManager.Instance.OnLobbyMainHide();
			if(m_stackReceiver.Count > 0)
			{
				// Each pass either asks the top receiver to close or pops a lobby entry. Receivers
				// that do not pop themselves are asked again on the next pass, and the count is
				// fixed at the start of the loop.
				for(int i = m_stackReceiver.Count; i > 0; --i)
				{
					if(m_stackReceiver.Peek() is tangent.tomrun.ui.lobby.LobbyUIManager == false)
					{
						m_stackReceiver.Peek().OnClick_BackButton();
					}
					else
					{
						m_stackReceiver.Pop();
					}
				}
				return;
			}
		}
		if(m_stackReceiver.Count == 0 || m_stackReceiver.Peek() != objReceiver)
		{
			Debug.LogError("Wrong Receiver!");
			// Debug.Break only pauses the editor; returning leaves the stack as it is, so a receiver
			// that is not on top (or already popped) never pops another.
			Debug.Break ();
			return;
		}
		CheckStackEmpty();
		m_stackReceiver.Pop();

		if((m_stackReceiver.Count > 0) && (m_stackReceiver.Peek() is tangent.tomrun.ui.lobby.LobbyUIManager == true))
		{
			tangent.tomrun.ui.lobby.LobbyUIManager.Instance.OnLobbyMainShow();
		}
	}

	// Stack이 비었는지 걸러서.
	private void CheckStackEmpty()
	{
		Debug.Log("BackButtonHandler_CheckStackEmpty===============");
		if(m_stackReceiver.Count == 0)
		{
			Debug.LogError("BackButtonReceiver Stack is empty");
			Debug.Break ();
		}
	}
}
}
