/*
 * Shows gacha help images as fading, horizontally scrolling pages. Init finds the GachaGroupVO
 * whose control id matches and starts a coroutine that loads each image from the colon-separated
 * detail_image_url strictly one after another, from a local cache or from the web, into a sprite
 * cache keyed by file name without extension. The coroutine then writes the local asset index to
 * JSON and configures the infinite scroll, snap selector and pager, after which IsCompletedLoad is
 * true. Update turns the selector's index into a page index and shows the close button on the last
 * page. Cached sprites survive later Init calls and are released in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GachaHelpViewCtrl : MonoBehaviour, IInfiniteScrollSetup
{
	[SerializeField, HeaderAttribute("ダイアログの開閉用透過スクリプト")]
	private CanvasGroupTweenAlpha m_TweenAlpha;

	[SerializeField, HeaderAttribute("無限スクロール")]
	private InfiniteScroll m_InfiniteScroll;

	[SerializeField, HeaderAttribute("スクロールレクト")]
	private ScrollRect m_ScrollRect;

	[SerializeField, HeaderAttribute("スナップ用")]
	private ScrollSelector m_ScrollSelector;

	[SerializeField, HeaderAttribute("ページャー")]
	private Pager m_Pager;

	[SerializeField, HeaderAttribute("戻るボタン")]
	private ButtonCtrl m_ButtonPrev;

	[SerializeField, HeaderAttribute("進むボタン")]
	private ButtonCtrl m_ButtonNext;

	[SerializeField, HeaderAttribute("閉じるボタン")]
	private ButtonCtrl m_CloseButton;

	[SerializeField, HeaderAttribute("読み込み失敗時に表示する画像")]
	private Sprite m_NonSprite;

	private List<string> m_SpriteNameList = new List<string>();

	/// <summary>
	/// The infinite scroll is initialized only once. Later loads refresh it through UpdateList
	/// instead.
	/// </summary>
	private bool m_IsSetupInfiniteScroll;

	private int m_CurrentIndex;

	/// <summary>
	/// This is both the coroutine's loop counter and the key index the load callbacks write to. It
	/// still points at the image being loaded because the coroutine waits for each callback before
	/// advancing.
	/// </summary>
	private int m_CurrentNameListNum;

	/// <summary>
	/// Handshake flag: it is cleared before each image load, set by the load callbacks, and polled
	/// by the coroutine.
	/// </summary>
	private bool m_IsLoaded;

	private BaseDebug m_BaseDebug = new BaseDebug();

	/// <summary>
	/// Keyed by base file name. It persists across Init calls, so images already cached are not
	/// loaded again.
	/// </summary>
	private Dictionary<string, Sprite> m_HelpSpriteList = new Dictionary<string, Sprite>();

	private GachaGroupVO m_GachaGroupVO;

	/// <summary>
	/// Also set to true when no group matches, so callers waiting on IsCompletedLoad do not wait
	/// forever.
	/// </summary>
	private bool m_IsCompletedLoad;

	private const float FADE_SPEED = 5f;

	public GachaGroupVO CurrentGachaGroupVO
	{
		get
		{
			return this.m_GachaGroupVO;
		}
	}

	public bool IsCompletedLoad
	{
		get
		{
			return this.m_IsCompletedLoad;
		}
	}

	private void Start()
	{
		this.m_TweenAlpha.SetSpeed(5f);
		this.m_ButtonPrev.SetOnPointerClickCallback(delegate
		{
			this.m_ScrollSelector.OnHorizontalPrev(false);
		}, null);
		this.m_ButtonNext.SetOnPointerClickCallback(delegate
		{
			this.m_ScrollSelector.OnHorizontalNext(false);
		}, null);
	}

	private void Update()
	{
		if (this.m_SpriteNameList.Count <= 0)
		{
			return;
		}
		if (this.m_IsCompletedLoad)
		{
			// Wraps any selector index into 0..Count-1. With Count=3, index -1 gives abs(-1)=1,
			// then 1*2%3=2, the last page. Index -2 gives 2, then 4%3=1. Index 4 gives 1.
			this.m_CurrentIndex = Mathf.Abs(this.m_ScrollSelector.m_CurrentHorizontalIndex % this.m_SpriteNameList.Count);
			if (this.m_ScrollSelector.m_CurrentHorizontalIndex < 0)
			{
				this.m_CurrentIndex *= this.m_SpriteNameList.Count - 1;
				this.m_CurrentIndex %= this.m_SpriteNameList.Count;
			}
			this.m_Pager.SetPageDisplayFromIndex(this.m_CurrentIndex);
			// The close button is only switched on here, never off. Once the last page has been
			// reached it stays visible until the next Init.
			if (!this.m_CloseButton.gameObject.activeSelf && this.m_CurrentIndex == this.m_SpriteNameList.Count - 1)
			{
				this.m_CloseButton.gameObject.SetActive(true);
			}
		}
	}

	public void Init(string gachaControlId, bool activeCloseButton)
	{
		this.m_GachaGroupVO = null;
		// The first group with a matching control id is used.
		for (int i = 0; i < SVO.m_GachaList.Count; i++)
		{
			if (SVO.m_GachaList[i].gacha_control_id.Equals(gachaControlId))
			{
				this.m_GachaGroupVO = SVO.m_GachaList[i];
				break;
			}
		}
		if (this.m_GachaGroupVO == null)
		{
			this.m_BaseDebug.LogErrorFormat("指定されたIDのGachaGroupVOが見つかりません id:{0}", new object[]
			{
				gachaControlId
			});
			this.m_IsCompletedLoad = true;
			return;
		}
		this.m_IsCompletedLoad = false;
		this.m_CurrentIndex = 0;
		this.m_CurrentNameListNum = 0;
		// The name list is rebuilt on every load, but the sprite cache is kept.
		this.m_SpriteNameList.Clear();
		this.m_Pager.Reset();
		this.m_CloseButton.gameObject.SetActive(activeCloseButton);
		base.StartCoroutine(this.LoadGachaBoxHelpSprites());
	}

	private IEnumerator LoadGachaBoxHelpSprites()
	{
		this.m_IsLoaded = false;
		List<LocalServerAssetData.LocalServerAssetSmallData> dataList = new List<LocalServerAssetData.LocalServerAssetSmallData>();
		string[] imageUrls = this.m_GachaGroupVO.detail_image_url.Split(new char[]
		{
			':'
		});
		long updateTime = this.m_GachaGroupVO.data_update_time;
		long lastUpdateTime = this.m_GachaGroupVO.detail_last_data_update_time;
		this.m_CurrentNameListNum = 0;
		while (this.m_CurrentNameListNum < imageUrls.Length)
		{
			string url = SVO.m_SakashoAssetBaseUrl + imageUrls[this.m_CurrentNameListNum];
			string[] splitSlash = imageUrls[this.m_CurrentNameListNum].Split(new char[]
			{
				'/'
			});
			// The name is the last path segment up to its first dot: "a/b/help_01.png" gives
			// "help_01".
			string[] splitDot = splitSlash[splitSlash.Length - 1].Split(new char[]
			{
				'.'
			});
			this.m_SpriteNameList.Add(splitDot[0]);
			// A cached name is still added to the list, which keeps list positions aligned with
			// the URLs, but it is not loaded again.
			if (!this.m_HelpSpriteList.ContainsKey(this.m_SpriteNameList[this.m_CurrentNameListNum]))
			{
				this.m_IsLoaded = false;
				string imagePass = OutGameUtility.GetFileName(url);
				bool isSame = false;
				// An existing index entry with the same id gets the current update time and is
				// queued. With no index yet, an empty one is created, sized to the URL count.
				if (SVO.m_GachaDetailImageDatas != null)
				{
					for (int i = 0; i < SVO.m_GachaDetailImageDatas.datas.Length; i++)
					{
						if (SVO.m_GachaDetailImageDatas.datas[i].id == this.m_SpriteNameList[this.m_CurrentNameListNum])
						{
							SVO.m_GachaDetailImageDatas.datas[i].lastUpdateTime = updateTime;
							dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(SVO.m_GachaDetailImageDatas.datas[i].id, SVO.m_GachaDetailImageDatas.datas[i].fileName, SVO.m_GachaDetailImageDatas.datas[i].lastUpdateTime));
							isSame = true;
							break;
						}
					}
				}
				else
				{
					SVO.m_GachaDetailImageDatas = new LocalServerAssetData(imageUrls.Length);
				}
				if (!isSame)
				{
					dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(this.m_SpriteNameList[this.m_CurrentNameListNum], imagePass, updateTime));
				}
				// Data newer than the last detail update is downloaded from the web. Otherwise the
				// local file is tried first, and the web is used only if the local texture is
				// null.
				if (updateTime > lastUpdateTime)
				{
					base.StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, imagePass, new Action<string, AssetBundleManager.enStatus, byte[]>(this.FinishLoadImageForWeb), true));
				}
				else
				{
					ResourceUtil.LoadServerAssetImage(url, imagePass, "Server_Asset/Gacha/Detail", delegate(Texture2D texture)
					{
						if (texture != null)
						{
							Sprite value = Sprite.Create(texture, new Rect(0f, 0f, (float)texture.width, (float)texture.height), new Vector2(0.5f, 0.5f));
							this.m_HelpSpriteList.Add(this.m_SpriteNameList[this.m_CurrentNameListNum], value);
							this.m_IsLoaded = true;
						}
						else
						{
							base.StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, imagePass, new Action<string, AssetBundleManager.enStatus, byte[]>(this.FinishLoadImageForWeb), true));
						}
					});
				}
				// Yields a frame at a time until a callback sets m_IsLoaded, which keeps the loads
				// sequential.
				while (!this.m_IsLoaded)
				{
					yield return true;
				}
			}
			this.m_CurrentNameListNum++;
		}
		// The queued entries are merged with the existing index, the result becomes the new index,
		// and it is saved as Server_Asset/Json GachaDetail. This step is skipped only if every
		// image was already cached and no index existed.
		if (SVO.m_GachaDetailImageDatas != null)
		{
			LocalServerAssetData.LocalServerAssetSmallData[] data = OutGameUtility.SaveServerLocalData(dataList, SVO.m_GachaDetailImageDatas.datas);
			SVO.m_GachaDetailImageDatas = new LocalServerAssetData(data);
			LocalFileManager.WriteToJson<LocalServerAssetData>(SVO.m_GachaDetailImageDatas, "Server_Asset/Json", "GachaDetail");
		}
		this.SetScrollAndSelector();
		this.m_BaseDebug.Log("GachaBoxHelpViewCtrl準備完了");
		this.m_IsCompletedLoad = true;
		yield break;
	}

	private void FinishLoadImageForWeb(string sFileName, AssetBundleManager.enStatus eStatus, byte[] bBytes)
	{
		// A failed download stores the placeholder sprite under the current name.
		if (bBytes == null)
		{
			this.m_HelpSpriteList.Add(this.m_SpriteNameList[this.m_CurrentNameListNum], this.m_NonSprite);
		}
		else
		{
			Texture2D planeForWebImage = OutGameUtility.GetTexture2DPlaneForWebImage(bBytes);
			byte[] array = planeForWebImage.EncodeToPNG();
			// A decoded image whose PNG encoding has the same byte length as
			// OutGameConst.questionMarkPNG is treated as a failure and also gets the placeholder.
			// Only other images are saved to the detail folder.
			if (array.Length == OutGameConst.questionMarkPNG.Length)
			{
				this.m_HelpSpriteList.Add(this.m_SpriteNameList[this.m_CurrentNameListNum], this.m_NonSprite);
			}
			else
			{
				Sprite value = Sprite.Create(planeForWebImage, new Rect(0f, 0f, (float)planeForWebImage.width, (float)planeForWebImage.height), new Vector2(0.5f, 0.5f));
				SA.m_AssetBundleManager.cbDownloadServerAsset_Server(sFileName, eStatus, bBytes, "Server_Asset/Gacha/Detail");
				this.m_HelpSpriteList.Add(this.m_SpriteNameList[this.m_CurrentNameListNum], value);
			}
		}
		// Set in every branch so the waiting coroutine resumes.
		this.m_IsLoaded = true;
	}

	private void SetScrollAndSelector()
	{
		if (!this.m_IsSetupInfiniteScroll)
		{
			this.m_InfiniteScroll.InitForLimited(this, this.m_ScrollRect, this.m_SpriteNameList.Count);
			this.m_IsSetupInfiniteScroll = true;
		}
		else
		{
			this.m_InfiniteScroll.UpdateList(this, this.m_ScrollRect.content, this.m_SpriteNameList.Count, true);
		}
		// The selector and pager start at m_CurrentIndex, which Init reset to 0.
		this.m_ScrollSelector.InitWithInfiniteScroll(this.m_SpriteNameList.Count, 1, this.m_ButtonPrev, this.m_ButtonNext, this.m_CurrentIndex, 0);
		this.m_Pager.Init(this.m_SpriteNameList.Count, this.m_CurrentIndex);
		// With one page or none, scrolling and snapping are disabled, but the scroll view is still
		// shown.
		bool flag = this.m_SpriteNameList.Count > 1;
		this.m_InfiniteScroll.enabled = flag;
		this.m_ScrollSelector.enabled = flag;
		this.m_ScrollRect.enabled = flag;
		this.m_ScrollRect.gameObject.SetActive(true);
	}

	public void SetCloseButtonCallback(Action callback)
	{
		this.m_CloseButton.SetOnPointerClickCallback(callback, null);
	}

	public void OnPostSetupItems()
	{
		// Adds the listener again on each call.
		this.m_InfiniteScroll.onUpdateItem.AddListener(new UnityAction<int, GameObject>(this.OnUpdateItem));
	}

	public void OnUpdateItem(int itemIndex, GameObject obj)
	{
		// Indices outside the list hide the item.
		if (itemIndex < 0 || itemIndex >= this.m_SpriteNameList.Count)
		{
			obj.SetActive(false);
		}
		else
		{
			string text = this.m_SpriteNameList[itemIndex];
			// When the sprite is missing, the error is logged and the object's active state and
			// sprite are left unchanged.
			if (!this.m_HelpSpriteList.ContainsKey(text))
			{
				this.m_BaseDebug.LogErrorFormat("画像が格納されていません index:{0}, Id:{1}", new object[]
				{
					itemIndex,
					this.m_SpriteNameList[itemIndex]
				});
			}
			else
			{
				obj.SetActive(true);
				GachaScrollImage component = obj.GetComponent<GachaScrollImage>();
				component.Image.sprite = this.m_HelpSpriteList[text];
			}
		}
	}

	public void OpenRq()
	{
		this.m_TweenAlpha.OpenRq(null);
	}

	public bool IsOpen()
	{
		return this.m_TweenAlpha.IsOpen();
	}

	public void CloseRq()
	{
		// Closing is ignored unless the dialog is open. OpenRq has no matching check.
		if (!this.m_TweenAlpha.IsOpen())
		{
			return;
		}
		this.m_TweenAlpha.CloseRq();
	}

	public bool IsClose()
	{
		return this.m_TweenAlpha.IsClose();
	}

	private void OnDestroy()
	{
		this.m_SpriteNameList.Clear();
		// Each cached sprite is released before the cache is cleared. The placeholder is then
		// released through the ref overload.
		List<string> list = new List<string>(this.m_HelpSpriteList.Keys);
		for (int i = 0; i < list.Count; i++)
		{
			MemUtil.SafeReleaseSprite(this.m_HelpSpriteList[list[i]]);
		}
		this.m_HelpSpriteList.Clear();
		MemUtil.SafeReleaseSprite(ref this.m_NonSprite);
	}
}
