using System.Collections.Generic;
using UnityEngine;
using BattleDefine;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

public partial class BattleCharacterBase : MonoBehaviour {
	//属性情報取得
	// target_elementの属性がフィールドに出ているか
	private bool CheckElementInFieldPlayers(Element targetElement)
	{
		//プレイヤー
		BattlePlayer player = SQ_BattleCtrl.Instance.Player;
		BattlePlayer friend = SQ_BattleCtrl.Instance.Friend;
		if ((player != null && (Element)player.CharacterVo.m_chara_mast_VO.element_type == targetElement && !player.IsDead)
		  ||(friend != null && (Element)friend.CharacterVo.m_chara_mast_VO.element_type == targetElement && !friend.IsDead)
		)
		{
			return true;
		}
		return false;
	}

	// ターゲットのキャラが交代する前かつスイッチインするキャラの属性と一緒
	private bool CheckElementForSwitchInPlayer(Element targetElement)
	{
		//フィールドに誰もいないときはキャラがスイッチインしないので
		if (SQ_BattleCtrl.Instance.SwitchOutPlayer == null)
		{
			return false;
		}
		if (m_CurrentplayerUnitId != SQ_BattleCtrl.Instance.Player.UnitId && SQ_BattleCtrl.Instance.Player.CharacterVo.element == targetElement)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 更新時.
	/// </summary>
	protected virtual void LateUpdate()
	{
		LateUpdateMove();
	}

	/// <summary>
	/// もう一回位置更新したいときに使用.
	/// </summary>
	public virtual void UpdateAfterPos()
	{
		// UIの更新.
		if (m_BattleUiMiniHp != null)
		{
			m_BattleUiMiniHp.UpdatePos();
		}

		// 影の更新.
		if (m_Shadow != null)
		{
			Vector3 pos = transform.position;
			m_Shadow.transform.position = new Vector3(pos.x, 0f, pos.z);
			float s = ShadowSize * (ShadowHideHeight - pos.y) / ShadowHideHeight;
			if (m_ThrowParent != null)
			{
				m_Shadow.transform.rotation = Quaternion.identity;
			}
			m_Shadow.transform.localScale = (Vector3.one) * Mathf.Max(s, 0f);
		}

		//重心を身体に張り付けるモーションの場合に使用
		if (m_AnimParent != null && m_BattleMoveData != null)
		{
			if (m_BattleMoveData.MoveType == BattleDefine.BattleMoveType.ATTACH_POSITION_BONE ||
				m_BattleMoveData.MoveType == BattleDefine.BattleMoveType.ATTACH_POSITION_BONE_END_Y)
			{
				m_AnimParent.transform.position = m_BoneMoveAnimCenterPos;
			}
		}
	}

	/// <summary>
	/// モードチェンジを行う.
	/// </summary>
	public virtual void ModeChange(BattleDefine.CHARA_MODE mode)
	{
		//子エフェクト達のモードチェンジ
		if (m_ChildEffects != null)
		{
			for (int i = m_ChildEffects.Count; i > 0; i--)
			{
				if (m_ChildEffects[i - 1] == null)
				{
					continue;
				}
				m_ChildEffects[i - 1].OnParentModeChange(mode);
			}
		}

		//死んでいたら、待機状態を終了させる
		if (IsDead && mode.IsWait())
		{
			mode = BattleDefine.CHARA_MODE.DEAD_BOUND;
		}

		//スタンしていたら、待機状態を終了させる
		if (m_Buff != null && m_Buff.IsBuff(BattleDefine.BUFF_ID.STUN) && mode.IsWait())
		{
			mode = BattleDefine.CHARA_MODE.STUN;
		}

		//氷漬けなら強制
		if (m_Buff != null && m_Buff.IsBuff(BattleDefine.BUFF_ID.FREEZE))
		{
			if (IsAir)
			{
				mode = BattleDefine.CHARA_MODE.AIR_FREEZE;
			}
			else
			{
				mode = BattleDefine.CHARA_MODE.FREEZE;
			}
		}

		//亀割れ強制
		if (mode.IsWait() || mode == BattleDefine.CHARA_MODE.RUN || mode == BattleDefine.CHARA_MODE.WAKE_2 | mode == BattleDefine.CHARA_MODE.ATTACK1)
		{
			if (m_Buff != null && m_Buff.KamewariDetachBuffCount > 0)
			{
				m_Buff.KamewariDetachBuffCount = 0;
				mode = BattleDefine.CHARA_MODE.KAMEWARI_GERO;

				// 亀割れ状態解除
				if (m_Buff != null && !m_Buff.IsBuff(BattleDefine.BUFF_ID.KAMEWARI_VOMIT))
				{
					SetAnimSkin(m_Anim, "normal");
					SetAnimSkin(m_EffectAnim, "normal");
				}
			}
		}

		if (OnMotionChanged != null)
		{
			OnMotionChanged(mode);
		}

		//スローモードの終了
		if (Mode.IsThrown() && !mode.IsThrown() && CharacterType != BattleCharacterBase.CHARACTER_TYPE.SHADOW_AVATER)
		{
			ReleaseThrown();
		}

		//モード設定
		BattleDefine.CHARA_MODE modeOld = m_Mode;
		m_Mode = mode;
		m_DebugMode = (int)mode;
		m_ModeTime = 0f;
		ShadowSize = DefaultShadowSize;

		//ダメージモーションに変更されたら、自分をはじく寄生のBUFFを解除する
		if (m_Buff != null && IsDamage)
		{
			m_Buff.DetachBuff(BattleDefine.BUFF_ID.PIYORI);
		}

		//攻撃モーションに変更されたら、攻撃で消えるBUFFを解除する
		if (mode.IsAttack() && m_Buff != null && m_Buff.IsBuff(BattleDefine.BUFF_ID.ATTACK_DELETE_BUFF))
		{
			m_Buff.DetachBuff(BattleDefine.BUFF_ID.ATTACK_DELETE_BUFF);
		}

		//モーションデータ削除
		EndMoveData(BattleMoveData, false);
		if (IsAttackEnable && m_AttackCollider != null)
		{
			m_AttackCollider.EndAttackData(m_BattleAttackData);
		}
		m_BattleMotionData = null;
		m_BattleChainData = null;
		m_BattleAttackData = null;
		EndEffectData(m_BattleEffectData, false);
		m_BattleSeData = null;
		PlaySe(null);

		//待機状態に入ったら、最後のターゲットを解除する
		if (mode.IsWait())
		{
			m_LastTarget = null;
			IsCountered = false;
			m_RandomTable.Shuffle();
		}
		else if (mode == BattleDefine.CHARA_MODE.DEAD_FLY || mode == BattleDefine.CHARA_MODE.DEAD_FLY_LAST ||
				 mode == BattleDefine.CHARA_MODE.DEAD_BOUND && modeOld != BattleDefine.CHARA_MODE.DEAD_FLY && modeOld != BattleDefine.CHARA_MODE.DEAD_FLY_LAST)
		{
		}
		else if (mode == BattleDefine.CHARA_MODE.DEAD_END || mode == BattleDefine.CHARA_MODE.DEAD_END_LAST)
		{
			//終了のコールバック
			OnDeadEnd();

			//死アニメ終了時にUI削除
			if (m_BattleUiMiniHp != null)
			{
				m_BattleUiMiniHp.Close();
			}
		}
		else if (mode == BattleDefine.CHARA_MODE.SWITCH_IN_END || mode == BattleDefine.CHARA_MODE.SWITCH_IN2_END || mode == BattleDefine.CHARA_MODE.SWITCH_IN_TUTO_END)
		{
			//スイッチインの終了のコールバック
			if (m_NavMesh != null)
			{
				m_NavMesh.Warp(transform.position, true);
			}

			if (OnSwitchInEndEvent != null)
			{
				OnSwitchInEndEvent(this);
			}
		}
		else if (mode == BattleDefine.CHARA_MODE.SWITCH_OUT_END)
		{
			//スイッチアウトの終了のコールバック
			if (OnSwitchOutEndEvent != null)
			{
				OnSwitchOutEndEvent(this);
			}

			//UI削除
			if (m_BattleUiMiniHp != null)
			{
				m_BattleUiMiniHp.Close();
			}

			//キャラ非表示にする
			IsLeft = false;
			gameObject.SetActive(false);

			//子エフェクトに表示非表示などの通知
			for (int i = 0; i < m_ChildEffects.Count; i++)
			{
				m_ChildEffects[i].OnSwitchOut();
			}

			return;
		}

		//更新
		UpdateMotion(0f);
	}

	/// <summary>
	/// 死亡時のコントロールクラスへのコールバック。
	/// </summary>
	protected virtual void OnDead()
	{
		//死亡解除フラグが立っていれば、解除される
		Buff.DetachBuff(BattleDefine.BUFF_ID.DEAD_DELETE_BUFF);

		if (OnDeadEvent != null)
		{
			OnDeadEvent(this);
		}
	}

	/// <summary>
	/// DEAD_ENDになるとき。
	/// </summary>
	public virtual bool OnDeadEnd()
	{
		//投げてたら投げるの強制終了
		if (m_ThrowChild != null)
		{
			ReleaseThrowChild();
		}

		//指定エフェクトはループしているので削除しない
		List<BattleEffectBase> loopList = new List<BattleEffectBase>();

		//BUFFループしても消す.
		if (m_Buff != null)
		{
			for (int i = 0; i < m_Buff.BuffList.Count; i++)
			{
				if (m_Buff.BuffList[i].BuffVo != null && m_Buff.BuffList[i].DefaultEffectTime < 0f)//時限式じゃないもの.
				{
					loopList.Add(m_Buff.BuffList[i].LoopEffect);
				}
			}

			//亀割れ状態退避
			bool kamewariVomit = (Buff.KamewariDetachBuffCount > 0 || m_Buff.IsBuff(BattleDefine.BUFF_ID.KAMEWARI_VOMIT));

			//Playerの場合はとっておく
			if(this is BattlePlayer)
			{
				m_Buff.DetachBuffOnDeadEnd();
			}

			//亀割れ状態解除
			if (kamewariVomit)
			{
				Buff.KamewariDetachBuffCount = 0;
				SetAnimSkin(m_Anim, "normal");
				SetAnimSkin(m_EffectAnim, "normal");
			}
		}

		//プレイヤー・バレットはアニメクリアしない
		if ((this is BattlePlayer) == false && (this is BattleBullet) == false)
		{
			//3D用アニメ
			if (m_Anim != null)
			{
				Destroy(m_Anim.gameObject);
				m_Anim = null;
			}

			//エフェクト用アニメ
			if (m_EffectAnim != null)
			{
				Destroy(m_EffectAnim.gameObject);
				m_EffectAnim = null;
			}

			//各種参照解除
			m_AnimEventObject = null;
			m_EffectAnimEventObject = null;
			m_AnimParentRot = null;
			m_AnimShift = null;
			m_AnimShiftInv = null;
			m_AnimShader = null;
		}

		//子エフェクトを削除
		//ネクストエフェクトまで消えるので、ループ中は消せない
		if (m_ChildEffects != null)
		{
			bool isClear = true;
			for (int i = 0; i < m_ChildEffects.Count; i++)
			{
				BattleEffectBase effect = m_ChildEffects[i];
				if (!loopList.Contains(effect))
				{
					effect.DestroySelf(false);
				}
				else
				{
					isClear = false;
				}
			}
			if (isClear)
			{
				m_ChildEffects.Clear();
			}
			else
			{
				m_ChildEffects.RemoveAll(effect => effect == null);
			}
		}

		if (m_Effects != null)
		{
			for (int i = 0; i < m_Effects.Count; i++)
			{
				BattleEffectBase effect = m_Effects[i];

				//OnEffectDeleteが完了時コールバックに設定されているものはリセットする
				if (effect != null && effect.OnComplete != null && effect.OnComplete == OnEffectDelete)
				{
					effect.ResetComplete();
				}
			}
		}


		bool ret = (OnDeadEndEvent != null);//falseで強制削除、trueで削除しない.

		//改定版呼び出し
		if (OnDeadEndEvent != null)
		{
			OnDeadEndEvent(this);
		}
		else
		{
			//プレイヤーは常に残る
			if ((this as BattlePlayer) == null)
			{
				Destroy(this.gameObject);
			}
		}

		//プレイヤー以外は非表示
		if ((this as BattlePlayer) == null)
		{
			this.gameObject.SetActive(false);
		}

		return ret;
	}

	/// <summary>
	/// モーションデータ.
	/// </summary>
	protected virtual void GetMotionAndAnyData(int id, float time,
		ref BattleMotionData motionData,
		ref BattleChainData chainData,
		ref BattleMoveData moveData,
		BattleAttackData attackData,
		ref List<BattleAttackData> attackDatas,
		BattleEffectData effectData,
		ref List<BattleEffectData> effectDatas,
		ref BattleColorData colorData,
		ref BattleRotData rotData,
		ref BattleSeData seData,
		ref BattleSkill skill)
	{
		motionData = m_BattleMotion.Get(id, time);
		if (motionData != null)
		{
			chainData = m_BattleChain.Get(motionData.ChainId, time, chainData);
			moveData = m_BattleMove.Get(motionData.MoveId, time, m_DamageTime, m_DamageTimeRevGround, m_DamageTimeRevAir, m_DamageTimeRevUpper, m_MoveStartTime, this);
			attackDatas = m_BattleAttack.GetDatas(motionData.AttackId, time, attackData);
			effectDatas = m_BattleEffect.GetDatas(motionData.EffectId, time, effectData);
			colorData = m_BattleColor.Get(motionData.EffectId, time);
			rotData = m_BattleRot.Get(motionData.EffectId, time, rotData);
			seData = m_BattleSe.Get(motionData.SeId, time);
			skill = null;
		}
		else
		{
			chainData = null;
			moveData = null;
			attackData = null;
			effectDatas = null;
			colorData = null;
			rotData = null;
			seData = null;
			skill = null;
		}
	}

	/// <summary>
	/// モードの攻撃情報の取得.
	/// </summary>
	public virtual BattleAttackData GetAttackData(int id)
	{
		BattleMotionData motionData = m_BattleMotion.Get(id, 0f);

		if (motionData != null)
		{
			return m_BattleAttack.GetEnableAttackData(motionData.AttackId);
		}

		return null;
	}

	/// <summary>
	/// モードの移動情報の取得.
	/// </summary>
	public virtual BattleMoveData GetMoveData(int id)
	{
		BattleMotionData motionData = m_BattleMotion.Get(id, 0f);

		if (motionData != null)
		{
			return m_BattleMove.Get(motionData.MoveId, 0f, 0f, 0f, 0f, 0f, 0f, this);
		}

		return null;
	}

	/// <summary>
	/// 次のモーションを取得（登りモーションなど特殊）.
	/// </summary>
	protected virtual BattleMoveData GetNextMove(BattleMoveData data)
	{
		return m_BattleMove.GetNext(data);
	}

	/// <summary>
	/// インデックス指定で攻撃情報を取得.
	/// </summary>
	public BattleAttackData GetAttackDataByIndex(int attackDataIndex)
	{
		return m_BattleAttack.GetAll()[attackDataIndex];
	}

	/// <summary>
	/// インデックス指定でエフェクト情報の取得.
	/// </summary>
	public BattleEffectData GetEffectkDataByIndex(int index)
	{
		return m_BattleEffect.GetAll()[index];
	}

	/// <summary>
	/// モーション時間を更新する.
	/// </summary>
	public void UpdateMotion(float time)
	{
		m_ModeTime += time;

		//ダメージ時間の加減算
		UpdateDamageTime(time);

		//モーションデータが無ければ、処理しない
		if (m_BattleMaster == null)
		{
			return;
		}
		if (m_BattleMaster.m_BattleMotion.GetAll().Count <= 0)
		{
			return;
		}

		//モード
		BattleMotionData oldMotionData = m_BattleMotionData;
		BattleChainData oldChainData = m_BattleChainData;
		BattleMoveData oldMoveData = BattleMoveData;
		BattleAttackData oldAttackData = m_BattleAttackData;
		BattleEffectData oldEffectData = m_BattleEffectData;
		BattleColorData oldColorData = m_BattleColorData;
		BattleRotData oldRotData = m_BattleRotData;
		BattleSeData oldSeData = m_BattleSeData;

		//次データ
		List<BattleEffectData> oldEffectDatas = null;
		List<BattleAttackData> newAttackDatas = null;
		BattleMoveData newMoveData = null;
		BattleRotData newRotData = null;

		//データ取得
		GetMotionAndAnyData((int)m_Mode, m_ModeTime,
			ref m_BattleMotionData,
			ref m_BattleChainData,
			ref newMoveData,
			m_BattleAttackData,
			ref newAttackDatas,
			m_BattleEffectData,
			ref oldEffectDatas,
			ref m_BattleColorData,
			ref newRotData,
			ref m_BattleSeData,
			ref m_BattleSkill);

		//指定攻撃があるか
		BattleAttackData forceAttackData = null;
		if (m_DamageData != null && m_DamageData.DamageMode == m_Mode)
		{
			if (m_DamageData.m_WallDamage != null && OldIsWall)
			{
				forceAttackData = m_DamageData.m_WallDamage;
			}
			else if (m_DamageData.m_WallDamageFieldOn != null && OldIsWall && SQ_BattleCtrl.Instance.Map.FieldDisp == true)
			{
				forceAttackData = m_DamageData.m_WallDamageFieldOn;
			}
			else if (m_DamageData.m_CameraSideDamage != null && SQ_BattleCtrl.Instance.BattleCamera.IsInScreen(this) == false)
			{
				forceAttackData = m_DamageData.m_CameraSideDamage;
			}
			else if (m_DamageData.m_GroundDamage != null && OldIsGround && m_ModeTime > GameDeltaTime)
			{
				forceAttackData = m_DamageData.m_GroundDamage;
			}
			else if (m_DamageData.m_BodyBullet != null)
			{
				forceAttackData = m_DamageData.m_BodyBullet;
			}
		}

		//モーション未設定以外で、データがないならエラー
		if (m_BattleMotionData == null &&
			(this as BattleGimmick) == null &&
			m_Mode != BattleDefine.CHARA_MODE.DEAD_END &&
			m_Mode != BattleDefine.CHARA_MODE.DEAD_END_LAST &&
			m_Mode != BattleDefine.CHARA_MODE.SWITCH_OUT_END)
		{
			m_BaseDebug.LogError("Motion is null:" + name + ":" + m_Mode + "(" + (int)m_Mode + ")");
		}

		//より時刻をスキップさせるか
		bool isNoneSE = false;

		//位置の退避
		Vector3 pos = transform.position;

		//移動データの破棄
		if (oldMoveData != newMoveData)
		{
			isNoneSE = EndMoveData(oldMoveData, true);
		}

		//攻撃データの破棄
		if (IsAttackEnable && oldAttackData != null)
		{
			if (forceAttackData != null && oldAttackData != forceAttackData)
			{
				m_AttackCollider.EndAttackData(oldAttackData, forceAttackData);
			}
			else
			{
				//先頭の攻撃データ取得
				BattleAttackData motionAttackData = null;
				if (newAttackDatas != null && newAttackDatas.Count > 0)
				{
					motionAttackData = newAttackDatas[0];
				}

				if (motionAttackData != oldAttackData)
				{
					m_AttackCollider.EndAttackData(oldAttackData, motionAttackData);
				}
			}
		}

		//モーションの移動中心座標.
		if (oldMotionData != m_BattleMotionData)
		{
			m_MotionCenterPos = transform.position;

			//ボーンアニメ開始時とモーション変更時は、開始地点をリセット、同じモーションのつなげでは無視.
			if (oldMotionData == null || oldMotionData.Id != m_BattleMotionData.Id)
			{
				m_BoneMoveAnimCenterPos = transform.position;
			}
		}

		//チェインデータ
		if (oldChainData != m_BattleChainData)
		{
			m_ChainDataRandom = UnityEngine.Random.Range(0f, 1f);
			m_ChainEnable = true;
			m_ChainStartTime = 0f;
			if (oldChainData != null)
			{
				if (oldChainData.Id == m_BattleChainData.Id)//同じチェインが続いていれば、引き継ぐ.
				{
					m_ChainStartTime = oldChainData.EndTime;
				}
			}

			//矢を変数でなくチェインから.
			if (CharacterType == BattleCharacterBase.CHARACTER_TYPE.PLAYER)
			{
				BattleChainData.ArrowResult result = m_BattleChainData.GetJustArrow(CheckCondition);
				bool isShowJust = false;

				//チェインが同じで、レインボーアロー表示インデックスが同じなら、何もしない.
				if (oldChainData != null)
				{
					BattleChainData.ArrowResult red = oldChainData.GetJustArrow(CheckCondition);
					isShowJust = (result.IsEqueal(red));
				}

				//表示を更新する必要があったら、判定.
				if (isShowJust == false)
				{
					if (result.IsJust || result.Is2Arrow || result.Is4Arrow || result.Is6Arrow || result.Is8Arrow)
					{
						m_EffectComboRing = BattleUI.Instance.ComboRing;
						m_EffectComboRing.Show(this, result.Is2Arrow, result.Is4Arrow, result.Is6Arrow, result.Is8Arrow, result.IsJust, () =>
						{
							m_EffectComboRing = null;
						});
					}
					else
					{
						if (m_EffectComboRing != null && m_EffectComboRing.IsEnd == false)
						{
							m_EffectComboRing.Close();
						}
					}
				}
			}
		}

		//移動データの開始
		if (oldMoveData != newMoveData)
		{
			if (newMoveData != null)
			{
				StartMoveData(newMoveData, isNoneSE);
			}
		}

		//モーションデータとアニメが違えば
		if (oldMotionData != m_BattleMotionData)
		{
			//変更先モーションが設定されていれば
			if (m_BattleMotionData != null)
			{
				//アニメタイプを一周期で終わるか判定する。
				IsEndAnime = SetAnim(0, m_BattleMotionData.AnimeId, m_AnimColor[0]);
				SetAnim(1, m_BattleMotionData.AnimeId2, m_AnimColor[1]);

				//破棄されていなかったら
				if (m_EffectAnim != null && m_EffectAnim.gameObject.activeSelf == true)
				{
					//先行入力のズレがあるので、オフセットをかけなおす
					float zOffset = 0f;

					zOffset = motion_anim_mast_Proxy.Get_anim_offset(Id, m_BattleMotionData.AnimeId2, m_BattleMotionData.Anime2Offset);

					m_EffectAnim.transform.localPosition = new Vector3(0f, 0f, zOffset);

					//もしシフトオフセットを制御していたら、オフセットをかけなおす.
					if (m_AnimShift != null)
					{
						m_AnimShift.SetOffset(1, m_EffectAnim.transform.localPosition);
					}
				}

				//モーション最低速度維持処理
				if (ConstAnimeSpeedTime > 0f)
				{
					m_IsEndAnimCount = ConstAnimeSpeedTime;
					IsEndAnime = false;
				}
			}
		}
		//モーションが変わらず、アニメ変更だけなら.
		else if (oldMotionData != null || m_ModeTime == 0f)
		{
			if (m_BattleMotionData == null)
			{
				//一周期でアニメが終わるのフラグを消す.
				IsEndAnime = SetAnim(0, null, m_AnimColor[0]);
				SetAnim(1, null, m_AnimColor[1]);
			}
		}

		//エフェクト更新.
		UpdateEffectData(oldEffectData, oldEffectDatas);

		//カラーデータ
		if (oldColorData != m_BattleColorData || time == 0f)//時間が0なのにカラーデータを切り替えるのは、最初にデフォルトの状態を設定する必要があるため.
		{
			if (m_BattleColorData != null)
			{
				//TargetAnimがマイナスの場合は全てに設定.
				if ((m_AnimColor[0] != null && m_BattleColorData.TargetAnim < 0) || m_BattleColorData.TargetAnim == 1)
				{
					m_AnimColor[0].ColorToUpdate(m_BattleColorData.Color, m_BattleColorData.FadeTime);

					//色が透明だったら表示を消す
					if (m_Shadow != null)
					{
						m_Shadow.gameObject.SetActive((m_BattleColorData.Color.a == 0f) ? false : true);
					}
				}
				if ((m_AnimColor[1] != null && m_BattleColorData.TargetAnim < 0) || m_BattleColorData.TargetAnim == 2)
				{
					m_AnimColor[1].ColorToUpdate(m_BattleColorData.Color, m_BattleColorData.FadeTime);
				}
			}
			else
			{
				for (int i = 0; i < m_AnimColor.Length; i++)
				{
					BattleEventObjectColor color = m_AnimColor[i];
					if (color != null && color.Current != Color.white)
					{
						color.ColorToUpdate(Color.white, 0f);
						if (m_Shadow != null)
						{
							m_Shadow.gameObject.SetActive(true);
						}
					}
				}
			}
		}

		//回転
		StartRotData(oldRotData, newRotData);

		//SE.
		if (oldSeData != m_BattleSeData)
		{
			PlaySe(m_BattleSeData);
		}

		//攻撃当たり判定を持っているなら
		if (IsAttackEnable && m_AttackCollider != null)
		{
			//もし何かモーションデータがあったら.
			int newId = oldMotionData != null ? oldMotionData.Id : 0;
			int moId = m_BattleMotionData != null ? m_BattleMotionData.Id : 0;
			int count = newAttackDatas != null ? newAttackDatas.Count : 0;
			for (int l = 0; (l < count || forceAttackData != null || l == 0); l++)
			{
				//元にする
				BattleCharacterBase attacker = this;
				BattleSkill skill = m_BattleSkill;

				//モーションの攻撃を作成
				if (l < count)
				{
					//モーションに攻撃データがあれば.
					m_BattleAttackData = newAttackDatas[l];
				}
				else if (forceAttackData != null)
				{
					//強制的に攻撃データを表示.
					m_BattleAttackData = forceAttackData;

					//タイミングをずらして一回だけ.
					forceAttackData = null;

					//もし代打ちがいたら変更する.
					attacker = m_DamageAttacker;
					if (m_DamageAttacker == null)
					{
						attacker = m_DamageRootAttacker;
					}

					//攻撃アビリティ名
					skill = m_DamageAttackerSkill;
				}
				else
				{
					m_BattleAttackData = null;
				}

				//攻撃データもモーションも変わっていなければ何もしない.
				if (oldAttackData == m_BattleAttackData && newId == moId)
				{
					continue;
				}

				//攻撃範囲
				bool isLine3 = false;
				if (m_BattleAttackData != null && m_BattleAttackData.Shape.ShapeType == BattleDefine.ATTACK_SHAPE.LINE_TO_MOVE_3D)
				{
					isLine3 = true;
				}

				//更新
				if (isLine3 == true)
				{
					//移動前の座標
					m_LastAttackCenterPos = m_MotionCenterPos;
				}
				else if (m_BattleAttackData == null)
				{
					m_LastAttackCenterPos = pos;
				}
				else
				{
					m_LastAttackCenterPos = m_BoneMoveAnimCenterPos;
				}

				m_AttackCollider.Reset(this,
									   attacker,
									   m_BattleAttackData,
									   skill,
									   AttackTargetLayer,
									   RootParent.OnAttackHit);
			}

			if (m_BattleAttackData != null && m_BattleAttackData == oldAttackData)
			{
				m_LastAttackCenterPos = pos;
			}
		}
	}

	/// <summary>
	/// ダメージ時間の加減算.
	/// </summary>
	protected virtual void UpdateDamageTime(float time)
	{
		m_DamageCount -= time;
		if ((IsDamage == true) && (Buff == null || (Buff.IsBuff(BattleDefine.BUFF_ID.STUN) == false && Buff.IsBuff(BattleDefine.BUFF_ID.PIYORI) == false)))
		{
			if (Mode != BattleDefine.CHARA_MODE.SUIJINGIRI_DANCE)
			{
				m_DamageTotalTime += time;
			}
			else
			{
				m_DamageTotalTime = 0f;
			}
		}
		else
		{
			m_DamageTotalTime = 0f;
		}
	}

	/// <summary>
	/// SEの再生.
	/// </summary>
	protected void PlaySe(BattleSeData seData)
	{
		if (seData != null && string.IsNullOrEmpty(seData.SeId) == false)
		{
			if (seData.Type != BattleDefine.SE_TYPE.ANIME_TRIGGER)
			{
				if (seData.Type == BattleDefine.SE_TYPE.BATTLE_BGM)
				{
					SQ_BattleCtrl.Instance.SoundManager.PlaySe2D(seData.SeId, seData.Volume, seData.BattleSpeedPitch);
				}
				else
				{
					PlayAudio(Adx2Const.CATEGORY.SE, seData.SeId, seData.Volume, seData.BattleSpeedPitch,seData.Loop);
				}
			}
		}

		if (seData != null && string.IsNullOrEmpty(seData.VoiceKey) == false && CharacterType != BattleCharacterBase.CHARACTER_TYPE.NPC)
		{
			string key = GetVoiceKey(seData.VoiceKey);
			if (key != null)
			{//キーが取得されたら、既に再生中かもしれないので止めておく
				StopVoice();
			}
			PlayAudio(Adx2Const.CATEGORY.VOICE, key);
		}

		//ループ再生のストップ
		if(seData == null && !string.IsNullOrEmpty(m_LastPlayLoopSe))
		{
			SA.m_SoundManagerCtrl.StopSound(Adx2Const.CATEGORY.SE, m_LastPlayLoopSe);
			m_LastPlayLoopSe = string.Empty;
		}
	}
	private void PlayAudio(Adx2Const.CATEGORY category, string soundName, float volume = 1, float pitch = 1,bool isLoop = false)//PlaySeで呼ぶ
	{
		if (m_AudioPlayer == null)
		{
			m_AudioPlayer = GetComponent<Adx2Player>();
			if (m_AudioPlayer == null)
			{
				m_AudioPlayer = gameObject.AddComponent<Adx2Player>();
			}
		}

		if(isLoop)
		{
			SA.m_SoundManagerCtrl.StopSound(category, soundName);
		}

		m_AudioPlayer.pitch = BattleUtili.ToADXPitch(pitch);
		m_AudioPlayer.PlayNormal(category, soundName, volume,isLoop);
		if (isLoop)
		{
			m_LastPlayLoopSe = soundName;
		}
		if (category == Adx2Const.CATEGORY.VOICE)
		{
			m_LastPlayVoice = soundName;
		}
	}
	private void PauseAudio(bool pauseSw)//ポーズ時の一時停止
	{
		if(m_AudioPlayer != null)
		{
			bool p = m_AudioPlayer.IsPaused();
			//停止かけて実際の状態が反対の場合は正しく動作させる
			if(((pauseSw == true && p == false) || (pauseSw == false && p == true)))
			{
				m_AudioPlayer.Pause(pauseSw);
			}
		}
	}
	public void StopVoice()
	{
		if (string.IsNullOrEmpty(m_LastPlayVoice) == false)
		{
			SA.m_SoundManagerCtrl.StopSound(Adx2Const.CATEGORY.VOICE, m_LastPlayVoice);
			m_LastPlayVoice = string.Empty;
		}
	}
	public string GetVoiceKey(string baseKey)
	{
		string key = baseKey;

		// ボイスの上書きキーが設定されいる場合の考慮.
		if (string.IsNullOrEmpty(OverWriteVoiceKey) == false) 
		{
			if (baseKey == "Wake" || baseKey == "Damage")
			{
				key = OverWriteVoiceKey;
				OverWriteVoiceKey = null;
			}
		}

		string result = null;

		//交代で出てきたときは、交代したキャラに応じたボイス
		if (SQ_BattleCtrl.Instance.SwitchOutPlayer != null && baseKey == "SwitchIn")
		{
			if (SQ_BattleCtrl.Instance.SwitchOutPlayer.IsDead)
			{
				result = m_BattleVoice.GetRandomVoice(key + "_Dead");
			}
			else
			{
				result = m_BattleVoice.GetRandomVoice(key + "_" + SQ_BattleCtrl.Instance.SwitchOutPlayer.Id);
			}
		}

		if(result == null)
		{
			result = m_BattleVoice.GetRandomVoice(key);//ランダムか、そのまま.
		}

		//ボイス変更時に別ボイス
		if (Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.VOICE_CHANGE))
		{
			if (string.IsNullOrEmpty(result) == false)
			{
				result += "_2";
			}
		}

		return result;
	}

	/// <summary>
	/// ヒットストップ.
	/// </summary>
	public void SetHitStop(float time, Vector3 vibVec)
	{
		if (time <= 0f)
		{
			return;
		}

		//各種設定
		m_HitStopTime = time;
		m_VibVector = vibVec;
		m_VibCount = 0f;

		//止め、スローを掛けない
		if (m_Anim != null)
		{
			m_Anim.timeScale = 0f;
		}
		
		if (m_EffectAnim != null)
		{
			// Debugでスラッシュを止めない設定になっている場合は何もしない
			if (! SQ_BattleCtrl.Instance.DebugSlashNoStop )
			{
				m_EffectAnim.timeScale = 0f;		
			}
		}

		if (m_ChildEffects != null)
		{
			for (int i = 0; i < m_ChildEffects.Count; i++)
			{
				BattleEffectBase effect = m_ChildEffects[i];
				effect.TimeScale = 0f;
			}
		}
	}

	/// <summary>
	/// スロー、タイムリングを使わないモードを設定する.
	/// </summary>
	public void SetNoGameTimeScale(NO_TIME_SCALE_TYPE type)
	{
		m_NoGameTimeScaleType = type;
		OnChangeTimeScale(false);
	}

	/// <summary>
	/// スロータイムスケール自分だけの設定.
	/// </summary>
	public void SetTimeScaleSelf(float scale)
	{
		scale = Mathf.Max(scale, 0f);
		m_GameTimeScaleSelf = scale;
		OnChangeTimeScale();

		//バレットに通知
		List<BattleBullet> tmp = m_BulletList;
		for (int i = 0; i < tmp.Count; i++)
		{
			if (tmp[i] == null)
			{
				continue;
			}

			tmp[i].SetTimeScaleSelf(GameTimeScaleSelf);
		}

		//ギミックに通知
		for (int i = 0; i < m_Gimmicks.Count; i++)
		{
			if (m_Gimmicks[i] == null)
			{
				continue;
			}

			m_Gimmicks[i].SetTimeScaleSelf(GameTimeScaleSelf);
		}

		//エフェクトに通知
		List<BattleEffectBase> tmpE = m_Effects;
		for (int i = 0; i < tmpE.Count; i++)
		{
			if (tmpE[i] == null)
			{
				continue;
			}

			tmpE[i].TimeScale = GameTimeScaleSelf;
		}
	}

	/// <summary>
	/// スロー.
	/// </summary>
	public virtual void OnChangeTimeScale(bool enableNoTimeScaleFlag = true)
	{
		//ヒットストップを掛けなくしたモードがオンならスローを掛けない
		if (enableNoTimeScaleFlag == true && NoGameTimeScale == true)
		{
			return;
		}

		//ヒットストップ中
		if (IsHitStop == true)
		{
			return;
		}

		//基本の速度
		if (m_Anim != null)
		{
			m_Anim.timeScale = AnimeSpeed;
		}
		if (m_EffectAnim != null)
		{
			m_EffectAnim.timeScale = AnimeSpeed;
		}

		//エフェクト用のスロー
		if (m_EffectParticles != null)
		{
			for (int i = 0; i < m_EffectParticles.Length; i++)
			{
				if (m_EffectParticles[i] != null)
				{
					m_EffectParticles[i].playbackSpeed = AnimeSpeed;
				}
			}
		}

		//子エフェクトの同期フラグが有効な場合、更新
		if (m_IsChildEffectSyncTimeScale)
		{
			if (m_ChildEffects != null)
			{
				for (int i = 0; i < m_ChildEffects.Count; i++)
				{
					if (m_ChildEffects[i] != null)
					{
						m_ChildEffects[i].TimeScale = GameTimeScale;
					}
				}
			}
		}
	}

	/// <summary>
	/// 連撃条件の決定を制御するコールバック.
	/// </summary>
	public virtual bool CheckCondition(BattleChainData chainData, int index)
	{
		if (CharacterType == BattleCharacterBase.CHARACTER_TYPE.SHADOW_AVATER)
		{
			//アバターはDEAD_ENDへのチェインのみ許可
			if (chainData.NextMotionIds[index] == BattleDefine.CHARA_MODE.DEAD_END)
			{
				return true;
			}

			return false;
		}

		//弓撃に当たった場合のチェインか.
		if (chainData.NextConditionTypes[index] == BattleDefine.CONDITION.BOW_HIT_ATTACK)
		{
			//弓撃貫通BUFFが付いている場合はチェインしない.
			if (RootParent.Buff != null && RootParent.Buff.IsBuff(BattleDefine.BUFF_ID.BOW_PENETRATE))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// スキルを使用して良いか.
	/// </summary>
	public virtual bool IsSkillEnable(int index)
	{
		return true;
	}

	/// <summary>
	/// 奥義が使用可能か.
	/// </summary>
	public virtual bool IsSuperSkillEnable()
	{
		return true;
	}

	/// <summary>
	/// 隊列によるスティック入力.
	/// </summary>
	public void InputStickByFormation(Vector2 stick)
	{
		if (m_Input != null)
		{
			m_Input.StickInput = stick;
		}
	}
}
