using UnityEngine;

public class GiftingReactionCtrl : MonoBehaviour
{
	/// <summary>
	/// リアクション(基底キャラ)モデルの削除時間
	/// </summary>
	[SerializeField]
	private float m_DeathTime = 4.0f;

	/// <summary>
	/// 初期処理
	/// </summary>
	void Start()
	{
		// Destroys the whole object m_DeathTime seconds after it starts, four by default.
		Destroy( this.gameObject, m_DeathTime );
	}
}
