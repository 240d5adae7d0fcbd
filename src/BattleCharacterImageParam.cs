/*
 * Holds inspector-set character display values, a bow particle object and a mini HP height, and
 * drops the particle reference on destroy.
 */
using UnityEngine;

/// <summary>
/// 設定したいパラメータはこいつに記載しちゃう
/// Factoryするやつにアタッチしてね
/// </summary>
public class BattleCharacterImageParam : MonoBehaviour 
{
	[SerializeField]
	public GameObject
		m_BowParticle;

	[SerializeField]
	public float m_MiniHpHeight = 1.1f;

	private void OnDestroy()
	{
		m_BowParticle = null;
	}
}
