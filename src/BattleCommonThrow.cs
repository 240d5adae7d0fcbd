/*
 * Shows a grab-guide effect on a throwable target. Init loads the throw attack data from the
 * parent player. While that data exists, no event runs, the player can start an attack and stick
 * input is on, Update searches with the throw attack's collider and region and attaches the
 * "GrabGuide" effect to the first result. Any frame without a target ends the effect and drops the
 * reference, so the next hit creates a fresh one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//--------------------------------------------------

public class BattleCommonThrow
{
	private BattlePlayer m_Parent;

	private BattleAttackData ThrowAttackData { get; set; }
	private BattleEffectGrab ThrowGrabEffect { get; set; }

	/// <summary> バトル共通の投げが有効か </summary>
	public bool IsCommonThrowEnable
	{
		get { return BattleUI.Instance.IsStickInputWithoutAi; }
	}

	//--------------------------------------------------

	public void Init(BattlePlayer parent)
	{
		m_Parent = parent;
		this.ThrowAttackData = m_Parent.GetAttackData(20010);
	}

	public void Update()
	{
		bool isHit = false;

		if (this.ThrowAttackData != null
			&& !SQ_BattleCtrl.Instance.IsEvent)
		{
			BattleCharacterBase grabTarget = null;

			if (m_Parent.CanFirstAttack
				&& this.IsCommonThrowEnable
				)
			{
				List<BattleCollisionUtil.FindTargetsResult> targets = SQ_BattleCtrl.Instance.BattleFindTargetsCache;
				BattleDefine.REGION region = this.ThrowAttackData.GetTargetRegion(m_Parent);
				m_Parent.AttackCollider.FindTargets(m_Parent, m_Parent, ThrowAttackData, region, false, ref targets);
				if (targets.Count > 0)
				{
					grabTarget = targets[0].Target;
				}
			}


			if (grabTarget != null)
			{
				isHit = true;
				// Before taking a new guide instance, the last pooled GrabGuide is destroyed.
				if (this.ThrowGrabEffect == null)
				{
					// 強制終了
					BattleEffectBase oldEffect = SQ_BattleCtrl.Instance.EffectManager.GetLastPool("GrabGuide");
					if (oldEffect != null)
					{
						oldEffect.DestroySelf(false);
					}

					this.ThrowGrabEffect = SQ_BattleCtrl.Instance.EffectManager.GetInstance("GrabGuide") as BattleEffectGrab;
				}

				BattleEffectGrab grabEffect = this.ThrowGrabEffect;


				// The guide is re-initialized when it has ended or the target changed. It is
				// parented to the target, raised and scaled by its body size, and given a random
				// yaw.
				if (grabEffect.IsEnd
					|| (grabEffect.transform.parent != grabTarget.transform)
				) 
				{
					grabEffect.transform.SetParent(grabTarget.transform, false);
					float rotR = UnityEngine.Random.Range(0, 360);
					grabEffect.Init(grabTarget, Vector3.up * grabTarget.DamageBodySize, Vector3.up *rotR, Vector3.one * grabTarget.DamageBodySize);
				}
			}
		}

		if (!isHit)
		{
			BattleEffectGrab grabEffect = this.ThrowGrabEffect;

			if (grabEffect != null)
			{
				grabEffect.SetEnd();
				this.ThrowGrabEffect = null;
			}
		}
	}
}
