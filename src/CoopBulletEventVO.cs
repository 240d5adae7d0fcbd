/*
 * Carries a bullet-effect event for synchronized quests as three shorts, packed into 6 bytes with
 * Photon's Protocol helpers. Serialize and Deserialize take object and byte[], the shape Photon
 * custom-type serializers use. Both methods walk the fields in the same order.
 */
using UnityEngine;
using ExitGames.Client.Photon;

/// <summary>
/// 同期専用クエストの弾エフェクトパラメータ受け渡し用VO。
/// </summary>
public class CoopBulletEventVO {
	public short m_AttackerID;		// 攻撃者ID
	public short m_EffectDataID;	// エフェクトデータID
	public short m_SkillID;			// スキルID

	private CoopBulletEventVO() {}

	/// <summary>
	/// The ids are narrowed to short, so values outside -32768 to 32767 wrap.
	/// </summary>
	public CoopBulletEventVO(BattleCharacterBase attacker,
	                         BattleEffectData data,
	                         int skillId)
	{
		m_AttackerID = (short)attacker.UnitId;
		m_EffectDataID = (short)data.Index;
		m_SkillID = (short)skillId;
	}

	public static byte[] Serialize(object o)
	{
		CoopBulletEventVO vo = (CoopBulletEventVO)o;
		byte[] bytes = new byte[6];
		int index = 0;

		Protocol.Serialize(vo.m_AttackerID, bytes, ref index);
		Protocol.Serialize(vo.m_EffectDataID, bytes, ref index);
		Protocol.Serialize(vo.m_SkillID, bytes, ref index);

		return bytes;
	}

	public static object Deserialize(byte[] bytes)
	{
		CoopBulletEventVO vo = new CoopBulletEventVO();

		int index = 0;
		Protocol.Deserialize(out vo.m_AttackerID, bytes, ref index);
		Protocol.Deserialize(out vo.m_EffectDataID, bytes, ref index);
		Protocol.Deserialize(out vo.m_SkillID, bytes, ref index);

		return vo;
	}
}
