/*
 * Help dialog that pages through images listed in the comma-separated
 * CHARA_SPECIAL_HELP_IMAGE_PATH constant. Init wires the close button and starts
 * CoLoadHelpSprites, which loads the images one at a time. Each image comes through
 * ResourceUtil.LoadServerAssetImage or, when that gives no texture, through a download finished by
 * FinishLoadImage, and one sprite is cached per path. Once all are cached, Setup builds the
 * scroll, selector, pager and buttons, and IsCompletedLoad turns true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialCharaChangeHelpDialogCtrl : MonoBehaviour, IInfiniteScrollSetup
{
    #region SerializeField

    [SerializeField]
    private CanvasGroupTweenAlpha m_TweenAlpha;

    [SerializeField]
    private InfiniteScroll m_InfiniteScroll;

    [SerializeField]
    private ScrollRect m_ScrollRect;

    [SerializeField]
    private ScrollSelector m_ScrollSelector;

    [SerializeField]
    private ButtonCtrl m_ButtonPrev;

    [SerializeField]
    private ButtonCtrl m_ButtonNext;

    [SerializeField]
    private ButtonCtrl m_CloseButton;

    [SerializeField]
    private Pager m_Pager;

    [SerializeField]
    private Sprite m_NonSprite;

    [SerializeField]
    private RectTransform m_BackGroundRectTransform;

    #endregion SerializeField

    #region Field

    /// <summary>
    /// Keyed by the configured path entry, not the full URL. Failed images map to m_NonSprite, so
    /// every loaded path has an entry.
    /// </summary>
    private Dictionary<string, Sprite> m_CacheHelpSprites = new Dictionary<string, Sprite>();
    private string[] m_HelpImageFileNames;
    private bool m_IsCompletedLoad = false;
    /// <summary>
    /// False until the first Setup, which uses InitForLimited; later loads refresh the list with
    /// UpdateList instead.
    /// </summary>
    private bool m_Initialized = false;
    private bool m_IsLoaded;
    /// <summary>
    /// Kept as a field rather than a loop local so the load callbacks can read which file is
    /// current.
    /// </summary>
    private int m_Count; // 読み込んでいる画像のインクリメンタル
    private const float IPHONEX_CLOSE_BUTTON_POSITION_X = 580.0f;

    #endregion Field

    #region Public Method

    public bool IsCompletedLoad
    {
        get { return m_IsCompletedLoad; }
    }
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="closeButtonCallback"></param>
    public void Init(
        System.Action closeButtonCallback,
        bool activeCloseButton = true
        )
    {
        m_CloseButton.SetOnPointerClickCallback(closeButtonCallback, null);
        m_CloseButton.gameObject.SetActive(activeCloseButton);
        StartCoroutine(CoLoadHelpSprites());
    }

    private IEnumerator CoLoadHelpSprites()
    {
        m_IsCompletedLoad = false;
        // A value such as "a.png,b.png" gives two entries, each appended to the asset base URL
        // below.
        m_HelpImageFileNames = game_const_mast_Proxy.Get_StringArray("CHARA_SPECIAL_HELP_IMAGE_PATH", ',');

        //  古いキャッシュを削除
        CacheSpritesClear();

        // With no configured paths, loading ends at once without Setup, so the scroll and pager
        // are not built and the cache stays null.
        if (m_HelpImageFileNames == null)
        {
            m_IsCompletedLoad = true;
            yield break;
        }

        // A new dictionary is needed because CacheSpritesClear just set the field to null.
        m_CacheHelpSprites = new Dictionary<string, Sprite>();

        //    読み込んでいる画像
        for (m_Count = 0; m_Count < (m_HelpImageFileNames.Length); m_Count++)
        {
            var url = SVO.m_SakashoAssetBaseUrl + m_HelpImageFileNames[m_Count];
            var fileName = OutGameUtility.GetFileName(url);
            m_IsLoaded = false;

            ResourceUtil.LoadServerAssetImage(
                url,
                fileName,
                "Server_Asset/Event/Help",
                (texture2d) =>
                {
                    // A texture from the server asset path becomes a sprite with a centered pivot.
                    // On null, the image is fetched through the AssetBundleManager and
                    // FinishLoadImage sets m_IsLoaded.
                    if (null != texture2d)
                    {
                        var helpSprite = Sprite.Create(texture2d, new Rect(0, 0, texture2d.width, texture2d.height), new Vector2(0.5f, 0.5f));
                        m_CacheHelpSprites.Add(m_HelpImageFileNames[m_Count], helpSprite);
                        m_IsLoaded = true;
                    }
                    else
                    {
                        StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, fileName, FinishLoadImage, true));
                    }
                }
            );
            // Waiting one frame at a time until this image is cached keeps m_Count fixed while the
            // callbacks use it, so images load strictly one after another.
            while (!m_IsLoaded)
            {
                yield return true;
            }
        }

        // Runs only after every path has a cache entry, since OnUpdateItem reads the cache by
        // path.
        Setup();

        m_IsCompletedLoad = true;
    }

    private void FinishLoadImage(
    string sFileName,
    AssetBundleManager.enStatus eStatus,
    byte[] bBytes
    )
    {
        // Missing bytes fall back to the placeholder sprite so the page still has an entry.
        if (bBytes != null)
        {
            var texture = OutGameUtility.GetTexture2DPlaneForWebImage(bBytes);

            // toPNGで変換できないのはダウンロード失敗でテクスチャが破損しているときによく起こる。
            byte[] tmpBytes = texture.EncodeToPNG();
            // Only the encoded length is compared with OutGameConst.questionMarkPNG, not the bytes
            // themselves.
            if (tmpBytes.Length == OutGameConst.questionMarkPNG.Length)
            {
                // "?"の画像と同じのでダメなやつ
                m_CacheHelpSprites.Add(m_HelpImageFileNames[m_Count], m_NonSprite);
                m_IsLoaded = true;
            }
            else
            {
                var helpSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

                //　キャッシュ保存
                SA.m_AssetBundleManager.cbDownloadServerAsset_Server(sFileName, eStatus, bBytes, "Server_Asset/Event/Help");

                m_CacheHelpSprites.Add(m_HelpImageFileNames[m_Count], helpSprite);
                m_IsLoaded = true;
            }
        }
        else
        {
            m_CacheHelpSprites.Add(m_HelpImageFileNames[m_Count], m_NonSprite);
            m_IsLoaded = true;
        }
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    private void Setup()
    {
        if (m_Initialized == false)
        {
            m_InfiniteScroll.InitForLimited(this, m_ScrollRect, m_HelpImageFileNames.Length);
            m_Initialized = true;
        }
        else
        {
            m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_HelpImageFileNames.Length, true);
        }

        m_ScrollSelector.Init(
            m_HelpImageFileNames.Length, 1,
            m_ButtonPrev, m_ButtonNext,
            0, 0);

        // Each time the selector starts a move, the pager is refreshed and the page-flip sound
        // plays.
        m_ScrollSelector.SetCallbackStartMove(() =>
        {
            UpdatePages();
            SA.m_SoundManagerCtrl.PlayCommonSE((int)SoundManagerCtrl.BtID.PAGE_FLIP);
        });

        m_ButtonPrev.SetOnPointerClickCallback(() =>
        {
            m_ScrollSelector.OnHorizontalPrev(false);
            UpdatePages();
        }, null);

        m_ButtonNext.SetOnPointerClickCallback(() =>
        {
            m_ScrollSelector.OnHorizontalNext(false);
            UpdatePages();
        }, null);

        InitPages(m_HelpImageFileNames.Length);
        UpdatePages();
    }

    private void InitPages(int maxCount)
    {
        m_Pager.Reset();
        m_Pager.Init(maxCount, 0);
    }

    private void UpdatePages()
    {
        // 最後のページは常に閉じるボタンを表示する
        if (m_ScrollSelector.m_CurrentHorizontalIndex == m_HelpImageFileNames.Length - 1)
        {
            m_CloseButton.gameObject.SetActive(true);
        }
        m_Pager.SetPageDisplayFromIndex(m_ScrollSelector.m_CurrentHorizontalIndex);
    }

    public void OpenRq()
    {
        m_TweenAlpha.SetSpeed(5.0f);
        m_TweenAlpha.OpenRq(null);
        SA.m_SoundManagerCtrl.PlayCommonSE((int)SE_LIST.C06_SE_COMMON_PAGE_OPEN);
    }

    public bool IsOpen()
    {
        return m_TweenAlpha.IsOpen();
    }

    public void CloseRq()
    {
        // Skips both the close and its sound when the dialog is not open, so a repeated request
        // does nothing.
        if (m_TweenAlpha.IsOpen() == false)
        {
            return;
        }
        m_TweenAlpha.CloseRq();
        SA.m_SoundManagerCtrl.PlayCommonSE((int)SE_LIST.C07_SE_COMMON_PAGE_CLOSE);
    }

    public bool IsClose()
    {
        return m_TweenAlpha.IsClose();
    }

    public void OnPostSetupItems()
    {
        // This IInfiniteScrollSetup callback subscribes OnUpdateItem to the scroll's onUpdateItem
        // event.
        m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
    }

    /// <summary>
    /// スクロール情報の更新
    /// </summary>
    /// <param name="itemIndex"></param>
    /// <param name="obj"></param>
    public void OnUpdateItem(int itemIndex, GameObject obj)
    {
        // Items outside 0..Length-1 are hidden; with three images, indices -1 and 3 are hidden.
        if (itemIndex < 0 || itemIndex >= m_HelpImageFileNames.Length)
        {
            obj.SetActive(false);
            return;
        }

        obj.SetActive(true);
        var image = obj.GetComponentInChildren<Image>();
        // Looks up by path name, so it relies on loading having finished for that path.
        image.sprite = m_CacheHelpSprites[m_HelpImageFileNames[itemIndex]];
    }

    /// <summary>
    /// 破棄時
    /// </summary>
    private void OnDestroy()
    {
        CacheSpritesClear();
    }

    /// <summary>
    /// キャッシュの消去
    /// </summary>
    private void CacheSpritesClear()
    {
        if (m_CacheHelpSprites != null)
        {
            m_CacheHelpSprites.Clear();
        }
        m_CacheHelpSprites = null;
    }

    #endregion Public Method
}
