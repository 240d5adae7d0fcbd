/*
 * A bullet is a character that attacks with its shooter's region, level, status and time scale.
 * Its motion comes from its own bullet id, falling back to "bullet". RootParent follows the
 * shooter's chain, so hits resolve to the same root as the shooter. A bullet without a parent is
 * its own root.
 */
using UnityEngine;
using System;

/// <summary>
/// 弾。撃ったキャラ（親）のステータスで攻撃し、自分のモーション（弾のID）で動く。
/// </summary>
public class BattleBullet : BattleCharacterBase
{
	/// <summary>撃ったキャラが用意しておく数（0で使い捨て）</summary>
	[SerializeField]
	private int m_PoolNum;
	[SerializeField]
	private float m_DamageBodySize = 0.3f;
	[SerializeField]
	private float m_DamageBodyHeight = 0.3f;
	[SerializeField]
	private float m_ShadowSize;

	private BattleCharacterBase m_Parent;

	public int PoolNum { get { return m_PoolNum; } set { m_PoolNum = value; } }
	/// <summary>必殺技（攻撃ID 40100～40900）の最中に撃たれた弾</summary>
	public bool IsSuperSkillBullet { get; private set; }
	public BattleCharacterBase Parent { get { return m_Parent; } }
	public override BattleCharacterBase RootParent { get { return m_Parent != null ? m_Parent.RootParent : this; } }

	/// <summary>弾のモーションは弾のID、無ければ共通の弾</summary>
	public static string[] GetMotionIdArray(string bulletId)
	{
		return new string[] { bulletId, "bullet" };
	}

	public void Init(CHARACTER_TYPE type, BattleCharacterBase parent, SkeletonAnimation anim, bool isLeft, Vector3 pos, string bulletId, ushort unitId, int startMode, Action<BattleCharacterBase> onDeadEnd)
	{
		m_Parent = parent;
		// Checked once at Init against the shooter's current motion, bounds inclusive. Example:
		// attack id 40500 gives true and 41000 gives false. parent must not be null here, since
		// its fields are read throughout.
		IsSuperSkillBullet = parent.BattleMotionData != null && 40100 <= parent.BattleMotionData.AttackId && parent.BattleMotionData.AttackId <= 40900;
		transform.localPosition = pos;
		CharacterBaseInitArg arg = new CharacterBaseInitArg();
		arg.SetAll(type, parent.Region, unitId, bulletId, parent.Level, parent.Status, new BattleBuff(this),
			null, anim != null ? anim.gameObject : null, null, BattleDefine.SHADER_TYPE.NORMAL, GetMotionIdArray(bulletId), null,
			m_DamageBodySize, m_DamageBodyHeight, false, 0f, 1f, 1f, m_ShadowSize, 1f, parent.GameTimeScaleSelf, onDeadEnd);
		Init(arg);
		IsLeft = isLeft;
		// startMode is cast straight to CHARA_MODE, after Init(arg) and IsLeft are set.
		ModeChange((BattleDefine.CHARA_MODE)startMode);
	}
}
