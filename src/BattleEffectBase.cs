/*
 * Base for one battle effect. Init places, orients, tints and starts it, and Update ticks it until
 * an end condition fires. Every ending goes through SetEnd, which runs once and passes the effect
 * to the completion callback and then to the OnCompleteEvent listeners. SetEnd destroys the object
 * itself only when no callback was set, so a caller that passes a callback owns the disposal. The
 * end conditions are: Spine track 0 finishing a non-looping animation, DestroyTime running out,
 * the linked parent being gone, damaged or dead, or the parent leaving attack mode. Subclasses
 * extend Init or Update and reuse SetEnd.
 */
using UnityEngine;
using System;

/// <summary>
/// バトルのエフェクト1つ。位置・向き・大きさ・色を受け取り、アニメ（Spine）が終わるか指定時間が過ぎるか SetEnd で終わる。
/// 終わると完了コールバックを呼ぶ（無ければ自分を消す）。
/// </summary>
public class BattleEffectBase : MonoBehaviour
{
	/// <summary>ループ用のアニメ名（SetNextLoopAnim で切り替える）</summary>
	[SerializeField]
	protected string m_LoopAnimeName = "loop";

	/// <summary>
	/// Seconds since Init. Update adds to it on the chosen time base and compares it with
	/// DestroyTime.
	/// </summary>
	protected float m_CurrentDestroyTime;
	/// <summary>
	/// Playback speed kept from Init. Each frame it is multiplied by TimeScale, or by 1 under
	/// unscaled time, to set the skeleton's timeScale.
	/// </summary>
	private float m_AnimeSpeed = 1f;
	protected SkeletonAnimation m_SkeletonAnim;
	protected BattleCharacterBase m_BattleParent;
	/// <summary>
	/// When set, Update ends the effect once m_BattleParent is null, damaged or dead.
	/// </summary>
	protected bool m_DestroyWithParent;
	/// <summary>
	/// When set, OnParentModeChange ends the effect as soon as the parent enters a non-attack mode.
	/// </summary>
	protected bool m_DestroyWithParentAttack;

	/// <summary>この時間（秒）で終わる。0以下ならアニメの終わりか SetEnd まで。</summary>
	public float DestroyTime { get; set; }
	/// <summary>時間停止の影響を受けない</summary>
	public bool UseNoScaleTime { get; set; }
	/// <summary>
	/// Speed multiplier for this effect's own time. Awake sets it to 1, so an effect that is never
	/// given a value runs at normal speed.
	/// </summary>
	public float TimeScale { get; set; }
	public bool IsEnd { get; protected set; }
	/// <summary>
	/// Kept only until SetEnd, which clears it before calling it, so it fires at most once.
	/// </summary>
	public Action<BattleEffectBase> OnComplete { get; private set; }
	/// <summary>
	/// Raised by SetEnd after OnComplete. Listeners here do not take over disposal; only OnComplete
	/// does.
	/// </summary>
	public event Action<BattleEffectBase> OnCompleteEvent;
	public BattleEventObjectShader AnimShader { get; private set; }

	protected virtual void Awake()
	{
		TimeScale = 1f;
	}

	/// <summary>
	/// Resets the end flag and the timer so a reused instance can run again. DestroyTime and the
	/// animation are left untouched.
	/// </summary>
	public void Init(Action<BattleEffectBase> onComplete)
	{
		IsEnd = false;
		m_CurrentDestroyTime = 0f;
		OnComplete = onComplete;
	}

	public void Init(string animeId, float animeSpeed, float animeOffsetTime, Vector3 pos, Vector3 angle, int sign, BattleDefine.EFFECT_TURN_TYPE turnType, Vector3 scale, Color color, Action<BattleEffectBase> onComplete)
	{
		// Shorthand with time scale 1 and no parent link.
		Init(animeId, animeSpeed, 1f, animeOffsetTime, pos, angle, sign, turnType, scale, color, null, false, false, onComplete);
	}

	/// <summary>
	/// battleParent が destroyWithParent ならダメージ・死亡で、destroyWithParentAttack なら攻撃以外のモードに変わった時に終わる。
	/// </summary>
	public virtual void Init(string animeId, float animeSpeed, float timeScale, float animeOffsetTime, Vector3 pos, Vector3 angle, int sign, BattleDefine.EFFECT_TURN_TYPE turnType, Vector3 scale, Color color, BattleCharacterBase battleParent, bool destroyWithParent, bool destroyWithParentAttack, Action<BattleEffectBase> onComplete)
	{
		Init(onComplete);
		TimeScale = timeScale;
		m_AnimeSpeed = animeSpeed;
		m_BattleParent = battleParent;
		m_DestroyWithParent = destroyWithParent;
		m_DestroyWithParentAttack = destroyWithParentAttack;
		// The turn type sets the final facing sign. ALWAYS_RIGHT forces 1, REVERSE negates the
		// caller's sign (so -1 becomes 1), and any other type keeps the sign as given.
		if (turnType == BattleDefine.EFFECT_TURN_TYPE.ALWAYS_RIGHT)
		{
			sign = 1;
		}
		else if (turnType == BattleDefine.EFFECT_TURN_TYPE.REVERSE)
		{
			sign = -sign;
		}
		transform.localPosition = pos;
		// Mirroring negates the z rotation and the x scale together. With sign -1, scale (2,1,1)
		// becomes (-2,1,1) and angle z 30 becomes -30.
		transform.localEulerAngles = new Vector3(angle.x, angle.y, angle.z * sign);
		transform.localScale = new Vector3(scale.x * sign, scale.y, scale.z);
		// The first SkeletonAnimation among the children becomes the effect's animation, and
		// Update and SetNextLoopAnim act on it. Without one, the effect can only end by time, by
		// the parent rules or by a SetEnd call.
		m_SkeletonAnim = GetComponentInChildren<SkeletonAnimation>();
		if (m_SkeletonAnim != null)
		{
			m_SkeletonAnim.timeScale = animeSpeed * TimeScale;
			if (m_SkeletonAnim.skeleton != null)
			{
				m_SkeletonAnim.skeleton.SetColor(color);
			}
			// Without an animation id, nothing plays and the Complete handler is not hooked, so no
			// animation can end the effect.
			if (!string.IsNullOrEmpty(animeId) && m_SkeletonAnim.state != null)
			{
				Spine.TrackEntry entry = m_SkeletonAnim.state.SetAnimation(0, animeId, false);
				// Starts playback part-way in, at animeOffsetTime seconds.
				entry.Time = animeOffsetTime;
				m_SkeletonAnim.state.Complete += OnAnimComplete;
			}
		}
	}

	private void OnAnimComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Ends only for a finished non-looping animation on track 0, and only when no DestroyTime
		// is set. A timed effect therefore outlives its animation, and an effect switched to the
		// loop animation keeps running.
		if (DestroyTime <= 0f && trackIndex == 0 && state.GetCurrent(0) != null && !state.GetCurrent(0).Loop)
		{
			SetEnd();
		}
	}

	public void InitAnimShader()
	{
		// Collects every renderer below this object, inactive ones included, so shader changes
		// reach the whole effect.
		AnimShader = new BattleEventObjectShader();
		AnimShader.Init(GetComponentsInChildren<Renderer>(true));
	}

	/// <summary>完了コールバックを差し替える（親から切り離す）</summary>
	public void ResetComplete(Action<BattleEffectBase> onComplete = null)
	{
		// Passing null means a later SetEnd destroys the effect itself.
		OnComplete = onComplete;
	}

	public virtual void OnParentModeChange(BattleDefine.CHARA_MODE mode)
	{
		// Only effects created with destroyWithParentAttack react here; for them, any mode that is
		// not an attack ends the effect.
		if (m_DestroyWithParentAttack && !BattleDefine.CHARA_MODE_Extension.IsAttack(mode))
		{
			SetEnd();
		}
	}

	public virtual void OnSwitchIn()
	{
		// Switching only shows or hides the object. Unity does not run Update on an inactive
		// object, so the end timer pauses while it is switched out.
		gameObject.SetActive(true);
	}

	public virtual void OnSwitchOut()
	{
		gameObject.SetActive(false);
	}

	public virtual void SetNextLoopAnim()
	{
		// Replaces track 0 with the looping animation. A looping track is what stops
		// OnAnimComplete from ending the effect.
		if (m_SkeletonAnim != null && m_SkeletonAnim.state != null && !string.IsNullOrEmpty(m_LoopAnimeName))
		{
			m_SkeletonAnim.state.SetAnimation(0, m_LoopAnimeName, true);
		}
	}

	public virtual void SetEnd()
	{
		// Several end conditions can fire in the same frame or in later frames; only the first
		// call does anything.
		if (IsEnd)
		{
			return;
		}
		IsEnd = true;
		Action<BattleEffectBase> onComplete = OnComplete;
		// Cleared before the call, so the stored callback is dropped once it has been used.
		OnComplete = null;
		if (onComplete != null)
		{
			onComplete(this);
		}
		if (OnCompleteEvent != null)
		{
			OnCompleteEvent(this);
		}
		// 受け取り手がいなければ自分で消える
		if (onComplete == null && this != null)
		{
			// The this != null test uses Unity's destroyed-object comparison, so Destroy is
			// skipped if a listener already destroyed the object.
			Destroy(gameObject);
		}
	}

	/// <summary>消す（isCallBack なら完了コールバックも呼ぶ）</summary>
	public virtual void DestroySelf(bool isCallBack)
	{
		// With isCallBack, SetEnd runs first so the callback and event fire. If no callback was
		// set, SetEnd has already destroyed the object.
		if (isCallBack)
		{
			SetEnd();
		}
		// Marks the effect ended even when no callback runs, so Update stops and later SetEnd
		// calls do nothing.
		IsEnd = true;
		if (this != null)
		{
			Destroy(gameObject);
		}
	}

	protected virtual void Update()
	{
		if (IsEnd)
		{
			return;
		}
		// Under UseNoScaleTime the timer uses real time and ignores TimeScale. Otherwise game time
		// is multiplied by TimeScale: 0.016 s at TimeScale 0.5 adds 0.008 s.
		float delta = UseNoScaleTime ? Time.unscaledDeltaTime : Time.deltaTime * TimeScale;
		if (m_SkeletonAnim != null)
		{
			// Set again every frame so TimeScale changes after Init reach the animation. TimeScale
			// 0.5 with speed 2 gives 1; under unscaled time the value is just the speed.
			m_SkeletonAnim.timeScale = (UseNoScaleTime ? 1f : TimeScale) * m_AnimeSpeed;
		}
		m_CurrentDestroyTime += delta;
		// A positive DestroyTime is checked before the parent link. A zero or negative value turns
		// the timer off.
		if (DestroyTime > 0f && m_CurrentDestroyTime >= DestroyTime)
		{
			SetEnd();
		}
		else if (m_DestroyWithParent && (m_BattleParent == null || m_BattleParent.IsDamage || m_BattleParent.IsDead))
		{
			SetEnd();
		}
	}
}
