/*
 * Shows parts as image buttons in a recycled infinite scroll list. Init starts a coroutine that
 * loads each part's image in turn, from the local cache or the web, into a dictionary keyed by the
 * part number as text. The coroutine also updates the saved record of file names and update times,
 * writes it as JSON, and then sets up the scroll. OnUpdateItem fills each visible row from that
 * dictionary, and IsLoadCompleted reports when the list is empty or the scroll is ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArchivePartListCtrl : QuestBaseListCtrl, IInfiniteScrollSetup
{
	// 部データ
	private List<ArchivePartVO> m_PartList;
	// リストが準備できているか
	private bool m_IsSetUpInfiniteScroll = false;
	/// <summary>
	/// Set by the load callbacks to release the coroutine's wait loop for the current part.
	/// </summary>
	private bool m_IsImageLoad = false;
	private bool m_IsLoadCompleted = false;
	
	// 部画像保存用
	private Dictionary<string, Sprite> m_PartImageDictionary = new Dictionary<string, Sprite>();

	private Action<ArchivePartVO> m_PartContentCallback;

	/// <summary>
	/// Key of the part being loaded. The callbacks add their sprite under it, so it must stay fixed
	/// until that load finishes.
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
		List<string> keys = new List<string>(m_PartImageDictionary.Keys);
		for (int i = 0; i < keys.Count; i++)
		{
			MemUtil.SafeReleaseSprite(m_PartImageDictionary[keys[i]]);
		}

		m_PartImageDictionary.Clear();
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
	
	IEnumerator LoadPartImageForWeb()
	{
		// リストにデータ格納
		List<LocalServerAssetData.LocalServerAssetSmallData> dataList = new List<LocalServerAssetData.LocalServerAssetSmallData>();


		for (int i = 0; i < m_PartList.Count; i++)
		{
			m_IsImageLoad = false;
			// The dictionary key is the part number as a string, e.g. part 3 becomes "3", and
			// OnUpdateItem looks it up the same way.
			m_NowSelectId = m_PartList[i].part_no.ToString();

			// A part with no image URL gets the placeholder sprite at once and adds nothing to the
			// saved record.
			if (m_PartList[i].image_url.IsNullOrNullStringOrEmpty())
			{
				m_PartImageDictionary.Add(m_NowSelectId, m_NonSprite);
			}
			else
			{
				string url = SVO.m_SakashoAssetBaseUrl + m_PartList[i].image_url;
				string imagePass = OutGameUtility.GetFileName(url);
				
				// データ格納時用取得
				long updateTime = m_PartList[i].data_update_time;
				long lastUpdateTime = m_PartList[i].data_last_update_time;
		
				// 同じ値があると中止するよう
				bool isSame = false;

				// 同じIDが存在していればそれをリストに格納
				if (SVO.m_NormalQuestPartButtonDatas != null)
				{
					for (int j = 0; j < SVO.m_NormalQuestPartButtonDatas.datas.Length; j++)
					{
						// 同じIDがあったら
						if (SVO.m_NormalQuestPartButtonDatas.datas[j].id == m_NowSelectId)
						{
							// データを格納しbreak
							SVO.m_NormalQuestPartButtonDatas.datas[j].lastUpdateTime = updateTime;
							string id = SVO.m_NormalQuestPartButtonDatas.datas[j].id;
							string fileName = SVO.m_NormalQuestPartButtonDatas.datas[j].fileName;
							long lastTime = SVO.m_NormalQuestPartButtonDatas.datas[j].lastUpdateTime;
							dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(id, fileName, lastTime));
							isSame = true;
							break;
						}
					}
				}
				// データがなければ作る
				else
				{
					SVO.m_NormalQuestPartButtonDatas = new LocalServerAssetData(m_PartList.Count);
				}
		
				// An id without an entry is added with the file name from the URL and the part's
				// update time.
				if (!isSame)
				{
					// データ格納リストにデータを格納
					dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(m_NowSelectId, imagePass, m_PartList[i].data_update_time));
				}
		
				// ダウンロードしていなかったらダウンロードに行く
				m_IsImageLoad = false;

				if (!m_PartImageDictionary.ContainsKey(m_NowSelectId)) 
				{
					// 更新されていればWebから取る
					if (updateTime > lastUpdateTime)
					{
						StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, imagePass, FinishLoadPartImage, true));
					}
					else
					{
						ResourceUtil.LoadServerAssetImage(url, imagePass, "Server_Asset/Event/NormalQuestPartButton", (texture) => 
						{
							if(null != texture)
							{
								Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
								m_PartImageDictionary.Add(m_NowSelectId, sprite);
								m_IsImageLoad = true;
							}
							else
							{
								StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, imagePass, FinishLoadPartImage, true));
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
		if (SVO.m_NormalQuestPartButtonDatas != null)
		{
			LocalServerAssetData.LocalServerAssetSmallData[] targetDatas = OutGameUtility.SaveServerLocalData(dataList, SVO.m_NormalQuestPartButtonDatas.datas);
			SVO.m_NormalQuestPartButtonDatas = new LocalServerAssetData(targetDatas);
			LocalFileManager.WriteToJson(SVO.m_NormalQuestPartButtonDatas, "Server_Asset/Json", "NormalQuestPart");
		}
		
		m_BaseDebug.LogFormat("PartList:{0}", m_PartList.Count);
		m_BaseDebug.LogFormat("PartImageDictionary:{0}", m_PartImageDictionary.Count);
		ScrollSetting(m_PartList.Count);
	}
	
	/// <summary>
	/// Handles a finished web download. Null bytes, or an image whose re-encoded PNG length equals
	/// that of the question-mark PNG, store the placeholder. Any other image becomes a sprite, and
	/// its bytes are written to the part image cache folder.
	/// </summary>
	private void FinishLoadPartImage(string fileName, AssetBundleManager.enStatus status, byte[] bytes)
	{
		m_IsImageLoad = true;
		if (bytes == null)
		{
			m_PartImageDictionary.Add(m_NowSelectId, m_NonSprite);
		}
		else
		{
			Texture2D texture = OutGameUtility.GetTexture2DPlaneForWebImage(bytes);
			
			byte[] textureBytes = texture.EncodeToPNG();
			// 取得したbytesサイズが？マークの画像のbyte値と同じだったら
			if (textureBytes.Length == OutGameConst.questionMarkPNG.Length)
			{
				// ？マークの画像が取れたということなのでデフォルトのやつを返す
				m_PartImageDictionary.Add(m_NowSelectId, m_NonSprite);
			}
			else
			{
				Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				m_PartImageDictionary.Add(m_NowSelectId, sprite);
				// 画像をキャッシュサーバーに格納
				SA.m_AssetBundleManager.cbDownloadServerAsset_Server(fileName, status, bytes, "Server_Asset/Event/NormalQuestPartButton");
			}
		}
	}

	public void Init(List<ArchivePartVO> partList, Action<ArchivePartVO> partCallback)
	{
		m_PartList = partList;
		m_PartContentCallback = partCallback;

		m_IsLoadCompleted = false;

		// 表示できる部がない場合
		if (m_PartList == null || m_PartList.Count <= 1)
		{
			SetNoContent();
			return;
		}
		m_NotExistListText.SetActive(false);
		m_ScrollRect.gameObject.SetActive(true);
		m_BaseDebug.LogFormat("部数 : {0}", m_PartList.Count);
		// 部用の画像を読み込んでサーバーに格納しリストに格納
		StartCoroutine(LoadPartImageForWeb());
	}
	
	public void OnPostSetupItems()
	{
		m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
	}

	public void OnUpdateItem(int itemIndex, GameObject obj)
	{
		if (m_PartList == null || m_PartList.Count <= 0)
		{
			return;
		}
		
		ArchivePartContentCtrl control = obj.GetComponent<ArchivePartContentCtrl>();

		// インデックスが規定外のオブジェクトは消す
		if (itemIndex < 0 || itemIndex >= m_PartList.Count)
		{
			control.GetSlideContent().SetForceFinish();
			obj.SetActive(false);
			return;
		}
		
		// 部のID
		Sprite sprite = null;
		int partNo = m_PartList[itemIndex].part_no;

		// フラグリストに表示中部のID名の画像が格納されているか
		if (m_PartImageDictionary.ContainsKey(partNo.ToString()))
		{
			sprite = m_PartImageDictionary[partNo.ToString()];
		}
		else
		{
			sprite = m_NonSprite;
		}

		obj.SetActive(true);
		// 更新
		control.Set(itemIndex, sprite, (int index) =>
		{
			m_PartContentCallback(m_PartList[index]);
		});
	}
}
