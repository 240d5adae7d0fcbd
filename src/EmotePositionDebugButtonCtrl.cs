/*
 * Shows and hides three debug panels from button callbacks, with one flag per panel that mirrors
 * whether it is shown. All three start hidden. The list panel toggles on its own, while the
 * image-position and player-position panels are mutually exclusive, so showing one of them hides
 * the other.
 */
using UnityEngine;

public class EmotePositionDebugButtonCtrl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ScriptViewer;
    [SerializeField]
    private GameObject m_EmoteImagePosCtrl;
    [SerializeField]
    private GameObject m_EmotePlayerPosCtrl;

    /// <summary>
    /// All three flags start false, which matches the hidden state that Start sets.
    /// </summary>
    private bool m_ListIsDisplayed;
    private bool m_EmoteImagePosIsDisplayed;
    private bool m_EmotePlayerPosIsDisplayed;


	/// <summary>
	/// Each empty inspector reference is reported with its own console error before the panels are
	/// hidden.
	/// </summary>
	void Start()
	{
		if (m_ScriptViewer == null)
		{
			Debug.LogError("Error Loading Scriptview \nスクリプトヴュー読み込みエラー");
		}
		if (m_EmoteImagePosCtrl == null)
		{
			Debug.LogError("Error Loading EmoteImagePosCtrl \nエモートイメージポズコントローラー読み込みエラー");
		}
		if (m_EmotePlayerPosCtrl == null)
		{
			Debug.LogError("Error Loading EmotePlayerPosCtrl \nエモートプレイヤーポズコントローラー読み込みエラー");
		}

		m_ScriptViewer.SetActive(false);
		m_EmoteImagePosCtrl.SetActive(false);
        m_EmotePlayerPosCtrl.SetActive(false);
    }

    public void ListPosChange()
    {
        if (m_ListIsDisplayed)
        {
            m_ScriptViewer.SetActive(false);
            m_ListIsDisplayed = false;
        }
        else
        {
            m_ScriptViewer.SetActive(true);
            m_ListIsDisplayed = true;
        }
    }

    public void EmoteImagePosButtonsChange()
    {
        if (m_EmoteImagePosIsDisplayed)
        {
            m_EmoteImagePosCtrl.SetActive(false);
            m_EmoteImagePosIsDisplayed = false;
        }
        else
        {
            m_EmoteImagePosCtrl.SetActive(true);
            m_EmoteImagePosIsDisplayed = true;
            // Hiding the player-position panel and clearing its flag here keeps the two position
            // panels exclusive and keeps the flag in step with the panel.
            m_EmotePlayerPosCtrl.SetActive(false);
            m_EmotePlayerPosIsDisplayed = false;
        }
    }

    public void EmotePlayerPosButtonsChange()
    {
        if (m_EmotePlayerPosIsDisplayed)
        {
            m_EmotePlayerPosCtrl.SetActive(false);
            m_EmotePlayerPosIsDisplayed = false;
        }
        else
        {
            m_EmotePlayerPosCtrl.SetActive(true);
            m_EmotePlayerPosIsDisplayed = true;
            m_EmoteImagePosCtrl.SetActive(false);
            m_EmoteImagePosIsDisplayed = false;
        }
    }
}
