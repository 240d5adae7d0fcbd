/*
 * Shows server banners in a looping horizontal carousel with arrow buttons and a pager. Init
 * stores the banner parameters and click callback, then starts a coroutine that gets each banner's
 * sprite one at a time. A banner is read from the local asset store when its update time is not
 * newer, otherwise it is downloaded, and a placeholder is used on failure. The load callbacks find
 * their banner through the shared m_Count index and release the wait through m_IsLoaded, so loads
 * must not overlap. When all sprites are cached, Set builds the scroll, selector, arrows and
 * pager, and the merged banner records are saved as local JSON; the scroll then calls OnUpdateItem
 * to fill each visible item.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// マイページバナーのカルーセルスクロール
/// </summary>
public class MyPageBannerCarouselScroll : MonoBehaviour, IInfiniteScrollSetup
{
    [SerializeField]
    private InfiniteScroll m_InfiniteScroll;
    [SerializeField]
    private ScrollRect m_ScrollRect;
    /// <summary>
    /// Copy of the banner count taken in Set. Update checks it before using it as a modulo divisor.
    /// </summary>
    private int m_ListCount = 0;

    private enum eInitSteps
    {
        NONE,
        CREATED,
        INITIALIZED,
    };

    /// <summary>
    /// CREATED is set when loading starts and INITIALIZED at the end of Set. Init proceeds only
    /// from NONE, and Update acts only from INITIALIZED.
    /// </summary>
    private eInitSteps m_InitSteps = eInitSteps.NONE;

    [SerializeField]
    private Transform m_PagerEmitter;

    [SerializeField]
    private ButtonCtrl m_ArrowLeftButton;
    [SerializeField]
    private ButtonCtrl m_ArrowRightButton;

    [SerializeField]
    private Sprite m_NonSprite;
    [SerializeField]
    private ScrollSelector m_ScrollSelector;

    private List<MyPageBannerContentParam> m_MyPageBannerContentParams = new List<MyPageBannerContentParam>();
    private Action<MyPageBannerContent> m_BannerClickCallBack;

    /// <summary>
    /// Sprites keyed by banner ID. An entry exists once a load ends, holding either the banner or
    /// m_NonSprite, so ContainsKey also skips later duplicates of an ID.
    /// </summary>
    private Dictionary<string, Sprite> m_CacheBannerSprites = new Dictionary<string, Sprite>();

    [SerializeField]
    private Pager m_PagerCtrl;

    private BaseDebug m_BaseDebug = new BaseDebug();

    private bool m_IsLoadCompleted = false;

    void OnDestroy()
    {
        m_CacheBannerSprites.Clear();
        m_CacheBannerSprites = null;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(List<MyPageBannerContentParam> a_Params, Action<MyPageBannerContent> a_BannerClickCallBack)
    {
        // Only the first call with banners proceeds. An empty list returns before the state
        // changes, so a later call can still start loading.
        if (m_InitSteps != eInitSteps.NONE)
        {
            return;
        }

        m_IsLoadCompleted = false;

        //表示無しを出しておく
        if(a_Params.Count == 0)
        {
            // With no banners, the scroll is hidden and loading is reported as done at once.
            m_IsLoadCompleted = true;
            m_ScrollRect.gameObject.SetActive(false);
            return;
        }
        else
        {
            m_ScrollRect.gameObject.SetActive(true);
        }

        // 取得してきたバナー情報を取っておく
        m_MyPageBannerContentParams = a_Params;

        //バナーがクリックされた時のコールバック
        m_BannerClickCallBack = a_BannerClickCallBack;

        m_IsLoadCompleted = false;

        m_InitSteps = eInitSteps.CREATED;

        StartCoroutine(CoGetWebServerBanner());
    }

    IEnumerator CoGetWebServerBanner()
    {
        // Collects one record per parameter for the JSON save at the end.
        List<LocalServerAssetData.LocalServerAssetSmallData> dataList = new List<LocalServerAssetData.LocalServerAssetSmallData>(); ;
        m_Count = 0;
        while (m_Count < m_MyPageBannerContentParams.Count)
        {
            var isSame = false;
            // If stored banner records exist, a matching ID reuses that record's file name with
            // the new update time; otherwise the parameter's own values are recorded. With no
            // records, a new store sized to the list is created, and later passes search it.
            if (SVO.m_HomeBannerDatas != null)
            {
                for (var i = 0; i < SVO.m_HomeBannerDatas.datas.Length; i++)
                {
                    if (SVO.m_HomeBannerDatas.datas[i].id == m_MyPageBannerContentParams[m_Count].m_Id)
                    {
                        SVO.m_HomeBannerDatas.datas[i].lastUpdateTime = m_MyPageBannerContentParams[m_Count].m_UpdateTime;
                        dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(
                        SVO.m_HomeBannerDatas.datas[i].id,
                        SVO.m_HomeBannerDatas.datas[i].fileName,
                        SVO.m_HomeBannerDatas.datas[i].lastUpdateTime));
                        isSame = true;
                        break;
                    }
                }
            }
            else
            {
                SVO.m_HomeBannerDatas = new LocalServerAssetData(m_MyPageBannerContentParams.Count);
            }

            if (isSame == false)
            {
                dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(
                            m_MyPageBannerContentParams[m_Count].m_Id,
                            m_MyPageBannerContentParams[m_Count].m_FileName,
                            m_MyPageBannerContentParams[m_Count].m_UpdateTime));
            }

            // IDs that are already cached need no load and no wait.
            if (m_CacheBannerSprites.ContainsKey(m_MyPageBannerContentParams[m_Count].m_Id))
            {
                //次のループへ
                //以前に読み込んだデータから含まれるものが無いかを検証する
            }
            else
            {
                var updateTime = m_MyPageBannerContentParams[m_Count].m_UpdateTime;
                var lastUpdateTime = m_MyPageBannerContentParams[m_Count].m_LastUpdateTime;
                m_IsLoaded = false;

                //更新日時が一緒だったらダウンロードしない
                if (updateTime > lastUpdateTime)
                {
                    StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(
                        m_MyPageBannerContentParams[m_Count].m_BannerImageUrl,
                        m_MyPageBannerContentParams[m_Count].m_FileName,
                        FinishLoadBannerImage));
                }
                else
                {
                    ResourceUtil.LoadServerAssetImage(m_MyPageBannerContentParams[m_Count].m_BannerImageUrl,
                        m_MyPageBannerContentParams[m_Count].m_FileName, "Server_Asset",
                        (Texture2D texture) =>
                        {
                            if (null != texture)
                            {
                                var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)); ;
                                // Uses m_Count, which the coroutine does not advance until
                                // m_IsLoaded is set.
                                m_CacheBannerSprites.Add(m_MyPageBannerContentParams[m_Count].m_Id, sprite);
                                m_IsLoaded = true;
                            }
                            else
                            {
                                StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(
                                    m_MyPageBannerContentParams[m_Count].m_BannerImageUrl,
                                    m_MyPageBannerContentParams[m_Count].m_FileName,
                                    FinishLoadBannerImage));
                            }
                        });
                }

                // Polls once per frame until a callback sets m_IsLoaded. A callback that ran
                // immediately has already set it.
                while (m_IsLoaded == false)
                {
                    yield return true;
                }
            }
            m_Count++;
        }

        m_IsLoadCompleted = true;
        Set();

        //ダウンロードが終わればローカルに保存する
        if (SVO.m_HomeBannerDatas != null)
        {
            // Merges this run's records with the stored ones before writing them under the name
            // HomeBanner in Server_Asset/Json.
            var localData = OutGameUtility.SaveServerLocalData(dataList, SVO.m_HomeBannerDatas.datas);
            SVO.m_HomeBannerDatas = new LocalServerAssetData(localData);
            LocalFileManager.WriteToJson(SVO.m_HomeBannerDatas, "Server_Asset/Json", "HomeBanner");
        }
    }

    //バナー画像を読み込み終わた
    private void FinishLoadBannerImage(string sFileName, AssetBundleManager.enStatus eStatus, byte[] bBytes)
    {
        // Null bytes mean the download failed. The placeholder is cached so the wait still ends.
        if (bBytes == null)
        {
            FaildLoadImage();
            return;
        }

        // The check below compares only the byte length of the re-encoded PNG.
        var texture2D = OutGameUtility.GetTexture2DPlaneForWebImage(bBytes);

        // それも失敗したら ？　になる
        byte[] data = texture2D.EncodeToPNG();

        // レスポンスにゴミがついていてデコード失敗すると？になる
        if (data.Length == OutGameConst.questionMarkPNG.Length)
        {
            FaildLoadImage();
            return;
        }

        var sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f)); ;
        m_CacheBannerSprites.Add(m_MyPageBannerContentParams[m_Count].m_Id, sprite);
        // The sprite is cached first, and then the raw bytes are passed on with the Server_Asset
        // folder.
        SA.m_AssetBundleManager.cbDownloadServerAsset_Server(sFileName, eStatus, bBytes, "Server_Asset");

        m_IsLoaded = true;
    }

    //バナー画像が読み込めなかった時の処置
    private void FaildLoadImage()
    {
        // The order does not matter here, because the coroutine reads the flag only on its next
        // frame.
        m_IsLoaded = true;
        //読み込めなかったのでnonImageを表示
        m_CacheBannerSprites.Add(m_MyPageBannerContentParams[m_Count].m_Id, m_NonSprite);
    }


    private bool m_IsLoaded = false;
    private int m_Count = 0;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Set()
    {
        m_ListCount = m_MyPageBannerContentParams.Count;

        // ScrollRectの動くようにする
        //スクロールの初期化
        m_InfiniteScroll.InitForLimited(this, m_ScrollRect, m_ListCount);
		m_ScrollSelector.InitWithInfiniteScroll(m_ListCount, 1, m_ArrowLeftButton, m_ArrowRightButton, 0, 0);
        //もし１枚のバナーしか無かったら自動スクロールしない
        m_ScrollSelector.enabled = m_ListCount != 1;

        if (m_ArrowLeftButton != null)
        {
            m_ArrowLeftButton.SetOnPointerClickCallback(() =>
            {
                m_ScrollSelector.OnHorizontalPrev(false);
            });
        }

        if (m_ArrowRightButton != null)
        {
            m_ArrowRightButton.SetOnPointerClickCallback(() =>
            {
                m_ScrollSelector.OnHorizontalNext(false);
            });
        }

        m_PagerCtrl.Init(m_ListCount);

		m_InitSteps = eInitSteps.INITIALIZED;
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    void Awake()
    {
        m_BaseDebug.on = true;
    }

    void Update()
    {
        if (m_InitSteps >= eInitSteps.INITIALIZED)
        {
            // S45からのバナー遷移に含まれる WEBVIEW には WEBVIEW_SAKASHO も含まれている
            if (SA.m_WebViewCtrl.IsOpen())
            {
                return;
            }            
            
            if (m_ListCount <= 0)
            {
                return;
            }

            // Example with 3 banners: index -1 gives |-1 % 3| = 1, then (1 x 2) % 3 = 2, the last
            // page; -3 gives 0. Multiplying by count - 1 turns k into -k modulo the count.
            int index = Math.Abs(m_ScrollSelector.m_CurrentHorizontalIndex % m_ListCount);
            if (m_ScrollSelector.m_CurrentHorizontalIndex < 0)
            {
                index = (index * (m_ListCount - 1)) % m_ListCount;
            }
            m_PagerCtrl.SetPageDisplayFromIndex(index);
        }
    }

    public bool IsLoadCompleted()
    {
        return m_IsLoadCompleted;
    }

    /// <summary>
    /// 自動スクロールの設定
    /// </summary>
    public void SetTimerScroll(bool isTimerScroll)
    {
        m_ScrollSelector.m_IsUseTimerScroll = isTimerScroll;
    }

    bool m_IsInteractive = true;
    public void OnUpdateItem(int itemIndex, GameObject obj)
    {
        // A single banner is not looped: only index 0 is shown and every other slot is hidden.
        if (m_ListCount == 1)
        {
            if (itemIndex < 0 || itemIndex >= m_ListCount)
            {
                obj.SetActive(false);
                return;
            }
            obj.SetActive(true);
        }
        else if (itemIndex < 0)
        {
            // Negative indexes count back from the end: with 3 banners, -1 gives 2, -2 gives 1,
            // and -4 gives 2 again.
            itemIndex = m_ListCount - 1 - Mathf.Abs((itemIndex + 1)) % m_ListCount;
        }
        else
        {
            itemIndex = Mathf.Abs(itemIndex) % m_ListCount;
        }

        var itemTransform = obj.GetComponent<MyPageBannerContent>();

        var id = m_MyPageBannerContentParams[itemIndex].m_Id;
        // A missing sprite passes null, and the item then hides its icon.
        if (m_CacheBannerSprites.ContainsKey(id))
        {
            itemTransform.Init(m_MyPageBannerContentParams[itemIndex], m_CacheBannerSprites[id]);
        }
        else
        {
            //読み込みが終わってない時は読み込み中にする
            itemTransform.Init(m_MyPageBannerContentParams[itemIndex], null);
        }

        itemTransform.SetOnClickCallback(m_BannerClickCallBack);

        // Reapplied on every update so that recycled items pick up the current interactive state.
        itemTransform.SetInteractive(m_IsInteractive);
    }

    public void OnPostSetupItems()
    {
        m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
        // Elastic lets a single banner spring back; Unrestricted lets the looped list scroll
        // without end.
        if (m_ListCount == 1)
        {
            m_ScrollRect.movementType = ScrollRect.MovementType.Elastic;
        }
        else
        {
            m_ScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
        }
    }

    public void SetBannerInteractive(bool enabled)
    {
        m_IsInteractive = enabled;
        // Refreshes the list so that OnUpdateItem reapplies the flag to items already shown.
        m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_ListCount, true);
    }
}
