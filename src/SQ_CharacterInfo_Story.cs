/*
 * Lists the character's open stories and plays one in the adventure scene, all through the shared
 * mode. The list closes by closing the board, hiding the rows and going back to the top page. A
 * chosen story is described in SVO fields, then the mode goes ADV_INIT, ADV_WAIT, ADV_LOOP: load
 * the scene under the loading cover, start it, wait for its end. After that it returns to
 * CHARACTER_STORY_LIST_RETURN_ADV_OPEN_INIT. m_StoryList and m_StoryRows share indices, so a row's
 * index picks its story.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラクター情報画面のストーリー一覧のページ（SQ_CharacterInfoCtrl がページの一つとして持つ）.
/// 開放済みのストーリーを板に並べ、選んだものをアドベンチャーで再生する（既読は終了時に CsRead で送られる）.
/// </summary>
public class SQ_CharacterInfo_Story : SQ_CharacterInfo_Base
{
	[SerializeField]
	private GameObject m_StoryListObject;

	[SerializeField]
	private Text m_OpenedCountText;

	[SerializeField]
	private Text m_UnreadCountText;

	/** 一覧の行（ストーリーの題名のボタン）の元 */
	[SerializeField]
	private ButtonCtrl m_StoryRowPrefab;

	/** 一覧に並んだ開放済みのストーリー（メインとコスチューム） */
	private List<CharaStoryVO> m_StoryList = new List<CharaStoryVO>();

	/// <summary>
	/// Rows made by the last CharacterStoryListOpenInit, kept so the next call can destroy them
	/// before building again.
	/// </summary>
	private List<ButtonCtrl> m_StoryRows = new List<ButtonCtrl>();

	public override void OnUpdate(CharacterInfo_Common.MODE mode)
	{
		switch (mode)
		{
			// Builds nothing. It marks the story page as current and moves on to
			// CHARACTER_STORY_LIST_OPEN_INIT, which this OnUpdate does not handle.
			case CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_LOAD_INIT:
				m_CharacterInfo_Common.sceneMovemode = CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_STORY;
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_OPEN_INIT;
				break;

			case CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_OPEN_LOOP:
			// Coming back from a story shares the opening wait: once the board is open, input
			// resumes.
			case CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_RETURN_ADV_OPEN_LOOP:
				if (!m_CharacterInfoBoardCtrl.IsOpen()) break;
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.INPUT_WAIT_INIT;
				break;

			case CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_CLOSE_INIT:
				m_CharacterInfoBoardCtrl.CloseRq();
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_CLOSE_LOOP;
				break;

			case CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_CLOSE_LOOP:
				if (!m_CharacterInfoBoardCtrl.IsClose()) break;
				// The list is hidden only after the board has closed, so the rows stay visible
				// while it closes.
				m_StoryListObject.SetActive(false);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_INFO_OPEN_INIT;
				break;

			// 覆いが閉じ切ったらアドベンチャーを読み込む
			case CharacterInfo_Common.MODE.ADV_INIT:
				if (!SA.m_ChangeViewLoadingCtrl.IsOpen()) break;
				// The mode moves on at once, without waiting for the load callback. That is why
				// ADV_WAIT checks Instance for null.
				SA.m_SQManager.LoadAsyncAdditive(SQManager.SQ.ADVENTURE, () =>
				{
					SQ_AdventureCtrl.Instance.Run(false, true);
				});
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.ADV_WAIT;
				break;

			case CharacterInfo_Common.MODE.ADV_WAIT:
				if (SQ_AdventureCtrl.Instance == null || !SQ_AdventureCtrl.Instance.IsLoadFinish()) break;
				SA.m_ChangeViewLoadingCtrl.CloseRq();
				SQ_AdventureCtrl.Instance.StartAdv(false);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.ADV_LOOP;
				break;

			case CharacterInfo_Common.MODE.ADV_LOOP:
				// Instance is not checked for null here, since ADV_WAIT has already seen it set.
				if (!SQ_AdventureCtrl.Instance.IsFinish()) break;
				SA.m_SQManager.Unload(SQManager.SQ.ADVENTURE);
				// Voices loaded for the story are dropped and the info BGM restarts before the
				// list reopens.
				SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);
				SA.m_SoundManagerCtrl.PlayBGM(OutGameConst.infoBgmKey, 1f, false);
				m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_RETURN_ADV_OPEN_INIT;
				break;
		}
	}

	/// <summary>開放済みのストーリーを並べて板を開く</summary>
	public override bool CharacterStoryListOpenInit()
	{
		CharaStoryListVO story = SVO.on_view_chara.chara_story;
		m_StoryList.Clear();
		// A story is listed only if it is open and has its condition master record, because the
		// row's title comes from that record. Main stories come before costume ones. For example,
		// main [A open, B locked] and costume [C open] give rows A and C at indices 0 and 1.
		m_StoryList.AddRange(story.main.FindAll(x => x.open && x.m_chara_story_condition_mast_VO != null));
		m_StoryList.AddRange(story.costume.FindAll(x => x.open && x.m_chara_story_condition_mast_VO != null));
		m_StoryRows.ForEach(row => Destroy(row.gameObject));
		m_StoryRows.Clear();
		for (int i = 0; i < m_StoryList.Count; i++)
		{
			// A copy of i for the closure. Capturing i itself would give every row
			// m_StoryList.Count when it is tapped.
			int index = i;
			ButtonCtrl row = PrefabHolder.InstantiatePrefabTo<ButtonCtrl>(m_StoryRowPrefab.gameObject, m_StoryListObject.transform);
			row.name = m_StoryList[i].scenario_id;
			row.SetOnPointerClickCallback(() => OnClickStory(index), m_StoryList[i].m_chara_story_condition_mast_VO.scenario_title);
			m_StoryRows.Add(row);
		}
		// Both counts come from CharaStoryListVO's own methods, not from the rows built above.
		m_OpenedCountText.text = story.GetOpenedStoryCntByDisplayMode().ToString();
		m_UnreadCountText.text = story.GetUnreadStoryCntByDisplayMode().ToString();
		m_StoryListObject.SetActive(true);
		m_CharacterInfoBoardCtrl.ChangeInformation(CharacterInfoBoardCtrl.StatusType.Story);
		m_CharacterInfoBoardCtrl.OpenRq();
		// Returns true on every call, so nothing that follows is held back.
		return true;
	}

	/// <summary>一覧のストーリーを押した時: 未読なら読んだことを CsRead で送るようにしてアドベンチャーへ</summary>
	public void OnClickStory(int a_Index)
	{
		// Shares the lock with the top page's buttons. It is set before the SVO fields are
		// written, so a double tap starts only one story.
		if (m_CharacterInfo_Common.clickLock) return;
		m_CharacterInfo_Common.clickLock = true;
		CharaStoryVO story = m_StoryList[a_Index];
		// The old parsed script is cleared and the chosen story is described for the adventure
		// scene. CsRead is asked for only when the story is unread.
		SVO._AdventureScriptParsed = null;
		SVO._AdventureIsReady = true;
		SVO._AdventureCharaID = SVO.on_view_chara.chara_id;
		SVO._AdventureScenarioID = story.scenario_id;
		SVO._AdventureCallCsRead = !story.read;
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_OK);
		// The cover opens first. ADV_INIT waits until it is open before loading the scene.
		SA.m_ChangeViewLoadingCtrl.OpenRq(null);
		m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.ADV_INIT;
	}
}
