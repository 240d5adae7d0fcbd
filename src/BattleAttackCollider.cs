/*
 * Detects and applies the hits of one attack. Reset installs the attack data and picks how targets
 * are found from the shape type: an existing hit list, the root parent's hit list, grabbed
 * children, element-matched allies, or a spatial search through UpdateManual. Three parallel lists
 * record the hit targets, their UnitIds and how long ago each was hit. They prevent repeat hits
 * and are shared by reference with a parent through LinkHitList. Each new hit goes through
 * OnDamage, which may queue delayed extra hits, applies the damage, sends co-op damage events and
 * calls the onHit callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// バトルのプレイヤー攻撃判定管理用クラス
/// </summary>
public class BattleAttackCollider : MonoBehaviour {
    /// <summary>攻撃するキャラの攻撃位置計算で使用するキャラのクラス</summary>
    BattleCharacterBase m_AttackPosCharacter;
    /// <summary>攻撃するキャラのクラス</summary>
    BattleCharacterBase m_Attacker;
    /// <summary>攻撃判定データ</summary>
    BattleAttackData m_AttackData;
    /// <summary>前回まで見ていた攻撃判定データ</summary>
    BattleAttackData m_OldAttackData;
    /// <summary>攻撃するスキル</summary>
    BattleSkill m_Skill;
    /// <summary>ターゲット</summary>
    BattleDefine.REGION m_TargetRegion;
    /// <summary>処理を共有する親</summary>
    BattleAttackCollider m_LinkParent;
    /// <summary>共有している攻撃判定のＩＤ</summary>
    int m_LinkId;
    /// <summary>ヒットしたキャラのリスト</summary>
    List<BattleCharacterBase> m_HitList = new List<BattleCharacterBase>();
    /// <summary>ヒットしたキャラのUnitIDのリスト</summary>
    List<int> m_HitListUnitId = new List<int>();
    /// <summary>更新カウント</summary>
    int m_UpdateCount = 0;
    /// <summary>キャラの検索結果を保存しておくためのリスト</summary>
    List<BattleCollisionUtil.FindTargetsResult> m_FindTargetList = new List<BattleCollisionUtil.FindTargetsResult>();
    /// <summary>ダメージ確定時処理処理</summary>
    Action<BattleCharacterBase, BattleDamageUtili.DamageResult> m_OnHit;
    /// <summary>ヒット時間（同じキャラクターを%sec以上ヒットさせない）</summary>
    List<float> m_HitTimeCount = new List<float>();
    /// <summary>ディレイ攻撃用</summary>
    BattleDelayAttackEntry m_DelayAttack;

    /// <summary>攻撃判定時のコールバック</summary>
    public event Action OnAttack;
    /// <summary>リンクバインドID取得</summary>
    public int LinkId { get { return m_LinkId; } }
    /// <summary>攻撃するキャラクター</summary>
    public BattleCharacterBase Attacker { get { return m_Attacker; } }
    /// <summary>攻撃判定データ</summary>
    public BattleAttackData AttackData { get { return m_AttackData; } }
    /// <summary>攻撃するスキル</summary>
    public BattleSkill Skill { get{ return m_Skill; } }
    /// <summary>攻撃特性</summary>
    public BattleDefine.ATTACK_CHARACTERISTIC Characteristic {
        // An attack without a skill reports NON, so characteristic checks on skill-less attacks
        // see no flags set.
        get {
            if(m_Skill != null) {
                return m_Skill.Characteristic;
            }
            return BattleDefine.ATTACK_CHARACTERISTIC.NON;
        }
    }
    /// <summary>左向きかどうか</summary>
    public bool IsLeft { get; private set; }
    /// <summary>攻撃ヒット数</summary>
    public int HitNum { get { return m_HitList.Count; } }
    /// <summary>攻撃ヒットリスト</summary>
    public List<BattleCharacterBase> HitList { get { return m_HitList; } }
    /// <summary> 当たり判定有効なヒットあり </summary>
    public bool IsAttackEnableHit {
        // True only if at least one recorded target is in the damaged state and is not marked
        // throw-invalid.
        get {
            if(HitNum > 0) {
                for(int i = 0; i < HitList.Count; i++) {
                    BattleCharacterBase chara = HitList[i];

                    if(chara.IsDamage && !chara.IsThrowInvalid) {
                        return true;
                    }
                }
            }
            return false;
        }
    }
    /// <summary> 当たり判定有効で被ダメモードが一致したヒットあり </summary>
    public bool HasEnableDamageModeHit {
        get {
            // Reset sets m_AttackData before its null check, so after Reset(null, ...) the
            // previous attack data is used for the damage-mode comparison.
            BattleAttackData attackData = m_AttackData!=null ? m_AttackData : m_OldAttackData;
            if(HitNum > 0 && attackData!=null) {
                for(int i = 0; i < HitList.Count; i++) {
                    BattleCharacterBase chara = HitList[i];

                    if(chara.Mode == attackData.DamageMode) {
                        return true;
                    }
                }
            }
            return false;
        }
    }
    /// <summary>ダメージでの攻撃中か</summary>
    public bool IsDamageAttack { get { return (m_Attacker != m_AttackPosCharacter); } }

    /// <summary>処理を共有するコリジョンとヒットリストを共有
    /// <param name="parent">同じ処理を行う攻撃判定</param>
    /// <param name="linkId">リンクID</param>
    /// </summary>
    public void LinkHitList(BattleAttackCollider parent, int linkId) {
        // Assigning the parent's list objects means adds and removes made through either collider
        // are seen by both. Only the collider without a parent ages the hit times (see the
        // hit-time check in UpdateManual), so the shared entries are not aged twice.
        m_LinkParent = parent;
        if(parent != null) {
            //ヒットリスト等を親のものに差し替え
            m_HitList = parent.m_HitList;
            m_HitListUnitId = parent.m_HitListUnitId;
            m_HitTimeCount = parent.m_HitTimeCount;
        }
        m_LinkId = linkId;
    }

    /// <summary> Awake </summary>
    void Awake() {
        //コライダー初期化
        Reset(null, null, null, null, gameObject.layer, null);

        //移動しない判定にするため剛体を削除
        Rigidbody rig = GetComponent<Rigidbody>();
        if(rig != null) {
            // The collider stays on the object, but with the Rigidbody removed it is no longer a
            // physics-driven body.
            Destroy(rig);
        }
    }

    /// <summary>リセット
    /// <param name="attackPosCharacter">攻撃位置判定で使用するキャラクター</param>
    /// <param name="attacker">攻撃するキャラクター</param>
    /// <param name="attackData">攻撃判定データ</param>
    /// <param name="skill">攻撃するスキル</param>
    /// <param name="targetLayer">相手に設定するレイヤー</param>
    /// <param name="onHit">ヒットした時の処理</param>
    /// </summary>
    public void Reset(BattleCharacterBase attackPosCharacter, BattleCharacterBase attacker, BattleAttackData attackData, BattleSkill skill, int targetLayer, Action<BattleCharacterBase, BattleDamageUtili.DamageResult> onHit) {
        // The previous data is saved before the early return, so even a call that sets up nothing
        // still records what was active before.
        m_OldAttackData = m_AttackData;
        m_AttackData = attackData;
        // Null data or negative Power stops here. The attacker, skill, callback and region keep
        // their values from the last valid Reset.
        if(attackData == null || attackData.Power < 0) {
            return;
        }
        m_AttackPosCharacter = attackPosCharacter;
        m_Attacker = attacker;
        m_AttackData = attackData;
        m_Skill = skill;
        m_OnHit = onHit;
        // attacker is used without a null check from here on, so a valid attackData requires a
        // non-null attacker.
        m_TargetRegion = attackData.GetTargetRegion(attacker);
        IsLeft = attacker.IsLeft;

        // EXTERN shapes do not clear or search. They damage whatever m_HitList already holds
        // (possibly filled through a linked parent), at the target's own position or offset by
        // Shape.OffsetPos.
        if(m_AttackData.Shape.ShapeType == BattleDefine.ATTACK_SHAPE.EXTERN || m_AttackData.Shape.ShapeType == BattleDefine.ATTACK_SHAPE.EXTERN_OFFSET_POS) {
            //外部の敵リストを使用
            for( int i=0;i< m_HitList.Count;++i ){
                BattleCharacterBase target = m_HitList[i];
                if(target == null) {
                    continue;
                }
                //ふってくるだけ用の攻撃の場合は 死ぬ以外は判定なし
                if((this.AttackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_FINISH) == BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_FINISH) {
                    // Under INVISIBLE_FINISH, only targets for which IsDeadly is true take the
                    // hit.
                    if(!target.IsDeadly) {
                        continue;
                    }
                }

                if(m_AttackData.Shape.ShapeType == BattleDefine.ATTACK_SHAPE.EXTERN) {
                    //対象者そのものの位置を使用する
                    OnDamage(target, target.transform.position);
                } else {
                    //対象者にオフセット指定箇所を加算した位置を使用する
                    OnDamage(target, target.transform.position + AttackData.Shape.OffsetPos);
                }
            }
        } else if(m_AttackData.Shape.ShapeType == BattleDefine.ATTACK_SHAPE.ATTACKER_EXTERN) {
            //親攻撃側の敵リストを使用
            BattleCharacterBase tmpTarget;
            // Targets are read from the root parent's own collider list, not this one. Nothing is
            // added to m_HitList here.
            for(int i = 0; i< m_Attacker.RootParent.AttackCollider.m_HitList.Count; i++) {
                tmpTarget = m_Attacker.RootParent.AttackCollider.HitList[i];
                if(tmpTarget == null) {
                    continue;
                }
                //ふってくるだけ用の攻撃の場合は 死ぬ以外は判定なし
                if((this.AttackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_FINISH) == BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_FINISH) {
                    if(!tmpTarget.IsDeadly) {
                        continue;
                    }
                }

                //自身にダメージ判定を与えないように制御しないとダメ
                if(SQ_BattleCtrl.Instance.SwitchOutPlayer == tmpTarget) {
                    continue;
                }

                //何故か親が死ぬと敵やプレイヤーの位置が(0,0,0)になることがあるので対象者になんかする必要はなさそう。
                OnDamage(tmpTarget, tmpTarget.transform.position);
            }
        } else if(m_AttackData.Shape.ShapeType == BattleDefine.ATTACK_SHAPE.PARENT_THROWN) {
            //掴み解除の場合はここで抜ける
            if(m_Attacker != null && m_Attacker.ThrowChild != null) {
                // Only the attacker's single ThrowChild is hit. The hit list is not changed.
                OnDamage(m_Attacker.ThrowChild, m_Attacker.ThrowChild.transform.position);
            }
        } else if(m_AttackData.Shape.ShapeType == BattleDefine.ATTACK_SHAPE.BULLET_THROWN) {
            //掴み解除の場合はここで抜ける
            ResetHitList();
            if(m_Attacker != null) {
                List<BattleCharacterBase> tmpCharaList = m_Attacker.BulletThrowChild;
                for(int i = 0; i < tmpCharaList.Count;++i) {
                    if(tmpCharaList[i] != null) {
                        BattleCharacterBase tmpTarget = tmpCharaList[i];
                        m_HitList.Add(tmpTarget);
                        m_HitListUnitId.Add(tmpTarget.UnitId);
                        m_HitTimeCount.Add(0.0f);
                        OnDamage(tmpTarget, tmpTarget.transform.position);
                    }
                }
            }
        }
        else if(m_AttackData.Shape.ShapeType <= BattleDefine.ATTACK_SHAPE.ELEMENT_MATCH_NON && m_AttackData.Shape.ShapeType >= BattleDefine.ATTACK_SHAPE.ELEMENT_MATCH_SHIN) {
            //属性選択したキャラを殴る
            ResetHitList();
            // The shape's offset from ELEMENT_MATCH_NON, taken as an absolute value, is used as the
            // Element index for the shapes from ELEMENT_MATCH_SHIN to ELEMENT_MATCH_NON.
            int tempShapetype = (int)m_AttackData.Shape.ShapeType - (int)BattleDefine.ATTACK_SHAPE.ELEMENT_MATCH_NON;
            // For example, a shape two entries below ELEMENT_MATCH_NON gives an offset of -2,
            // which becomes Element value 2.
            Element tempElement = (Element)Mathf.Abs(tempShapetype);
            // Player and Friend are checked one after the other against the same element and buff
            // list. Each can be hit once per Reset.
            HitElementMacthChara(SQ_BattleCtrl.Instance.Player, tempElement, m_AttackData.Buffs);
            HitElementMacthChara(SQ_BattleCtrl.Instance.Friend, tempElement, m_AttackData.Buffs);
        }
        else {
            ResetHitList();
            // Any other shape does a fresh spatial search at once. Passing true lets this first
            // check run even during hit stop.
            UpdateManual(true);
        }
    }
    /// <summary>
    /// 指定属性と一致したキャラの属性のみヒットする処理
    /// </summary>
    /// <param name="a_Target"></param>
    /// <param name="a_Element"></param>
    void HitElementMacthChara(BattlePlayer a_Target, Element a_Element, List<BattleAttackData.BattleAttackBuffData> a_BuffList = null) {
        if(a_Target == null) {
            return;
        }
        // An offset that does not match a defined Element value produces no hit.
        if(!Enum.IsDefined(typeof(Element),a_Element)) {
            return;
        }
        bool isCheckBuff = true;
        if(a_BuffList != null && a_Target.Buff != null) {
            //指定のBuffが入ってるか調べて入ってなかったら落とす
            int buffNum = 0;
            for(int i = 0; i < a_BuffList.Count; i++) {
                if(a_Target.Buff.IsBuff(a_BuffList[i].BuffVo)) {
                    buffNum++;
                }
            }
            // isCheckBuff stays true unless the target has every buff in the list. An empty list
            // gives 0 == 0 and so blocks the hit whenever the target has a Buff.
            isCheckBuff = !(buffNum == a_BuffList.Count);
        }
        // A hit is recorded in all three lists before damage is applied, the same way UpdateManual
        // does it.
        if(a_Target.CharacterVo != null && a_Target.CharacterVo.element == a_Element && isCheckBuff) {
            m_HitList.Add(a_Target);
            m_HitListUnitId.Add(a_Target.UnitId);
            m_HitTimeCount.Add(0.0f);
            OnDamage(a_Target, a_Target.transform.position);
        }
        
    }

    /// <summary>ヒットリストをリセット</summary>
    void ResetHitList() {
        //掴み対象維持の場合はリセットしない
        if(m_AttackData.MaxHitNum != -2) {
            m_HitList.Clear();
            m_HitListUnitId.Clear();
            m_HitTimeCount.Clear();
        }
    }

    /// <summary>更新処理
    /// <param name="isReset">リセットフラグ</param>
    /// </summary>
    public void UpdateManual(bool isReset = false) {
        // The same guard as in Reset, because UpdateManual is also called from outside
        // (EndAttackData, external callers).
        if(m_AttackData == null || m_AttackData.Power < 0) {
            return;
        }

        if(m_Attacker == null) {
            return; 
        }

        //通常掴み成功中
        if((this.AttackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.COMMON_THROW) == BattleDefine.ATTACK_CHARACTERISTIC.COMMON_THROW) {
            BattlePlayer player = m_Attacker as BattlePlayer;
            if(player == null || player.CommonThrow == null || !player.CommonThrow.IsCommonThrowEnable) {
                return;
            }
        }

        // These shapes resolve their hits entirely in Reset. Hit stop suspends per-frame checks
        // but not the reset-time check.
        if(m_AttackData.Shape.ShapeType == BattleDefine.ATTACK_SHAPE.PARENT_THROWN 
                        || m_AttackData.Shape.ShapeType == BattleDefine.ATTACK_SHAPE.BULLET_THROWN
                        || m_AttackData.Shape.ShapeType == BattleDefine.ATTACK_SHAPE.EXTERN
            || m_AttackData.Shape.ShapeType == BattleDefine.ATTACK_SHAPE.EXTERN_OFFSET_POS
                        || m_AttackData.Shape.ShapeType == BattleDefine.ATTACK_SHAPE.ATTACKER_EXTERN
            || (m_AttackData.Shape.ShapeType <= BattleDefine.ATTACK_SHAPE.ELEMENT_MATCH_NON && m_AttackData.Shape.ShapeType >= BattleDefine.ATTACK_SHAPE.ELEMENT_MATCH_SHIN)
                        || (!isReset && m_Attacker != null && m_Attacker.IsHitStop)) {
            return;
        }

        //イベント中で自分の攻撃じゃない場合は、早抜け
        //クリア完了時と、力尽きて続けるかを選択する所は攻撃OKで通す
        if(SQ_BattleCtrl.Instance.IsEvent && !SQ_BattleCtrl.Instance.IsTutotialBattle && SQ_BattleCtrl.Instance.m_Mode != SQ_BattleCtrl.MODE.CLEAR && SQ_BattleCtrl.Instance.m_Mode != SQ_BattleCtrl.MODE.CONTINUE_LOOP && SQ_BattleCtrl.Instance.m_Mode != SQ_BattleCtrl.MODE.BATTLE_LOOP_DEAD || SQ_BattleCtrl.Instance.IsTutorialAttackDisable) {
            if((m_AttackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.EVENT_ATTACK) != BattleDefine.ATTACK_CHARACTERISTIC.EVENT_ATTACK) {
                return;
            }
        }

        if(m_Attacker.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PHOTON_BULLET) {
            return;
        }
     
        // The count is copied so the hit loop can notice when UpdateManual runs again while damage
        // is being applied (for example from a hit callback) and stop.
        m_UpdateCount++;
        int updateCount = m_UpdateCount;

        //ヒット判定有効時間チェック(一定でない場合はHITチェック)
        float hitTime = m_AttackData.NoOnceHitTime;
        // Each entry ages by the attacker's GameDeltaTime and is dropped once it exceeds
        // NoOnceHitTime, so the target can be hit again. For example, with 0.5 and a delta of 0.2,
        // the entry is removed on the third update (0.6). A negative value disables expiry.
        if(hitTime >= 0.0f && m_LinkParent == null) {
            // The index only advances when nothing is removed, because RemoveAt shifts the later
            // entries down.
            for(int i = 0; i < m_HitTimeCount.Count;) {
                m_HitTimeCount[i] += m_Attacker.GameDeltaTime;
                if(m_HitTimeCount[i] > hitTime) {
                    m_HitList.RemoveAt(i);
                    m_HitListUnitId.RemoveAt(i);
                    m_HitTimeCount.RemoveAt(i);
                }
                else {
                    ++i;
                }
            }
        }

        //親のみ対象
        if(m_AttackData != null && m_AttackData.Shape.ShapeType == BattleDefine.ATTACK_SHAPE.ONLY_PARENT) {
            m_FindTargetList.Clear();
            // Only the attacker's direct parent transform is checked. It must not be fully invalid
            // or in the THROWN state.
            if(m_Attacker != null && m_Attacker.transform.parent != null) {//親がいなければスルー仕様変更
                BattleCharacterBase parent = m_Attacker.transform.parent.GetComponent<BattleCharacterBase>();
                if(parent != null && !parent.IsAllInvalid && parent.Invalid != BattleDefine.INVALID_TYPE.THROWN) {
                    Vector3 pos = parent.transform.position;
                    // The hit point is raised to half the parent's damage-body height above its
                    // position.
                    pos.y += parent.DamageBodyHeight / 2;
                    m_FindTargetList.Add(new BattleCollisionUtil.FindTargetsResult(parent, pos));   //親はここでしか判定しないのでAttackerの最終攻撃位置で判定
                }
            }
        }
        else {
            // With enableHitList true, targets already in m_HitList are filtered out of the
            // search.
            FindTargets(m_AttackPosCharacter, m_Attacker, m_AttackData, m_TargetRegion, true, ref m_FindTargetList);
        }

        List<BattleCollisionUtil.FindTargetsResult> findTargetList = m_FindTargetList;
        for( int i=0; i<findTargetList.Count; ++i ){
            //攻撃側を最後にする
            if(findTargetList[i].Target == m_Attacker && i < findTargetList.Count - 1) {
                BattleCollisionUtil.FindTargetsResult tmpResult = findTargetList[i];
                findTargetList.RemoveAt(i);
                findTargetList.Add(tmpResult);
            }

            BattleCollisionUtil.FindTargetsResult target = findTargetList[i];
            // In CLEAR mode, players are not hit by their own non-event attacks. Attacks credited
            // to another character still reach them.
            if(target.Target is BattlePlayer && SQ_BattleCtrl.Instance.m_Mode == SQ_BattleCtrl.MODE.CLEAR && !IsDamageAttack && (m_AttackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.EVENT_ATTACK) != BattleDefine.ATTACK_CHARACTERISTIC.EVENT_ATTACK) {
                //婚約モードでは攻撃側も判定を取る
                continue;
            }
            // A dodging target is sent to OnDodge instead of being recorded. INEVITABLE_ATTACK
            // bypasses this.
            if(target.Target.Invalid == BattleDefine.INVALID_TYPE.DODGE && (this.AttackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.INEVITABLE_ATTACK) != BattleDefine.ATTACK_CHARACTERISTIC.INEVITABLE_ATTACK) {
                //回避は回避ステートとなる
                target.Target.OnDodge(m_Attacker.RootParent);
            }
            else {
                // Stops if a nested Reset or UpdateManual ran during an earlier OnDamage in this
                // loop.
                if(m_AttackData == null || updateCount != m_UpdateCount) {
                    break;
                }
                // MaxHitNum of 0 or more caps the total number of recorded hits. For example, with
                // 3, the fourth target ends the loop. -5 and -6 are the special cases handled
                // below.
                if(m_AttackData.MaxHitNum >= 0) {
                    if(m_AttackData.MaxHitNum <= m_HitList.Count) {
                        //連続攻撃数超えていたら抜ける
                        break;
                    }
                }
                if(m_AttackData.MaxHitNum == -5 && m_Attacker.ThrowChild != null) {
                    //連続掴んでいる時はさらに追加しない
                    break;
                }

                if(m_AttackData.MaxHitNum == -6 && m_HitList.Count >=1) {
                    //ホーミング攻撃は一度ヒットすると以降はヒットさせないようにする
                    break;
                }

                // All three lists are appended in lockstep. FindTargets and the expiry loop both
                // rely on matching indices.
                m_HitList.Add(target.Target);
                m_HitListUnitId.Add(target.Target.UnitId);
                m_HitTimeCount.Add(0.0f);
                OnDamage(target.Target, target.Pos);
            }
        }

        // Raised after every pass that gets past the guards, even if nothing was hit.
        if(OnAttack != null) {
            OnAttack();
        }
    }

    /// <summary>Update</summary>
    void Update() {
        // Delayed extra hits queued by OnDamage advance on the attacker's game time, and only once
        // one has been created.
        if(m_DelayAttack != null) {
            m_DelayAttack.Update(Attacker.GameDeltaTime);
        }
    }

    /// <summary>攻撃を終了</summary>
    public void EndAttackData(BattleAttackData oldAttackData, BattleAttackData nextAttackData = null) {
        //攻撃判定終了
        if(nextAttackData == null && m_AttackData != null) {
            // A last hit check runs only when no follow-up attack is given, and only if the end
            // time differs from the previous data's or no previous data exists.
            if(m_OldAttackData == null || m_OldAttackData.EndTime != m_AttackData.EndTime) {
                //攻撃対象が攻撃者でなければ、＆移動攻撃チェック
                if((m_AttackData.GetTargetRegion(m_Attacker) & BattleDefine.REGION.SELF) != BattleDefine.REGION.SELF
                    && (m_AttackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.NO_MOTION_END_HIT) == 0x00) {

                    // A player or enemy attacker that is currently damaged skips this final check.
                    if((m_Attacker is BattlePlayer || m_Attacker is BattleEnemy) && m_Attacker.IsDamage) {
                        //ダメージ中はヒットしない
                    }
                    else {
                        UpdateManual(false);
                    }
                }
            }
        }
    }

    /// <summary> キャラ検索 </summary>
    public void FindTargets(BattleCharacterBase posChar, BattleCharacterBase attacker, BattleAttackData attackData, BattleDefine.REGION targetRegion, bool enableHitList, ref List<BattleCollisionUtil.FindTargetsResult> result) {
        // The predicate returns false to exclude a candidate. The checks run in order, and the
        // first exclusion wins.
        BattleCollisionUtil.FindTargets(posChar, attackData.ShapeTarget, attackData.Shape, targetRegion, delegate(BattleCharacterBase enemy) {
            // Fully invalid or thrown targets are excluded, as are melee-invalid targets when the
            // attacker is not a BattleBullet. INEVITABLE_ATTACK overrides all of these.
            if((enemy.IsAllInvalid || enemy.Invalid == BattleDefine.INVALID_TYPE.THROWN) || (attacker as BattleBullet == null && enemy.Buff.IsBuff(BattleDefine.BUFF_ID.INVALID_MELEE))) {
                if((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.INEVITABLE_ATTACK) != BattleDefine.ATTACK_CHARACTERISTIC.INEVITABLE_ATTACK) {
                    return false;
                }
            }
            //完全掴んでいる時は設定なし
            if(BattleDefine.CHARA_MODE_Extension.IsThrown(attackData.DamageMode) && enemy.IsThrowInvalid && !attackData.IsArmorless) {
                //外でダメージ量もらってたらダメージもらう
                if(attackData.Power <= 0.0f) {
                    return false;
                }
            }
            //吹っ飛び状態はダウンを受けない
            if(enemy.Invalid == BattleDefine.INVALID_TYPE.DOWN && attacker.BattleSkill == null && attacker.IsSuperSkill == false) {
                //中の判定ステートがDOWNなら攻撃攻撃中ならDownを受ける
                return false;
            }
            //対地攻撃
            if((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.GROUND) == BattleDefine.ATTACK_CHARACTERISTIC.GROUND) {
                if(enemy.IsFlying) {
                    return false;
                }
            }

            //対地限定攻撃
            if((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.GROUND_POS) == BattleDefine.ATTACK_CHARACTERISTIC.GROUND_POS) {
                if(enemy.IsAir) {
                    return false;
                }
            }

            //ふってくるだけ用の攻撃の場合は 死ぬ以外は判定なし
            if((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_FINISH) == BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_FINISH) {
                if(!enemy.IsDeadly) {
                    return false;
                }
            }

            //「通常掴み」ならガード/アーマーのありを事前に判定
            if((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.COMMON_THROW) == BattleDefine.ATTACK_CHARACTERISTIC.COMMON_THROW){

                // The sign of MoveSign times the return-direction factor decides the flag given to
                // the guard/armor check. For example, a MoveSign of 1 with a left return gives 1
                // (false).
                bool isAllMimic = (enemy.MoveSign * ( BattleUtili.IsDamageReturnLeft(attacker, attackData, enemy) ? 1 : -1 )) < 0;
                BattleDamageUtili.DamageResult res = new BattleDamageUtili.DamageResult();
                BattleDamageUtili.CheckGuardOrArmor(attacker, attackData, enemy, isAllMimic, ref res);

                //ガードorアーマーあり判定
                if(res.IsAnyGuard || res.m_IsSuperArmor){
                    return false;
                }
            }
            if(attackData.MaxHitNum == -6) {
                //ホーミング攻撃の場合、
                if(attacker.HomingTarget != null && attacker.HomingTarget != enemy) {
                    return false;
                }
            }
            if(enableHitList) {
                for(int i = 0; i < m_HitList.Count; i++) {
                    // Both the reference and the UnitId must match. A recorded entry whose UnitId
                    // differs does not block the character.
                    if(m_HitList[i] == enemy && m_HitListUnitId[i] == enemy.UnitId) {
                        return false;
                    }
                }
            }
            // Excludes a target that is itself attacking on this attacker's behalf while this
            // collider is also in that mode.
            if(enemy.IsDamageAttack && enemy.DamageAttacker == attacker && m_AttackPosCharacter.IsDamageAttack) {
                return false;
            }
            return true;
        }, ref result);
    }

    /// <summary>ダメージ処理を呼び出します</summary>
    BattleDamageUtili.DamageResult OnDamage(BattleCharacterBase target, Vector3 pos) {
        float damageRate = 1.0f;

        if(Attacker.Buff != null
           && !BattleDefine.CHARA_MODE_Extension.IsThrown(AttackData.DamageMode) && AttackData.Power > 0.0f
           && !(Attacker is BattleBullet)) {

            // The buff sum is truncated to an int. Any value of 1 or more queues delayed repeat
            // hits through a single BattleDelayAttackEntry per collider.
            int hitNum = (int)Attacker.Buff.GetBuffParamSum(BattleDefine.BUFF_ID.DAMAGE_HIT_NUM);
            if(hitNum > 0) {
                //挙動が共通化されているので攻撃判定の中で接続しないように処理
                if(m_DelayAttack == null) {
                    m_DelayAttack = new BattleDelayAttackEntry();
                    m_DelayAttack.Init(this);
                }

                BattleDelayAttackEntry.HitData data = new BattleDelayAttackEntry.HitData();
                data.m_Target = target;
                data.m_DamageArg = new BattleCharacterBase.DamageArg(Attacker, AttackData, Skill, pos, null, 1.0f, true);
                data.m_HitCount = hitNum;
                data.m_DelayTime =  2.0f / 15.0f;   //半エフェクト分＝攻撃アニメが１倍で６フレほど遅れてくる
                m_DelayAttack.HitEntry(data);

                //2ヒット以降の攻撃は１ヒット攻撃扱い
                damageRate = BattleDelayAttackEntry.GetDamageRate(hitNum, 0);
            }
        }

        // The result is passed to the public OnDamage overload, so directly applied hits follow
        // the same co-op and callback path.
        BattleDamageUtili.DamageResult res = target.Damage(new BattleCharacterBase.DamageArg(Attacker, AttackData, Skill, pos, null, damageRate, true));    //連続HIT
        OnDamage(target, res);
        return res;
    }
    /// <summary>ダメージ確定処理
    /// <param name="target">ダメージ対象</param>
    /// <param name="res">ダメージ結果</param>
    /// </summary>
    public void OnDamage(BattleCharacterBase target, BattleDamageUtili.DamageResult res) {
        //協力プレイ//
        if(SVO.battle_coop_party != null) {
            if(res != null) {
                //協力プレイのまやちゃんIDはSQ_BattleCtrl.Instance.Helper.CoopPartner.UnitId
                //対処:自分以外のプレイヤーからのダメージ処理に関しては受け付けない

                //挙動：敵キャラの場合は、攻撃者側のクライアントで処理を行う
                if(target.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PHOTON_ENEMY
                    || (target.CharacterType == BattleCharacterBase.CHARACTER_TYPE.GIMMICK && target.Region == BattleDefine.REGION.PLAYER_GIMMICK)
                    || (target.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PHOTON_NPC && SVO.battle_coop_party.IsMasterClient)
                    || (target.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PLAYER || res.m_IsKilled)) {  //プレイヤーかギミック

                    // A player attacker sends its current skill index. Other attackers send -1.
                    BattlePlayer player = m_Attacker as BattlePlayer;
                    if(player != null) {
                        SA.m_PhotonNetworkCtrl.SendDamage(new CoopDamageEventVO(m_Attacker, m_AttackData, player.CurrentSkillindex, target, res));
                    }
                    else {
                        SA.m_PhotonNetworkCtrl.SendDamage(new CoopDamageEventVO(m_Attacker, m_AttackData, -1, target, res));
                    }
                }
            }
        }

        //外部リストのため共通処理で
        if(m_OnHit != null) {
            // Every resolved hit reaches the Reset callback, including those found through
            // external lists.
            m_OnHit(target, res);
        }
    }
}
