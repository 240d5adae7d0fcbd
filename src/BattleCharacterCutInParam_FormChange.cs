using UnityEngine;

/// <summary>
/// 連携カットインに渡すパラメータとアイコン(Form切り替え用)
/// </summary>
[RequireComponent(typeof(BattleCharacterCutInParam))]
public class BattleCharacterCutInParam_FormChange : MonoBehaviour
{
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
