/*
 * Shows a co-op partner's panel: number, name, HP gauge, icon and an NPC marker. Init must be
 * called with the battle player and its co-op record before Update does anything. After that,
 * Update refreshes only the NPC marker each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleUICoopNpc : MonoBehaviour
{
    //*****************************
    // メンバ変数.
    //*****************************
    [SerializeField] public Image               m_Image         = null;
    [SerializeField] public BattleUICharacterHp m_HpGauge       = null;
    [SerializeField] public Text                m_PlayerNo      = null;
    [SerializeField] public Text                m_PlayerName    = null;
    [SerializeField] public GameObject          m_NpcFlag       = null;

    BattlePlayer    m_Player        = null;
    CoopPlayerVO    m_CoopPlayer    = null;

    //*****************************
    // パブリック関数.
    //*****************************
    public void Init(BattlePlayer player, CoopPlayerVO coopPlayer)
    {
        m_CoopPlayer    = coopPlayer;
        m_PlayerNo.text = coopPlayer.index.ToString();
        m_PlayerName.text = coopPlayer.user_name;
        m_Player        = player;
        m_HpGauge.Init(player);

        // The icon is chosen once, at Init time: the break icon when the player is in pinch,
        // otherwise the normal switch icon. Later pinch changes do not update it.
        if (m_Player.IsPinch)
        {
            m_Image.sprite = player.CutInParam.m_SwitchBreakIcon;
        }
        else
        {
            m_Image.sprite = player.CutInParam.m_SwitchIcon;
        }
    }

    //*****************************
    // プライベート関数.
    //*****************************
    //----------------------------
    // 更新.
    //----------------------------
    void Update()
    {
        if(m_Player == null)
        {
            return;
        }
        // Re-reads the npc flag every frame, so a change on the CoopPlayerVO shows up without
        // another Init.
        m_NpcFlag.gameObject.SetActive(m_CoopPlayer.npc);
    }
}
