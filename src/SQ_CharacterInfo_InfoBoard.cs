/*
 * Drives the top page through the shared mode in CharacterInfo_Common. CHARACTER_INFO_OPEN_INIT
 * marks the top as the current page, fills the board from SVO.on_view_chara and opens the board
 * and the lower-left objects. OPEN_LOOP then waits for the board before handing over to
 * INPUT_WAIT_INIT. The page buttons and both cancels only write the mode; OnUpdate does the work
 * on a later frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラクター情報画面のトップ（情報の板）. 表示中のキャラの名前・レベル・親愛度を板に入れ、開いたら入力待ちにする.
/// 衣装・背景の選択を戻るキーで取り消すとトップに戻る. 板のボタンでビュー・ギフト・ストーリー一覧へ進む.
/// </summary>
public class SQ_CharacterInfo_InfoBoard : SQ_CharacterInfo_Base
{
	[SerializeField]
	private Text m_CharaNameText;

	[SerializeField]
	private Text m_LevelText;

	[SerializeField]
	private Text m_TrustLevelText;

	[SerializeField]
	private ButtonCtrl m_ViewButtonCtrl;

	[SerializeField]
	private ButtonCtrl m_GiftButtonCtrl;

	[SerializeField]
	private ButtonCtrl m_StoryButtonCtrl;

	/// <summary>
	/// Each button only names its target mode. Whether a tap counts is decided in OnPageButton, not
	/// here.
	/// </summary>
	public override void CharacterInfoLoadInit()
	{
		m_ViewButtonCtrl.SetOnPointerClickCallback(() => OnPageButton(CharacterInfo_Common.MODE.CHARACTER_VIEW_OPEN_INIT));
		m_GiftButtonCtrl.SetOnPointerClickCallback(() => OnPageButton(CharacterInfo_Common.MODE.CHARACTER_GIFT_LOAD_INIT));
		m_StoryButtonCtrl.SetOnPointerClickCallback(() => OnPageButton(CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_LOAD_INIT));
	}

	/// <summary>トップで入力待ちの時だけ、ボタンのページ（ビュー・ギフト・ストーリー一覧）へ進む</summary>
	private void OnPageButton(CharacterInfo_Common.MODE a_Mode)
	{
		// A tap is dropped unless all three hold: the screen waits for input, no other tap holds
		// the lock, and the top page is current. So taps during the board's opening
		// (CHARACTER_INFO_OPEN_LOOP) are ignored.
		if (m_CharacterInfo_Common.mode != CharacterInfo_Common.MODE.INPUT_WAIT_LOOP || m_CharacterInfo_Common.clickLock
			|| m_CharacterInfo_Common.sceneMovemode != CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_INFO)
		{
			return;
		}
		// The lock is set before the mode changes, so a second tap in the same frame fails the
		// check above. Nothing in this class clears it.
		m_CharacterInfo_Common.clickLock = true;
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_DECIDE);
		m_CharacterInfo_Common.mode = a_Mode;
	}

	/// <summary>キャラの情報を板に入れる</summary>
	public void CharacterInfoLoadLoop()
	{
		// The name is skipped when the master record is missing. Level and trust are written
		// either way. Each text may be unassigned, hence the null checks.
		var chara = SVO.on_view_chara;
		if (m_CharaNameText != null && chara.m_chara_mast_VO != null) m_CharaNameText.text = chara.m_chara_mast_VO.chara_name;
		if (m_LevelText != null) m_LevelText.text = chara.level.ToString();
		if (m_TrustLevelText != null) m_TrustLevelText.text = chara.trust_level.ToString();
	}

	public override void OnUpdate(CharacterInfo_Common.MODE mode)
	{
		switch (mode)
		{
			case CharacterInfo_Common.MODE.CHARACTER_INFO_OPEN_INIT:
				// Resetting the move mode here lets OnPageButton accept taps again once the board
				// is open, for example after returning from the story list.
				m_CharacterInfo_Common.sceneMovemode = CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_INFO;
				// 戻ってきた時（ギフトで親愛度が上がった後など）も今の値を入れ直す
				CharacterInfoLoadLoop();
				m_CharacterInfoBoardCtrl.ChangeInformation(CharacterInfoBoardCtrl.StatusType.Info);
				m_CharacterInfoBoardCtrl.OpenRq();
				m_CharacterInfoUnderLeftObjects.MakeCharacterInformation();
				m_CharacterInfoUnderLeftObjects.ChangeInformation(CharacterInfoUnderLeftObjects.DisplayType.Info);
				m_CharacterInfoUnderLeftObjects.OpenRq();
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_INFO_OPEN_LOOP;
				break;

			case CharacterInfo_Common.MODE.CHARACTER_INFO_OPEN_LOOP:
				// 板が開き切ったら入力待ち
				if (!m_CharacterInfoBoardCtrl.IsOpen()) break;
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.INPUT_WAIT_INIT;
				break;
		}
	}

	/// <summary>衣装の選択を取り消してトップに戻る</summary>
	public void OnCancelCostumeButton()
	{
		ReturnTop();
	}

	/// <summary>背景の選択を取り消してトップに戻る</summary>
	public void OnCancelBackgroundButton()
	{
		ReturnTop();
	}

	/// <summary>
	/// Both cancels only rewind the mode. The CHARACTER_INFO_OPEN_INIT case of OnUpdate then
	/// refills the texts and reopens the board.
	/// </summary>
	private void ReturnTop()
	{
		m_CharacterInfo_Common.sceneMovemode = CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_INFO;
		m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_INFO_OPEN_INIT;
	}
}
