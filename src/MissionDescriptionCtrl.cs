/*
 * Fills one mission row of a quest: the star sprite from the clear flag, the text from the mission
 * master, and a reward icon from a colon-separated reward string. The index selects the same
 * mission in mission_clear, m_MissionRewardList and the mission_type fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionDescriptionCtrl : MonoBehaviour
{
  [SerializeField]
  private Image m_StarIcon;
  [SerializeField]
  private Sprite m_ActiveStarSprite;
  [SerializeField]
  private Sprite m_InactiveStarSprite;
  [SerializeField]
  private Text m_MissionDescription;
  [SerializeField]
  private QuestRewardPrefabCtrl m_MissonClearItemCtrl;

  public bool m_IsLoadCompleted
  {
    get
    {
      return this.m_MissonClearItemCtrl.IsLoadCompleted();
    }
  }

  public void Initialize(int index, QuestVO a_QuestVO)
  {
    // The row hides when the quest has no missions, and none of the index lookups run.
    if (a_QuestVO.IsNullAllMission())
    {
      this.gameObject.SetActive(false);
    }
    else
    {
      this.gameObject.SetActive(true);
      this.m_StarIcon.sprite = a_QuestVO.mission_clear[index] ? this.m_ActiveStarSprite : this.m_InactiveStarSprite;
      this.m_MissionDescription.text = this.GetDescriptionText(index, a_QuestVO);
      this.MakeFirstClearItemIconPrefab(a_QuestVO.m_MissionRewardList[index]);
    }
  }

  private void MakeFirstClearItemIconPrefab(string ItemData)
  {
    // The reward string must split into at least two parts: "a:b" passes "a" and "b" to Init, and
    // a string without ':' throws on strArray[1].
    string[] strArray = ItemData.Split(':');
    this.m_MissonClearItemCtrl.Init(strArray[0], strArray[1], 74f);
  }

  private string GetDescriptionText(int index, QuestVO a_QuestVO)
  {
    battle_quest_mission_mast_VO missionMastVo = null;
    // Only 0, 1 and 2 map to mission_type_1 through mission_type_3; any other index gives empty
    // text.
    switch (index)
    {
      case 0:
        missionMastVo = battle_quest_mission_mast_Proxy.Get_VO_From_id(a_QuestVO.m_battle_quest_dificality_VO.mission_type_1);
        return missionMastVo.mission_desc;
      case 1:
        missionMastVo = battle_quest_mission_mast_Proxy.Get_VO_From_id(a_QuestVO.m_battle_quest_dificality_VO.mission_type_2);
        return missionMastVo.mission_desc;
      case 2:
        missionMastVo = battle_quest_mission_mast_Proxy.Get_VO_From_id(a_QuestVO.m_battle_quest_dificality_VO.mission_type_3);
        return missionMastVo.mission_desc;
      default:
        return string.Empty;
    }
  }
}
