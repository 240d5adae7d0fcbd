/*
 * Fills a character status panel from a CharaVO: element and type icons, level, HP, attack,
 * defense and tech texts, the name, and the accessory slots. Init hides the panel for a null
 * character. Otherwise it creates the two icons on first use, reuses them after that, and then
 * shows the container. OnDestroy removes those icons together with the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyCharaStatusCtrl : MonoBehaviour
{
	//**************************************************
	// SerializeField
	//**************************************************
	[SerializeField]
	private Text m_CharaNameText;
	[SerializeField]
	private GameObject m_ElementIconPrefab;
	[SerializeField]
	private Transform m_ElementIconEmitter;
	[SerializeField]
	private GameObject m_CharaTypePrefab;
	[SerializeField]
	private Transform m_CharaTypeEmitter;
	[SerializeField]
	private Text m_LVText;
	[SerializeField]
	private Text m_HPText;
	[SerializeField]
	private Text m_ATKText;
	[SerializeField]
	private Text m_DEFText;
	[SerializeField]
	private Text m_TECText;
	[SerializeField]
	private GameObject m_Container;
	[SerializeField]
	private CharaStatusAccessoryCtrl[] m_CharaStatusAccessoryCtrls;

	//**************************************************
	// Private Memeber
	//**************************************************
	private ElementIconCtrl m_ElementIconCtrl;
	private CharaTypeIconCtrl m_CharaTypeCtrl;

	//**************************************************
	// Local Function
	//**************************************************
	private void OnDestroy()
	{
		m_ElementIconPrefab = null;
		m_CharaTypePrefab = null;

		// Icons are destroyed with this panel, so none is left behind at the scene root.
		if (m_ElementIconCtrl != null)
		{
			Destroy(m_ElementIconCtrl.gameObject);
		}

		if (m_CharaTypeCtrl != null)
		{
			Destroy(m_CharaTypeCtrl.gameObject);
		}
	}

	//**************************************************
	// Public Function
	//**************************************************
	public void Init(CharaVO a_CharaVO, int corner)
	{
		// CharaVo
		if (a_CharaVO == null)
		{
			// The early return leaves the icons and texts from any earlier call in place under the
			// hidden container.
			m_Container.SetActive(false);
			return;
		}

		//ElementIcon
		if (m_ElementIconCtrl == null)
			m_ElementIconCtrl = PrefabHolder.InstantiatePrefabTo<ElementIconCtrl>(m_ElementIconPrefab, m_ElementIconEmitter);

		// Each icon is instantiated under its emitter only while its field is still null, so
		// repeated Init calls reuse one icon of each kind instead of adding more.
		m_ElementIconCtrl.Init(a_CharaVO.element);

		// CharaTypeIcon
		if (m_CharaTypeCtrl == null)
		{
			m_CharaTypeCtrl = PrefabHolder.InstantiatePrefabTo<CharaTypeIconCtrl>(m_CharaTypePrefab, m_CharaTypeEmitter);
		}
		m_CharaTypeCtrl.Init(a_CharaVO);

		// Text
		m_LVText.text = "" + a_CharaVO.level + "/" + a_CharaVO.max_level;
		// The level text above reads level/max_level, so 12 and 50 give 12/50; the empty-string
		// prefix turns each number into text.
		m_ATKText.text = "" + a_CharaVO.current_attack;
		m_HPText.text = "" + a_CharaVO.current_hp;
		m_TECText.text = "" + a_CharaVO.current_tech.ToStringCharTech(false, true);
		m_DEFText.text = "" + a_CharaVO.current_defense;

		// Title
		m_CharaNameText.text = a_CharaVO.m_chara_mast_VO.chara_name;

		// Accessory
		for (int i = 0; i < m_CharaStatusAccessoryCtrls.Length; i++)
		{
			// Every control is cleared first, so a control that finds no accessory below shows
			// nothing left over from the previous character.
			m_CharaStatusAccessoryCtrls[i].Make(null);
			m_CharaStatusAccessoryCtrls[i].ResetLastAccessorID();
		}

		//　省略
		m_CharaStatusAccessoryCtrls[0].Make(a_CharaVO.m_chara_mast_VO.accessory_default_id);

		// Each slot from index 1 onward is given the next "skl" accessory in turn, so every "skl"
		// entry found gets its own slot.
		int j = 0;
		// Example with slot types skl, x, skl and three controls: control 1 takes slot 0, and
		// control 2 skips slot 1 and takes slot 2.
		for (int i = 1; i < m_CharaStatusAccessoryCtrls.Length; i++)
		{
			for (; j < a_CharaVO.slot.Count; j++)
			{
				if (a_CharaVO.slot[j].type == "skl")
				{
					m_CharaStatusAccessoryCtrls[i].Make(a_CharaVO.slot[j].accessory_id);
					// break skips the loop's own increment, so this j++ moves the next search past
					// the slot that was just used.
					j++;
					break;
				}
			}
		}

		// 表示
		m_Container.SetActive(true);
	}
}
