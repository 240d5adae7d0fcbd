/*
 * Holds the scene references for the quest page: container transforms for the chapter list, quest
 * list, event list, party, helper and menu title, plus the prefabs and panels they use. It has no
 * behaviour of its own. The event list transform is readable only through its property, while the
 * other fields are public.
 */
using UnityEngine;

#pragma warning disable CS1591
public class QuestPageUI : MonoBehaviour
{

    [SerializeField]
    public RectTransform m_ChapterListRectTransform;

    [SerializeField]
    public RectTransform m_QuestListRectTransform;

    [SerializeField]
    RectTransform m_EventListRectTransform;
    public RectTransform EventListRectTransform
    {
        get { return m_EventListRectTransform; }
    }

    [SerializeField]
    public RectTransform m_PartyRectTransform;
    [SerializeField]
    public RectTransform m_HelperRectTransform;

    [SerializeField]
    public RectTransform m_MenuTitleRectTransform;

    [SerializeField]
    public GameObject m_QuestChapterListPrefab;

    [SerializeField]
    public GameObject m_QuestListPrefab;

    [SerializeField]
    public GameObject m_QuestPartyGroupPrefab;

    [SerializeField]
    public GameObject m_QuestHelperListPrefab;

    [SerializeField]
    public GameObject m_Header;

    [SerializeField]
    public GameObject m_HelperDetail;

    [SerializeField]
    public GameObject m_QuestListMask;

    [SerializeField]
    public GameObject m_QuestActRecoverDialog;
}
#pragma warning restore CS1591
