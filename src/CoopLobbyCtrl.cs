/*
 * Lobby panel that exposes its room buttons for outside wiring, shows the user name passed to
 * SetUserName, and turns on its debug logger on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoopLobbyCtrl : MonoBehaviour
{
    [SerializeField]
    public ButtonCtrl m_CreateRoomButton;
    [SerializeField]
    public ButtonCtrl m_JoinRoomButton;
    [SerializeField]
    public ButtonCtrl m_JoinRandomRoomButton;
    [SerializeField]
    public ButtonCtrl m_SelectStage;
    [SerializeField]
    private Text m_UserNameText;
    [SerializeField]
    private InputField m_InputField;

    private BaseDebug m_BaseDebug = new BaseDebug();
    private string m_UserName = "User000";

    /// <summary>
    /// 入力されたルーム名（未入力時は既定の名前）
    /// </summary>
    public string m_RoomName
    {
        // An empty or null input gives the fixed name KendamaRoom0, so callers get a non-empty
        // room name either way.
        get
        {
            if (string.IsNullOrEmpty(m_InputField.text))
            {
                return "KendamaRoom0";
            }
            return m_InputField.text;
        }
    }

    void Awake()
    {
        m_BaseDebug.on = true;
    }

    public void SetUserName(string userName)
    {
        m_UserName = userName;
        m_UserNameText.text = m_UserName;
    }
}
