/*
 * Shows events as image buttons in a recycled infinite scroll list. Init starts a coroutine that
 * loads one image per event in order, from the local cache or the web, into a dictionary keyed by
 * event id. The coroutine also records each image's file name and update time, writes that record
 * as JSON, and only then sets up the scroll. OnUpdateItem fills each visible row from the
 * dictionary. IsLoadCompleted turns true once the list is found empty or the scroll is set up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArchiveEventListCtrl : QuestBaseListCtrl, IInfiniteScrollSetup
{
	// イベントデータ
	private List<ArchiveEventVO> m_EventList;
	// リストが準備できているか
	private bool m_IsSetUpInfiniteScroll = false;
	/// <summary>
	/// Set by the load callbacks so the coroutine's wait loop can move on to the next event.
	/// </summary>
	private bool m_IsImageLoad = false;
	private bool m_IsLoadCompleted = false;
	
	// イベント画像保存用
	private Dictionary<string, Sprite> m_EventImageDictionary = new Dictionary<string, Sprite>();

	private Action<ArchiveEventVO> m_EventContentCallback;

	/// <summary>
	/// Id of the event being loaded. The load callbacks use it as the dictionary key, so it must
	/// not change until the current load finishes.
	/// </summary>
	private string m_NowSelectId = string.Empty;
	
	// 完了しているか
	public bool IsLoadCompleted
	{
		get {return m_IsLoadCompleted;}
	}

	// debugHelper
	private BaseDebug m_BaseDebug = new BaseDebug();
	
	void OnDestroy()
	{
		List<string> keys = new List<string>(m_EventImageDictionary.Keys);
		for (int i = 0; i < keys.Count; i++)
		{
			MemUtil.SafeReleaseSprite(m_EventImageDictionary[keys[i]]);
		}

		m_EventImageDictionary.Clear();
	}

	private void SetNoContent()
	{
		m_IsLoadCompleted = true;
		m_NotExistListText.SetActive(true);
		m_ScrollRect.gameObject.SetActive(false);
	}

	private void ScrollSetting(int listCount)
	{
		if (!m_IsSetUpInfiniteScroll)
		{
			m_InfiniteScroll.InitForLimited(this, m_ScrollRect, 0);
			m_IsSetUpInfiniteScroll = true;
		}
		m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, listCount, true);
		m_IsLoadCompleted = true;
	}
	
	IEnumerator LoadEventImageForWeb()
	{
		// リストにデータ格納
		List<LocalServerAssetData.LocalServerAssetSmallData> dataList = new List<LocalServerAssetData.LocalServerAssetSmallData>();


		// Events are loaded one at a time because each load writes into the dictionary under the
		// shared m_NowSelectId.
		for (int i = 0; i < m_EventList.Count; i++)
		{
			m_IsImageLoad = false;
			m_NowSelectId = m_EventList[i].event_id;

			// An event with no image URL gets the placeholder m_NonSprite and is left out of the
			// saved record.
			if (m_EventList[i].image_url.IsNullOrNullStringOrEmpty())
			{
				m_EventImageDictionary.Add(m_NowSelectId, m_NonSprite);
			}
			else
			{
				string url = SVO.m_SakashoAssetBaseUrl + m_EventList[i].image_url;
				string imagePass = OutGameUtility.GetFileName(url);

				// データ格納時用取得
				long updateTime = m_EventList[i].data_update_time;
				long lastUpdateTime = m_EventList[i].data_last_update_time;
		
				// 同じ値があると中止するよう
				bool isSame = false;

				// 同じIDが存在していればそれをリストに格納
				if (SVO.m_eventChapterImageDatas != null)
				{
					for (int j = 0; j < SVO.m_eventChapterImageDatas.datas.Length; j++)
					{
						// 同じIDがあったら
						if (SVO.m_eventChapterImageDatas.datas[j].id == m_NowSelectId)
						{
							// データを格納しbreak
							SVO.m_eventChapterImageDatas.datas[j].lastUpdateTime = updateTime;
							string id = SVO.m_eventChapterImageDatas.datas[j].id;
							string fileName = SVO.m_eventChapterImageDatas.datas[j].fileName;
							long lastTime = SVO.m_eventChapterImageDatas.datas[j].lastUpdateTime;
							dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(id, fileName, lastTime));
							isSame = true;
							break;
						}
					}
				}
				// データがなければ作る
				else
				{
					SVO.m_eventChapterImageDatas = new LocalServerAssetData(m_EventList.Count);
				}
		
				// An id with no existing entry is added with the file name taken from the URL and
				// the event's update time.
				if (!isSame)
				{
					// データ格納リストにデータを格納
					dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(m_NowSelectId, imagePass, m_EventList[i].data_update_time));
				}
		
				// ダウンロードしていなかったらダウンロードに行く
				m_IsImageLoad = false;

				if (!m_EventImageDictionary.ContainsKey(m_NowSelectId)) 
				{
					// 更新されていればWebから取る
					if (updateTime > lastUpdateTime)
					{
						StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, imagePass, FinishLoadEventImage, true));
					}
					else
					{
						ResourceUtil.LoadServerAssetImage(url, imagePass, "Server_Asset/Event/Chapter", (texture) => 
						{
							if(null != texture)
							{
								Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
								m_EventImageDictionary.Add(m_NowSelectId, sprite);
								m_IsImageLoad = true;
							}
							else
							{
								StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, imagePass, FinishLoadEventImage, true));
							}
						});
					}
					
					// ダウンロード待ち
					while (!m_IsImageLoad)
					{
						yield return true;
					}
				}
			}
		}

		// データを格納
		if (SVO.m_eventChapterImageDatas != null)
		{
			LocalServerAssetData.LocalServerAssetSmallData[] targetDatas = OutGameUtility.SaveServerLocalData(dataList, SVO.m_eventChapterImageDatas.datas);
			SVO.m_eventChapterImageDatas = new LocalServerAssetData(targetDatas);
			LocalFileManager.WriteToJson(SVO.m_eventChapterImageDatas, "Server_Asset/Json", "EventChapter");
		}
		m_BaseDebug.LogFormat("EventList:{0}", m_EventList.Count);
		m_BaseDebug.LogFormat("EventImageDictionary:{0}", m_EventImageDictionary.Count);
		ScrollSetting(m_EventList.Count);
	}
	
	/// <summary>
	/// Handles a finished web download. A null result, or an image whose PNG re-encoding has the
	/// same byte length as the question-mark PNG, stores the placeholder. Any other image becomes a
	/// sprite, and its bytes are saved to the event image cache folder.
	/// </summary>
	private void FinishLoadEventImage(string fileName, AssetBundleManager.enStatus status, byte[] bytes)
	{
		m_IsImageLoad = true;
		if (bytes == null)
		{
			m_EventImageDictionary.Add(m_NowSelectId, m_NonSprite);
		}
		else
		{
			Texture2D texture = OutGameUtility.GetTexture2DPlaneForWebImage(bytes);
			
			byte[] textureBytes = texture.EncodeToPNG();
			// 取得したbytesサイズが？マークの画像のbyte値と同じだったら
			if (textureBytes.Length == OutGameConst.questionMarkPNG.Length)
			{
				// ？マークの画像が取れたということなのでデフォルトのやつを返す
				m_EventImageDictionary.Add(m_NowSelectId, m_NonSprite);
			}
			else
			{
				Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				m_EventImageDictionary.Add(m_NowSelectId, sprite);
				// 画像をキャッシュサーバーに格納
				SA.m_AssetBundleManager.cbDownloadServerAsset_Server(fileName, status, bytes, "Server_Asset/Event/Chapter");
			}
		}
	}

	public void Init(List<ArchiveEventVO> eventList, Action<ArchiveEventVO> eventCallback)
	{
		JalbeBex.ScenarioTranslator.Me.TranslateGameObject(this.gameObject);
		m_EventList = eventList;
		m_EventContentCallback = eventCallback;

		m_IsLoadCompleted = false;

		// 表示できるイベントがない場合
		if (m_EventList == null || m_EventList.Count <= 0)
		{
			SetNoContent();
			return;
		}
		m_NotExistListText.SetActive(false);
		m_ScrollRect.gameObject.SetActive(true);
		m_BaseDebug.LogFormat("イベント数 : {0}", m_EventList.Count);
		// イベント用の画像を読み込んでサーバーに格納しリストに格納
		StartCoroutine(LoadEventImageForWeb());
	}
	
	public void OnPostSetupItems()
	{
		m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
	}

	public void OnUpdateItem(int itemIndex, GameObject obj)
	{
		if (m_EventList == null || m_EventList.Count <= 0)
		{
			return;
		}
		
		ArchiveEventContentCtrl control = obj.GetComponent<ArchiveEventContentCtrl>();

		// インデックスが規定外のオブジェクトは消す
		if (itemIndex < 0 || itemIndex >= m_EventList.Count)
		{
			control.GetSlideContent().SetForceFinish();
			obj.SetActive(false);
			return;
		}
		
		// イベント名のID
		Sprite sprite = null;
		string nameId = m_EventList[itemIndex].event_id;

		// フラグリストに表示中イベント名のID名の画像が格納されているか
		if (m_EventImageDictionary.ContainsKey(nameId))
		{
			sprite = m_EventImageDictionary[nameId];
		}
		else
		{
			sprite = m_NonSprite;
		}

		obj.SetActive(true);
		// 更新
		control.Set(itemIndex, sprite, (int index) =>
		{
			m_EventContentCallback(m_EventList[index]);
		});
	}
}
