/// <summary>
/// Global static registry that makes one shared instance of each manager, UI controller and debug
/// menu reachable from anywhere. The scene manager shown here registers itself in its Awake and
/// reaches the other entries through this class. The reference fields stay null until something
/// assigns them. The three debug flags start false, and the pool controller is the only object
/// built when the class initializes.
/// </summary>
public static class SA {
	/// <summary>
	/// Set by SQManager.Awake; SQManager's own title-return, forced-load and retry paths call back
	/// into scene loading through this field.
	/// </summary>
	public static SQManager									m_SQManager;
	public static CommonCanvasCtrl							m_CommonCanvasCtrl;
	public static HeaderCtrl								m_HeaderCtrl;
	public static WebViewCtrl								m_WebViewCtrl;
	/// <summary>
	/// ChangeSQ checks this for null before calling Init, so a scene change can run before the icon
	/// pool is registered.
	/// </summary>
	public static cItemIconPoolManager						m_ItemIconPoolCtrl;
	public static FontManager								m_FontManager;
	public static APILoadingCtrl							m_APILoadingCtrl;
	public static ChangeViewLoadingCtrl						m_ChangeViewLoadingCtrl;
	public static TipLoadingCtrl							m_TipLoadingCtrl;
	public static CommonDialogCtrl							m_CommonDialogCtrl;
	public static APIErrorDialogCtrl						m_APIErrorDialogCtrl;
	/// <summary>
	/// Scene changes call AllStop on it and then poll IsRunningQueue, waiting until queued bundle
	/// work has drained before a single-mode load.
	/// </summary>
	public static AssetBundleManager						m_AssetBundleManager;
	public static Adx2Installer								m_Adx2Installer;
	public static PhotonNetworkCtrl							m_PhotonNetworkCtrl;
	public static SoundManagerCtrl							m_SoundManagerCtrl;
	public static Adx2Manager								m_Adx2Manager;
	public static CommonMenuCtrl							m_CommonMenuCtrl;
	public static FPSMemoryCtrl								m_FPSMemoryCtrl;
	public static BattleDebugMenuCtrl						m_BattleDebugMenuCtrl;
	public static BattleQuestDebugMenuCtrl					m_BattleQuestDebugMenuCtrl;
	/// <summary>
	/// The three debug flags below start false and only change when other code sets them.
	/// </summary>
	public static bool										m_NoCountGachaDebugFlg = false;
	public static bool										m_AlwaysReturnWhenGiftingDebugFlg = false;
	public static bool										m_DropProbabilityUpDebugFlg = false;
	public static BattleDebugParam							m_BattleDebugParam;
	public static CoopDebugMenuCtrl							m_CoopDebugMenuCtrl;
	public static EmoteDebugMenuCtrl						m_EmoteDebugMenuCtrl;
	public static AssetBundleDebug							m_AssetBundleDebug;
	public static ResidentResourceManager					m_ResidentResourceManager;
	public static ADVDebugMenuCtrl							m_ADVDebugMenuCtrl;
	public static SendPresentDebugCtrl						m_SendPresentDebugCtrl;
	public static cSendNoticeDebugCtrl						m_SendNoticeDebugCtrl;
	public static SwitchServerDebugMenuCtrl					m_SwitchServerDebugMenuCtrl;	// サーバー切り替え
	public static CharaExpDebugMenuCtrl						m_CharaExpDebugMenuCtrl;
	public static SetCharaLevelDebugMenuCtrl				m_SetCharaLevelDebugMenuCtrl;
	public static SetAccessoryLevelDebugMenuCtrl			m_SetAccessoryLevelDebugMenuCtrl;
	public static SetRequestCtrl							m_SetRequestCtrl;				// リクエストクリア
	public static SetDailyMissionDebugMenuCtrl				m_SetDailyMissionDebugMenuCtrl;	// デイリーミッション
	public static AchievementDebugCtrl						m_AchievementDebugCtrl;
	public static GachaBoxResetDebugCtrl					m_GachaBoxResetDebugCtrl;
	public static GachaBoxAdjustmentDebugCtrl				m_GachaBoxAdjustmentDebugCtrl;	// ガチャの確率調整
	public static CharaFatigueDebugCtrl						m_CharaFatigueDebugCtrl;
	public static CharaLeftDebugCtrl						m_CharaLeftDebugCtrl;
	public static CharaVoiceDebugCtrl						m_CharaVoiceDebugCtrl;
	public static EventPointDebugCtrl						m_EventPointDebugCtrl;
	public static SetOpenQuestDebugCtrl						m_SetOpenQuestDebugCtrl;
	public static DebugMenuCtrl								m_DebugMenuCtrl;
	public static AssetBundleDebugLogList					m_AssetBundleDebugLog;
	public static AndroidBackKeyCtrl						m_AndroidBackKeyCtrl;			// バックキーを制御する
	public static ThreadManager								m_ThreadManager;
	public static TutorialManager							m_TutorialManager;
	public static HadoopLogManager							m_HadoopLogManager;
	/// <summary>
	/// Created at class initialization rather than assigned later, so ChangeSQ can call
	/// CountDownPoolItems on every scene change without checking for null.
	/// </summary>
	public static PoolDictionaryCtrl						poolDictionaryCtrl = new PoolDictionaryCtrl();
}
