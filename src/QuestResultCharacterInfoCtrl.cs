/*
 * Shows one party character's growth on a quest result screen: name, level, element and type
 * icons, a mini-character skeleton and an experience gauge. Init fills the panel from the growth
 * response, starts an asynchronous mini-character load that sets m_LoadComplete when done, and
 * draws the pre-quest level; a null response hides the panel and counts as loaded. ExpRun then
 * animates the gauge toward the post-quest value, with callbacks updating the level text and
 * playing sounds, while ExpStop jumps straight to the end. ClearPose chains poses through the
 * skeleton's Complete event, which FinishAnim handles.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestResultCharacterInfoCtrl : MonoBehaviour
{
	/// <summary>
	/// Scale applied to the mini character on x and y, also passed to GetMiniCharaOffsetY when
	/// computing the form 0 vertical offset.
	/// </summary>
	private const float MINI_CHARA_SIZE = 110f;

	[SerializeField]
	ExpGaugeCtrl m_ExpGaugeCtrl = null;

	[SerializeField]
	private	Text	m_CharacterLevelText = null;
	[SerializeField]
	private	Text	m_CharacterNameText = null;
	[SerializeField]
	private	Transform	m_CharacterEmitter = null;
	[SerializeField]
	private GameObject m_ElementIconPrefab = null;
	[SerializeField]
	private Transform m_ElementEmitter = null;
	[SerializeField]
	private GameObject m_CharaTypePrefab = null;
	[SerializeField]
	private Transform m_CharaTypeEmitter = null;

	[SerializeField]
	private GameObject m_CharaInfo = null;
	[SerializeField]
	private GameObject m_LeaderIcon = null;
	[SerializeField]
	private GameObject m_SpecialEffect = null;

	SkeletonAnimation m_SkeletonAnim = null;
	GameObject m_MiniCharaObject = null;
	/// <summary>
	/// Form passed to Init; it selects the pose names, and only form 0 gets a vertical offset.
	/// </summary>
	int m_AnimForm = 0;
	/// <summary>
	/// Pose cursor advanced by reference in GetClearPoseNameForResult; FinishAnim compares it
	/// before and after to decide whether to loop.
	/// </summary>
	int m_AnimIndex = 0;

	/// <summary>
	/// Seconds the experience gauge takes to run in ExpRun.
	/// </summary>
	public const float	GaugeTime = 2.0f;

	CharaGrowthPatternResponseVO m_CharaGrowthPatternResonseVO;

	ElementIconCtrl		m_ElementIconCtrl;
	CharaTypeIconCtrl	m_CharaTypeCtrl;

	public bool m_IsExpMoving
	{
		get
		{
			return m_ExpGaugeCtrl.m_IsMoving;
		}
	}

	/// <summary>
	/// Set false partway through Init and true once the mini character is placed, or at once when
	/// Init gets no growth data.
	/// </summary>
	public bool m_LoadComplete { get; private set; }

	/// <summary>
	/// Destroys the icons with this component, and removes the Complete handler so the skeleton
	/// state stops calling this component.
	/// </summary>
	private void OnDestroy()
	{
		m_ElementIconPrefab = null;
		m_CharaTypePrefab = null;

		if (m_ElementIconCtrl != null)
		{
			Destroy(m_ElementIconCtrl.gameObject);
		}
		if (m_CharaTypeCtrl != null)
		{
			Destroy(m_CharaTypeCtrl.gameObject);
		}

		if (m_SkeletonAnim != null)
		{
			m_SkeletonAnim.state.Complete -= FinishAnim;
		}
	}

	public void Init( CharaGrowthPatternResponseVO a_CharaGrowthPatternResonseVO , QuestVO a_QuestVO , int form )
	{
		// 育成に参加していない
		if( a_CharaGrowthPatternResonseVO == null )
		{
			// A null response means the character took no part; the panel is hidden and marked
			// loaded so nothing waiting on m_LoadComplete stalls.
			m_LoadComplete = true;
			m_CharaInfo.SetActive(false);
			m_SpecialEffect.SetActive(false);
			return;
		}

		m_CharaGrowthPatternResonseVO = a_CharaGrowthPatternResonseVO;

		// Without a battle party the leader icon keeps whatever active state it already had.
		if (SVO.battle_party != null)
		{
			m_LeaderIcon.SetActive(m_CharaGrowthPatternResonseVO.chara_id == SVO.battle_party.leader_chara_id);
		}

		m_ExpGaugeCtrl.SetExp(m_CharaGrowthPatternResonseVO);

		// Draws the pre-quest gauge and level so the panel starts from the old values before
		// ExpRun animates.
		UpdateUITextBefore();

		m_LoadComplete				= false;
		bool	l_IsSpecialEffect	= false;
		// The displayed character can differ from the growth entry: for this chapter and quest the
		// set master may substitute another id, and the special-effect lookup uses that
		// substituted id.
		string	l_LoadCharaId		= a_CharaGrowthPatternResonseVO.chara_id;
		if( a_QuestVO != null )
		{
			l_LoadCharaId		= battle_quest_chara_set_mast_Proxy.GetChangeCharaId( a_QuestVO.chapter_id, a_QuestVO.quest_id, l_LoadCharaId );

			event_control_mast_VO l_EventControlMetaVO = event_control_mast_Proxy.GetEventControlMastFromChapterId(a_QuestVO.chapter_id);
			if (l_EventControlMetaVO != null)
			{
				l_IsSpecialEffect = event_special_effect_mast_Proxy.IsEventSpecialEffectMastExist( l_EventControlMetaVO.event_id, l_LoadCharaId );
			}
		}

		m_SpecialEffect.SetActive(l_IsSpecialEffect);

		m_AnimForm = form;

		// Loading is asynchronous, so m_SkeletonAnim stays null until the callback runs and
		// StandPose and ClearPose do nothing before then.
		ResourceUtil.LoadMiniChara(l_LoadCharaId,
			(_aObj) =>
			{
				m_MiniCharaObject = _aObj;
				m_SkeletonAnim = m_MiniCharaObject.GetComponent<SkeletonAnimation>();

				Vector3 _offset = Vector3.zero;
				if (m_AnimForm == 0)
				{
					_offset.y = OutGameUtility.GetMiniCharaOffsetY(l_LoadCharaId, MINI_CHARA_SIZE);
				}

				// キャラのエミッタにミニキャラを入れる
				m_MiniCharaObject.transform.SetParentAndReset(m_CharacterEmitter);
				m_MiniCharaObject.transform.localScale = new Vector3(MINI_CHARA_SIZE, MINI_CHARA_SIZE, 1f);
				m_MiniCharaObject.transform.localPosition = _offset;
				OutGameUtility.SetMiniCharaForUI(_aObj);

				// 描画等の準備が完了
				m_LoadComplete = true;
			});

		// Owned characters get icons and the name from the player's list; otherwise only the name
		// comes from master data, and nothing changes if neither lookup succeeds.
		if(SVO.chara_list.GetCharaVOByCharaId(a_CharaGrowthPatternResonseVO.chara_id) != null)
		{
			CharaVO l_CharaVO = SVO.chara_list.GetCharaVOByCharaId(a_CharaGrowthPatternResonseVO.chara_id);

			// Icons are created once and reused when Init is called again on the same component.
			if (m_ElementIconCtrl == null)
			{
				m_ElementIconCtrl = PrefabHolder.InstantiatePrefabTo<ElementIconCtrl>(m_ElementIconPrefab, m_ElementEmitter);
			}
			m_ElementIconCtrl.Init(l_CharaVO.element);

			if (m_CharaTypeCtrl == null)
			{
				m_CharaTypeCtrl = PrefabHolder.InstantiatePrefabTo<CharaTypeIconCtrl>(m_CharaTypePrefab, m_CharaTypeEmitter);
			}
			m_CharaTypeCtrl.Init(l_CharaVO);

			m_CharacterNameText.text	= l_CharaVO.m_chara_mast_VO.chara_name;
		}
		else
		{
			chara_mast_VO l_CharaMasterVO = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id( a_CharaGrowthPatternResonseVO.chara_id );
			if( l_CharaMasterVO != null )
			{
				m_CharacterNameText.text	= l_CharaMasterVO.chara_name;
			}
		}
	}

	/// <summary>
	/// エキスパートボーナスのゲージ演出呼出
	/// </summary>
	public void OpenBonus()
	{
		m_ExpGaugeCtrl.OpenBonus();
	}

	/// <summary>
	/// キャラ情報の経験値ボーナス設定縮小再生
	/// </summary>
	public void CloseBonus()
	{
		m_ExpGaugeCtrl.CloseBonus();
	}

	/// <summary>
	/// キャラ情報の経験値ボーナス表示
	/// </summary>
	public void AddExpBonusRun(float ratio)
	{
		m_ExpGaugeCtrl.AddBonus(ratio);
	}

	/// <summary>
	/// キャラ情報の経験値表示
	/// </summary>
	public void ExpRun()
	{
		// Characters already at max level skip the gauge run, so no callbacks or sounds fire.
		if(OutGameUtility.IsLevelMax(m_CharaGrowthPatternResonseVO.exp_table))
		{
			return;
		}

		float	l_ExpMin	= OutGameUtility.GetExpFromValue( m_CharaGrowthPatternResonseVO.exp_table, m_CharaGrowthPatternResonseVO.exp_before );
		float	l_ExpMax	= OutGameUtility.GetExpToValue( m_CharaGrowthPatternResonseVO.exp_table, m_CharaGrowthPatternResonseVO.level_after, m_CharaGrowthPatternResonseVO.level_before, m_CharaGrowthPatternResonseVO.exp_after );

		// ゲージが動き終わったら呼出
		System.Action l_OnUpdate = () =>
		{
			// Shows the after-values, adds one last LevelUp with its sound when the gauge reports
			// it, and stops the count-up sound started at the end of ExpRun.
			UpdateExpTextAfter();

			if(m_ExpGaugeCtrl.IsLastLevelUp())
			{
				m_ExpGaugeCtrl.LevelUp();

				SA.m_SoundManagerCtrl.PlaySE( OutGameConst.se_QuestResultCharaLevelUp,1.0f ,1.0f );
			}


			SA.m_SoundManagerCtrl.StopSE( OutGameConst.se_QuestResultExpCountUp );
		};

		// ゲージが動き終わったら呼出
		System.Action		l_OnFinish	= () =>
		{
			m_ExpGaugeCtrl.LevelUp();

			CharaVO		l_CharaVO		= SVO.chara_list.GetCharaVOByCharaId(m_CharaGrowthPatternResonseVO.chara_id);
			if( l_CharaVO != null )
			{
				// The shown level is level_before plus thresholds crossed so far, e.g. 10 with two
				// crossings shows 12.
				System.Int32	l_Level		= m_CharaGrowthPatternResonseVO.level_before + m_ExpGaugeCtrl.m_ThresholdCount;
				System.Int32	l_MaxLevel	= l_CharaVO.max_level;
				m_CharacterLevelText.text	= string.Format( "{0}<size=20>/{1}</size>",l_Level , l_MaxLevel );

				// Reaching the cap cuts the run short and fills the gauge.
				if( l_Level == l_MaxLevel )
				{
					ExpStop();
					m_ExpGaugeCtrl.SetFull();
				}
			}

			SA.m_SoundManagerCtrl.PlaySE( OutGameConst.se_QuestResultCharaLevelUp,1.0f ,1.0f );
		};

		m_ExpGaugeCtrl.Run( l_ExpMin , l_ExpMax , GaugeTime , l_OnUpdate , l_OnFinish , 0.0f , OutGameConst.DefaultGaugeEaseType );

		SA.m_SoundManagerCtrl.PlaySE( OutGameConst.se_QuestResultExpCountUp,1.0f ,1.0f );
	}

	public void ExpStop()
	{
		// Jumps to the final state: stops the gauge, writes the after-values, and levels up only
		// if the stored character level is still below level_after.
		m_ExpGaugeCtrl.Stop();
		UpdateExpTextAfter();

		CharaVO		l_CharaVO		= SVO.chara_list.GetCharaVOByCharaId(m_CharaGrowthPatternResonseVO.chara_id);
		if( l_CharaVO != null )
		{
			if( l_CharaVO.level < m_CharaGrowthPatternResonseVO.level_after )
			{
				m_ExpGaugeCtrl.LevelUp();

				SA.m_SoundManagerCtrl.PlaySE( OutGameConst.se_QuestResultCharaLevelUp,1.0f ,1.0f );
			}
		}
	}
	
	public bool	HasBonus()
	{
		// Max-level characters report no bonus; otherwise any nonzero exp_boost_effect, exp_buff
		// or exp_buff_boost_effect counts.
		if(OutGameUtility.IsLevelMax(m_CharaGrowthPatternResonseVO.exp_table))
		{
			return false;
		}

		if (m_CharaGrowthPatternResonseVO.exp_boost_effect != 0)
		{
			return true;
		}
		if(m_CharaGrowthPatternResonseVO.exp_buff != 0)
		{
			return true;
		}
		if(m_CharaGrowthPatternResonseVO.exp_buff_boost_effect != 0)
		{
			return true;
		}
		return false;
	}

	void UpdateUITextBefore()
	{
		float	l_ExpMin	= OutGameUtility.GetExpFromValue( m_CharaGrowthPatternResonseVO.exp_table, m_CharaGrowthPatternResonseVO.exp_before );
		m_ExpGaugeCtrl.Init(	l_ExpMin	);

		m_ExpGaugeCtrl.UpdateUITextBefore();

		CharaVO		l_CharaVO		= SVO.chara_list.GetCharaVOByCharaId(m_CharaGrowthPatternResonseVO.chara_id);
		System.Int32	l_Level		;
		System.Int32	l_MaxLevel	;
		// Characters absent from the player's list show "1/1".
		if( l_CharaVO == null )
		{
			l_Level		= 1;
			l_MaxLevel	= 1;
		}
		else
		{
			l_Level		= m_CharaGrowthPatternResonseVO.level_before;
			l_MaxLevel	= l_CharaVO.max_level;
		}

		m_CharacterLevelText.text	= string.Format( "{0}<size=20>/{1}</size>",l_Level ,l_MaxLevel );
	}

	void UpdateExpTextAfter()
	{
		m_ExpGaugeCtrl.UpdateUITextAfter(false);

		CharaVO		l_CharaVO		= SVO.chara_list.GetCharaVOByCharaId(m_CharaGrowthPatternResonseVO.chara_id);
		if( l_CharaVO == null )
		{
			return;
		}

		// Shows level_after directly, unlike the finish callback in ExpRun, which counts gauge
		// crossings.
		System.Int32	l_Level		= m_CharaGrowthPatternResonseVO.level_after;
		System.Int32	l_MaxLevel	= l_CharaVO.max_level;
		m_CharacterLevelText.text	= string.Format( "{0}<size=20>/{1}</size>",l_Level ,l_MaxLevel );
	}

	public	void	StandPose()
	{
		if( m_SkeletonAnim == null || m_SkeletonAnim.state == null )
		{
			return;
		}
		string l_AnimName = MiniCharaClearPoseCtrl.GetStandPoseNameForResult(m_SkeletonAnim, m_AnimForm);
		m_SkeletonAnim.state.SetAnimation(0, l_AnimName, true);
	}

	public	void	ClearPose()
	{
		if( m_SkeletonAnim == null || m_SkeletonAnim.state == null )
		{
			return;
		}
		string l_AnimName = MiniCharaClearPoseCtrl.GetClearPoseNameForResult(m_SkeletonAnim, m_AnimForm, ref m_AnimIndex);
		// Turning looping off lets the first clear pose end, so Complete fires and FinishAnim
		// picks the next pose.
		m_SkeletonAnim.loop = false;
		m_SkeletonAnim.state.SetAnimation(0, l_AnimName, false);
		// OnDestroy removes this handler.
		m_SkeletonAnim.state.Complete += FinishAnim;
	}

	public void FinishAnim( Spine.AnimationState state, int trackIndex, int loopcount)
	{
		if( m_SkeletonAnim == null || m_SkeletonAnim.state == null )
		{
			return;
		}

		int		l_BeforeIndex = m_AnimIndex;
		string l_AnimName = MiniCharaClearPoseCtrl.GetClearPoseNameForResult(m_SkeletonAnim, m_AnimForm, ref m_AnimIndex);
		// 変わっていないなら
		if( l_BeforeIndex == m_AnimIndex )
		{
			m_SkeletonAnim.state.SetAnimation(0, l_AnimName, true);
		}
		else
		{
			m_SkeletonAnim.state.SetAnimation(0, l_AnimName, false);
		}
	}
}
