/*
 * Startup scene: it makes each resident manager a scene root and marks it DontDestroyOnLoad so it
 * outlives scene loads, then loads the server definition and requests the logo scene.
 */
using UnityEngine;

/// <summary>
/// 起動画面（SQ.INTRO）。シーンに置いた常駐オブジェクト（それぞれ Awake で SA に登録される）を
/// シーンをまたいで残し、接続先（保存されたサーバー種別）を読んでロゴ画面を読み込む
/// </summary>
public class SQ_IntroCtrl : MonoBehaviour
{
	// 常駐オブジェクト（この順に起きる）
	[SerializeField] private SQManager				m_SQManager;
	[SerializeField] private CommonCanvasCtrl		m_CommonCanvasCtrl;
	[SerializeField] private ThreadManager			m_ThreadManager;
	[SerializeField] private AssetBundleManager		m_AssetBundleManager;
	[SerializeField] private Adx2Installer			m_Adx2Installer;
	[SerializeField] private Adx2Manager			m_Adx2Manager;
	[SerializeField] private SoundManagerCtrl		m_SoundManagerCtrl;
	[SerializeField] private FontManager			m_FontManager;
	[SerializeField] private ResidentResourceManager	m_ResidentResourceManager;
	[SerializeField] private HeaderCtrl				m_HeaderCtrl;
	[SerializeField] private WebViewCtrl			m_WebViewCtrl;
	[SerializeField] private cItemIconPoolManager	m_ItemIconPoolManager;
	[SerializeField] private ChangeViewLoadingCtrl	m_ChangeViewLoadingCtrl;
	[SerializeField] private APILoadingCtrl			m_APILoadingCtrl;
	[SerializeField] private TipLoadingCtrl			m_TipLoadingCtrl;
	[SerializeField] private CommonDialogCtrl		m_CommonDialogCtrl;
	[SerializeField] private APIErrorDialogCtrl		m_APIErrorDialogCtrl;
	[SerializeField] private CommonMenuCtrl			m_CommonMenuCtrl;
	[SerializeField] private AndroidBackKeyCtrl		m_AndroidBackKeyCtrl;
	[SerializeField] private PhotonNetworkCtrl		m_PhotonNetworkCtrl;
	[SerializeField] private TutorialManager		m_TutorialManager;
	[SerializeField] private HadoopLogManager		m_HadoopLogManager;
	[SerializeField] private MiniCharaManagerCtrl	m_MiniCharaManagerCtrl;

	private void Start()
	{
		// The array order matches the field order; every field must be assigned in the scene,
		// because each entry is dereferenced.
		Component[] residents =
		{
			m_SQManager, m_CommonCanvasCtrl, m_ThreadManager, m_AssetBundleManager, m_Adx2Installer, m_Adx2Manager,
			m_SoundManagerCtrl, m_FontManager, m_ResidentResourceManager, m_HeaderCtrl, m_WebViewCtrl, m_ItemIconPoolManager,
			m_ChangeViewLoadingCtrl, m_APILoadingCtrl, m_TipLoadingCtrl, m_CommonDialogCtrl, m_APIErrorDialogCtrl,
			m_CommonMenuCtrl, m_AndroidBackKeyCtrl, m_PhotonNetworkCtrl, m_TutorialManager, m_HadoopLogManager,
			m_MiniCharaManagerCtrl,
		};
		foreach (Component resident in residents)
		{
			// Unity applies DontDestroyOnLoad only to root objects, so each object is detached
			// from its parent first; passing false keeps its local transform values.
			resident.transform.SetParent(null, false);
			DontDestroyOnLoad(resident.gameObject);
		}

		// The server definition is read before any other scene is requested.
		MemberProxy.LoadServerDefine();
		SA.m_SQManager.LoadAsync(SQManager.SQ.LOGO);
	}
}
