/*
 * Debug panel for entering a gacha control id. It registers itself in SA on Awake and stays hidden
 * until OnOffToggle flips its active state.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaBoxResetDebugCtrl : MonoBehaviour 
{
	[SerializeField]
	[Header("gacha_control_idの入力欄")]
	private InputField m_ValueInputField;

    [SerializeField]
    [Header("Setボタン")]
    private Button m_SetButton;

    private BaseDebug m_BaseDebug = new BaseDebug();

    // Use this for initialization
    void Awake ()
	{
		SA.m_GachaBoxResetDebugCtrl = this;

        gameObject.SetActive(false);
	}

    public void OnOffToggle()
    {
		gameObject.SetActive( !gameObject.activeInHierarchy );
    }

    public bool IsShow()
    {
        return gameObject.activeInHierarchy;
    }
}
