/*
 * Shows one gacha group on screen: its featured character image, its spin buttons, the
 * remaining-spin counter and the countdown to its end. LoadGachaImage must run first; it loads
 * each listed gacha's top image one at a time, from local storage or a download, into a sprite
 * cache keyed by gacha_control_id, and rewrites the local cache index. Init then takes a group,
 * shows its cached sprite and rebuilds the buttons. Button presses are forwarded to the callback
 * from SetGachaButtonCallBack, and Update rechecks every deadline once a minute, raising
 * IsUpdateGacha when one has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The UI panel for a single gacha group; the same instance is reused across groups by calling Init
/// again.
/// </summary>
public class GachaContent : BaseUI
{
	[SerializeField, Header("コンテンツの目玉キャライメージ")]
	private Image m_ContentCharaImage;

	[SerializeField, Header("コンテンツの目玉キャライメージのCanvasGroup")]
	private CanvasGroup m_CharaCanvasGroup = null;
	/// <summary>
	/// MakeGachaButtons and GetButtonParent index this array with (int)buttonType, so each button
	/// type's enum value must be a valid index here.
	/// </summary>
	[SerializeField, Header("ボタンを格納する親オブジェクト[0:共通 1:金貨 2:銀貨 3:銅貨 4:銅貨連続 5:イベント 6:イベント連続 7:イベント3ボタン 8:BOXガチャではないチケットガチャ]")]
	private Transform[] m_GachaButtonGrids = new Transform[9];

	public CanvasGroup CharaCanvasGroup
	{
		get { return m_CharaCanvasGroup; }
	}

	[SerializeField, Header("ボタンオブジェクト")]
	private GameObject m_GachaButtonPrefab;

	[SerializeField, Header("ボタンの親オブジェクト")]
	private RectTransform m_GachaButtonGridsParent;
	public RectTransform GachaButtonGridsParent
	{
		get { return m_GachaButtonGridsParent; }
	}

	[SerializeField, Header("金貨が1連とN連両方ある場合の親オブジェクト")]
	private Transform m_GachaButtonMultiGoldGrid = null;

	[SerializeField, Header("輝桜石が1連とN連両方ある場合の親オブジェクト")]
	private Transform m_GachaButtonMultiSilverGrid = null;

	[SerializeField, Header("BOXガチャではない1連とN連両方ある場合の親オブジェクト")]
	private Transform m_NotBoxGachaButtonMultiTicketGrid = null;

	[SerializeField, Header("IPhoneX対応用")]
	private Material m_UIHorizontalAlphaGradation;

	private readonly float IPHONEX_GACHA_BUTTON_GRID_POSY_OFFSET = 22.0f;

	[SerializeField, Header("残り回数の親オブジェクト")]
	private GameObject m_RemainSpinParent;

	[SerializeField, Header("残り回数")]
	private Text m_RemainSpinText;

	[SerializeField, Header("ステップ数を管理しているオブジェクト")]
	private GameObject m_GachaStepInfoObject = null;

	[SerializeField, Header("Boxの抽選箱・ボタン周りを管理しているオブジェクト")]
	private GameObject m_GachaBoxInfoObject = null;

	[SerializeField, Header("ガチャの残り時間を表示するテキスト")]
	private Text m_GachaLimitTimeText = null;

	[SerializeField, Header("画像取得失敗時の仮画像")]
	private Sprite m_NonSprite;

	private bool m_IsGachaImageLoadCompleted = false;
	public bool IsGachaImageLoadCompleted
	{
		get { return m_IsGachaImageLoadCompleted; }
	}

	private int m_ButtonTypeCount = 0;
	private string m_GachaLimitDaysString = string.Empty;
	private string m_GachaLimitHoursString = string.Empty;
	private string m_GachaLimitMinutesString = string.Empty;
	private string m_GachaSpinLimitString = string.Empty;
	private float m_GachaStepInfoSingleButtonPosition = 0;
	private float m_GachaStepInfoMultiButtonPosition = 0;
	private float m_GachaStepInfoSingleButtonActiveRemainPosition = 0;
	private float m_GachaStepInfoMultiButtonActiveRemainPosition = 0;
	/// <summary>
	/// Two y positions for the remaining-spin counter, picked by whether m_ButtonTypeCount is at
	/// least 2.
	/// </summary>
	private const float REMAIN_COUNT_SINGLE_BUTTON_TYPE_POSITION = 243.2f;
	private const float REMAIN_COUNT_MULTI_BUTTON_TYPE_POSITION = 343.3f;
	/// <summary>
	/// Seconds summed in Update; each time it reaches 60 it goes back to 0 and m_UpdateMinutes is
	/// incremented.
	/// </summary>
	private float m_ElapseTime = 0.0f;
	/// <summary>
	/// Whole minutes counted since SetupRemainTime; UpdateRemainTime subtracts them from the
	/// remaining time it computes.
	/// </summary>
	private int m_UpdateMinutes = 0;
	/// <summary>
	/// Set by UpdateRemainTime when any tracked deadline has passed, and cleared only by Init.
	/// </summary>
	private bool m_IsUpdateGacha = false;
	private List<GachaButtonCtrl> m_GachaButtonCtrlList = new List<GachaButtonCtrl>();
	private List<GachaButtonStruct> m_GachaButtonStructList = new List<GachaButtonStruct>();
	/// <summary>
	/// Called with the current group, the pressed button's struct and the button's spin flag; the
	/// per-button lambda in CreateGachaButton reads this field at click time, so setting it later
	/// still affects buttons that already exist.
	/// </summary>
	private Action<GachaGroupVO, GachaButtonStruct, bool> m_GachaButtonCallBack = null;
	private GachaGroupVO m_GachaGroupVO = null;
	/// <summary>
	/// While true, the per-button lambdas drop presses; Init clears it.
	/// </summary>
	private bool m_ClickLockGachaButton = false;
	/// <summary>
	/// Filled during image loading and read by Init; every sprite in it is released in
	/// AllSpriteRelease.
	/// </summary>
	private Dictionary<string, Sprite> m_CharaImageDictionary = new Dictionary<string, Sprite>();
	private BaseDebug m_BaseDebug = new BaseDebug();

	public bool IsUpdateGacha
	{
		get { return m_IsUpdateGacha; }
	}

	public void SetGachaButtonCallBack(Action<GachaGroupVO, GachaButtonStruct, bool> gachaButtonCallBack)
	{
		m_GachaButtonCallBack = gachaButtonCallBack;
	}

	private bool IsActiveSilverGachaButton()
	{
		for (int i = 0; i < m_GachaButtonStructList.Count; ++i)
		{
			if (m_GachaButtonStructList[i].buttonType == GachaButtonType.SILVER_COIN_BUTTON)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Reports whether buttons share a combined grid: false for zero or one button, true for three
	/// or more, and for exactly two only when both have the same type (for example a gold single
	/// and a gold N-spin).
	/// </summary>
	private bool IsMultiSpinButton()
	{
		if (m_GachaButtonStructList.Count <= 1)
		{
			return false;
		}

		if (m_GachaButtonStructList.Count == 2)
		{
			return (m_GachaButtonStructList[0].buttonType == m_GachaButtonStructList[1].buttonType);
		}

		return true;
	}

	public GachaGroupVO GachaGroupVO
	{
		get { return m_GachaGroupVO; }
	}

	public void ClickLockGachaButton()
	{
		m_ClickLockGachaButton = true;
	}

	// Unityイベント ==============================================.

	protected override void Awake()
	{
		// Format strings and step-info positions are read from master data here, so they are ready
		// before Init formats any text or places the step info.
		base.Awake();

		m_GachaLimitDaysString = text_mast_Proxy.Get_string("GACHA_LIMIT_DAYS");
		m_GachaLimitHoursString = text_mast_Proxy.Get_string("GACHA_LIMIT_HOURS");
		m_GachaLimitMinutesString = text_mast_Proxy.Get_string("GACHA_LIMIT_MINUTES");
		m_GachaSpinLimitString = text_mast_Proxy.Get_string("GACHA_SPIN_LIMIT_COUNT");
		m_GachaStepInfoSingleButtonPosition = game_const_mast_Proxy.Get_float("GACHA_STEP_INFO_SINGLE_BUTTON_POSITION");
		m_GachaStepInfoMultiButtonPosition = game_const_mast_Proxy.Get_float("GACHA_STEP_INFO_MULTI_BUTTON_POSITION");
		m_GachaStepInfoSingleButtonActiveRemainPosition = game_const_mast_Proxy.Get_float("GACHA_STEP_INFO_SINGLE_BUTTON_ACTIVE_REMAIN_POSITION");
		m_GachaStepInfoMultiButtonActiveRemainPosition = game_const_mast_Proxy.Get_float("GACHA_STEP_INFO_MULTI_BUTTON_ACTIVE_REMAIN_POSITION");
	}

	protected override void Update()
	{
		base.Update();
		if (m_GachaGroupVO == null)
		{
			return;
		}

		// Nothing is timed unless the group shows its term, its current step is of type "Time", or
		// a step reset time is set.
		if (!m_GachaGroupVO.term_display && !m_GachaGroupVO.nowStepGacha.step_type.Equals("Time") &&
			m_GachaGroupVO.current_step_reset_timing <= 0)
		{
			return;
		}

		// Time passed beyond 60 s is dropped when the counter resets, so one minute is counted per
		// tick.
		m_ElapseTime += Time.smoothDeltaTime;
		if (m_ElapseTime >= 60.0f)
		{
			m_ElapseTime = 0;
			++m_UpdateMinutes;

			if (m_GachaGroupVO.term_display)
			{
				UpdateRemainTime(m_GachaLimitTimeText, m_GachaGroupVO.publish_todt);
			}
			if (m_GachaGroupVO.nowStepGacha.step_type.Equals("Time") && m_GachaGroupVO.current_step_reset_timing > 0)
            {
                // A null text means only the expiry flag can change; nothing is displayed for the
                // step reset.
                UpdateRemainTime(null, m_GachaGroupVO.current_step_reset_timing);
            }
            // The discount end is checked each minute as well, with only the expiry flag affected.
            var currentVO = m_GachaGroupVO.nowStepGacha;
            if (currentVO.isDiscountGacha)
                UpdateRemainTime(null, currentVO.discount_end_dt);   //割引時間終了
        }
	}

	public void LoadGachaImage(Action callback)
	{
		// Callers can poll IsGachaImageLoadCompleted, which stays false until the coroutine ends.
		m_IsGachaImageLoadCompleted = false;
		StartCoroutine(LoadGachaImageForWeb(callback));
	}

	//---------------------------------------------------------------------
	// URLからスプライトイメージをロードする
	//---------------------------------------------------------------------
	private IEnumerator LoadGachaImageForWeb(Action callback)
	{
		// If the list is empty, the method logs an error, marks loading as complete and runs the
		// callback without loading anything.
		if (SVO.m_GachaList == null || SVO.m_GachaList.Count <= 0)
		{
			new BaseDebug().LogError("ガチャ一覧が見つかりません");
			m_IsGachaImageLoadCompleted = true;
			if (callback != null)
			{
				callback();
			}
			yield break;
		}

		//今回取得したガチャのデータをキャッシュ
		var dataList = new List<LocalServerAssetData.LocalServerAssetSmallData>();
		// Entries are handled one after another because m_GachaControlId and m_IsLoaded are shared
		// with FinishLoadImage and the local-load lambda; the wait loop at the bottom of each pass
		// keeps a second load from starting early.
		for (int i = 0; i < SVO.m_GachaList.Count; i++)
		{
			//ガチャ管理ID
			m_GachaControlId = SVO.m_GachaList[i].gacha_control_id;
			//画像URL
			string url = SVO.m_SakashoAssetBaseUrl + SVO.m_GachaList[i].top_image_url;
			//画像のファイル名
			string imagePass = OutGameUtility.GetFileName(url);
			//最終更新日
			long updateTime = SVO.m_GachaList[i].data_update_time;
			// When the server's data_update_time is newer than this value, the image is downloaded
			// again instead of being read from local storage.
			long lastUpdateTime = SVO.m_GachaList[i].top_last_data_update_time;

			// Cleared for each entry; the loader that finishes sets it, which ends the wait loop
			// below.
			m_IsLoaded = false;

			//すでにキャッシュされているデータだった場合の処理
			var isSame = false;
			// A cached entry with the same id keeps its stored file name and has its time moved up
			// to the server's time. With no cache yet, an empty one sized to the gacha count is
			// made.
			if (SVO.m_GachaTopImageDatas != null)
			{

				for (int num = 0; num < SVO.m_GachaTopImageDatas.datas.Length; num++)
				{
					if (SVO.m_GachaTopImageDatas.datas[num].id == m_GachaControlId)
					{
						SVO.m_GachaTopImageDatas.datas[num].lastUpdateTime = updateTime;
						var id = SVO.m_GachaTopImageDatas.datas[num].id;
						var fileName = SVO.m_GachaTopImageDatas.datas[num].fileName;
						var time = SVO.m_GachaTopImageDatas.datas[num].lastUpdateTime;
						dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(id, fileName, time));
						isSame = true;
						break;
					}
				}
			}
			else
			{
				SVO.m_GachaTopImageDatas = new LocalServerAssetData(SVO.m_GachaList.Count);
			}


			// Entries not in the cache are recorded with the file name taken from the URL and the
			// server update time.
			if (!isSame)
			{
				dataList.Add(new LocalServerAssetData.LocalServerAssetSmallData(m_GachaControlId, imagePass, SVO.m_GachaList[i].data_update_time));
			}


			// The index entry has already been added, so a gacha whose sprite is already cached
			// stays in the saved file even though no load is done for it.
			if (m_CharaImageDictionary.ContainsKey(m_GachaControlId))
			{
				continue;
			}

			if (updateTime > lastUpdateTime)
			{
				//更新の必要があるのでダウンロード
				StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, imagePass, FinishLoadImage, true));
			}
			else
			{
				//ローカルファイルから読み込み
				ResourceUtil.LoadServerAssetImage(url, imagePass, "Server_Asset/Gacha/Top",
				(Texture2D texture) =>
				{
					//テクスチャが取得できている場合はダウンロードしない
					if (null != texture)
					{
						//画像取得処理
						Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
						// Dictionary.Add throws on a duplicate key; the ContainsKey check above,
						// together with loading one entry at a time, keeps each id from being
						// added twice.
						m_CharaImageDictionary.Add(m_GachaControlId, sprite);
						m_IsLoaded = true;
					}
					else
					{
						//画像ロード処理
						StartCoroutine(SA.m_AssetBundleManager.mfLoadFileFromWWW(url, imagePass, FinishLoadImage, true));
					}
				});
			}

			// Yields one frame at a time until the image or the placeholder has been stored.
			while (!m_IsLoaded)
			{
				yield return true;
			}
		}


		//キャッシュしたデータをファイルに書き出し
		if (SVO.m_GachaTopImageDatas != null)
		{
			// The entries gathered in this run are merged with the previous index, and the result
			// is written as JSON under "Server_Asset/Json" with the name "GachaTop".
			var transferDatas = OutGameUtility.SaveServerLocalData(dataList, SVO.m_GachaTopImageDatas.datas);
			SVO.m_GachaTopImageDatas = new LocalServerAssetData(transferDatas);
			LocalFileManager.WriteToJson(SVO.m_GachaTopImageDatas, "Server_Asset/Json", "GachaTop");
		}

		m_BaseDebug.LogFormat("ガチャ目玉画像読み込み完了 count:{0}", m_CharaImageDictionary.Count);
		m_IsGachaImageLoadCompleted = true;

		if (callback != null)
		{
			callback();
		}
	}

	//ガチャ管理ID
	private string m_GachaControlId = string.Empty;

	private bool m_IsLoaded = false;

	/// <summary>
	/// Download callback: with no bytes, or with an image whose re-encoded PNG is exactly as long
	/// as OutGameConst.questionMarkPNG, it stores m_NonSprite instead. Otherwise it stores a
	/// centred sprite and passes the raw bytes to the asset manager for the same local folder that
	/// the local-load path reads from.
	/// </summary>
	private void FinishLoadImage(string sFileName, AssetBundleManager.enStatus eStatus, byte[] bBytes)
	{
		if (bBytes == null)
		{
			m_IsLoaded = true;
			m_CharaImageDictionary.Add(m_GachaControlId, m_NonSprite);
			return;
		}

		Texture2D oTexture2D = OutGameUtility.GetTexture2DPlaneForWebImage(bBytes);
		byte[] bImageBytes = oTexture2D.EncodeToPNG();
		if (bImageBytes.Length == OutGameConst.questionMarkPNG.Length)
		{
			m_IsLoaded = true;
			m_CharaImageDictionary.Add(m_GachaControlId, m_NonSprite);
			return;
		}

		Sprite oSprite = Sprite.Create(oTexture2D,
			new Rect(0, 0, oTexture2D.width, oTexture2D.height), new Vector2(0.5f, 0.5f));
		m_CharaImageDictionary.Add(m_GachaControlId, oSprite);
		SA.m_AssetBundleManager.cbDownloadServerAsset_Server(sFileName, eStatus, bBytes, "Server_Asset/Gacha/Top");
		// The flag is set last so the waiting coroutine resumes only after the sprite is in the
		// dictionary.
		m_IsLoaded = true;
	}

	public void Init(GachaGroupVO a_GachaGroupVO, GachaBoxResponseVO boxResponseVO = null)
	{
		m_ClickLockGachaButton = false;
		m_IsUpdateGacha = false;
		m_GachaGroupVO = a_GachaGroupVO;

		// A missing sprite is only logged, and the image keeps whatever sprite it showed before.
		if (!m_CharaImageDictionary.ContainsKey(m_GachaGroupVO.gacha_control_id))
		{
			m_BaseDebug.LogErrorFormat("ガチャ目玉画像が見つかりません gacha_control_id:{0}", m_GachaGroupVO.gacha_control_id);
		}
		else
		{
			m_ContentCharaImage.sprite = m_CharaImageDictionary[m_GachaGroupVO.gacha_control_id];
		}

		// Every grid must be assigned, because GetComponent is called on each entry without a null
		// check.
		for (int i = 0; i < m_GachaButtonGrids.Length; ++i)
		{
			Image pImg = m_GachaButtonGrids[i].GetComponent<Image>();
			if (pImg != null)
				pImg.color = Color.white;
		}

		// The order matters: the button structs built here are read by CheckRemainCount and by
		// IsMakePaidManySpinButtonOnly inside SetRemainSpinCount.
		MakeGachaButtons(boxResponseVO);
		CheckRemainCount();
		SetRemainSpinCount(a_GachaGroupVO);
		SetupRemainTime();
	}

	/// <summary>
	/// Shows "remaining / max" for limited normal gachas, using the group-wide limit first and
	/// otherwise the step limit of a fixed gacha; all other gachas hide the counter.
	/// </summary>
	private void SetRemainSpinCount(GachaGroupVO a_GachaGroupVO)
	{
		if (a_GachaGroupVO.gacha_type.Equals("normal") && a_GachaGroupVO.max_time > 0)
		{
			//回数制限ありガチャの場合
			m_RemainSpinParent.SetActive(true);
			int maxSpinLimit = a_GachaGroupVO.max_time;
			int spinCount = a_GachaGroupVO.term_times;

			// Counts are turned into N-spin units with integer division, so times_n must not be
			// zero. Example: max_time 30, term_times 10, times_n 10 gives 3 and 1, so 2 of 3
			// remain.
			if (IsMakePaidManySpinButtonOnly())
			{
				//課金連続ガチャの場合は回数を複数回数まで繋げない
				maxSpinLimit = maxSpinLimit / a_GachaGroupVO.nowStepGacha.times_n;
				spinCount = spinCount / a_GachaGroupVO.nowStepGacha.times_n;
			}

			int remainCount = maxSpinLimit - spinCount;
			m_RemainSpinText.text = string.Format(m_GachaSpinLimitString, remainCount, maxSpinLimit);
		}
		else if (a_GachaGroupVO.gacha_type.Equals("normal") && a_GachaGroupVO.nowStepGacha.k_gacha_max_time > 0 && a_GachaGroupVO.nowStepGacha.isFixedGacha == true)
		{
			m_RemainSpinParent.SetActive(true);
			int maxSpinLimit = a_GachaGroupVO.nowStepGacha.k_gacha_max_time;
			int spinCount = a_GachaGroupVO.nowStepGacha.k_term_times;
			int remainCount = maxSpinLimit - spinCount;
			m_RemainSpinText.text = string.Format(m_GachaSpinLimitString, remainCount, maxSpinLimit);
		}
		else
		{
			//限定数回制限のないガチャ
			m_RemainSpinParent.SetActive(false);
		}
	}

	/// <summary>
	/// True only for a single paid button that is not a one-spin, or for two paid buttons of
	/// different types where neither is a one-spin.
	/// </summary>
	private bool IsMakePaidManySpinButtonOnly()
	{
		if (m_GachaButtonStructList == null || m_GachaButtonStructList.Count <= 0)
		{
			return false;
		}

		if (m_GachaButtonStructList.Count >= 3)
		{
			return false;
		}

		if (m_GachaButtonStructList.Count == 2)
		{
			if (m_GachaButtonStructList[0].buttonType == m_GachaButtonStructList[1].buttonType)
			{
				return false;
			}

			if (m_GachaButtonStructList[0].isOneSpin || m_GachaButtonStructList[1].isOneSpin)
			{
				return false;
			}

			if (!m_GachaButtonStructList[0].IsPaidGacha() || !m_GachaButtonStructList[1].IsPaidGacha())
			{
				return false;
			}

			return true;
		}

		return !m_GachaButtonStructList[0].isOneSpin && m_GachaButtonStructList[0].IsPaidGacha();
	}

	public override void AllDestroyGameObjectAndCtrl()
	{
		AllSpriteRelease();
	}

	/// <summary>
	/// Destroys the character image object and every button, and releases every cached sprite. The
	/// image and prefab references are also cleared here, so building buttons or showing images
	/// afterwards is not supported.
	/// </summary>
	private void AllSpriteRelease()
	{
		MemUtil.SafeReleaseSprite(m_ContentCharaImage);
		if (m_ContentCharaImage != null)
		{
			Destroy(m_ContentCharaImage.gameObject);
			m_ContentCharaImage.material = null;
			m_ContentCharaImage.sprite = null;
			m_ContentCharaImage = null;
		}

		m_UIHorizontalAlphaGradation = null;

		for (int i = 0; i < m_GachaButtonCtrlList.Count; i++)
		{
			if (m_GachaButtonCtrlList[i] != null)
			{
				Destroy(m_GachaButtonCtrlList[i].gameObject);
				m_GachaButtonCtrlList[i] = null;
			}
		}
		m_GachaButtonCtrlList.Clear();
		m_GachaButtonPrefab = null;

		List<string> keys = new List<string>(m_CharaImageDictionary.Keys);
		for (int i = 0; i < keys.Count; ++i)
		{
			MemUtil.SafeReleaseSprite(m_CharaImageDictionary[keys[i]]);
		}
		m_CharaImageDictionary.Clear();
	}

	/// <summary>
	/// Unlike AllSpriteRelease, this expects no null entries in the button list. It empties both
	/// lists and hides every grid so MakeGachaButtons starts from nothing.
	/// </summary>
	private void Reset()
	{
		for (int i = 0; i < m_GachaButtonCtrlList.Count; i++)
		{
			m_GachaButtonCtrlList[i].AllSpriteRelease();
			Destroy(m_GachaButtonCtrlList[i].gameObject);
			m_GachaButtonCtrlList[i] = null;
		}
		m_GachaButtonCtrlList.Clear();
		m_GachaButtonStructList.Clear();
		m_ButtonTypeCount = 0;

		m_GachaButtonMultiGoldGrid.gameObject.SetActive(false);
		m_GachaButtonMultiSilverGrid.gameObject.SetActive(false);
		m_NotBoxGachaButtonMultiTicketGrid.gameObject.SetActive(false);

		for (int i = 0; i < m_GachaButtonGrids.Length; i++)
		{
			m_GachaButtonGrids[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 中身の更新
	/// </summary>
	public void UpdateButtonDisplay()
	{
		for (int i = 0; i < m_GachaButtonCtrlList.Count; i++)
		{
			m_GachaButtonCtrlList[i].UpdateButtonDisplay();
		}
	}

	public void SetItemCurrencyIcon(Sprite sprite)
	{
		for (int i = 0; i < m_GachaButtonCtrlList.Count; i++)
		{
			m_GachaButtonCtrlList[i].SetGachaButtonCurrencyIcon(sprite);
		}
	}

	public void SetActiveAllGachaButton(bool enable)
	{
		for (int i = 0; i < m_GachaButtonCtrlList.Count; i++)
		{
			m_GachaButtonCtrlList[i].SetActiveGachaButton(enable);
		}
	}

	private void MakeGachaButtons(GachaBoxResponseVO boxResponseVO = null)
	{
		Reset();

		var gachaVO = m_GachaGroupVO.nowStepGacha;
		// The current step supplies the button types in display order, and each one becomes a
		// GachaButtonStruct.
		List<GachaButtonType> buttonTypeList = gachaVO.m_GachaButtonTypeList(m_GachaGroupVO);
		GachaButtonType preButtonType = GachaButtonType.UNDEFIND;
		for (int i = 0; i < buttonTypeList.Count; i++)
		{
			GachaButtonStruct buttonStruct = new GachaButtonStruct();
			buttonStruct.gachaVO = gachaVO;
			buttonStruct.buttonType = buttonTypeList[i];
			buttonStruct.isOneSpin = CheckGachaButtonOneSpin(gachaVO, preButtonType, buttonTypeList[i]);
			// For box gachas, the first button spins once, the second spins ten times and any
			// later one spins a hundred times. Example: remain_cnt 8 with three types builds only
			// ONE and TEN.
			if (boxResponseVO != null)
			{
				//残回数によって作るボタンの種類を限定する
				buttonStruct.isBoxGacha = true;
				buttonStruct.boxRemainCount = boxResponseVO.remain_cnt;
				if (i == 0)
				{
					buttonStruct.boxSpinType = GachaButtonStruct.BoxSpinButtonType.ONE;
				}
				else if (i == 1)
				{
					buttonStruct.boxSpinType = GachaButtonStruct.BoxSpinButtonType.TEN;
				}
				else
				{
					//残り回数が10回以下の場合作らない
					if (boxResponseVO.remain_cnt <= 10)
					{
						// Skipping here also leaves preButtonType unchanged for the next entry.
						continue;
					}
					buttonStruct.boxSpinType = GachaButtonStruct.BoxSpinButtonType.HUNDRED;
				}
			}
			m_GachaButtonStructList.Add(buttonStruct);
			preButtonType = buttonTypeList[i];
		}

		// This logs the number of types from the step, which can be more than the number of
		// structs after box skipping.
		m_BaseDebug.LogFormat("ガチャボタン数{0}", buttonTypeList.Count);

		if (gachaVO.step_disp)
		{
			m_GachaStepInfoObject.SetActive(true);
			// Two-row placement is used for three or more types, and also for a silver and gold
			// pair; otherwise one row.
			int activeStepInfoSize = (buttonTypeList.Count <= 2) ? 1 : 2;

			if (activeStepInfoSize == 1)
			{
				if (buttonTypeList.Count == 2)
				{
					if ((buttonTypeList[0] == GachaButtonType.SILVER_COIN_BUTTON && buttonTypeList[1] == GachaButtonType.GOLD_COIN_BUTTON) ||
						(buttonTypeList[0] == GachaButtonType.GOLD_COIN_BUTTON && buttonTypeList[1] == GachaButtonType.SILVER_COIN_BUTTON))
					{
						activeStepInfoSize = 2;
					}
				}
			}

			SetGachaStepInfoPosition(activeStepInfoSize);
		}
		else
		{
			m_GachaStepInfoObject.SetActive(false);
		}

		// Box gachas always show the box panel instead of the step info, whatever step_disp says.
		if (m_GachaGroupVO.gacha_type.Equals("box"))
		{
			m_GachaStepInfoObject.SetActive(false);
			m_GachaBoxInfoObject.SetActive(true);
		}
		else
		{
			m_GachaBoxInfoObject.SetActive(false);
		}


		// Every grid is hidden again, and MakeGachaButton activates only the parent each button is
		// placed in.
		for (int i = 0; i < m_GachaButtonGrids.Length; i++)
		{
			m_GachaButtonGrids[i].gameObject.SetActive(false);
		}

		CreateGachaButton();
	}

	/// <summary>
	/// With only single spins configured this is always true, and with only N-spins always false.
	/// When both exist, the first button of a run of equal types is the single spin: for [GOLD,
	/// GOLD] it gives true, then false.
	/// </summary>
	private bool CheckGachaButtonOneSpin(GachaVO gachaVO, GachaButtonType preType, GachaButtonType nowType)
	{
		if (gachaVO.count_one != 0 && gachaVO.count_n == 0)
		{
			return true;
		}

		if (gachaVO.count_one == 0 && gachaVO.count_n != 0)
		{
			return false;
		}

		return (preType != nowType);
	}

	/// <summary>
	/// Moves the remaining-spin counter vertically and keeps its x and z.
	/// </summary>
	private void SetRemainSpinPosition(GachaButtonType current, GachaButtonType next)
	{
		float position = (m_ButtonTypeCount >= 2) ? REMAIN_COUNT_MULTI_BUTTON_TYPE_POSITION : REMAIN_COUNT_SINGLE_BUTTON_TYPE_POSITION;
		m_RemainSpinParent.transform.localPosition = new Vector3
		(
			m_RemainSpinParent.transform.localPosition.x,
			position,
			m_RemainSpinParent.transform.localPosition.z
		);
	}

	/// <summary>
	/// Picks one of four y positions read in Awake, from the row count and from whether the
	/// remaining-spin counter is currently active.
	/// </summary>
	private void SetGachaStepInfoPosition(int gachaCount)
	{
		Vector3 localPosition = m_GachaStepInfoObject.transform.localPosition;
		if (gachaCount == 1)
		{
			if (m_RemainSpinParent.activeSelf)
			{
				localPosition.y = m_GachaStepInfoSingleButtonActiveRemainPosition;
			}
			else
			{
				localPosition.y = m_GachaStepInfoSingleButtonPosition;
			}
		}
		else
		{
			if (m_RemainSpinParent.activeSelf)
			{
				localPosition.y = m_GachaStepInfoMultiButtonActiveRemainPosition;
			}
			else
			{
				localPosition.y = m_GachaStepInfoMultiButtonPosition;
			}
		}
		m_GachaStepInfoObject.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Makes one button per struct, in list order, so m_GachaButtonCtrlList[i] matches
	/// m_GachaButtonStructList[i].
	/// </summary>
	private void CreateGachaButton()
	{
		if (m_GachaButtonStructList.Count <= 0)
		{
			return;
		}

		for (int i = 0; i < m_GachaButtonStructList.Count; i++)
		{
			GachaButtonCtrl button = MakeGachaButton(m_GachaButtonStructList[i]);
			m_GachaButtonCtrlList.Add(button);
			button.SetGachaButtonCallback((GachaButtonStruct buttonStruct, bool isGachaSpin) =>
			{
				// The group and lock are read when the button is pressed, not when the lambda is
				// created.
				if (m_GachaButtonCallBack != null && m_ClickLockGachaButton == false)
				{
					m_GachaButtonCallBack(m_GachaGroupVO, buttonStruct, isGachaSpin);
				}
			}
			);
		}

		//チケットガチャがチケットガチャ単発とチケットガチャ10連に日和った時の処理
		if (m_GachaButtonStructList.Count >= 2)
		{
			// Applies only when the first two buttons are a ticket single and a ticket multi and
			// both can currently spin; then every button moves out of grid 5.
			if (m_GachaButtonStructList[0].buttonType == GachaButtonType.GACHA_TICKET_BUTTON && m_GachaButtonStructList[1].buttonType == GachaButtonType.GACHA_TICKET_MANY_BUTTON
				&& m_GachaButtonCtrlList[0].canGachaSpin && m_GachaButtonCtrlList[1].canGachaSpin)
			{
				for (int i = 0; i < m_GachaButtonStructList.Count; i++)
				{
					if (m_GachaButtonStructList.Count == 3)
					{
						// With three buttons they go under the three-button parent on grid 7 and
						// switch to its layout; otherwise they go to grid 6.
						var box = m_GachaButtonGrids[7].GetComponent<GachaTicketThreeButtonParent>();
						m_GachaButtonCtrlList[i].gameObject.transform.SetParent(box.ParentTransform);
						m_GachaButtonCtrlList[i].SetBoxGachaButtonToThreeButtons();

					}
					else
					{
						m_GachaButtonCtrlList[i].gameObject.transform.SetParent(m_GachaButtonGrids[6]);
					}
				}


				if (m_GachaButtonStructList.Count == 3)
				{
					m_GachaButtonGrids[6].gameObject.SetActive(false);
					m_GachaButtonGrids[7].gameObject.SetActive(true);
				}
				else
				{
					m_GachaButtonGrids[6].gameObject.SetActive(true);
					m_GachaButtonGrids[7].gameObject.SetActive(false);
				}

				m_GachaButtonGrids[5].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Picking the parent may hide other grids; the chosen parent is then shown, and the prefab is
	/// instantiated under it and initialised with the group and struct.
	/// </summary>
	private GachaButtonCtrl MakeGachaButton(GachaButtonStruct buttonStruct)
	{
		Transform parent = SetParentActive(buttonStruct);
		parent.gameObject.SetActive(true);
		var gachaButton = PrefabHolder.InstantiatePrefabTo<GachaButtonCtrl>(m_GachaButtonPrefab, parent);
		gachaButton.gameObject.SetActive(true);
		gachaButton.Init(m_GachaGroupVO, buttonStruct);

		return gachaButton;
	}

	/// <summary>
	/// The loops for silver and gold make exactly one call, at index 2 and 1 respectively. Types
	/// without their own case hide the gold and silver grids, including the combined ones.
	/// </summary>
	private Transform SetParentActive(GachaButtonStruct buttonStruct)
	{
		Transform parent = m_GachaButtonGrids[0];

		switch (buttonStruct.buttonType)
		{
			case GachaButtonType.SILVER_COIN_BUTTON:
				for (int i = 0; i < m_GachaButtonGrids.Length; i++)
				{
					if (i == 2)
					{
						parent = GetButtonParent(GachaButtonType.SILVER_COIN_BUTTON, buttonStruct, m_GachaButtonMultiSilverGrid);
					}
				}
				break;
			case GachaButtonType.GOLD_COIN_BUTTON:
				for (int i = 0; i < m_GachaButtonGrids.Length; i++)
				{
					if (i == 1)
					{
						parent = GetButtonParent(GachaButtonType.GOLD_COIN_BUTTON, buttonStruct, m_GachaButtonMultiGoldGrid);
					}
				}
				break;
			case GachaButtonType.GACHA_TIKECT_NOT_BOX_BUTTON:
				parent = GetButtonParent(GachaButtonType.GACHA_TIKECT_NOT_BOX_BUTTON, buttonStruct, m_NotBoxGachaButtonMultiTicketGrid);
				break;
			default:
				// Both ticket types start in grid 5; CreateGachaButton may move them later.
				if (buttonStruct.buttonType == GachaButtonType.GACHA_TICKET_BUTTON || buttonStruct.buttonType == GachaButtonType.GACHA_TICKET_MANY_BUTTON)
				{
					parent = m_GachaButtonGrids[5];
				}
				else
				{
					parent = m_GachaButtonGrids[(int)buttonStruct.buttonType];
				}

				m_GachaButtonGrids[1].gameObject.SetActive(false);
				m_GachaButtonGrids[2].gameObject.SetActive(false);
				m_GachaButtonMultiGoldGrid.gameObject.SetActive(false);
				m_GachaButtonMultiSilverGrid.gameObject.SetActive(false);
				break;
		}

		return parent;
	}

	/// <summary>
	/// Only non-box gachas with a limit are affected. Example: max_time 10 and term_times 10 leave
	/// 0, so every button is disabled.
	/// </summary>
	private void CheckRemainCount()
	{
		if (m_GachaGroupVO.max_time <= 0)
		{
			return;
		}

		if (m_GachaGroupVO.gacha_type.Equals("box"))
		{
			return;
		}

		if (m_GachaGroupVO.max_time - m_GachaGroupVO.term_times <= 0)
		{
			for (int i = 0; i < m_GachaButtonCtrlList.Count; i++)
			{
				m_GachaButtonCtrlList[i].SetActiveGachaButton(false);
			}

			for (int i = 0; i < m_GachaButtonGrids.Length; ++i)
			{
				Image pImg = m_GachaButtonGrids[i].GetComponent<Image>();
				if (pImg != null)
					pImg.color = Color.white;
			}
		}
	}

	/// <summary>
	/// The minute counter starts again here, so remaining times are measured from this Init.
	/// </summary>
	private void SetupRemainTime()
	{
		m_ElapseTime = 0f;
		m_UpdateMinutes = 0;

		m_GachaLimitTimeText.gameObject.SetActive(m_GachaGroupVO.term_display);
		if (m_GachaLimitTimeText.gameObject.activeSelf)
		{
			UpdateRemainTime(m_GachaLimitTimeText, m_GachaGroupVO.publish_todt);
		}

		if (m_GachaGroupVO.nowStepGacha.step_type.Equals("Time") && m_GachaGroupVO.current_step_reset_timing != 0)
        {
            UpdateRemainTime(null, m_GachaGroupVO.current_step_reset_timing);
        }

	}

	/// <summary>
	/// Remaining time comes from TimeUtil, minus the minutes counted by Update. Once it goes below
	/// zero, the text (if any) shows 0 minutes and IsUpdateGacha is raised; exactly zero still
	/// shows 0 minutes without raising it.
	/// </summary>
	private void UpdateRemainTime(Text timeText, long timeStamp)
	{
		TimeSpan remainTime = TimeUtil.GetRemainTimeFromNowTime(timeStamp);
		remainTime = remainTime.Add(new TimeSpan(0, -m_UpdateMinutes, 0));

		if (remainTime.TotalMinutes < 0)
		{
			if (timeText != null)
			{
				timeText.text = string.Format(m_GachaLimitMinutesString, 0);
			}
			m_IsUpdateGacha = true;
			return;
		}

		if (timeText == null)
		{
			return;
		}

		// Only the largest whole unit is shown, truncated: 1 day 5 hours shows 1 day, 3 hours 40
		// minutes shows 3 hours, and 59 minutes shows 59 minutes.
		if (remainTime.TotalDays >= 1)
		{
			timeText.text = string.Format(m_GachaLimitDaysString, (int)remainTime.TotalDays);
			return;
		}

		if (remainTime.TotalHours >= 1)
		{
			timeText.text = string.Format(m_GachaLimitHoursString, (int)remainTime.TotalHours);
			return;
		}

		timeText.text = string.Format(m_GachaLimitMinutesString, (int)remainTime.TotalMinutes);
	}

	/// <summary>
	/// Places buttons in the shared multi grid when IsMultiSpinButton holds, and hides that type's
	/// own grid; otherwise it uses the type's own grid and hides the multi grid.
	/// </summary>
	private Transform GetButtonParent(GachaButtonType buttonType, GachaButtonStruct buttonStruct, Transform multiButtonGrid)
	{
		Transform parent = m_GachaButtonGrids[0];

		if (IsMultiSpinButton())
		{
			parent = multiButtonGrid;
			m_GachaButtonGrids[(int)buttonType].gameObject.SetActive(false);
		}
		else
		{
			parent = m_GachaButtonGrids[(int)buttonStruct.buttonType];
			multiButtonGrid.gameObject.SetActive(false);
		}

		return parent;
	}
}
