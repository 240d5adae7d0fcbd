/*
 * Builds a scrollable list of quest parts, one entry per part in SVO.main_quests, sorted so the
 * highest part number comes first, and loads a button image for each part before the list is
 * shown. LoadPartSprite runs as a coroutine and handles one part at a time: it compares the
 * server's update time with the locally saved record, then either downloads the image or loads the
 * cached copy. It waits on m_IsImageLoaded before moving on, and the callbacks file the result
 * under m_Id. After the loop it saves the merged update-time records to JSON, fills the infinite
 * scroll and marks the list as created. OnUpdateItem later binds each visible row to its part
 * number and sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class QuestPartListCtrl : QuestBaseListCtrl, IInfiniteScrollSetup
{
	private List<QuestPartVO> m_QuestPartVOList = new List<QuestPartVO>();
	private Dictionary<string, Sprite> m_ImageDictionary = new Dictionary<string, Sprite>();
	/// <summary>
	/// Key of the part being loaded; FinishLoadImage and the cache callback read it to file their
	/// sprite under the right part.
	/// </summary>
	private string m_Id = string.Empty;

	private System.Action m_OnPartClickCallback;
	private BaseDebug m_BaseDebug = new BaseDebug();

	public bool m_IsLoadCompletedWebImage { get; set; }

	private bool m_IsImageLoaded = false;

	public int SelectPartNo { get; private set; }

	/// <summary>
	/// SelectPartNo is reset on every call, but the list is built only once; later calls return
	/// early after CompleteInit has run.
	/// </summary>
	public void Init()
	{
		SelectPartNo = 0;

		if (m_IsCreateList){
			return;
		}
		m_InfiniteScroll.InitForLimited(this, m_ScrollRect, 0);
		for (int index = 0; index < SVO.main_quests.Count; index++)
		{
			QuestPartVO addVO = new QuestPartVO();
			addVO.part_no = SVO.main_quests[index].part_no;
			addVO.part_image_url = SVO.main_quests[index].part_image_url;
			addVO.data_update_time = SVO.main_quests[index].data_update_time;
			m_QuestPartVOList.Add(addVO);
		}

		// Descending by part number, so parts 1, 2, 3 are listed as 3, 2, 1.
		m_QuestPartVOList.Sort((a, b) =>
		{
			return(b.part_no - a.part_no);
		});
		
		m_NotExistListText.gameObject.SetActive(m_QuestPartVOList.Count <= 0);
		m_ScrollRect.gameObject.SetActive(m_QuestPartVOList.Count > 0);

		StartCoroutine (LoadPartSprite ());
	}

	private IEnumerator LoadPartSprite()
	{
		if (m_QuestPartVOList == null || m_QuestPartVOList.Count <= 0){
			m_BaseDebug.LogError ("Webから通常任務のパート画像を取得できません");
			yield break;
		}

		var dataList = new List<LocalServerAssetData.LocalServerAssetSmallData>();

		for(var i = 0;i < m_QuestPartVOList.Count;i++){
			m_IsImageLoaded = false;
			m_Id = m_QuestPartVOList[i].part_no.ToString();
			if(m_QuestPartVOList[i].part_image_url.IsNullOrNullStringOrEmpty()){
				m_ImageDictionary.Add(m_Id, m_NonSprite);
				continue;
			}

			var url = SVO.m_SakashoAssetBaseUrl + m_QuestPartVOList[i].part_image_url;
			var imagePass = OutGameUtility.GetFileName(url);
			var updateTime = m_QuestPartVOList[i].data_update_time;
			var lastUpdateTime = m_QuestPartVOList[i].data_last_update_time;

			#region check
			// Looks for a saved record for this part. If one is found, its time becomes the
			// baseline, and the record is stamped with the server time for the next save.
			var isSame = false;
			if(SVO.m_NormalQuestPartButtonDatas != null){
				for (int j = 0; j < SVO.m_NormalQuestPartButtonDatas.datas.Length; j++) {
					if(SVO.m_NormalQuestPartButtonDatas.datas[j].id == m_Id){
						lastUpdateTime = SVO.m_NormalQuestPartButtonDatas.datas[j].lastUpdateTime;
						SVO.m_NormalQuestPartButtonDatas.datas[j].lastUpdateTime = updateTime;
						dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(m_Id, SVO.m_NormalQuestPartButtonDatas.datas[j].fileName, SVO.m_NormalQuestPartButtonDatas.datas[j].lastUpdateTime));
						isSame = true;
						break;
					}
				}
			}else{
				SVO.m_NormalQuestPartButtonDatas = new LocalServerAssetData(m_QuestPartVOList.Count);
			}
			// Parts with no saved record get a new record built from the server file name and
			// time.
			if(!isSame){
				dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(m_Id, imagePass, updateTime));
			}
			#endregion

			// A part number seen earlier in the loop already has a sprite, so it is not loaded
			// again.
			if(m_ImageDictionary.ContainsKey(m_Id)){
				continue;
			}

			// A newer server time means the cached file is stale and is downloaded. Otherwise the
			// cached image is used, with a download as fallback when it cannot be read.
			if(updateTime > lastUpdateTime){
				StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, imagePass, FinishLoadImage, true));
			}else{
				ResourceUtil.LoadServerAssetImage(url, imagePass, "Server_Asset/Event/NormalQuestPartButton", (texture) => {
					if (texture != null)
					{
						var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
						m_ImageDictionary.Add(m_Id, sprite);
						m_IsImageLoaded = true;
					}else{
						StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, imagePass, FinishLoadImage, true));
					}
				});
			}

			// Yields one frame at a time until a callback sets the flag, which keeps loads
			// strictly one after another.
			while(!m_IsImageLoaded){
				yield return true;
			}
		}

		if(SVO.m_NormalQuestPartButtonDatas != null){
			var datas = OutGameUtility.SaveServerLocalData(dataList, SVO.m_NormalQuestPartButtonDatas.datas);
			SVO.m_NormalQuestPartButtonDatas = new LocalServerAssetData(datas);
			LocalFileManager.WriteToJson(SVO.m_NormalQuestPartButtonDatas, "Server_Asset/Json", "NormalQuestPart");
		}

		m_BaseDebug.LogFormat ("部数 : {0}", m_ImageDictionary.Count);

		ScrollSetting();
		CompleteInit ();
	}

	private void FinishLoadImage(string fileName, AssetBundleManager.enStatus status, byte[] bytes)
	{
		m_IsImageLoaded = true;

		// 失敗時用画像
		if (bytes == null) {
			m_ImageDictionary.Add(m_Id, m_NonSprite);
			return;
		}


		var texture = OutGameUtility.GetTexture2DPlaneForWebImage(bytes);

		byte[] textureBytes = texture.EncodeToPNG();

		// A re-encoded image whose byte length matches OutGameConst.questionMarkPNG is shown as
		// m_NonSprite, and that download is not cached.
		if (textureBytes.Length == OutGameConst.questionMarkPNG.Length){
			m_ImageDictionary.Add(m_Id, m_NonSprite);
		}else{
			var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			m_ImageDictionary.Add(m_Id, sprite);
			SA.m_AssetBundleManager.cbDownloadServerAsset_Server (fileName, status, bytes, "Server_Asset/Event/NormalQuestPartButton");
		}
		
	}

	private void ScrollSetting()
	{
		m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_QuestPartVOList.Count, true);
	}

	private void CompleteInit()
	{
		m_IsLoadCompletedWebImage = true;
		m_IsCreateList = true;
	}

	protected override void SetSlideContents()
	{
		if (m_SlideContents != null)
		{
			m_SlideContents.Clear();
		}
	
		// When the list is empty the scroll rect is hidden, so no slide contents are collected.
		if (m_ScrollRect.gameObject.activeSelf == false) return;
		
		for (int i = 0; i < m_InfiniteScroll.m_ItemList.Count; i++)
		{
			QuestPartCtrl questDetail = m_InfiniteScroll.m_ItemList[i].GetComponent<QuestPartCtrl>();

			if (!m_InfiniteScroll.m_ItemList[i].gameObject.activeSelf)
			{
				continue;
			}

			m_SlideContents.Add(questDetail.GetSlideContent());
		}
	}

	public void OnPostSetupItems ()
	{
		m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
	}

	public void OnUpdateItem(int itemIndex, GameObject obj)
	{
		if (m_QuestPartVOList == null || m_QuestPartVOList.Count <= 0) return;

		var ctrl = obj.GetComponent<QuestPartCtrl>();

		// Pooled rows beyond the data range are hidden and their slide animation is forced to
		// finish.
		if (itemIndex < 0 || itemIndex >= m_QuestPartVOList.Count)
		{
			ctrl.GetSlideContent().SetForceFinish();
			obj.SetActive(false);
			return;
		}

		// A part with no loaded sprite falls back to m_NonSprite.
		var sprite = (Sprite)null;

		var partNo = m_QuestPartVOList[itemIndex].part_no;
		if (m_ImageDictionary.ContainsKey(partNo.ToString()))
		{
			sprite = m_ImageDictionary[partNo.ToString()];
		}
		else
		{
			sprite = m_NonSprite;
		}

		obj.SetActive(true);
		ctrl.Set (partNo, sprite, OnPartClickCallback);
	}

	public void OnPartClickCallback(int partNo)
	{
		SelectPartNo = partNo;
		// SetOnPartClickCallback must have been called first, because invoking a null delegate
		// throws.
		m_OnPartClickCallback();
	}

	public void SetOnPartClickCallback(System.Action onPartClickCallback)
	{
		m_OnPartClickCallback = onPartClickCallback;
	}
}
