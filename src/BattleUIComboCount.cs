/*
 * Drives the combo counter display from SQ_BattleCtrl.Instance state. OnAddCombo is called per
 * combo hit and updates the digits, the animator triggers, the counter scale, the high-combo
 * particle and the damage-rate text. Update polls ComboTimeRate every frame to fill the timer
 * gauge and to close the counter when the timer runs out. Init must run first; until then Update
 * does nothing. OnFade toggles the first particle with the UI fade, and StartRenzankouEffect
 * drives a separate effect animator with its own digit display.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleUIComboCount : MonoBehaviour {

	//******************************
	// メンバ.
	//******************************
	[SerializeField] public Animator m_ComboAnim = null;				// アニメーター.
	// Instantiate数字.
	[SerializeField] public SpriteNumber[] m_ComboNums = null;
    [SerializeField] public Image m_ComboGauge = null;

    [SerializeField] public Transform m_ComboScale = null;
    [SerializeField] public int m_ScaleStepCombo = 20;
    [SerializeField] public float m_ScaleStepSize = 0.1f;
    [SerializeField] public float m_ScaleMax = 1.1f;

    [SerializeField] public int m_ParticleStartComboNnum = 100;
    [SerializeField] public ParticleSystem[] m_Particles = null;
    [SerializeField] public Text[] m_DamageRate = null;

    [SerializeField] public Animator m_RenzankouEffectAnim = null;

    /// <summary>
    /// ComboTimeRate from the previous Update, used to catch the frame where it drops from above 0
    /// to 0 or below.
    /// </summary>
    private float m_OldComboRate = 0f;

    //******************************
    // property.
    //******************************
    public bool IsCount10Animate {
		get {
			if (m_ComboAnim == null) {
				return false;
			}
			// Checks only layer 0 of the animator; the state name must match AnimState.Count10.
			if (m_ComboAnim.GetCurrentAnimatorStateInfo(0).IsName(AnimState.Count10.ToString())) {
				return	true;
			}
			return	false;
		}
	}

	//******************************
	// public
	//******************************
    private bool m_IsInit = false;
	public void Init() {
        m_IsInit = true;
        // Each particle system's gravity is scaled by the UI parent's world Y scale, so falling
        // particles move in proportion to the scaled canvas. Each call multiplies again, so
        // repeated calls compound the scale.
        float parentScaleY = SQ_BattleCtrl.Instance.UIParent.lossyScale.y;
        for(int i = 0; i < m_Particles.Length; ++i) {
            ParticleSystem ptcl = m_Particles[i];
            ptcl.gravityModifier *= parentScaleY;
        }
    }

	//******************************
	// private method.
	//******************************
	//------------------------------
	// 破棄.
	//------------------------------
	void OnDestroy() {
		// Drops the references to the digit displays, and the gauge's sprite and material, when
		// this object is destroyed.
		for (int i = 0; i < m_ComboNums.Length; ++i) {
			m_ComboNums[i] = null;
		}
		m_ComboNums = null;
        if(m_ComboGauge != null) {
            m_ComboGauge.sprite = null;
            m_ComboGauge.material = null;
            m_ComboGauge = null;
        }
	}

	void Update() {
        if(!m_IsInit) {
            return;
        }

        if (m_ComboGauge != null) {
            m_ComboGauge.fillAmount = SQ_BattleCtrl.Instance.ComboTimeRate;
        }

        // This fires only on the falling edge: Close fires and the first particle stops once, on
        // the frame the timer reaches 0, not on every frame it stays there.
        if (m_OldComboRate > 0f
            && SQ_BattleCtrl.Instance.ComboTimeRate <= 0f) {
            m_ComboAnim.SetTrigger(AnimTrigger.Close.ToString());

            if(m_Particles.Length > 0) {
                m_Particles[0].Stop();
            }
        }

        m_OldComboRate = SQ_BattleCtrl.Instance.ComboTimeRate;
	}

	//------------------------------
	// コンボ数の更新.
	//------------------------------
	public void OnAddCombo() {
		if (m_ComboNums != null) {
            if(SQ_BattleCtrl.Instance.ComboNum > 1) {
                // Slot 0 shows the previous count. It reads slot 1 before slot 1 is overwritten,
                // with a floor of 1. On the first hit of a combo it is forced to 1.
                m_ComboNums[0].Value = Mathf.Max(1, m_ComboNums[1].Value);
            }
            else {
                m_ComboNums[0].Value = 1;
            }

            m_ComboNums[1].Value = SQ_BattleCtrl.Instance.ComboNum;
        }
        // Every tenth combo plays Count10. Other hits play Count only when Count10 is not already
        // playing, so an ordinary hit never cuts the tenth-hit animation short.
        if((SQ_BattleCtrl.Instance.ComboNum % 10) == 0)
        {
            m_ComboAnim.SetTrigger(AnimTrigger.Count10.ToString());
        }
        else if (!IsCount10Animate)
        {
            m_ComboAnim.SetTrigger(AnimTrigger.Count.ToString());
        }

        // The scale is 1 plus one m_ScaleStepSize per m_ScaleStepCombo combos, capped at
        // m_ScaleMax. With the defaults (20, 0.1, 1.1), combo 40 gives 1 + 2 × 0.1 = 1.2, which is
        // capped to 1.1.
        float scale = Mathf.Min(1f + (SQ_BattleCtrl.Instance.ComboNum / m_ScaleStepCombo) * m_ScaleStepSize, m_ScaleMax);
        m_ComboScale.localScale = Vector3.one * scale;

        // The particle is shown only while ComboNum is at or above m_ParticleStartComboNnum. Play
        // is called just on the hit that reaches the threshold exactly, not on every hit above it.
        if (BattleUI.Instance.IsAlphaFade
            && m_Particles.Length > 0) {
            m_Particles[0].gameObject.SetActive(SQ_BattleCtrl.Instance.ComboNum >= m_ParticleStartComboNnum);
            if (SQ_BattleCtrl.Instance.ComboNum == m_ParticleStartComboNnum) {
                m_Particles[0].Play();
            }
        }

        // At combo 100 and 150 the localized format gets ComboDamageAddRate as a rounded
        // percentage (0.25 becomes 25). The text is written to every Text in m_DamageRate before
        // DamageRate fires.
        if(SQ_BattleCtrl.Instance.ComboNum == 100
            || SQ_BattleCtrl.Instance.ComboNum == 150) {
            string txt = string.Format(text_mast_Proxy.Get_string("BATTLE_TEXT_UI_COMBO_DAMAGE_RATE"), Mathf.RoundToInt(SQ_BattleCtrl.Instance.ComboDamageAddRate * 100f));
            for(int i = 0; i < m_DamageRate.Length; ++i) {
                m_DamageRate[i].text = txt;
            }
            m_ComboAnim.SetTrigger(AnimTrigger.DamageRate.ToString());
        }
	}

    public void OnFade(bool isIn) {
        // Shows the first particle on fade-in and hides it on fade-out. Fading in while at or
        // above the threshold restarts it.
        m_Particles[0].gameObject.SetActive(isIn);
        if(isIn && SQ_BattleCtrl.Instance.ComboNum >= m_ParticleStartComboNnum) {
            m_Particles[0].Play();
        }
    }

    //******************************
    // 連斬光エフェクト再生.
    //******************************
    public void StartRenzankouEffect() {
        // Needs a third SpriteNumber, which shows the current combo count for this effect. With
        // fewer than three SpriteNumbers, or no animator, nothing happens.
        if (m_RenzankouEffectAnim != null
            && m_ComboNums.Length >= 3) {
            m_ComboNums[2].Value = SQ_BattleCtrl.Instance.ComboNum;
            m_RenzankouEffectAnim.SetTrigger(AnimTrigger.Effect.ToString());
        }
    }
}
