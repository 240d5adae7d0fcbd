/*
 * Lets a tester pick a character, load that character's voice bank and play each voice line. The
 * character list calls OnSelectCharaButton, which records the new id and the previous one.
 * OnLoadVoiceDataButton unloads the previous bank, fetches the voice entries, fills the scroll
 * list and starts an async load whose completion updates the status text. Opening the panel saves
 * the BGM volume and lowers it to 0.1, and CloseRq restores the saved value.
 */
using System;
using System.Collections.Generic;
using SakashoAPI;
using UnityEngine;
using UnityEngine.UI;

public class CharaVoiceDebugCtrl : MonoBehaviour, IInfiniteScrollSetup
{
    [SerializeField] private DebugCharaListCtrl m_DebugCharaListCtrl;
    [SerializeField] private InfiniteScroll m_CharaVoiceScrollList;
    [SerializeField] private ScrollRect m_CharaVoiceScrollRect;

    [SerializeField] private Text m_LoadedCharaText;
    [SerializeField] private Text m_LoadingText;

    private string m_CharaId;
    private string m_PreCharaId;
    private string m_VoiceId;

    private bool m_Initialized;

    private List<chara_voice_mast_VO> m_VoiceMasts = new List<chara_voice_mast_VO>();
    /// <summary>
    /// The BGM volume restored by CloseRq; it stays at 1 if no sound manager is registered when it
    /// would be read.
    /// </summary>
    private float m_BGM_Vol = 1;
    private BaseDebug m_BaseDebug = new BaseDebug();

    void Awake()
    {
        SA.m_CharaVoiceDebugCtrl = this;
        if (SA.m_SoundManagerCtrl != null)
        {
            m_BGM_Vol = SA.m_SoundManagerCtrl.GetMainVolume(Adx2Const.CATEGORY.BGM);
        }

        CloseRq();
    }

    public void Init()
    {
        // Runs only once. A failed chara_mast load returns before m_Initialized is set, so a later
        // call tries again.
        if (m_Initialized)
        {
            return;
        }

        m_LoadingText.text = "Select Chara.";

        chara_mast_Proxy.Make();

        var chara_mast_VOs = chara_mast_Proxy.m_chara_mast_VOs;

        if (chara_mast_VOs == null)
        {
            m_BaseDebug.LogError("chara_mast_VOsの読み込みに失敗しました。");
            return;
        }

        m_DebugCharaListCtrl.Init(OnSelectCharaButton, true);
        // Sets up the voice scroll with 10 rows; UpdateVoiceList later resizes it to the loaded
        // entry count.
        m_CharaVoiceScrollList.InitForLimited(this, m_CharaVoiceScrollRect, 10);
        m_Initialized = true;

        if (SA.m_SoundManagerCtrl != null)
        {
            m_BGM_Vol = SA.m_SoundManagerCtrl.GetMainVolume(Adx2Const.CATEGORY.BGM);
        }

        // Ends hidden, which also writes the saved BGM volume back to the sound manager.
        CloseRq();
    }

    public void UpdateVoiceList()
    {
        if (m_VoiceMasts == null)
        {
            return;
        }

        m_CharaVoiceScrollList.UpdateList(this, m_CharaVoiceScrollRect.content, m_VoiceMasts.Count, isScrollTop: true);
    }

    public void OnPostSetupItems()
    {
        m_CharaVoiceScrollList.onUpdateItem.AddListener(OnUpdateItem);
    }

    public void OnUpdateItem(int itemIndex, GameObject obj)
    {
        if (itemIndex < 0 || itemIndex >= m_VoiceMasts.Count)
        {
            obj.SetActive(false);
            return;
        }

        var data = m_VoiceMasts[itemIndex];

        obj.SetActive(true);
        obj.name = data.voice_id;
        obj.GetComponentInChildren<Text>().text = data.voice_id;

        Button btn = obj.GetComponentInChildren<Button>();
        // Rows are recycled, so the old listeners are removed before this row's voice id is bound.
        // The lambda captures this row's data, so each button plays its own id.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => OnPlayVoiceButton(data.voice_id));
    }

    public void OpenRq()
    {
        // Saves the current BGM volume before lowering it, so that CloseRq can restore this value.
        m_BGM_Vol = SA.m_SoundManagerCtrl.GetMainVolume(Adx2Const.CATEGORY.BGM);
        SA.m_SoundManagerCtrl.SetMainVolume(Adx2Const.CATEGORY.BGM, 0.1f);

        this.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 750);
        this.gameObject.SetActive(true);
    }

    public void CloseRq()
    {
        if (SA.m_SoundManagerCtrl != null)
        {
            SA.m_SoundManagerCtrl.SetMainVolume(Adx2Const.CATEGORY.BGM, m_BGM_Vol);
        }

        this.gameObject.SetActive(false);
    }
    private void OnSelectCharaButton(string chara_id)
    {
        // The previous id is kept so that the next load can unload that character's bank before
        // loading the new one.
        m_PreCharaId = m_CharaId;
        m_CharaId = chara_id;

        m_LoadedCharaText.text = string.Format("{0}\nLoadでボイスリスト更新", m_CharaId);
    }

    public void OnLoadVoiceDataButton()
    {
        if (string.IsNullOrEmpty(m_CharaId))
        {
            m_LoadingText.text = "キャラIDを選択してください";
            return;
        }

        // Unloads the previous character's bank from the VOICE category by name before the new
        // load.
        if (!string.IsNullOrEmpty(m_PreCharaId))
        {
            SA.m_SoundManagerCtrl.UnloadByCategoryAndName(Adx2Const.CATEGORY.VOICE, m_PreCharaId);
        }

        m_LoadingText.text = "Loading...";

        m_VoiceMasts = chara_voice_mast_Proxy.Get_chara_voice_mast_VOs_From_chara_id(m_CharaId);

        // With no entries, the status shows the message and no bank is loaded; UpdateVoiceList is
        // skipped, so the scroll keeps its old size.
        if (m_VoiceMasts.Count == 0)
        {
            m_LoadingText.text = string.Format("ボイスが存在しません : {0}", m_CharaId);
            return;
        }

        UpdateVoiceList();

        // Loads into the VOICE category under the chara id, with the ACB and AWB names formatted
        // from that id; OnCompleteLoadVoice then updates the status.
        SA.m_SoundManagerCtrl.LoadAsync(Adx2Const.CATEGORY.VOICE, m_CharaId
            , string.Format(Adx2Const.OUTGAME_VOICE_ACB_FORMAT, m_CharaId)
            , string.Format(Adx2Const.OUTGAME_VOICE_AWB_FORMAT, m_CharaId)
            , false, OnCompleteLoadVoice
            );

    }

    private void OnCompleteLoadVoice()
    {
        m_LoadingText.text = string.Format("ロード済み : {0}", m_CharaId);
    }

    public void OnPlayVoiceButton(string voice_id)
    {
        // Stops any playing voice first so the new line starts alone.
        if (SA.m_SoundManagerCtrl.IsPlayingAnyVoice())
        {
            SA.m_SoundManagerCtrl.StopAllVoice();
        }

        SA.m_SoundManagerCtrl.PlayVoice(m_CharaId, voice_id, 1f, 1f
            );
    }

    public void OnClickX()
    {
        CloseRq();
    }
}
