/*
 * Drives a horizontally scrolling banner strip for the mission screen. Init rebuilds the banner
 * list with the daily banner at index 0, the achievement banner at 1 and one banner per event
 * mission after that, then picks the starting banner. A coroutine then loads each banner image one
 * at a time, from local storage or the web. Only after every image has resolved does it set up the
 * infinite scroll and the arrow selector, which sets the load-completed flag that Update waits on.
 * From then on, Update folds the selector's unbounded index back into the list range and fires the
 * drag-begin callback, while OnUpdateItem assigns sprites to recycled scroll items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class cDailyMissionBannerScrollerCtrl : MonoBehaviour, IInfiniteScrollSetup {
	[SerializeField, Header("無限スクロール")]
	private InfiniteScroll m_InfiniteScroll;

	[SerializeField, Header("スクロール領域")]
	private ScrollRect m_ScrollRect;

	[SerializeField, Header("左矢印ボタン")]
	private ButtonCtrl m_ArrowLeftButton;

	[SerializeField, Header("右矢印ボタン")]
	private ButtonCtrl m_ArrowRightButton;

	[SerializeField, Header("スナップ用")]
	private ScrollSelector m_ScrollSelector;

	[SerializeField, Header("バナー画像読み込み失敗時の画像")]
	private Sprite m_NonSprite;

	/// <summary>現在表示しているバナーのインデックス.</summary>
	private int m_CurrentIndex = 0;

	/// <summary>前のフレームでドラッグしていたかフラグ.</summary>
	private bool m_IsPreFrameDragging = false;

	/// <summary>
	/// Number of banners, or -1 until Init fills the list; every modulo wrap in Update and
	/// OnUpdateItem divides by it.
	/// </summary>
	private int m_BannerCount = -1;

	/// <summary>
	/// Set only by SetScrollAndSelector once all images are loaded; Update does nothing while it is
	/// false.
	/// </summary>
	private bool m_IsLoadCompleted = false;

	/// <summary>バナー画像読み込み中.</summary>
	private int m_LoadingCurrentNum = 0;
	
	/// <summary>バナー画像読み終わったか.</summary>
	private bool m_IsLoadedBannerImage = false;

	/// <summary>ミッションバナー情報.</summary>
	private List<MissionBannerStruct> m_MissionBannerStructList = new List<MissionBannerStruct>();

	/// <summary>バナーがドラッグされた時のコールバック.</summary>
	private Action m_BannerDragBeginCallback = null;

	/// <summary>
	/// Cache ids for the fixed daily and achievement banners; event banners use their control id
	/// instead.
	/// </summary>
	private const string DAILY_MISSION_BANNER_NAME = "mission_daily";
	private const string ACHIEVEMENT_BANNER_NAME = "mission_achievement";

	/// <summary>デバッグ.</summary>
	private BaseDebug m_BaseDebug = new BaseDebug();

	public ButtonCtrl ArrowLeftButton { get { return m_ArrowLeftButton; } }
	public ButtonCtrl ArrowRightButton { get { return m_ArrowRightButton; } }
	public ScrollSelector ScrollSelector { get { return m_ScrollSelector; } }

	public int CurrentIndex { get { return m_CurrentIndex; } }
	/// <summary>
	/// Valid only after Init has filled the list, since it indexes the list with the current
	/// banner.
	/// </summary>
	public eDailyMission_TabCategory CurrentTabCategory { get { return m_MissionBannerStructList[m_CurrentIndex].category; } }
	public string CurrentEventAchievementControlId { get { return m_MissionBannerStructList[m_CurrentIndex].eventAchievementControlId; } }
	public bool IsLoadCompleted { get { return m_IsLoadCompleted; } }

	/// <summary>
	/// バナー画像読み込み（Web）
	/// </summary>
	/// <returns></returns>
	IEnumerator LoadBannerForWeb()
	{
		// A mismatch stops loading and leaves IsLoadCompleted false, so the strip never becomes
		// active.
		if (m_BannerCount != m_MissionBannerStructList.Count) {
			m_BaseDebug.LogErrorFormat("バナー数とミッション数が違います！！ banner:{0}, mission:{1}", m_BannerCount, m_MissionBannerStructList.Count);
			yield break;
		}

		// Collects one cache entry per banner, to be merged into the saved banner data after the
		// loop.
		List<LocalServerAssetData.LocalServerAssetSmallData> dataList = new List<LocalServerAssetData.LocalServerAssetSmallData>();

		for (int i=0; i<m_BannerCount; ++i)
		{
			// The loop index is also stored in a field because the load callbacks write the sprite
			// into the slot it names; loading one banner at a time keeps that slot correct.
			m_LoadingCurrentNum = i;
			string fileId = string.Empty;
			if (m_LoadingCurrentNum == 0) {
				fileId = DAILY_MISSION_BANNER_NAME;
			} else if (m_LoadingCurrentNum == 1) {
				fileId = ACHIEVEMENT_BANNER_NAME;
			} else {
				fileId = m_MissionBannerStructList[m_LoadingCurrentNum].eventAchievementControlId;
			}

			string url = SVO.m_SakashoAssetBaseUrl + m_MissionBannerStructList[m_LoadingCurrentNum].imageUrl;
			string imagePass = OutGameUtility.GetFileName(url);
			long updateTime = m_MissionBannerStructList[m_LoadingCurrentNum].updateTime;
			long lastUpdateTime = m_MissionBannerStructList[m_LoadingCurrentNum].lastUpdateTime;
			

			bool isSame = false;
			// An existing cache entry with the same id is reused and stamped with the new update
			// time; otherwise a new entry is added below.
			if (SVO.m_MissionBannerImageDatas != null) {
				for (int n=0; n<SVO.m_MissionBannerImageDatas.datas.Length; ++n) {
					if (SVO.m_MissionBannerImageDatas.datas[n].id.Equals(fileId)) {
						SVO.m_MissionBannerImageDatas.datas[n].lastUpdateTime = updateTime;
						dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(
							SVO.m_MissionBannerImageDatas.datas[n].id,
							SVO.m_MissionBannerImageDatas.datas[n].fileName,
							SVO.m_MissionBannerImageDatas.datas[n].lastUpdateTime
						));
						isSame = true;
						break;
					}
				}
			} else {
				// With no saved data yet, a container sized to the banner count is created, so
				// later iterations search it and the save step after the loop runs.
				SVO.m_MissionBannerImageDatas = new LocalServerAssetData(m_BannerCount);
			}
			if (!isSame) {
				dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(fileId, imagePass, updateTime));
			}

			// Cleared before each load; the wait loop below holds until a callback sets it again.
			m_IsLoadedBannerImage = false;

			// A server timestamp newer than the last recorded one forces a download; otherwise the
			// local copy is tried first. Example: updateTime 200 with lastUpdateTime 150
			// downloads.
			if (updateTime > lastUpdateTime) {
				StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(
					url,
					imagePass,
					new Action<string, AssetBundleManager.enStatus, byte[]>(this.FinishLoadImage),
					true
				));
			} else {
				// ローカルから読み出し
				ResourceUtil.LoadServerAssetImage(
					url,
					imagePass,
					"Server_Asset/Mission/Banner", (Texture2D texture) => {
					// A missing local file falls back to the web download, which finishes through
					// FinishLoadImage.
					if (texture != null) {
						Sprite loadTex = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
						m_MissionBannerStructList[m_LoadingCurrentNum].sprite = loadTex;
						m_IsLoadedBannerImage = true;
					} else {
						// Web
						StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(
							url,
							imagePass,
							new Action<string, AssetBundleManager.enStatus, byte[]>(this.FinishLoadImage),
							true
						));
					}
					return;
				});
			}
			// Yields one frame at a time, so banners load strictly in list order.
			while (!m_IsLoadedBannerImage) {
				yield return true;
			}
		}

		// Merges the entries gathered above with the saved ones and writes the result to the
		// MissionBanner JSON file.
		if (SVO.m_MissionBannerImageDatas != null) {
			// バナーローカル情報更新
			LocalServerAssetData.LocalServerAssetSmallData[] data = OutGameUtility.SaveServerLocalData(dataList, SVO.m_MissionBannerImageDatas.datas);
			SVO.m_MissionBannerImageDatas = new LocalServerAssetData(data);
			LocalFileManager.WriteToJson<LocalServerAssetData>(SVO.m_MissionBannerImageDatas, "Server_Asset/Json", "MissionBanner");
		}

		SetScrollAndSelector();
	}

	
	
	/// <summary>
	/// バナー画像の読み込み完了
	/// </summary>
	/// <param name="sFileName"></param>
	/// <param name="eStatus"></param>
	/// <param name="bBytes"></param>
	private void FinishLoadImage(string sFileName, AssetBundleManager.enStatus eStatus, byte[] bBytes) {
		// Every path through this method ends by setting m_IsLoadedBannerImage, so the loader's
		// wait ends; a missing or placeholder image gets m_NonSprite.
		if (bBytes == null) {
			m_MissionBannerStructList[m_LoadingCurrentNum].sprite = m_NonSprite;
		} else {
			Texture2D tex = OutGameUtility.GetTexture2DPlaneForWebImage(bBytes);
			// The decoded texture is re-encoded, and a PNG size equal to that of
			// OutGameConst.questionMarkPNG is treated as the fallback case.
			byte[] compareBytes = tex.EncodeToPNG();
			if (compareBytes.Length == OutGameConst.questionMarkPNG.Length) {
				m_MissionBannerStructList[m_LoadingCurrentNum].sprite = m_NonSprite;
			} else {
				Sprite loadTex = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				m_MissionBannerStructList[m_LoadingCurrentNum].sprite = loadTex;
				// Only a usable image is passed on for storing, under the same folder the local
				// load reads from.
				SA.m_AssetBundleManager.cbDownloadServerAsset_Server(sFileName, eStatus, bBytes, "Server_Asset/Mission/Banner");
			}
		}
		
		m_IsLoadedBannerImage = true;
	}

	/// <summary>
	/// スクロールビュー & 矢印ボタン(左右)の初期化
	/// </summary>
	private void SetScrollAndSelector()
	{
		// The scroll gets one item per banner, and the selector starts at the m_CurrentIndex
		// chosen in Init.
		m_InfiniteScroll.InitForLimited(this, m_ScrollRect, m_BannerCount);
		m_ScrollSelector.InitWithInfiniteScroll(
			m_BannerCount,
			1,
			m_ArrowLeftButton,
			m_ArrowRightButton,
			m_CurrentIndex,
			0
		);

		m_IsLoadCompleted = true;
	}

	public void Init(eDailyMission_TabCategory initCategory, string initEventMissionId)
	{
		// Resetting the flags first keeps Update idle until the new load finishes.
		m_IsLoadCompleted = false;
		m_IsLoadedBannerImage = false;
		m_LoadingCurrentNum = 0;

		// 表示しているバナーのスプライトを破棄
		for (int n=0; n<m_MissionBannerStructList.Count; ++n) {
			// Sprites from the previous list are released before the list is cleared.
			MemUtil.SafeReleaseSprite(m_MissionBannerStructList[n].sprite);
		}
		m_MissionBannerStructList.Clear();

		// 各情報を渡す
		// 0.デイリーミッション
		m_MissionBannerStructList.Add(
			new MissionBannerStruct(
				eDailyMission_TabCategory.DAILY_MISSION,
				null,
				SVO.dailyMission_list.banner_image_url,
				SVO.dailyMission_list.moddt,
				SVO.dailyMission_list.last_moddt,
				string.Empty,
				0
		));

		// 1.アチーブメント
		m_MissionBannerStructList.Add(
			new MissionBannerStruct(
				eDailyMission_TabCategory.ACHIEVEMENT,
				null,
				SVO.achievement_list.banner_image_url,
				SVO.achievement_list.moddt,
				SVO.achievement_list.last_moddt,
				string.Empty,
				1
		));
		
		// 2~.イベントミッション
		List<AchievementListVO> eventAchievementList = SVO.event_achievement_list;
		int eventCnt = eventAchievementList.Count;
		for (int n=0; n<eventCnt; ++n) {
			m_MissionBannerStructList.Add(
				new MissionBannerStruct(
					eDailyMission_TabCategory.EVENT_MISSION,
					null,
					eventAchievementList[n].banner_image_url,
					eventAchievementList[n].moddt,
					eventAchievementList[n].last_moddt,
					eventAchievementList[n].event_achievement_control_id,
					n + 2
			));
		}
		// Init always adds the daily and achievement entries, so the count is at least two here.
		m_BannerCount = m_MissionBannerStructList.Count;

		// 与えられたカテゴリーとイベントIDで表示する画像を決定
		for (int i=0; i<m_BannerCount; ++i) {
			if (m_MissionBannerStructList[i].category == initCategory) {
				// Non-event categories match on category alone, while event missions also need the
				// control id; if nothing matches, m_CurrentIndex keeps its previous value.
				if (
					m_MissionBannerStructList[i].category != eDailyMission_TabCategory.EVENT_MISSION
					|| m_MissionBannerStructList[i].category == eDailyMission_TabCategory.EVENT_MISSION
					&& m_MissionBannerStructList[i].eventAchievementControlId.Equals(initEventMissionId)
				) {
					m_CurrentIndex = i;
					m_BaseDebug.LogFormat("index:{0}, category:{1}, id:{2}", i, initCategory, initEventMissionId);
					break;
				}
			}
		}
		StartCoroutine(LoadBannerForWeb());
	}

	private void Update() {

        // Nothing to track with a single banner or before loading has finished.
        if (m_BannerCount <= 1 || !m_IsLoadCompleted) return;

        // ドラッグ開始．
        if (!m_IsPreFrameDragging && m_ScrollSelector.IsDragging) {
            // Runs only on the frame dragging starts, so SetBeginBannerDragCallback must be called
            // before the user can drag.
            m_BannerDragBeginCallback();
        }
        
		m_IsPreFrameDragging = m_ScrollSelector.IsDragging;

		// Folds the unbounded selector index into 0..count-1. For negative values, idx*(count-1)
		// mod count equals count-idx; with count 4 and index -1, |-1 % 4| = 1, then 1*3 % 4 = 3,
		// the last banner.
		m_CurrentIndex = Mathf.Abs(m_ScrollSelector.m_CurrentHorizontalIndex % m_BannerCount);
		if (m_ScrollSelector.m_CurrentHorizontalIndex < 0) {
			m_CurrentIndex = (m_CurrentIndex * (m_BannerCount - 1)) % m_BannerCount;
		}
    }

	/// <summary>
	/// Stores the action that Update invokes when a drag begins.
	/// </summary>
	public void SetBeginBannerDragCallback(Action callback) {
		m_BannerDragBeginCallback = callback;
	}

    public void OnPostSetupItems()
    {
        m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);

        // One banner or fewer gets elastic bounds; more banners need unrestricted movement so the
        // strip can scroll endlessly.
        if (m_BannerCount <= 1) {
            m_ScrollRect.movementType = ScrollRect.MovementType.Elastic;
            return;
        }

        m_ScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
    }

    public void OnUpdateItem(int itemCount, GameObject obj)
    {
        // With one banner, items outside index 0 are hidden instead of wrapped.
        if (m_BannerCount == 1) {
            if (itemCount < 0 || itemCount >= m_BannerCount) {
				obj.SetActive(false);
				return;
			}
			obj.SetActive(true);
        } else if (itemCount < 0) {
            // Negative item numbers wrap from the end: with 3 banners, -1 gives 3-1-0 = 2 and -3
            // gives 3-1-2 = 0.
            itemCount = m_BannerCount - 1 - (Mathf.Abs(itemCount + 1) % m_BannerCount);
        } else {
            itemCount = Mathf.Abs(itemCount) % m_BannerCount;
        }

		m_BaseDebug.LogFormat("{0}/{1}", m_BannerCount, itemCount);

		// Each recycled item must carry a cDailyMissionBannerCtrl, which receives the sprite at
		// the wrapped index.
		cDailyMissionBannerCtrl missionBannerCtrl = obj.GetComponent<cDailyMissionBannerCtrl>();
		missionBannerCtrl.BannerImage.sprite = m_MissionBannerStructList[itemCount].sprite;
    }

	/// <summary>
	/// Releases every banner sprite and the fallback sprite when the object is destroyed.
	/// </summary>
	private void OnDestroy() {
		for (int n=0; n<m_MissionBannerStructList.Count; ++n) {
			MemUtil.SafeReleaseSprite(m_MissionBannerStructList[n].sprite);
		}
		MemUtil.SafeReleaseSprite(ref m_NonSprite);
		m_MissionBannerStructList.Clear();
	}

	/// <summary>
	/// Declared as a class, so the loader's writes to sprite through the list change the stored
	/// entry itself.
	/// </summary>
	private class MissionBannerStruct {
		public eDailyMission_TabCategory category;
		public Sprite sprite;
		public string imageUrl;
		/// <summary>
		/// LoadBannerForWeb downloads the image when updateTime is greater than lastUpdateTime.
		/// </summary>
		public long updateTime;
		public long lastUpdateTime;
		public string eventAchievementControlId;
		/// <summary>
		/// Position the banner was added at in Init.
		/// </summary>
		public int itemCount;

		public MissionBannerStruct(
			eDailyMission_TabCategory arg_category,
			Sprite arg_sprite,
			string arg_imageUrl,
			long arg_updateTime,
			long arg_lastUpdateTime,
			string arg_eventAchievementControlId = "",
			int arg_itemCount = 0
		) {
			this.category = arg_category;
			this.sprite = arg_sprite;
			this.imageUrl = arg_imageUrl;
			this.updateTime = arg_updateTime;
			this.lastUpdateTime = arg_lastUpdateTime;
			this.eventAchievementControlId = arg_eventAchievementControlId;
			this.itemCount = arg_itemCount;
		}
	}
}
