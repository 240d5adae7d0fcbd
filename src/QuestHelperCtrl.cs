/*
 * Fills one helper-player card and reports clicks on it. Make stores the helper and quest, fills
 * name, follow icon, rank and last-login time, and wires the card and info buttons;
 * SetFavoriteChara must come after it because it reads the stored helper to show one of that
 * player's characters. The character face loads asynchronously, and IsLoaded reports when that
 * load has ended, whether or not an image arrived. OnDestroy drops sprite and prefab references.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class QuestHelperCtrl : MonoBehaviour
{
    [SerializeField] private Text m_PlayerName;
    [SerializeField] private Text m_LevelText;
    [SerializeField] private Text m_CharaName;
    [SerializeField] private Text m_LeaderSkillName;
    [SerializeField] private Text m_LeaderSkillDescription;
    [SerializeField] private Image m_FollowStateIconImage;
    [SerializeField] private Sprite[] m_FollowIconSpritArry;
    [SerializeField] private Text m_PlayerRank;
    [SerializeField] private Text m_LastLoginText;
    [SerializeField] private Image m_CharaFaceImage;
    /// <summary>
    /// Cleared at the start of each face load in SetFavoriteChara and set again in every branch of
    /// its callback.
    /// </summary>
    private bool m_IsLoaded;
    [SerializeField] private ButtonCtrl m_ButtonCtrl;
    [SerializeField] private ButtonCtrl m_InfoButton;
    [SerializeField] private Transform m_PlayerLvTransform;
    [SerializeField] private Transform m_SkillDescriptionTransform;
    [SerializeField] private SlideContentCtrl m_SlideCtrl;

    [SerializeField] private GameObject m_ElementIconPrefab;
    [SerializeField] private Transform m_ElementIconEmitter;
    [SerializeField] private Vector2 m_ElementIconSize;

    [SerializeField] private Text m_TextTotlaPowerParam;
    [SerializeField] private Text m_TextTotlaPowerValue;


    private System.Action<HelperVO> m_OnHelperClickCallback;
    private System.Action<HelperVO> m_OnHelperDetailClickCallback;
    private HelperVO m_HelperVO;
    private QuestVO m_QuestVO;

    public bool IsLoaded()
    {
        return m_IsLoaded;
    }

    /// <summary>
    /// Element icon created once on first use and reused by later SetFavoriteChara calls.
    /// </summary>
    private ElementIconCtrl m_ElementIconCtrl;

    void OnDestroy()
    {
        m_FollowStateIconImage.sprite = null;
        m_CharaFaceImage.sprite = null;
        
        for (var imageIndex = 0; imageIndex < m_FollowIconSpritArry.Length; imageIndex++)
        {
            m_FollowIconSpritArry[imageIndex] = null;
        }

        m_ElementIconPrefab = null;
        m_ElementIconCtrl = null;
    }

    public void SetOnHelperClickCallback(System.Action<HelperVO> a_OnHelperClickCallback)
    {
        m_OnHelperClickCallback = a_OnHelperClickCallback;
    }

    public void SetOnClickHelperDetaolCallback(System.Action<HelperVO> a_OnHelperClickCallback)
    {
        m_OnHelperDetailClickCallback = a_OnHelperClickCallback;
    }


    public SlideContentCtrl GetSlideContent()
    {
        return m_SlideCtrl;
    }

    public void SetActiveInfoButton(bool active)
    {
        m_InfoButton.gameObject.SetActive(active);
    }

    public void SetButtonInteractiveNoChangeColor(bool enable)
    {
        m_ButtonCtrl.SetInteractiveNoChangeColor(enable);
    }

    public void Make(HelperVO a_HelperVO, QuestVO a_QuestVO)
    {
        m_HelperVO = a_HelperVO;
        m_QuestVO = a_QuestVO;

        // ヘルパーの名前
        m_PlayerName.text = m_HelperVO.user_name;

        // フォロー状態アイコンの変更.
        if (m_FollowStateIconImage != null)
        {
            // The relation value is used directly as an index, so the sprite array needs an entry
            // for every value it can take.
            m_FollowStateIconImage.sprite = m_FollowIconSpritArry[(int)a_HelperVO.relation];
        }

        // ヘルパーのランク
        m_PlayerRank.text = "" + a_HelperVO.rank;
        
        // Days win when nonzero; hours are shown only above 1, so 0 days, 1 hour and 30 minutes
        // shows the minutes value 30 with its suffix.
        if (a_HelperVO.m_LastLoginDay != 0)
        {
            m_LastLoginText.text = a_HelperVO.m_LastLoginDay + text_mast_Proxy.Get_string("HELPER_LAST_LOGIN_TIME_DAY");
        }
        else if (a_HelperVO.m_LastLoginHours > 1)
        {
            m_LastLoginText.text = a_HelperVO.m_LastLoginHours + text_mast_Proxy.Get_string("HELPER_LAST_LOGIN_TIME_HOUR");
            }
        else
        {
            m_LastLoginText.text = a_HelperVO.m_LastLoginMinutes + text_mast_Proxy.Get_string("HELPER_LAST_LOGIN_TIME_MINUTES");
        }
        

        // ボタンにタッチイベントを登録.
        if (m_ButtonCtrl != null)
        {
            // The click handlers read m_HelperVO when clicked, so after a later Make they report
            // the newer helper; a null callback makes a click do nothing.
            m_ButtonCtrl.SetOnPointerClickCallback(() =>
                {
                    if (m_OnHelperClickCallback != null)
                    {
                        m_OnHelperClickCallback(m_HelperVO);
                    }
                }, null);
        }
        if (m_InfoButton != null)
        {
            m_InfoButton.SetOnPointerClickCallback(() =>
                {
                    if (m_OnHelperDetailClickCallback != null)
                    {
                        // The open sound plays only when a detail callback is set.
                        SA.m_SoundManagerCtrl.PlayCommonSE(OutGameConst.CommonCue.contents_open);

                        m_OnHelperDetailClickCallback(m_HelperVO);
                    }
                }, null);
        }

    }

    /// <summary>
    /// お気に入りキャラを設定.
    /// </summary>
    /// <param name="a_FavoriteCharaIndex">お気に入りキャラ.</param>
    public void SetFavoriteChara(FavoriteCharaIndex a_FavoriteCharaIndex)
    {

        // The second argument is true only for the SUB_DEFAULT index.
        CharaVO _charaVO = m_HelperVO.favorite.GetCharaVO(a_FavoriteCharaIndex, a_FavoriteCharaIndex == FavoriteCharaIndex.SUB_DEFAULT);
        _charaVO.GetClientMasterWithQuest();

        // レベル
        m_LevelText.text = _charaVO.level.ToString();

        // キャラ名.
        m_CharaName.text = _charaVO.m_chara_mast_VO.chara_name;

        // リーダースキル名.
        m_LeaderSkillName.text = _charaVO.GetLeaderSkillByCharacterRank().leader_skill_name;

        // リーダースキルの説明文.
        m_LeaderSkillDescription.text = _charaVO.GetLeaderSkillByCharacterRank().leader_skill_desc;

        // 総合力.
        m_TextTotlaPowerParam.text = text_mast_Proxy.Get_string("HELPER_TOTAL_POWER_TEXT");
        m_TextTotlaPowerValue.text = _charaVO.total_power.ToString();

        // m_ElementIconCtrl is created only when missing, so repeated calls resize and re-init the
        // same icon instead of adding new ones.
        if(m_ElementIconCtrl == null)
            m_ElementIconCtrl = PrefabHolder.InstantiatePrefabTo<ElementIconCtrl>(m_ElementIconPrefab, m_ElementIconEmitter);            

        m_ElementIconCtrl.gameObject.SetActive(true);
        m_ElementIconCtrl.GetComponent<RectTransform>().sizeDelta = m_ElementIconSize;
        m_ElementIconCtrl.Init(_charaVO.element);

        // charaImage.
        m_CharaFaceImage.gameObject.SetActive(false);

        // クエストによる変更
        string _changeCharaId = _charaVO.chara_id;

        string _costumeId = _charaVO.chara_id;
        if (m_QuestVO != null)
        {
            // The quest may swap in a different character for this chapter and quest; without a
            // quest, the helper's own character id is kept.
            _changeCharaId = battle_quest_chara_set_mast_Proxy.GetChangeCharaId(m_QuestVO.chapter_id, m_QuestVO.quest_id, _changeCharaId);
        }

        // A costume applies only when the character was not swapped and its costume id is set;
        // otherwise the character id is passed as the costume id.
        if (_changeCharaId == _charaVO.chara_id
            && !StringExtension.IsNullOrNullStringOrEmpty(_charaVO.costume_id)) {
            _costumeId = _charaVO.costume_id;
        }
        m_IsLoaded = false;
        ResourceUtil.LoadCharaFaceImage(_changeCharaId, _costumeId, (Texture2D tex) =>
        {
            // Returns without touching the image if it was destroyed before the load finished,
            // still marking the load as done.
            if (m_CharaFaceImage == null)
            {
                m_IsLoaded = true;
                return;
            }

            if (tex == null)
            {
                m_IsLoaded = true;
                return;
            }

            // The face sprite uses a bottom-left pivot and covers the whole texture.
            m_CharaFaceImage.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), Vector2.zero);
            m_CharaFaceImage.gameObject.SetActive(true);
            m_IsLoaded = true;
        });
    }
}
