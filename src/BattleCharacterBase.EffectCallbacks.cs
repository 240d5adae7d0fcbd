/*
 * Handles cut-in, effect, bullet and gimmick callbacks for a battle character and exposes its
 * movement state. Playing a cut-in routes its completion to OnCutInComplete, and both fade-start
 * and completion put the SPECIAL_SKILL time-scale layer back to m_CutinOldTimeScale, but only for
 * the cut-in held in m_CutInEffect. Child-effect deletion removes the effect from m_ChildEffects
 * and then goes through OnEffectDelete, which drops it from m_Effects and destroys it.
 */
using UnityEngine;

public partial class BattleCharacterBase : MonoBehaviour {

  protected virtual void PlayEffectCutin(BattleEffectCutIn cutIn, BattleEffectData effectData) {
    // The cut-in takes this character's side only when the data marks it as a sign cut-in;
    // otherwise false is passed.
    BattleUtili.ShowCutInEffect(cutIn, null, null, Vector2.zero, null, 0f, true, effectData.IsSignCutIn ? this.IsLeft : false, effectData.IsVib, this.OnCutInComplete);
  }

  protected void OnCutInFadeStart(BattleEffectBase effectBase) {
    // A stale or different effect does not touch the time scale.
    if (this.m_CutInEffect == effectBase) {
      (this.m_CutInEffect as BattleEffectAnimatorCutIn).OnFadeInStart = null;
      this.m_CutInEffect = null;
      SQ_BattleCtrl.Instance.GameTimeScaleCtrl.Set(BattleTimeScaleCtrl.TIME_SCALE_LAYER.SPECIAL_SKILL, this.m_CutinOldTimeScale, -1f);
    }
  }

  public void OnCutInComplete(BattleEffectBase effectBase) {
    if (this.m_CutInEffect == effectBase) {
      this.m_CutInEffect = null;
      SQ_BattleCtrl.Instance.GameTimeScaleCtrl.Set(BattleTimeScaleCtrl.TIME_SCALE_LAYER.SPECIAL_SKILL, this.m_CutinOldTimeScale, -1f);
    }
    if (this.m_BGCutInEffect == effectBase)
      this.m_BGCutInEffect = null;
    // The effect is destroyed whether or not it matched either stored cut-in.
    effectBase.DestroySelf(false);
  }

  protected void OnChildEffectDelete(BattleEffectBase effect) {
    if (this.m_ChildEffects.Exists(x => x == effect)) {
      this.m_ChildEffects.Remove(effect);
      if (this.m_EffectComboRing == effect)
        this.m_EffectComboRing = null;
    }
    // Child effects also pass through OnEffectDelete so they are destroyed too.
    this.OnEffectDelete(effect);
  }

  protected void OnEffectDelete(BattleEffectBase effect) {
    if (this.m_Effects.Exists(x => x == effect)) {
      this.m_Effects.Remove(effect);
    }
    effect.DestroySelf(true);
  }

  private void OnDeadEndBullet(BattleCharacterBase bullet_) {
    BattleBullet battleBullet = bullet_ as BattleBullet;
    // Unsubscribing comes before the null check, so the handler detaches even when the list is
    // gone.
    battleBullet.OnDeadEndEvent -= this.OnDeadEndBullet;
    if (this.m_BulletList == null)
      return;
    this.m_BulletList.Remove(battleBullet);
  }

  private void OnDeadEndGimmick(BattleCharacterBase gimmick_) {
    BattleGimmick battleGimmick = gimmick_ as BattleGimmick;
    battleGimmick.OnDeadEndEvent -= this.OnDeadEndGimmick;
    if (this.m_Gimmicks == null)
      return;
    this.m_Gimmicks.Remove(battleGimmick);
  }

  private void ShowBuffEffect(bool isShow) {
    if (this.Buff != null)
      this.Buff.ShowBuffEffect(isShow);
    if (!(this.m_BattleUiMiniHp != null))
      return;
    this.m_BattleUiMiniHp.ShowBuffIcon(isShow);
  }

  protected BattleMoveData BattleMoveData {
    get {
      return this.m_BattleMoveData;
    }
  }

  public Vector3 MoveVector {
    get {
      // Unity returns a zero vector when the speed is too small to normalize.
      return this.m_Speed.normalized;
    }
  }

  public Vector3 MotionCenterPos {
    get {
      return this.m_MotionCenterPos;
    }
  }

  public Vector3? MoveEndPos {
    get {
      return this.m_MoveEndPos;
    }
  }

  public Vector3 TempPos {
    get {
      return this.m_TempPos;
    }
    set {
      this.m_TempPos = value;
    }
  }

  public bool IsBoneTrace {
    get {
      // Returns true only for the three bone-attach move types; missing move data gives false.
      if (this.m_BattleMoveData == null || this.m_BattleMoveData.MoveType != BattleDefine.BattleMoveType.ATTACH_PARENT_BONE && (this.m_BattleMoveData.MoveType != BattleDefine.BattleMoveType.ATTACH_POSITION_BONE && this.m_BattleMoveData.MoveType != BattleDefine.BattleMoveType.ATTACH_POSITION_BONE_END_Y))
        return false;
      return true;
    }
  }
}
