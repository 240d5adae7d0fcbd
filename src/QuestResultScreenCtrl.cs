/*
 * Drives the quest result screen from the battle and register data held in SVO. Init fills the
 * records, the party's character panels, the missions and the copper coin text. The other public
 * methods are single steps that a sequencer calls and polls: frames in and out, rank, experience
 * gauges and bonus, missions, coin bonus and drop items. Frame state lives in m_FrameIn and the
 * animators, and opened sub missions in a set. Drop items sit in two lists, one for the icon
 * layout and one for the scrolling list. Drop item callbacks must be set before CreateRewardItems,
 * because each item keeps the callback that was set at that moment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The quest result screen: frame 0 shows the battle records, the clear rank and the party's experience gauges;
/// frame 1 shows the missions (first clear and each sub mission), the copper coin dropped (its bonus counted up onto
/// it) and the drops, as icons or, for many drops, as a scrolling list. SQ_QuestResultCtrl runs its steps in order.
/// </summary>
public class QuestResultScreenCtrl : MonoBehaviour
{
	/// <summary>
	/// Sizes m_FrameIn, so the only valid frame indexes are 0 and 1.
	/// </summary>
	private const int FRAME_NUM = 2;

	public ButtonCtrl m_NextButton;
	public ButtonCtrl m_MissionWindow;
	public ButtonCtrl m_RewardWindow;
	public QuestResultUserInfoCtrl m_QuestResultUserInfoCtrl;

	/// <summary>
	/// Animators by frame index; a missing or null entry makes the frame switch at once, tracked by
	/// m_FrameIn alone.
	/// </summary>
	[SerializeField] private Animator[] m_FrameAnimators = new Animator[FRAME_NUM];
	[SerializeField] private QuestRecordCtrl[] m_RecordCtrls = new QuestRecordCtrl[0];
	[SerializeField] private QuestResultCharacterInfoCtrl[] m_CharacterInfoCtrls = new QuestResultCharacterInfoCtrl[0];
	[SerializeField] private MissionDetailCtrl m_MissionDetailCtrl;
	[SerializeField] private Image m_RankImage;
	[SerializeField] private Sprite[] m_RankSprites = new Sprite[0];
	[SerializeField] private Text m_CopperCoinText;
	[SerializeField] private GameObject m_DropItemPrefab;
	[SerializeField] private Transform m_DropItemRoot;
	[SerializeField] private Transform m_DropItemListRoot;
	[SerializeField] private ScrollRect m_DropItemListScrollRect;
	[SerializeField] private ButtonCtrl m_RewardItemListMask;

	/// <summary>
	/// The requested state of each frame: true after FrameInRq, false after FrameOutRq.
	/// </summary>
	private readonly bool[] m_FrameIn = new bool[FRAME_NUM];
	/// <summary>
	/// Icon-layout and list-layout drop items, in creation order; OpenItem and SetFinished index
	/// into them.
	/// </summary>
	private readonly List<DropItemCtrl> m_DropItems = new List<DropItemCtrl>();
	private readonly List<DropItemCtrl> m_DropListItems = new List<DropItemCtrl>();
	private Action<DropItemCtrl> m_OnClickDropItem;
	private Action<DropItemCtrl> m_OnClickDropItemList;
	private Action<DropItemCtrl> m_OnLongPressDropItem;
	private Action<DropItemCtrl> m_OnLongPressDropItemList;
	private bool m_IsEvaluationFinish;
	/// <summary>
	/// Indexes passed to SubMissionOpen; IsSubMissionOpen reads them only when there is no
	/// MissionDetailCtrl.
	/// </summary>
	private readonly HashSet<int> m_OpenedSubMissions = new HashSet<int>();
	/// <summary>
	/// The dropped amount and its bonus, kept for AddCopperCoinBonus to count between.
	/// </summary>
	private long m_CopperCoin;
	private long m_CopperCoinBonus;

	/// <summary>
	/// Null panels are skipped, so an empty array reports all finished.
	/// </summary>
	public bool m_IsCharaExpGaugeAllFinished
	{
		get
		{
			foreach (QuestResultCharacterInfoCtrl ctrl in m_CharacterInfoCtrls)
			{
				if (ctrl != null && ctrl.m_IsExpMoving) return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Fills the records (clear time, max combo, damage dealt and taken, score), the party's characters and the
	/// missions of this result.
	/// </summary>
	public void Init(bool a_IsNewRecordClearTime, bool a_IsNewRecordMaxCombo, QuestVO a_QuestVO)
	{
		QuestRegisterBattleVO battle = SVO.m_QuestRegisterBattleVO;
		// One text per record, in the order of m_RecordCtrls. The clear time is held in
		// milliseconds and integer-divided to whole seconds, so 83500 ms shows as 83 seconds.
		string[] values =
		{
			TimeUtil.ConvertSecondToTimeString((int)(battle.m_ClearTime / 1000)),
			battle.m_MaxCombo.ToString(),
			battle.m_GaveDamage.ToString(),
			battle.m_ReceiveDamage.ToString(),
			battle.m_Score.ToString(),
		};
		// Stops at the shorter of the two arrays, so extra controls or extra values are left out.
		for (int i = 0; i < m_RecordCtrls.Length && i < values.Length; i++)
		{
			m_RecordCtrls[i].SetValue(values[i], i == 0);
			// Only index 0 (clear time) and index 1 (max combo) can carry a new record mark.
			m_RecordCtrls[i].SetNewRecord((i == 0 && a_IsNewRecordClearTime) || (i == 1 && a_IsNewRecordMaxCombo));
		}

		List<CharaGrowthPatternResponseVO> party = SVO.m_QuestRegisterResponseVO.party;
		for (int i = 0; i < m_CharacterInfoCtrls.Length; i++)
		{
			// Panels past the party's size, or every panel when party is null, get a null growth.
			CharaGrowthPatternResponseVO growth = party != null && i < party.Count ? party[i] : null;
			int form = 0;
			if (growth != null && battle.m_PartyCharaForm != null)
			{
				// TryGetValue leaves form at 0 when the character has no entry.
				battle.m_PartyCharaForm.TryGetValue(growth.chara_id, out form);
			}
			m_CharacterInfoCtrls[i].Init(growth, a_QuestVO, form);
		}

		if (m_MissionDetailCtrl != null)
		{
			m_MissionDetailCtrl.Init(a_QuestVO, battle.m_MissionClear);
		}

		// The copper coin the battle dropped, then its bonus (drop_copper_coin_buff) counted up onto it.
		m_CopperCoin = SVO.m_QuestRegisterResponseVO.drop_copper_coin;
		m_CopperCoinBonus = SVO.m_QuestRegisterResponseVO.drop_copper_coin_buff;
		// Ratio 0 puts the dropped amount without its bonus into the text before any count-up.
		AddCopperCoinBonus(0f);
		if (m_RewardItemListMask != null)
		{
			// The list mask stays hidden until AdjustRewardItems switches to list mode.
			m_RewardItemListMask.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Null panels are skipped; every other panel must report its load complete.
	/// </summary>
	public bool IsLoadMinichara()
	{
		foreach (QuestResultCharacterInfoCtrl ctrl in m_CharacterInfoCtrls)
		{
			if (ctrl != null && !ctrl.m_LoadComplete) return false;
		}
		return true;
	}

	public void StandPose() { foreach (QuestResultCharacterInfoCtrl ctrl in m_CharacterInfoCtrls) ctrl.StandPose(); }
	public void ClearPose() { foreach (QuestResultCharacterInfoCtrl ctrl in m_CharacterInfoCtrls) ctrl.ClearPose(); }

	public void StartRecordAnim()
	{
		foreach (QuestRecordCtrl ctrl in m_RecordCtrls) ctrl.Init();
	}

	/// <summary>
	/// Indexes outside the record array are ignored.
	/// </summary>
	public void FinishCountUp(int a_Index)
	{
		if (a_Index >= 0 && a_Index < m_RecordCtrls.Length) m_RecordCtrls[a_Index].Finish();
	}

	public void FrameInRq(int a_Frame) { SetFrame(a_Frame, true); }
	public void FrameOutRq(int a_Frame) { SetFrame(a_Frame, false); }

	/// <summary>
	/// True while the frame is in (after its in animation, when it has an animator).
	/// </summary>
	public bool IsFrameIn(int a_Frame)
	{
		// a_Frame must be 0 or 1, since m_FrameIn is indexed without a check. Without an animator,
		// the requested state is the answer.
		Animator animator = a_Frame < m_FrameAnimators.Length ? m_FrameAnimators[a_Frame] : null;
		if (animator == null) return m_FrameIn[a_Frame];
		// While the animator is between states, the frame has not reached the request yet, so the
		// answer is the opposite of the request.
		if (animator.IsInTransition(0)) return !m_FrameIn[a_Frame];
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		// After an in request, the frame counts as in only once FrameInLoop plays. After an out
		// request, it counts as in until FrameOutLoop plays, so a wait for false lasts the whole
		// out animation.
		return m_FrameIn[a_Frame] ? state.IsName("FrameInLoop") : !state.IsName("FrameOutLoop");
	}

	private void SetFrame(int a_Frame, bool a_In)
	{
		// The flag is set first so IsFrameIn judges against the new request immediately.
		m_FrameIn[a_Frame] = a_In;
		Animator animator = a_Frame < m_FrameAnimators.Length ? m_FrameAnimators[a_Frame] : null;
		if (animator != null) animator.SetTrigger(a_In ? "FrameIn" : "FrameOut");
	}

	/// <summary>
	/// Shows the clear rank (1 to 3) of the battle.
	/// </summary>
	public void EvaluationStart()
	{
		// Rank r uses sprite r - 1; a rank of 0 or above the sprite count leaves the image
		// unchanged.
		int rank = SVO.m_QuestRegisterBattleVO.m_ClearRank;
		if (m_RankImage != null && rank > 0 && rank <= m_RankSprites.Length)
		{
			m_RankImage.sprite = m_RankSprites[rank - 1];
		}
		// Set even when no sprite changed, so IsEvaluationFinish is true right after this call.
		m_IsEvaluationFinish = true;
	}

	public bool IsEvaluationFinish() { return m_IsEvaluationFinish; }

	public bool HasExpBonus()
	{
		foreach (QuestResultCharacterInfoCtrl ctrl in ActiveCharacters())
		{
			// Only panels that are loaded and active in the hierarchy count.
			if (ctrl != null && ctrl.m_LoadComplete && ctrl.gameObject.activeInHierarchy && ctrl.HasBonus()) return true;
		}
		return false;
	}

	public void OpenCharacterExpBonusAnimation() { foreach (QuestResultCharacterInfoCtrl c in ActiveCharacters()) c.OpenBonus(); }
	public void RunCharacterAddExpBonusAnimation(float a_Ratio) { foreach (QuestResultCharacterInfoCtrl c in ActiveCharacters()) c.AddExpBonusRun(a_Ratio); }
	public void CloseCharacterExpBonusAnimation() { foreach (QuestResultCharacterInfoCtrl c in ActiveCharacters()) c.CloseBonus(); }
	public void RunCharacterExpGaugeAnimation() { foreach (QuestResultCharacterInfoCtrl c in ActiveCharacters()) c.ExpRun(); }
	public void SkipExpAnimation() { foreach (QuestResultCharacterInfoCtrl c in ActiveCharacters()) c.ExpStop(); }

	/// <summary>
	/// Panels whose index is below the party size, or none when party is null. The party is read
	/// again on each enumeration.
	/// </summary>
	private IEnumerable<QuestResultCharacterInfoCtrl> ActiveCharacters()
	{
		List<CharaGrowthPatternResponseVO> party = SVO.m_QuestRegisterResponseVO.party;
		for (int i = 0; i < m_CharacterInfoCtrls.Length; i++)
		{
			if (party != null && i < party.Count) yield return m_CharacterInfoCtrls[i];
		}
	}

	public bool FirstClearOpen() { return m_MissionDetailCtrl != null && m_MissionDetailCtrl.FirstClearOpen(); }

	public bool SubMissionOpen(int a_Index)
	{
		// The index is recorded even when there is no MissionDetailCtrl to open it.
		m_OpenedSubMissions.Add(a_Index);
		return m_MissionDetailCtrl != null && m_MissionDetailCtrl.Open(a_Index);
	}

	public bool IsSubMissionOpen(int a_Index)
	{
		// A negative index counts as open, so a wait on it passes at once.
		if (a_Index < 0) return true;
		// The recorded set is the fallback used only without a MissionDetailCtrl.
		return m_MissionDetailCtrl == null ? m_OpenedSubMissions.Contains(a_Index) : m_MissionDetailCtrl.IsOpen(a_Index);
	}

	/// <summary>
	/// A zero or negative bonus means no count-up.
	/// </summary>
	public bool IsExistCopperCoinBonus() { return m_CopperCoinBonus > 0; }
	public void RunCopperCoinBonus() { AddCopperCoinBonus(0f); }

	public void AddCopperCoinBonus(float a_Ratio)
	{
		// Counts from the dropped amount toward the amount with bonus. With 100 dropped and a
		// bonus of 50, ratio 0 shows 100 and ratio 1 shows 150.
		if (m_CopperCoinText != null) m_CopperCoinText.text = LerpUtil.Lerp(a_Ratio, m_CopperCoin, m_CopperCoin + m_CopperCoinBonus).ToString();
	}

	/// <summary>
	/// Makes one drop item a drop, under the icon root or, in list mode, under the list's content.
	/// </summary>
	public void CreateRewardItems(bool a_IsList)
	{
		// The mode picks the list, the parent and the callbacks together.
		List<DropItemCtrl> items = a_IsList ? m_DropListItems : m_DropItems;
		Transform root = a_IsList ? m_DropItemListRoot : m_DropItemRoot;
		// The callbacks are copied here, so a callback set after this call never reaches these
		// items.
		Action<DropItemCtrl> onClick = a_IsList ? m_OnClickDropItemList : m_OnClickDropItem;
		Action<DropItemCtrl> onLongPress = a_IsList ? m_OnLongPressDropItemList : m_OnLongPressDropItem;
		// One item per drop reward. Items are appended, so a second call for the same mode adds
		// another full set.
		foreach (RewardBase reward in SVO.m_QuestRegisterResponseVO.drop_reward)
		{
			DropItemCtrl item = PrefabHolder.InstantiatePrefabTo<DropItemCtrl>(m_DropItemPrefab, root);
			// A reward with no count is shown with a count of 1.
			item.Init(reward, reward.m_RewardCount ?? 1);
			// Stays hidden until OpenItem opens it by its list index.
			item.Hide();
			LongPressButtonCtrl button = item.GetComponent<LongPressButtonCtrl>();
			if (button != null)
			{
				// The null check runs at click time against the copied callback.
				button.SetOnPointerClickCallback(() => { if (onClick != null) onClick(item); });
				button.SetOnPointerLongPressCallback(() => { if (onLongPress != null) onLongPress(item); });
			}
			items.Add(item);
		}
	}

	/// <summary>
	/// Shows the frame of the mode in use: the icons, or the list with its mask.
	/// </summary>
	public void AdjustRewardItems(bool a_IsList)
	{
		// Only one layout is shown at a time; the list comes with its mask.
		if (m_DropItemRoot != null) m_DropItemRoot.gameObject.SetActive(!a_IsList);
		if (m_DropItemListScrollRect != null) m_DropItemListScrollRect.gameObject.SetActive(a_IsList);
		if (m_RewardItemListMask != null) m_RewardItemListMask.gameObject.SetActive(a_IsList);
	}

	public void RewardItemListEnable()
	{
		// Removing the mask and enabling the ScrollRect lets the player scroll the list.
		if (m_RewardItemListMask != null) m_RewardItemListMask.gameObject.SetActive(false);
		if (m_DropItemListScrollRect != null) m_DropItemListScrollRect.enabled = true;
	}

	/// <summary>
	/// Each of these ends in OpenItem and differs only in the list used. Indexes out of range are
	/// ignored.
	/// </summary>
	public void RewardItemOpen(int a_Index) { OpenItem(m_DropItems, a_Index); }
	public void NewRewardOpen(int a_Index) { OpenItem(m_DropItems, a_Index); }
	public void RewardItemListOpen(int a_Index) { OpenItem(m_DropListItems, a_Index); }
	public void RewardItemListNewRewardOpen(int a_Index) { OpenItem(m_DropListItems, a_Index); }
	public void DropItemAnimSkip(int a_Index) { OpenItem(m_DropItems, a_Index); }
	public void RewardItemListAnimSkip(int a_Index) { OpenItem(m_DropListItems, a_Index); }
	/// <summary>
	/// Both report done at once.
	/// </summary>
	public bool IsFinishNewEffect() { return true; }
	public bool IsFinishRewardItemListNewEffect() { return true; }

	/// <summary>
	/// The callback runs once the drop's open is over (at once if it is already open).
	/// </summary>
	public void RewardItemSetCallbackFinishedSpine(int a_Index, Action a_Callback) { SetFinished(m_DropItems, a_Index, a_Callback); }
	public void RewardItemListSetCallbackFinishedSpine(int a_Index, Action a_Callback) { SetFinished(m_DropListItems, a_Index, a_Callback); }

	public void RewardItemListSetScrollPos(int a_Index)
	{
		// Needs at least two list items, which also keeps the division below from dividing by
		// zero.
		if (m_DropItemListScrollRect == null || m_DropListItems.Count <= 1) return;
		// Index 0 scrolls to the top (1) and the last index to the bottom (0). With 5 items, index
		// 2 gives 1 - 2/4 = 0.5. Clamp01 holds a negative index at the top and one past the end at
		// the bottom.
		m_DropItemListScrollRect.verticalNormalizedPosition = 1f - Mathf.Clamp01((float)a_Index / (m_DropListItems.Count - 1));
	}

	/// <summary>
	/// Set these before CreateRewardItems for the matching mode.
	/// </summary>
	public void SetOnClickDropItem(Action<DropItemCtrl> a_Callback) { m_OnClickDropItem = a_Callback; }
	public void SetOnClickDropItemList(Action<DropItemCtrl> a_Callback) { m_OnClickDropItemList = a_Callback; }
	public void SetOnLongPressDropItem(Action<DropItemCtrl> a_Callback) { m_OnLongPressDropItem = a_Callback; }
	public void SetOnLongPressDropItemList(Action<DropItemCtrl> a_Callback) { m_OnLongPressDropItemList = a_Callback; }

	public void SetOnClickRewardItemListMask(Action a_Callback)
	{
		if (m_RewardItemListMask != null) m_RewardItemListMask.SetOnPointerClickCallback(a_Callback);
	}

	private void OpenItem(List<DropItemCtrl> a_Items, int a_Index)
	{
		if (a_Index < 0 || a_Index >= a_Items.Count) return;
		a_Items[a_Index].Open();
	}

	private void SetFinished(List<DropItemCtrl> a_Items, int a_Index, Action a_Callback)
	{
		// The callback runs at once when the index is in range and the callback is not null;
		// otherwise nothing happens.
		if (a_Index < 0 || a_Index >= a_Items.Count || a_Callback == null) return;
		a_Callback();
	}
}
