using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// チュートリアルの道具をまとめる（プレハブで各画面の下に作られ、SA に登録する）。
/// 案内窓、説明のスクロール、タップの指、報酬窓、画面タップを持ち、
/// マイページのチュートリアルではキャラのセリフと報酬を順番に出し、説明する UI を暗幕の前へ出す
/// </summary>
public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// チュートリアルの種類（値はサーバーの tutorial_progress のキー）
	/// </summary>
	public enum CATEGORY
	{
		NONE		= 0,
		QUEST		= 1,		// チュートリアルクエスト（10 で全部済み）
		EXCHANGER	= 2,		// 交換所の説明
		BATTLE		= 8001,		// 新規プレイヤーのバトルチュートリアル（99 で済み）
		MYPAGE		= 9001,		// マイページのチュートリアル（PROGRESS_MYPAGE）
	}

	/// <summary>
	/// マイページのチュートリアルの進み（CATEGORY.MYPAGE の値）
	/// </summary>
	public enum PROGRESS_MYPAGE
	{
		NONE			= 0,
		REWARD			= 1,	// 報酬の受け取り
		BATTLE			= 2,	// ミッション
		DAILY_MISSION	= 3,	// デイリーミッション
		GACHA			= 4,	// ガチャ
		CHARACTER		= 5,	// キャラ一覧
		ACCESSORY		= 6,	// アクセサリ
		REQUEST			= 7,	// 依頼
		FINISHED		= 99,	// 済み
	}

	/// <summary>
	/// マイページでキャラが話すセリフ
	/// </summary>
	public class MessageData
	{
		public int MotionId;		// エモートのモーション
		public string Message;		// セリフ
		public string VoiceKey;		// ボイス（無ければ空）
		public Vector3 Position;	// 吹き出しの位置
	}

	#region 定数
	// エモートのモーションID（chara_anime_mast の face）
	public const int EMOTE_MOTION_ID_NORMAL			= 1;
	public const int EMOTE_MOTION_ID_SMILE			= 2;
	public const int EMOTE_MOTION_ID_FAINT_SMILE	= 3;
	public const int EMOTE_MOTION_ID_DELIGHT		= 5;
	public const int EMOTE_MOTION_ID_FAINT_HAPPY1	= 7;
	public const int EMOTE_MOTION_ID_FAINT_HAPPY2	= 8;
	public const int EMOTE_MOTION_ID_FAINT_CONSENT	= 9;

	// タップの指をボタンからずらす量
	public static readonly Vector3 MYPAGE_COMMONMENU_BUTTON_OFFSET		= Vector3.zero;
	public static readonly Vector3 MYPAGE_DAILYMISSION_BUTTON_OFFSET	= Vector3.zero;
	public static readonly Vector3 MYPAGE_GACHA_BUTTON_OFFSET			= Vector3.zero;
	public static readonly Vector3 MYPAGE_MISSION_BUTTON_OFFSET			= Vector3.zero;
	public static readonly Vector3 MYPAGE_REQUEST_BUTTON_OFFSET			= Vector3.zero;
	public static readonly Vector3 COMMONMENU_ACCESSORY_BUTTON_OFFSET	= Vector3.zero;
	public static readonly Vector3 COMMONMENU_CHARACTER_BUTTON_OFFSET	= Vector3.zero;

	// セリフの吹き出しの位置
	public static readonly Vector3 MYPAGE_MESSAGE_DEFAULT_POS	= Vector3.zero;
	public static readonly Vector3 MYPAGE_MESSAGE_ACCESSORY_POS	= Vector3.zero;
	public static readonly Vector3 MYPAGE_MESSAGE_CHARACTER_POS	= Vector3.zero;
	public static readonly Vector3 MYPAGE_MESSAGE_REQUEST_POS	= Vector3.zero;

	// 「タップ」の文字の位置
	public static readonly Vector3 MYPAGE_TAP_MESSAGE_DEFAULT_POS		= Vector3.zero;
	public static readonly Vector3 MYPAGE_TAP_MESSAGE_COMMONMENU_POS	= Vector3.zero;
	public static readonly Vector3 MYPAGE_TAP_MESSAGE_GACHA_POS			= Vector3.zero;
	#endregion

	#region SerializeField
	[SerializeField]
	private TutorialGuideWindowCtrl m_GuideWindow = null;
	[SerializeField]
	private TutorialScrollCtrl m_ScrollWindow = null;
	[SerializeField]
	private TutorialTapIcon m_TutorialTapIcon = null;
	[SerializeField]
	private RectTransform m_TutorialMiniTapIcon = null;
	[SerializeField]
	private RectTransform m_TutorialDangerIcon = null;
	[SerializeField]
	private RectTransform m_TutorialDashIcon = null;
	[SerializeField]
	private RectTransform m_TutorialVirtualPadIcon = null;
	[SerializeField]
	private TutorialRewardWindowCtrl m_TutorialRewardWindowCtrl = null;
	[SerializeField]
	private TutorialTouchScreenCtrl m_TutorialTouchScreenCtrl = null;
	/// <summary>
	/// 暗幕の前へ出す UI の表示順
	/// </summary>
	[SerializeField]
	private int m_FrontSortingOrder = 100;
	#endregion

	private readonly Queue<MessageData> m_Messages = new Queue<MessageData>();
	private readonly Queue<RewardBase> m_Rewards = new Queue<RewardBase>();

	public TutorialGuideWindowCtrl GuideWindow { get { return m_GuideWindow; } }
	public TutorialScrollCtrl ScrollWindow { get { return m_ScrollWindow; } }
	public TutorialTapIcon TutorialTapIcon { get { return m_TutorialTapIcon; } }
	public RectTransform TutorialMiniTapIcon { get { return m_TutorialMiniTapIcon; } }
	public RectTransform TutorialDangerIcon { get { return m_TutorialDangerIcon; } }
	public RectTransform TutorialDashIcon { get { return m_TutorialDashIcon; } }
	public RectTransform TutorialVirtualPadIcon { get { return m_TutorialVirtualPadIcon; } }
	public TutorialRewardWindowCtrl TutorialRewardWindowCtrl { get { return m_TutorialRewardWindowCtrl; } }
	public TutorialTouchScreenCtrl TutorialTouchScreenCtrl { get { return m_TutorialTouchScreenCtrl; } }

	private void Awake()
	{
		SA.m_TutorialManager = this;
	}

	#region 説明のスクロール
	/// <summary>
	/// その種類の説明ページを読み込んで開く
	/// </summary>
	public void InitScrollWindow(CATEGORY a_Category)
	{
		m_ScrollWindow.Init(tutorial_outgame_mast_Proxy.GetTutorialsByCategoryId((int)a_Category));
	}

	/// <summary>
	/// 説明を読み終えて閉じたか
	/// </summary>
	public bool IsFinishedScrollTutorial()
	{
		return m_ScrollWindow.IsLoadCompleted() && m_ScrollWindow.IsClose();
	}
	#endregion

	#region マイページ
	/// <summary>
	/// マイページのチュートリアルを始める（セリフと報酬を空にし、指と画面タップを隠す）
	/// </summary>
	public void InitWithMyPage()
	{
		m_Messages.Clear();
		m_Rewards.Clear();
		if (m_TutorialTapIcon != null)
		{
			m_TutorialTapIcon.SetActive(false);
		}
		if (m_TutorialTouchScreenCtrl != null)
		{
			m_TutorialTouchScreenCtrl.SetActive(false);
		}
	}

	public void AddMessageWithMyPage(int a_MotionId, string a_Message, Vector3 a_Position)
	{
		AddMessageWithMyPage(a_MotionId, a_Message, string.Empty, a_Position);
	}

	public void AddMessageWithMyPage(int a_MotionId, string a_Message, string a_VoiceKey, Vector3 a_Position)
	{
		m_Messages.Enqueue(new MessageData { MotionId = a_MotionId, Message = a_Message, VoiceKey = a_VoiceKey, Position = a_Position });
	}

	public bool IsExistNextMessageWithMyPage()
	{
		return m_Messages.Count > 0;
	}

	/// <summary>
	/// 残りのセリフの数
	/// </summary>
	public int GetMessageCount()
	{
		return m_Messages.Count;
	}

	public MessageData GetNextMessageWithMyPage()
	{
		return m_Messages.Dequeue();
	}

	public void AddRewardWithMyPage(RewardBase a_Reward)
	{
		m_Rewards.Enqueue(a_Reward);
	}

	public bool IsExistNextRewardWithMyPage()
	{
		return m_Rewards.Count > 0;
	}

	public RewardBase GetNextRewardMyPage()
	{
		return m_Rewards.Dequeue();
	}

	/// <summary>
	/// UI を暗幕の前へ出す
	/// </summary>
	public void AddCanvasWithMyPage(params GameObject[] a_Objects)
	{
		for (int i = 0; i < a_Objects.Length; i++)
		{
			AddCanvas(a_Objects[i]);
		}
	}

	/// <summary>
	/// ボタンを暗幕の前へ出し、押せるようにする
	/// </summary>
	public void AddCanvasButtonWithMyPage(GameObject a_Button)
	{
		AddCanvas(a_Button);
		if (a_Button.GetComponent<GraphicRaycaster>() == null)
		{
			a_Button.AddComponent<GraphicRaycaster>();
		}
	}

	/// <summary>
	/// 暗幕の前へ出した UI を戻す
	/// </summary>
	public void RemoveCanvasWithMyPage(params GameObject[] a_Objects)
	{
		for (int i = 0; i < a_Objects.Length; i++)
		{
			RemoveCanvas(a_Objects[i]);
		}
	}

	/// <summary>
	/// 共通メニューを開くときに、前へ出していたボタンを戻す
	/// </summary>
	public void RemoveCanvasWithCommonMenu(GameObject a_Button)
	{
		RemoveCanvas(a_Button);
	}
	#endregion

	private void AddCanvas(GameObject a_Object)
	{
		Canvas canvas = a_Object.GetComponent<Canvas>();
		if (canvas == null)
		{
			canvas = a_Object.AddComponent<Canvas>();
		}
		canvas.overrideSorting = true;
		canvas.sortingOrder = m_FrontSortingOrder;
	}

	private void RemoveCanvas(GameObject a_Object)
	{
		if (a_Object == null)
		{
			return;
		}
		GraphicRaycaster raycaster = a_Object.GetComponent<GraphicRaycaster>();
		if (raycaster != null)
		{
			Destroy(raycaster);
		}
		Canvas canvas = a_Object.GetComponent<Canvas>();
		if (canvas != null)
		{
			Destroy(canvas);
		}
	}
}
