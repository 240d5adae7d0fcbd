/*
 * Fills one row of the boost recovery list from a BoostCurrencyItem and routes taps on that row.
 * Init must run before the row is tapped. It stores the item and two callbacks, writes the texts,
 * and sets the enabled state from the currency type and the owned count. It also starts an
 * asynchronous icon load whose callback replaces the loading icon with the real one. A tap either
 * reports the row and its item to the dialog or, for gold with nothing owned, asks for an in-app
 * purchase instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class QuestBoostRecoverContentCtrl : MonoBehaviour
{
    [SerializeField]
    private Image m_ImageIcon;
    [SerializeField]
    private Image m_ImageLoadIcon;
    [SerializeField]
    private Text m_TextItemName;
    [SerializeField]
    private Text m_TextItemDescription;
    [SerializeField]
    private Text m_TextItemOwnParam;
    [SerializeField]
    private Text m_TextItemOwnValue;
    [SerializeField]
    private ButtonCtrl m_ButtonContent;
    [SerializeField]
    private GameObject m_ObjectDisable;

    private Action<QuestBoostRecoverContentCtrl, BoostCurrencyItem> m_CallbackContent;
    private Action m_CallbackPurchaseIap;

    private BoostCurrencyItem m_ItemVo;

    private void OnDestroy()
    {
        // Drops the sprite reference when the row is destroyed. The null check covers an Image
        // that is unassigned or has already been destroyed.
        if (m_ImageIcon != null) m_ImageIcon.sprite = null;
    }

    public void Init(BoostCurrencyItem itemVo, Action<QuestBoostRecoverContentCtrl, BoostCurrencyItem> callbackContent, Action callbackPurchaseIap)
    {
        m_ItemVo = itemVo;
        m_CallbackContent = callbackContent;
        m_CallbackPurchaseIap = callbackPurchaseIap;

        m_TextItemName.text = itemVo.ItemName;
        m_TextItemDescription.text = itemVo.ItemDescription;
        m_TextItemOwnParam.text = text_mast_Proxy.Get_string("ACT_RECOVER_DIALOG_OWN_TEXT");
        m_TextItemOwnValue.text = m_ItemVo.OwnCount.ToStringNumberDigit(6);
        m_TextItemOwnValue.color = Color.white;
        // Zero owned is the only case treated as lacking: the count turns red, a silver row is
        // locked, and a gold row sends its tap to the purchase path.
        bool hasOwnCount = m_ItemVo.OwnCount != 0;
        if (!hasOwnCount)
        {
            m_TextItemOwnValue.color = Color.red;
        }
        // Silver rows with nothing owned show the disable overlay and ignore taps. Gold rows stay
        // tappable even at zero, because the tap then leads to purchase. Any other type string
        // leaves the overlay and the button as they were.
        if (itemVo.Type == "S")
        {
            m_ObjectDisable.SetActive(!hasOwnCount);
            m_ButtonContent.enabled = hasOwnCount;
        }
        else if (itemVo.Type == "G")
        {
            m_ObjectDisable.SetActive(false);
            m_ButtonContent.enabled = true;
        }
        // Only the loading icon shows until a sprite arrives. A null sprite from the loader leaves
        // it that way, as does a type string that is neither "G" nor "S", because no load starts.
        m_ImageIcon.gameObject.SetActive(false);
        m_ImageLoadIcon.gameObject.SetActive(true);
        if (itemVo.Type == "G")
        {
            ResourceUtil.LoadItemIconSprite(OutGameConst.gold_coin, (Sprite sprite) => {
                if(sprite == null) return;
                m_ImageIcon.sprite = sprite;
                m_ImageIcon.gameObject.SetActive(true);
                m_ImageLoadIcon.gameObject.SetActive(false);
            });
        }
        else if (itemVo.Type == "S")
        {
            ResourceUtil.LoadItemIconSprite(OutGameConst.silver_coin, (Sprite sprite) => {
                if(sprite == null) return;
                m_ImageIcon.sprite = sprite;
                m_ImageIcon.gameObject.SetActive(true);
                m_ImageLoadIcon.gameObject.SetActive(false);
            });
        }
       
        m_ButtonContent.SetOnPointerClickCallback(() =>
        {
            // Only gold with zero owned goes to purchase. Every other tap goes to the content
            // callback, including gold with some coins but fewer than UseCount.
            if (itemVo.Type == "G" && itemVo.OwnCount == 0)
            {
                m_CallbackPurchaseIap();
            }
            else
            {
                m_CallbackContent(this, m_ItemVo);
            }
        });
    }
}
