/*
 * Packs one damage event for synchronized quests into 13 bytes and back: four shorts (8 bytes),
 * the damage as a 4-byte int, then the result's Flags byte. Deserialize reads in exactly the order
 * Serialize writes, so adding a field means changing both methods and the buffer size.
 */
using UnityEngine;
using ExitGames.Client.Photon;

/// <summary>
/// 同期専用クエストの通常ダメージ処理受け渡し用VO。
/// </summary>
public class CoopDamageEventVO {
	public short m_AttackerID;		// 攻撃者ID
	public short m_AttackDataID;	// アタックデータID
	public short m_SkillID;			// スキルID
	public short m_TargetID;		// 被行動対象者ID
	public BattleDamageUtili.DamageResult m_Result;	// ダメージ計算結果

	private CoopDamageEventVO() {}

	public CoopDamageEventVO(BattleCharacterBase attacker,
	                         BattleAttackData data,
	                         int skillId,
	                         BattleCharacterBase target,
	                         BattleDamageUtili.DamageResult result)
	{
		m_AttackerID = (short)attacker.UnitId;
		m_AttackDataID = (short)data.Index;
		m_SkillID = (short)skillId;
		m_TargetID = (short)target.UnitId;
		m_Result = result;
	}

	public static byte[] Serialize(object o)
	{
		CoopDamageEventVO vo = (CoopDamageEventVO)o;
		byte[] bytes = new byte[13];
		int index = 0;

		Protocol.Serialize(vo.m_AttackerID, bytes, ref index);
		Protocol.Serialize(vo.m_AttackDataID, bytes, ref index);
		Protocol.Serialize(vo.m_SkillID, bytes, ref index);
		Protocol.Serialize(vo.m_TargetID, bytes, ref index);
		// m_Damage is cast to int here and assigned back from an int on read, so only its int
		// value crosses the wire.
		Protocol.Serialize((int)vo.m_Result.m_Damage, bytes, ref index);

		// フラグ類は一つのバイトに圧縮。
		bytes[index++] = vo.m_Result.Flags;

		return bytes;
	}

	public static object Deserialize(byte[] bytes)
	{
		CoopDamageEventVO vo = new CoopDamageEventVO();
		// The private constructor leaves m_Result null, so a fresh DamageResult is needed before
		// its fields are filled.
		vo.m_Result = new BattleDamageUtili.DamageResult();

		int index = 0;
		Protocol.Deserialize(out vo.m_AttackerID, bytes, ref index);
		Protocol.Deserialize(out vo.m_AttackDataID, bytes, ref index);
		Protocol.Deserialize(out vo.m_SkillID, bytes, ref index);
		Protocol.Deserialize(out vo.m_TargetID, bytes, ref index);

		int damage = 0;
		Protocol.Deserialize(out damage, bytes, ref index);
		vo.m_Result.m_Damage = damage;

		// フラグ類は一つのバイトに圧縮。
		vo.m_Result.Flags = bytes[index++];

		return vo;
	}
}
