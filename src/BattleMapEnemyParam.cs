/*
 * Serialized settings for one placed enemy or gimmick, which BattleMap.AddEnemy and AddGimmick
 * read when spawning.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ステージ上の敵・ギミックの配置（BattleWave の子に置く）
/// </summary>
public class BattleMapEnemyParam : MonoBehaviour
{
	public enum TYPE
	{
		ENEMY,
		GIMMICK,
	}

	/// <summary>壊れる箱などから出す中身</summary>
	public class DropItem
	{
		public string m_EnemyId;
		public int m_Lv;
	}

	/// <summary>
	/// m_Type decides which of IsEnemy and IsGimmick is true, and so whether LoadEnemy preloads it
	/// as an enemy or as a gimmick.
	/// </summary>
	public TYPE m_Type = TYPE.ENEMY;
	public string m_EnemyId;
	/// <summary>クエストのレベル加算前のレベル</summary>
	public int m_Lv = 1;
	/// <summary>ウェーブ開始からの出現時間</summary>
	public float m_Time;
	public bool m_IsLeft;
	/// <summary>AIの差し替え（空なら敵IDのAI）</summary>
	public string m_AiId;
	/// <summary>グループAIのID（0で無し）</summary>
	public int m_GroupAiId;
	public BattleDefine.CHARA_MODE m_StartMode = BattleDefine.CHARA_MODE.WAIT;
	/// <summary>ギミックの向き</summary>
	public Vector3 m_Angle;
	public string m_GimmickParam;
	public int m_AttackLinkId;
	public string m_TerritorySuffix;
	public BattleDefine.REGION m_Region = BattleDefine.REGION.ENEMY;

	public bool m_AppearedFlg;
	public bool RandomEnable { get; set; }
	/// <summary>
	/// Assigned from outside; both spawn paths pass it straight to the spawned character.
	/// </summary>
	public ushort UnitId { get; set; }

	public bool IsEnemy { get { return m_Type == TYPE.ENEMY; } }
	public bool IsGimmick { get { return m_Type == TYPE.GIMMICK; } }
	public bool IsLeft { get { return m_IsLeft; } }

	/// <summary>この敵が落とす宝箱（クエスト開始時に受け取ったもの）</summary>
	public List<DropVO> ResultDropRarity { get; set; }

	public void Init(QuestVO vo)
	{
		// Clears the appearance flag and re-enables random selection for a new stage.
		m_AppearedFlg = false;
		RandomEnable = true;
	}
}
