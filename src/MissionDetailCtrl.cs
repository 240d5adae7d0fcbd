/*
 * Shows a quest's first-clear badge and its mission stars with descriptions, and plays their
 * reveal animations on the result screen. Init fills the mission texts from the difficulty master
 * and records which missions were already earned. For earned stars, and for the badge of an
 * already cleared quest, it turns off the animators and shows the static objects. FirstClearOpen
 * and Open start the reveals, and IsFirstClearOpen and IsOpen poll them, treating anything with
 * nothing to play as finished. Skip jumps everything to its final pose. Open, IsOpen and Skip read
 * this battle's mission results from SVO.m_QuestRegisterBattleVO.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MissionDetailCtrl : MonoBehaviour
{
    #region SerializeField
    [SerializeField]
    private Animator m_FirstClear = null;

    [SerializeField]
    private GameObject m_FirstClearObject = null;
    [SerializeField]
    private Text m_FirstClearText = null;

    [SerializeField]
    private Animator[] m_StarIcons = null;
    [SerializeField]
    private GameObject[] m_StarObjects = null;
    [SerializeField]
    private Text[] m_MissionInfoText = null;
    #endregion // SerializeField
    #region Variable
    /// <summary>
    /// True when the quest was already cleared, so no first-clear animation is played.
    /// </summary>
    private bool m_ClearedQuest;

    /// <summary>
    /// Per mission, whether the star was earned before this result. Open and IsOpen treat such
    /// stars as having nothing to play.
    /// </summary>
    private bool[] m_AlreadyGet = null;
    #endregion // Variable

    #region Method
    public void Init(QuestVO a_Quest,List<bool> a_MissionClear)
    {
        // Indices above 2 get an empty description from GetMissionDescriptionFromIndex.
        for (int i = 0; i < a_MissionClear.Count;i++ )
        {
            m_MissionInfoText[i].text = GetMissionDescriptionFromIndex(i, a_Quest.m_battle_quest_dificality_VO);
        }

        m_AlreadyGet = new bool[a_MissionClear.Count];

        for (int i = 0; i < a_Quest.mission_clear.Count; i++)
        {
            // An earned star shows its static object with its animator off. An unearned star keeps
            // the animator so Open can play it.
            m_AlreadyGet[i] = a_Quest.mission_clear[i];
    
            m_StarIcons[i].enabled = !m_AlreadyGet[i];
            m_StarObjects[i].SetActive(m_AlreadyGet[i]);
        }

        m_ClearedQuest = a_Quest.m_QuestClearType == QuestClearType.CLEARED;
        // For a cleared quest the badge is shown statically; otherwise it stays hidden for
        // FirstClearOpen to animate.
        m_FirstClear    .enabled     =  !m_ClearedQuest;
        m_FirstClearObject.SetActive(m_ClearedQuest);

        m_FirstClearText.text = text_mast_Proxy.Get_string("QUEST_INFO_DIALOG_FIRST_CLEAR");

    }
    /// <summary>
    /// 微課題の種類からテキストを取得する
    /// </summary>
    /// <param name="a_Index">テキストが必要な添え字</param>
    /// <param name="a_battle_quest_dificality_mast_VO">微課題達成テキスト IDが入ってる</param>
    /// <returns></returns>
    private string GetMissionDescriptionFromIndex(int a_Index, battle_quest_dificality_mast_VO a_battle_quest_dificality_mast_VO)
    {
        battle_quest_mission_mast_VO tL_Vo = null;
        // Indices 0, 1 and 2 map to mission_type_1, mission_type_2 and mission_type_3.
        switch (a_Index)
        {
            case 0:
                tL_Vo = battle_quest_mission_mast_Proxy.Get_VO_From_id(a_battle_quest_dificality_mast_VO.mission_type_1);
                return tL_Vo.mission_desc;

            case 1:
                tL_Vo = battle_quest_mission_mast_Proxy.Get_VO_From_id(a_battle_quest_dificality_mast_VO.mission_type_2);
                return tL_Vo.mission_desc;

            case 2:
                tL_Vo = battle_quest_mission_mast_Proxy.Get_VO_From_id(a_battle_quest_dificality_mast_VO.mission_type_3);
                return tL_Vo.mission_desc;
        }

        return string.Empty;
    }
    #endregion // Method

    #region Animation
    /// <summary>
    /// Returns false when the quest was already cleared and no animation is started.
    /// </summary>
    public bool FirstClearOpen()
    {
        if (m_ClearedQuest) { return false; }

        m_FirstClear.SetTrigger("Open");

        return true;
    }

    public bool IsFirstClearOpen()
    {
        if (m_FirstClear.IsInTransition(0)) { return false; }

        // A cleared quest has nothing to play, so polling ends as soon as no transition is
        // running.
        if (m_ClearedQuest) { return true; }

        if (m_FirstClear.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop")) { return true; }

        return false;
    }

    public bool Open(int iIndex)
    {
        // Returns false, with no animation, when the index is out of range, the mission was not
        // cleared in this battle, or the star was already earned.
        if (iIndex < 0 || SVO.m_QuestRegisterBattleVO.m_MissionClear.Count <= iIndex)
        {
            return false;
        }

        if (SVO.m_QuestRegisterBattleVO.m_MissionClear[iIndex] == false)
        {
            return false;
        }

        if (m_AlreadyGet[iIndex])
        {
            return false;
        }

        m_StarIcons[iIndex].SetTrigger("Open");

        return true;
    }

    public bool IsOpen(int iIndex)
    {
        // Mirrors Open's three early exits but returns true, so a caller polling after a skipped
        // Open does not wait.
        if (iIndex < 0 || SVO.m_QuestRegisterBattleVO.m_MissionClear.Count <= iIndex)
        {
            return true;
        }

        if (SVO.m_QuestRegisterBattleVO.m_MissionClear[iIndex] == false)
        {
            return true;
        }

        if (m_AlreadyGet[iIndex])
        {
            return true;
        }

        if (m_StarIcons[iIndex].IsInTransition(0)) { return false; }

        if (m_StarIcons[iIndex].GetCurrentAnimatorStateInfo(0).IsName("OpenLoop")) { return true; }

        return false;
    }
    #endregion // Animation

    /// <summary>
    /// Turns off every animator and forces each object into its final pose: zero local position,
    /// unit scale, identity rotation and a white image. The first-clear object is shown whatever
    /// m_ClearedQuest is, while each star follows this battle's mission result.
    /// </summary>
    public void Skip()
    {

        Image tL_Image = null;

        m_FirstClear.enabled = false;

        m_FirstClearObject.SetActive(true);
        m_FirstClearObject.transform.localPosition = Vector3.zero;
        m_FirstClearObject.transform.localScale = Vector3.one;
        m_FirstClearObject.transform.localRotation = Quaternion.identity;
        tL_Image = m_FirstClearObject.GetComponent<Image>();
        if(tL_Image != null)
        {
            tL_Image.color = Color.white;
        }

        for(int i = 0; i < SVO.m_QuestRegisterBattleVO.m_MissionClear.Count; i++)
        {
            m_StarIcons[i].enabled = false;
            m_StarObjects[i].gameObject.SetActive(SVO.m_QuestRegisterBattleVO.m_MissionClear[i]);
            m_StarObjects[i].transform.localPosition = Vector3.zero;
            m_StarObjects[i].transform.localScale = Vector3.one;
            m_StarObjects[i].transform.localRotation = Quaternion.identity;
            tL_Image = m_StarObjects[i].GetComponent<Image>();
            if (tL_Image != null)
            {
                tL_Image.color = Color.white;
            }
        }

    }
}
