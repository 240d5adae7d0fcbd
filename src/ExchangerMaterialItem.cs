/*
 * Shows one exchange material as a pooled item icon with a needed count and a held count, and
 * tints the held count when it falls short of the need. Init reads the held count from
 * SVO.item_list and sets the needed count to the per-exchange amount it is given, which also
 * becomes the floor. SetOverLimitNum must follow Init to set the ceiling; after that, UpdateNum
 * moves the needed count by signed deltas within that range. LoadImage draws an icon from
 * SA.m_ItemIconPoolCtrl on first use, UnLoadImage only hides it, and OnDestroy gives it back to
 * the pool. Clicks and long presses both pass the item to the callback from Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExchangerMaterialItem : MonoBehaviour
{
    /// <summary>素材アイコンタイプ：OTHER</summary>
    public const string ICON_TYPE_OTH = "oth";
    /// <summary>素材アイコンタイプ：GIFT</summary>
    public const string ICON_TYPE_GFT = "gft";
    /// <summary>素材アイコンタイプ：COSTUME</summary>
    public const string ICON_TYPE_COS = "cos";
    /// <summary>素材アイコンタイプ：BG</summary>
    public const string ICON_TYPE_BG = "bg";
    /// <summary>素材アイコンタイプ：CONVERT</summary>
    public const string ICON_TYPE_CON = "con";

    [SerializeField]
    private Transform m_Parent = null;

    [SerializeField]
    private Text m_NecessaryLabelText = null;
    [SerializeField]
    private Text m_NecessaryText = null;
    [SerializeField]
    private Text m_PosessionLabelText = null;
    [SerializeField]
    private Text m_PosessionText = null;

    [SerializeField]
    private LongPressButtonCtrl m_ButtonCtrl = null;
    /// <summary>
    /// These two set the range for m_NecessaryNum. The floor is set by Init and the ceiling by
    /// SetOverLimitNum, and the ceiling stays 0 until that call.
    /// </summary>
    private int m_LowerLimitNecessaryNum = 0;
    private int m_OverlimitNecessaryNum = 0;

    private int m_NecessaryNum = 0;
    private int m_PosessionNum = 0;    

    private ItemVO m_ItemVo = null;

    private Action<ItemVO> m_OnClickCallback = null;

    private cItemIconController m_MaterialIcon;
    UiOutline2D m_uiOutLine2D;
    /*----------------------------------------------------------------*/
    void OnDestroy()
    {
        // The pooled icon goes back to the pool only here, and only while the pool controller
        // still exists.
        if (m_MaterialIcon != null && SA.m_ItemIconPoolCtrl != null)
        {
            SA.m_ItemIconPoolCtrl.Return(m_MaterialIcon);
            m_MaterialIcon = null;
        }
    }
    /*----------------------------------------------------------------*/
    public void Init( string id, int necessaryNum, Action<ItemVO> OnClickCallback )
    {
        //================================================>
        // outLine設定コントロール
        if (m_uiOutLine2D == null)m_uiOutLine2D = m_NecessaryText.GetComponent<UiOutline2D>();
        //================================================<

        m_NecessaryNum = necessaryNum;
        // The floor equals the amount needed for one exchange, so UpdateNum can never bring the
        // shown need below that.
        m_LowerLimitNecessaryNum = necessaryNum;

        // Click and long press are wired to the same handler, so both report the item.
        m_ButtonCtrl.SetOnPointerClickCallback(OnClick);
        m_ButtonCtrl.SetOnPointerLongPressCallback(OnClick);

        m_OnClickCallback = OnClickCallback;

        item_mast_VO item_mast_vo = item_mast_Proxy.GetItemMasterFromID(id);
        m_ItemVo = ItemBoxProxy.GetItemVo( item_mast_vo );

        List<ItemVO> posessionList = SVO.item_list.items;
        m_PosessionLabelText.text = text_mast_Proxy.Get_string("EXCHANGE_ITEM_POSESSION_LABEL");
        m_PosessionText.text = "0";

        bool isPosession = false;
        // Every entry with a matching id is visited, so if the list held the id twice, the last
        // entry's count would stand.
        for( int i = 0; i < posessionList.Count; i++ )
        {
            if(id == posessionList[i].item_id )
            {
                m_PosessionText.text = posessionList[i].cnt.ToString();
                m_PosessionNum = posessionList[i].cnt;
                isPosession = true;
            }
            else
            {
                continue;
            }
        }

        //!!!無い場合もあるので0に初期化する。
        if (!isPosession)
        {
            // Without this reset, a held count from an earlier Init on this reused component would
            // carry over.
            m_PosessionNum = 0;
        }

        // Also refreshes the needed label and number, not only the colors.
        SetTextColor();
    }
    /*----------------------------------------------------------------*/
    public void LoadImage(string id)
    {
        // The icon is requested once and reused by later calls, because UnLoadImage does not clear
        // this field.
        if (m_MaterialIcon == null)
        {
            m_MaterialIcon = SA.m_ItemIconPoolCtrl.Request(m_Parent);
        }

        item_mast_VO item_mast_vo = item_mast_Proxy.GetItemMasterFromID(id);
        m_ItemVo = ItemBoxProxy.GetItemVo(item_mast_vo);

        uint rarity = item_mast_vo.rarity;
        uint elementType = item_mast_vo.element_type;
        int assetType = 0;
        // Maps the master icon type string to the integer asset type passed to Initialize; any
        // other icon type leaves it at 0.
        switch (item_mast_vo.icon_type)
        {
            case ICON_TYPE_GFT:
                assetType = 4;
                break;
            case ICON_TYPE_OTH:
                assetType = 3;
                break;
            case ICON_TYPE_BG:
                assetType = 6;
                break;
            case ICON_TYPE_COS:
                assetType = 5;
                break;
            case ICON_TYPE_CON:
                assetType = 7;
                break;
        }

        m_MaterialIcon.Initialize(assetType, m_ItemVo.item_id, null, (RarityType)rarity, (Element)elementType, CharacterType.UNDEFINED, CharacterStatusType.None, string.Empty, "normal", false );
    }
    /*----------------------------------------------------------------*/
    public void UnLoadImage()
    {
        if (m_MaterialIcon != null)
        {
            // Only hides the icon; it stays held by this component until OnDestroy returns it.
            m_MaterialIcon.SwitchItemIconActive(false);
        }
    }
    /*----------------------------------------------------------------*/
    public void UpdateNum(int necessaryNum)
    {
        // The delta is signed. Example: a per-exchange need of 3 with a ceiling of 12 (from
        // SetOverLimitNum(4)); starting at 3, +6 gives 9, another +6 gives 15, which is clamped to
        // 12, and then -30 gives -18, which is raised to the floor of 3.
        m_NecessaryNum += necessaryNum;

        if ( m_NecessaryNum > m_OverlimitNecessaryNum )
        {
            m_NecessaryNum = m_OverlimitNecessaryNum;
        }

        // The floor check runs last, so it wins whenever the ceiling is below the floor, as when
        // SetOverLimitNum was never called and the ceiling is still 0.
        if ( m_NecessaryNum < m_LowerLimitNecessaryNum )
        {
            m_NecessaryNum = m_LowerLimitNecessaryNum;
        }

        SetTextColor(); // テキストカラーを変更する。
    }
    /*----------------------------------------------------------------*/
    // 必要数と所持数を比較して所持が足りているならtrueを返す。
    public bool IsFullMaterial()
    {
        return m_PosessionNum >= m_NecessaryNum;
    }
    /*----------------------------------------------------------------*/
    public bool IsFullMaterialOverLimit( int multipli )
    {
        // True only for strictly more than multipli exchanges' worth. Example: need 3 and held 7;
        // multipli 2 gives 7 > 6, true, while multipli 3 gives 7 > 9, false.
        int necessaryNum = m_NecessaryNum * multipli;
        return m_PosessionNum > necessaryNum;
    }
    /*----------------------------------------------------------------*/
    public bool IsSameFullMaterial( int multipli )
    {
        // True only for exactly multipli exchanges' worth; need 3, held 6 and multipli 2 give
        // true.
        int necessaryNum = m_NecessaryNum * multipli;
        return m_PosessionNum == necessaryNum;
    }
    /*----------------------------------------------------------------*/
    public void SetOverLimitNum(int overLimitCount)
    {
        // Multiplies whatever m_NecessaryNum holds at this moment. Call it right after Init, while
        // that still equals one exchange's need; then 4 with a need of 3 gives a ceiling of 12.
        m_OverlimitNecessaryNum = overLimitCount * m_NecessaryNum;
    }
    /*----------------------------------------------------------------*/
    // テキストカラーを変更する。
    private void SetTextColor()
    {
        m_NecessaryLabelText.text = text_mast_Proxy.Get_string("EXCHANGE_NECESSARY_LABEL");
        m_NecessaryText.text = m_NecessaryNum.ToString();

        // When the need is no more than the held count (equal counts as enough), the text is white
        // with a black outline; otherwise both take the warning colors from OutGameConst.
        if ( m_NecessaryNum <= m_PosessionNum )
        { 
            m_PosessionText.color = Color.white;
            //================================================>
            // outLine設定コントロール
            m_uiOutLine2D.Color = Color.black;
            //================================================<
        }
        else
        {
            m_PosessionText.color = OutGameConst.exchangeWarningColor;
            //================================================>
            // outLine設定コントロール
            m_uiOutLine2D.Color = OutGameConst.warningOutLineColor;
            //================================================<
        }
    }
    /*----------------------------------------------------------------*/
    private void OnClick()
    {
        // With a null callback, clicks do nothing.
        if( m_OnClickCallback != null )
        {
            m_OnClickCallback( m_ItemVo );
        }
    }
}
