/*
 * Creates the sound player objects and drives sound loading, volume and playback through
 * m_Adx2Manager. Awake builds one looping BGM player, sixteen SE players and one voice player as
 * children of the serialized transforms. Each Play method picks the first idle player in its list
 * and falls back to the first entry when none is idle. A category's volume is a clamped main value
 * read from PlayerPrefs multiplied by a sub value that fades change. Async loads set m_IsLoading
 * and queue callbacks that Update fires once the manager is idle, and LateUpdate clears the
 * per-frame repeat key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SoundManagerCtrl: MonoBehaviour{
    /// <summary>
    /// Number of SE players Awake creates; when all sixteen are busy, PlaySE reuses the first one.
    /// </summary>
    private const int CHANNEL_MAX = 16;

    /*** COMMON SE ***/
    public const int COMMON_SE_OK = 0;
    public const int COMMON_SE_CANCEL = 1;
    public const int COMMON_SE_DECIDE = 2;
    public const int COMMON_SE_ERROR = 3;
    public const int COMMON_SE_SELECT = 4;
    public const int COMMON_SE_OPEN = 5;
    public const int COMMON_SE_CLOSE = 6;
    public const int COMMON_SE_LISE_SCROLL = 7;
    public const int COMMON_SE_TAB_TAP = 8;
    public const int COMMON_SE_PAGE_CHANGE = 9;
    public const int COMMON_SE_COMMON_DIALOG = 10;
    public const int COMMON_SE_RARE_GET = 11;
    public const int COMMON_SE_CHARA_TAP_FACE = 12;
    public const int COMMON_SE_CHARA_TAP_OTHER = 13;

    /// <summary>
    /// Sort-dialog aliases reuse the general indexes. COMMON_SE_SORT_DIALOG_OPEN plays the same key
    /// as COMMON_SE_OPEN, and the checkbox and reset sounds both play COMMON_SE_SELECT's entry.
    /// </summary>
    public const int COMMON_SE_SORT_DIALOG_OPEN = 5;
    public const int COMMON_SE_SORT_DIALOG_CLOSE = 6;
    public const int COMMON_SE_SORT_CHECKBOX = 4;
    public const int COMMON_SE_SORT_RESET = 4;
    public const int COMMON_SE_SORT_CONFIRM = 0;

    /// <summary>
    /// Upper bound checked by PlayCommonSE. It must equal the length of COMMON_SE_KEY, which has
    /// fourteen entries (indexes 0 to 13); otherwise an accepted index could read past the array,
    /// or a tail entry could not be reached.
    /// </summary>
    public const int COMMON_SE_MAXNUM = 14;
    public const int TYPE_BGM = 0;
    public const int TYPE_SE = 1;

    // VOICE用共通音声
    public const int TYPE_VOICE = 2;

    // システム音声
    public const int TYPE_SYS_VOICE = 3;

    // アドベンチャーモード音声
    public const int TYPE_ADV_VOICE = 4;

    // SE共通
    public const int TYPE_SE_COMMON = 5;

    // すべて
    public const int TYPE_ALL = 6;

    [SerializeField]
    private Transform m_BGMTransform;

    [SerializeField]
    private Transform m_SETransform;

    [SerializeField]
    private Transform m_VoiceTransform;

    /// <summary>
    /// True from a LoadAsync call until the first Update in which m_Adx2Manager reports that it is
    /// no longer loading; UnloadAtLoadError also clears it.
    /// </summary>
    public bool m_IsLoading { get; private set; }

    private List<Adx2Player> m_BGMAudioSources = new List<Adx2Player>();
    private List<Adx2Player> m_SEAudioSources = new List<Adx2Player>();
    private List<Adx2Player>  m_VoiceAudioSources = new List<Adx2Player>();
    /// <summary>
    /// Key of the last SE started this frame. PlaySE drops a repeat of it, PlayVoice halves its
    /// volume, and LateUpdate resets it to null.
    /// </summary>
    private string m_LastPlayKeySameFrame;

    /// <summary>
    /// サウンドのメインボリューム値
    /// </summary>
    private float[] m_MainVolume = new float[3];

    /// <summary>
    /// サウンドのサブボリューム値
    /// </summary>
    private float[] m_SubVolume = new float[3];

    /// <summary>
    /// A single handle shared by all categories. Starting a fade, or resetting one category's sub
    /// volume, stops whatever fade is running, even one for another category, and leaves that
    /// category at its partly faded value.
    /// </summary>
    private Coroutine m_FadeCoroutine;

    /// <summary>
    /// Multicast. Each callback given to LoadAsync or LoadVoicesAsync is added here, and all of
    /// them run together once, when the current loads finish.
    /// </summary>
    private event System.Action m_OnLoadComplete;

    //Debug
    protected BaseDebug  m_BaseDebug = new BaseDebug();

    private void Awake()
    {
        SA.m_SoundManagerCtrl = this;

        m_IsLoading = false;

        //BGM
        var bgmObj = new GameObject();
        bgmObj.name = "bgmObject";
        bgmObj.transform.SetParent(m_BGMTransform, false);
        // Only this one player is ever added to the BGM list, so every BGM method ends up using
        // index 0.
        m_BGMAudioSources.Add(bgmObj.AddComponent<Adx2Player>());
        m_BGMAudioSources[0].SetDefaultCategory(Adx2Const.CATEGORY.BGM);
        m_BGMAudioSources[0].loop = true;

        //SE
        for (int i = 0; i < CHANNEL_MAX; i++)
        {
            var seObj = new GameObject();
            // D2 pads the index, so the children are named seObject00 through seObject15.
            seObj.name = "seObject" + i.ToString("D2");
            seObj.transform.SetParent(m_SETransform, false);
            m_SEAudioSources.Add(seObj.AddComponent<Adx2Player>());
            m_SEAudioSources[i].SetDefaultCategory(Adx2Const.CATEGORY.SE);
        }

        //Voice
        var voiceObj = new GameObject();
        voiceObj.name = "voiceObject";
        voiceObj.transform.SetParent(m_VoiceTransform, false);
        m_VoiceAudioSources.Add(voiceObj.AddComponent<Adx2Player>());
        m_VoiceAudioSources[0].SetDefaultCategory(Adx2Const.CATEGORY.VOICE);

        // Both factors start at 1, so the effective volume equals the main value until
        // LoadAndSetVolume replaces the main values.
        for (var i = 0; i < m_MainVolume.Length; i++)
        {
            m_MainVolume[i] = 1;
            m_SubVolume[i] = 1;
        }
    }

    void Start()
    {
        // アウトゲームランチャーから起動した場合、無駄な初期化を行わないようにする
        if (SA.m_Adx2Manager.IsInitialized == false)
        {
            SA.m_Adx2Manager.Initialize("kendama.acf");

            LoadAndSetVolume();
        }
    }

    public void LoadAndSetVolume()
    {
        var categories = System.Enum.GetValues(typeof(Adx2Const.CATEGORY));
        // The loop stops one short of the enum's value count, so the last declared CATEGORY value
        // gets no stored volume. Each other value's int indexes both the PlayerPrefs key array and
        // the default-value array.
        for (int i = 0; i < categories.Length - 1; i++)
        {
            var vol = PlayerPrefs.GetFloat(OutGameConst.settingSoundPrefsKeys[(int)(Adx2Const.CATEGORY)categories.GetValue(i)],
                OutGameConst.settingSoundDefaultValues[(int)(Adx2Const.CATEGORY)categories.GetValue(i)]);
            SetMainVolume((Adx2Const.CATEGORY)categories.GetValue(i), vol);
        }
    }

    /// <summary>
    /// サウンドのメインボリューム値を設定する
    /// </summary>
    /// <param name="category">サウンドのカテゴリ</param>
    /// <param name="vol">サウンドのメインボリューム値</param>
    public void SetMainVolume(Adx2Const.CATEGORY category, float vol)
    {
        var index = (int)category;
        // Clamping keeps stored values within 0 to 1, so a stored 1.3 becomes 1. The manager
        // receives main times sub: a main of 0.8 with a sub of 0.5 sets 0.4.
        m_MainVolume[index] = Mathf.Clamp(vol, 0f, 1f);
        SA.m_Adx2Manager.SetCategoryVolume(category, m_MainVolume[index] * m_SubVolume[index]);
    }

    /// <summary>
    /// サウンドのメインボリューム値を取得する
    /// </summary>
    /// <param name="category">サウンドのカテゴリ</param>
    public float GetMainVolume(Adx2Const.CATEGORY category)
    {
        return m_MainVolume[(int)category];
    }

    void OnDestroy()
    {
        UnloadAllResources();
    }

    void Update()
    {
        // Completion is found by polling each frame. The own flag makes sure callbacks fire only
        // after a load that was requested through this class.
        if (m_IsLoading && SA.m_Adx2Manager.IsLoading == false)
        {
            m_IsLoading = false;

            if (m_OnLoadComplete != null)
            {
                // Cleared before being called, so a handler that starts a new LoadAsync keeps its
                // callback for the next completion.
                var onLoadComplete = m_OnLoadComplete;
                m_OnLoadComplete = null;
                onLoadComplete();
            }
        }
    }

    void LateUpdate()
    {
        // Resetting here, after every Update has run, limits the repeat check to calls made within
        // a single frame.
        m_LastPlayKeySameFrame = null;
    }

    public void LoadCommonSoundAsync()
    {
        // All three internal sheets pass isInternal as true and register no callback; only the BGM
        // sheet also passes an .awb path.
        LoadAsync(Adx2Const.CATEGORY.SE, "internal_se", "internal_se.acb", null, true, null);
        LoadAsync(Adx2Const.CATEGORY.BGM, "internal_bgm", "internal_bgm.acb", "internal_bgm.awb", true, null);
        LoadAsync(Adx2Const.CATEGORY.VOICE, "internal_voice", "internal_voice.acb", null, true, null);
    }

    /// <summary>
    /// BGM読み込み
    /// AFSアーカイブが外部バージョンアップするため、「external」と名前付けているが、内容はゲーム内で使用したい場面が来るかもしれないためFWで定义しています
    /// </summary>
    public void LoadExternalBgm()
    {
        // Loads synchronously through the manager without touching m_IsLoading, so no
        // load-complete callbacks fire for this load.
        SA.m_Adx2Manager.LoadSoundData(Adx2Const.CATEGORY.BGM, "external_bgm", "external_bgm.acb", "external_bgm.awb", false);
    }

    /// <summary>
    /// SE読み込み
    /// AFSアーカイブが外部バージョンアップするため、「external」と名前付けているが、内容はゲーム内で使用したい場面が来るかもしれないためFWで定义しています
    /// </summary>
    /// <param name="isAsync">非同期読み込みかそうでないか</param>
    /// <param name="callbackOnFinished">読み込み完了後のコールバック</param>
    public void LoadExternalSe(bool isAsync = false, System.Action callbackOnFinished = null)
    {
        if (isAsync)
        {
            LoadAsync(Adx2Const.CATEGORY.SE, "external_se_common", "external_se_common.acb", null, false, callbackOnFinished);
        }
        else
        {
            // The synchronous branch calls the callback directly once LoadSoundData returns, so
            // callers get a completion call in both modes.
            SA.m_Adx2Manager.LoadSoundData(Adx2Const.CATEGORY.SE, "external_se_common", "external_se_common.acb", null, false);
            
            if(callbackOnFinished != null)
            {
                callbackOnFinished();
            }
        }
    }

    /// <summary>
    /// アウトゲーム用のSEを読み込む
    /// AFSアーカイブが外部バージョンアップするため、「external」と名前付けているが、内容はゲーム内で使用したい場面が来るかもしれないためFWで定义しています
    /// </summary>
    /// <param name="isAsync">非同期読み込みフラグ</param>
    /// <param name="callbackOnFinished">読み込み完了後のコールバック</param>
    public void LoadExternalOutgameSe(bool isAsync = false, System.Action callbackOnFinished = null)
    {
        if (isAsync)
        {
            LoadAsync(Adx2Const.CATEGORY.SE, "external_se_outgame", "external_se_outgame.acb", "external_se_outgame.awb", false, callbackOnFinished);
        }
        else
        {
            SA.m_Adx2Manager.LoadSoundData(Adx2Const.CATEGORY.SE, "external_se_outgame", "external_se_outgame.acb", "external_se_outgame.awb", false);
            if(callbackOnFinished != null)
            {
                callbackOnFinished();
            }
        }
    }

    /// <summary>
    /// アウトゲーム用のSEを破棄する
    /// </summary>
    public void UnloadExternalOutgameSe()
    {
        // Checking first means nothing is unloaded when the sheet was never loaded.
        if (this.IsLoadSoundData(Adx2Const.CATEGORY.SE, "external_se_outgame"))
        {
            UnloadByCategoryAndName(Adx2Const.CATEGORY.SE, "external_se_outgame");
        }
    }

    /// <summary>
    /// ローディング中のエラー時
    /// </summary>
    public void UnloadAtLoadError()
    {
        // Clearing the flag means the following Update does not treat the failed load as finished
        // and run the queued callbacks for it.
        UnloadAllResources();
        m_IsLoading = false;
    }

    private void UnloadAllResources()
    {
        // Every category's sub volume goes back to 1 first, so a category that was faded out
        // returns to its main volume.
        ResetSubVolume();

        // The null checks use Unity's overloaded equality, so players whose objects have already
        // been destroyed are skipped.
        m_BGMAudioSources.ForEach(a => { if (a != null) a.Stop(); });
        m_SEAudioSources.ForEach(a => { if (a != null) a.Stop(); });
        m_VoiceAudioSources.ForEach(a => { if (a != null) a.Stop(); });
    }

    public void UnloadByCategory(Adx2Const.CATEGORY category)
    {
        SA.m_Adx2Manager.UnloadSoundData(category);
    }

    public void UnloadByCategoryAndName(Adx2Const.CATEGORY category, string sourceName)
    {
        SA.m_Adx2Manager.UnloadSoundData(category, sourceName);
    }

    public void LoadAsync(Adx2Const.CATEGORY category, string sourceName, string acbFilePath, string awbFilePath, bool isInternal = false, System.Action onLoadComplete = null)
    {
        // Overlapping loads share this one flag; Update clears it only when the manager as a whole
        // has stopped loading.
        m_IsLoading = true;

        SA.m_Adx2Manager.LoadSoundDataAsync(category, sourceName, acbFilePath, awbFilePath, isInternal);
        if (onLoadComplete != null)
        {
            m_OnLoadComplete += onLoadComplete;
        }
    }

    public List<string> LoadVoicesAsync(Adx2Const.CATEGORY category, string sourceNameFormat, string acbNameFormat, string awbNameFormat, List<string> listVoice, bool isInternal, System.Action onLoadComplete = null)
    {
        // The first six characters of each entry form a group key, so every entry must be at least
        // six characters long. The set makes each group load only once.
        HashSet<string> setCommon = new HashSet<string>();
        for (int i = 0; i < listVoice.Count; i++)
        {
            string id = listVoice[i].Substring(0, 6);
            setCommon.Add(id);
        }

        var list = new List<string>();
        foreach (var common in setCommon)
        {
            var sourceName = string.Format(sourceNameFormat, common);
            var acbName = string.Format(acbNameFormat, common);
            // For example, entries abc123_01 and abc123_02 share the prefix abc123, and a source
            // format of voice_{0} gives a single load named voice_abc123. A null awb format passes
            // null through.
            var awbName = awbNameFormat != null ? string.Format(awbNameFormat, common) : null;

            LoadAsync(category, sourceName, acbName, awbName, isInternal);
            list.Add(sourceName);
        }

        // Callbacks are added once, after all loads have been requested. Setting the flag again
        // matters when the list is empty: then Update runs the callback on the first frame the
        // manager is idle.
        if (onLoadComplete != null)
        {
            m_IsLoading = true;
            m_OnLoadComplete += onLoadComplete;
        }

        // The returned source names can later be passed to UnloadByCategoryAndName, one group at a
        // time.
        return list;
    }

    public bool IsLoadSoundData(Adx2Const.CATEGORY category, string soundName)
    {
        return SA.m_Adx2Manager.IsLoadSoundData(category, soundName);
    }

    /// <summary>
    /// SEが読み込まれているかを判定
    /// </summary>
    public bool IsLoadExternalSe()
    {
        return IsLoadSoundData(Adx2Const.CATEGORY.SE, "external_se_common");
    }

    public void PlayBGM(string key, float volume = 1f, bool isEnableReplay = false)
    {
        if (string.IsNullOrEmpty(key)) return;

        // The search starts from the first player, so the first one is reused when all are busy;
        // with a single BGM player, it is always that player.
        var bgm = m_BGMAudioSources[0];
        foreach (var source in m_BGMAudioSources)
        {
            if (source.IsPlaying()) continue;

            bgm = source;
            break;
        }
        // The key is compared with the chosen player's LastSoundName. StopAllBGM clears that name,
        // which lets the same key start again afterwards.
        if (bgm.LastSoundName == key && !isEnableReplay) return;

        bgm.PlayNormal(key, volume, false);
    }

    /// <summary>
    /// 強制的にBGM再生
    /// </summary>
    public void PlayBGMForce(string key, float volume = 1f)
    {
        if(string.IsNullOrEmpty(key)) return;

        var bgm = m_BGMAudioSources[0];    
        foreach (var source in m_BGMAudioSources)
        {
            if (source.IsPlaying()) continue;

            bgm = source;
            break;
        }

        // Unlike PlayBGM, this makes no LastSoundName comparison, so the key is requested even
        // when it matches the last one.
        bgm.PlayNormal(key, volume, false);
    }


    /// <summary>
    /// BGMが再生中か返す
    /// </summary>
    /// <returns>The play bgmby name.</returns>
    /// <param name="key">Key.</param>
    public bool IsPlayBGMbyName(string key)
    {
        if(string.IsNullOrEmpty(key)) return false;


        foreach (var source in m_BGMAudioSources)
        {
            // Only playing players count, so a stopped player whose last cue matches the key still
            // gives false.
            if (source.IsPlaying() == false) continue;

            if (source.LastSoundName == key)
            {
                return true;
            }
        }

        return false;
    }

    public void PlaySE(string key, float volume = 1f, float pitch = 1f)
    {
        // Camera.main is looked up on every call and must exist; otherwise reading its transform
        // throws.
        PlaySE(key, volume, pitch, Camera.main.transform.position);
    }
        
    public void PlaySE(string key, float volume, float pitch, Vector3 pos)
    {
        if (string.IsNullOrEmpty( key ))
        {
            return;
        }

        // A second request for the same key within one frame is dropped, so two callers firing the
        // same key together hear it only once.
        if (m_LastPlayKeySameFrame == key)
        {
            return;
        }

        m_LastPlayKeySameFrame = key;

        var se = m_SEAudioSources[0];
        foreach (var source in m_SEAudioSources)
        {
            if (source.IsPlaying()) continue;

            se = source;
            break;
        }

        // SEの位置情報を更新
        se.transform.localPosition = pos;

        // SEのピッチ値を更新
        se.pitch = pitch;

        // Position and pitch are written to the chosen player before playback and stay on it until
        // its next use. The position is local to m_SETransform, so PlayCommonSE's Vector3.zero
        // places the sound at that parent's origin.
        se.PlayNormal(key, volume, false);
    }

    /// <summary>
    /// SEの再生を停止
    /// </summary>
    /// <param name="key">KEY</param>
    public void StopSE(string key)
    {
        if(string.IsNullOrEmpty( key ))
        {
            return;
        }

        // Only the first playing player whose last cue matches is stopped; other players using the
        // same key keep playing.
        foreach (var source in m_SEAudioSources)
        {
            if (source.LastSoundName != key) continue;
            if (!source.IsPlaying()) continue;
            m_BaseDebug.Log(source.name + ":STOP");
            source.Stop();
            break;
        }
    }


    /*** COMMON SE ***/
    static string[] COMMON_SE_KEY = new string[]{
        "se025",    //COMMON_SE_OK = 0;
        "se031",    //COMMON_SE_CANCEL = 1;
        "se027",    //COMMON_SE_DECIDE = 2;
        "se028",    //COMMON_SE_ERROR = 3;
        "se029",    //COMMON_SE_SELECT = 4;
        "se030",    //COMMON_SE_OPEN = 5;
        "se031",    //COMMON_SE_CLOSE = 6;
        "se058",    //COMMON_SE_LISE_SCROLL = 7;
        "se061",    //COMMON_SE_TAB_TAP = 8;
        "se062",    //COMMON_SE_PAGE_CHANGE = 9;
        "se030",    //COMMON_SE_COMMON_DIALOG = 10;
        "se065",    //COMMON_SE_RARE_GET = 11;
        "se066",    //COMMON_SE_CHARA_TAP_FACE = 12;
        "se067"     //COMMON_SE_CHARA_TAP_OTHER = 13;
    };

    public void PlayCommonSE(int type){
        if (type < 0 || type >= COMMON_SE_MAXNUM) return;

        // Common SEs play at full volume and normal pitch, at the SE parent's local origin rather
        // than at the camera.
        PlaySE(COMMON_SE_KEY[type], 1f, 1f, Vector3.zero);
    }

    public void PlayVoice(string key, float volume, float pitch)
    {
        PlayVoice(key, volume, pitch, Camera.main.transform.position);
    }

    public void PlayVoice(string key, float volume, float pitch, Vector3 pos)
    {
        if (string.IsNullOrEmpty(key)) return;

        if (m_LastPlayKeySameFrame == key)
        {
            // Halving happens only when PlaySE started the same key in this frame, since only
            // PlaySE sets m_LastPlayKeySameFrame. A volume of 1 becomes 0.5, and the voice still
            // plays.
            volume /= 2;
        }

        var voice = m_VoiceAudioSources[0];
        foreach (var source in m_VoiceAudioSources)
        {
            if (source.IsPlaying()) continue;

            voice = source;
            break;
        }

        // Voices are placed by world position, whereas PlaySE sets a local position.
        voice.transform.position = pos;
        voice.pitch = pitch;

        voice.PlayNormal(key, volume, false);
    }

    /// <summary>
    /// Voiceの再生
    /// </summary>
    /// <param name="sourceName">CueSheet の名前を指定</param>
    public void PlayVoice(string sourceName, string key, float volume = 1f, float pitch = 1f)
    {
        PlayVoice(sourceName, key, volume, pitch, Camera.main.transform.position);
    }

    /// <summary>
    /// Voiceの再生
    /// </summary>
    /// <param name="sourceName">CueSheet の名前を指定</param>
    public void PlayVoice(string sourceName, string key, float volume, float pitch, Vector3 pos)
    {
        if (string.IsNullOrEmpty(key)) return;

        if (m_LastPlayKeySameFrame == key)
        {
            volume /= 2;
        }

        var voice = m_VoiceAudioSources[0];
        foreach (var source in m_VoiceAudioSources)
        {
            if (source.IsPlaying()) continue;

            voice = source;
            break;
        }

        voice.transform.position = pos;
        voice.pitch = pitch;

        voice.PlayFast(sourceName, key, volume, false);
    }

    /// <summary>
    /// Voiceの再生を停止
    /// </summary>
    public void StopVoice(string key)
    {
        if(string.IsNullOrEmpty(key)) return;

        foreach (var source in m_VoiceAudioSources)
        {
            // Uses the same first-match rule as StopSE, but without the debug log.
            if (source.LastSoundName != key) continue;
            if (!source.IsPlaying()) continue;
            source.Stop();
            break;
        }
    }

    /// <summary>
    /// サブボリューム値をリセット
    /// </summary>
    /// <param name="category">サウンドのカテゴリ</param>
    public void ResetSubVolume(Adx2Const.CATEGORY category)
    {
        // Any running fade, whatever its category, is stopped first, so it cannot overwrite the
        // reset value on its next frame.
        if (m_FadeCoroutine != null)
        {
            StopCoroutine(m_FadeCoroutine);
            m_FadeCoroutine = null;
        }

        var index = (int)category;
        m_SubVolume[index] = 1;
        SA.m_Adx2Manager.SetCategoryVolume(category, m_MainVolume[index] * m_SubVolume[index]);
    }

    /// <summary>
    /// サブボリューム値をリセット
    /// </summary>
    public void ResetSubVolume()
    {
        // Covers the three indexes the volume arrays hold, casting each one to CATEGORY.
        for (var i = 0; i < 3; i++)
        {
            var index = i;
            m_SubVolume[index] = 1;
            SA.m_Adx2Manager.SetCategoryVolume((Adx2Const.CATEGORY)index, m_MainVolume[index] * m_SubVolume[index]);
        }
    }

    /// <summary>
    /// サウンドのサブボリュームを設定
    /// </summary>
    /// <param name="category">サウンドのカテゴリ</param>
    /// <param name="targetVolume">目標サウンドボリューム</param>
    /// <param name="time">かかる時間</param>
    public void SetFadeCategoryVolume(Adx2Const.CATEGORY category, float targetVolume, float time = .5f)
    {
        if (m_FadeCoroutine != null)
        {
            StopCoroutine(m_FadeCoroutine);
            m_FadeCoroutine = null;
        }

        // The handle is kept so that the next fade, or a per-category reset, can stop this
        // coroutine.
        m_FadeCoroutine = StartCoroutine(FadeCategoryVolume(category, targetVolume, time));
    }

    private IEnumerator FadeCategoryVolume(Adx2Const.CATEGORY category, float endVolume, float time)
    {
        var categoryIndex = (int)category;
        var startVolume = m_SubVolume[categoryIndex];
        // Rate per second. Fading from 1 to 0 over 0.5 s gives -2 per second, so a 0.02 s frame
        // lowers the sub volume by 0.04.
        var subVolumePerSec = (endVolume - startVolume) / time;
        float minVolume;
        float maxVolume;

        // Clamp bounds, ordered for whichever direction the fade runs, so an uneven final frame
        // cannot overshoot the target.
        if (startVolume < endVolume)
        {
            minVolume = startVolume;
            maxVolume = endVolume;
        }
        else
        {
            minVolume = endVolume;
            maxVolume = startVolume;
        }

        var elapsedTime = .0f;
        // A time of zero or less skips the loop, and the target is then applied at once below.
        while (elapsedTime < time)
        {
            m_SubVolume[categoryIndex] = Mathf.Clamp(m_SubVolume[categoryIndex] + subVolumePerSec * Time.deltaTime, minVolume, maxVolume);
            SA.m_Adx2Manager.SetCategoryVolume(category, m_MainVolume[categoryIndex] * m_SubVolume[categoryIndex]);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Snaps to the exact target, because the summed frame steps rarely land on it.
        m_SubVolume[categoryIndex] = endVolume;
        SA.m_Adx2Manager.SetCategoryVolume(category, m_MainVolume[categoryIndex] * m_SubVolume[categoryIndex]);
    }

    public bool IsPlayingAnyBGM()
    {
        return SA.m_Adx2Manager.IsPlaying(Adx2Const.CATEGORY.BGM);
    }

    public bool IsPlayingAnySE()
    {
        return SA.m_Adx2Manager.IsPlaying(Adx2Const.CATEGORY.SE);
    }

    public bool IsPlayingAnyVoice()
    {
        return SA.m_Adx2Manager.IsPlaying(Adx2Const.CATEGORY.VOICE);
    }

    /// <summary>
    /// サウンド再生を停止する
    /// </summary>
    /// <param name="category">サウンドのカテゴリ</param>
    /// <param name="key">サウンドのキー</param>
    public void StopSound(Adx2Const.CATEGORY category, string key)
    {
        SA.m_Adx2Manager.Stop(category, key);
    }

    public void StopAllBGM()
    {
        // Clearing LastSoundName afterwards lets PlayBGM start the stopped key again instead of
        // skipping it as a repeat.
        m_BGMAudioSources.ForEach(x => { if (x.IsPlaying()) x.Stop(); });
        m_BGMAudioSources.ForEach(x => {
            x.LastSoundName = string.Empty;  
        });
    }

    public void StopAllSE()
    {
        m_SEAudioSources.ForEach(x => { if (x.IsPlaying()) x.Stop(); });
    }

    public void StopAllVoice()
    {
        // Calls Stop on every voice player, whether playing or not, unlike the BGM and SE
        // versions.
        m_VoiceAudioSources.ForEach(x => x.Stop());
    }

    public IEnumerator PlayVoiceDelay(float delayTime, string key)
    {
        // Both overloads are iterators, so they do nothing unless run through StartCoroutine. The
        // wait uses scaled game time.
        yield return new WaitForSeconds(delayTime);

        SA.m_SoundManagerCtrl.PlayVoice(key, 1.0f, 1.0f);
    }

    public IEnumerator PlayVoiceDelay(float delayTime, string sourceName, string key)
    {
        yield return new WaitForSeconds(delayTime);

        // Any playing voice is cut off before the check below, so it stops even when the sheet is
        // not loaded and nothing new plays.
        if (IsPlayingAnyVoice())
        {
            StopAllVoice();
        }

        if (!SA.m_Adx2Manager.IsLoadSoundData(Adx2Const.CATEGORY.VOICE, sourceName))
        {
            yield break;
        }

        SA.m_SoundManagerCtrl.PlayVoice(sourceName, key, 1.0f, 1.0f);
    }

    /// <summary>
    /// サウンドを削除しサウンドマネージャーからも削除する
    /// </summary>
    public void DeleteFile(string path)
    {
        SA.m_Adx2Manager.DeleteFile(path);
    }
}//end of class
