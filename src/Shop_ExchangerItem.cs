using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 交換所の交換品一つの表示（名前・残り回数・新着）. 一覧と交換ダイアログで使う.
/// </summary>
public class Shop_ExchangerItem : MonoBehaviour
{
	[SerializeField]
	private Text m_NameText;

	[SerializeField]
	private Text m_StockText;

	[SerializeField]
	private GameObject m_NewObject;

	/// <summary>交換できない時にかぶせる物</summary>
	[SerializeField]
	private GameObject m_DisableObject;

	[SerializeField]
	private ButtonCtrl m_ButtonCtrl;

	public ButtonCtrl buttonCtrl { get { return m_ButtonCtrl; } }

	/// <summary>交換品を表示する. a_IsNew で新着、a_IsDisable で交換できない表示</summary>
	public void SetInformation(ExchangerVO a_ExchangerVO, bool a_IsNew, bool a_IsDisable)
	{
		if (m_NameText != null) m_NameText.text = GetGoodsName(a_ExchangerVO);
		if (m_StockText != null) m_StockText.text = (a_ExchangerVO.stock_num_per_term - a_ExchangerVO.term_times).ToString();
		if (m_NewObject != null) m_NewObject.SetActive(a_IsNew);
		if (m_DisableObject != null) m_DisableObject.SetActive(a_IsDisable);
	}

	public void Reset()
	{
		if (m_NameText != null) m_NameText.text = string.Empty;
		if (m_StockText != null) m_StockText.text = string.Empty;
		if (m_NewObject != null) m_NewObject.SetActive(false);
		if (m_DisableObject != null) m_DisableObject.SetActive(false);
	}

	/// <summary>goods_info（種別:ID:数）の ID から名前を引く</summary>
	public static string GetGoodsName(ExchangerVO a_ExchangerVO)
	{
		string[] goods = a_ExchangerVO.goods_info.Split(':');
		string id = goods.Length > 1 ? goods[1] : goods[0];
		switch (OutGameUtility.GetIconType(id))
		{
			case IconType.Item:
				return item_mast_Proxy.GetItemMasterFromID(id).name;
			case IconType.Accessory:
				return accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(id).accessory_name;
			case IconType.Character:
				return chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(id).chara_name;
			default:
				return id;
		}
	}
}
