/*
 * Colors a stacked HP gauge where HpBarRate counts bars: the integer part picks which bar is
 * current and its color, and the fraction fills that bar. Reset recolors the current bar, the bar
 * shown beneath it and the bar-count label. Update recomputes the bar index each frame and calls
 * Reset when it changes. It then lets the base gauge update and copies the fill onto the light
 * layer. Characters in the PLAYER or PLAYER_GIMMICK region use the single green palette, and all
 * others use the five-entry enemy palette.
 */
using UnityEngine;

using UnityEngine.UI;

public class BattleUIEnemyHp : BattleUICharacterHp {
    public static readonly Color[] ENEMY_HP_COLORS = new Color[] { new Color32(0, 32, 134, 255), new Color32(21, 0, 181, 255), new Color32(88, 0, 203, 255), new Color32(141, 4, 130, 255), new Color32(115, 1, 1, 255) };

    // ENEMY_HP_COLORS　現在の色
    // ENEMY_HP_GRD_COLORS　次の色
    public static readonly Color[] ENEMY_HP_GRD_COLORS = new Color[] { new Color32(92, 176, 255, 255), new Color32(122, 81, 255, 255), new Color32(222, 92, 255, 255), new Color32(255, 20, 214, 255), new Color32(254, 32, 58, 255) };

    public static readonly Color[] CHAR_HP_COLORS = new Color[] { new Color32(24, 191, 141, 255) };
    public static readonly Color[] CHAR_HP_GRD_COLORS = new Color[] { new Color32(99, 245, 255, 255) };

    [SerializeField]
    protected GaugeData m_NextHp;

    [SerializeField]
    private Text m_HpNum;

    //前回色
    private int m_OldColorIndex = 0;

    public override void Reset(BattleCharacterBase character) {
        base.Reset(character);

        if (m_Character == null) {
            return;
        }

        float rate = m_Character.HpBarRate;

        // A whole rate counts as a full lower bar rather than an empty higher one. For example,
        // 2.4 gives index 2, 2.0 gives index 1, and 0 stays 0.
        int index = (int)rate;
        if (((float)rate - (int)rate) == 0 && index > 0) {
            index--;
        }

        m_OldColorIndex = index;
        int indexNext = index - 1;

        bool isChara = (m_Character.Region == BattleDefine.REGION.PLAYER || m_Character.Region == BattleDefine.REGION.PLAYER_GIMMICK);

        int Colarlength = isChara ? CHAR_HP_COLORS.Length : ENEMY_HP_COLORS.Length;

        // Past the end of the palette the index wraps over entries 1 to length-1, keeping entry 0
        // for the last bar. With 5 enemy colors, index 6 becomes (6-1)%4+1 = 2, and its next bar
        // becomes (2-2)%4+1 = 1. A single-color palette uses entry 0 for both.
        if (Colarlength <= index) {
            if (Colarlength <= 1) {
                index = 0;
                indexNext = 0;
            }
            else {
                index = (index - 1) % (Colarlength - 1) + 1;
                indexNext = (index - 2) % (Colarlength - 1) + 1;
            }
        }
        index = Mathf.Clamp(index, 0, Colarlength - 1);

        //現在
        Image tmpHp = m_Hp.Gauge;
        Color color = isChara ? CHAR_HP_COLORS[index] : ENEMY_HP_COLORS[index];
        m_Hp.Gauge.color = color;
        tmpHp.color = color;

        //残り
        if (m_Hp.GaugeLight != null) {
            m_Hp.GaugeLight.color = isChara ? CHAR_HP_GRD_COLORS[index] : ENEMY_HP_GRD_COLORS[index];
        }

        //次
        if (m_NextHp.Gauge != null) {
            // With more than one bar left, the gauge beneath is filled completely in the next
            // bar's colors; on the last bar it is emptied.
            if (rate > 1) {
                m_NextHp.Gauge.color = isChara ? CHAR_HP_COLORS[indexNext] : ENEMY_HP_COLORS[indexNext];

                if (m_NextHp.GaugeLight != null) {
                    m_NextHp.GaugeLight.color = isChara ? CHAR_HP_GRD_COLORS[indexNext] : ENEMY_HP_GRD_COLORS[indexNext];
                }
                m_NextHp.GaugeRate = 1;
            }
            else {
                m_NextHp.GaugeRate = 0;
            }
        }

        if (m_HpNum != null) {
            // Shows index + 1, using the index after wrapping and clamping, and stays blank on the
            // last bar.
            if (index > 0) {
                m_HpNum.text = (index + 1).ToString();
            }
            else {
                m_HpNum.text = string.Empty;
            }
        }
    }

    public override void Update() {
        if (!m_IsInit) {
            return;
        }
        if (m_Character == null) {
            return;
        }

        float rate = m_Character.HpBarRate;

        int index = (int)rate;
        if (((float)rate - (int)rate) == 0 && index > 0) {
            index--;
        }

        // On a bar change, m_OldBackHpRate restarts from the new bar's fraction, clamped to 0..1,
        // before Reset recolors. For example, dropping from 2.1 to 1.8 sets it to 0.8.
        if (m_OldColorIndex != index) {
            m_OldBackHpRate = Mathf.Max(Mathf.Min(rate - (int)rate, 1f), 0f);
            Reset(m_Character);
        }

        base.Update();

        if (m_Hp.GaugeLight != null) {
            // The light layer follows the main gauge's fill after base.Update has set it.
            m_Hp.GaugeLight.fillAmount = m_Hp.Gauge.fillAmount;
        }
    }
}
