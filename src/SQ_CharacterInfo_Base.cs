/*
 * Holds the references every character-info page shares, plus the hooks a page may override. Each
 * hook does nothing here and gives the neutral answer: true for the controller check and the story
 * list, false for the back-key lock. The three setup methods only copy their arguments into
 * protected fields. They must run before any override that reads those fields, because nothing
 * here checks for null.
 */
using UnityEngine;

/// <summary>
/// キャラクター情報画面の各ページの基底クラス.
/// SQ_CharacterInfoCtrl が子から集めて、共有コントローラーを渡し、モードごとに呼び出す.
/// </summary>
public class SQ_CharacterInfo_Base : MonoBehaviour
{
	/** デバッグクラス */
	protected BaseDebug m_BaseDebug = new BaseDebug();

	/** 画面共有の状態 */
	protected CharacterInfo_Common m_CharacterInfo_Common;

	/// <summary>
	/// Filled only by Initialize, so they stay null until it runs. An override that reads them in
	/// OnUpdate before then would throw.
	/// </summary>
	protected HeaderCtrl m_HeaderCtrl;
	protected CharacterInfoLayerCtrl m_CharacterInfoLayerCtrl;
	protected CharacterInfoDialogParent m_characterInfoDialogParent;
	protected CharacterViewMessageCtrl m_CharacterViewMessageCtrl;
	protected CharacterInfoBoardCtrl m_CharacterInfoBoardCtrl;
	protected CharacterInfoUnderLeftObjects m_CharacterInfoUnderLeftObjects;

	/// <summary>
	/// Filled only by Setup_CommonUi. Initialize does not touch them, so a page may have one group
	/// set and not the other.
	/// </summary>
	protected EmoteCtrl m_EmoteCtrl;
	protected EmoteRenderImageCtrl m_EmoteRenderImageCtrl;
	protected EmoteVoiceSynchronicity m_EmoteVoiceSynchronicity;
	protected EmoteVoiceParameter m_EmoteVoiceParameter;

	/** 画面共有の状態を受け取る */
	public void Setup_CharacterInfo_Common(CharacterInfo_Common common)
	{
		m_CharacterInfo_Common = common;
	}

	/** 共有コントローラーを受け取る */
	public void Initialize(HeaderCtrl headerCtrl, CharacterInfoBGCtrl bgCtrl, CharacterInfoLayerCtrl layerCtrl, CharacterInfoDialogParent dialogParent,
		CharacterViewMessageCtrl messageCtrl, CharacterInfoBoardCtrl boardCtrl, CharacterInfoUnderLeftObjects underLeftObjects)
	{
		m_HeaderCtrl = headerCtrl;
		m_CharacterInfoLayerCtrl = layerCtrl;
		m_characterInfoDialogParent = dialogParent;
		m_CharacterViewMessageCtrl = messageCtrl;
		m_CharacterInfoBoardCtrl = boardCtrl;
		m_CharacterInfoUnderLeftObjects = underLeftObjects;
	}

	/** キャラクター表示まわりを受け取る */
	public void Setup_CommonUi(EmoteCtrl emoteCtrl, EmoteRenderImageCtrl emoteRenderImageCtrl, EmoteVoiceSynchronicity emoteVoiceSynchronicity, EmoteVoiceParameter emoteVoiceParameter)
	{
		m_EmoteCtrl = emoteCtrl;
		m_EmoteRenderImageCtrl = emoteRenderImageCtrl;
		m_EmoteVoiceSynchronicity = emoteVoiceSynchronicity;
		m_EmoteVoiceParameter = emoteVoiceParameter;
	}

	/** 子のゲームオブジェクトとコントローラーの破棄 */
	public virtual void AllDestroyGameObjectAndCtrl() {}

	/** コントローラーがそろっているか */
	public virtual bool IsNullCheckController() { return true; }

	/** 毎フレームの更新 */
	public virtual void OnUpdate(CharacterInfo_Common.MODE mode) {}

	/** キャラクター情報ロード開始 */
	public virtual void CharacterInfoLoadInit() {}

	/// <summary>
	/// Hooks of the gift flow, which do nothing by default. A page that has no part in gifting
	/// leaves them as they are.
	/// </summary>
	public virtual void CharacterGiftGiftingApiLoop() {}

	public virtual void CharacterGiftRenditionOpenInit() {}

	public virtual void CharacterGiftCloseLoop() {}

	/** ストーリー一覧を開く。false で後のページを開かない */
	public virtual bool CharacterStoryListOpenInit() { return true; }

	/** 戻るキーを止めるか */
	public virtual bool AndroidBackKeyLock() { return false; }
}
