/*
 * Builds a character chooser from the caller's id list plus the asset file names fetched from the
 * asset bundle manager. Each name loses its folder prefix, is classified by its substrings, and is
 * resolved to a display name through character or item master data. Entries with no match get no
 * configured button. A click shows the name in a text field and passes the name, without its
 * .bytes extension, to the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugEmoteLoadCtrl : MonoBehaviour
{
    [SerializeField]
    public ButtonCtrl m_LoadButton;
    [SerializeField] public ButtonCtrl m_CloseButton;

    [SerializeField]
    private ButtonCtrl m_CharaSelectButton;

    [SerializeField]
    private Text m_FileNameText;

    private Action<string> m_CharaSelectCallback;

    private List<string> m_CharaIds = new List<string>();

    public void Init(List<string> a_chara_ids, Action<string> a_CharaSelectClickCallback)
    {
        // Fetched before the null checks, so this lookup runs even when Init then returns without
        // building anything.
        List<string> assetFileNameList = SA.m_AssetBundleManager.GetAssetFileNameList("costume", "psb", ".bytes");

        if (a_chara_ids == null)
        {
            return;
        }
        if (assetFileNameList == null)
        {
            return;
        }

        // The caller's list is kept by reference, so the asset names appended below also end up in
        // the list the caller holds.
        this.m_CharaIds = a_chara_ids;
        this.m_CharaSelectCallback = a_CharaSelectClickCallback;

        for (int i = 0; i < assetFileNameList.Count; i++)
        {
            this.m_CharaIds.Add(assetFileNameList[i]);
        }

        chara_mast_VO t_vo = new chara_mast_VO();
        for (int i = 0; i < this.m_CharaIds.Count; i++)
        {
            GameObject t_emoteSelectButton = UnityEngine.Object.Instantiate(this.m_CharaSelectButton.gameObject);
            String t_charaName = String.Empty;
            
            this.m_CharaIds[i] = this.m_CharaIds[i].Replace("motion_image/", String.Empty);
            
            // epsb is tested first because any name containing it also contains psb; for example,
            // abc123epsb.bytes takes this branch and looks up chara id abc123. Substring needs at
            // least six characters here and ten in the item branch, or it throws.
            if (this.m_CharaIds[i].Contains("epsb"))
            {
                t_vo = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(this.m_CharaIds[i].Substring(0, 6));
                if (t_vo == null)
                {
                    continue;
                }
                t_charaName = t_vo.chara_name + "(進化)";
            }
            else if (this.m_CharaIds[i].Contains("psb"))
            {
                // Names containing cos use their first ten characters as an item id and are
                // labelled with the item's name.
                if (m_CharaIds[i].Contains("cos"))
                {
                    string t_itemName = item_mast_Proxy.GetItemNameFromID(this.m_CharaIds[i].Substring(0, 10));
                    if (String.IsNullOrEmpty(t_itemName))
                    {
                        continue;
                    }

                    t_charaName = t_itemName;
                }
                else 
                {
                    t_vo = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(this.m_CharaIds[i].Substring(0, 6));
                    if (t_vo == null)
                    {
                        continue;
                    }
                    t_charaName = t_vo.chara_name;
                }
            }

            // Names containing neither epsb nor psb reach here with an empty label.
            t_emoteSelectButton.transform.SetParent(m_CharaSelectButton.transform.parent, false);
            t_emoteSelectButton.name = this.m_CharaIds[i];
            t_emoteSelectButton.GetComponentInChildren<Text>().text = t_charaName;

            // Tracing abc123epsb.bytes: delegateData becomes abc123epsb, and the label shows
            // abc123e because every psb is removed.
            string delegateData = this.m_CharaIds[i].Replace(".bytes", String.Empty);
            t_emoteSelectButton.GetComponent<ButtonCtrl>().SetOnPointerClickCallback(() =>
            {
                this.m_FileNameText.text = delegateData.Replace("psb", string.Empty);
                this.m_CharaSelectCallback(delegateData);
            });
        }
    }

    public void Open()
    {
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
