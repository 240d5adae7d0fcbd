/*
 * Loads a quest event's normal and boss background images, from local storage or over the web, and
 * shows one of them on a UI image while driving an open/close animation. LoadBGImage starts
 * CoSetEventImage, which loads the normal image first and then, for event types "E1" and "E5", the
 * boss image. Each load ends in a local-file callback or in FinishLoadImage, which stores the
 * sprite and sets m_IsLoadedWebImage. The image kind and directory of a load are kept in fields,
 * so the two loads must not overlap; the coroutine's wait loops keep them one at a time. After
 * both finish, IsReady turns true and SetActiveBG can swap sprites, and Init must run before
 * OpenRq or CloseRq because Update then queries the Animator that Init fetches.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class QuestEventBGCtrl : MonoBehaviour
{
    /// <summary>
    /// Target image that SetActiveBG fills with the normal or boss sprite.
    /// </summary>
    [SerializeField]
    private Image m_BGImage;
    /// <summary>
    /// Overlay shown only while the boss background is active; Init hides it.
    /// </summary>
    [SerializeField]
    private Image m_BossScreenImage;
    /// <summary>
    /// Fallback for the normal background when a download returns no bytes or the
    /// question-mark-sized error image.
    /// </summary>
    [SerializeField]
    private Sprite m_NonSpriteNormalBG;
    /// <summary>
    /// Boss-side fallback, used in the same cases.
    /// </summary>
    [SerializeField]
    private Sprite m_NonSpriteBossBG;

    /// <summary>
    /// Fetched in Init; every open/close check reads it.
    /// </summary>
    private Animator m_Animator;
    /// <summary>
    /// Pending open/close requests, consumed in Update once the animator rests in the opposite loop
    /// state.
    /// </summary>
    private bool m_OpenRq = false;
    private bool m_CloseRq = false;

    /// <summary>
    /// True only after both image steps of the latest LoadBGImage call have completed.
    /// </summary>
    private bool m_IsLoadedBG = false;
    /// <summary>
    /// Completion flag for the single load in flight; set by FinishLoadImage or the local-file
    /// callback and polled by CoSetEventImage.
    /// </summary>
    private bool m_IsLoadedWebImage = false;

    // ロードしたイベント背景
    private Sprite m_NormalBGSprite;
    private Sprite m_BossBGSprite;

    /// <summary>
    /// Event data saved by LoadBGImage for the coroutine to read.
    /// </summary>
    private string m_EventId;
    private string m_EventType;
    private string m_EventURL;
    private string m_BossEventURL;

    /// <summary>
    /// Directory and image kind of the current load, kept in fields so that FinishLoadImage, which
    /// receives only the file name, knows which sprite and directory the result belongs to.
    /// </summary>
    private string m_Directory = string.Empty;
    private bool m_IsNormal;

    /// <summary>
    /// Records to merge into the stored index for the current load; rebuilt on each
    /// SetEventImageForWeb call.
    /// </summary>
    private System.Collections.Generic.List<LocalServerAssetData.LocalServerAssetSmallData> m_DataList;


    /// <summary>
    /// Polled by callers to learn when LoadBGImage has finished; false again after Init or a new
    /// LoadBGImage.
    /// </summary>
    public bool IsReady()
    {
        return m_IsLoadedBG;
    }

    /// <summary>
    /// Hides the boss overlay and clears the ready flag; must run before the open/close requests
    /// are used.
    /// </summary>
    public void Init()
    {
        m_Animator = GetComponent<Animator>();
        m_BossScreenImage.enabled = false;

        m_IsLoadedBG = false;
    }

    /// <summary>
    /// Drops the image and sprite references held by this component when it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (m_BGImage != null)
        {
            m_BGImage.material = null;
            m_BGImage.sprite = null;
            m_BGImage = null;
        }

        if (m_BossScreenImage != null)
        {
            m_BossScreenImage.material = null;
            m_BossScreenImage.sprite = null;
            m_BossScreenImage = null;
        }

        if (m_BossBGSprite != null)
        {
            m_BossBGSprite = null;
        }

        if (m_NormalBGSprite != null)
        {
            m_NormalBGSprite = null;
        }
    }

    /// <summary>
    /// Starts an asynchronous load; IsReady stays false until it ends. An updateTime newer than
    /// lastUpdateTime forces a download, otherwise the locally stored file is tried first.
    /// </summary>
    public void LoadBGImage(string eventType, string eventId, string url, string bossUrl, long updateTime, long lastUpdateTime)
    {
        m_IsLoadedBG = false;

        m_EventType = eventType;
        m_EventId = eventId;
        m_EventURL = url;
        m_BossEventURL = bossUrl;

        StartCoroutine(CoSetEventImage(updateTime, lastUpdateTime));
    }

    /// <summary>
    /// Loads the normal image, then the boss image, one at a time, with the API loading indicator
    /// shown from the start until both are done.
    /// </summary>
    private IEnumerator CoSetEventImage(long updateTime, long lastUpdateTime)
    {
        SA.m_APILoadingCtrl.OpenRq();

        // Creates empty indexes on first use so the lookup and save steps have a list to work on.
        if (SVO.m_eventBgImageDatas == null)
        {
            SVO.m_eventBgImageDatas = new LocalServerAssetData(1);
        }

        if (SVO.m_eventBossImageDatas == null)
        {
            SVO.m_eventBossImageDatas = new LocalServerAssetData(1);
        }

        m_IsLoadedWebImage = false;
        // The relative event path is prefixed with the asset base URL.
        string url = SVO.m_SakashoAssetBaseUrl + m_EventURL;
        SetEventImageForWeb(url, m_EventId, true, updateTime, lastUpdateTime);
        // Waits frame by frame until the normal image's load callback sets the flag.
        while (!m_IsLoadedWebImage)
        {
            yield return null;
        }

        // Reset before the boss step so the second wait does not pass on the first load's flag.
        m_IsLoadedWebImage = false;
        url = SVO.m_SakashoAssetBaseUrl + m_BossEventURL;
        // Only event types "E1" and "E5" load a boss image; other types mark this step done at
        // once and leave m_BossBGSprite as it was.
        if ((m_EventType == "E1") ||
            (m_EventType == "E5"))
        {
            SetEventImageForWeb(url, m_EventId, false, updateTime, lastUpdateTime);
        }
        else
        {
            // Ex,Ntイベとイハ画像がないので、スルー
            m_IsLoadedWebImage = true;
        }
        while (!m_IsLoadedWebImage)
        {
            yield return null;
        }

        // Set before closing the loading indicator; SetActiveBG ignores calls until this point.
        m_IsLoadedBG = true;

        SA.m_APILoadingCtrl.CloseRq();
    }

    /// <summary>
    /// Performs one image load and updates the matching index. The record list gets either the
    /// existing entry with its time refreshed or a new entry for m_EventId; the image then comes
    /// from the web when updateTime &gt; lastUpdateTime (e.g. 200 &gt; 100), or from local storage
    /// otherwise (e.g. 100 and 100). The merged index is written to the EventBg or EventBoss JSON
    /// file right after the load is started, without waiting for it.
    /// </summary>
    private void SetEventImageForWeb(string url, string id, bool isNormal, long updateTime, long lastUpdateTime)
    {
        m_DataList = new List<LocalServerAssetData.LocalServerAssetSmallData>();
        // The stored file name is derived from the URL.
        string fileName = OutGameUtility.GetFileName(url);

        m_IsNormal = isNormal;
        // Normal and boss images use separate directories.
        m_Directory = m_IsNormal ? "Server_Asset/Event/Bg" : "Server_Asset/Event/Boss";

        // ローカル上のファイルかどうか判定
        bool isSame = false;
        if (isNormal)
        {
            // Jsonに入っているか
            isSame = IsSameLocalAssetData(id, updateTime);
        }
        else
        {
            // JsonにBoss分が入っているか
            isSame = IsSameLocalAssetDataForBoss(id, updateTime);
        }

        if (!isSame)
        {
            // ＪｓｏｎにまだクエストＩＤが登録されていなかったら作成したクエストＩＤにまだサーバーからのファイルを引っ張ってきていないので、一緒に登録しておく
            m_DataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(m_EventId, fileName, updateTime));
        }


        if (updateTime > lastUpdateTime)
        {
            // サーバー上のファイル
            // 差分作成後の新規画像をDL
            StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, fileName, FinishLoadImage, true));

        }
        else
        {
            // ローカルファイル
            ResourceUtil.LoadServerAssetImage(url, fileName, m_Directory,
                                        (texture) =>
                                        {
                                            // A local texture becomes a sprite pivoted at its
                                            // centre; a null texture falls back to downloading the
                                            // same URL through FinishLoadImage.
                                            if (null != texture)
                                            {
                                                var spriteImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                                                if (m_IsNormal)
                                                {
                                                    m_NormalBGSprite = spriteImage;
                                                }
                                                else
                                                {
                                                    m_BossBGSprite = spriteImage;
                                                }
                                                m_IsLoadedWebImage = true;
                                            }
                                            else
                                            {
                                                StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, fileName, FinishLoadImage, true));
                                            }
                                        });
        }

        // Stays null if the index is missing; the write below is skipped in that case as well.
        LocalServerAssetData.LocalServerAssetSmallData[] newDatas = null;
        // sav
        if (isNormal)
        {
            if (SVO.m_eventBgImageDatas != null)
            {
                // Merges the current record list with the stored records; the result replaces the
                // whole index before it is written.
                newDatas = OutGameUtility.SaveServerLocalData(m_DataList, SVO.m_eventBgImageDatas.datas);
            }
        }
        else
        {
            if (SVO.m_eventBossImageDatas != null)
            {
                newDatas = OutGameUtility.SaveServerLocalData(m_DataList, SVO.m_eventBossImageDatas.datas);
            }
        }

        if (isNormal)
        {
            if (SVO.m_eventBgImageDatas != null)
            {
                SVO.m_eventBgImageDatas = new LocalServerAssetData(newDatas);
                // Written under Server_Asset/Json as EventBg; the boss branch below uses
                // EventBoss.
                LocalFileManager.WriteToJson<LocalServerAssetData>(SVO.m_eventBgImageDatas, "Server_Asset/Json", "EventBg");
            }
        }
        else
        {
            if (SVO.m_eventBossImageDatas != null)
            {
                SVO.m_eventBossImageDatas = new LocalServerAssetData(newDatas);
                LocalFileManager.WriteToJson<LocalServerAssetData>(SVO.m_eventBossImageDatas, "Server_Asset/Json", "EventBoss");
            }
        }
    }

    /// <summary>
    /// Finds the first stored normal-background record with the given id, sets its lastUpdateTime
    /// to updateTime, copies it into m_DataList and returns true; returns false when no record
    /// matches or the index is null.
    /// </summary>
    private bool IsSameLocalAssetData(string id, long updateTime)
    {
        if (SVO.m_eventBgImageDatas != null)
        {
            for (int i = 0; i < SVO.m_eventBgImageDatas.datas.Length; ++i)
            {
                if (SVO.m_eventBgImageDatas == null)
                {
                    SVO.m_eventBgImageDatas = new LocalServerAssetData(1);
                    break;
                }

                if (SVO.m_eventBgImageDatas.datas[i].id == id)
                {
                    SVO.m_eventBgImageDatas.datas[i].lastUpdateTime = updateTime;
                    string _id = SVO.m_eventBgImageDatas.datas[i].id;
                    string _fileName = SVO.m_eventBgImageDatas.datas[i].fileName;
                    long _updateTime = SVO.m_eventBgImageDatas.datas[i].lastUpdateTime;
                    m_DataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(_id, _fileName, _updateTime));
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Same search over the boss index, with the same side effects on a match.
    /// </summary>
    private bool IsSameLocalAssetDataForBoss(string id, long updateTime)
    {
        if (SVO.m_eventBgImageDatas != null)
        {
            for (int i = 0; i < SVO.m_eventBossImageDatas.datas.Length; ++i)
            {
                if (SVO.m_eventBossImageDatas == null)
                {
                    SVO.m_eventBossImageDatas = new LocalServerAssetData(1);
                    break;
                }

                if (SVO.m_eventBossImageDatas.datas[i].id == id)
                {
                    SVO.m_eventBossImageDatas.datas[i].lastUpdateTime = updateTime;
                    string _id = SVO.m_eventBossImageDatas.datas[i].id;
                    string _fileName = SVO.m_eventBossImageDatas.datas[i].fileName;
                    long _updateTime = SVO.m_eventBossImageDatas.datas[i].lastUpdateTime;
                    m_DataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(_id, _fileName, _updateTime));
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Download callback for the current load. A null byte array, or an image whose PNG encoding
    /// has the same length as the question-mark image, leaves the fallback sprite and skips the
    /// asset manager; otherwise a sprite is built and the bytes are handed to the asset manager
    /// with the current directory. Every path sets m_IsLoadedWebImage so the coroutine moves on.
    /// </summary>
    private void FinishLoadImage(string sFileName, AssetBundleManager.enStatus eStatus, byte[] bBytes)
    {
        if (null == bBytes)
        {
            if (m_IsNormal)
            {
                m_NormalBGSprite = m_NonSpriteNormalBG;
            }
            else
            {
                m_BossBGSprite = m_NonSpriteBossBG;
            }
            m_IsLoadedWebImage = true;
            return;
        }
        // The texture is built from the raw bytes before the size comparison.
        Texture2D texture = OutGameUtility.GetTexture2DPlaneForWebImage(bBytes);

        // 比較判定用のハッシュ値が算出しやすいように、一旦PNGにてエンコードしておく
        byte[] toHashPngImageData = texture.EncodeToPNG();
        // エラー画像と同じサイズのものはスルー
        if (toHashPngImageData.Length == OutGameConst.questionMarkPNG.Length)
        {
            // 同一画像の場合は何もしない
            if (m_IsNormal)
            {
                m_NormalBGSprite = m_NonSpriteNormalBG;
            }
            else
            {
                m_BossBGSprite = m_NonSpriteBossBG;
            }
            m_IsLoadedWebImage = true;
            return;
        }

        Sprite spriteImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        if (m_IsNormal)
        {
            m_NormalBGSprite = spriteImage;
        }
        else
        {
            m_BossBGSprite = spriteImage;
        }
        // Only a real image reaches this call, so an error image is never handed over with the
        // directory that local loads read from.
        SA.m_AssetBundleManager.cbDownloadServerAsset_Server(sFileName, eStatus, bBytes, m_Directory);

        m_IsLoadedWebImage = true;
    }

    /// <summary>
    /// Shows the normal sprite, or the boss sprite plus its overlay when isBoss is true; does
    /// nothing until loading has finished.
    /// </summary>
    public void SetActiveBG(bool isBoss = false)
    {
        if (!m_IsLoadedBG)
        {
            return;
        }

        if (!isBoss)
        {
            m_BGImage.sprite = m_NormalBGSprite;
        }
        else
        {
            m_BGImage.sprite = m_BossBGSprite;
        }
        m_BossScreenImage.enabled = isBoss;
    }

    /// <summary>
    /// Applies a pending open only while the animator rests in CloseLoop and a pending close only
    /// while it rests in OpenLoop, so a request made mid-animation waits for the current one to
    /// settle; each request is cleared once its trigger fires.
    /// </summary>
    void Update()
    {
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

    //-0---------------------------------------------------------------------------------0-
    //! @brief  開閉
    //-0---------------------------------------------------------------------------------0-
    public void OpenRq()
    {
        // The latest request wins: opening cancels a pending close.
        m_OpenRq = true;
        m_CloseRq = false;
    }

    /// <summary>
    /// Reports open only when layer 0 is outside a transition and its current state is OpenLoop.
    /// </summary>
    public bool IsOpen()
    {
        if (m_Animator.IsInTransition(0))
        {
            return false;
        }

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fires the trigger at once, without the state check that OpenRq waits for.
    /// </summary>
    public void Open()
    {
        m_Animator.SetTrigger("Open");
    }

    public void CloseRq()
    {
        // Cancels a pending open.
        m_OpenRq = false;
        m_CloseRq = true;
    }

    /// <summary>
    /// Mirror of IsOpen for the CloseLoop state.
    /// </summary>
    public bool IsClose()
    {
        if (m_Animator.IsInTransition(0))
        {
            return false;
        }

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop"))
        {
            return true;
        }
        return false;
    }

    public void Close()
    {
        m_Animator.SetTrigger("Close");
    }
}
