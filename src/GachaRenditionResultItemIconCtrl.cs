/*
 * Builds one result icon for a rewarded item. Either Set overload requests a pooled item icon
 * under m_PoolIconParentTransform, initializes it, shows the count and toggles the New and bonus
 * badges. IsLoadCompleted turns true when the icon's load callback fires. OnDestroy returns the
 * pooled icon and releases the badge sprites.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ演出　リザルトのアイテム表示コントローラ
/// </summary>
public class GachaRenditionResultItemIconCtrl : MonoBehaviour
{
    /// <summary>
    /// アイテムアイコン親オブジェクト
    /// </summary>
    [SerializeField, Header("アイテムアイコン親オブジェクト")]
    private Transform m_PoolIconParentTransform;

    /// <summary>
    /// プールアイコンのコントローラ
    /// </summary>
    private cItemIconController m_PoolIconCtrl;

    /// <summary>
    /// Newアイコン
    /// </summary>
    [SerializeField, Header("Newアイコン")]
    private Image m_NewIcon;

    /// <summary>
    /// おまけアイコン
    /// </summary>
    [SerializeField, Header("おまけアイコン")]
    private Image m_BonusIcon;

    /// <summary>
    /// ロードが完了したか
    /// </summary>
    private bool m_IsLoadCompleted = false;

    /// <summary>
    /// ロードが完了したかの判定用のプロパティ
    /// </summary>
    public bool IsLoadCompleted { get { return m_IsLoadCompleted; } }

    /// <summary>
    /// Sets up the icon from item master data, mapping the master's icon_type to a numeric icon
    /// type for cItemIconController and passing rarity and element from the same master.
    /// </summary>
    public void Set(string id, int? count, item_mast_VO itemMast, bool isNew, bool isBonus = false)
    {
        // Any icon_type not matched below keeps this default of 3.
        int icon_type = 3;
        if(itemMast.icon_type == OutGameConst.item_icon_costume)
        {
            icon_type = 5;
        }
        else if(itemMast.icon_type == OutGameConst.item_icon_bg)
        {
            icon_type = 6;
        }
        else if(itemMast.icon_type == OutGameConst.item_icon_gift)
        {
            icon_type = 4;
        }
        else if(itemMast.icon_type == OutGameConst.item_icon_consume)
        {
            icon_type = 7;
        }


        // The pooled icon is requested only once; later Set calls reuse and re-initialize the same
        // controller.
        if (m_PoolIconCtrl == null) m_PoolIconCtrl = SA.m_ItemIconPoolCtrl.Request(m_PoolIconParentTransform);
        // The lambda runs when the icon finishes loading, which is what IsLoadCompleted reports.
        m_PoolIconCtrl.Initialize(icon_type, id, () =>
        {
            m_IsLoadCompleted = true;
        }, (RarityType)itemMast.rarity, (Element)itemMast.element_type);

        // A count is drawn only when given and above 1, so a null count or a count of 1 leaves the
        // number unset.
        if (count.HasValue && count.Value > 1) m_PoolIconCtrl.SetItemCount(count.Value, false);
        m_NewIcon.gameObject.SetActive(isNew);
        m_BonusIcon.gameObject.SetActive(isBonus);
    }

    /// <summary>
    /// アイテム情報の設定
    /// アイテムマスタ情報が必要ない場合に使用
    /// </summary>
    public void Set(string id, int? count, bool isBonus = false)
    {
        if (m_PoolIconCtrl == null) m_PoolIconCtrl = SA.m_ItemIconPoolCtrl.Request(m_PoolIconParentTransform);
        // This overload uses the fixed icon type 8 and passes no rarity or element.
        m_PoolIconCtrl.Initialize(8, id, () =>
        {
            m_IsLoadCompleted = true;
        });

        m_PoolIconCtrl.SetItemCount(count.Value, false);
        m_NewIcon.gameObject.SetActive(false);
        m_BonusIcon.gameObject.SetActive(isBonus);
    }

    // 破棄処理（プールアイコンのReturnと画像破棄）
    private void OnDestroy()
    {
        // The icon goes back to the pool only if the pool still exists, and the field is cleared
        // so the same controller is not returned twice.
        if (m_PoolIconCtrl != null && SA.m_ItemIconPoolCtrl != null)
        {
            SA.m_ItemIconPoolCtrl.Return(m_PoolIconCtrl);
            m_PoolIconCtrl = null;
        }

        MemUtil.SafeReleaseSprite(m_NewIcon);
        MemUtil.SafeReleaseSprite(m_BonusIcon);
    }
}
