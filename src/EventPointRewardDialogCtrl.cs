/*
 * Drives a quest-result dialog with two panels. One shows event points earned, and the other shows
 * a page of rewards, one icon per slot parent. Init must run first: it caches the Animator and
 * localized strings, selects the point panel, and borrows one pooled item icon per slot parent,
 * keeping each slot hidden until SetReward fills it. SetPoint and SetReward read the quest
 * register response held in SVO. Opening and closing are queued with OpenRq/CloseRq and fired from
 * Update once the Animator rests in the opposite loop state. OnDestroy resets the borrowed icons
 * and hands them back to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EventPointRewardDialogCtrl : MonoBehaviour
{
    #region SerializeField
    [SerializeField]
    private GameObject m_GetPointViewUI = null;
    [SerializeField]
    private Text m_GetPointPrefixText = null;
    [SerializeField]
    private Text m_GetPointText = null;
    [SerializeField]
    private Text m_GetPointMessageText = null;
    [SerializeField]
    private GameObject m_GetRewardViewUI = null;
    [SerializeField]
    private Text m_GetRewardTitleText = null;
    [SerializeField]
    private Text m_GetRewardCautionText = null;
    [SerializeField]
    private ButtonCtrl m_CloseButton = null;
    [SerializeField]
    private RectTransform m_ShieldRectTransfrom = null;
    [SerializeField]
    private List<Transform> m_ItemIconParents = new List<Transform>();
    #endregion
    #region const
    /// <summary>
    /// Panel selectors for SetViewMode, which ignores any other value.
    /// </summary>
    public const int MODE_POINT_VIEW = 0;
    public const int MODE_REWARD_VIEW = 1;
    #endregion
    #region Variable
    private Animator m_Animator;
    /// <summary>
    /// Pending requests consumed by Update. OpenRq and CloseRq each clear the other flag, so only
    /// the latest request stays pending.
    /// </summary>
    private bool m_OpenRq = false;
    private bool m_CloseRq = false;
    /// <summary>
    /// Icons borrowed in Init, index-aligned with m_ItemIconParents, so icon i lives under slot
    /// parent i.
    /// </summary>
    private List<cItemIconController> m_ItemIconCtrls = new List<cItemIconController>();
    //初期化時のアイコンのサイズ格納用
    private Vector2 m_DefaultItemIconSize = new Vector2();
    //文字列を格納する変数↓
    private string m_TotalPointFormatString;
    private string m_GetPointMessageFormatString;
    private string m_GotAllRewardMessageFormatString;
    private string m_GetEventPointSpecialEffectMessage;
    #endregion

    #region property
    /// <summary>
    /// ダイアログが持っている報酬表示数（アイコンの数）を返す
    /// </summary>
    public int MaxViewRewardCount()
    {
        // Counts slot parents, not borrowed icons. The two match after Init because one icon is
        // requested per parent.
        return m_ItemIconParents.Count;
    }
    #endregion

    #region event
    /// <summary>
    /// Undoes the layout this dialog applied to each icon before returning it, so the pool hands it
    /// out again in a neutral state. Entries that are already null are skipped.
    /// </summary>
    private void OnDestroy()
    {
        for (int i = 0; i < m_ItemIconCtrls.Count; i++)
        {
            if(m_ItemIconCtrls[i] != null)
            {
                RectTransform tL_IconRectTransfrom = m_ItemIconCtrls[i].GetComponent<RectTransform>();
                //１．アイコンコントローラーから親子関係を解除。これをしないと子のアイコンコントローラーごと再利用に回されちゃう。
                tL_IconRectTransfrom.SetParent(null, false);
                //２．初期化時に保存しておいたサイズに戻す
                tL_IconRectTransfrom.sizeDelta = m_DefaultItemIconSize;
                //→このスクリプトの記述で変更されたスケール(1)とアンカー(中央)を初期化（スケールをzだけ変化させるのは、たぶん遠近を調整するため）
                tL_IconRectTransfrom.SetLocalScaleX(1);
                tL_IconRectTransfrom.SetLocalScaleY(1);
                tL_IconRectTransfrom.SetLocalScaleZ(1);
                tL_IconRectTransfrom.anchorMax = new Vector2(0.5f, 0.5f);
                tL_IconRectTransfrom.anchorMin = new Vector2(0.5f, 0.5f); 
                tL_IconRectTransfrom.localPosition = Vector3.zero;

                //３．リストから取り出された順番で取られたインデックスを使ってプールに返す （[0]に取り出されたら[0]に返却）
                SA.m_ItemIconPoolCtrl.Return(m_ItemIconCtrls[i]);
                //４．アイコンの持っていた情報を消して、プロパティを次の取り出し時に反映できるようにする
                m_ItemIconCtrls[i] = null;
            }
        }

        // Empties the list after every entry has been returned, so no icon stays referenced from
        // this dialog.
        m_ItemIconCtrls.Clear();
    }
    #endregion

    #region function
    /// <summary>
    /// Must run before SetPoint, SetReward and the open/close methods, which rely on the strings,
    /// icons and Animator cached here.
    /// </summary>
    public void Init()
    {
        m_Animator = GetComponent<Animator>();

        m_GetPointPrefixText.text = text_mast_Proxy.Get_string("QUEST_EVENT_POINT_PREFIX_TEXT");
        m_GetRewardTitleText.text = text_mast_Proxy.Get_string("QUEST_RESULT_EVENT_REWARD_GET_MESSAGE");
        m_GetRewardCautionText.text = text_mast_Proxy.Get_string("QUEST_RESULT_EVENT_REWARD_CAUTION_MESSAGE");

        // Kept as format strings for SetPoint. The all-rewards message is appended there as it is,
        // without formatting.
        m_TotalPointFormatString = text_mast_Proxy.Get_string("QUEST_RESULT_EVENT_TOTAL_POINT");
        m_GetPointMessageFormatString = text_mast_Proxy.Get_string("QUEST_RESULT_EVENT_POINT_GET_MESSAGE");
        m_GotAllRewardMessageFormatString = text_mast_Proxy.Get_string("QUEST_RESULT_EVENT_REWARD_ALLGOT_MESSAGE");
        //イベントポイント特効用print
        m_GetEventPointSpecialEffectMessage = text_mast_Proxy.Get_string("QUEST_RESULT_SPECIAL_EFFECT_EVENT_POINT_GET_MESSAGE");

        m_CloseButton.SetTitle(text_mast_Proxy.Get_string("TEXT_OK"));

        // The dialog starts on the point panel. SetViewMode switches to the reward panel later.
        SetViewMode(MODE_POINT_VIEW);

        for(int i = 0; i < m_ItemIconParents.Count; i++)
        {
            // Each icon is requested under this dialog's transform and then moved under its slot
            // parent with worldPositionStays false, so it takes the slot's local layout.
            cItemIconController tL_IconController = SA.m_ItemIconPoolCtrl.Request(transform);
            RectTransform tL_RectTransfrom = tL_IconController.GetComponent<RectTransform>();
            //作成時のアイコンのサイズを保存しておく。（親にアタッチした時に変化してしまうため、あとで初期化しやすいよう保存しておく）
            m_DefaultItemIconSize = tL_RectTransfrom.sizeDelta;
            //現在アタッチ中の親から、表示予定のm_ItemIconParent[i]の子にアタッチさせる
            tL_IconController.transform.SetParent(m_ItemIconParents[i], false);
            //リストに登録
            m_ItemIconCtrls.Add(tL_IconController);
            //まだアイコンを作成してないので、見えないようにSetActiveで機能を非アクティブ化しておく。
            m_ItemIconParents[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The callback runs when the close button is clicked. This class does not close itself.
    /// </summary>
    public void SetCloseButtonCallback(System.Action callback)
    {
        m_CloseButton.SetOnPointerClickCallback(callback);
    }

    /// <summary>
    /// Writes the total after the quest and a gain message. Without special-effect points, the
    /// message shows GotEventPoint(). With special_effect_event_point &gt; 0, it is replaced by two
    /// lines, for example general 100 and special 50 give the general line for 100 plus the special
    /// line for 50. isGotAllReward appends the all-rewards text on a further line.
    /// </summary>
    public void SetPoint(bool isGotAllReward = false)
    {
        m_GetPointText.text = string.Format(m_TotalPointFormatString, SVO.m_QuestRegisterResponseVO.event_point_after);
        m_GetPointMessageText.text = string.Format(m_GetPointMessageFormatString, SVO.m_QuestRegisterResponseVO.GotEventPoint());
        //イベントポイント特効付き
        if(SVO.m_QuestRegisterResponseVO.special_effect_event_point > 0)
        {
            m_GetPointMessageText.text = string.Format(m_GetPointMessageFormatString, SVO.m_QuestRegisterResponseVO.general_event_point) + '\n' + string.Format(m_GetEventPointSpecialEffectMessage, SVO.m_QuestRegisterResponseVO.special_effect_event_point);
        }
        if (isGotAllReward)
        {
            m_GetPointMessageText.text += '\n' + m_GotAllRewardMessageFormatString;
        }
    }

    /// <summary>
    /// Fills the icons with `count` rewards starting at firstRewardIndex, with count capped to the
    /// icon count. Example with 3 icons: firstRewardIndex 3 and count 5 give count 3, so rewards 3
    /// to 5 go into slots 0 to 2. GetRange throws if the range runs past the reward list.
    /// </summary>
    public void SetReward(int firstRewardIndex, int count)
    {
        if (count > m_ItemIconCtrls.Count)
        {
            count = m_ItemIconCtrls.Count;
        }

        List<RewardBase> a_RewardList = SVO.m_QuestRegisterResponseVO.event_point_reward.GetRange(firstRewardIndex, count);
        for (int i = 0; i < m_ItemIconCtrls.Count; i++)
        {
            // Slots past the fetched rewards, or slots holding a null reward, are hidden so that
            // icons left from an earlier page do not stay visible.
            if(i >= a_RewardList.Count || a_RewardList[i] == null)
            {
                //報酬がもうない場合は非表示
                m_ItemIconParents[i].gameObject.SetActive(false);
                continue;
            }

            // Icon type code passed to Initialize. It stays 3 for reward types not matched below,
            // for accessories of another type, and for items whose icon_type is not listed.
            int tL_Type = 3;

            string tL_ItemId = a_RewardList[i].m_RewardId;
            RarityType tL_Rarity = RarityType.N;
            Element tL_Element = Element.NON;

            //クエストアイテムパス関係で汚いコード
            if (a_RewardList[i].reward_type == OutGameConst.gold_coin ||
                a_RewardList[i].reward_type == OutGameConst.silver_coin ||
                a_RewardList[i].reward_type == OutGameConst.copper_coin)
            {
                tL_ItemId = a_RewardList[i].reward_type;
                tL_Type = 8;
            }
            else if (a_RewardList[i].reward_type == OutGameConst.rewardtype_chara)
            {
                tL_Type = 0;
                chara_mast_VO tL_VO = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(a_RewardList[i].m_RewardId);
                if (tL_VO != null)
                {
                    // Rarity and element are taken only when the master value is a defined enum
                    // member; otherwise the N and NON defaults stay.
                    if (Enum.IsDefined(typeof(RarityType), (int)tL_VO.rarity))
                    {
                        tL_Rarity = (RarityType)tL_VO.rarity;
                    }
                    if (Enum.IsDefined(typeof(Element), (int)tL_VO.element_type))
                    {
                        tL_Element = (Element)tL_VO.element_type;
                    }
                }
            }
            else if (a_RewardList[i].reward_type == OutGameConst.rewardtype_accessory)
            {
                accessory_mast_VO tL_VO = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(a_RewardList[i].m_RewardId);
                if (tL_VO != null)
                {
                    // "skl" maps to 1 and "equ" maps to 2. Other accessory types keep 3.
                    if (tL_VO.accessory_type == "skl")
                    {
                        tL_Type = 1;
                    }
                    else if (tL_VO.accessory_type == "equ")
                    {
                        tL_Type = 2;
                    }

                    if (Enum.IsDefined(typeof(RarityType), (int)tL_VO.rarity))
                    {
                        tL_Rarity = (RarityType)tL_VO.rarity;
                    }
                    if (Enum.IsDefined(typeof(Element), (int)tL_VO.element_type))
                    {
                        tL_Element = (Element)tL_VO.element_type;
                    }
                }
            }
            else if (a_RewardList[i].reward_type == OutGameConst.rewardtype_item)
            {
                item_mast_VO tL_VO = item_mast_Proxy.GetItemMasterFromID(tL_ItemId);
                tL_Rarity = (RarityType)tL_VO.rarity;
                tL_Element = (Element)tL_VO.element_type;
                // Maps the master icon_type to a type code. An unlisted value keeps 3.
                switch (tL_VO.icon_type)
                {
                    case "gft":
                        tL_Type = 4;
                        break;

                    case "oth":
                        tL_Type = 3;
                        break;

                    case "bg":
                        tL_Type = 6;
                        break;

                    case "cos":
                        tL_Type = 5;
                        break;
                    case "con":
                        tL_Type = 7;
                        break;
                }
            }

            // The slot parent is shown only after its icon is initialized.
            m_ItemIconCtrls[i].Initialize(tL_Type, tL_ItemId, null, tL_Rarity, tL_Element, CharacterType.UNDEFINED, CharacterStatusType.None, string.Empty, "normal");
            m_ItemIconParents[i].gameObject.SetActive(true);
        }
    }

    public void SetViewMode(int mode)
    {
        if(mode != MODE_POINT_VIEW && mode != MODE_REWARD_VIEW)
        {
            return;
        }

        // Exactly one panel is active for either valid mode.
        m_GetPointViewUI.SetActive(mode == MODE_POINT_VIEW);
        m_GetRewardViewUI.SetActive(mode == MODE_REWARD_VIEW);
    }
    #endregion

    #region Update, Animation
    private void Update()
    {
        // A request stays pending until the Animator sits in the opposite loop state. A request
        // made during a transition therefore fires later instead of being dropped.
        if (m_OpenRq && IsClose())
        {
            Open();

            m_OpenRq = false;
        }

        if (m_CloseRq && IsOpen())
        {
            Close();

            m_CloseRq = false;
        }
    }
    
    public void OpenRq()
    {
        m_OpenRq = true;
        m_CloseRq = false;
    }
    /// <summary>
    /// Returns false during any transition on layer 0. It returns true only when the current state
    /// is "OpenLoop".
    /// </summary>
    public bool IsOpen()
    {
        if (m_Animator.IsInTransition(0)){ return false; }

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop")){ return true; } 

        return false;
    }
    public void Open()
    {
        m_Animator.SetTrigger("Open");
    }

    public void CloseRq()
    {
        m_OpenRq = false;
        m_CloseRq = true;
    }
    /// <summary>
    /// Same test as IsOpen, but against "CloseLoop".
    /// </summary>
    public bool IsClose()
    {
        if (m_Animator.IsInTransition(0)) { return false; }

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop")) { return true; }

        return false;
    }
    public void Close()
    {
        m_Animator.SetTrigger("Close");
    }
    #endregion
}
