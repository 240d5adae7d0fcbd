/*
 * Shows the step detail image of a gacha in a dialog. Init collects every gacha list entry whose
 * first step has step_disp set. If the cached sprites do not already match that set, a coroutine
 * fetches each image one at a time, either from the local server-asset cache or by download. It
 * records the update times and writes the cache index to JSON. SetGachaControlId then shows the
 * cached sprite for one id, and AllDestroyGameObjectAndCtrl releases all of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ詳細　ステップ確認ダイアログ
/// </summary>
public class GachaStepInfoDialog : StandardDialogCtrl
{
    /// <summary>
    /// ダイアログの閉じるボタン
    /// </summary>
    [SerializeField, Header("ダイアログの閉じるボタン")]
    private ButtonCtrl m_CloseButton;

    /// <summary>
    /// 詳細画像
    /// </summary>
    [SerializeField, Header("詳細画像")]
    private Image m_InfoImage;

    /// <summary>
    /// ロード失敗時の仮画像
    /// </summary>
    [SerializeField, Header("ロード失敗時の仮画像")]
    private Sprite m_NonSprite;

    /// <summary>
    /// ロードが完了したか
    /// </summary>
    private bool m_IsLoadCompleted = false;

    /// <summary>
    /// ロードが終了しているか
    /// </summary>
    private bool m_IsLoaded = false;

    /// <summary>
    /// <garchaControlId, Sprite>　配列
    /// </summary>
    private Dictionary<string, Sprite> m_InfoSprites = new Dictionary<string, Sprite>();

    /// <summary>
    /// 現在のガチャグループID
    /// </summary>
    private string m_CurrentGachaControlId = string.Empty;

    /// <summary>
    /// 出力するデバッグを管理しているクラス
    /// </summary>
    private BaseDebug m_BaseDebug = new BaseDebug();

    /// <summary>
    /// ガチャのコントロールID
    /// </summary>
    private string m_GachaControlId = string.Empty;

    /// <summary>
    /// ロードが完了したかの判定用のプロパティ
    /// </summary>
    public bool IsLoadCompleted { get { return m_IsLoadCompleted; } }

    // 画像情報が一度ロードしたことがあるか
    private bool CheckUpdateInfoSprites(List<string> stepInfoImageIdList)
    {
        // Returns true only when the cache holds exactly the requested ids. A different count, or
        // any missing id, forces a reload, so an empty list against an empty cache counts as
        // already loaded.
        if (m_InfoSprites.Count != stepInfoImageIdList.Count) return false;

        for (int i = 0; i < stepInfoImageIdList.Count; i++)
        {
            if (!m_InfoSprites.ContainsKey(stepInfoImageIdList[i]))
                return false;
        }

        return true;
    }

    // 先頭ステップのガチャコントロールIDからガチャリストのインデックスを取得
    private int FindGachaIndex(string gachaControlId)
    {
        // Entries with no steps or a null first step are skipped; -1 means no entry's first step
        // has the id.
        for (int k = 0; k < SVO.m_GachaList.Count; k++)
        {
            var steps = SVO.m_GachaList[k].gacha;
            if (steps == null || steps.Count <= 0 || steps[0] == null) continue;
            if (steps[0].gacha_control_id == gachaControlId) return k;
        }
        return -1;
    }

    /// <summary>
    /// 詳細情報　画像リソースロード
    /// </summary>
    private IEnumerator LoadStepInfoImage(List<string> stepInfoImageIdList, List<string> stepInfoImageUrlList)
    {
		// Collects one cache record for each image handled in this run. They are merged into the
		// saved records after the loop.
		var dataList = new List<LocalServerAssetData.LocalServerAssetSmallData>();

        for (int i = 0; i < stepInfoImageIdList.Count; ++i)
        {
            // m_GachaControlId is shared with the load callbacks, which store the sprite under it.
            // The per-image wait at the end of the loop keeps it unchanged until that image has
            // finished.
            m_GachaControlId = stepInfoImageIdList[i];

            string sUrl = SVO.m_SakashoAssetBaseUrl + stepInfoImageUrlList[i];
            string imagePass = OutGameUtility.GetFileName(sUrl);
            // The update times are read from the SVO.m_GachaList entry whose first step has this id.
            int gachaIndex = FindGachaIndex(m_GachaControlId);
            long updateTime = SVO.m_GachaList[gachaIndex].data_update_time;
            long lastUpdateTime = SVO.m_GachaList[gachaIndex].detail_last_data_update_time;

            // 一度ロードしたことがあればスキップ
            if (m_InfoSprites.ContainsKey(m_GachaControlId)) continue;

            m_IsLoaded = false;

            // サーバー更新時間が更新されていたらサーバーからDLが前提なのでローカルは気にしない
            bool isSame = false;
            // An existing cache record for this id gets the server's updateTime before being
            // copied into dataList.
            if (SVO.m_GachaDetailImageDatas != null)
            {
                for (int j = 0; j < SVO.m_GachaDetailImageDatas.datas.Length; j++)
                {
                    if (SVO.m_GachaDetailImageDatas.datas[j].id == m_GachaControlId)
                    {
                        SVO.m_GachaDetailImageDatas.datas[j].lastUpdateTime = updateTime;
                        var id = SVO.m_GachaDetailImageDatas.datas[j].id;
                        var fileName = SVO.m_GachaDetailImageDatas.datas[j].fileName;
                        var time = SVO.m_GachaDetailImageDatas.datas[j].lastUpdateTime;
                        dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(id, fileName, time));
                        isSame = true;
                        break;
                    }
                }
            }
            else
            {
                // With no cache index yet, an empty one sized to the gacha list is created, and
                // the new record is added below.
                SVO.m_GachaDetailImageDatas = new LocalServerAssetData(SVO.m_GachaList.Count);
            }

            if (!isSame)    dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(m_GachaControlId, imagePass, updateTime));

            // A server update time newer than the detail's last update time means the image is
            // always downloaded. Otherwise the local copy is tried first and a download is done
            // only if it yields no texture.
            if (updateTime > lastUpdateTime)
            {
                StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(sUrl, imagePass, FinishLoadImage, true));
            }
            else
            {
                ResourceUtil.LoadServerAssetImage(sUrl, imagePass, "Server_Asset/Gacha/Detail", (texture) => 
                {
                    if (null != texture)
                    {
                        var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                        m_InfoSprites.Add(m_GachaControlId, sprite);
                        m_IsLoaded = true;
                    }
                    else
                    {
                        StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(sUrl, imagePass, FinishLoadImage, true));
                    }
                });
            }
            

            // Waits frame by frame until a callback sets m_IsLoaded, so images load one after
            // another.
            while (!m_IsLoaded)
            {
                yield return true;
            }
        }

        if (SVO.m_GachaDetailImageDatas != null)
        {
			// The records from this run are merged with the saved ones, the result becomes the new
			// index, and it is written as GachaDetail JSON under Server_Asset/Json.
			var dataArray = OutGameUtility.SaveServerLocalData( dataList, SVO.m_GachaDetailImageDatas.datas );
			SVO.m_GachaDetailImageDatas = new LocalServerAssetData(dataArray);
            LocalFileManager.WriteToJson(SVO.m_GachaDetailImageDatas, "Server_Asset/Json", "GachaDetail");
        }

        m_IsLoadCompleted = true;
    }

    /// <summary>
    /// Download callback. Every branch stores a sprite for the current id and sets m_IsLoaded,
    /// which releases the coroutine's wait.
    /// </summary>
    private void FinishLoadImage(string sFileName, AssetBundleManager.enStatus eStatus, byte[] bBytes)
    {
        // A failed download with no bytes stores the placeholder sprite.
        if (bBytes == null)
        {
            m_IsLoaded = true;
            m_InfoSprites.Add(m_GachaControlId, m_NonSprite);

        }
        else
        {
            var texture = OutGameUtility.GetTexture2DPlaneForWebImage(bBytes);
            var byteObj = texture.EncodeToPNG();
            // When the PNG re-encoding has the same byte length as OutGameConst.questionMarkPNG,
            // the placeholder is stored and the bytes are not passed on for saving.
            if (byteObj.Length == OutGameConst.questionMarkPNG.Length)
            {
                m_IsLoaded = true;
                m_InfoSprites.Add(m_GachaControlId, m_NonSprite);
            }
            else
            {
                var _Sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                m_InfoSprites.Add(m_GachaControlId, _Sprite);
                // Only a real image is handed to the asset manager with the Gacha/Detail folder.
                // That folder is the same one the local load in LoadStepInfoImage reads from.
                SA.m_AssetBundleManager.cbDownloadServerAsset_Server(sFileName, eStatus, bBytes, "Server_Asset/Gacha/Detail");

                m_IsLoaded = true;
            }
        }
    }


    /// <summary>
    /// ダイアログの閉じるボタンのコールバックをセットする
    /// </summary>
    public void SetCloseButtonCallback(System.Action callback)
    {
        // The callback is attached to the close button's pointer click.
        m_CloseButton.SetOnPointerClickCallback(callback);
    }

    /// <summary>
    /// ガチャ詳細ダイアログの初期処理
    /// </summary>
    public void Init()
    {
        // 詳細画像を描画する必要があるガチャ情報リストを作成
        var gachaControlIdList = new List<string>();
        // Kept index-aligned with gachaControlIdList, so entry i of each list describes the same
        // gacha.
        var gachaInfoImageList = new List<string>();
        for(int i = 0; i < SVO.m_GachaList.Count; i++)
        {
            if (SVO.m_GachaList[i].gacha == null)
            {
                m_BaseDebug.LogErrorFormat("ステップ情報がnullです id:{0}", SVO.m_GachaList[i].gacha_control_id);
                continue;
            }

            if (SVO.m_GachaList[i].gacha.Count <= 0)
            {
                m_BaseDebug.LogErrorFormat("ステップ情報が空です id:{0}", SVO.m_GachaList[i].gacha_control_id);
                continue;
            }

            var gachaDetail = SVO.m_GachaList[i].gacha[0];
            if (gachaDetail == null)
            {
                m_BaseDebug.LogErrorFormat("ガチャの内容が見つかりません id:{0}", SVO.m_GachaList[i].gacha_control_id);
                continue;
            }

            if (!gachaDetail.step_disp) continue;
            gachaControlIdList.Add(gachaDetail.gacha_control_id);
            gachaInfoImageList.Add(SVO.m_GachaList[i].detail_image_url);
        }

        // 該当ガチャグループを一度でもロードしたことがあればロード処理をスキップする
        m_IsLoadCompleted = CheckUpdateInfoSprites(gachaControlIdList);
        // Also sets IsLoadCompleted, so callers can poll it whether or not loading was needed.
        if (m_IsLoadCompleted) return;
        StartCoroutine(LoadStepInfoImage(gachaControlIdList, gachaInfoImageList));
    }

    /// <summary>
    /// 詳細画像の設定
    /// </summary>
    public void SetGachaControlId(string gachaControlId)
    {
        // class 毎のSpriteのロードが完了しているか
        m_CurrentGachaControlId = gachaControlId;
        // Works only after loading has stored this id. Otherwise the error is logged and the image
        // keeps its previous sprite.
        if (m_InfoSprites.ContainsKey(m_CurrentGachaControlId))
        {
            m_InfoImage.sprite = m_InfoSprites[m_CurrentGachaControlId];
        }
        else
        {
            m_BaseDebug.LogErrorFormat("画像が格納されていません!! id:{0}", m_CurrentGachaControlId);
        }
    }

    /// <summary>
    /// ガチャ詳細シーン破棄時の処理
    /// </summary>
    public override void AllDestroyGameObjectAndCtrl()
    {
        // Each cached sprite, including any placeholder entries, is passed to
        // MemUtil.SafeReleaseSprite.
        var infoKeyList = new List<string>(m_InfoSprites.Keys);
        
        for(int i = 0; i < infoKeyList.Count; i++)
        {
            MemUtil.SafeReleaseSprite(m_InfoSprites[infoKeyList[i]]);
        }

        // An empty cache makes the next Init reload every image unless its list is also empty.
        m_InfoSprites.Clear();
    }
}
