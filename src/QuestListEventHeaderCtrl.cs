/*
 * Shows the challenge-ticket header: a caution text, the current and maximum ticket count, and an
 * item icon set by the loader's callback. SetActive, SetParent and GetUIHeight let QuestListCtrl
 * place it and size the scroll view. Example for the count text: 3 tickets of 5 gives
 * "3<size=24>/5</size>", so the maximum is drawn smaller.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS1591
public class QuestListEventHeaderCtrl : MonoBehaviour {
    [SerializeField]
    private float m_HeaderUIHeight;
    [SerializeField]
    private Text m_TicketCautionText;
    [SerializeField]
    private Text m_TicketCntText;
    [SerializeField]
    private Image m_TicketImage;

    private void OnDestroy() {
        if(this.m_TicketImage != null) {
            this.m_TicketImage.sprite = null;
        }
    }
    public void Init() {
        this.m_TicketCautionText.text = text_mast_Proxy.Get_string("QUEST_CHARANGE_TICKET_RECOVER_CAUTION");
        this.m_TicketCntText.text = string.Format("{0}<size=24>/{1}</size>", SVO.user_data.challenge_ticket, SVO.user_data.max_challenge_ticket);
        ResourceUtil.LoadItemIconSprite(OutGameConst.ITEM_NAME_EVENT_TICKET, (Sprite spt) => {
            this.m_TicketImage.sprite = spt;
            this.m_TicketImage.enabled = true;
        }, string.Empty, true);
    }
    public void SetActive(bool active) {
        this.gameObject.SetActive(active);
    }
    public void SetParent(Transform transform) {
        this.transform.SetParent(transform);
    }
    public float GetUIHeight() {
        return m_HeaderUIHeight;
    }
}
#pragma warning restore CS1591
