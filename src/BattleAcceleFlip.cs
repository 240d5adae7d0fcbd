/*
 * Runs a timed progression either straight through (LINEAR) or as an out-and-back trip (INOUT) on
 * top of a single BattleAccele, which does the actual timing. Init stores the mode and, for INOUT,
 * gives the inner BattleAccele only half of the total time. Update watches for the moment the
 * first leg ends, then starts the second leg, carrying over any time left from that frame.
 * CurrentRate maps the inner rate of each leg onto the first or second half of the overall range.
 * Init must be called before Update or CurrentRate give meaningful values.
 */
using UnityEngine;

/// <summary>
/// バトルの往路復路加速度計算用クラス
/// </summary>
public class BattleAcceleFlip {
    /// <summary>加速度の変化タイプ</summary>
    public enum ACCELE_TYPE {
        LINEAR, //等速
        INOUT, //Uターン
    };

    /// <summary>加速度計算処理</summary>
    BattleAccele m_Accele;
    /// <summary>加速度の変化タイプ</summary>
    ACCELE_TYPE m_Type;
    /// <summary>移動距離が半分を超えているか</summary>
    bool m_IsOverHalf;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public BattleAcceleFlip() {
        m_Accele = new BattleAccele();
    }

    /// <summary>
    /// 加速度の終了時間
    /// </summary>
    public float EndTime { get { return m_Accele.EndTime; } }

    /// <summary>
    /// 加速度の経過時間
    /// </summary>
    public float Time { get { return m_Accele.Time; } }

    /// <summary>
    /// 加速度の割合
    /// </summary>
    public float CurrentRate {
        get {
            // LINEAR passes the inner rate through unchanged. INOUT scales the first leg into the
            // lower half and offsets the second leg by 0.5, so the two legs together cover the
            // full range once.
            switch(m_Type) {
                case ACCELE_TYPE.INOUT: {
                        if(!m_IsOverHalf) {
                            //半分まで
                            return m_Accele.CurrentRate * 0.5f;
                        } else {
                            //半分から開始地点まで
                            return 0.5f + m_Accele.CurrentRate * 0.5f;
                        }
                    }
            }
            return m_Accele.CurrentRate;
        }
    }

    /// <summary>初期化
    /// <param name="accele">加速度</param>
    /// <param name="step">開始地点から終了地点までの距離</param>
    /// <param name="time">終了地点までの時間</param>
    /// <param name="accType">加速度の変化タイプ</param>
    /// </summary>
    public void Init(float accele, float step, float time, ACCELE_TYPE accType = ACCELE_TYPE.LINEAR) {
        // m_IsOverHalf is reset here on every Init, so each INOUT run starts on the first leg.
        m_Type = accType;
        m_IsOverHalf = false;
        // Any type other than LINEAR splits the total time into two equal legs. For example, time
        // 2.0 gives the inner BattleAccele an end time of 1.0 for each leg.
        if(accType != ACCELE_TYPE.LINEAR) {
            time = time * 0.5f;
        }
        m_Accele.Init(accele, step, time);
    }

    /// <summary>クリア
    /// </summary>
    public void Clear() {
        m_Accele.Clear();
    }

    /// <summary>更新処理
    /// <param name="deltaTime">経過時間</param>
    /// </summary>
    public void Update(float deltaTime) {
        switch(m_Type) {
            case ACCELE_TYPE.INOUT: {
                    if(!m_IsOverHalf) {
                        // Crossing the end of the first leg is found before the inner update runs,
                        // so only the leftover time reaches the second leg. For example, with Time
                        // 0.9, deltaTime 0.3 and EndTime 1.0, the second leg starts and advances
                        // by 0.2.
                        if(m_Accele.Time + deltaTime > m_Accele.EndTime) {
                            //半分のフレームを超えてた時は超えた分の時間を経過させる
                            m_IsOverHalf = true;
                            deltaTime = m_Accele.Time + deltaTime - m_Accele.EndTime;
                            // The second leg reuses the same step and leg length but passes the
                            // reciprocal of the current acceleration.
                            m_Accele.Init(1.0f / m_Accele.Acceleration, m_Accele.Step, m_Accele.EndTime);
                        }
                    }
                } break;
        }
        // LINEAR, and INOUT frames that do not cross the halfway point, forward deltaTime
        // unchanged.
        m_Accele.Update(deltaTime);
    }
}
