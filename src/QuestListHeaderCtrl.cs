/*
 * Fills the chapter header with a background sprite, a chapter number and a name chosen by
 * category. QuestListCtrl uses GetUIHeight as the top offset of its scroll view.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS1591
public class QuestListHeaderCtrl : MonoBehaviour {
    /// <summary>
    /// Returned as the height, so the scroll rect's top edge is moved 82 units down.
    /// </summary>
    private const float HEIGHT_OFFSET = -82f;
    [SerializeField]
    private Sprite m_SpriteNormal;
    [SerializeField]
    private Sprite m_SpriteSpecial;
    [SerializeField]
    private Image m_ImageBackground;
    [SerializeField]
    private Text m_TextChapterNumber;
    [SerializeField]
    private Text m_TextChapterDescription;
    [SerializeField]
    private LayoutElement m_LayOutElementChapterDescription;

    private void OnDestroy() {
        this.m_SpriteNormal = null;
        this.m_SpriteSpecial = null;
        if(this.m_ImageBackground != null) {
            this.m_ImageBackground.sprite = null;
        }
    }
    /// <summary>
    /// A null list leaves the header unchanged. NORMAL and EVENT show the chapter number and name
    /// with the layout element enabled. SPECIAL clears the number and disables the layout element.
    /// Any other category changes nothing.
    /// </summary>
    public void Init(int categoryId, QuestListVO questListVo ) {
        if (questListVo == null) {
            return;
        }
        if( categoryId == (int)NormalQuestData.ChapterCategoty.NORMAL ||
            categoryId == (int)NormalQuestData.ChapterCategoty.EVENT ){
            this.m_ImageBackground.sprite = this.m_SpriteNormal;
            this.m_TextChapterNumber.text = questListVo.m_battle_area_mast_VO.chapter_no.ToString();
            this.m_TextChapterDescription.text = questListVo.m_battle_area_mast_VO.chapter_name;
            this.m_LayOutElementChapterDescription.enabled = true;
        }
        else if (categoryId == (int)NormalQuestData.ChapterCategoty.SPECIAL ){
            this.m_ImageBackground.sprite = this.m_SpriteSpecial;
            this.m_TextChapterNumber.text = string.Empty;
            this.m_TextChapterDescription.text = questListVo.m_battle_area_mast_VO.chapter_name;
            this.m_LayOutElementChapterDescription.enabled = false;
        }
    }
    public float GetUIHeight() {
        return HEIGHT_OFFSET;
    }
    public void SetActive(bool active) {
        this.gameObject.SetActive(active);
    }
    public void SetParent(Transform transform) {
        this.transform.SetParent(transform);
    }
}
#pragma warning restore CS1591
