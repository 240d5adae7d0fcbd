/*
 * Shows a paged help screen of event images in a limited infinite scroll. Init stores the relative
 * image paths, wires the close button and starts a coroutine that loads the images one at a time.
 * If updateTime is newer than lastUpdateTime, each image is downloaded; otherwise the locally
 * saved copy is tried first and downloaded only if that fails. Every load ends by caching a
 * sprite, or m_NonSprite when nothing usable arrives, under the image's path and setting
 * m_IsLoaded, which the loop polls before advancing. After the loop, the local image records in
 * SVO are merged and written as JSON, then Setup builds the scroll, pager and buttons, and
 * IsCompletedLoad turns true. Opening and closing fade a CanvasGroup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// イベントヘルプ画面
/// </summary>
public class QuestEventHelpCtrl : MonoBehaviour, IInfiniteScrollSetup
{
    [SerializeField] CanvasGroupTweenAlpha m_TweenAlpha;
    [SerializeField] InfiniteScroll m_InfiniteScroll;
    [SerializeField] UnityEngine.UI.ScrollRect m_ScrollRect;
    [SerializeField] ScrollSelector m_ScrollSelector;
    [SerializeField] ButtonCtrl m_ButtonPrev;
    [SerializeField] ButtonCtrl m_ButtonNext;
    [SerializeField] ButtonCtrl m_CloseButton;
    [SerializeField] Pager m_Pager;   //! ページャー

    [SerializeField] private Sprite m_NonSprite;

    /// <summary>
    /// Relative paths as passed to Init; each path is also the cache key for its sprite, so paths
    /// must be unique for Dictionary.Add not to throw.
    /// </summary>
    string[] m_HelpImages;   // ヘルプ画像
    Dictionary<string, Sprite> m_CacheHelpSprites = new Dictionary<string, Sprite>();
    /// <summary>
    /// False while CoLoadHelpSprites is running; set true after Setup, or at once when there are no
    /// images.
    /// </summary>
    bool m_IsCompletedLoad;     // ロード完了フラグ
    bool m_Initialized;         // 初期化フラグ

    // ロード関連
    bool m_IsLoaded;
    /// <summary>
    /// Index of the image being loaded, kept as a field so the load callbacks can key the cache
    /// with it; it does not advance until a callback sets m_IsLoaded.
    /// </summary>
    int m_Count;

    /// <summary>
    /// Reads m_HelpImages, so it is only meaningful after Init has supplied a non-null array.
    /// </summary>
    public bool IsExistsImages { get { return m_HelpImages.Length > 0; } }
    public bool IsCompletedLoad { get { return m_IsCompletedLoad; } }

    private void OnDestroy()
    {
        Clear();
    }

    /// <summary>
    /// Drops the whole cache; CoLoadHelpSprites calls this and then allocates a new dictionary
    /// before adding sprites.
    /// </summary>
    public void Clear()
    {
        if (m_CacheHelpSprites != null)
        {
            m_CacheHelpSprites.Clear();
        }
        m_CacheHelpSprites = null;
    }

    public void Init( System.Action closeButtonCallback, string[] help_urls, long updateTime,long lastUpdateTime, bool activeCloseButton = true )
    {
        m_HelpImages = help_urls;
        m_CloseButton.SetOnPointerClickCallback( closeButtonCallback );
        m_CloseButton.gameObject.SetActive( activeCloseButton );
        // Loading is asynchronous; callers poll IsCompletedLoad before showing the screen.
        StartCoroutine( CoLoadHelpSprites(updateTime,lastUpdateTime) );
    }

    private IEnumerator CoLoadHelpSprites(long updateTime, long lastUpdateTime)
    {
        m_IsCompletedLoad = false;

        Clear();

        // サーバー画像読み込み
        if (m_HelpImages == null)
        {
            // With a null path array, loading finishes without calling Setup, so the scroll and
            // pager are not built.
            m_IsCompletedLoad = true;
            yield break;
        }
        m_CacheHelpSprites = new Dictionary<string, Sprite>();

        List<LocalServerAssetData.LocalServerAssetSmallData> dataList = new List<LocalServerAssetData.LocalServerAssetSmallData>();
                
        for (m_Count = 0; m_Count < m_HelpImages.Length; ++m_Count)
        {
            // The download URL joins the asset base URL with the relative path, and the cache key
            // stays the relative path.
            string url = SVO.m_SakashoAssetBaseUrl + m_HelpImages[m_Count];
            string[] splits = m_HelpImages[m_Count].Split('/');
            string[] sp = splits[splits.Length-1].Split('.');
            // The record id is the file name without its extension, e.g. "event/help/img01.png"
            // splits to "img01.png" and then to "img01".
            string id = sp[0];
            string fileName = OutGameUtility.GetFileName(url);
            m_IsLoaded = false;
            bool isSame = false;

            if (SVO.m_eventHelpImageDatas != null)
            {
                // A saved record with the same id has its lastUpdateTime moved to updateTime and a
                // copy added to dataList; otherwise a new record is added below.
                for (int i = 0; i<SVO.m_eventHelpImageDatas.datas.Length;i++)
                {
                    if (SVO.m_eventHelpImageDatas.datas[i].id == id)
                    {
                        SVO.m_eventHelpImageDatas.datas[i].lastUpdateTime = updateTime;
                        var smallData = new LocalServerAssetData.LocalServerAssetSmallData(SVO.m_eventHelpImageDatas.datas[i].id, SVO.m_eventHelpImageDatas.datas[i].fileName, SVO.m_eventHelpImageDatas.datas[i].lastUpdateTime);
                        dataList.Add(smallData);                        
                        isSame = true;
                        break;
                    }
                }
            }
            else
            {
                // With no saved records, an empty holder is created so the merge and save after
                // the loop still run.
                SVO.m_eventHelpImageDatas = new LocalServerAssetData(1);
            }

            if (!isSame)
            {                
                dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(id, fileName, updateTime));
            }
            
            // A newer updateTime forces a fresh download; otherwise the saved file under
            // Server_Asset/Event/Help is tried first.
            if (updateTime > lastUpdateTime)
            {
                StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, fileName, FinishLoadImage, true));
            }
            else
            {
                ResourceUtil.LoadServerAssetImage(url, fileName, "Server_Asset/Event/Help", (texture) =>
                {
                    if (null != texture)
                    {
                        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                        m_CacheHelpSprites.Add(m_HelpImages[m_Count], sprite);
                        m_IsLoaded = true;
                    }
                    else
                    {
                        // A missing local file falls back to the same download path, which ends in
                        // FinishLoadImage.
                        StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, fileName, FinishLoadImage, true));
                    }
                });
            }
            // Waits a frame at a time, so images load strictly in order and m_Count stays valid
            // inside the callbacks.
            while (!m_IsLoaded)
            {
                yield return true;
            }
        }

        if (SVO.m_eventHelpImageDatas != null)
        {
            // dataList holds one record per image from this run; it is merged with the existing
            // records, and the result replaces SVO and is saved as EventHelp JSON.
            var data = OutGameUtility.SaveServerLocalData(dataList, SVO.m_eventHelpImageDatas.datas);
            SVO.m_eventHelpImageDatas = new LocalServerAssetData(data);        
            LocalFileManager.WriteToJson(SVO.m_eventHelpImageDatas, "Server_Asset/Json", "EventHelp");
        }


        Setup();
        m_IsCompletedLoad = true;
    }

    //画像ダウンロード完了
    private void FinishLoadImage(string sFileName, AssetBundleManager.enStatus eStatus, byte[] bBytes)
    {
        // 画像が存在しない
        if (bBytes == null)
        {
            // A missing image still gets a cache entry, so OnUpdateItem finds a sprite for every
            // index.
            m_CacheHelpSprites.Add(m_HelpImages[m_Count], m_NonSprite);
            m_IsLoaded = true;
            return;
        }

        Texture2D t2d = OutGameUtility.GetTexture2DPlaneForWebImage(bBytes);
        byte[] bytes = t2d.EncodeToPNG();

        // Only the byte length of the re-encoded PNG is compared with the placeholder image.
        if (bytes.Length == OutGameConst.questionMarkPNG.Length)
        {
            // 何かしらの原因で指定のURLに画像がない場合（URLが間違っている場合）は、questionMarkPNGが返却される
            m_CacheHelpSprites.Add(m_HelpImages[m_Count], m_NonSprite);
            m_IsLoaded = true;
            return;
        }

        Sprite sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
        // The downloaded bytes are saved under the same folder the local load path reads, so a
        // later run whose updateTime is not newer can use the local copy.
        SA.m_AssetBundleManager.cbDownloadServerAsset_Server(sFileName, eStatus, bBytes, "Server_Asset/Event/Help");
        m_CacheHelpSprites.Add(m_HelpImages[m_Count], sprite);
        m_IsLoaded = true;
    }


    void Setup()
    {
        // The first Setup builds the scroll items; later loads only refresh the existing list with
        // the new count.
        if (!m_Initialized)
        {
            m_InfiniteScroll.InitForLimited(this, m_ScrollRect, m_HelpImages.Length);
            m_Initialized = true;
        }
        else
        {
            // リスト再取得
            m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_HelpImages.Length, true);
        }

        // The selector is rebuilt on every Setup with the current image count, and the prev and
        // next buttons are handed over for it to manage.
        m_ScrollSelector.Init(m_HelpImages.Length, 1, m_ButtonPrev, m_ButtonNext);

        m_ScrollSelector.SetCallbackStartMove(() =>
        {
            UpdatePages();
            SA.m_SoundManagerCtrl.PlayCommonSE( 9 );
        });

        m_ButtonPrev.SetOnPointerClickCallback(() =>
        {
            m_ScrollSelector.OnHorizontalPrev();
            UpdatePages();
        });

        m_ButtonNext.SetOnPointerClickCallback(() =>
        {
            m_ScrollSelector.OnHorizontalNext();
            UpdatePages();
        });

        InitPages( m_HelpImages.Length );
        UpdatePages();
    }
    void InitPages(int maxCount)
    {
        m_Pager.Reset();
        m_Pager.Init(maxCount, 0);
    }
    void UpdatePages()
    {
        // The close button is shown once the last page is reached, e.g. with 3 images at index 2.
        // Nothing here hides it again, so a button hidden through activeCloseButton stays visible
        // after that.
        if ( m_ScrollSelector.m_CurrentHorizontalIndex == m_HelpImages.Length - 1 )
        {
            m_CloseButton.gameObject.SetActive( true );
        }
        m_Pager.SetPageDisplayFromIndex(m_ScrollSelector.m_CurrentHorizontalIndex);
    }

    // インスタンス生成時
    public void OnPostSetupItems()
    {
        // Registered when the scroll creates its item instances, so OnUpdateItem runs for each
        // recycled item.
        m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
    }

    // アイテム更新
    public void OnUpdateItem(int itemIndex, GameObject obj)
    {
        // Recycled items outside the image range are hidden instead of being given a sprite.
        if (itemIndex < 0 || itemIndex >= m_HelpImages.Length)
        {
            obj.SetActive(false);
            return;
        }
        obj.SetActive(true);
        // Indexing the dictionary directly requires a cached sprite for the path; every path gets
        // one during loading.
        obj.GetComponentInChildren<Image>().sprite = m_CacheHelpSprites[m_HelpImages[itemIndex]];
    }

    //! 開く要求
    public void OpenRq()
    {
        m_TweenAlpha.SetSpeed( 5.0f );
        m_TweenAlpha.OpenRq();
        SA.m_SoundManagerCtrl.PlayCommonSE( 5 );
    }

    //! 確認
    public bool IsOpen()
    {
        return m_TweenAlpha.IsOpen();
    }

    //! 閉じる要求
    public void CloseRq()
    {
        // A close is ignored unless the fade has fully opened, so the sound is not played on
        // repeated or early close requests.
        if ( m_TweenAlpha.IsOpen() == false ) { return; }

        m_TweenAlpha.CloseRq();
        SA.m_SoundManagerCtrl.PlayCommonSE( 6 );
    }

    //! 閉じてるか？
    public bool IsClose()
    {
        return m_TweenAlpha.IsClose();
    }
}
