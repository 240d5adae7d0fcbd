/*
 * Draws a character's HP as three fill gauges: the current HP, a back gauge that trails behind
 * after damage, and a virtual-HP gauge driven by the VIRTUAL_HP buff. Reset snaps all three to the
 * character's present values; Update, which does nothing before Init, eases the displayed rates
 * toward their targets each frame and tints the frames with the status colour. Only the fractional
 * part of HpBarRate is shown, so each whole bar fills the gauge once. SetHealDelay holds back the
 * rise of the HP gauge on a large heal.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラHP
/// </summary>
public class BattleUICharacterHp : MonoBehaviour
{
	/// <summary>
	/// ゲイジデータ
	/// </summary>
	[Serializable]
	protected class GaugeData
	{
		[SerializeField]
		public Image m_Gauge;
		[SerializeField]
		public Image m_GaugeLight;
		[SerializeField]
		public Image m_GaugeMask;

		/// <summary>
		/// ゲイジ
		/// </summary>
		/// <value>The gauge.</value>
		public Image Gauge
		{
			get
			{
				return m_Gauge;
			}
		}

		/// <summary>
		/// ゲージライト
		/// </summary>
		/// <value>The gauge light.</value>
		public Image GaugeLight
		{
			get
			{
				return m_GaugeLight;
			}
		}

		/// <summary>
		/// ゲージマスク
		/// </summary>
		/// <value>The gauge mask.</value>
		public Image GaugeMask
		{
			get
			{
				return m_GaugeMask;
			}
		}

		/// <summary>
		/// ゲージ割合
		/// </summary>
		/// <value>The gauge rate.</value>
		public float GaugeRate
		{
			set
			{
				// With a mask, only the mask is filled and gauge and light are left as they are;
				// without one, gauge and light are filled together.
				if (GaugeMask != null)
				{
					GaugeMask.fillAmount = value;
				}
				else
				{
					if (Gauge != null)
					{
						Gauge.fillAmount = value;
						if (GaugeLight != null)
						{
							GaugeLight.fillAmount = value;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 今のHPゲイジ
	/// </summary>
	[SerializeField]
	protected GaugeData m_Hp;
	/// <summary>
	/// バックHPゲイジ
	/// </summary>
	[SerializeField]
	protected GaugeData m_BackHp;
    /// <summary>
    /// バーチャルHPゲイジ
    /// </summary>
    [SerializeField]
	protected GaugeData m_VirtualHp;
	/// <summary>
	/// フレーム画像
	/// </summary>
	[SerializeField]
	private Image[] m_Frames;
	/// <summary>
	/// 初期化済みか
	/// </summary>
	protected bool m_IsInit = false;
	/// <summary>
	/// 参照しているキャラ
	/// </summary>
	protected BattleCharacterBase m_Character;
	/// <summary>
	/// 前に更新したHPの割合
	/// </summary>
	protected float m_OldHpRate = 0.0f;
	/// <summary>
	/// 前に更新したバックHPの割合
	/// </summary>
	protected float m_OldBackHpRate = 0.0f;
    /// <summary>
    /// 前に更新したバーチャルHPの割合
    /// </summary>
    protected float m_OldVirtualHpRate = 0.0f;
	/// <summary>
	/// HP回復のディレイ時間
	/// </summary>
	private float m_HealDelayTime = 0;

	/// <summary>
	/// 参照しているキャラ
	/// </summary>
	public BattleCharacterBase Character
	{
		get
		{
			return m_Character;
		}
		private set
		{
			m_Character = value;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="character">キャラ</param>
	public void Init(BattleCharacterBase character)
	{
		m_IsInit = true;
		Reset(character);
	}

	/// <summary>
	/// リセットを行う
	/// </summary>
	/// <param name="character">キャラ</param>
	public virtual void Reset(BattleCharacterBase character)
	{
		// 1周の増減は無視する
		if (character != null)
		{
			// Keeps the fraction of the bar rate, clamped to 0..1: a rate of 2.3 gives 0.3.
			m_OldBackHpRate = Mathf.Max(Mathf.Min(character.HpBarRate - (int)character.HpBarRate, 1.0f), 0.0f);
			// 100で揃えた時は1と表示する
			if (m_OldBackHpRate == 0 && character.HpBarRate > 0)
			{
				// A whole non-zero rate such as 2.0 gives 0 above, so it is shown as a full bar; a
				// rate of exactly 0 stays empty.
				m_OldBackHpRate = 1.0f;
			}
			m_OldHpRate = m_OldBackHpRate;
			m_Hp.GaugeRate = m_OldBackHpRate;
			m_BackHp.GaugeRate = m_OldBackHpRate;

            m_OldVirtualHpRate = 0.0f;
            if (character.Buff.IsBuff(BattleDefine.BUFF_ID.VIRTUAL_HP))
            {
                // The rate is the buffs' current parameter sum over their default sum, so 30 of 60
                // gives 0.5; without the buff it stays 0.
                m_OldVirtualHpRate = character.Buff.GetBuffParamSum(BattleDefine.BUFF_ID.VIRTUAL_HP) / character.Buff.GetBuffDefaultParamSum(BattleDefine.BUFF_ID.VIRTUAL_HP);
            }
            m_VirtualHp.GaugeRate = m_OldVirtualHpRate;
        }
		m_Character = character;
	}

	/// <summary>
	/// 更新を行う
	/// </summary>
	public virtual void Update()
	{
		// Update stops when not initialised or without a character.
		if (!m_IsInit || m_Character == null)
		{
			return;
		}
        // 1周の増減は無視する
        float newHpRate = Mathf.Max(Mathf.Min(m_Character.HpBarRate - (int)m_Character.HpBarRate, 1.0f), 0.0f);
        // 100で揃えた時は1と表示する
        if (newHpRate == 0 && m_Character.HpBarRate > 0)
        {
            newHpRate = 1.0f;
        }

        float newVluaiHpRate = 0.0f;
        if (m_Character.Buff.IsBuff(BattleDefine.BUFF_ID.VIRTUAL_HP))
        {
            newVluaiHpRate = m_Character.Buff.GetBuffParamSum(BattleDefine.BUFF_ID.VIRTUAL_HP) / m_Character.Buff.GetBuffDefaultParamSum(BattleDefine.BUFF_ID.VIRTUAL_HP);
        }

        // 回復時はディレイをいれる
        if (newHpRate - m_OldHpRate > 0.1f)
        {
            // A rise of more than 0.1 first waits out the heal delay, then climbs 0.1 per update:
            // going from 0.2 to 0.6 shows 0.3, 0.4 and 0.5, then snaps once the gap is 0.1 or
            // less.
            if (m_HealDelayTime > 0)
            {
                // The delay counts down in unscaled battle time only while such a rise is pending,
                // and once spent it stays spent until SetHealDelay is called again.
                m_HealDelayTime -= SQ_BattleCtrl.Instance.GameDeltTimeNoScale;
            }
            else
            {
                m_OldHpRate += 0.1f;
            }
        }
        else
        {
            // Drops and small rises are shown at once.
            m_OldHpRate = newHpRate;
        }
        // ダメージ時以外はバックゲージもHPゲージに合わせる
        if ((!m_Character.IsJustDamage && !m_Character.IsDamage) || m_Character.IsDead || m_Character.IsDown || m_Character.IsAllInvalid)
		{
			// The back gauge only follows when the character is not being hit, or is dead, down or
			// all-invalid, so after damage it holds the old level until then; it moves 0.05 per
			// update and snaps when within 0.05.
			if (Mathf.Abs(m_OldBackHpRate - m_OldHpRate) > 0.05f)
			{
				if (m_OldBackHpRate > m_OldHpRate)
				{
					m_OldBackHpRate -= 0.05f;
				}
				else
				{
					m_OldBackHpRate += 0.05f;
				}
			}
			else
			{
				m_OldBackHpRate = m_OldHpRate;
			}
		}

        // バーチャルゲージを割合まで動かす
        if (Mathf.Abs(m_OldVirtualHpRate - newVluaiHpRate) > 0.05f)
        {
            // The virtual gauge moves toward its target by 0.05 per update, snapping when within
            // 0.05.
            if (m_OldVirtualHpRate > newVluaiHpRate)
            {
                m_OldVirtualHpRate -= 0.05f;
            }
            else
            {
                m_OldVirtualHpRate += 0.05f;
            }
        }
        else
        {
            m_OldVirtualHpRate = newVluaiHpRate;
        }

		// Displayed rates are written to the gauges on every update, even when unchanged.
		m_BackHp.GaugeRate = m_OldBackHpRate;
		m_Hp.GaugeRate = m_OldHpRate;
        if (m_VirtualHp != null)
        {
            m_VirtualHp.GaugeRate = m_OldVirtualHpRate;
        }

		// BODY_BLACKバフ中でなければフレームにステータス色を反映する
		if (m_Frames != null)
		{
			// Under BODY_BLACK the frames keep whatever colour they last had.
			if (!m_Character.Buff.IsBuff(BattleDefine.BUFF_ID.BODY_BLACK))
			{
				Color color = m_Character.StatusColor;
				// Alpha is forced to 1 so the status colour's alpha never fades the frames.
				color.a = 1.0f;
				for (int i = 0; i < m_Frames.Length; ++i)
				{
					Image item = m_Frames[i];
					item.color = color;
				}
			}
		}
	}

	/// <summary>
	/// 回復用のディレイをセットする
	/// </summary>
	/// <param name="delay">delay.</param>
	public void SetHealDelay(float delay)
	{
		// Replaces any remaining delay; it applies to the next heal larger than 0.1.
		m_HealDelayTime = delay;
	}
}
