/*
 * Creates and drives a mirrored copy of a player that moves opposite its parent around a center
 * point. Start spawns the copy from the parent's data, cloned buffs and image, and first retires
 * any copy still alive. The parent then calls OnPreUpdate, OnPostUpdate and OnUpdateAfterPos each
 * frame, and OnReturn, OnModeChange and OnSwitch on its own events. Each of these does nothing
 * while no copy exists, and most also skip a copy in the end mode. End moves the copy into that
 * mode; when the copy reports its death end, it is hidden, dropped, and destroyed later once its
 * bullets are gone.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleShadowAvater
{
	private BattlePlayer m_Parent;

	private BattlePlayer m_ShadowPlayer;

	/// <summary>
	/// The point the copy mirrors around; it follows the center target while that target lives, and
	/// otherwise stays fixed or is shifted to keep the copy inside the move area.
	/// </summary>
	private Vector3 m_CenterPos;

	/// <summary>
	/// While set and alive, its position becomes the mirror center each post-update; it is cleared
	/// once it dies.
	/// </summary>
	private BattleCharacterBase m_CenterTarget;

	/// <summary>
	/// Ended copies that wait here until their bullets finish before their objects are destroyed.
	/// </summary>
	private List<BattleCharacterBase> DeadEndTargets = new List<BattleCharacterBase>();

	public BattlePlayer ShadowPlayer
	{
		get
		{
			return this.m_ShadowPlayer;
		}
	}

	public BattleShadowAvater()
	{
	}

	public void Init(BattlePlayer parent)
	{
		this.m_Parent = parent;
	}

	public void Start(BattleCharacterBase centerTarget, Vector3 pos, BattleDefine.CHARA_MODE mode)
	{
		// A copy left over from an earlier Start goes through the same path as a death end, so
		// only one copy is driven at a time.
		if (this.m_ShadowPlayer != null)
		{
			this.OnDeadEndEvent(this.m_ShadowPlayer);
		}
		this.m_CenterTarget = centerTarget;
		// The center starts midway between the parent and the spawn point, e.g. parent (0,0,0) and
		// pos (4,0,2) give (2,0,1), so the two mirror each other about it.
		this.m_CenterPos = (pos + this.m_Parent.transform.position) / 2f;
		this.m_ShadowPlayer = UnityEngine.Object.Instantiate<BattlePlayer>(SQ_BattleCtrl.Instance.PlayerPrefab);
		this.m_ShadowPlayer.transform.SetParent(this.m_Parent.transform.parent, false);
		CharacterBaseInitArg characterBaseInitArg = new CharacterBaseInitArg();
		chara_special_skill_level_mast_VO specialSkillVo = this.m_Parent.CharacterVo.m_chara_special_skill_level_mast_VO;
		string id = this.m_Parent.CharacterVo.chara_id;
		string charaTypeKey = string.Concat("chara_type", (this.m_Parent.CharacterVo != null ? this.m_Parent.CharacterVo.m_chara_mast_VO.chara_type : string.Empty));
		string motionId = (this.m_Parent.CharacterVo != null ? specialSkillVo.motion_id : string.Empty);
		float damageBodySize = this.m_Parent.DamageBodySize;
		// Buffs are cloned onto the copy without the shadow buff itself.
		BattleBuff battleBuff = this.m_Parent.Buff.Clone(this.m_ShadowPlayer);
		battleBuff.DetachBuff(BattleDefine.BUFF_ID.KORYU_SHADOW);
		// OnDeadEndEvent is passed in as the copy's death-end callback; the body size values are
		// the parent's, with one of them scaled by six.
		characterBaseInitArg.Set(BattleCharacterBase.CHARACTER_TYPE.SHADOW_AVATER, BattleDefine.REGION.PLAYER, 9999, this.m_Parent.CharacterVo.m_chara_mast_VO.chara_name, this.m_Parent.CharacterVo.level, this.m_Parent.Status, battleBuff, new BattleInputDummy(), UnityEngine.Object.Instantiate<GameObject>(this.m_Parent.ImageParam.gameObject), null, new string[] { id, motionId, charaTypeKey, "player", "null" }, this.m_Parent.CharacterVo.chara_id, damageBodySize, damageBodySize, damageBodySize, damageBodySize * 6f, 1f, this.m_Parent.ShadowSize, this.m_Parent.CharacterVo.damage_move_weight, this.OnDeadEndEvent);
		this.m_Parent.CopyInit(characterBaseInitArg, this.m_ShadowPlayer);
		this.m_ShadowPlayer.transform.position = pos;
		this.m_ShadowPlayer.InitialStagePos = pos;
		this.m_ShadowPlayer.IsLeft = !this.m_Parent.IsLeft;
		// Disabled, so Unity does not run its Update; OnPreUpdate calls Update instead, in the
		// parent's order.
		this.m_ShadowPlayer.enabled = false;
		if (this.m_ShadowPlayer.BattleUiMiniHp != null)
		{
			this.m_ShadowPlayer.BattleUiMiniHp.ShowBuffIcon(false);
		}
		this.m_ShadowPlayer.ModeChange(mode);
	}

	public void OnPreUpdate()
	{
		for (int i = 0; i < this.DeadEndTargets.Count; i++)
		{
			// An ended copy is destroyed only once its bullet list is empty; the decrement keeps
			// the loop on the element that shifts into the removed slot.
			if (this.DeadEndTargets[i].BulletList.Count <= 0)
			{
				UnityEngine.Object.Destroy(this.DeadEndTargets[i].gameObject);
				this.DeadEndTargets.Remove(this.DeadEndTargets[i]);
				i--;
			}
		}
		if (this.m_ShadowPlayer == null)
		{
			return;
		}
		this.m_ShadowPlayer.Update();
	}

	public void OnPostUpdate()
	{
		if (this.m_ShadowPlayer == null)
		{
			return;
		}
		if (this.m_ShadowPlayer.Mode == BattleDefine.CHARA_MODE.SUPER_SKILL_KORYU_SHADOW_END)
		{
			return;
		}
		if (this.m_CenterTarget != null)
		{
			if (this.m_CenterTarget.IsDead)
			{
				this.m_CenterTarget = null;
			}
			else
			{
				this.m_CenterPos = this.m_CenterTarget.transform.position;
			}
		}
		// The parent is mirrored across the center on x only, keeping its z offset. Example:
		// center (2,0,1) and parent (0,0,3) give offset (-2,0,2), flipped to (2,0,2), so the copy
		// goes to (4,0,3).
		Vector3 vector = this.m_Parent.transform.position - this.m_CenterPos;
		vector.x = -vector.x;
		Vector3 mirroredPos = this.m_CenterPos + vector;
		if (this.m_CenterTarget == null)
		{
			Rect moveArea = SQ_BattleCtrl.Instance.Map.MoveArea;
			// In the wave-in loop mode, the center snaps to the middle of the move area, and the
			// copy is not clamped. This frame's position was already computed from the old center.
			if (SQ_BattleCtrl.Instance.m_Mode == SQ_BattleCtrl.MODE.WAVE_IN_LOOP)
			{
				Vector2 center = SQ_BattleCtrl.Instance.Map.MoveArea.center;
				this.m_CenterPos.Set(center.x, 0f, center.y);
			}
			else if (!this.m_Parent.IsOuterWallThrough)
			{
				if (mirroredPos.x < moveArea.xMin)
				{
					this.m_CenterPos.x = this.m_CenterPos.x + (moveArea.xMin - mirroredPos.x) / 2f;
					mirroredPos.x = moveArea.xMin;
				}
				else if (mirroredPos.x > moveArea.xMax)
				{
					this.m_CenterPos.x = this.m_CenterPos.x - (mirroredPos.x - moveArea.xMax) / 2f;
					mirroredPos.x = moveArea.xMax;
				}
				if (mirroredPos.z < moveArea.yMin)
				{
					this.m_CenterPos.z = this.m_CenterPos.z + (moveArea.yMin - mirroredPos.z) / 2f;
					mirroredPos.z = moveArea.yMin;
				}
				else if (mirroredPos.z > moveArea.yMax)
				{
					this.m_CenterPos.z = this.m_CenterPos.z - (mirroredPos.z - moveArea.yMax) / 2f;
					mirroredPos.z = moveArea.yMax;
				}
			}
		}
		// The second argument is the step from the copy's current position to its new one.
		this.m_ShadowPlayer.SetPos(mirroredPos, mirroredPos - this.m_ShadowPlayer.transform.position);
	}

	public void OnUpdateAfterPos()
	{
		if (this.m_ShadowPlayer == null)
		{
			return;
		}
		if (this.m_ShadowPlayer.Mode == BattleDefine.CHARA_MODE.SUPER_SKILL_KORYU_SHADOW_END)
		{
			return;
		}
		this.m_ShadowPlayer.UpdateAfterPos();
		// With bone tracing, the copy's animation root is set to the parent's root reflected
		// through the center on every axis.
		if (this.m_Parent.IsBoneTrace)
		{
			Vector3 position = this.m_Parent.AnimParent.position - this.m_CenterPos;
			Vector3 mCenterPos = this.m_CenterPos - position;
			this.m_ShadowPlayer.AnimParent.position = mCenterPos;
		}
	}

	public void OnReturn()
	{
		if (this.m_ShadowPlayer == null)
		{
			return;
		}
		if (this.m_ShadowPlayer.Mode == BattleDefine.CHARA_MODE.SUPER_SKILL_KORYU_SHADOW_END)
		{
			return;
		}
		// The copy is turned to face opposite the parent again.
		this.m_ShadowPlayer.IsLeft = !this.m_Parent.IsLeft;
	}

	public void OnModeChange()
	{
		if (this.m_ShadowPlayer == null)
		{
			return;
		}
		// The parent's mode and skill index are copied, except while the parent uses a super
		// skill.
		if (this.m_Parent.IsSuperSkill || this.m_ShadowPlayer.Mode == BattleDefine.CHARA_MODE.SUPER_SKILL_KORYU_SHADOW_END)
		{
			return;
		}
		this.m_ShadowPlayer.CurrentSkillindex = this.m_Parent.CurrentSkillindex;
		this.m_ShadowPlayer.ModeChange(this.m_Parent.Mode);
	}

	public void OnSwitch()
	{
		if (this.m_ShadowPlayer == null)
		{
			return;
		}
		if (this.m_ShadowPlayer.Mode == BattleDefine.CHARA_MODE.SUPER_SKILL_KORYU_SHADOW_END)
		{
			return;
		}
		// Without a target, the center resets to the middle of the move area before the copy is
		// shown again.
		if (this.m_CenterTarget == null)
		{
			Vector2 center = SQ_BattleCtrl.Instance.Map.MoveArea.center;
			this.m_CenterPos.Set(center.x, 0f, center.y);
		}
		this.m_ShadowPlayer.gameObject.SetActive(true);
	}

	public void End()
	{
		if (this.m_ShadowPlayer == null)
		{
			return;
		}
		// After this, the per-frame, return and mode-change handlers ignore the copy, though the
		// field still holds it.
		this.m_ShadowPlayer.Buff.DetachBuff(BattleDefine.BUFF_ID.KORYU_SHADOW_AVATER);
		this.m_ShadowPlayer.ModeChange(BattleDefine.CHARA_MODE.SUPER_SKILL_KORYU_SHADOW_END);
	}

	private void OnDeadEndEvent(BattleCharacterBase me)
	{
		// The copy is hidden and queued for OnPreUpdate to destroy; clearing the field makes every
		// handler return early until the next Start.
		this.DeadEndTargets.Add(this.m_ShadowPlayer);
		this.m_ShadowPlayer.gameObject.SetActive(false);
		this.m_ShadowPlayer = null;
	}
}
