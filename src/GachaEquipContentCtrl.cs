/*
 * Fills a gacha info panel with one accessory's master data: an icon, its name, its description,
 * protection text and six maximum stats. Init takes the accessory id from the product id and looks
 * up the accessory master record. It requests an icon from the shared pool only when it holds
 * none, and reuses that icon on later calls. m_IsLoadCompleted is set only when the icon reports
 * that it has finished. AllSpriteRelease undoes the icon scaling and hands the icon back to the
 * pool, so the next Init requests a fresh one.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class GachaEquipContentCtrl : BaseGachaInfoContent
{
	[HeaderAttribute("アイコンの親オブジェクト"), SerializeField]
	private Transform m_IconParent;

	[HeaderAttribute("装備名"), SerializeField]
	private Text m_EquipName;

	[HeaderAttribute("装備情報"), SerializeField]
	private Text m_EquipDescription;

	[HeaderAttribute("加護のラベル"), SerializeField]
	private Text m_KagoLabel;

	[HeaderAttribute("加護情報"), SerializeField]
	private Text m_KagoInfo;

	[HeaderAttribute("体力"), SerializeField]
	private Text m_HP;

	[HeaderAttribute("防御力"), SerializeField]
	private Text m_Defence;

	[HeaderAttribute("運"), SerializeField]
	private Text m_Luck;

	[HeaderAttribute("攻撃力"), SerializeField]
	private Text m_Power;

	[HeaderAttribute("剣技"), SerializeField]
	private Text m_Tech;

	[HeaderAttribute("移動速度"), SerializeField]
	private Text m_Speed;

	private cItemIconController m_Icon;

	private const float ICON_SCALE = 0.8f;

	public override void Init(string a_ProductId)
	{
		base.Init(a_ProductId);
		// The product id must contain a colon, and the accessory id is the piece after the first
		// one: "x:123" yields "123". An id with no colon makes index 1 throw.
		string text = a_ProductId.Split(new char[]
		{
			':'
		})[1];
		accessory_mast_VO accessory_mast_VO = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(text);
		// The icon is requested only the first time, or after AllSpriteRelease has cleared it.
		if (this.m_Icon == null)
		{
			this.m_Icon = SA.m_ItemIconPoolCtrl.Request(this.m_IconParent);
		}
		// The completion callback is the only place the load flag becomes true, so content
		// readiness follows icon readiness.
		this.m_Icon.Initialize(2, accessory_mast_VO.accessory_id, delegate
		{
			this.m_IsLoadCompleted = true;
		}, (RarityType)accessory_mast_VO.rarity, (Element)accessory_mast_VO.element_type, CharacterType.UNDEFINED, CharacterStatusType.None, string.Empty, "normal", false);
		// The same value as ICON_SCALE. AllSpriteRelease puts the scale back to 1 before the icon
		// returns to the pool.
		this.m_Icon.transform.SetLocalScale(0.8f, 0.8f, 0.8f);
		this.m_EquipName.text = accessory_mast_VO.accessory_name;
		// Master text stores line breaks as a literal backslash followed by n. Replace turns them
		// into real newlines.
		this.m_EquipDescription.text = accessory_mast_VO.accessory_desc.Replace("\\n", "\n");
		// An absent, null-string or empty protection description shows the localized
		// PROTECTION_NOTHING text instead.
		if (accessory_mast_VO.protection_desc.IsNullOrNullStringOrEmpty())
		{
			this.m_KagoInfo.text = text_mast_Proxy.Get_string("PROTECTION_NOTHING");
		}
		else
		{
			this.m_KagoInfo.text = accessory_mast_VO.protection_desc.Replace("\\n", "\n");
		}
		this.m_KagoLabel.text = text_mast_Proxy.Get_string("PROTECTION_CAPTION");
		this.m_HP.text = accessory_mast_VO.hp_max.ToStringParam(true, true);
		this.m_Defence.text = accessory_mast_VO.defense_max.ToStringParam(true, true);
		this.m_Luck.text = accessory_mast_VO.luck_max.ToStringLuck(true, true);
		this.m_Power.text = accessory_mast_VO.attack_max.ToStringParam(true, true);
		this.m_Tech.text = accessory_mast_VO.tech_max.ToStringAcceTech(true, true);
		this.m_Speed.text = accessory_mast_VO.speed_max.ToStringParam(true, true);
	}

	/// <summary>
	/// Only the name, description and stat texts are blanked. The protection label, protection info
	/// and icon keep their values.
	/// </summary>
	public override void ResetParam()
	{
		this.m_EquipName.text = string.Empty;
		this.m_EquipDescription.text = string.Empty;
		this.m_HP.text = string.Empty;
		this.m_Defence.text = string.Empty;
		this.m_Luck.text = string.Empty;
		this.m_Power.text = string.Empty;
		this.m_Tech.text = string.Empty;
		this.m_Speed.text = string.Empty;
	}

	public override void AllSpriteRelease()
	{
		if (this.m_Icon != null)
		{
			// Scale is reset so the pooled icon is not left shrunk for its next user. It is
			// returned only if the pool still exists, and m_Icon is cleared in every case.
			this.m_Icon.transform.SetLocalScale(1f, 1f, 1f);
			if (SA.m_ItemIconPoolCtrl != null)
			{
				SA.m_ItemIconPoolCtrl.Return(this.m_Icon);
			}
		}
		this.m_Icon = null;
	}
}
