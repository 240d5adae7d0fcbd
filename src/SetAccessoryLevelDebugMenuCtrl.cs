/*
 * Debug panel for setting an accessory's level. SetAccessoryInfo stores the accessory's unique id
 * as text, shows it with the accessory's name, and records the maximum level. Awake registers the
 * panel in SA and hides it, and OnOffToggle flips its visibility.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetAccessoryLevelDebugMenuCtrl : MonoBehaviour 
{
    [SerializeField]
    private InputField m_LvInputField;

    [SerializeField]
    private Button m_SetButton;

    [SerializeField]
    private Text m_AccessoryUqidText;

    [SerializeField]
    private Text m_AccessoryNameText;

    private string m_AccessoryUqid;
    private string AccessoryName;

    private BaseDebug m_BaseDebug = new BaseDebug();

    /// <summary>
    /// Stays -1 until SetAccessoryInfo supplies a maximum.
    /// </summary>
    private int m_AccessoryMaxLv = -1;

	void Awake ()
	{
		SA.m_SetAccessoryLevelDebugMenuCtrl = this;
        gameObject.SetActive(false);
	}

    public void OnOffToggle()
    {
        gameObject.SetActive(!gameObject.activeInHierarchy);
    }

    public void SetAccessoryInfo(long _uqid, string _name, int _MaxLv)
    {
        this.m_AccessoryUqid = _uqid.ToString();
        this.m_AccessoryUqidText.text = "uqid:" + this.m_AccessoryUqid;
        this.m_AccessoryNameText.text = _name;
        this.m_AccessoryMaxLv = _MaxLv;
    }
}
