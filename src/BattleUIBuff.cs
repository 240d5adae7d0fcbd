/*
 * Lays out up to eight buff icons for one character: Init clones the template icon seven times
 * under the same parent, and ResetBuff fills the icons in order with the character's displayable
 * buffs, positions them by mode and hides the rest. When an icon is still playing its trigger
 * animation for a buff that has left the character's list, ResetBuff sets a wait flag and returns,
 * and UpdateManual reruns it once no icon is triggering. Init must run before Reset, Show,
 * ResetBuff or UpdateManual, since they all use the icon list it builds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バフを表示するクラス
/// </summary>
public class BattleUIBuff : MonoBehaviour
{
	/// <summary>
	/// バフモード
	/// </summary>
	enum MODE
	{
		/// <summary>
		/// ミニキャラの頭上
		/// </summary>
		MINI_CHARA_HEAD,
		/// <summary>
		/// 後ろにいる
		/// </summary>
		BACK_CHARA
	}

	/// <summary>
	/// オフセット
	/// </summary>
	[SerializeField]
	private int m_OffsetX = 32;
	/// <summary>
	/// Y used for every icon, instead of the template's own Y, when the character has a mini HP
	/// name.
	/// </summary>
	[SerializeField]
	private int m_NameOffsetY = 54;
	/// <summary>
	/// ひな形
	/// </summary>
	[SerializeField]
	public BattleUIBuffIcon m_BuffOrigin;
	/// <summary>
	/// モード
	/// </summary>
	[SerializeField]
	private MODE m_Mode = MODE.BACK_CHARA;
	/// <summary>
	/// 初期位置X
	/// </summary>
	private float m_PosX;
	/// <summary>
	/// Layout origin copied from the template icon in Init; m_PosY may be replaced by m_NameOffsetY
	/// there.
	/// </summary>
	private float m_PosY;
	/// <summary>
	/// バフリスト
	/// </summary>
	private List<BattleUIBuffIcon> m_Buffs;
	/// <summary>
	/// アニメ終わるまで待つ
	/// </summary>
	private bool m_IsAnimWait;
	/// <summary>
	/// プレイヤー
	/// </summary>
	/// <value>The character.</value>
	private BattleCharacterBase Character
	{
		get;
		set;
	}

	/// <summary>
	/// 開放
	/// </summary>
	void OnDestroy()
	{
		m_BuffOrigin = null;
		Character = null;
		if (m_Buffs != null)
		{
			for (int i = 0; i < m_Buffs.Count; i++)
				m_Buffs[i] = null;
			m_Buffs = null;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="character">Character.</param>
	public void Init(BattleCharacterBase character)
	{
		Character = character;
		m_Buffs = new List<BattleUIBuffIcon>();
		// The template itself is icon 0, so it is shown, hidden and reused like the clones.
		m_Buffs.Add(m_BuffOrigin);
		for (int i = 1; i < 8; i++)
		{
			BattleUIBuffIcon itr = (Instantiate(m_BuffOrigin.gameObject) as GameObject).GetComponent<BattleUIBuffIcon>();
			// Passing false keeps the clone's local transform, so it lines up with the template
			// under the shared parent.
			itr.transform.SetParent(m_BuffOrigin.transform.parent, false);
			m_Buffs.Add(itr);
		}
		m_PosX = m_BuffOrigin.transform.localPosition.x;
		m_PosY = m_BuffOrigin.transform.localPosition.y;
		if (!string.IsNullOrEmpty(character.MiniHpName))
		{
			m_PosY = m_NameOffsetY;
		}
		ResetBuff();
	}

	/// <summary>
	/// リセットする
	/// </summary>
	/// <param name="character">Character.</param>
	public void Reset(BattleCharacterBase character)
	{
		Character = character;
		ResetBuff();
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void Show()
	{
		ResetBuff();
	}

	/// <summary>
	/// アイコンを表示する
	/// </summary>
	/// <param name="isShow">表示</param>
	public void SetActiveIcon(bool isShow)
	{
		transform.localScale = (isShow) ? Vector3.one : Vector3.zero;
	}

	/// <summary>
	/// バフをリセット
	/// </summary>
	public void ResetBuff()
	{
		//バフ取得
		List<BattleBuffData> datas = Character.Buff.BuffList;
		for (int i = 0; i < m_Buffs.Count; i++)
		{
			var trigger = m_Buffs[i];
			// A triggering icon whose buff is gone would lose its animation if relaid out now; the
			// flag makes UpdateManual retry later.
			if (trigger.IsTrigger && !datas.Exists((x) => { return x == trigger.BuffData; }))
			{
				m_IsAnimWait = true;
				return;
			}
		}
		//バフ反映
		int count = 0;
		int visibleNum = 0;
		for (int i = 0; i < datas.Count; i++)
		{
			BattleBuffData buffData = datas[i];
			if (buffData.BuffVo == null || !buffData.EnableCondition || buffData.BuffVo.icon_id.IsNullOrNullStringOrEmpty())
				continue;

			// visibleNum counts displayable buffs, capped at the icon count of eight, so centering
			// only spans icons that will actually be shown.
			visibleNum++;
			if (visibleNum >= m_Buffs.Count)
				break;
		}
		
		for (int i = 0; i < datas.Count; i++)
		{
			BattleBuffData buffData = datas[i];
			int index = count;

			if (buffData.BuffVo == null || !buffData.EnableCondition || buffData.BuffVo.icon_id.IsNullOrNullStringOrEmpty())
				continue;

			// Displayable buffs beyond the eighth are dropped.
			if(index >= m_Buffs.Count)
				break;

			m_Buffs[index].gameObject.SetActive(true);
			m_Buffs[index].Reset(buffData, SQ_BattleCtrl.Instance.EffectManager.GetBuffIcon(buffData.BuffVo.icon_id));
			switch (m_Mode)
			{
			case MODE.MINI_CHARA_HEAD:
				// Centred on m_PosX: with three visible icons and an offset of 32, indices 0, 1
				// and 2 land at -32, 0 and +32.
				m_Buffs[index].transform.localPosition = new Vector3(m_PosX + m_OffsetX * (index - (visibleNum - 1) / 2.0f), m_PosY, 0);
				break;
			case MODE.BACK_CHARA:
				// Laid out right to left from m_PosX: with three visible icons and an offset of
				// 32, indices 0, 1 and 2 land at +64, +32 and 0, so the last listed buff sits at
				// the origin.
				m_Buffs[index].transform.localPosition = new Vector3(m_PosX + m_OffsetX * (visibleNum - index - 1), m_PosY, 0);
				break;
			}
			count++;
		}
		// Unused icons are hidden and cleared; clearing with null also drops their trigger state.
		for (; count < m_Buffs.Count; count++)
		{
			m_Buffs[count].gameObject.SetActive(false);
			m_Buffs[count].Reset(null, null);
		}
	}
	/// <summary>
	/// バフのパラメータ変更を反映する
	/// </summary>
	/// <param name="buffData"></param>
	public void ChangeBuffParam(BattleBuffData buffData)
	{
		// Matched by reference; nothing happens if this buff has no icon shown.
		BattleUIBuffIcon buffIcon=m_Buffs.Find(x => x.BuffData ==  buffData);
		if(buffIcon != null)
		{
			buffIcon.ChangeBuffParam();
		}
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
		for (int i = 0; i < m_Buffs.Count; i++)
		{
			m_Buffs[i].gameObject.SetActive(false);
			m_Buffs[i].Reset(null, null);
		}
	}

	/// <summary>
	/// アプデ
	/// </summary>
	public void UpdateManual()
	{
		if (m_IsAnimWait)
		{
			// Retries the deferred relayout only after every icon's trigger animation has ended.
			if (!m_Buffs.Exists(x => x.IsTrigger))
			{
				ResetBuff();
				m_IsAnimWait = false;
			}
		}
		for (int i = 0; i < m_Buffs.Count; i++)
		{
			BattleUIBuffIcon buffIcon = m_Buffs[i];
			// Only shown icons holding data are ticked, since the icon's update reads its buff
			// data.
			if (buffIcon.gameObject.activeSelf)
			{
				if (buffIcon.BuffData != null)
				{
					buffIcon.UpdateManual();
				}
			}
		}
	}
}
