/*
 * Holds inspector-set values for one stage prefab and sits on its root, where they supply that
 * stage's BGM, flow and navigation settings.
 */
using UnityEngine;

/// <summary>
/// ステージ（読み込む1プレハブ）の設定。ステージのルートに置く。
/// </summary>
public class BattleStageParam : MonoBehaviour
{
	public string m_BgmId;
	public bool m_ReplayBgm;
	/// <summary>左向きに進むステージ</summary>
	public bool m_ReverseScroll;
	/// <summary>次のステージ番号（負なら順に次）</summary>
	public int m_NextStageNo = -1;
	public string m_NavMeshName;
	/// <summary>段階的に壊れるフィールドの戦闘</summary>
	public bool m_BreakFieldBattle;
}
