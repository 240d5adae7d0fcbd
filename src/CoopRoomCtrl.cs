/*
 * Room panel where Init picks the start-battle button for the master client or the ready button
 * for everyone else. The setters store the user and room names and mirror them into their labels.
 * Awake enables the debug logger and logs the log label's current text if that label is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoopRoomCtrl : MonoBehaviour
{
    [SerializeField]
    public ButtonCtrl m_StartBattleButton;
    [SerializeField]
    public ButtonCtrl m_ReadyButton;
    [SerializeField]
    public ButtonCtrl m_LeaveRoomButton;
    [SerializeField]
    private Text m_RoomNameText;
    [SerializeField]
    private Text m_UserNameText;
    [SerializeField]
    private Text m_LogText;

    private string m_UserName;
    private string m_RoomName;
    private BaseDebug m_BaseDebug = new BaseDebug();

    void Awake()
    {
        m_BaseDebug.on = true;
        if (m_LogText != null)
        {
            m_BaseDebug.Log(m_LogText.text);
        }
    }

    /// <summary>
    /// 初期化（ホストはバトル開始、それ以外は準備ボタンを表示）
    /// </summary>
    /// <param name="isMasterClient"></param>
    public void Init(bool isMasterClient)
    {
        // Non-master clients see only the ready button, and the master sees only start-battle.
        if (!isMasterClient)
        {
            m_StartBattleButton.gameObject.SetActive(false);
            m_ReadyButton.gameObject.SetActive(true);
            return;
        }

        m_StartBattleButton.gameObject.SetActive(true);
        m_ReadyButton.gameObject.SetActive(false);
    }

    public void SetUserName(string userName)
    {
        m_UserName = userName;
        m_UserNameText.text = m_UserName;
    }

    public void SetRoomName(string roomName)
    {
        m_RoomName = roomName;
        m_RoomNameText.text = m_RoomName;
    }
}
