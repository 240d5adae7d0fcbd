/*
 * Builds and shows the scrolling list of quest chapters in four modes: main-story chapters of one
 * part, special events, other events, or the chapters of one selected event. Each UpdateListWith
 * method rebuilds m_QuestListVO from SVO, sorts it by number in descending order, filters it, and
 * hands the count to the InfiniteScroll, which calls OnUpdateItem to fill each visible row. Init
 * loads one banner sprite per event through a coroutine, one event at a time, because the load
 * callbacks share the m_Id, m_FileName and m_IsLoaded fields. Open and close requests are queued
 * in flags and carried out in Update only once the Animator sits in the matching loop state.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using JalbeBex;

public class QuestChapterListCtrl : MonoBehaviour, IInfiniteScrollSetup
{
    //========================================
    // パブリック.
    //========================================
    public int m_SelectQuestListIndex = -1;

    //========================================
    // プライベートデータ
    //========================================
    [SerializeField] private InfiniteScroll m_InfiniteScroll;
    [SerializeField] private CustomScrollRect m_ScrollRect;
    [SerializeField] private GameObject m_NotExistListText;
    [SerializeField] private GameObject m_LeftObject;
    [SerializeField] private Sprite m_NonSprite;

    /// <summary>
    /// Banner sprites keyed by event_id, filled by the image loaders and read by OnUpdateItem; ids
    /// with no entry fall back to m_NonSprite.
    /// </summary>
    private Dictionary<string, Sprite> m_EventSpriteDictionary = new Dictionary<string, Sprite>();
    /// <summary>
    /// File name and event id of the banner being loaded right now; the load callbacks read these
    /// fields rather than capturing their own copies.
    /// </summary>
    private string m_FileName = string.Empty;
    private string m_Id = string.Empty;

    /// <summary>
    /// Request flags set by OpenRq, CloseRq, RightOpenRq and RightCloseRq, and cleared by Update
    /// once the animation has started.
    /// </summary>
    private Animator m_Animator;
    private bool m_OpenRq;
    private bool m_CloseRq;
    private bool m_RightOpenRq;
    private bool m_RightCloseRq;
    private RectTransform m_ScrollRectTransform;

    public QuestListVO m_SelectQuestListVO;


    private System.Action m_OnChapterClickCallback;
    private List<SlideContentCtrl> m_SlideContents;
    private List<QuestListVO> m_QuestListVO;
    private List<int> m_QuestChapterIndexList;

    /// <summary>
    /// Holds a QuestChapterCtrl.enMode value cast to int, which OnUpdateItem passes to each row.
    /// </summary>
    private int m_ListMode;

    /// <summary>
    /// Set by the first Init so that later calls skip rebuilding and reloading.
    /// </summary>
    private bool m_IsCreateList;

    /// <summary>
    /// Handshake with the load callbacks: the coroutine clears it for each event and waits until a
    /// callback sets it back to true.
    /// </summary>
    private bool m_IsLoaded;

    //========================================
    // プロパティ
    //========================================
    public List<QuestListVO> QuestList { get { return m_QuestListVO; } }
    public int ListMode { get { return m_ListMode; } }
    public bool m_IsCollecttion { get; private set; }

    public bool m_IsLoadCompletedWebImage { get; set; }


    //========================================
    // メソッド(Unity)
    //========================================
    /// <summary>
    /// 初期化.
    /// </summary>
    void Awake()
    {
        // m_ScrollRect must be assigned in the inspector, because its RectTransform is cached here
        // for SetScrollViewBottomOffset.
        m_Animator = GetComponent<Animator>();
        m_SlideContents = new List<SlideContentCtrl>();

        m_ScrollRectTransform = m_ScrollRect.GetComponent<RectTransform>();
        m_IsLoadCompletedWebImage = false;

        JalbeBex.ScenarioTranslator.Me.TranslateGameObject(this.gameObject);
    }

    /// <summary>
    /// スクロールビューのサイズを調整
    /// </summary>
    /// <param name="bottomOffset">下方向のオフセット</param>
    public void SetScrollViewBottomOffset(float bottomOffset)
    {
        // The transform is cached in Awake, so a call before Awake does nothing.
        if (m_ScrollRectTransform == null)
        {
            return;
        }

        // Only the bottom edge offset changes; offsetMin.x is written back unchanged.
        Vector2 _offsetMin = m_ScrollRectTransform.offsetMin;
        _offsetMin.y = bottomOffset;

        // 変更すると画面が見切れている時に画面下部がくっつく感じになるのでOffsetだけ変更
        m_ScrollRectTransform.offsetMin = _offsetMin;
    }

    // Update is called once per frame
    void Update()
    {
        // Each request waits while the Animator is transitioning or in another state, so a request
        // made mid-animation runs on a later frame. A right close is carried out from the
        // FrameInLoop state, the same check used for a normal close.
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

        if (m_RightOpenRq && IsRightClose())
        {
            RightOpen();
            m_RightOpenRq = false;
        }

        if (m_RightCloseRq && IsOpen())
        {
            RightClose();
            m_RightCloseRq = false;
        }
    }

    //========================================
    // メソッド(Public)
    //========================================
    public void Init()
    {
        // Repeat calls only raise the loaded flag, so callers waiting on m_IsLoadCompletedWebImage
        // continue at once.
        if (m_IsCreateList)
        {
            m_IsLoadCompletedWebImage = true;
            return;
        }

        m_NotExistListText.gameObject.SetActive(false);

        m_IsCreateList = true;

        List<QuestListVO> _questListVO = new List<QuestListVO>();
        // Takes the first chapter of each non-special event as that event's row.
        for (int _i = 0; _i < SVO.event_chapters.Count; _i++)
        {
            if (SVO.event_chapters[_i].event_type != "S") // スペシャルは別表示
            {
                _questListVO.Add(SVO.event_chapters[_i].chapter[0]);
            }
        }

        m_QuestListVO = new List<QuestListVO>(_questListVO);
        // Numeric descending sort on chapter_id minus its first character: for example "C12" gives
        // 12 and "C3" gives 3, and b - a puts C12 first. An id whose remainder is not a number
        // makes int.Parse throw.
        m_QuestListVO.Sort(delegate (QuestListVO a, QuestListVO b) {
            return int.Parse(b.chapter_id.Remove(0, 1)) - int.Parse(a.chapter_id.Remove(0, 1));
        });

        // The coroutine loads the banners and then sets up the scroll itself, so rows are first
        // built only after every sprite has been resolved.
        StartCoroutine(CoSetEventSpriteDictionary());
    }

    public void UpdateListWithNormal(int partNo)
    {
        m_LeftObject.SetActive(true);
        m_ListMode = (int)QuestChapterCtrl.enMode.normal;
        // Find returns null when no part has this partNo, and reading .quests then throws; the
        // list is copied, so removals below leave SVO untouched.
        m_QuestListVO = new List<QuestListVO>(SVO.main_quests.Find(x => x.part_no == partNo).quests);

        m_QuestListVO.Sort(delegate (QuestListVO a, QuestListVO b) {
            return int.Parse(b.chapter_id.Remove(0, 1)) - int.Parse(a.chapter_id.Remove(0, 1));
        });

        // tutorial の chapter を除く
        for (int _i = 0; _i < m_QuestListVO.Count; _i++) {
            if (tutorial_party_mast_Proxy.IsTutorialChapter(m_QuestListVO[_i].chapter_id)) {
                m_QuestListVO.RemoveAt(_i);
                _i = -1;
            }
        }
        
        // An empty list shows the notice and hides the scroll view; otherwise the reverse.
        m_NotExistListText.SetActive((m_QuestListVO.Count == 0));

        m_ScrollRect.gameObject.SetActive(!(m_QuestListVO.Count == 0));

        // The scroll receives only a count, and rows are later filled by OnUpdateItem by index
        // into m_QuestListVO.
        m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_QuestListVO.Count, true);
    }

    public void UpdateListWithSpecial()
    {
        m_LeftObject.SetActive(true);
        m_ListMode = (int)QuestChapterCtrl.enMode.special;
        List<QuestListVO> _questListVO = new List<QuestListVO>();
        for (int _i = 0; _i < SVO.event_chapters.Count; _i++)
        {
            if (SVO.event_chapters[_i].event_type == "S") // スペシャルは別表示
            {
                _questListVO.Add(SVO.event_chapters[_i].chapter[0]);
            }
        }

        m_QuestListVO = new List<QuestListVO>(_questListVO);
        m_QuestListVO.Sort(delegate (QuestListVO a, QuestListVO b) {
            return int.Parse(b.chapter_id.Remove(0, 1)) - int.Parse(a.chapter_id.Remove(0, 1));
        });

        // Drops special events outside their event period, restarting the scan after each removal
        // as in UpdateListWithNormal.
        for (int _i = 0; _i < m_QuestListVO.Count; _i++)
        {
            // Assumes every listed event_id is present in SVO.event_chapters; a missing one gives
            // null and the next line throws.
            EventChapterListVO _eventChapterList = SVO.event_chapters.Find(x => x.event_id == m_QuestListVO[_i].event_id);
            if (_eventChapterList.IsInEventTime() == false)
            {
                m_QuestListVO.RemoveAt(_i);
                _i = -1;
            }
        }

        m_NotExistListText.SetActive((m_QuestListVO.Count == 0));

        m_ScrollRect.gameObject.SetActive(!(m_QuestListVO.Count == 0));

        m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_QuestListVO.Count, true);
    }

    public void UpdateListWithEvent()
    {
        m_LeftObject.SetActive(true);
        // Uses the special mode value for the non-special events collected below.
        m_ListMode = (int)QuestChapterCtrl.enMode.special;
        List<QuestListVO> _questListVO = new List<QuestListVO>();
        for (int _i = 0; _i < SVO.event_chapters.Count; _i++)
        {
            if (SVO.event_chapters[_i].event_type != "S") // スペシャルは別表示
            {
                _questListVO.Add(SVO.event_chapters[_i].chapter[0]);
            }
        }

        m_QuestListVO = new List<QuestListVO>(_questListVO);
        // Sorts by the number after the first two characters of event_id, newest first; for
        // example, ids ending in 15 and 9 order as 15, then 9.
        m_QuestListVO.Sort(delegate (QuestListVO a, QuestListVO b) {
            return int.Parse(b.event_id.Remove(0, 2)) - int.Parse(a.event_id.Remove(0, 2));
        });


        for (int _i = 0; _i < m_QuestListVO.Count; _i++)
        {
            // 進行中でないものはリストからはずす
            EventChapterListVO _eventChapterList = SVO.event_chapters.Find(x => x.event_id == m_QuestListVO[_i].event_id);
            if (_eventChapterList.IsInEventTime() == false)
            {
                m_QuestListVO.RemoveAt(_i);
                _i = -1;
            }
        }


        m_NotExistListText.SetActive((m_QuestListVO.Count == 0));
        m_ScrollRect.gameObject.SetActive(!(m_QuestListVO.Count == 0));

        m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_QuestListVO.Count, true);
    }

    public void UpdateListWithSelectedEvent(string event_id)
    {
        // The left-side object is hidden only in this mode; every other UpdateListWith call shows
        // it again.
        m_LeftObject.SetActive(false);
        m_ListMode = (int)QuestChapterCtrl.enMode.selectedEvent;
        List<QuestListVO> _questListVO = new List<QuestListVO>();
        for (int _i = 0; _i < SVO.event_chapters.Count; _i++)
        {
            if (SVO.event_chapters[_i].event_id == event_id)
            {
                // Only the first event with a matching id is taken, with all of its chapters
                // rather than just the first one.
                _questListVO.AddRange(SVO.event_chapters[_i].chapter);
                break;
            }
        }

        m_QuestListVO = new List<QuestListVO>(_questListVO);
        m_QuestListVO.Sort(delegate (QuestListVO a, QuestListVO b) {
            return int.Parse(b.chapter_id.Remove(0, 1)) - int.Parse(a.chapter_id.Remove(0, 1));
        });

        // After the descending sort, the smallest chapter number sits at the end of the list, so
        // that entry is the one removed, and only for event_type "E1".
        if (m_QuestListVO.Count > 0)
        {
            // 先頭にあるドキュメント値の C0 はゲーム的に使用してないので削除する
            if (m_QuestListVO[0].event_type == "E1")
            {
                m_QuestListVO.RemoveAt(m_QuestListVO.Count - 1);
            }
        }

        // Filters on each chapter's own held time, not on the event's period.
        for (int _i = 0; _i < m_QuestListVO.Count; _i++)
        {
            // 開催中でないものはリストからはずす
            if (m_QuestListVO[_i].IsInHeldTime() == false)
            {
                m_QuestListVO.RemoveAt(_i);
                _i = -1;
            }
        }

        m_NotExistListText.SetActive((m_QuestListVO.Count == 0));
        m_ScrollRect.gameObject.SetActive(!(m_QuestListVO.Count == 0));

        m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_QuestListVO.Count, true);
    }
    

    /// <summary>
    /// Registers the row filler once the scroll has created its item objects.
    /// </summary>
    public void OnPostSetupItems()
    {
        m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
    }

    /// <summary>
    /// アイテム更新
    /// </summary>
    /// <param name="itemIndex">アイテムインデックス</param>
    /// <param name="obj">アイテム</param>
    public void OnUpdateItem(int itemIndex, GameObject obj)
    {
        if (m_QuestListVO == null)
        {
            return;
        }

        if (m_QuestListVO.Count == 0)
        {
            return;
        }

        QuestChapterCtrl _questChapter = obj.GetComponent<QuestChapterCtrl>();
        // Indices outside the list end the row's slide animation and hide the row, so pooled
        // objects beyond the data don't show stale content.
        if (itemIndex < 0 || itemIndex >= m_QuestListVO.Count)
        {
            _questChapter.GetSlideContent().SetForceFinish();

            obj.SetActive(false);

            return;
        }


        Sprite _sprite = null;
        if (m_EventSpriteDictionary.ContainsKey(m_QuestListVO[itemIndex].event_id))
        {
            _sprite = m_EventSpriteDictionary[m_QuestListVO[itemIndex].event_id];
        }
        else
        {
            _sprite = m_NonSprite;
        }


        obj.SetActive(true);
        // The row gets its list index, which it passes back through OnChapterClickCallback when
        // clicked.
        _questChapter.SetVO(itemIndex, m_QuestListVO[itemIndex], m_ListMode, _sprite);
        _questChapter.SetOnChapterClickCallback(OnChapterClickCallback);
    }

    private IEnumerator CoSetEventSpriteDictionary()
    {
        List<LocalServerAssetData.LocalServerAssetSmallData> dataList = new List<LocalServerAssetData.LocalServerAssetSmallData>();

        // Events are handled one at a time: m_Id and m_FileName are overwritten on each pass, and
        // the wait at the end keeps the next event from starting until the callbacks have stored a
        // sprite under the current id.
        for (int _i = 0; _i < m_QuestListVO.Count; _i++)
        {
            m_IsLoaded = false;
            EventChapterListVO _eventChapterList = SVO.event_chapters.Find(x => x.event_id == m_QuestListVO[_i].event_id);
            string url = SVO.m_SakashoAssetBaseUrl + _eventChapterList.chapter_image_url;
            m_Id = m_QuestListVO[_i].event_id;
            m_FileName = OutGameUtility.GetFileName(url);
            long updateTime = _eventChapterList.data_update_time;
            long lastUpdateTime = _eventChapterList.chapter_data_last_update_time;

            bool isSame = false;

            // Looks for a stored record for this event. When one exists, its time is first
            // overwritten with the server's update time, so the entry added to dataList carries
            // that server time.
            if (SVO.m_eventChapterImageDatas != null)
            {
                for (int _index = 0; _index < SVO.m_eventChapterImageDatas.datas.Length; _index++)
                {
                    if (SVO.m_eventChapterImageDatas.datas[_index].id == m_Id)
                    {
                        SVO.m_eventChapterImageDatas.datas[_index].lastUpdateTime = updateTime;

                        string fileName = SVO.m_eventChapterImageDatas.datas[_index].fileName;
                        long lastUpdateTimeFromStorage = SVO.m_eventChapterImageDatas.datas[_index].lastUpdateTime;

                        dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(m_Id, fileName, lastUpdateTimeFromStorage));
                        isSame = true;
                        break;
                    }
                }
            }
            else
            {
                // With no store yet, an empty one is created; this event then has no match and is
                // recorded below as new.
                SVO.m_eventChapterImageDatas = new LocalServerAssetData(SVO.event_chapters.Count);
            }

            if (!isSame)
            {
                dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(m_Id, m_FileName, _eventChapterList.data_update_time));
            }
           
            // The image is downloaded again when the data time is newer than the chapter's last
            // update time; for example, 200 against 100 downloads, while 100 against 100 reads the
            // local file.
            if (updateTime > lastUpdateTime)
            {
                StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, m_FileName,
                    (sFileName, eStatus, bBytes) =>
                    {
                        FinishLoadImage(sFileName, eStatus, bBytes);
                    }, true));
            }
            else
            {
                // On a local load that returns no texture, the code falls back to the same
                // download path.
                ResourceUtil.LoadServerAssetImage(
                    url, m_FileName, "Server_Asset/Event/Chapter"
                    , (Texture2D texture) =>
                    {
                        if (texture != null)
                        {
                            // Sprites from the local cache use a bottom-left pivot, while
                            // downloaded ones use the centre.
                            Sprite sprite = Sprite.Create(texture
                                , new Rect(0, 0, texture.width, texture.height), Vector2.zero);

                            // 辞書にローカルとったイベント画像のスプライトを入れる
                            if (m_EventSpriteDictionary.ContainsKey(m_Id) == false)
                            {
                                m_EventSpriteDictionary.Add(m_Id, sprite);
                            }
                            m_IsLoaded = true;
                        }
                        else
                        {
                            // 読み込んでなかったらする
                            StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, m_FileName,
                                (sFileName, eStatus, bBytes) =>
                                {
                                    FinishLoadImage(sFileName, eStatus, bBytes);
                                }, true));
                        }
                    });
            }

            // Waits one frame per pass until FinishLoadImage, FaildLoadImage or the local-load
            // callback sets the flag. If no callback runs, the coroutine never finishes.
            while (m_IsLoaded == false)
            {
                yield return true;
            }

        }

        // 書き込み
        if(SVO.m_eventChapterImageDatas != null)
        {
            // 書き込み
            LocalServerAssetData.LocalServerAssetSmallData[] smalDatas =
                OutGameUtility.SaveServerLocalData(dataList, SVO.m_eventChapterImageDatas.datas);

            SVO.m_eventChapterImageDatas = new LocalServerAssetData(smalDatas);
            LocalFileManager.WriteToJson(SVO.m_eventChapterImageDatas, "Server_Asset/Json", "EventChapter");
        }

        m_IsLoadCompletedWebImage = true;
        // Scroll setup happens here, after all sprites are known, with position 0.
        m_InfiniteScroll.InitForLimited(this, m_ScrollRect, 0);
    }

    private void FinishLoadImage(string sFileName, AssetBundleManager.enStatus eStatus, byte[] bBytes)
    {
        // A missing download stores the fallback sprite, so the waiting coroutine can move on.
        if ( bBytes == null )
        {
            FaildLoadImage( );
            return;
        } 

        Texture2D _texture2d = OutGameUtility.GetTexture2DPlaneForWebImage(bBytes);

        byte[] data = _texture2d.EncodeToPNG();
        // A PNG with exactly the byte length of OutGameConst.questionMarkPNG is treated as the
        // placeholder image and replaced with the fallback. Only the length is compared, not the
        // bytes.
        bool isEqualQuestionMark = data.Length == OutGameConst.questionMarkPNG.Length;

        if (isEqualQuestionMark)
        {
            FaildLoadImage();
            return;
        }

        Sprite sprite = Sprite.Create(_texture2d, new Rect(0, 0, _texture2d.width, _texture2d.height), new Vector2(0.5f, 0.5f));

        // big_data に書き込む
        SA.m_AssetBundleManager.cbDownloadServerAsset_Server(sFileName, eStatus, bBytes, "Server_Asset/Event/Chapter");

        // 辞書にローカルとったイベント画像のスプライトを入れる
        if (m_EventSpriteDictionary.ContainsKey(m_Id) == false)
        {
            m_EventSpriteDictionary.Add(m_Id, sprite);
        }
        m_IsLoaded = true;

    }

    private void FaildLoadImage()
    {
        // ダウンロード失敗した時
        Sprite sprite = m_NonSprite;
        if (m_EventSpriteDictionary.ContainsKey(m_Id) == false)
        {
            m_EventSpriteDictionary.Add(m_Id, sprite);
        }
        m_IsLoaded = true;
    }

    public void OpenRq()
    {
        // The opposite request is cleared so that only the latest call takes effect.
        m_OpenRq = true;
        m_CloseRq = false;

        // Slide targets are collected now, from the rows that are visible when the request is
        // made.
        SlideInSetUp();
    }

    public void RightOpenRq()
    {
        m_RightOpenRq = true;
        m_RightCloseRq = false;

        SlideInSetUp();
    }

    public bool IsOpen()
    {
        // States are checked on layer 0 only, and any transition counts as not open.
        if (m_Animator.IsInTransition(0))
        {
            return false;
        }

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameInLoop"))
        {
            return true;
        }

        return false;
    }

    public void Open()
    {
        m_Animator.SetTrigger("FrameIn");

        // Starts the slides prepared by the last SlideInSetUp or SlideOutSetUp call.
        OnStartSlide();
    }

    public void RightOpen()
    {
        m_Animator.SetTrigger("RightIn");

        OnStartSlide();
    }

    public void CloseRq()
    {
        // 動かしてる時に閉じるルートに入ると動かしてる状態が続くので、止める
        m_ScrollRect.StopMovement();

        m_OpenRq = false;
        m_CloseRq = true;

        SlideOutSetUp();
    }

    public void RightCloseRq()
    {
        // 動かしてる時に閉じるルートに入ると動かしてる状態が続くので、止める
        m_ScrollRect.StopMovement();

        m_RightOpenRq = false;
        m_RightCloseRq = true;

        SlideOutSetUp();
    }

    public bool IsClose()
    {
        if (m_Animator.IsInTransition(0))
        {
            return false;
        }

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameOutLoop"))
        {
            return true;
        }

        return false;
    }

    public bool IsRightClose()
    {
        if (m_Animator.IsInTransition(0))
        {
            return false;
        }

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("RightFrameOutLoop"))
        {
            return true;
        }

        return false;
    }

    public void Close()
    {
        m_Animator.SetTrigger("FrameOut");

        OnStartSlide();
    }

    public void RightClose()
    {
        m_Animator.SetTrigger("RightOut");

        OnStartSlide();
    }

    /// <summary>
    /// スライド完了しているか？
    /// </summary>
    /// <returns></returns>
    public bool IsCompleteSlide()
    {
        // Returns true when there are no slide targets, for example when the scroll view is
        // hidden.
        for (int i = 0; i < m_SlideContents.Count; i++)
        {
            if (m_SlideContents[i].IsFInish() == false)
            {
                return false;
            }
        }
        return true;
    }

    private void SetSlideContents()
    {
        // Rebuilds the target list on each setup. When the scroll view is inactive, the list stays
        // empty and all slide calls do nothing.
        if (m_SlideContents != null)
            m_SlideContents.Clear();

        if (!m_ScrollRect.gameObject.activeSelf)
        {
            return;
        }

        for (int i = 0; i < m_InfiniteScroll.m_ItemList.Count; i++)
        {
            QuestChapterCtrl _chapterCtrl = m_InfiniteScroll.m_ItemList[i].GetComponent<QuestChapterCtrl>();
            if (m_InfiniteScroll.m_ItemList[i].gameObject.activeSelf)
            {
                // Only active rows are collected, so hidden rows beyond the data never animate.
                m_SlideContents.Add(_chapterCtrl.GetSlideContent());
            }
        }

    }

    public void SlideInSetUp()
    {
        SetSlideContents();

        for (int i = 0; i < m_SlideContents.Count; i++)
        {
            // Each row receives its position among the visible rows.
            m_SlideContents[i].SlideInSetUp(i);
        }
    }

    private void SlideOutSetUp()
    {
        SetSlideContents();

        for (int i = 0; i < m_SlideContents.Count; i++)
        {
            m_SlideContents[i].SlideOutSetUp(i);
        }
    }

    public void OnStartSlide()
    {
        for (int i = 0; i < m_SlideContents.Count; i++)
        {
            m_SlideContents[i].OnStartSlide();
        }
    }

    public void SetTime(float iTime)
    {
        for (int i = 0; i < m_SlideContents.Count; i++)
        {
            m_SlideContents[i].SetTime(iTime);
        }
    }
    
    public void OnChapterClickCallback(int a_Index, QuestListVO a_QuestListVO)
    {
        m_SelectQuestListIndex = a_Index;
        m_SelectQuestListVO = a_QuestListVO;
        // m_OnChapterClickCallback must be set through SetOnChapterClickCallback first; invoking
        // it while null throws.
        m_OnChapterClickCallback.Invoke();
    }

    public void SetListVO(QuestListVO iListVO)
    {
        m_SelectQuestListVO = iListVO;

        // Only event quests switch to the selected-event mode; for any other quest the mode stays
        // as it was.
        if (m_SelectQuestListVO.IsEvent())
        {
            m_ListMode = (int)QuestChapterCtrl.enMode.selectedEvent;
        }
    }

    public void SetOnChapterClickCallback(System.Action a_OnOnChapterClickCallback)
    {
        m_OnChapterClickCallback = a_OnOnChapterClickCallback;
    }
}
