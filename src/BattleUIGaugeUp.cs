/*
 * Plays a particle burst for each gauge type at a world position mapped onto the battle canvas,
 * with the burst size taken from the gained value. It then delays the matching HP gauge or skill
 * button update by 0.6 seconds, so the effect plays before the bar moves. Init must run first to
 * cache the RectTransform used for the mapping.
 */
using UnityEngine;

public class BattleUIGaugeUp : MonoBehaviour
{
	/// <summary>
	/// Values index m_Particles and m_ValueParNum; SKILL1 and SKILL2 alias CHAR_SKILL and
	/// ACCE_SKILL, so they share slots 2 and 3.
	/// </summary>
	public enum UP_TYPE
	{
		HP = 0,
		SPECIAL,
		CHAR_SKILL,
		ACCE_SKILL,
		// スキルボタンの番号で呼ぶ名前
		SKILL1 = CHAR_SKILL,
		SKILL2 = ACCE_SKILL,
	};


	[SerializeField]
	private ParticleSystem[] m_Particles;

	/// <summary>
	/// UP_TYPEごとのエフェクト切り替え比率
	/// </summary>
	[SerializeField]
	private int[] m_ValueParNum;

	private RectTransform m_RectTransForm;

	/// <summary>
	/// A single reusable burst slot, so at most one burst per particle system is read and
	/// rewritten.
	/// </summary>
	private ParticleSystem.Burst[] m_Bursts = new ParticleSystem.Burst[1];

	public void Init()
	{
		m_RectTransForm = this.transform.GetComponent<RectTransform>();
	}

	/// <summary>
	/// 再生する（通常）
	/// </summary>
	/// <param name="upType"></param>
	/// <param name="val"></param>
	/// <param name="pos"></param>
	public void PlayGaugeUp( UP_TYPE upType, float val, Vector3 pos )
	{
		Vector2 local_position = CameraUtil.WorldPosToCanvasLocalPosForBattle(
									SQ_BattleCtrl.Instance.BattleCamera.TargetCamera,
									SQ_BattleCtrl.Instance.CanvasScaler,
									pos,
									m_RectTransForm
									);

		m_Particles[ (int)upType ].transform.localPosition = local_position;

		var burstCount = m_Particles[ (int)upType ].emission.GetBursts( m_Bursts );
		for( int i = 0; i < burstCount; i++ )
		{
			// Particle count is the value divided by the type's ratio, never below 1. For example,
			// val 250 with ratio 50 gives 5; the cast drops any fraction.
			short burstVal = (short)Mathf.Max( 1f, val / m_ValueParNum[ (int)upType ] );
			m_Bursts[ i ].maxCount = burstVal;
			m_Bursts[ i ].minCount = burstVal;
		}
		m_Particles[ (int)upType ].emission.SetBursts( m_Bursts );
		m_Particles[ (int)upType ].Play();

		// エフェクトでゲージ増減を見えるように、各値は一旦保存しておき遅延で更新する

		// HP
		if( upType == UP_TYPE.HP )
		{
			BattleUI.Instance.CharacterFace.m_HpGauge.SetHealDelay( 0.6f );
		}

		// 必殺技
		if( upType == UP_TYPE.SPECIAL )
		{
			BattleUI.Instance.SuperSkilllButton.SetDelay( 0.6f );
		}

		// キャラスキル
		if( upType == UP_TYPE.CHAR_SKILL )
		{
			BattleUI.Instance.SkillButtons[ 0 ].SetDelay( 0.6f );
		}

		// アクセスキル
		if( upType == UP_TYPE.ACCE_SKILL )
		{
			BattleUI.Instance.SkillButtons[ 1 ].SetDelay( 0.6f );
		}
	}

	//エフェクトのOn/Off
	public void OnFade( bool isIn )
	{
		for( int i = 0; i < m_Particles.Length; i++ )
		{
			m_Particles[ i ].gameObject.SetActive( isIn );
		}
	}
}
