/*
 * Shows gacha banners in a horizontally looping scroller. Init compares SVO.m_GachaList with the
 * cached ids and, only when they differ, rebuilds the index-to-id map and starts a coroutine. The
 * coroutine loads the banners one after another through an image load or a web download, caches
 * the sprites by gacha control id and saves version data as JSON. It then calls
 * SetScrollAndSelector to set up the infinite scroll, the snap selector and the arrows.
 * OnUpdateItem maps the scroll's virtual item indexes to banners, Update maps the selector index
 * back to a banner index for the pager, and OnDestroy releases the cached sprites.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GachaBannerHorizontalScroller : MonoBehaviour, IInfiniteScrollSetup
{
	[SerializeField]
	[Header("無限スクロール")]
	private InfiniteScroll m_InfiniteScroll;

	[SerializeField]
	[Header("スクロール領域")]
	private ScrollRect m_ScrollRect;

	[SerializeField]
	[Header("左矢印ボタン")]
	private ButtonCtrl m_ArrowLeftButton;

	[SerializeField]
	[Header("右矢印ボタン")]
	private ButtonCtrl m_ArrowRightButton;

	[SerializeField]
	[Header("スナップ用")]
	private ScrollSelector m_ScrollSelector;

	[SerializeField]
	[Header("ページャー")]
	private Pager m_Pager;

	[SerializeField]
	[Header("画像取得失敗時の仮画像")]
	private Sprite m_NonSprite;

    /// <summary>
    /// Set only when SetScrollAndSelector finishes or the coroutine finds no gacha list; Update
    /// does nothing until then.
    /// </summary>
    private bool m_IsLoadCompleted;
	/// <summary>
	/// The first setup calls InitForLimited; later rebuilds call UpdateList on the existing content
	/// instead.
	/// </summary>
	private bool m_IsSetupInfiniteScroll;
	/// <summary>
	/// Handshake with the load callbacks: cleared before each banner load, set by
	/// FinishLoadBannerImage or the texture callback, and polled by the coroutine before it moves
	/// on to the next banner.
	/// </summary>
	private bool m_IsLoaded;
	/// <summary>
	/// Banner index to gacha control id, filled in list order by Init; OnUpdateItem resolves an
	/// item through this map to a sprite key.
	/// </summary>
	private Dictionary<int, string> m_GachaGroupIdList = new Dictionary<int, string>();
	/// <summary>
	/// Sprites keyed by gacha control id; kept across an Init that finds the list unchanged, so
	/// banners already loaded are skipped.
	/// </summary>
	private Dictionary<string, Sprite> m_GachaBannerSpriteList = new Dictionary<string, Sprite>();

    /// <summary>
    /// -1 until Init runs; a count of 1 or less turns off scrolling and the index tracking in
    /// Update.
    /// </summary>
    private int m_BannerCount = -1;
    private int m_CurrentIndex = -1;
    /// <summary>
    /// Indexes of the groups whose banner was taken from the discount URL; IsChangedGachaList uses
    /// them to spot a discount starting or ending.
    /// </summary>
    private List<int> m_DiscountGachaNumber = new List<int>();

    private BaseDebug m_BaseDebug = new BaseDebug();
    /// <summary>
    /// Control id of the banner being loaded. The asynchronous callbacks read it to know which key
    /// to store under, so it must not change until m_IsLoaded is set.
    /// </summary>
    private string m_GachaControlId = string.Empty;

    public int CurrentIndex
    {
        get { return this.m_CurrentIndex; }
    }

    public bool IsMovingBanner
    {
        get { return (this.m_ScrollSelector.IsDragging || this.m_ScrollSelector.moving); }
    }

    public bool IsLoadCompleted
    {
        get { return this.m_IsLoadCompleted; }
    }

    public void SetPlayPageChangeSE(bool flag)
    {
        m_Pager.SetPlaySEFlag(flag);
    }



    /// <summary>
    /// Input is locked while the selector moves, and arrow clicks are ignored while isClickLock
    /// returns true, so a click cannot start a second move during a snap.
    /// </summary>
    public void SetArrowButtonCallback(System.Func<bool> isClickLock,
        System.Action clickLock,
        System.Action clickUnLock
        )
	{
        this.m_ScrollSelector.SetCallbackStartMove(clickLock);
        this.m_ScrollSelector.SetCallbackEndMove(clickUnLock);
        
        this.m_ArrowLeftButton.SetOnPointerClickCallback(() => 
		{
			if (isClickLock())
				return;

			this.m_ScrollSelector.OnHorizontalPrev();
			
		});
		this.m_ArrowRightButton.SetOnPointerClickCallback(() =>
		{
			if (isClickLock())
				return;
			
			this.m_ScrollSelector.OnHorizontalNext();
			
		});

        return;
	}

    private void SetScrollAndSelector()
	{
		if(!m_IsSetupInfiniteScroll)
		{
			m_InfiniteScroll.InitForLimited(this, m_ScrollRect, m_BannerCount);
			m_IsSetupInfiniteScroll = true;
		}
		else
		{
			m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_BannerCount);
		}

        // The selector starts at m_CurrentIndex, the index given to Init.
        this.m_ScrollSelector.InitWithInfiniteScroll(this.m_BannerCount, 1, this.m_ArrowLeftButton, this.m_ArrowRightButton, this.m_CurrentIndex);

        // With zero or one banner, the scroll, the selector and the rect are turned off so a
        // single banner cannot be dragged.
        bool scrollNecessityjudge = (this.m_BannerCount > 1);

        this.m_InfiniteScroll.enabled = scrollNecessityjudge;
        this.m_ScrollSelector.enabled = scrollNecessityjudge;
        this.m_ScrollRect.enabled = scrollNecessityjudge;

		this.m_IsLoadCompleted = true;
		m_BaseDebug.Log("GachaBannerHorizontalScroller初期化完了");
    }

    /// <summary>
    /// サーバから送られてくるガチャの数と現在の数を比較して変更が行われているかチェックします
    /// </summary>
    /// <returns>trueならガチャリストが変更されています</returns>
    private bool IsChangedGachaList()
    {
        List<GachaGroupVO> gachaGroupVOs = SVO.m_GachaList;

        // A different count counts as a change; because of this check, the loop below can index
        // gachaGroupVOs by the cached count and stay in range.
        if (gachaGroupVOs.Count != m_GachaGroupIdList.Count) return true;
        // A recorded discount banner that is no longer discounted, or (below) any discount when
        // none was recorded, releases the cached sprites through OnDestroy so the reload fetches
        // the correct image.
        if (m_DiscountGachaNumber.Count > 0)
        {
            for(int i = 0; i < m_DiscountGachaNumber.Count; i++)
            {
                if(!gachaGroupVOs[m_DiscountGachaNumber[i]].nowStepGacha.isDiscountGacha)
                {
                    OnDestroy();
                    return true;
                }
            }
        }
        for (int i = 0; i < m_GachaGroupIdList.Count; i++)
        {
            //ガチャのデータがかわっていたら
            if (gachaGroupVOs[i].gacha_control_id != this.m_GachaGroupIdList[i]) return true;
            //画像データに変更があったら
            if (m_DiscountGachaNumber.Count == 0 && gachaGroupVOs[i].nowStepGacha.isDiscountGacha)
            {
                OnDestroy();
                return true;
            }
        }
        return false;
    }

	public void Init(int initIndex = 0)
	{
        // When the list is unchanged nothing is reloaded, the cached sprites stay, and initIndex
        // is ignored.
        if(!IsChangedGachaList()) return;
        m_IsLoadCompleted = false;
        m_DiscountGachaNumber.Clear();
        this.m_GachaGroupIdList.Clear();
		this.m_Pager.Reset();

        this.m_BannerCount = SVO.m_GachaList.Count;
        this.m_CurrentIndex = initIndex;

        this.m_Pager.Init(this.m_BannerCount, this.m_CurrentIndex);
        for (int i = 0; i < m_BannerCount; i++)
			this.m_GachaGroupIdList.Add(i, SVO.m_GachaList[i].gacha_control_id);

		// Banners load in a coroutine; IsLoadCompleted stays false until SetScrollAndSelector runs
		// at the end of it, or the list is found empty.
		StartCoroutine (LoadGachaImageForWeb ());

	}

    /// <summary>
    /// For each group it uses the discount banner URL if one is set, records version data, and,
    /// unless a sprite is already cached, starts a load and yields every frame until m_IsLoaded is
    /// set. After the loop the version data is written as GachaBanner JSON and the scroller is set
    /// up.
    /// </summary>
    IEnumerator LoadGachaImageForWeb()
	{
		if (SVO.m_GachaList == null || SVO.m_GachaList.Count <= 0)
		{
			(new BaseDebug()).LogError("ガチャ一覧が見つかりません");
			this.m_IsLoadCompleted = true;
			yield break;
		}
			
		List<LocalServerAssetData.LocalServerAssetSmallData> dataList = new List<LocalServerAssetData.LocalServerAssetSmallData>();
		for (int i = 0; i < SVO.m_GachaList.Count; i++)
        {
			//url取得
			string banner_image_url = SVO.m_GachaList[i].banner_image_url;
			GachaVO gachaVO = SVO.m_GachaList[i].nowStepGacha;
			if (!StringExtension.IsNullOrNullStringOrEmpty(gachaVO.discount_banner_url))
			{
				banner_image_url = gachaVO.discount_banner_url;
                m_DiscountGachaNumber.Add(i);
            }
            m_GachaControlId = SVO.m_GachaList[i].gacha_control_id;
			
			string url = SVO.m_SakashoAssetBaseUrl + banner_image_url;

			//imagePass取得
			string imagePass = OutGameUtility.GetFileName (url);
			
			//updateTime取得
			long updateTime = SVO.m_GachaList[i].data_update_time;

			//lastUpdateTime取得
			long lastUpdateTime = SVO.m_GachaList[i].banner_last_data_update_time;
				
			//ローカルバージョンと同じかどうか
            bool isSame = false;
            // A saved entry with this control id gets the server's update time and is kept;
            // otherwise a new entry using the file name taken from the URL is added below. If no
            // saved data exists, an empty container sized to the list is created first.
            if (SVO.m_GachaBannerDatas != null) 
			{
				for (int j = 0; j < SVO.m_GachaBannerDatas.datas.Length; j++)
				{
                    if (SVO.m_GachaBannerDatas.datas[j].id == m_GachaControlId)
					{
						SVO.m_GachaBannerDatas.datas[j].lastUpdateTime = updateTime;
                        string id = SVO.m_GachaBannerDatas.datas[j].id;
                        string name = SVO.m_GachaBannerDatas.datas[j].fileName;
						long time = SVO.m_GachaBannerDatas.datas[j].lastUpdateTime;
						dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(id, name, time));
						isSame = true;
						break;
					}
				}
            }
            else
            {
                SVO.m_GachaBannerDatas = new LocalServerAssetData(SVO.m_GachaList.Count);
            }

            if (!isSame)
            {
                dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(m_GachaControlId, imagePass, SVO.m_GachaList[i].data_update_time));
            }
            m_IsLoaded = false;
            // Cached banners skip both the load and the wait below, since nothing would set
            // m_IsLoaded for them.
            if (this.m_GachaBannerSpriteList.ContainsKey(this.m_GachaControlId))
                continue;
            //アップデートしているかどうか
            if (updateTime > lastUpdateTime)
			{
				// A server update time newer than the banner's last update time forces a web
				// download. Otherwise LoadServerAssetImage is tried with the banner folder, and a
				// null texture falls back to the same download.
				StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, imagePass,FinishLoadBannerImage, true));
            }
			else //サーバーから読み込み
			{
				ResourceUtil.LoadServerAssetImage(url, imagePass, "Server_Asset/Gacha/Banner", (Texture2D texture) =>
				{
					if(null != texture)
					{
						Sprite sprite = Sprite.Create(texture,
							new Rect(0, 0, texture.width, texture.height),
							new Vector2(0.5f, 0.5f));
                        this.m_GachaBannerSpriteList.Add(this.m_GachaControlId, sprite);
                        m_IsLoaded = true;
					}
					else
					{
						StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url,imagePass,FinishLoadBannerImage,true));
					}
				});
			}
			
			while (!m_IsLoaded) yield return true;
		}
        //バージョン情報をまとめてJsonで保存
        if (null != SVO.m_GachaBannerDatas)
        {
			LocalServerAssetData.LocalServerAssetSmallData[] datas = OutGameUtility.SaveServerLocalData(dataList, SVO.m_GachaBannerDatas.datas);
            SVO.m_GachaBannerDatas = new LocalServerAssetData(datas);
            LocalFileManager.WriteToJson<LocalServerAssetData>(SVO.m_GachaBannerDatas, "Server_Asset/Json", "GachaBanner");
        }
        
        this.m_BaseDebug.LogFormat("GachaGroupIDListCount:{0}", this.m_GachaGroupIdList.Count);
		this.m_BaseDebug.LogFormat("SpriteListCount:{0}", this.m_GachaBannerSpriteList.Count);

		this.SetScrollAndSelector ();
	}

	/// <summary>
	/// 画像保存ロジック
	/// </summary>
	/// <param name="sFileName"></param>
	/// <param name="eStatus"></param>
	/// <param name="bBytes"></param>
	private void FinishLoadBannerImage(
	string sFileName,
	AssetBundleManager.enStatus eStatus,
	byte[] bBytes
	)
	{
		//画像がダウンロードできない場合
		if (bBytes == null)
		{
			// Every branch sets m_IsLoaded so the coroutine's wait ends. A failed download stores
			// m_NonSprite under the current id, so OnUpdateItem still finds a sprite.
			this.m_IsLoaded = true;
			this.m_GachaBannerSpriteList.Add(this.m_GachaControlId, this.m_NonSprite);
        }
		//はてなマークの場合
		else 
		{
			Texture2D texture = OutGameUtility.GetTexture2DPlaneForWebImage(bBytes);
			byte[] pngBytes = texture.EncodeToPNG();
			// A decoded image whose PNG encoding has exactly the length of
			// OutGameConst.questionMarkPNG is treated as the question-mark image and replaced by
			// m_NonSprite; only the lengths are compared.
			if (pngBytes.Length == OutGameConst.questionMarkPNG.Length)
			{
				this.m_IsLoaded = true;
				this.m_GachaBannerSpriteList.Add(this.m_GachaControlId, this.m_NonSprite);
            }
			//正常に取得できた場合
			else
			{
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

                this.m_GachaBannerSpriteList.Add(this.m_GachaControlId, sprite);

                //保存
                SA.m_AssetBundleManager.cbDownloadServerAsset_Server(sFileName, eStatus, bBytes, "Server_Asset/Gacha/Banner");
                this.m_IsLoaded = true;
            }
		}
	}

    private void Update()
    {
        // There is nothing to track with a single banner or before setup.
        if (this.m_BannerCount <= 1 || !this.m_IsLoadCompleted) return;
        
        // The selector index has no bound and can be negative. For 3 banners, index 4 gives 1.
        // Index -1 gives 1, then 1 × 2 % 3 = 2, because k × (n − 1) is congruent to −k mod n, so
        // -1 maps to the last banner.
        this.m_CurrentIndex = Mathf.Abs(this.m_ScrollSelector.m_CurrentHorizontalIndex % this.m_BannerCount);
        
        if (this.m_ScrollSelector.m_CurrentHorizontalIndex < 0)
            this.m_CurrentIndex = (this.m_CurrentIndex * (this.m_BannerCount - 1)) % this.m_BannerCount;

        this.m_Pager.SetPageDisplayFromIndex(this.m_CurrentIndex);
    }

	private void OnDestroy()
    {
        // Also called from IsChangedGachaList before a rebuild, so the reload starts with no
        // cached sprites.
        var keyList = new List<string>(this.m_GachaBannerSpriteList.Keys);
        for (int i = 0; i < keyList.Count; i++)
        {
			MemUtil.SafeReleaseSprite(this.m_GachaBannerSpriteList[keyList[i]]);
        }
		this.m_GachaBannerSpriteList.Clear();
        this.m_DiscountGachaNumber.Clear();
    }

    public void OnPostSetupItems()
	{
		this.m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

		// A single banner springs back with Elastic; several banners use Unrestricted so the
		// looping scroll can move past the ends.
		if (this.m_BannerCount <= 1)
		{
			this.m_ScrollRect.movementType = ScrollRect.MovementType.Elastic;
		}
		else
		{
			this.m_ScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
		}
	}
	
	/// <summary>
	/// Turns the scroll's virtual item index into a banner index. With one banner, every item other
	/// than 0 is hidden. Otherwise negative indexes wrap from the end: for 3 banners, -1 gives 3 −
	/// 1 − 0 = 2, and -4 gives 2 − (3 % 3) = 2.
	/// </summary>
	public void OnUpdateItem(int itemCount, GameObject obj)
	{
		if (this.m_BannerCount == 1)
		{
			if(itemCount < 0 || itemCount >= m_BannerCount)
			{
				obj.SetActive(false);
				return;
			}
			else
			{
				obj.SetActive(true);
			}
		}
		else if (itemCount < 0)
		{
            //常に正の数にし取る為に一度返す
            itemCount = this.m_BannerCount - 1 - (Mathf.Abs(itemCount + 1) % this.m_BannerCount);
		}
		else
		{
            itemCount = Mathf.Abs(itemCount) % this.m_BannerCount;
		}

		// A missing id or sprite logs an error and leaves the item's image as it was.
		if (!this.m_GachaGroupIdList.ContainsKey(itemCount))
		{
            this.m_BaseDebug.LogErrorFormat("バナーの数とオブジェクトの数が合っていません itemCount:{0}", itemCount);
			return;
		}
		
		if (!this.m_GachaBannerSpriteList.ContainsKey(this.m_GachaGroupIdList[itemCount]))
		{
			this.m_BaseDebug.LogErrorFormat("ガチャバナー画像が格納されていません itemCount:{0}, gacha_banner_id:{1}", itemCount, this.m_GachaGroupIdList[itemCount]);
			return;
		}
		
		this.m_BaseDebug.LogFormat("{0}/{1}", this.m_BannerCount, itemCount);
		GachaScrollImage scrollImage = obj.GetComponent<GachaScrollImage>();
		scrollImage.Image.sprite = this.m_GachaBannerSpriteList[this.m_GachaGroupIdList[itemCount]];
	}
}
