using UnityEngine;

/// <summary>
/// 連携カットインに渡すパラメータとアイコン
/// </summary>
public class BattleCharacterCutInParam : MonoBehaviour
{
	[SerializeField]
	public SkeletonAnimation
		m_BreakCutIn;//ブレイク専用カットイン（skeleton表示）
	[SerializeField]
	public Sprite
		m_CharacterIcon;//連携ゲージ　待機時
	[SerializeField]
	public Sprite
		m_CharacterBreakIcon;//連携ゲージ　ブレイク時
	[SerializeField]
	public Sprite
		m_SwitchIcon;//スイッチ　待機時
	[SerializeField]
	public Sprite
		m_SwitchBreakIcon;//スイッチ　ブレイク時

}
