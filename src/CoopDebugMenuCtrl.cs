/*
 * Registers itself as SA.m_CoopDebugMenuCtrl when it wakes, then hides its own game object, so the
 * co-op debug menu starts out invisible. The chat, log, button and open/close handlers have empty
 * bodies, so calling them changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoopDebugMenuCtrl : MonoBehaviour
{
    #region SerializeField
	[SerializeField]
	public InputField m_InputField;
	[SerializeField]
	public Text m_PhotonRoomNameText;
	[SerializeField]
	public Text m_PhotonUserNameText;
    [SerializeField]
    public Text m_SequenceNameText;
	[SerializeField]
	public Text m_Log;
    [SerializeField]
    private Text m_Chat;
    #endregion

    #region Override
	private void Awake()
	{
		SA.m_CoopDebugMenuCtrl = this;



		// デバッグメニュー初期化
		{
			// Awake has already run by the time the object is deactivated, so the registration
			// above stays in place while the menu is hidden.
			gameObject.SetActive(false);
		}
	}
    #endregion //Override

    #region Action Method
    public void Chat(string text, PhotonMessageInfo mi)
	{
	}

    public void ChangeLog(string text)
    {
    }

    public void AddLog(string text)
    {
    }

	#region OnClick

	public void OnClickOpenClose()
	{
	}

	public void OnClickX()
	{
	}

	public void OnClickRunSQCoop()
	{
	}

	public void OnClickCreateRoom()
	{
	}
	public void OnClickJoinRoom()
	{
	}
	public void OnClickJoinRandomRoom()
	{
	}
	public void OnClickStartCoopBattle()
	{
	}
	public void OnClickLeaveRoom()
	{
	}
	public void OnClickDisconnect()
	{
	}
    public void OnClickSendChat()
    {
    }
	#endregion //OnClick
    #endregion //Action Method


    #region Public Class & Method
    public void OpenRq() { }

    public void CloseRq() { }

	#endregion //Public Class & Method
}
