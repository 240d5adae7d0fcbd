/*
 * Manages one slot of the party formation character list. MakeInfo shows the slot's name, level,
 * leader and rescue-request markers, and fills element and type icons, which are created on first
 * use and reused after that. It also hands any previous mini character back to
 * MiniCharaManagerCtrl's pool and switches the loading indicator on. MakeMiniChara then loads the
 * mini character asynchronously, places and scales it under the emitter, starts its stand loop and
 * switches the indicator off, so IsLoaded reports false between the two calls. Awake caches the
 * level info position that SetHelperDesplay offsets from.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// パーティー編成のキャラリストの１つ分を管理するクラス
/// </summary>
public class QuestPartyCharaCtrl : MonoBehaviour
{
    /// <summary>
    /// ミニキャラのエミッター！
    /// </summary>
    [SerializeField]
    private Transform m_MiniCharaEmitter = null;

    /// <summary>
    /// キャラステータスのエミッター
    /// </summary>
    [SerializeField]
    private Transform m_CharaStatusEmitter = null;

    /// <summary>
    /// キャラの名前
    /// </summary>
    [SerializeField]
    private Text m_CharaName = null;

    /// <summary>
    /// レべールのテキスト
    /// </summary>
    [SerializeField]
    private Text m_Level = null;

    /// <summary>
    /// エレメントアイコンのプレハブ
    /// </summary>
    [SerializeField]
    private GameObject m_ElementIconPrefab = null;

    /// <summary>
    /// エレメントアイコンのエミッター
    /// </summary>
    [SerializeField]
    private Transform m_ElementEmitter = null;

    /// <summary>
    /// キャラタイプのプレハブ
    /// </summary>
    [SerializeField]
    private GameObject m_CharaTypePrefab = null;

    /// <summary>
    /// キャラタイプのエミッター
    /// </summary>
    [SerializeField]
    private Transform m_CharaTypeEmitter = null;

    /// <summary>
    /// ロード中
    /// </summary>
    [SerializeField]
    private GameObject m_LoadingUI = null;

    /// <summary>
    /// リーダーの表示
    /// </summary>
    [SerializeField]
    private GameObject m_LeaderDesplay = null;

    /// <summary>
    /// ヘルパーの表示
    /// </summary>
    [SerializeField]
    private GameObject m_HelperDesplay = null;

    /// <summary>
    /// キャラの情報
    /// </summary>
    [SerializeField]
    private GameObject m_CharaInfo = null;

    /// <summary>
    /// レベルの情報
    /// </summary>
    [SerializeField]
    private Transform m_LevelInfo = null;

    /// <summary>
    /// 救援要請タグ
    /// </summary>
    [SerializeField]
    private GameObject m_RequestTagObject = null;

    /// <summary>
    /// 編成のスペシャルエフェクト
    /// </summary>
    [SerializeField]
    private GameObject m_SpecialEffect = null;

    /// <summary>
    /// 特殊クエストだよのアイコン管理
    /// </summary>
    [SerializeField]
    private GameObject m_LimitQuestIcon = null;

    /// <summary>
    /// ミニキャラ何がしらのオブジェクト
    /// </summary>
    private GameObject m_SpineGameObject = null;

    /// <summary>
    /// ロード済みかどうか
    /// </summary>
    private bool m_IsLoaded = false;

    /// <summary>
    /// 定数だよ！
    /// </summary>
    private const float MINI_CHARA_SIZE = 110.0f;

    /// <summary>
    /// Original local position of the level info, taken in Awake. SetHelperDesplay always offsets
    /// from this value, so repeated calls do not drift: a base x of 100 gives 140 every time.
    /// </summary>
    private Vector3 m_LevelInfoPosition = Vector3.zero;

    /// <summary>
    /// エレメントアイコン
    /// </summary>
    private ElementIconCtrl m_ElementIconCtrl = null;

    /// <summary>
    /// キャラタイプアイコン
    /// </summary>
    private CharaTypeIconCtrl m_CharaTypeCtrl = null;

    /// <summary>
    /// ロードしたかどうかを判定する
    /// </summary>
    public bool IsLoaded()
    {
        // True only when no load is in progress. It is false before the first MakeInfo and between
        // MakeInfo and the end of the mini character load.
        return this.m_IsLoaded;
    }

    /// <summary>
    /// 破棄されたときよばれるよ
    /// </summary>
    private void OnDestroy()
    {
        // Dropping the prefab references and destroying the icons stops later code from reaching
        // them through this destroyed slot.
        this.m_ElementIconPrefab = null;
        this.m_CharaTypePrefab = null;

        if (null != this.m_ElementIconCtrl)
        {
            Destroy(this.m_ElementIconCtrl.gameObject);
        }

        if (null != this.m_CharaTypeCtrl)
        {
            Destroy(this.m_CharaTypeCtrl.gameObject);
        }
    }

    /// <summary>
    /// データを作る
    /// </summary>
    public void MakeInfo(int a_Index, CharaVO a_CharaVO)
    {
        // データをこわす
        if (null != this.m_SpineGameObject)
        {
            // The old mini character goes back to the pool first, so a slot that is reused or
            // cleared does not keep showing it.
            MiniCharaManagerCtrl.Instance.Return(this.m_SpineGameObject);
            this.m_SpineGameObject = null;
        }

        if (null == a_CharaVO)
        {
            // nullが入ってたら情報を小さくして終わる
            this.Load(false);
            this.m_CharaInfo.SetActive(false);
            return;
        }
        else
        {
            // キャラ入ってたら情報を戻す
            this.m_CharaInfo.SetActive(true);
            this.Load(true);
        }

        // キャラ名を取得する
        this.m_CharaName.text = a_CharaVO.m_chara_mast_VO.chara_name;
        this.m_LeaderDesplay.SetActive(a_CharaVO.IsLeader);

        
        // Slot index 3 is treated as the helper slot: its level is shown without the cap, for
        // example "50" instead of "50/80", and the helper marker is shown.
        if (a_Index == 3)
        {
            // レベルを取得する
            this.m_Level.text = string.Empty + a_CharaVO.level;
            this.SetHelperDesplay();
        }
        else
        {
            // レベルを取得する
            this.m_Level.text = string.Empty + a_CharaVO.level + "/" + a_CharaVO.max_level;
        }

        // エレメントアイコンを作る
        if (null == this.m_ElementIconCtrl)
        {
            // Created once per slot and re-initialised on every call. OnDestroy destroys these
            // instances.
            this.m_ElementIconCtrl = PrefabHolder.InstantiatePrefabTo<ElementIconCtrl>(this.m_ElementIconPrefab, this.m_ElementEmitter);
        }

        this.m_ElementIconCtrl.Init(a_CharaVO.element);

        // CharaTypeアイコンを作る
        if (null == this.m_CharaTypeCtrl)
        {
            this.m_CharaTypeCtrl = PrefabHolder.InstantiatePrefabTo<CharaTypeIconCtrl>(this.m_CharaTypePrefab, this.m_CharaTypeEmitter);
        }

        // The rescue-request tag follows is_salvage on every call, so a reused slot clears it for
        // characters without it.
        this.m_RequestTagObject.SetActive(a_CharaVO.is_salvage);
        this.m_CharaTypeCtrl.Init(a_CharaVO);
    }

    /// <summary>
    /// スペシャルエフェクトのON/OFFを管理する
    /// </summary>
    /// <param name="isEnable">スペシャルエフェクトが有効かどうか</param>
    public void SpecialEffectDisp(bool isEnable)
    {
        this.m_SpecialEffect.SetActive(isEnable);
    }

    /// <summary>
    /// 期間限定アイコンのON/OFF
    /// </summary>
    /// <param name="isEnable"></param>
    public void LimitQuestIconDisp(bool isEnable)
    {
        this.m_LimitQuestIcon.SetActive(isEnable);
    }

    /// <summary>
    /// MiniCharaを作るよ
    /// </summary>
    public void MakeMiniChara(int a_Index, CharaVO a_CharaVO)
    {
        if (null == a_CharaVO)
        {
            return;
        }
        // A null character loads nothing. In that case MakeInfo has already switched the loading
        // indicator off.
        this.MakeMiniCharaByIdAndFileName(a_Index, a_CharaVO.chara_id, a_CharaVO.MiniCharaFileName);
    }

    /// <summary>
    /// IDとファイル名からミニキャラを作る
    /// </summary>
    public void MakeMiniCharaByIdAndFileName(int a_Index, string chara_id, string fileName)
    {
        // The callback can run after this slot is destroyed. Unity's overloaded null check then
        // sees the emitter as null, and the loaded object is returned to the pool instead of being
        // attached.
        ResourceUtil.LoadMiniCharaLightByIdAndFileName(chara_id, fileName, (obj) =>
            {
                if (null == this.m_MiniCharaEmitter)
                {
                    // 紐付け先がなければ返却する
                    MiniCharaManagerCtrl.Instance.Return(obj);
                    this.Load(false);
                    return;
                }

                // ミニキャラの高さ調整
                Vector3 objScale = Vector3.zero;
                // Only the height is adjusted from the character id; x and z stay at 0 under the
                // emitter.
                objScale.y = OutGameUtility.GetMiniCharaOffsetY(chara_id, MINI_CHARA_SIZE);

                this.m_SpineGameObject = obj;
                this.m_SpineGameObject.transform.SetParent(this.m_MiniCharaEmitter);
                this.m_SpineGameObject.transform.localPosition = objScale;
                // Scales the mini character by 110 in x and y, with z left at 1.
                this.m_SpineGameObject.transform.localScale = new Vector3(MINI_CHARA_SIZE, MINI_CHARA_SIZE, 1.0f);

                // ミニキャラを認識しない親子付け
                OutGameUtility.SetMiniCharaForUI(this.m_SpineGameObject);

                // 待機モーションつける
                this.m_SpineGameObject.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "stand", true);

                // ロードフラグを戻す
                this.Load(false);

                // Clearing the flag here ends the loading state that MakeInfo started with
                // Load(true).
                return;
            }
        );
    }

    /// <summary>
    /// ヘルパー表示をする
    /// </summary>
    public void SetHelperDesplay()
    {
        this.m_HelperDesplay.SetActive(true);

        var position = m_LevelInfoPosition;

        position.x += 40.0f;

        this.m_LevelInfo.localPosition = position;
    }

    void Awake()
    {
        // Must run before any SetHelperDesplay call, so that the offset is applied to the layout's
        // own position.
        m_LevelInfoPosition = m_LevelInfo.localPosition;
    }

    /// <summary>
    /// ロードフラグを操作する
    /// </summary>
    private void Load(bool iIsStart)
    {
        // The flag is the inverse of the argument: starting a load means not loaded.
        this.m_IsLoaded = !iIsStart;

        // The loading indicator is optional; a slot without one only tracks the flag.
        if (null != this.m_LoadingUI)
        {
            this.m_LoadingUI.SetActive(iIsStart);
        }
    }
}
