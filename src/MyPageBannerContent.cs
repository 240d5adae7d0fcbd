/*
 * Defines the data for one my-page banner and the component that shows it and reports taps.
 * MyPageBannerContentParam holds the banner's ID, order number, destination type (one of the
 * string codes), link, quest and gacha fields, and image location and times. The carousel calls
 * Init with a param and its sprite, then sets the click callback and interactive state. A press
 * counts as a click only when it is held at least m_PressTimeMin seconds and moves no more than
 * m_PointerMoveMinX pixels horizontally, so a swipe of the carousel is not taken as a tap. The
 * callback receives the component, and the getters read the values copied in Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MyPageBannerContentParam
{
    public const string GACHA = "1";        // ガチャ
    public const string QUEST = "2";        // クエスト
    public const string REQUEST = "3";      // リクエスト
    public const string COOP = "4";         // マルチプレイ(コープ)
    public const string SCENARIO_MISSION = "5";   // シナリオ・ミッション
    public const string MARATHON_MISSION = "6";   // マラソン・ミッション
    public const string WEBVIEW = "7";      // Web
    public const string WEBVIEW_SAKASHO = "8";      // Web
    public const string WEB_BROWSER = "9";      // 外部Web
    public const string SHOP = "10";       // ゲーム内ショップ

    public string m_Id;                     // ID
    public int m_No;                        // No
    public string m_MoveType;               // 遷移先
    public string m_Url;                    // 開くURL
    public string m_QuestChapterID;         // クエストチャプターID
    public string m_QuestChapterType;       // クエストタイプ
    public int m_Difficulty;                // クエスト難易度
    public string m_GachaControlId;         // ゲーム内ガチャアクション
    public string m_BannerImageUrl;         // バナー画像URL
    public string m_FileName;               // ファイル名
    public long m_UpdateTime;               // ファイル更新日時
    /// <summary>
    /// The carousel compares this with m_UpdateTime: a newer m_UpdateTime makes it download the
    /// image again.
    /// </summary>
    public long m_LastUpdateTime;           // 前回更新した時間

    public MyPageBannerContentParam(string id, int no ,string moveType, string url, string questChapterID, string questChapterType, int difficulty,
                                    string gachaControlId, string bannerImageUrl, string fileName, long updateTime, long lastUpdateTime)
    {
        m_Id = id;
        m_No = no;
        m_MoveType = moveType;
        m_Url = url;
        m_QuestChapterID = questChapterID;
        m_QuestChapterType = questChapterType;
        m_Difficulty = difficulty;
        m_GachaControlId = gachaControlId;
        m_BannerImageUrl = bannerImageUrl;
        m_FileName = fileName;
        m_UpdateTime = updateTime;
        m_LastUpdateTime = lastUpdateTime;
    }
}

public class MyPageBannerContent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private Image m_Icon;
    [SerializeField]
    private float m_PointerMoveMinX = 10f;
    /// <summary>
    /// Has no default in code, so it is 0 unless set in the Inspector; at 0, any press passes the
    /// time check.
    /// </summary>
    [SerializeField]
    private float m_PressTimeMin;
    /// <summary>
    /// Counted up by Update while m_Pressed is set, and reset by OnPointerDown.
    /// </summary>
    private float m_PressTime;
    private Vector2 m_StartPos;

    private Action<MyPageBannerContent> m_OnClickCallback;

    private string m_Id;                     // ID
    private int m_No;                        // No
    private string m_MoveType;               // 遷移先
    private string m_Url;                    // 開くURL
    private string m_QuestChapterID;         // クエストチャプターID
    private string m_QuestChapterType;       // クエストタイプ
    private int m_Difficulty;                // クエスト難易度
    private string m_GachaControlId;         // ゲーム内ガチャアクション

    private BaseDebug m_BaseDebug = new BaseDebug();

    void OnDestroy()
    {
        m_Icon.sprite = null;
        m_Icon = null;
    }

    void Awake()
    {
        m_BaseDebug.on = false;
    }

    /// <summary>
    /// Only display and navigation fields are copied; the image URL, file name and times stay in
    /// the param.
    /// </summary>
    public void Init(MyPageBannerContentParam a_Param, Sprite sprite)
    {
        m_Id = a_Param.m_Id;
        m_No = a_Param.m_No;
        m_MoveType = a_Param.m_MoveType;
        m_QuestChapterID = a_Param.m_QuestChapterID;
        m_QuestChapterType = a_Param.m_QuestChapterType;
        m_Difficulty = a_Param.m_Difficulty;
        m_GachaControlId = a_Param.m_GachaControlId;
        m_Url = a_Param.m_Url;
        m_Icon.sprite = sprite;
        // A null sprite, passed while an image is missing, hides the icon.
        m_Icon.gameObject.SetActive(sprite != null);
    }

    void Update()
    {
        if (m_Pressed)
        {
            m_PressTime += Time.deltaTime;
        }
    }

    public void SetOnClickCallback(Action<MyPageBannerContent> a_OnClickCallback)
    {
        m_OnClickCallback = a_OnClickCallback;
    }

    bool m_Pressed;

    public void OnPointerDown(PointerEventData eventData)
    {
        // When the item is not interactive, down and up are both ignored, so no press starts.
        if (!m_IsInteractive)
        {
            return;
        }

        m_Pressed = true;
        m_PressTime = 0.0f;
        m_StartPos = eventData.position;

        m_BaseDebug.Log("down");
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!m_IsInteractive)
        {
            return;
        }

        m_Pressed = false;
        if (m_PressTime < m_PressTimeMin)
        {
            return;
        }

        m_BaseDebug.Log(string.Format("up sx = {0}, ex = {1}", m_StartPos.x, eventData.position.x));

        // Only horizontal travel is checked. A press from x 100 to x 115 moves 15, which is over
        // the default 10, so it counts as a swipe.
        float move = Mathf.Abs(m_StartPos.x - eventData.position.x);

        if (move > m_PointerMoveMinX)
        {
            return;
        }

        // Expects SetOnClickCallback to have been called; the carousel sets it each time it
        // updates the item.
        m_OnClickCallback.Invoke(this);
    }

    bool m_IsInteractive = true;
    public void SetInteractive(bool enabled)
    {
        m_IsInteractive = enabled;
        // 座標を変えるとごみが出るので、グレーアウトで処理する
        if (m_IsInteractive)
        {
            m_Icon.color = Color.white;
        }
        else
        {
            m_Icon.color = Color.gray;
        }
    }

    /// <summary>
    /// The getters return the values from the latest Init.
    /// </summary>
    public string GetID()
    {
        return m_Id;
    }

    public int GetNo()
    {
        return m_No;
    }

    public string GetMoveType()
    {
        return m_MoveType;
    }

    public string GetChapterID()
    {
        return m_QuestChapterID;
    }

    public string GetUrl()
    {
        return m_Url;
    }

    public string GetGachaControlId()
    {
        return m_GachaControlId;
    }

    public string GetChapterType()
    {
        return m_QuestChapterType;
    }

    public int GetDifficulty()
    {
        return m_Difficulty;
    }
}
