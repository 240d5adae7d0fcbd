/*
 * Runs a parsed adventure scenario: SetScript stores the script and scans commands, label bodies
 * and IF arms for the images, sounds, voices and emote files they name, and StartScript runs
 * CacheImages to load them before playback starts. PlayNextAction follows _cNextAction links with
 * _WaitActions as a return stack, and each Play helper's result decides whether to continue, stop
 * after the command, or retry it next frame. UpdateAdventure, called each frame, reveals text,
 * counts down waits and resumes the walk, while click handlers switch modes under the same flags.
 * FinishScript saves auto mode and releases assets.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Subclasses may extend playback through PlayNextActionIndividual, PlayFunctionActionEx and
/// GetVariableEx, whose implementations here only log an error, and may override PlayNextAction
/// itself. The class reads m_AdventureUI and the emote controller elements but never creates them,
/// so they must be assigned before StartScript or any click handler runs.
/// </summary>
public abstract class BaseScriptController : MonoBehaviour
{
    /// <summary>
    /// Seconds auto mode waits once a message is fully shown and no SE or voice is playing;
    /// UpdateAdventure subtracts Time.smoothDeltaTime from _iAutoModeWait each frame and resets it
    /// to this value after advancing.
    /// </summary>
    private const float _DEF_iAutoWait = 1f;
    /// <summary>
    /// Factor in GetMessageSendSpeed: the per-frame text speed is this times the reveal step times
    /// Time.smoothDeltaTime.
    /// </summary>
    protected const float TEXT_SPEED_BASE = 1.5f;
    /// <summary>
    /// Starting value of m_TextViewDelay, and also the polling interval in seconds while
    /// CacheImages waits for the SE, voice and scenario voice loads.
    /// </summary>
    protected const float TEXT_DELAY_TMP = 0.2f;

    /// <summary>
    /// Command names matched against _sActionName only by the asset pre-scan in
    /// SetCategorizeImageNames and CheckImageLoadAction; PlayNextAction dispatches on the command's
    /// class and _Type instead.
    /// </summary>
    const string _ACT_JUMP = "JUMP";
    const string _ACT_GOSUB = "GOSUB";
    const string _ACT_SELECT = "SELECT";
    const string _ACT_IF = "IF";
    const string _ACT_IMG_BG_SHOW = "IMG_BG_SHOW";
    const string _ACT_IMG_CH_SHOW = "IMG_CH_SHOW";
    const string _ACT_IMG_CH_FACE = "IMG_CH_FACE";
    const string _ACT_BGM_PLAY = "BGM_PLAY";
    const string _ACT_SE_PLAY = "SE_PLAY";
    const string _ACT_VOICE = "VOICE";
    const string _ACT_ADV_VOICE = "ADV_VOICE";
    const string _ACT_EMOTE_LOAD_CALL = "EMOTE_LOAD_CALL";
    const string _ACT_EMOTE_RELOAD_CALL = "EMOTE_RELOAD_CALL";

    /// <summary>
    /// Per-character voice bank name, filled with the character ID: CacheImages loads each bank
    /// under this name and the VOICE case of PlaySoundAction builds the same name to play from it,
    /// so both sides must keep the same format.
    /// </summary>
    const string _OUTGAME_VOICE_SOURCE_NAME_FORMAT = "adv_outgame_voice_{0}";
    /// <summary>
    /// Single source name for the scenario's own voice bank; ADV_VOICE plays from it and records it
    /// for the backlog, and FinishScript unloads it through _listLoadedVoiceSourceName.
    /// </summary>
    const string _ADV_VOICE_SOURCE_NAME = "adv_scenario_voice";
    /// <summary>
    /// Name of the adventure SE bank that CacheImages loads whenever the script plays any SE, and
    /// that FinishScript unloads every time it runs.
    /// </summary>
    const string _ADV_SE_SOURCE_NAME = "external_se_adv";

    /// <summary>
    /// Most commands one PlayNextAction call will play. For example, 150 consecutive image commands
    /// run 100 now; the loop leaves _NextRunAction on the 101st and returns, and the next call
    /// starts there.
    /// </summary>
    protected static readonly int _iScriptCommandLimitCount = 100;

    protected AdventureUI m_AdventureUI;

    /// <summary>
    /// When true, OnClickSkip also closes the cinema shutter as it ends the script; this class only
    /// reads it.
    /// </summary>
    protected bool m_tIsCinemaCloseStart = false;
    protected bool m_tIsStopFinishLoaded = false;

    /// <summary>
    /// Set by CacheImages: true when the script names at most four distinct emote files, all of
    /// which are then preloaded into m_Cache_Emote; false means PlayEmoteAction fetches each file
    /// when its load command plays.
    /// </summary>
    bool m_CachedEmote = false;

    /// <summary>
    /// One slot per emote layer; the script's 1-based layer argument minus one indexes these
    /// arrays, so only layers 1 and 2 are valid. Most emote cases skip a layer whose controller is
    /// null.
    /// </summary>
    protected EmoteCtrl[] m_EmoteCtrls = new EmoteCtrl[2];
    protected EmoteRenderImageCtrl[] m_EmoteRenderImageCtrls = new EmoteRenderImageCtrl[2];

    /// <summary>
    /// Per layer, true after EMOTE_SHOW opens it and false after EMOTE_CLEAR closes it. A normal
    /// choice closes every emote controller, and the choice callback reopens only the layers still
    /// flagged.
    /// </summary>
    bool[] m_ReshowEmoteFlag = new bool[2];

    protected string _ScenarioID;
    protected clsParsedScript _ParsedScript;

    /// <summary>
    /// User message speed, read from PlayerPrefs in SetScript or from the settings window when it
    /// closes; GetTextAddSpeed turns it into the reveal step.
    /// </summary>
    protected AdventureConst.MessageSpeed m_MessageSpeed { get; private set; }

    /// <summary>
    /// BGM requested while skipping; it is held here instead of played so that, if the skip stops
    /// at a choice, only the last requested track starts.
    /// </summary>
    string m_LastPlayedBGMName;

    #region LoadQueue
    // List
    List<AdventureCache_IMG> m_Cache_BgImages = new List<AdventureCache_IMG>();
    /// <summary>
    /// Character sprites built by CacheImages, one per character name, found by linear search on
    /// _filename when IMG_CH_SHOW plays. FinishScript nulls each entry's fields but leaves the
    /// entries in the list.
    /// </summary>
    List<AdventureCache_IMG> m_Cache_CharImages = new List<AdventureCache_IMG>();
    /// <summary>
    /// Emote files keyed by _filename; filled by CacheImages when m_CachedEmote is true, and
    /// otherwise by the completion callback of each load PlayEmoteAction starts, so a later load of
    /// the same file reuses the data.
    /// </summary>
    List<AdventureCache_Emote> m_Cache_Emote = new List<AdventureCache_Emote>();

    /// <summary>
    /// Every voice bank name CacheImages loaded; FinishScript unloads each one and then clears the
    /// list.
    /// </summary>
    List<string> _listLoadedVoiceSourceName = new List<string>();
    /// <summary>
    /// Scenario voice .acb and .awb paths; they are collected during loading and cleared in
    /// FinishScript.
    /// </summary>
    List<string> _listLoadedVoiceFilePath = new List<string>();

    // State Flags
    int _iLoadQueueCountImageBg = 0;
    /// <summary>
    /// This and the neighbouring counters track outstanding loads per asset kind: CacheImages sets
    /// each one, load callbacks decrement or zero it, and its last loop waits until all are zero or
    /// less.
    /// </summary>
    int _iLoadQueueCountImageBup = 0;
    int _iLoadQueueCountSoundBgm = 0;
    int _iLoadQueueCountSoundSe = 0;
    int _iLoadQueueCountSoundVoice = 0;
    int _iLoadQueueCountSoundADVVoice = 0;
    int _iLoadQueueCountEmote = 0;
    #endregion

    /// <summary>
    /// Persisted through PlayerPrefs: SetScript reads it and FinishScript writes it back as 0 or 1.
    /// </summary>
    public bool _tIsAutoMode;
    /// <summary>
    /// Seconds left before auto mode advances. SetScript sets it to 0, so the first finished
    /// message in auto mode advances at once; OnClickAutoMode and each auto advance set it to one
    /// second.
    /// </summary>
    public float _iAutoModeWait;
    /// <summary>
    /// While true, UpdateAdventure returns at once, pausing text, waits and auto mode until
    /// OnClickBackLogReturn clears it.
    /// </summary>
    bool _tIsBackLogView;
    /// <summary>
    /// True while a choice is on screen; it blocks message clicks, skipping and the auto-mode
    /// toggle, and keeps UpdateAdventure's optional wait from resuming the script.
    /// </summary>
    bool _tIsSelectMode;
    /// <summary>
    /// Asks UpdateAdventure to call PlayNextAction on its next frame. It is set when a command
    /// returns retry, when an emote, fade or battle command asks for a one-frame pause, and when a
    /// SYS_WAIT countdown ends.
    /// </summary>
    bool _tIsFuncRetry;
    /// <summary>
    /// Together with _iMastWaitFrame this is the SYS_WAIT countdown in UpdateAdventure frames;
    /// while it runs, retries wait, and clicks, back log, erase and settings requests are ignored.
    /// </summary>
    bool _tIsMastWait;
    int _iMastWaitFrame;
    /// <summary>
    /// While true, UpdateAdventure pauses everything, and a message window click leaves this mode
    /// through OnClickErase.
    /// </summary>
    bool _tIsEraseMode;
    /// <summary>
    /// True during OnClickSkip's run; PlaySoundAction then holds BGM back and starts no SE or
    /// voice.
    /// </summary>
    bool _tIsSkipAdv;
    /// <summary>
    /// Settings window open state, flipped by OnClickSettingsButton.
    /// </summary>
    bool _OnSettings;

    protected float m_TextViewDelay;
    int _iBackLogCount;
    /// <summary>
    /// Makes the script wait until no choice is up and no SE or voice is playing. SE_PLAY and
    /// choices set it; SE_STOP, a choice being made and a message window click clear it.
    /// </summary>
    protected bool _tIsOptionalWait;
    /// <summary>
    /// Together with _iMessageWaitTime this is the MES_WAIT countdown in UpdateAdventure frames.
    /// When it reaches zero the flag clears and nothing else is called; later frames move on
    /// through the optional-wait or auto-mode branches, or a click advances.
    /// </summary>
    protected bool _tIsMessageWait;
    protected int _iMessageWaitTime;
    /// <summary>
    /// Font size chosen by MES_SIZE: 2 selects the small text slots, 1 the big ones and any other
    /// value the normal ones, in SetUpMessages and both window size checks.
    /// </summary>
    protected int _iCurFontSize;

    /// <summary>
    /// Script variables. m_ResultA is written by GET_TRUST_LV and inserted into messages marked
    /// _HasInsert; RESULT_COPY copies it to m_GenvalA, m_GenvalB or m_ReturnValue; IF commands read
    /// the three strings through GetVariable; a request choice shows m_GenvalA and m_GenvalB.
    /// </summary>
    protected string m_ResultA;
    protected string m_GenvalA;
    protected string m_GenvalB;
    protected int m_ReturnValue;

    /// <summary>
    /// Zero-based layer whose mouth animation the last MES started, or -1 when no layer or ALL was
    /// given.
    /// </summary>
    int _iFaceTalkLayerID = -1;
    protected List<ScriptCommandAction> _WaitActions = new List<ScriptCommandAction>();
    /// <summary>
    /// Every MES played, in order; UpdateViewText reads only the last entry, whose _animSwitchInfo
    /// it consumes as the text reveals.
    /// </summary>
    protected List<ScriptCommandMessageAction> _MessageLogs = new List<ScriptCommandMessageAction>();
    /// <summary>
    /// EMOTE_PLAYMASTER commands with a switch index of 0 or more, queued to play during the next
    /// message's reveal instead of at once.
    /// </summary>
    List<ScriptCommandEmoteAction> _SwitchAnimActions = new List<ScriptCommandEmoteAction>();
    /// <summary>
    /// Text state, with values named by CurrentTextIndexState: 0 while a message reveals, -1 with
    /// nothing to reveal, -2 when the message is fully shown and waits for the player.
    /// </summary>
    protected int _iCurrentTextIndex = -1;
    /// <summary>
    /// Reveal step from the user speed setting; UpdateViewText treats 0 or less as show at once.
    /// </summary>
    protected int _iTextAddSpeed = 5;
    /// <summary>
    /// Reveal step set by the last MES_DELAY with a nonzero time.
    /// </summary>
    protected int _iTextAddSpeedByCommand = 5;
    string _sCurTalkName = string.Empty;
    /// <summary>
    /// Per-layer emote shake state: the flag marks a running shake and the time counts down by one
    /// per UpdateAdventure frame until StopEmoteShake runs.
    /// </summary>
    bool[] m_IsStartedEmoteShake = new bool[2];
    int[] m_EmoteShakeTime = new int[2];

    /// <summary>
    /// Fills the x offsets for character positions: value 0 is 350 to the left, 1 the center and 2
    /// 350 to the right. Both arrays are sized by the number of CharacterPosition values, so the
    /// enum needs at least three; entries past index 2 stay at (0, 0). PlayImageAction and
    /// PlayEmoteAction index these arrays with the position's numeric value.
    /// </summary>
    static BaseScriptController()
    {
        Array positions = Enum.GetValues(typeof(ScriptCommandConst.CharacterPosition));
        CharaViewPositions = new Vector2[positions.Length];
        CharaViewPositions[1] = new Vector2(0f, 0f);
        CharaViewPositions[0] = new Vector2(-350f, 0f);
        CharaViewPositions[2] = new Vector2(350f, 0f);
        EmoteCharaViewPositions = new Vector2[positions.Length];
        EmoteCharaViewPositions[1] = new Vector2(0f, 0f);
        EmoteCharaViewPositions[0] = new Vector2(-350f, 0f);
        EmoteCharaViewPositions[2] = new Vector2(350f, 0f);
    }

    public bool IsActiveCanvas()
    {
        return m_AdventureUI.gameObject.activeSelf;
    }

    public void SetActiveCanvas(bool active)
    {
        m_AdventureUI.gameObject.SetActive(active);
    }

    static Vector2[] s_CharaViewPositions;
    static Vector2[] s_EmoteCharaViewPositions;
    protected static Vector2[] CharaViewPositions
    {
        get
        {
            return s_CharaViewPositions;
        }
        private set
        {
            s_CharaViewPositions = value;
        }
    }
    protected static Vector2[] EmoteCharaViewPositions
    {
        get
        {
            return s_EmoteCharaViewPositions;
        }
        private set
        {
            s_EmoteCharaViewPositions = value;
        }
    }

    /// <summary>
    /// Turns the speed setting's numeric value into the reveal step: 0 gives 7, 1 gives 5, 2 gives
    /// 3 and 3 gives 1. A value of 4 or more gives 0 or less, which UpdateViewText treats as show
    /// at once.
    /// </summary>
    private int GetTextAddSpeed()
    {
        return 7 - (int)m_MessageSpeed * 2;
    }

    /// <summary>
    /// Per-frame text speed, e.g. step 5 at Time.smoothDeltaTime 0.0167 gives 1.5 * 5 * 0.0167,
    /// about 0.125. The frame time is read once when this runs, so the result keeps that frame's
    /// timing until it is recomputed.
    /// </summary>
    private float GetMessageSendSpeed(int textAddSpeed)
    {
        return TEXT_SPEED_BASE * textAddSpeed * Time.smoothDeltaTime;
    }

    /// <summary>
    /// シナリオを設定します
    /// </summary>
    /// <param name="scenarioID">台本のファイル名</param>
    public void SetScript(string scenarioID, clsParsedScript parsedScript)
    {
        _ScenarioID = scenarioID;
        _ParsedScript = parsedScript;

        _NextRunAction = parsedScript.ScriptCommandActions[0];

        _tIsStart = false;
        _tIsEnd = false;

        //画像ファイル名だけ先に取っておく
        //これをもとに画像をキャッシュする
        SetCategorizeImageNames();

        int nowMessageSpeedSettingValue = PlayerPrefs.GetInt(OutGameConst.settingAdvMessageSpeedPrefsKey, 1);
        if (System.Enum.IsDefined(typeof(AdventureConst.MessageSpeed), nowMessageSpeedSettingValue))
        {
            m_MessageSpeed = (AdventureConst.MessageSpeed)nowMessageSpeedSettingValue;
        }
        else
        {
            m_MessageSpeed = AdventureConst.MessageSpeed.NORMAL;
        }
        _iTextAddSpeed = GetTextAddSpeed();
        // The send speed is computed now but only pushed to the message window by MES_DELAY or
        // when the settings window closes.
        m_MessageSendSpeed = GetMessageSendSpeed(_iTextAddSpeed);
        m_TextViewDelay = TEXT_DELAY_TMP;
        _iBackLogCount = 0;

        // Any nonzero stored value turns auto mode on.
        _tIsAutoMode = System.Convert.ToBoolean(PlayerPrefs.GetInt(OutGameConst.advAutoModeKey, 0));
        _iAutoModeWait = 0;
        _tIsBackLogView = false;
        _tIsSelectMode = false;
        _tIsFuncRetry = false;
        _tIsMastWait = false;
        _iMastWaitFrame = 0;
        _tIsEraseMode = false;
        _tIsSkipAdv = false;
        _iFaceTalkLayerID = -1;
    }


    /// <summary>
    /// 取っておく画像の名前一覧
    /// </summary>
    public List<string> _listupImageBackgroundNames
    {
        get;
        private set;
    }

    /// <summary>
    /// Key is a character name; the list gets the face number of every IMG_CH_SHOW for it, repeats
    /// included. CacheImages loads one texture per key and ignores the face numbers.
    /// </summary>
    public Dictionary<string, List<int>> _listupImageBustupNames
    {
        get;
        private set;
    }

    /// <summary>
    /// Source and cue of the last ADV_VOICE; MES passes them to the backlog, and
    /// ResetEmoteFaceAnimation clears them once the voice stops or the player advances.
    /// </summary>
    public string m_LastPlayedVoiceSourceName
    {
        get;
        private set;
    }

    public string m_LastPlayedVoiceId
    {
        get;
        private set;
    }

    public List<string> _listupSoundBgmNames
    {
        get;
        private set;
    }

    public List<string> _listupSoundSeNames
    {
        get;
        private set;
    }

    /// <summary>
    /// Holds character IDs, not cue IDs: VOICE commands are grouped by _s_Arg_CharaID because one
    /// bank is loaded per character.
    /// </summary>
    public List<string> _listupSoundVoiceNames
    {
        get;
        private set;
    }

    public List<string> _listupSoundADVVoiceNames
    {
        get;
        private set;
    }

    public List<string> _listupEmoteNames
    {
        get;
        private set;
    }

    /// <summary>
    /// シナリオで使われる画像の名前を、画像の種類ごとにリストにして取りまとめておく。
    /// </summary>
    protected void SetCategorizeImageNames()
    {
        _listupImageBackgroundNames = new List<string>();
        _listupImageBustupNames = new Dictionary<string, List<int>>();
        _listupSoundBgmNames = new List<string>();
        _listupSoundSeNames = new List<string>();
        _listupSoundVoiceNames = new List<string>();
        _listupSoundADVVoiceNames = new List<string>();
        _listupEmoteNames = new List<string>();

        for (int i = 0; i < _ParsedScript.ScriptCommandActions.Count; i++)
        {
            ScriptCommandAction checkScript = _ParsedScript.ScriptCommandActions[i];

            switch (checkScript._sActionName)
            {
                case _ACT_JUMP:
                    {
                        ScriptCommandControlAction jump = checkScript as ScriptCommandControlAction;
                        List<ScriptCommandAction> listLabel = _ParsedScript.LabelActions[jump._sArg_Label];
                        for (int z = 0; z < listLabel.Count; z++)
                        {
                            DivideCheckImageLoadAction(listLabel[z]);
                        }
                    }
                    break;
                case _ACT_GOSUB:
                    {
                        ScriptCommandControlAction gosub = checkScript as ScriptCommandControlAction;
                        List<ScriptCommandAction> listLabel = _ParsedScript.LabelActions[gosub._sArg_Label];
                        for (int z = 0; z < listLabel.Count; z++)
                        {
                            DivideCheckImageLoadAction(listLabel[z]);
                        }
                    }
                    break;
                case _ACT_SELECT:
                    {
                        ScriptCommandSELECTAction select = checkScript as ScriptCommandSELECTAction;
                        for (int z = 0; z < select._lSelect.Count; z++)
                        {
                            List<ScriptCommandAction> listLabel = _ParsedScript.LabelActions[select._lSelect[z]._sSelectLabel];
                            for (int a = 0; a < listLabel.Count; a++)
                            {
                                DivideCheckImageLoadAction(listLabel[a]);
                            }
                        }
                    }
                    break;
                default:
                    DivideCheckImageLoadAction(checkScript);
                    break;
            }
        }

        List<string> keyList = new List<string>(_ParsedScript.LabelActions.Keys);
        for (int z = 0; z < keyList.Count; z++)
        {
            List<ScriptCommandAction> label = _ParsedScript.LabelActions[keyList[z]];
            m_BaseDebug.LogFormat("Key[{0}] Count[{1}]", keyList[z], label.Count);
            for (int a = 0; a < label.Count; a++)
            {
                DivideCheckImageLoadAction(label[a]);
            }
        }
    }

    /// <summary>
    /// Looks one level into IF commands: each command of both arms is checked, but an IF inside an
    /// arm goes to CheckImageLoadAction, which has no IF case, so its arms are not scanned.
    /// </summary>
    private void DivideCheckImageLoadAction(ScriptCommandAction action)
    {
        if (action._sActionName == _ACT_IF)
        {
            ScriptCommandBranchAction branch = action as ScriptCommandBranchAction;
            if (branch._lLabelTrue != null && 0 < branch._lLabelTrue.Count)
            {
                for (int ii = 0; ii < branch._lLabelTrue.Count; ii++)
                {
                    CheckImageLoadAction(branch._lLabelTrue[ii]);
                }
            }
            if (branch._lLabelFalse != null && 0 < branch._lLabelFalse.Count)
            {
                for (int ii = 0; ii < branch._lLabelFalse.Count; ii++)
                {
                    CheckImageLoadAction(branch._lLabelFalse[ii]);
                }
            }
        }
        else
        {
            CheckImageLoadAction(action);
        }
    }

    /// <summary>
    /// Adds the asset named by one command to its list. Each case casts with as and reads the
    /// result directly, so the command's class must match its name. IMG_CH_FACE only logs its
    /// arguments and queues nothing.
    /// </summary>
    private void CheckImageLoadAction(ScriptCommandAction action)
    {
        m_BaseDebug.Log("_sActionName[" + action._sActionName + "]");

        switch (action._sActionName)
        {
            case _ACT_IMG_BG_SHOW:
                ScriptCommandImageAction action_img = action as ScriptCommandImageAction;
                if (!_listupImageBackgroundNames.Contains(action_img._sArg_BackGround))
                {
                    _listupImageBackgroundNames.Add(action_img._sArg_BackGround);
                }
                break;

            case _ACT_IMG_CH_SHOW:
                ScriptCommandImageAction action_img_ch = action as ScriptCommandImageAction;
                if (!_listupImageBustupNames.ContainsKey(action_img_ch._sArg_ChangeCharacter))
                {
                    _listupImageBustupNames.Add(action_img_ch._sArg_ChangeCharacter, new List<int>());
                }
                _listupImageBustupNames[action_img_ch._sArg_ChangeCharacter].Add(action_img_ch._iArg_Face);
                break;

            case _ACT_IMG_CH_FACE:
                ScriptCommandImageAction action_img_em = action as ScriptCommandImageAction;

                m_BaseDebug.Log(_ACT_IMG_CH_FACE);
                m_BaseDebug.Log("Char [" + action_img_em._sArg_ChangeCharacter + "]");
                m_BaseDebug.Log("layer[" + action_img_em._sArg_Layer + "]");
                m_BaseDebug.Log("face [" + action_img_em._iArg_Face + "]");
                m_BaseDebug.Log("body [" + action_img_em._iArg_Body + "]");

                break;

            case _ACT_BGM_PLAY:
                ScriptCommandSoundAction action_bgm = action as ScriptCommandSoundAction;
                if (!_listupSoundBgmNames.Contains(action_bgm._s_Arg_ID))
                {
                    _listupSoundBgmNames.Add(action_bgm._s_Arg_ID);
                }                
                break;

            case _ACT_SE_PLAY:
                ScriptCommandSoundAction action_se = action as ScriptCommandSoundAction;
                if (!_listupSoundSeNames.Contains(action_se._s_Arg_ID))
                {
                    _listupSoundSeNames.Add(action_se._s_Arg_ID);
                }
                break;

            case _ACT_VOICE:
                ScriptCommandSoundAction action_voice = action as ScriptCommandSoundAction;
                if (!_listupSoundVoiceNames.Contains(action_voice._s_Arg_CharaID))
                {
                    _listupSoundVoiceNames.Add(action_voice._s_Arg_CharaID);
                }
                break;

            case _ACT_ADV_VOICE:
                ScriptCommandSoundAction action_advVoice = action as ScriptCommandSoundAction;
                if (!_listupSoundADVVoiceNames.Contains(action_advVoice._s_Arg_ID))
                {
                    _listupSoundADVVoiceNames.Add(action_advVoice._s_Arg_ID);
                }
                break;

            // Both emote load commands count, so a file named by either one is preloaded when
            // preloading is used.
            case _ACT_EMOTE_LOAD_CALL:
            case _ACT_EMOTE_RELOAD_CALL:
                ScriptCommandEmoteAction action_emote_l_w = action as ScriptCommandEmoteAction;
                if (!_listupEmoteNames.Contains(action_emote_l_w._sArg_ChangeCharacter))
                {
                    _listupEmoteNames.Add(action_emote_l_w._sArg_ChangeCharacter);
                }
                break;
        }
    }

    /// <summary>
    /// シナリオで使われる画像をキャッシュする。
    /// </summary>
    /// <param name="callbackOnFinished"></param>
    /// <returns></returns>
    public IEnumerator CacheImages(Action callbackOnFinished)
    {
        // Defers the first load to the frame after StartCoroutine.
        yield return null;

        _iLoadQueueCountImageBg = _listupImageBackgroundNames.Count;
        // Counts character names, not faces.
        _iLoadQueueCountImageBup = _listupImageBustupNames.Count;
        // Set to the number of BGM names, but all BGM comes from the one external_bgm bank, so a
        // single load zeroes the counter whatever the count.
        _iLoadQueueCountSoundBgm = _listupSoundBgmNames.Count;
        // Two steps when any SE is used, the shared external SE bank and the adventure SE bank;
        // each step decrements once, 2 then 1 then 0.
        _iLoadQueueCountSoundSe = _listupSoundSeNames.Count > 0 ? 2 : 0;
        _iLoadQueueCountSoundVoice = _listupSoundVoiceNames.Count;
        _iLoadQueueCountSoundADVVoice = _listupSoundADVVoiceNames.Count;
        _iLoadQueueCountEmote = _listupEmoteNames.Count;

        for (int i = 0; i < _listupImageBackgroundNames.Count; i++)
        {
            ResourceUtil.LoadAdventureBg(_listupImageBackgroundNames[i], (sName, sTex2DTmp) =>
            {
                Sprite sSprTmp = null;

                if (null == sTex2DTmp)
                {
                    m_BaseDebug.LogErrorFormat("読み込めません[{0}]", sName);
                }
                else
                {
                    // Pivot Vector2.zero puts the sprite's origin at its bottom-left corner, and
                    // the rect covers the whole texture.
                    sSprTmp = Sprite.Create(sTex2DTmp, new Rect(0, 0, sTex2DTmp.width, sTex2DTmp.height), Vector2.zero);
                    if (null == sSprTmp)
                    {
                        m_BaseDebug.LogErrorFormat("Sprite.Create 失敗[{0}]", sName);
                    }
                    else
                    {
                        // キャッシュ新規登録
                        AdventureCache_IMG imgTmp = new AdventureCache_IMG();
                        if (imgTmp == null)
                        {
                            m_BaseDebug.LogErrorFormat("new AdventureCache_IMG.Create 失敗[{0}]", sName);
                        }
                        else
                        {
                            imgTmp._filename = sName;
                            imgTmp._sTex2D = sTex2DTmp;
                            imgTmp._sSpr = sSprTmp;
                            m_Cache_BgImages.Add(imgTmp);
                        }
                    }
                }
                _iLoadQueueCountImageBg--;
            });
        }
        
        List<string> keyList = new List<string>(_listupImageBustupNames.Keys);
        for (int i = 0; i < keyList.Count; i++)
        {
            ResourceUtil.LoadAdventureChar(keyList[i], (sName, sTex2DTmp) =>
            {
                Sprite sSprTmp = null;

                if (null == sTex2DTmp)
                {
                    m_BaseDebug.LogErrorFormat("読み込めません[{0}]", sName);
                }
                else
                {
                    sSprTmp = Sprite.Create(sTex2DTmp, new Rect(0, 0, sTex2DTmp.width, sTex2DTmp.height), Vector2.zero);
                    if (null == sSprTmp)
                    {
                        m_BaseDebug.LogErrorFormat("Sprite.Create 失敗[{0}]", sName);
                    }
                    else
                    {
                        // キャッシュ新規登録
                        AdventureCache_IMG imgTmp = new AdventureCache_IMG();
                        if (imgTmp == null)
                        {
                            m_BaseDebug.LogErrorFormat("new AdventureCache_IMG.Create 失敗[{0}]", sName);
                        }
                        else
                        {
                            imgTmp._filename = sName;
                            imgTmp._sTex2D = sTex2DTmp;
                            imgTmp._sSpr = sSprTmp;
                            m_Cache_CharImages.Add(imgTmp);
                        }
                    }
                }

                _iLoadQueueCountImageBup--;
            });
        }

        // File not found だと止まるので、予め有無を確認してからロードする。
        if (!SA.m_SoundManagerCtrl.IsLoadSoundData(Adx2Const.CATEGORY.BGM, "external_bgm"))
        {
            SA.m_SoundManagerCtrl.LoadAsync(Adx2Const.CATEGORY.BGM, "external_bgm", "external_bgm.acb", "external_bgm.awb", false, () =>
            {
                _iLoadQueueCountSoundBgm = 0;
            });
        }
        else
        {
            _iLoadQueueCountSoundBgm = 0;
        }

        if (0 < _iLoadQueueCountSoundSe)
        {
            if (!SA.m_SoundManagerCtrl.IsLoadExternalSe())
            {
                SA.m_SoundManagerCtrl.LoadExternalSe(true, () =>
                {
                    _iLoadQueueCountSoundSe--;
                });
            }
            else
            {
                _iLoadQueueCountSoundSe--;
            }
            // Loaded whenever the script uses any SE, whether or not the shared bank was already
            // present.
            SA.m_SoundManagerCtrl.LoadAsync(Adx2Const.CATEGORY.SE, _ADV_SE_SOURCE_NAME, "external_se_adv.acb", "external_se_adv.awb", false, () =>
            {
                _iLoadQueueCountSoundSe--;
            });
        }

        // SE loads are awaited before any voice load starts.
        while (0 < _iLoadQueueCountSoundSe)
        {
            yield return new WaitForSeconds(TEXT_DELAY_TMP);
        }

        if (0 < _listupSoundVoiceNames.Count)
        {

            for (int i = 0; i < _listupSoundVoiceNames.Count; i++)
            {
                // Names follow the character ID, e.g. ID 12 gives source adv_outgame_voice_12 with
                // Outgame/outgame_voice_12.acb and .awb; the source is recorded so FinishScript
                // can unload it.
                string nameSource = string.Format(_OUTGAME_VOICE_SOURCE_NAME_FORMAT, _listupSoundVoiceNames[i]);
                string nameAcb = string.Format("Outgame/outgame_voice_{0}.acb", _listupSoundVoiceNames[i]);
                string nameAwb = string.Format("Outgame/outgame_voice_{0}.awb", _listupSoundVoiceNames[i]);

                _listLoadedVoiceSourceName.Add(nameSource);
                SA.m_SoundManagerCtrl.LoadAsync(Adx2Const.CATEGORY.VOICE, nameSource, nameAcb, nameAwb, false, () =>
                {
                    _iLoadQueueCountSoundVoice--;
                });
            }
        }

        while (0 < _iLoadQueueCountSoundVoice)
        {
            yield return new WaitForSeconds(TEXT_DELAY_TMP);
        }


        if (0 < _listupSoundADVVoiceNames.Count)
        {
            string voiceSourcePath = string.Empty;

            // The bank path depends on the scenario ID's first character. For m, characters 1 to 4
            // are parsed as a number: "m0012" gives 12 and so Adv/Main/adv_voice_m12, dropping the
            // leading zeros. An empty or null ID throws here.
            string strCategory = _ScenarioID.Substring(0, 1);
            if (strCategory == "m")
            {
                if (_ScenarioID.Length >= 5)
                {
                    string strIntMainID = _ScenarioID.Substring(1, 4);
                    int iMainID;
                    if (int.TryParse(strIntMainID, out iMainID))
                    {
                        voiceSourcePath = string.Format("Adv/Main/adv_voice_{0}{1}", strCategory, iMainID);
                    }
                }
            }
            else if (strCategory == "e")
            {
                // For e, characters 2 to 7 form the folder and characters 2 to 8 the parsed
                // number: "e_1234567" gives Adv/ev123456/adv_voice_ev1234567.
                if (_ScenarioID.Length >= 9)
                {
                    string strEventNumID = _ScenarioID.Substring(2, 6);
                    string strEventAllID = _ScenarioID.Substring(2, 7);
                    int iMainID;
                    if (int.TryParse(strEventAllID, out iMainID))
                    {
                        voiceSourcePath = string.Format("Adv/ev{0}/adv_voice_ev{1}", strEventNumID, iMainID);
                    }
                }
            }
            else if (strCategory == "c")
            {
                // For c, characters 1 to 5 are the chain number and 6 to 8 the sub ID: "c00012003"
                // gives chain 12, written as 00012 in the folder and 0012 in the file, so
                // Adv/c00012/adv_voice_c0012003.
                if (_ScenarioID.Length >= 9)
                {
                    string strChainID = _ScenarioID.Substring(1, 5);
                    string strSubID = _ScenarioID.Substring(6, 3);
                    int iChainID;
                    int iSubID;
                    if (int.TryParse(strChainID, out iChainID) && int.TryParse(strSubID, out iSubID))
                    {
                        voiceSourcePath = string.Format("Adv/c{0}/adv_voice_{1}{2}{3}", iChainID.ToString("D5"), strCategory, iChainID.ToString("D4"), strSubID);
                    }
                }
            }

            // Any other first character, a too-short ID or a parse failure leaves the path empty;
            // the warning branch then zeroes the counter, so playback starts without this bank.
            if (!string.IsNullOrEmpty(voiceSourcePath))
            {
                string voiceSourcePathAcb = voiceSourcePath + ".acb";
                string voiceSourcePathAwb = voiceSourcePath + ".awb";

                _listLoadedVoiceSourceName.Add(_ADV_VOICE_SOURCE_NAME);
                _listLoadedVoiceFilePath.Add(voiceSourcePathAcb);  
                _listLoadedVoiceFilePath.Add(voiceSourcePathAwb);  
                // The callback zeroes the counter outright, since every ADV_VOICE cue comes from
                // this one bank.
                SA.m_SoundManagerCtrl.LoadAsync(Adx2Const.CATEGORY.VOICE, _ADV_VOICE_SOURCE_NAME, voiceSourcePathAcb, voiceSourcePathAwb, false, () =>
                {
                    _iLoadQueueCountSoundADVVoice = 0;
                });
            }
            else
            {
                m_BaseDebug.LogWarning("シナリオIDが不明の為ボイスロードが出来ませんでした : " + _ScenarioID);
                _iLoadQueueCountSoundADVVoice = 0;
            }
        }

        while (0 < _iLoadQueueCountSoundADVVoice)
        {
            yield return new WaitForSeconds(TEXT_DELAY_TMP);
        }


        // Emotes are preloaded only when at most four files are named; e.g. five files preload
        // nothing, and each load command fetches its file when it plays.
        m_CachedEmote = _listupEmoteNames.Count <= 4;
        if (m_CachedEmote)
        {
            for (int i = 0; i < _listupEmoteNames.Count; i++)
            {
                AdventureCache_Emote cache_tmp = null;
                ResourceUtil.LoadAdventurePSB(_listupEmoteNames[i], (filename, psb) =>
                {
                    cache_tmp = new AdventureCache_Emote();
                    cache_tmp._filename = filename;
                    cache_tmp._psb = psb;
                    m_Cache_Emote.Add(cache_tmp);
                    _iLoadQueueCountEmote--;
                });
                // Waits each frame for this file's callback before requesting the next, so emote
                // files load one after another.
                while (cache_tmp == null)
                {
                    yield return null;
                }
            }
            m_BaseDebug.Log("ChachEmote.");
        }
        else
        {
            _iLoadQueueCountEmote = 0;
            m_BaseDebug.Log("NonChachEmote.");
        }

        // Also covers the background and character textures, which were started first and may
        // still be loading.
        while (0 < _iLoadQueueCountImageBg || 0 < _iLoadQueueCountImageBup || 
            0 < _iLoadQueueCountSoundBgm || 0 < _iLoadQueueCountSoundSe || 0 < _iLoadQueueCountSoundVoice || 
            0 < _iLoadQueueCountSoundADVVoice || 0 < _iLoadQueueCountEmote)
        {
            yield return new WaitForSeconds(.5f);
        }
        callbackOnFinished();
    }

    /// <summary>
    /// シナリオの再生を開始する
    /// </summary>
    public void StartScript()
    {
        if (SA.m_APILoadingCtrl != null)
        {
            SA.m_APILoadingCtrl.OpenRq();
        }

        StartCoroutine(CacheImages(() =>
        {
            if (SA.m_APILoadingCtrl != null)
            {
                SA.m_APILoadingCtrl.CloseRq();
            }
            _tIsStart = true;
            PlayNextAction();
        }));
    }

    /// <summary>
    /// Saves auto mode, then releases assets. Cache entries have their fields nulled but stay in
    /// their lists. A given stage BGM is started unless it is already playing. Every voice bank
    /// recorded during loading is unloaded and the record cleared, and the adventure SE bank is
    /// unloaded.
    /// </summary>
    public void FinishScript(string sAdventureRestorerStageBgmID)
    {
        // AutoModeの状態を保存
        PlayerPrefs.SetInt(OutGameConst.advAutoModeKey, System.Convert.ToInt32(_tIsAutoMode));

        //生成した背景画像とキャラ立ち絵アセットを削除
        for (int i = 0; i < m_Cache_BgImages.Count; i++)
        {
            m_Cache_BgImages[i]._filename = null;
            m_Cache_BgImages[i]._sTex2D = null;
            m_Cache_BgImages[i]._sSpr = null;
        }
        for (int i = 0; i < m_Cache_CharImages.Count; i++)
        {
            m_Cache_CharImages[i]._filename = null;
            m_Cache_CharImages[i]._sTex2D = null;
            m_Cache_CharImages[i]._sSpr = null;
        }
        for (int i = 0; i < m_Cache_Emote.Count; i++)
        {
            m_Cache_Emote[i]._filename = null;
            m_Cache_Emote[i]._psb = null;
        }

        if (sAdventureRestorerStageBgmID != null)
        {
            _listupSoundBgmNames.Remove(sAdventureRestorerStageBgmID);
        }

        if (sAdventureRestorerStageBgmID != null && !SA.m_SoundManagerCtrl.IsPlayBGMbyName(sAdventureRestorerStageBgmID))
        {
            SA.m_SoundManagerCtrl.PlayBGM(sAdventureRestorerStageBgmID);
        }

        if (0 < _listLoadedVoiceSourceName.Count)
        {
            for (int i = 0; i < _listLoadedVoiceSourceName.Count; i++)
            {
                SA.m_SoundManagerCtrl.UnloadByCategoryAndName(Adx2Const.CATEGORY.VOICE, _listLoadedVoiceSourceName[i]);
            }
            _listLoadedVoiceSourceName.Clear();
        }

        SA.m_SoundManagerCtrl.UnloadByCategoryAndName(Adx2Const.CATEGORY.SE, _ADV_SE_SOURCE_NAME);

        if (0 < _listLoadedVoiceFilePath.Count)
        {
            _listLoadedVoiceFilePath.Clear();
        }
    }


    /// <summary>
    /// 次の行動をさせる
    /// </summary>
    public virtual void PlayNextAction()
    {
        if (_tIsCommandWait)
        {
            //ここには本来ならこない処理
            return;
        }

        int ii;
        for (ii = 0; ii < _iScriptCommandLimitCount; ii++)
        {
            // _WaitActions works as a return stack. Jumps, IF arms and choices push the command
            // that follows them, null when they end their list. When a branch body runs out,
            // execution resumes from the nearest entry of the stack that is not null.
            while (_NextRunAction == null && 0 < _WaitActions.Count)
            {
                //複数の分岐がかかったのち、取り出した行動がNULLだっただけなので、すでに格納したNULLではないところまで戻ってみる
                _NextRunAction = _WaitActions[_WaitActions.Count - 1];
                _WaitActions.RemoveAt(_WaitActions.Count - 1);
            }

            if (_NextRunAction == null)
            {
                break;
            }

            if (_NextRunAction is ScriptCommandControlAction)
            {
                // JUMP and GOSUB both push the following command as the return point before
                // entering the label, so after the label body runs out play resumes there. ENDSUB
                // returns null and moves on to its own next command, which, when null, pops the
                // stack.
                ScriptCommandAction nextTmpAction = PlayControlAction(_NextRunAction as ScriptCommandControlAction);
                if (nextTmpAction != null)
                {
                    _WaitActions.Add(_NextRunAction._cNextAction);
                    _NextRunAction = nextTmpAction;
                    continue;
                }
            }
            else if (_NextRunAction is ScriptCommandMessageAction)
            {
                // PlayMessageAction returns 1 for MES and MES_WAIT, stopping the walk until a
                // click, auto mode or a retry calls again; other message types return 0 and
                // continue.
                int response = PlayMessageAction(_NextRunAction as ScriptCommandMessageAction);

                if (response < 0)
                {
                    _tIsFuncRetry = true;
                    return;
                }
                if (0 < response)
                {
                    break;
                }
            }
            else if (_NextRunAction is ScriptCommandSystemAction)
            {
                if (PlaySystemAction(_NextRunAction as ScriptCommandSystemAction))
                {
                    break;
                }
            }
            else if (_NextRunAction is ScriptCommandSELECTAction)
            {

                // The choice always stops the walk. The code after the loop moves _NextRunAction
                // to the command after the choice, but the choice callback replaces it with the
                // chosen label's first command and pushes that same next command as the return
                // point.
                PlaySelectAction(_NextRunAction as ScriptCommandSELECTAction);
                break;
            }
            else if (_NextRunAction is ScriptCommandSoundAction)
            {
                // Only SE_PLAY returns true, stopping the walk while the SE plays.
                if (PlaySoundAction(_NextRunAction as ScriptCommandSoundAction))
                {
                    break;
                }
            }
            else if (_NextRunAction is ScriptCommandImageAction)
            {
                PlayImageAction(_NextRunAction as ScriptCommandImageAction);
            }
            else if (_NextRunAction is ScriptCommandEmoteAction)
            {
                int ret = PlayEmoteAction(_NextRunAction as ScriptCommandEmoteAction);

                // -1 means the condition is not met yet and the same command reruns next frame. 1
                // also sets _tIsFuncRetry but breaks, so the command counts as done and play
                // resumes with the next command one frame later; the fade and battle cases read
                // their results the same way.
                if (ret < 0)
                {
                    _tIsFuncRetry = true;
                    return;
                }
                if (0 < ret)
                {
                    _tIsFuncRetry = true;
                    break;
                }
            }
            else if (_NextRunAction is ScriptCommandFadeAction)
            {
                int ret = PlayFadeAction(_NextRunAction as ScriptCommandFadeAction);

                if (ret < 0)
                {
                    _tIsFuncRetry = true;
                    return;
                }
                if (0 < ret)
                {
                    _tIsFuncRetry = true;
                    break;
                }
            }
            else if (_NextRunAction is ScriptCommandBattleAction)
            {
                int ret = PlayBattleCharAction(_NextRunAction as ScriptCommandBattleAction);

                if (ret < 0)
                {
                    _tIsFuncRetry = true;
                    return;
                }
                if (0 < ret)
                {
                    _tIsFuncRetry = true;
                    break;
                }
            }
            else if (_NextRunAction is ScriptCommandFunctionAction)
            {
                PlayFunctionAction(_NextRunAction as ScriptCommandFunctionAction);
            }
            else if (_NextRunAction is ScriptCommandBranchAction)
            {
                ScriptCommandBranchAction nextTmpAction = (ScriptCommandBranchAction)_NextRunAction;
                // An arm with commands is entered at its first command after the command following
                // the IF is pushed; the arm's own links carry on, and when they end the stack
                // returns play to after the IF. When no arm is entered, the IF acts as a plain
                // command.
                if (PlayBranchAction(nextTmpAction) && (nextTmpAction._lLabelTrue != null) && 0 < nextTmpAction._lLabelTrue.Count)
                {
                    _WaitActions.Add(_NextRunAction._cNextAction);
                    _NextRunAction = nextTmpAction._lLabelTrue[0];
                    continue;
                }
                else if ((nextTmpAction._lLabelFalse != null) && 0 < nextTmpAction._lLabelFalse.Count)
                {
                    _WaitActions.Add(_NextRunAction._cNextAction);
                    _NextRunAction = nextTmpAction._lLabelFalse[0];
                    continue;
                }
            }
            else
            {
                // Any other command class goes to the subclass hook; true stops the walk after it.
                if (PlayNextActionIndividual(_NextRunAction))
                {
                    break;
                }
            }

            _NextRunAction = _NextRunAction._cNextAction;
        }

        // At the limit the loop stops between commands: unless the script is done, the next call
        // starts from the command not yet played.
        if (ii == _iScriptCommandLimitCount && (_NextRunAction != null || 0 < _WaitActions.Count))
        {
            return;
        }

        // Reached with null only once the stack is empty. Close runs here only when SetEndClose
        // asked for it; UpdateAdventure calls Close anyway once it sees _tIsEnd.
        if (_NextRunAction == null)
        {
            m_BaseDebug.Log("終了");
            if (_tEndClose)
            {
                Close();
            }
            _tIsEnd = true;
        }
        else
        {
            // After a break, step past the command that stopped the walk, so the next call starts
            // after it.
            _NextRunAction = _NextRunAction._cNextAction;
        }
    }

    /// <summary>
    /// This implementation logs an error and returns false, so an unhandled command is skipped and
    /// the walk continues.
    /// </summary>
    public virtual bool PlayNextActionIndividual(ScriptCommandAction nextRunAction)
    {
        m_BaseDebug.LogError("Next Action Not Found![" + nextRunAction._sActionName + "]");
        return false;
    }


    #region Next step helpers
    /// <summary>
    /// メッセージを再生する
    /// 戻り値１：終了
    /// 戻り値０：継続
    /// 戻り値１未満：リトライ
    /// </summary>
    /// <param name="action"></param>
    protected int PlayMessageAction(ScriptCommandMessageAction action)
    {
        m_BaseDebug.Log("PlayMessageAction => " + action._Type);

        switch (action._Type)
        {
            case ScriptCommandConst.MessageType.MES:

                m_AdventureUI.mfGetMessWindowCtrlP().mfReset();

                //名前情報取得
                _sCurTalkName = getTalkName(action);
                m_AdventureUI.mfGetMessWindowCtrlP().mfSetTalkName(action._eArg_Talker, _sCurTalkName);

                // 登場人物、話し相手の変更
                if (action._HasInsert)
                {
                    action.SetInsertMessage(m_ResultA);
                }

                SetUpMessages(action);

                //会話連動開始
                _iFaceTalkLayerID = -1;
                // Layer "ALL" starts every layer's mouth animation; a number is read as 1-based,
                // e.g. "2" starts layer index 1, and numbers outside 1 and 2 start nothing. A
                // non-numeric layer makes int.Parse throw FormatException.
                if (action._sArg_Layer != null && 0 != action._iArg_IsTalk)
                {
                    if (action._sArg_Layer.Equals("ALL"))
                    {
                        for (int i = 0; i < m_EmoteCtrls.Length; i++)
                        {
                            m_EmoteCtrls[i].PlayTalkAnimation(OutGameConst.InitialMouseSize, OutGameConst.InitialTalkSpan);
                        }
                    }
                    else
                    {
                        _iFaceTalkLayerID = int.Parse(action._sArg_Layer) - 1;
                        if (_iFaceTalkLayerID >= 0 && _iFaceTalkLayerID < m_EmoteCtrls.Length)
                        {
                            m_EmoteCtrls[_iFaceTalkLayerID].PlayTalkAnimation(OutGameConst.InitialMouseSize, OutGameConst.InitialTalkSpan);
                        }
                    }
                }

                //バックログ用にメッセージログに追加
                _iBackLogCount++;
                _MessageLogs.Add(action);

                //UIに表示されるまで待たせる
                _iCurrentTextIndex = 0;

                // バックログ更新
                m_AdventureUI.mfUpdateBacklog(action, m_LastPlayedVoiceSourceName, m_LastPlayedVoiceId);
                return 1;

            case ScriptCommandConst.MessageType.MES_SIZE:
                m_BaseDebug.Log("_iArg_FontSize => " + action._iArg_FontSize);
                // The size applies to following MES commands through SetUpMessages and the window
                // size checks; the window is cleared now.
                _iCurFontSize = action._iArg_FontSize;
                //更新するメッセージウィンドウを決める
                m_AdventureUI.mfGetMessWindowCtrlP().mfClearMessageAll();

                _iCurrentTextIndex = -1;
                break;

            case ScriptCommandConst.MessageType.MES_CLEAR:
                //更新するメッセージウィンドウを決める
                m_AdventureUI.mfGetMessWindowCtrlP().mfClearMessageAll();

                _iCurrentTextIndex = -1;
                break;

            case ScriptCommandConst.MessageType.MES_CLOSE:
                //更新するメッセージウィンドウを決める
                m_AdventureUI.ctrlGoNext.mfCloseRq();
                m_AdventureUI.mfGetMessWindowCtrlP().mfReset();

                _iCurrentTextIndex = -1;

                break;

            case ScriptCommandConst.MessageType.MES_DELAY:
                //ディレイ設定
                if (action._iArg_DelayTime == 0)
                {
                    m_MessageSendSpeed = GetMessageSendSpeed(_iTextAddSpeed); // 書式設定に戻す 
                }
                else
                {
                    _iTextAddSpeedByCommand = action._iArg_DelayTime;
                    m_MessageSendSpeed = GetMessageSendSpeed(_iTextAddSpeedByCommand);
                }
                m_AdventureUI.mfGetMessWindowCtrlP().SetTextSendSpead(m_MessageSendSpeed);
                break;

            case ScriptCommandConst.MessageType.MES_SHAKE:
                break;

            // The wait length comes from the command's _iArg_ShakeTime field and counts
            // UpdateAdventure frames.
            case ScriptCommandConst.MessageType.MES_WAIT:
                _tIsMessageWait = true;
                _iMessageWaitTime = action._iArg_ShakeTime;
                return 1;
        }

        return 0;
    }

    /// <summary>
    /// システム系の再生
    /// </summary>
    /// <param name="action"></param>
    protected bool PlaySystemAction(ScriptCommandSystemAction action)
    {
        m_BaseDebug.Log("PlaySystemAction => " + action._Type);

        switch (action._Type)
        {
            case ScriptCommandConst.SystemType.SYS_WAIT:
                _tIsMastWait = true;
                _iMastWaitFrame = action._iArg_WaitTime;
                return true;
        }

        return false;
    }

    /// <summary>
    /// 選択肢の再生
    /// </summary>
    /// <param name="action"></param>
    protected void PlaySelectAction(ScriptCommandSELECTAction action)
    {
        m_BaseDebug.Log("PlaySelectAction");

        if (!IsActiveCanvas())
        {
            SetActiveCanvas(true);
        }

        //選択肢を生成させる=> 選択したぱたーんはあとで分岐させるために取っておく
        //まず配列を作る
        string[] strSelects = new string[action._lSelect.Count];
        for (int i = 0; i < action._lSelect.Count; i++)
        {
            strSelects[i] = action._lSelect[i]._sDisplayText;
        }
        // selectValue indexes _lSelect, so it must be the position of the picked text in
        // strSelects.
        Action<int> _SelectAction = (int selectValue) =>
        {
            m_BaseDebug.Log("選択した値=>" + action._lSelect[selectValue]._sSelectLabel);

            // Pushed before the label starts so that when the chosen label's commands run out,
            // play returns to the command after the choice.
            _WaitActions.Add(action._cNextAction);
            string strlabel = action._lSelect[selectValue]._sSelectLabel;

            if (_ParsedScript == null || !_ParsedScript.LabelActions.ContainsKey(strlabel))
            {
                m_BaseDebug.LogError("labelが設定されていません => " + strlabel);
            }

            for (int i = 0; i < m_EmoteRenderImageCtrls.Length; i++)
            {
                if (m_ReshowEmoteFlag[i])
                {
                    m_EmoteCtrls[i].Open();
                }
            }

            m_AdventureUI.SetSelectWindowMode(AdventureUI.SelectWindowMode.OFF);
            _tIsOptionalWait = false;
            // This is cleared before the chosen branch runs, so a choice the branch shows keeps it set.
            _tIsSelectMode = false;
            _NextRunAction = _ParsedScript.LabelActions[strlabel][0];
            PlayNextAction();
        };

        // 選択肢出現
        _tIsOptionalWait = true;
        _tIsSelectMode = true;
        // -1 stops UpdateViewText from revealing text and keeps the next arrow hidden while the
        // choice is up.
        _iCurrentTextIndex = -1;

        // A "request" choice uses the request proposal window with m_GenvalA and m_GenvalB and
        // leaves the emote layers open; any other type uses the normal window, passes _randomize
        // and closes every emote controller.
        if (action._uiType == "request")
        {
            // 派遣依頼
            m_AdventureUI.m_AdvReqestProposalSelectCtrl.mfSelectSetup(m_GenvalA, m_GenvalB, strSelects, _SelectAction);
            m_AdventureUI.SetSelectWindowMode(AdventureUI.SelectWindowMode.REQUEST_PROPOSAL);
        }
        else
        {
            m_AdventureUI.m_AdvSelectCtrl.mfSelectSetup(strSelects, _SelectAction, action._randomize);
            for (int i = 0; i < m_EmoteRenderImageCtrls.Length; i++)
            {
                m_EmoteCtrls[i].Close();
            }

            m_AdventureUI.SetSelectWindowMode(AdventureUI.SelectWindowMode.NORMAL);
        }
    }

    /// <summary>
    /// 画像関係の再生
    /// </summary>
    /// <param name="action"></param>
    protected void PlayImageAction(ScriptCommandImageAction action)
    {
        m_BaseDebug.Log("PlayImageAction => " + action._Type);

        if (!IsActiveCanvas())
        {
            SetActiveCanvas(true);
        }

        switch (action._Type)
        {
            case ScriptCommandConst.ImageType.IMG_BG_SHOW:

                //文字列で与えられたファイル名と一致する画像をキャッシュから引っ張って、画面に表示する
                Sprite sprBg = null;
                for (int i = 0; i < m_Cache_BgImages.Count; i++)
                {
                    if (action._sArg_BackGround == m_Cache_BgImages[i]._filename)
                    {
                        sprBg = m_Cache_BgImages[i]._sSpr;
                        break;
                    }
                }

                // A name not in the cache logs an error and leaves the background unchanged.
                if (null == sprBg)
                {
                    m_BaseDebug.LogError("BGが読み込めませんでした[" + action._sArg_BackGround + "]");
                    break;
                }

                //表示時間わりふり
                float fAlpha = action._iArg_Alpga / 255f;
                //表示アルファに切り替えが必要かを確認
                bool b_AlphaFadShow = (fAlpha >= 1.0f) ? false : true;

                //表示アルファに切り替えが必要かを確認して実行
                m_AdventureUI.mfSetBgImage(sprBg, b_AlphaFadShow, fAlpha);
                break;

            case ScriptCommandConst.ImageType.IMG_CH_SHOW:

                //文字列で与えられたファイル名と一致する画像をキャッシュから引っ張って、画面に表示する
                Sprite sprCharString = null;
                for (int i = 0; i < m_Cache_CharImages.Count; i++)
                {
                    if (action._sArg_ChangeCharacter == m_Cache_CharImages[i]._filename)
                    {
                        sprCharString = m_Cache_CharImages[i]._sSpr;
                        break;
                    }
                }

                if (null == sprCharString)
                {
                    m_BaseDebug.LogError("CHARが読み込めませんでした[" + action._sArg_ChangeCharacter + "]");
                    break;
                }

                //変更するキャラのレイヤー
                int ch_show_layer = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;
                int iPosition = (int)action._eArg_Position;

                m_BaseDebug.Log("iPosition => " + iPosition);
                m_AdventureUI.mfSetCharImage(sprCharString, false, ch_show_layer, CharaViewPositions[iPosition]);
                break;

            case ScriptCommandConst.ImageType.IMG_CH_CLEAR:

                //変更するキャラのレイヤー
                if (action._sArg_ChangeCharacter != null) break; // It's emote function
                int change_layer = int.Parse(action._sArg_Layer) - 1;
                m_AdventureUI.mfSetCharClear(change_layer);
                break;

            case ScriptCommandConst.ImageType.IMG_CH_FACE:
                break;

            case ScriptCommandConst.ImageType.IMG_CH_LIGHT:
                break;

            case ScriptCommandConst.ImageType.IMG_SHAKE:
                // 画面UIを揺らす処理
                m_AdventureUI.SetShakeBG((float)action._iArg_Shake, action._iArg_ShakeCycle);
                break;

            case ScriptCommandConst.ImageType.IMG_JUMP:
                // キャラレイヤーごとに実数アニメションで移動させる処理
                int jumpLayerNo = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;
                m_AdventureUI.mfGetCharLayerP(jumpLayerNo).mfShakeJumpRq();
                break;

            case ScriptCommandConst.ImageType.IMG_HIDE:
                m_AdventureUI.mfSetBgDisp(false);
                m_AdventureUI.mfSetCharDispAll(false);
                break;
            case ScriptCommandConst.ImageType.IMG_SHOW:
                m_AdventureUI.mfSetBgDisp(true);
                m_AdventureUI.mfSetCharDispAll(true);
                break;
            case ScriptCommandConst.ImageType.IMG_LAYER:
                //変更するキャラのレイヤー
                int frontLayerNo = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;
                m_AdventureUI.mfSetFlontCharLayerP(frontLayerNo);
                break;


            case ScriptCommandConst.ImageType.IMG_EFFECT_SHOW:
                // The effect ID indexes m_ScreenEffects directly; a color of -1 keeps the effect's
                // current color.
                m_AdventureUI.m_ScreenEffects[action._iArg_EffectId].SetActive(true);
                if (action._iArg_Color != -1)
                {
                    m_AdventureUI.ChangeScreenEffectColor(action._iArg_Color, action._iArg_EffectId);
                }
                break;

            case ScriptCommandConst.ImageType.IMG_EFFECT_CLEAR:
                for (int i = 0; i < m_AdventureUI.m_ScreenEffects.Length; i++)
                {
                    m_AdventureUI.m_ScreenEffects[i].SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// 画像関係の再生
    /// </summary>
    /// <param name="action"></param>
    protected int PlayEmoteAction(ScriptCommandEmoteAction action)
    {
        m_BaseDebug.Log("PlayEmoteAction => " + action._Type);

        if (!IsActiveCanvas())
        {
            SetActiveCanvas(true);
        }

        switch (action._Type)
        {
            // 立ち絵読み込み
            case ScriptCommandConst.EmoteType.EMOTE_LOAD_CALL:
            case ScriptCommandConst.EmoteType.EMOTE_RELOAD_CALL:
                // 変更するキャラのレイヤー
                int emote_load_layer = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;

                // A cached file is handed to the controller at once. Without preloading, a file
                // not yet cached is fetched from an asset bundle and added to m_Cache_Emote when
                // it arrives, for later reloads. Both paths return 1, and a following
                // EMOTE_LOAD_WAIT retries until IsLoadedFile is true.
                if (null != m_EmoteCtrls[emote_load_layer])
                {
                    m_EmoteRenderImageCtrls[emote_load_layer].gameObject.SetActive(true);
                    m_EmoteCtrls[emote_load_layer].Init();
                    m_EmoteCtrls[emote_load_layer].SetCheckTrust(false);

                    if (m_CachedEmote)
                    {
                        for (int i = 0; i < m_Cache_Emote.Count; i++)
                        {
                            if (m_Cache_Emote[i]._filename == action._sArg_ChangeCharacter)
                            {
                                m_EmoteCtrls[emote_load_layer].SetAdventurePSB(m_Cache_Emote[i]._filename, m_Cache_Emote[i]._psb);
                                return 1;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < m_Cache_Emote.Count; i++)
                        {
                            if (m_Cache_Emote[i]._filename == action._sArg_ChangeCharacter)
                            {
                                m_EmoteCtrls[emote_load_layer].SetAdventurePSB(m_Cache_Emote[i]._filename, m_Cache_Emote[i]._psb);
                                return 1;
                            }
                        }
                        m_EmoteCtrls[emote_load_layer].LoadPSB_FromAssetBundle(action._sArg_ChangeCharacter, (assetName, textAssset) =>
                        {
                            AdventureCache_Emote cache = new AdventureCache_Emote();
                            cache._filename = assetName;
                            cache._psb = textAssset;
                            m_Cache_Emote.Add(cache);
                        });
                    }
                    return 1;
                }
                break;

            // 立ち絵読込終了チェック
            case ScriptCommandConst.EmoteType.EMOTE_LOAD_WAIT:
            case ScriptCommandConst.EmoteType.EMOTE_RELOAD_WAIT:
                // 変更するキャラのレイヤー
                int emote_load_layer_wait = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;

                if (null != m_EmoteCtrls[emote_load_layer_wait])
                {
                    if (!m_EmoteCtrls[emote_load_layer_wait].IsLoadedFile())
                    {
                        return -1;
                    }
                }
                break;

            // 立ち絵アンロード
            case ScriptCommandConst.EmoteType.EMOTE_UNLOAD:
                // 変更するキャラのレイヤー
                int emote_unload_layer = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;

                if (null != m_EmoteCtrls[emote_unload_layer])
                {
                    if (m_EmoteCtrls[emote_unload_layer].IsLoadedFile())
                    {
                        m_EmoteCtrls[emote_unload_layer].UnloadPSB();
                    }
                    m_EmoteRenderImageCtrls[emote_unload_layer].gameObject.SetActive(false);
                }
                break;

            // 立ち絵表示
            case ScriptCommandConst.EmoteType.EMOTE_SHOW:
                // 変更するキャラのレイヤー
                int emote_show_layer = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;

                // キャラ位置
                int show_position = (int)action._eArg_Position;
                Vector2 showPos = EmoteCharaViewPositions[show_position];

                // キャラ向き (左向き = reverse, 右向き = standard)
                bool show_direction = (action._eArg_Direction == ScriptCommandConst.CharacterDirection.reverse);

                // Show acts only on a layer that is not open yet, so position and direction
                // requests for an open layer are ignored.
                if (null != m_EmoteCtrls[emote_show_layer] && !m_EmoteRenderImageCtrls[emote_show_layer].IsOpen())
                {
                    // 表示位置を移動して表示
                    m_AdventureUI.mfSetEmoteCharLayerPos(emote_show_layer, showPos);
                    m_EmoteRenderImageCtrls[emote_show_layer].OpenRq();
                    m_ReshowEmoteFlag[emote_show_layer] = true;

                    // キャラ向き変更
                    if (show_direction == (m_EmoteRenderImageCtrls[emote_show_layer].transform.localScale.x > 0f) ||
                        !show_direction == (m_EmoteRenderImageCtrls[emote_show_layer].transform.localScale.x < 0f))
                    {
                        m_EmoteRenderImageCtrls[emote_show_layer].transform.SetLocalScaleX(m_EmoteRenderImageCtrls[emote_show_layer].transform.localScale.x * -1);                        
                    }                    
                }
                break;

            // 立ち絵表示終了チェック
            case ScriptCommandConst.EmoteType.EMOTE_SHOW_WAIT:
                // 変更するキャラのレイヤー
                int emote_show_layer_wait = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;

                if (null != m_EmoteCtrls[emote_show_layer_wait] && !m_EmoteRenderImageCtrls[emote_show_layer_wait].IsOpen())
                {
                    return -1;
                }
                break;

            // 立ち絵非表示
            case ScriptCommandConst.EmoteType.EMOTE_CLEAR:
                // 変更するキャラのレイヤー
                int emote_clear_layer = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;

                // An open layer is asked to close and its reshow flag cleared, so a later choice
                // will not reopen it; a running shake on the layer stops either way.
                if (null != m_EmoteRenderImageCtrls[emote_clear_layer])
                {
                    if (m_EmoteRenderImageCtrls[emote_clear_layer].IsOpen())
                    {
                        m_EmoteRenderImageCtrls[emote_clear_layer].CloseRq();
                        m_ReshowEmoteFlag[emote_clear_layer] = false;
                    }

                    if (m_IsStartedEmoteShake[emote_clear_layer])
                    {
                        StopEmoteShake(emote_clear_layer);
                    }
                }
                break;

            // 立ち絵非表示終了チェック
            case ScriptCommandConst.EmoteType.EMOTE_CLEAR_WAIT:
                // 変更するキャラのレイヤー
                int emote_clear_layer_wait = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;

                if (null != m_EmoteRenderImageCtrls[emote_clear_layer_wait] && !m_EmoteRenderImageCtrls[emote_clear_layer_wait].IsClose())
                {
                    return -1;
                }
                break;

            case ScriptCommandConst.EmoteType.EMOTE_PLAYTIMELINE:
                // 変更するキャラのレイヤー
                int layerNum2 = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;
                string label2 = action._sArg_EmoteLabel;
                int mat2 = action._iArg_EmoteFlag;
                if (null != m_EmoteCtrls[layerNum2])
                {
                    m_EmoteCtrls[layerNum2].PlayAnimation(label2, mat2, true);
                }
                break;

            // 立ち絵の特定表情を再生
            case ScriptCommandConst.EmoteType.EMOTE_FACE:
                // 変更するキャラのレイヤー
                int ee_layer = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;
                if (null != m_EmoteCtrls[ee_layer])
                {
                    // Face numbers 1 to 5 pick an animation, with 5 also passing _iArg_Body; 0 and
                    // any other number play the default animation.
                    switch (action._iArg_Face)
                    {
                        default:
                        case 0:
                            m_EmoteCtrls[ee_layer].PlayDefaultAnimation();
                            break;
                        case 1:
                            m_EmoteCtrls[ee_layer].PlayAppearAnimation();
                            break;
                        case 2:
                            m_EmoteCtrls[ee_layer].PlayAngerAnimation();
                            break;
                        case 3:
                            m_EmoteCtrls[ee_layer].PlaySadAnimation();
                            break;
                        case 4:
                            m_EmoteCtrls[ee_layer].PlayPreasureAnimation();
                            break;
                        case 5:
                            m_EmoteCtrls[ee_layer].PlayShynessAnimation(action._iArg_Body);
                            break;
                    }
                }
                break;

            // 共通アニメ化マスタアニメ流用
            case ScriptCommandConst.EmoteType.EMOTE_PLAYMASTER:
                // A switch index of 0 or more defers the animation: UpdateViewText plays it once
                // the message reveal reaches the matching offset. Otherwise it plays now.
                if (action._iArg_EmoteSwitch >= 0)
                {
                    _SwitchAnimActions.Add(action);
                }
                else
                {
                    // 変更するキャラのレイヤー
                    int layerNum = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;
                    int mat = action._iArg_EmoteFlag;
                    if (null != m_EmoteCtrls[layerNum])
                    {
                        m_EmoteCtrls[layerNum].PlayAnimationByCharAnimeMaster(action._sArg_ChangeCharacter, mat);
                    }
                }
                break;

            case ScriptCommandConst.EmoteType.EMOTE_SHAKE:
                int emote_shake_layer = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;
                // A second EMOTE_SHAKE on a shaking layer restarts its countdown with the new
                // time; UpdateAdventure stops the shake when the frames run out.
                if (!m_IsStartedEmoteShake[emote_shake_layer])
                {
                    m_IsStartedEmoteShake[emote_shake_layer] = true;
                }
                m_EmoteShakeTime[emote_shake_layer] = action._iArg_ShakeTime;
                m_AdventureUI.StartEmoteShake(emote_shake_layer, action._iArg_ShakeCycle);
                break;

            // 表示レイヤー最前面表示切り替え
            case ScriptCommandConst.EmoteType.EMOTE_LAYER:
                int frontEmoteLayerNo = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;
                m_AdventureUI.mfSetFlontEmoteCharLayerP(frontEmoteLayerNo);
                break;

            // キャラエフェクト再生
            case ScriptCommandConst.EmoteType.EMOTE_EFFECT_SET:
                // レイヤー
                int effect_set_layer = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;

                // エフェクト倍率 || エフェクト番号
                float effect_set_scale = action._fArg_EffectScl;
                int effect_set_id = action._iArg_EffectNo;

                // エフェクトマスタ取得
                chara_effect_mast_VO charaEffectMastVO = chara_effect_mast_Proxy.Get_chara_effect_mast_VO(action._sArg_ChangeCharacter, effect_set_id);
                if (null == charaEffectMastVO)
                {
                    break;
                }

                if (null != m_AdventureUI.m_CharEffectBases[effect_set_layer])
                {
                    GameObject effobj = GameObject.Instantiate(m_AdventureUI.m_CharEffects[effect_set_id]);
                    effobj.transform.SetParent(m_AdventureUI.m_CharEffectBases[effect_set_layer].transform, false);

                    // A master direction of 1 mirrors the effect, giving an x scale of -scale.
                    // Effect number 8 is not scaled but rotated about z by -30 degrees times the
                    // direction, e.g. -30 for direction 1 and 0 for direction 0. Position comes
                    // from the first two entries of effect_position.
                    float direction = 1.0f;
                    if (charaEffectMastVO.direction == 1)
                    {
                        direction = -1.0f;
                    }

                    effobj.transform.SetLocalPosition(charaEffectMastVO.effect_position[0], charaEffectMastVO.effect_position[1], 0);
                    
                    if (effect_set_id != 8)
                    {
                        effobj.transform.SetLocalScale(effect_set_scale * direction, effect_set_scale, effect_set_scale);
                    }
                    else
                    {
                        effobj.transform.Rotate(0, 0, -30f * charaEffectMastVO.direction);
                    }
                }
                break;

            // キャラエフェクト削除
            case ScriptCommandConst.EmoteType.EMOTE_EFFECT_CLEAR:
                int effect_clear_layer = (action._sArg_Layer != null) ? int.Parse(action._sArg_Layer) - 1 : 0;

                if (null != m_AdventureUI.m_CharEffectBases[effect_clear_layer])
                {
                    // Destroys every effect instantiated under this layer's base.
                    m_AdventureUI.m_CharEffectBases[effect_clear_layer].DestroyChildren();
                }
                break;
        }

        return 0;
    }

    /// <summary>
    /// フェード関係の再生
    /// 戻り値１：終了
    /// 戻り値０：継続
    /// 戻り値１未満：リトライ
    /// </summary>
    /// <param name="action"></param>
    protected int PlayFadeAction(ScriptCommandFadeAction action)
    {
        m_BaseDebug.Log("PlayFadeAction => " + action._Type);

        if (!IsActiveCanvas())
        {
            SetActiveCanvas(true);
        }

        switch (action._Type)
        {
            case ScriptCommandConst.FadeType.FADE_CINEMA_FULL:
                m_AdventureUI.ChangeCinemaShatter(BattleUICinemaShatter.CINEMA_SHATTER_MODE.OPEN);
                return 1;
            case ScriptCommandConst.FadeType.FADE_CINEMA_MIDDLE:
                m_AdventureUI.ChangeCinemaShatter(BattleUICinemaShatter.CINEMA_SHATTER_MODE.CINEMA);
                return 1;
            case ScriptCommandConst.FadeType.FADE_CINEMA_CLOSE:
                m_AdventureUI.ChangeCinemaShatter(BattleUICinemaShatter.CINEMA_SHATTER_MODE.CLOSE);
                return 1;
            case ScriptCommandConst.FadeType.FADE_CINEMA_FAST:
                m_AdventureUI.ChangeCinemaShatter(BattleUICinemaShatter.CINEMA_SHATTER_MODE.FAST_CLOSE);
                return 1;
            case ScriptCommandConst.FadeType.FADE_IN:

                // _sArg_Color is six hex digits read as red, green and blue pairs, e.g. "FF8000"
                // gives 1, about 0.502 and 0; fewer than six characters throws. _iArg_Time is
                // divided by 100 before being passed as the per-second fade value, e.g. 50 becomes
                // 0.5.
                float fadeIn_r = (float)byte.Parse(action._sArg_Color.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
                float fadeIn_g = (float)byte.Parse(action._sArg_Color.Substring(2, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
                float fadeIn_b = (float)byte.Parse(action._sArg_Color.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 255f;

                float fadeIn_Time = (float)action._iArg_Time / 100f;

                m_AdventureUI.m_Fade2D.SetColor(fadeIn_r, fadeIn_g, fadeIn_b);
                m_AdventureUI.m_Fade2D.SetFadeInPerSec(fadeIn_Time);
                m_AdventureUI.m_Fade2D.FadeIn();
                break;

            case ScriptCommandConst.FadeType.FADE_OUT:

                float fadeOut_r = (float)byte.Parse(action._sArg_Color.Substring(0, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
                float fadeOut_g = (float)byte.Parse(action._sArg_Color.Substring(2, 2), System.Globalization.NumberStyles.HexNumber) / 255f;
                float fadeOut_b = (float)byte.Parse(action._sArg_Color.Substring(4, 2), System.Globalization.NumberStyles.HexNumber) / 255f;

                float fadeOut_Time = (float)action._iArg_Time / 100f;

                m_AdventureUI.m_Fade2D.SetColor(fadeOut_r, fadeOut_g, fadeOut_b);
                m_AdventureUI.m_Fade2D.SetFadeOutPerSec(fadeOut_Time);
                m_AdventureUI.m_Fade2D.FadeOut();

                break;

            case ScriptCommandConst.FadeType.FADE_WAIT:
                if (m_AdventureUI.m_Fade2D.IsFade())
                {
                    return -1;
                }
                break;
        }
        return 0;
    }

    /// <summary>
    /// バトルキャラ関係の再生
    /// 戻り値１：終了
    /// 戻り値０：継続
    /// 戻り値１未満：リトライ
    /// </summary>
    /// <param name="action"></param>
    protected int PlayBattleCharAction(ScriptCommandBattleAction action)
    {
        m_BaseDebug.Log("PlayBattleCharAction => " + action._Type);

        if (SQ_BattleCtrl.Instance == null || SQ_BattleCtrl.Instance.Player == null)
        {
            m_BaseDebug.LogError("SQ_BattleCtrl yet!");
            return 0;
        }

        switch (action._Type)
        {
            // バトル待機モーション指定
            case ScriptCommandConst.BattleType.BCHAR_PLAY:
                SQ_BattleCtrl.Instance.Player.ModeChange(action._eArg_Mode);
                return 1;

            // バトル待機モーション終了チェック
            case ScriptCommandConst.BattleType.BCHAR_WAIT:
                return -1;
        }
        return 0;
    }


    /// <summary>
    /// 再生することができない<see cref="ScriptCommandControlAction"/>引数で与えられた場合
    /// ぬるぽ
    /// </summary>
    /// <param name="action"></param>
    protected ScriptCommandAction PlayControlAction(ScriptCommandControlAction action)
    {
        m_BaseDebug.Log("PlayControlAction => " + action._Type);

        switch (action._Type)
        {
            case ScriptCommandConst.ControllType.JUMP:
            case ScriptCommandConst.ControllType.GOSUB:
                break;

            case ScriptCommandConst.ControllType.ENDSUB:
                return null;
        }

        return _ParsedScript.LabelActions[action._sArg_Label][0];
    }



    /// <summary>
    /// 再生することができない<see cref="ScriptCommandFunctionAction"/>引数で与えられた場合
    /// ぬるぽ
    /// </summary>
    /// <param name="action"></param>
    protected void PlayFunctionAction (ScriptCommandFunctionAction action)
    {
        m_BaseDebug.Log("PlayFunctionAction => " + action._Type);

        switch (action._Type)
        {
            case ScriptCommandConst.FunctionType.GET_TRUST_LV:
                m_ResultA = SVO.on_view_chara.trust_level.ToString();
                break;

            case ScriptCommandConst.FunctionType.GET_PROPOSAL_REQUEST_NAME:
                // With no request proposal the variables keep their previous values; a master
                // entry that is not found leaves its variable unchanged.
                if (SVO.request_proposal == null)
                {
                    return;
                }
                request_type_mast_VO requestType = request_type_mast_Proxy.Get_request_type_mast_VO(SVO.request_proposal.request_type_id);
                if (requestType != null)
                {
                    m_GenvalA = requestType.request_type_name;
                }
                request_mast_VO request = request_mast_Proxy.Get_request_mast_VO(SVO.request_proposal.request_type_id, SVO.request_proposal.request_id);
                if (request != null)
                {
                    m_GenvalB = request.request_name;
                }
                break;

            case ScriptCommandConst.FunctionType.GET_EVENT_STAT:
                // 未使用
                break;

            case ScriptCommandConst.FunctionType.SET_RETURN_VALUE:
                // int.Parse throws on text that is not a whole number, here and in the
                // RETURN_VALUE copy below.
                m_ReturnValue = int.Parse(action._sArg_ReturnValue);
                break;

            case ScriptCommandConst.FunctionType.RESULT_COPY:
                // Any other target name copies nothing.
                if (action._sArg_CopyTo == "GENVAL_A")
                {
                    m_GenvalA = m_ResultA;
                }
                else if (action._sArg_CopyTo == "GENVAL_B")
                {
                    m_GenvalB = m_ResultA;
                }
                else if (action._sArg_CopyTo == "RETURN_VALUE")
                {
                    m_ReturnValue = int.Parse(m_ResultA);
                }
                break;

            default:
                PlayFunctionActionEx(action);
                break;
        }      
    }

    protected virtual void PlayFunctionActionEx(ScriptCommandFunctionAction action)
    {
        m_BaseDebug.LogError("Next Action Not Ready![" + action._sActionName + "]");
    }


    /// <summary>
    /// 再生することができない<see cref="ScriptCommandBranchAction"/>引数で与えられた場合
    /// ぬるぽ
    /// </summary>
    /// <param name="action"></param>
    protected bool PlayBranchAction(ScriptCommandBranchAction action)
    {
        m_BaseDebug.Log("BranchControlAction => " + action._Type);
        // 左辺
        int iValueLeft = GetVariable(action._sValueLeftType, action._sValueLeftTag);
        // 右辺
        int iValueRight = GetVariable(action._sValueRightType, action._sValueRightTag);

        switch(action._sRule)
        {
            case "eq":
                if(iValueLeft == iValueRight)
                {
                    return true;
                }
                break;
            case "not":
                if(iValueLeft != iValueRight)
                {
                    return true;
                }
                break;
            case "<eq":
                if (iValueLeft <= iValueRight )
                {
                    return true;
                }
                break;
            case "<":
                if (iValueLeft < iValueRight)
                {
                    return true;
                }
                break;
            case ">eq":
                if (iValueLeft >= iValueRight)
                {
                    return true;
                }
                break;
            case ">":
                if (iValueLeft > iValueRight)
                {
                    return true;
                }
                break;

        }

        return false;
    }

    /// <summary>
    /// RESULT_A, GENVAL_A and GENVAL_B are replaced by the variable's current text; any other value
    /// is taken as literal text. The text is parsed as an integer, e.g. "10" gives 10. If it does
    /// not parse, including a null variable, GetVariableEx receives that text, being the variable's
    /// contents or the literal, together with unitTag.
    /// </summary>
    private int GetVariable(string value, string unitTag)
    {
        int returnValue = 0;
        switch (value)
        {
            case "RESULT_A":
                value = m_ResultA;
                break;

            case "GENVAL_A":
                value = m_GenvalA;
                break;

            case "GENVAL_B":
                value = m_GenvalB;
                break;

            default:
                break;
        }

        if (int.TryParse(value, out returnValue))
        {
            return returnValue;
        }

        return GetVariableEx(value, unitTag);
    }

    /// <summary>
    /// This implementation logs an error and returns 0, so a side that does not parse compares as
    /// 0.
    /// </summary>
    protected virtual int GetVariableEx(string value, string unitTag)
    {
        m_BaseDebug.LogError("Next Action Not Ready![" + value + ":" + unitTag + "]");
        return 0;
    }

    /// <summary>
    /// サウンドの再生
    /// </summary>
    /// <param name="action"></param>
    protected bool PlaySoundAction(ScriptCommandSoundAction action)
    {
        m_BaseDebug.Log("PlaySoundAction => " + action._Type);
        string sAdvAssetName = string.Empty;
        switch (action._Type)
        {
            case ScriptCommandConst.SoundType.BGM_PLAY:
                sAdvAssetName = action._s_Arg_ID;
                if (!_tIsSkipAdv)
                {
                    SA.m_SoundManagerCtrl.PlayBGM(sAdvAssetName);
                }
                else
                {
                    m_LastPlayedBGMName = sAdvAssetName;
                }
                break;

            case ScriptCommandConst.SoundType.BGM_STOP:
                SA.m_SoundManagerCtrl.StopAllBGM();
                break;

            case ScriptCommandConst.SoundType.SE_PLAY:
                // A new SE or voice first stops every playing one, so cues never overlap.
                SA.m_SoundManagerCtrl.StopAllSE();
                sAdvAssetName = action._s_Arg_ID;
                if (!_tIsSkipAdv)
                {
                    SA.m_SoundManagerCtrl.PlaySE(sAdvAssetName);
                }
                _tIsOptionalWait = true;
                return true;

            case ScriptCommandConst.SoundType.SE_STOP:
                if (!_tIsSkipAdv)
                {
                    SA.m_SoundManagerCtrl.StopAllSE();
                }
                _tIsOptionalWait = false;
                break;

            case ScriptCommandConst.SoundType.VOICE:
                SA.m_SoundManagerCtrl.StopAllVoice();
                sAdvAssetName = action._s_Arg_ID;
                // The bank name is built from the character ID exactly as CacheImages named it at
                // load time.
                string strSourceKey = string.Format(_OUTGAME_VOICE_SOURCE_NAME_FORMAT, action._s_Arg_CharaID);
                if (!_tIsSkipAdv)
                {
                    SA.m_SoundManagerCtrl.PlayVoice(strSourceKey, sAdvAssetName);
                }
                break;

            case ScriptCommandConst.SoundType.ADV_VOICE:
                SA.m_SoundManagerCtrl.StopAllVoice();
                sAdvAssetName = action._s_Arg_ID;				
                if (!_tIsSkipAdv)
				{
	                SA.m_SoundManagerCtrl.PlayVoice(_ADV_VOICE_SOURCE_NAME, sAdvAssetName);	
				}

                // Recorded even while skipping; the next MES writes it to the backlog, and
                // UpdateAdventure clears it and stops mouth animation once no voice is playing.
                m_LastPlayedVoiceSourceName = _ADV_VOICE_SOURCE_NAME;
                m_LastPlayedVoiceId = action._s_Arg_ID;
                break;
        }
        return false;
    }
    #endregion


    /// <summary>
    /// メッセージを更新する
    /// </summary>
    /// <param name="isViewAll">全文表示するか</param>
    protected void UpdateViewText(bool isViewAll)
    {
        if (_iTextAddSpeed <= 0)
        {
            isViewAll = true;
        }

        //最初は文字を送る
        if (0 <= _iCurrentTextIndex || isViewAll)
        {
            if (_MessageLogs.Count == 0)
            {
                m_BaseDebug.Log("何も表示する文言が設定されていません");

                m_AdventureUI.mfGetMessWindowCtrlP().mfReset();

                _iCurrentTextIndex = -1;
                return;
            }

            bool end_send;
            // 全文取得モード
            end_send = m_AdventureUI.mfGetMessWindowCtrlP().TextSending(isViewAll);

            // E.g. offsets 5 and 12 with two queued actions: at 7 visible characters the first
            // plays; if the player then reveals the whole text, the second plays before the queue
            // is cleared.
            if (_MessageLogs[_MessageLogs.Count - 1]._animSwitchInfo.Count > 0 && _SwitchAnimActions.Count > 0 &&
                _MessageLogs[_MessageLogs.Count - 1]._animSwitchInfo[0].offset <= m_AdventureUI.mfGetMessWindowCtrlP().GetVisibleMessageCharCnt())
            {
                int layerNum = (_SwitchAnimActions[0]._sArg_Layer != null) ? int.Parse(_SwitchAnimActions[0]._sArg_Layer) - 1 : 0;
                int mat = _SwitchAnimActions[0]._iArg_EmoteFlag;
                m_EmoteCtrls[layerNum].PlayAnimationByCharAnimeMaster(_SwitchAnimActions[0]._sArg_ChangeCharacter, mat);

                _SwitchAnimActions.RemoveAt(0);
                _MessageLogs[_MessageLogs.Count - 1]._animSwitchInfo.RemoveAt(0);
            }

            if (end_send)
            {
                // 最後に処理していない表情切り替えアクションがあるかチェック
                if (_MessageLogs[_MessageLogs.Count - 1]._animSwitchInfo.Count > 0 && _SwitchAnimActions.Count > 0)
                {
                    int iLastSwitchActionIndex = _SwitchAnimActions.Count - 1;
                    int layerNum = (_SwitchAnimActions[iLastSwitchActionIndex]._sArg_Layer != null) ? int.Parse(_SwitchAnimActions[iLastSwitchActionIndex]._sArg_Layer) - 1 : 0;
                    int mat = _SwitchAnimActions[iLastSwitchActionIndex]._iArg_EmoteFlag;
                    m_EmoteCtrls[layerNum].PlayAnimationByCharAnimeMaster(_SwitchAnimActions[iLastSwitchActionIndex]._sArg_ChangeCharacter, mat);
                }

                _SwitchAnimActions.Clear();
                _iCurrentTextIndex = -2;
            }
        }

        // Auto mode keeps the next arrow hidden; otherwise it shows only once the text is fully
        // shown.
        if (_tIsAutoMode)
        {
            m_AdventureUI.ctrlGoNext.mfCloseRq();
        }
        else
        {
            if (_iCurrentTextIndex == -2)
            {
                m_AdventureUI.ctrlGoNext.mfOpenRq();
            }
            else
            {
                m_AdventureUI.ctrlGoNext.mfCloseRq();
            }
        }
    }

    /// <summary>
    /// メッセージ枠の行数を判定する。
    /// </summary>
    /// <param name="currentMessageAction"></param>
    /// <returns></returns>
    public AdventureMessWindowSize.eMwinSize getMessCountW(ScriptCommandMessageAction currentMessageAction)
    {
        AdventureMessWindowSize.eMwinSize size = AdventureMessWindowSize.eMwinSize.eSize20;
        int cntDef = 0;
        int cntRb = 0;
        int adjCnt = 0;
        int allCnt = 0;

        for (int ii = 0; ii < currentMessageAction._TextLineList.Count; ii++)
        {
            ScriptCommandMessageAction.SubTextLine subList = currentMessageAction._TextLineList[ii];

            cntDef = 0;
            for (int ij = 0; ij < subList._BaseList.Count; ij++)
            {
                if (subList._BaseList[ij] == null) continue;
                ScriptCommandMessageAction.SubText sub = subList._BaseList[ij];
                cntDef += sub.Text.Length;
            }

            cntRb = 0;
            if (subList._tIsRuby)
            {
                //ルビ使用
                for (int ij = 0; ij < subList._RubyList.Count; ij++)
                {
                    if (subList._RubyList[ij] == null) continue;
                    ScriptCommandMessageAction.SubText sub = subList._RubyList[ij];
                    cntRb += sub.Text.Length;
                }
            }

            if (_iCurFontSize == 2)
            {
                adjCnt = cntDef / 2;
            }
            else if (_iCurFontSize == 1)
            {
                adjCnt = cntDef * 2;
            }
            else
            {
                adjCnt = cntDef;
            }

            allCnt = (allCnt < adjCnt) ? adjCnt : allCnt;
        }

        if (20 < allCnt)
        {
            size = AdventureMessWindowSize.eMwinSize.eSize25;
        }
        else
        {
            size = AdventureMessWindowSize.eMwinSize.eSize20;
        }


        return size;
    }

    /// <summary>
    /// メッセージ枠の高さ位置を判定する。
    /// </summary>
    /// <param name="currentMessageAction"></param>
    /// <returns></returns>
    public AdventureMessWindowSize.eMwinIdt getMessCountH(ScriptCommandMessageAction currentMessageAction)
    {
        AdventureMessWindowSize.eMwinIdt num = AdventureMessWindowSize.eMwinIdt.eIdt2;
        int cntIdx = 0;

        for (int ii = 0; ii < currentMessageAction._TextLineList.Count; ii++)
        {
            ScriptCommandMessageAction.SubTextLine sList = currentMessageAction._TextLineList[ii];

            if (0 < sList._BaseList.Count)
            {
                if (_iCurFontSize == 2)
                {
                    cntIdx += 1;
                }
                else if (_iCurFontSize == 1)
                {
                    cntIdx += 2;
                }
                else
                {
                    cntIdx += 1;
                }
            }
        }

        if (2 < cntIdx)
        {
            num = AdventureMessWindowSize.eMwinIdt.eIdt3;
        }


        return num;
    }

    /// <summary>
    /// メッセージをUIに設定
    /// </summary>
    /// <param name="currentMessageAction"></param>
    public void SetUpMessages(ScriptCommandMessageAction currentMessageAction)
    {
        //メッセージの描画

        bool hasMessage = false;
        bool hasRuby = false;
        string setTextBase = string.Empty;
        string setTextRuby = string.Empty;

        List<TextAlphaSendCtrl.TextColorParameter> listTextColor = new List<TextAlphaSendCtrl.TextColorParameter>();
        for (int ii = 0; ii < currentMessageAction._TextLineList.Count; ii++)
        {
            hasMessage = false;
            hasRuby = false;

            StringBuilder addTextBase = new StringBuilder();
            StringBuilder addTextRuby = new StringBuilder();
            listTextColor.Clear();

            ScriptCommandMessageAction.SubTextLine subList = currentMessageAction._TextLineList[ii];
            for (int ij = 0; ij < subList._BaseList.Count; ij++)
            {
                if (subList._BaseList[ij] == null) continue;

                hasMessage = true;
                hasRuby = true;

                if (subList._BaseList[ij].TextColor != null)
                {
                    listTextColor.Add(subList._BaseList[ij].TextColor);
                }
                addTextBase.Append(subList._BaseList[ij].Text);
                if (subList._RubyList[ij] != null)
                {
                    addTextRuby.Append(subList._RubyList[ij].Text);
                }
            }

            setTextBase = addTextBase.ToString();
            setTextRuby = addTextRuby.ToString();

            setTextRuby = string.Empty; // ルビは使用しない

            if (_iCurFontSize == 2)
            {
                m_AdventureUI.mfGetMessWindowCtrlP().mfSetSmallMessageActive(ii, hasMessage);
                m_AdventureUI.mfGetMessWindowCtrlP().mfSetSmallMessage(ii, setTextBase);
            }
            else if (_iCurFontSize == 1)
            {
                m_AdventureUI.mfGetMessWindowCtrlP().mfSetBigMessageActive(ii, hasMessage, hasRuby);
                m_AdventureUI.mfGetMessWindowCtrlP().mfSetBigMessage(ii, setTextBase, setTextRuby);
            }
            else
            {
                m_AdventureUI.mfGetMessWindowCtrlP().mfSetMessageActive(ii, hasMessage, hasRuby);
                m_AdventureUI.mfGetMessWindowCtrlP().mfSetMessage(ii, setTextBase, setTextRuby, listTextColor);
            }
        }
    }

    /// <summary>
    /// 各名前
    /// </summary>
    /// <param name="currentMessageAction"></param>
    /// <returns></returns>
    public string getTalkName(ScriptCommandMessageAction currentMessageAction)
    {
        string setTextBase = string.Empty;
        if (currentMessageAction._sArg_TalkName != null)
        {
            setTextBase = currentMessageAction._sArg_TalkName;
            if (setTextBase.Equals(ScriptCommandConst.LabelTackPlayer))
            {
                setTextBase = SVO.user_data.user_name; // プレイヤー名に置き換え
            }
        }
        return setTextBase;
    }

    /// <summary>
    /// Checks the raw name, so it is true for the player label even though getTalkName shows the
    /// user's name in its place.
    /// </summary>
    public bool IsTalkNamePlayer(ScriptCommandMessageAction currentMessageAction)
    {
        string setTextBase = string.Empty;
        if (currentMessageAction._sArg_TalkName != null)
        {
            setTextBase = currentMessageAction._sArg_TalkName;
            if (setTextBase.Equals(ScriptCommandConst.LabelTackPlayer))
            {
                return true;
            }
        }
        return false;
    }
   
    // 口動かすのに使う情報の取得
    public List<bool> setFaceTalkData(ScriptCommandMessageAction action)
    {
        List<bool> data = new List<bool>();

        if (action._sArg_Layer == null)
        {
            return null;
        }

        string act = string.Empty;
        for (int ii = 0; ii < action._TextLineList.Count; ii++)
        {
            ScriptCommandMessageAction.SubTextLine subList = action._TextLineList[ii];
            for (int ij = 0; ij < subList._BaseList.Count; ij++)
            {
                if (subList._BaseList[ij] == null) continue;
                act += subList._BaseList[ij].Text;
            }
        }

        List<string> ignore = new List<string>();
        ignore.Add("。");
        ignore.Add("、");
        ignore.Add("…");
        ignore.Add("　");

        m_BaseDebug.Log("length[" + act.Length + "]");
        for (int ii = 0; ii < act.Length; ii++)
        {
            data.Add(true);
        }

        //隙間用
        if (0 < data.Count)
        {
            data.Add(false);
        }

        int iPos = 0;
        for (int jj = 0; jj < ignore.Count; jj++)
        {
            iPos = 0;
            while (true)
            {
                iPos = act.IndexOf(ignore[jj], iPos + 1);
                if (0 <= iPos)
                {
                    m_BaseDebug.Log("iPos[" + iPos + "]");
                    // iPos is always below act.Length, which is one less than data.Count, so the
                    // index is in range.
                    data[iPos] = false;
                }
                else
                {
                    break;
                }
            }
        }

        return data;
    }

    /// <summary>
    /// Names for the raw values of _iCurrentTextIndex: WaitingConfirm is -2, None is -1 and Writing
    /// is 0.
    /// </summary>
    protected enum CurrentTextIndexState
    {
        WaitingConfirm = -2,
        None,

        Writing = 0,
    }

    protected enum FaceTalkState
    {

        Standby = 0, // 待機
        Wait,
        Open00,
        Open01,
    }

    private enum ImageType
    {
        None = 0,
        Background,
        Bustup,
    }

    protected BaseDebug m_BaseDebug = new BaseDebug();

    /// <summary>
    /// 再生終了したらにシナリオを閉じます
    /// </summary>
    protected void Close()
    {
        SA.m_SoundManagerCtrl.StopAllVoice();
    }

    public bool CheckEnd()
    {
        return _tIsEnd;
    }

    public void SetEndClose(bool Close)
    {
        _tEndClose = Close;
    }

    /// <summary>
    /// 毎フレームの更新。終了したら false を返す
    /// </summary>
    public bool UpdateAdventure()
    {
        if (!string.IsNullOrEmpty(m_LastPlayedVoiceId))
        {
            if (!SA.m_SoundManagerCtrl.IsPlayingAnyVoice())
            {
                ResetEmoteFaceAnimation();
            }
        }
        else if (_iCurrentTextIndex == -2)
        {
            StopEmoteFace();
        }

        if (_tIsBackLogView)
        {
            return true;
        }
        if (_tIsEraseMode)
        {
            return true;
        }

        if (_tIsStart)
        {
            UpdateViewText(false);

            if (_tIsMastWait)
            {
                _iMastWaitFrame--;
                if (_iMastWaitFrame <= 0)
                {
                    _iMastWaitFrame = 0;
                    _tIsMastWait = false;
                    _tIsFuncRetry = true;
                }
            }
            else if (_tIsFuncRetry)
            {
                _tIsFuncRetry = false;
                PlayNextAction();
            }
            else if (_tIsMessageWait)
            {
                _iMessageWaitTime--;
                if (_iMessageWaitTime <= 0)
                {
                    _tIsMessageWait = false;
                    _iMessageWaitTime = 0;
                }
            }
            else if (_tIsOptionalWait)
            {
                // While a choice is up the script waits for it: the choice's callback runs on.
                if (!_tIsSelectMode && !SA.m_SoundManagerCtrl.IsPlayingAnySE() && !SA.m_SoundManagerCtrl.IsPlayingAnyVoice())
                {
                    // The flag is cleared before PlayNextAction runs, so a later SE_PLAY or choice
                    // in that walk can set it again.
                    _tIsOptionalWait = false;
                    if (_NextRunAction != null)
                    {
                        PlayNextAction();
                    }
                }
            }
            else if (_tIsAutoMode && _iCurrentTextIndex == -2 && !SA.m_SoundManagerCtrl.IsPlayingAnySE() && !SA.m_SoundManagerCtrl.IsPlayingAnyVoice())
            {
                _iAutoModeWait -= Time.smoothDeltaTime;
                if (_iAutoModeWait <= 0f)
                {
                    _iAutoModeWait = _DEF_iAutoWait;
                    m_AdventureUI.ctrlGoNext.mfCloseRq();
                    ResetEmoteFaceAnimation();
                    PlayNextAction();
                }
            }

            for (int i = 0; i < m_IsStartedEmoteShake.Length; i++)
            {
                if (m_IsStartedEmoteShake[i])
                {
                    EmoteShakeTimeCount(i);
                }
            }
        }

        if (_tIsEnd)
        {
            Close();
            return false;
        }
        return true;
    }

    private void StopEmoteFace()
    {
        for (int i = 0; i < m_EmoteCtrls.Length; i++)
        {
            if (m_EmoteCtrls[i] != null)
            {
                m_EmoteCtrls[i].StopTalkAnimation();
            }
        }
    }

    /// <summary>
    /// Clearing the voice record also keeps the next message's backlog entry from linking to an old
    /// voice.
    /// </summary>
    private void ResetEmoteFaceAnimation()
    {
        StopEmoteFace();
        m_LastPlayedVoiceSourceName = string.Empty;
        m_LastPlayedVoiceId = string.Empty;
    }

    /// <summary>
    /// A click in erase mode leaves it. Otherwise clicks are ignored until the script starts and
    /// while a choice, a retry or a SYS_WAIT is pending. With the text fully shown or none showing,
    /// the click stops any awaited SE and all voices and advances; during a reveal it shows the
    /// whole text instead.
    /// </summary>
    public void OnClickMessWindow()
    {
        if (_tIsEraseMode)
        {
            OnClickErase();
            return;
        }
        if (!_tIsStart)
        {
            return;
        }
        if (_tIsSelectMode)
        {
            return;
        }
        if (_tIsFuncRetry)
        {
            return;
        }
        if (_tIsMastWait)
        {
            return;
        }

        if (_iCurrentTextIndex == -2 || _iCurrentTextIndex == -1)
        {
            if (_tIsOptionalWait)
            {
                SA.m_SoundManagerCtrl.StopAllSE();
                _tIsOptionalWait = false;
            }
            SA.m_SoundManagerCtrl.StopAllVoice();
            ResetEmoteFaceAnimation();
            m_AdventureUI.ctrlGoNext.mfCloseRq();
            PlayNextAction();
        }
        else
        {
            UpdateViewText(true);
        }
    }

    /// <summary>
    /// Plays the rest of the script at once with sound held back. Wait commands are stepped over
    /// without running and their retry dropped, and PlayNextAction is called until no command or
    /// return point is left. A choice stops the skip: the held BGM starts, mouth animation stops,
    /// queued emote switches are dropped and the skip flag clears. Reaching the end instead sets up
    /// a black fade, turns erase mode on, closes the shutter if m_tIsCinemaCloseStart is set, marks
    /// the script ended and logs the skip.
    /// </summary>
    public void OnClickSkip()
    {
        if (!_tIsStart)
        {
            return;
        }
        if (_tIsSelectMode)
        {
            return;
        }
        if (_tIsSkipAdv)
        {
            return;
        }

        _tIsSkipAdv = true;
        ScriptCommandAction checkAction = _NextRunAction;
        while (checkAction != null || _WaitActions.Count != 0)
        {
            if (IsWaitAction(checkAction))
            {
                _tIsFuncRetry = false;
                _NextRunAction = checkAction._cNextAction;
            }
            PlayNextAction();

            // 選択肢が出たらスキップを止める
            if (_tIsSelectMode)
            {
                // Only the last BGM requested during the skip is started; earlier ones were never
                // played.
                if (!string.IsNullOrEmpty(m_LastPlayedBGMName))
                {
                    SA.m_SoundManagerCtrl.PlayBGM(m_LastPlayedBGMName);
                    m_LastPlayedBGMName = string.Empty;
                }
                StopEmoteFace();
                _SwitchAnimActions.Clear();
                SA.m_SoundManagerCtrl.PlayCommonSE(0);
                _tIsSkipAdv = false;
                return;
            }

            checkAction = _NextRunAction;
            if (checkAction == null && _WaitActions.Count != 0)
            {
                checkAction = _WaitActions[_WaitActions.Count - 1];
            }
        }

        SA.m_SoundManagerCtrl.PlayCommonSE(0);
        m_AdventureUI.m_Fade2D.SetColor(0f, 0f, 0f);
        m_AdventureUI.m_Fade2D.SetFadeInPerSec(10f);
        m_AdventureUI.mfSetEraseMode(true);
        if (m_tIsCinemaCloseStart && null != m_AdventureUI)
        {
            m_AdventureUI.ChangeCinemaShatter(BattleUICinemaShatter.CINEMA_SHATTER_MODE.CLOSE);
        }
        _tIsEnd = true;

        if (SA.m_HadoopLogManager != null)
        {
            SA.m_HadoopLogManager.Add("ADVENTURE_SKIP", "scenario_id", SVO._AdventureScenarioID);
        }
    }

    /// <summary>
    /// True for emote commands that report themselves as waits, FADE_WAIT and BCHAR_WAIT; a null
    /// action gives false.
    /// </summary>
    private bool IsWaitAction(ScriptCommandAction action)
    {
        if (action is ScriptCommandEmoteAction)
        {
            ScriptCommandEmoteAction emoteAction = (ScriptCommandEmoteAction)action;
            return emoteAction.IsWaitCommand();
        }
        if (action is ScriptCommandFadeAction)
        {
            ScriptCommandFadeAction fadeAction = (ScriptCommandFadeAction)action;
            return fadeAction._Type == ScriptCommandConst.FadeType.FADE_WAIT;
        }
        if (action is ScriptCommandBattleAction)
        {
            ScriptCommandBattleAction battleAction = (ScriptCommandBattleAction)action;
            return battleAction._Type == ScriptCommandConst.BattleType.BCHAR_WAIT;
        }
        return false;
    }

    /// <summary>
    /// Ignored while skipping, before start, and during a choice, a SYS_WAIT or erase mode.
    /// Toggling resets the wait to one second, and while auto mode is on the erase and settings
    /// buttons are disabled and the erase label is grayed.
    /// </summary>
    public void OnClickAutoMode()
    {
        if (_tIsSkipAdv)
        {
            return;
        }
        if (!_tIsStart)
        {
            return;
        }
        if (_tIsSelectMode)
        {
            return;
        }
        if (_tIsMastWait)
        {
            return;
        }
        if (_tIsEraseMode)
        {
            return;
        }

        SA.m_SoundManagerCtrl.PlayCommonSE(0);
        _tIsAutoMode = !_tIsAutoMode;
        _iAutoModeWait = _DEF_iAutoWait;

        m_AdventureUI.m_BtnCtrlErace_Off.SetInteractive(!_tIsAutoMode);
        if (!_tIsAutoMode)
        {
            m_AdventureUI.m_BtnCtrlErace_Off.SetTextColor(Color.white);
        }
        else
        {
            m_AdventureUI.m_BtnCtrlErace_Off.SetTextColor(Color.gray);
        }
        m_AdventureUI.m_BtnCtrlSettings.SetInteractive(!_tIsAutoMode);
    }

    /// <summary>
    /// Opens the back log scrolled to its bottom, where verticalNormalizedPosition 0 lies, and
    /// hides the erase objects, message window and erase button; the flag it sets pauses
    /// UpdateAdventure until OnClickBackLogReturn.
    /// </summary>
    public void OnClickBackLog()
    {
        if (_tIsSkipAdv)
        {
            return;
        }
        if (!_tIsStart)
        {
            return;
        }
        if (_tIsMastWait)
        {
            return;
        }

        SA.m_SoundManagerCtrl.PlayCommonSE(5);
        _tIsBackLogView = true;
        m_AdventureUI._BackLogTop.SetActive(true);
        m_AdventureUI._BckLogScroolRect.verticalNormalizedPosition = 0f;
        for (int i = 0; i < m_AdventureUI.m_EraseObjects.Length; i++)
        {
            m_AdventureUI.m_EraseObjects[i].SetActive(false);
        }
        m_AdventureUI.mfGetMessWindowCtrlP().gameObject.SetActive(false);
        m_AdventureUI.m_BtnCtrlErace_Off.gameObject.SetActive(false);
    }

    /// <summary>
    /// Undoes OnClickBackLog; only skipping blocks it.
    /// </summary>
    public void OnClickBackLogReturn()
    {
        if (_tIsSkipAdv)
        {
            return;
        }

        SA.m_SoundManagerCtrl.PlayCommonSE(6);
        m_AdventureUI._BackLogTop.SetActive(false);
        _tIsBackLogView = false;
        for (int i = 0; i < m_AdventureUI.m_EraseObjects.Length; i++)
        {
            m_AdventureUI.m_EraseObjects[i].SetActive(true);
        }
        m_AdventureUI.m_BtnCtrlErace_Off.gameObject.SetActive(true);
        m_AdventureUI.mfGetMessWindowCtrlP().gameObject.SetActive(true);
    }

    /// <summary>
    /// Toggles erase mode. The buttons and mfSetEraseMode receive the value before the toggle, so
    /// entering erase mode passes false and leaving it passes true.
    /// </summary>
    public void OnClickErase()
    {
        if (_tIsSkipAdv)
        {
            return;
        }
        if (!_tIsStart)
        {
            return;
        }
        if (_tIsMastWait)
        {
            return;
        }
        if (_tIsAutoMode)
        {
            return;
        }

        SA.m_SoundManagerCtrl.PlayCommonSE(0);
        m_AdventureUI.m_BtnCtrlErace_On.gameObject.SetActive(!_tIsEraseMode);
        m_AdventureUI.m_BtnCtrlErace_Off.gameObject.SetActive(_tIsEraseMode);
        m_AdventureUI.mfSetEraseMode(_tIsEraseMode);
        _tIsEraseMode = !_tIsEraseMode;
    }

    /// <summary>
    /// Toggles the settings window, hiding the erase objects, message window and erase button while
    /// it is open. Closing re-reads the message speed from the window and pushes the recomputed
    /// send speed to the message window, so the change applies to text still revealing.
    /// </summary>
    public void OnClickSettingsButton()
    {
        if (_tIsSkipAdv)
        {
            return;
        }
        if (!_tIsStart)
        {
            return;
        }
        if (_tIsMastWait)
        {
            return;
        }
        if (_tIsAutoMode)
        {
            return;
        }

        _OnSettings = !_OnSettings;
        for (int i = 0; i < m_AdventureUI.m_EraseObjects.Length; i++)
        {
            m_AdventureUI.m_EraseObjects[i].SetActive(!_OnSettings);
        }
        m_AdventureUI.mfGetMessWindowCtrlP().gameObject.SetActive(!_OnSettings);
        m_AdventureUI.m_BtnCtrlErace_Off.gameObject.SetActive(!_OnSettings);
        m_AdventureUI.SetActiveSettingsWindow(_OnSettings);

        if (_OnSettings)
        {
            SA.m_SoundManagerCtrl.PlayCommonSE(0);
        }
        else
        {
            // 設定画面を閉じたらメッセージ速度を反映
            m_MessageSpeed = m_AdventureUI.GetMessageSpeedSetting();
            _iTextAddSpeed = GetTextAddSpeed();
            m_MessageSendSpeed = GetMessageSendSpeed(_iTextAddSpeed);
            m_AdventureUI.mfGetMessWindowCtrlP().SetTextSendSpead(m_MessageSendSpeed);
            m_BaseDebug.LogFormat("MessageSpead: {0}/{1}", _iTextAddSpeed, m_MessageSendSpeed);
            SA.m_SoundManagerCtrl.PlayCommonSE(6);
        }
    }

    private AdventureMessWindowSize.eMwinPos GetMwinPosByWindowPosition(ScriptCommandConst.WindowPosition eWinPosition)
    {
        AdventureMessWindowSize.eMwinPos pos = AdventureMessWindowSize.eMwinPos.ePosC;
        if (eWinPosition == ScriptCommandConst.WindowPosition.left)
        {
            pos = AdventureMessWindowSize.eMwinPos.ePosL;
        }
        else if (eWinPosition == ScriptCommandConst.WindowPosition.right)
        {
            pos = AdventureMessWindowSize.eMwinPos.ePosR;
        }
        else if (eWinPosition == ScriptCommandConst.WindowPosition.player)
        {
            pos = AdventureMessWindowSize.eMwinPos.ePosP;
        }
        else if (eWinPosition == ScriptCommandConst.WindowPosition.togaki)
        {
            pos = AdventureMessWindowSize.eMwinPos.ePosT;
        }
        return pos;
    }

    /// <summary>
    /// Called once per UpdateAdventure frame for a shaking layer; e.g. a time of 60 stops the shake
    /// on the 60th call.
    /// </summary>
    private void EmoteShakeTimeCount(int layerID)
    {
        m_EmoteShakeTime[layerID]--;
        if (m_EmoteShakeTime[layerID] <= 0)
        {
            StopEmoteShake(layerID);
        }
    }

    /// <summary>
    /// Resets the layer's shake state and stops the UI shake; EMOTE_CLEAR also calls it for a
    /// shaking layer.
    /// </summary>
    private void StopEmoteShake(int layerID)
    {
        m_IsStartedEmoteShake[layerID] = false;
        m_EmoteShakeTime[layerID] = 0;
        m_AdventureUI.StopEmoteShake(layerID);
    }

    /// <summary>
    /// Set by SetEndClose; when true, PlayNextAction calls Close as soon as it finds the script
    /// ended.
    /// </summary>
    private bool _tEndClose;

    /// <summary>
    /// Checked at the top of PlayNextAction, which does nothing while it is true; this class never
    /// sets it.
    /// </summary>
    protected bool _tIsCommandWait;

    /// <summary>
    /// 再生をはじめるか
    /// </summary>
    protected bool _tIsStart;

    /// <summary>
    /// 再生終了したか。
    /// </summary>
    protected bool _tIsEnd;


    /// <summary>
    /// 次に再生する命令
    /// </summary>
    protected ScriptCommandAction _NextRunAction;

    /// <summary>
    /// テキストの送信速度
    /// </summary>
    protected float m_MessageSendSpeed;

}
