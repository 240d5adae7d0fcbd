/*
 * Debug panel with input fields for box gacha adjustment. It registers itself in SA on Awake and
 * starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaBoxAdjustmentDebugCtrl : MonoBehaviour 
{
    [SerializeField]
    [Header("現在表示されているBoxガチャのgacha_control_idを表示する領域")]
    private Text m_ControlIdText;

    [SerializeField]
    [Header("gacha_weight_idの入力欄")]
	private InputField m_WeightInputField;

    [SerializeField]
    [Header("reset_groupの入力欄")]
    private InputField m_ResetGroupField;

    [SerializeField]
    [Header("prizeset_idsの入力欄")]
    private InputField m_PrizeInputField;

    [SerializeField]
    [Header("Setボタン")]
    private Button m_SetButton;

    private string m_GachaControlId;

	// Use this for initialization
	void Awake ()
	{
		SA.m_GachaBoxAdjustmentDebugCtrl = this;

        gameObject.SetActive(false);
	}
	
    public void OnOffToggle()
    {
        // Only hides the panel: when it is already hidden the call does nothing, and nothing in
        // this class activates it.
        if (gameObject.activeInHierarchy) 
        {
            gameObject.SetActive(false);
        }
    }

    public bool IsShow()
    {
        return gameObject.activeInHierarchy;
    }
}
