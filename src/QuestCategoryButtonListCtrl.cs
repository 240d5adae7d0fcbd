/*
 * Manages the normal, special and event quest category buttons. It loads each button's server
 * image, wires click callbacks by category id, marks the selected category, and animates the whole
 * list open and closed. SetButtonImage starts a coroutine that handles the categories one at a
 * time. This is needed because the current button and its fallback sprite live in fields that the
 * download callback FinishLoadImage also reads, so the loop waits on m_IsLoaded before moving on.
 * After the last button, the saved asset records are merged and written to JSON, and
 * isLoadCompleted turns true for callers that poll it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class QuestCategoryButtonListCtrl : MonoBehaviour
{
    [SerializeField]
    private Animator m_Animator;
    [SerializeField]
    private QuestButtonCtrl m_NormalCategoryButton;
    [SerializeField]
    private QuestButtonCtrl m_SpecialCategoryButton;
    [SerializeField]
    private QuestButtonCtrl m_EventCategoryButton;
    [SerializeField]
    private Sprite m_NormalCategoryButtonPlaneSprite;
    [SerializeField]
    private Sprite m_SpecialCategoryButtonPlaneSprite;
    [SerializeField]
    private Sprite m_EventCategoryButtonPlaneSprite;
    [SerializeField]
    private GameObject m_ParentList;

    /// <summary>
    /// False from SetButtonImage until the coroutine has handled all three buttons and saved the
    /// records.
    /// </summary>
    public bool isLoadCompleted { get; private set; }

    /// <summary>
    /// Pending open and close requests. Each waits in Update until the animator has settled in the
    /// opposite loop state.
    /// </summary>
    private bool m_OpenRq;
    private bool m_CloseRq;
    /// <summary>
    /// Set by whichever load path finishes the current button. The coroutine waits on it before
    /// moving to the next button.
    /// </summary>
    private bool m_IsLoaded;
    private QuestButtonCtrl m_CurrentQuestButtonCtrl;
    private Sprite m_CurrentSprite;
    
    private void Update()
    {
        // An open request fires only once the list is fully closed, and a close request only once
        // it is fully open. A request made during an animation is therefore held until the
        // animation ends.
        if (m_OpenRq)
        {
            if (IsClose())
            {
                Open();
                m_OpenRq = false;
            }
        }
        if (m_CloseRq)
        {
            if (IsOpen())
            {
                Close();
                m_CloseRq = false;
            }
        }
    }

    public void SetActive(bool active)
    {
        m_ParentList.SetActive(active);
    }

    public bool IsActiveEventCategoryButton()
    {
        return m_EventCategoryButton.IsActive();
    }

    public void SetButtonImage()
    {
        isLoadCompleted = false;
        StartCoroutine(CoSetButtonImage());
    }

    private IEnumerator CoSetButtonImage()
    {
        List<LocalServerAssetData.LocalServerAssetSmallData> dataList = new List<LocalServerAssetData.LocalServerAssetSmallData>();
        // The index selects the category: 0 is normal, 1 is special and anything else is event.
        // Each category has its own id, url, update times, target button and fallback sprite.
        for (int i = 0; i < 3; i++)
        {
            string url = string.Empty;
            string id = string.Empty;
            string fileName = string.Empty;
            long updateTime = 0;
            long lastUpdateTime = 0;
            
            if (i == 0)
            {
                url = SVO.m_SakashoAssetBaseUrl + SVO.m_NormalQuestButtonUrl;
                id = "QN1";
                updateTime = SVO.m_NormalQuestButtonUpdateTime;
                lastUpdateTime = SVO.m_NormalQuestButtonLastUpdateTime;
                m_CurrentQuestButtonCtrl = m_NormalCategoryButton;
                m_CurrentSprite = m_NormalCategoryButtonPlaneSprite;
            }
            else if (i == 1)
            {
                url = SVO.m_SakashoAssetBaseUrl + SVO.m_SpecialQuestButtonUrl;
                id = "QS2";
                updateTime = SVO.m_SpecialQuestButtonUpdateTime;
                lastUpdateTime = SVO.m_SpecialQuestButtonLastUpdateTime;
                m_CurrentQuestButtonCtrl = m_SpecialCategoryButton;
                m_CurrentSprite = m_SpecialCategoryButtonPlaneSprite;
            }
            else
            {
                url = SVO.m_SakashoAssetBaseUrl + SVO.m_EventQuestButtonUrl;
                id = "QE3";
                updateTime = SVO.m_EventQuestButtonUpdateTime;
                lastUpdateTime = SVO.m_EventQuestButtonLastUpdateTime;
                m_CurrentQuestButtonCtrl = m_EventCategoryButton;
                m_CurrentSprite = m_EventCategoryButtonPlaneSprite;
            }
            fileName = OutGameUtility.GetFileName(url);
            // Reset for each button so the wait below covers only this button's load.
            m_IsLoaded = false;

            bool isSame = false;
            // If a saved record has the same id, it keeps its saved file name but takes the
            // server's updateTime as its lastUpdateTime. With no matching record, a new entry uses
            // the file name taken from the current url.
            if (SVO.m_QuestCategoryButtonDatas != null)
            {
                for (int j = 0; j < SVO.m_QuestCategoryButtonDatas.datas.Length; j++)
                {
                    if (SVO.m_QuestCategoryButtonDatas.datas[j].id == id)
                    {
                        SVO.m_QuestCategoryButtonDatas.datas[j].lastUpdateTime = updateTime;
                        
                        string saveId = SVO.m_QuestCategoryButtonDatas.datas[j].id;
                        string saveFileName = SVO.m_QuestCategoryButtonDatas.datas[j].fileName;
                        long saveUpdateTime = SVO.m_QuestCategoryButtonDatas.datas[j].lastUpdateTime;
                        dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(saveId, saveFileName, saveUpdateTime)); 
                        isSame = true;
                        break;
                    }
                }
            }
            else
            {
                // With no saved data a fresh container is created, so later iterations and the
                // final save find it non-null.
                SVO.m_QuestCategoryButtonDatas = new LocalServerAssetData(3);
            }
            if (!isSame) dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(id, fileName, updateTime));

            // A server time newer than the last seen time forces a download. Otherwise the local
            // copy is tried first and is downloaded only if it fails to load. For example,
            // updateTime 200 and lastUpdateTime 150 downloads, while equal times load locally.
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
                        m_CurrentQuestButtonCtrl.SetSprite(sprite);
                        m_IsLoaded = true;
                    }
                    else
                    {
                        StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, fileName, FinishLoadImage, true));
                    }
                });
            }

            // Yields a frame at a time until a load path sets m_IsLoaded, which keeps the shared
            // fields fixed for this button.
            while (!m_IsLoaded)
            {
                yield return true;
            }
        }
        if (SVO.m_QuestCategoryButtonDatas != null)
        {
            // Merges this run's records with the saved ones and writes them to the QuestButton
            // JSON file.
            LocalServerAssetData.LocalServerAssetSmallData[] saveAssetDatas = OutGameUtility.SaveServerLocalData(dataList, SVO.m_QuestCategoryButtonDatas.datas);
            SVO.m_QuestCategoryButtonDatas = new LocalServerAssetData(saveAssetDatas);

            LocalFileManager.WriteToJson<LocalServerAssetData>(SVO.m_QuestCategoryButtonDatas, "Server_Asset/Json", "QuestButton");
        }
        isLoadCompleted = true;
    }

    /// <summary>
    /// Download callback for the current button. Every branch sets m_IsLoaded, which releases the
    /// coroutine. Missing data falls back to the plane sprite.
    /// </summary>
    private void FinishLoadImage(string sFileName, AssetBundleManager.enStatus eStatus, System.Byte[] bBytes)
    {
        if (bBytes == null)
        {
            m_IsLoaded = true;
            m_CurrentQuestButtonCtrl.SetSprite(m_CurrentSprite);
        }
        else
        {
            Texture2D tex2d = OutGameUtility.GetTexture2DPlaneForWebImage(bBytes);

            byte[] pngBytes = tex2d.EncodeToPNG();
            // An image whose re-encoded PNG has the same byte length as
            // OutGameConst.questionMarkPNG is treated as no image and replaced by the plane
            // sprite. Any other image is saved to the server asset folder and shown.
            if (pngBytes.Length == OutGameConst.questionMarkPNG.Length)
            {
                m_IsLoaded = true;
                m_CurrentQuestButtonCtrl.SetSprite(m_CurrentSprite);
            }
            else
            {
                Sprite sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f));
                SA.m_AssetBundleManager.cbDownloadServerAsset_Server(sFileName, eStatus, bBytes, "Server_Asset/Event/Help");
                m_CurrentQuestButtonCtrl.SetSprite(sprite);
                m_IsLoaded = true;
            }
        }
    }

    public void SetCallbackCategoryButton(int categoryId, Action callback)
    {
        // Ids 0, 1 and 2 map to normal, special and event. Any other id is ignored.
        if (categoryId == 0)
        {
            m_NormalCategoryButton.SetCallback(callback);
        }
        else if (categoryId == 1)
        {
            m_SpecialCategoryButton.SetCallback(callback);
        }
        else if (categoryId == 2)
        {
            m_EventCategoryButton.SetCallback(callback);
        }
    }

    public void SetClearMarkWithNormal(bool isAllClearedEasy, bool isAllClearedHard)
    {
        m_NormalCategoryButton.SetClearedMarks(isAllClearedEasy, isAllClearedHard);
    }

    public void ChangeCategoryButton(int categoryId, bool canPressNormalCategoryButton)
    {
        // Only the normal button can be kept clickable while selected. The special and event
        // buttons are disabled whenever they are selected.
        m_NormalCategoryButton.Selected(categoryId == 0, canPressNormalCategoryButton);
        m_SpecialCategoryButton.Selected(categoryId == 1, false);
        m_EventCategoryButton.Selected(categoryId == 2, false);
    }
    
    /// <summary>
    /// Cancels any pending close. Update plays the open trigger once the list is closed.
    /// </summary>
    public void OpenRq()
    {
        m_OpenRq = true;
        m_CloseRq = false;
    }

    public bool IsOpen()
    {
        // 遷移中(アニメーション中)
        if (m_Animator.IsInTransition(0)) return false;
        // 状態
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop")) return true;
        return false;
    }

    private void Open()
    {
        m_Animator.SetTrigger("Open");
    }

    public void CloseRq()
    {
        m_OpenRq = false;
        m_CloseRq = true;
    }


    public bool IsClose()
    {
        // 遷移中(アニメーション中)
        if (m_Animator.IsInTransition(0)) return false;
        // 状態
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop")) return true;
        return false;
    }

    private void Close()
    {
        m_Animator.SetTrigger("Close");
    }
}
