/*
 * Carries out one BattleEffectData entry for this character, picking a path from the entry's kind
 * flags in fixed priority: camera, gimmick command, cut-in, visual effect, child-effect detach,
 * bullet, trap, then shadow avatar. Gimmick commands are dispatched on the EffectId string and
 * mostly act on the shared SQ_BattleCtrl and BattleUI singletons. The spawning paths create
 * objects and record them in this character's lists (m_Effects, m_ChildEffects, m_BulletList,
 * m_Gimmicks), with delete or dead-end callbacks back into this class. Several paths read state
 * that earlier entries set, such as m_UsedAreaNo, m_LastSpecifyTimeEffectPos and m_BGCutInEffect,
 * so the order in which entries are played matters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleCharacterBase : MonoBehaviour
{
	/// <summary>
	/// An empty EffectId does nothing. Only camera entries use currentTime. isCallBackForce sends
	/// an entry with no effect flag into the visual-effect path. count picks the hit target for
	/// attack-target bullets.
	/// </summary>
	public void PlayEffectInternal(BattleEffectData effectData, float currentTime, bool isCallBackForce, int count)
	{
		if (string.IsNullOrEmpty(effectData.EffectId))
		{
			return;
		}
		// The flag comes from the root parent's type, so bullets and other children inherit it.
		// When it is set, camera, field display and time-stop commands are skipped for this
		// character.
		bool photon = this.RootParent.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PHOTON_NPC || this.RootParent.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PHOTON_PLAYER || this.RootParent.CharacterType == BattleCharacterBase.CHARACTER_TYPE.SHADOW_AVATER || this.RootParent.CharacterType == BattleCharacterBase.CHARACTER_TYPE.NPC;
		if (effectData.IsCamera)
		{
			if (!photon)
			{
				// The third argument is the time left in the entry: an entry ending at 2.0 and
				// played at 0.5 gives the camera 1.5.
				SQ_BattleCtrl.Instance.BattleCamera.PlayEffect(this, effectData, effectData.EndTime - currentTime);
			}
		}
		else if (effectData.IsGimmick)
		{
			switch (effectData.EffectId)
			{
			case "AddEnemy":
				// With no parameter every event wave is activated; otherwise the parameter names a
				// single wave.
				if (StringExtension.IsNullOrNullStringOrEmpty(effectData.EffectParam))
				{
					SQ_BattleCtrl.Instance.Map.ActivateAllEventWave();
				}
				else
				{
					SQ_BattleCtrl.Instance.Map.ActivateEventWave(effectData.EffectParam);
				}
				break;
			case "AddElementPillar":
				// Parameter "1" removes the existing pillar first, so the new one replaces it
				// instead of adding another.
				if (effectData.EffectParam == "1")
				{
					SQ_BattleCtrl.Instance.Map.DestroyOldElementPillar();
				}
				SQ_BattleCtrl.Instance.Map.ActivateElementPillar(base.transform.position, effectData.Offset, effectData.Scale);
				break;
			case "FieldEvent":
				SQ_BattleCtrl.Instance.Map.PlayEffect(effectData);
				break;
			case "FieldOn":
				if (!photon)
				{
					// Showing the field hides the background canvas. Only gimmicks flagged
					// IsFieldDisp are shown again; the others keep their current display state.
					SQ_BattleCtrl.Instance.Map.FieldDisp = true;
					SQ_BattleCtrl.Instance.BgCanvasGameObject.SetActive(false);
					for (int i = 0; i < SQ_BattleCtrl.Instance.Map.Gimmicks.Count; i++)
					{
						BattleGimmick gimmick = SQ_BattleCtrl.Instance.Map.Gimmicks[i];
						if (gimmick.IsFieldDisp)
						{
							gimmick.SetDisp(true);
						}
					}
				}
				break;
			case "FieldOff":
				if (!photon)
				{
					SQ_BattleCtrl.Instance.Map.FieldDisp = false;
					bool bgActive = true;
					// Parameter "BgDeactivate" keeps the background canvas hidden while the field
					// is off; any other value shows it.
					if (effectData.EffectParam == "BgDeactivate")
					{
						bgActive = false;
					}
					SQ_BattleCtrl.Instance.BgCanvasGameObject.SetActive(bgActive);
					for (int i = 0; i < SQ_BattleCtrl.Instance.Map.Gimmicks.Count; i++)
					{
						BattleGimmick gimmick = SQ_BattleCtrl.Instance.Map.Gimmicks[i];
						if (gimmick.IsFieldDisp)
						{
							gimmick.SetDisp(false);
						}
					}
				}
				break;
			case "DamageNumberTop":
				SQ_BattleCtrl.Instance.SetDamageNumberOnTop(true);
				break;
			case "DamageNumberTopReset":
				SQ_BattleCtrl.Instance.SetDamageNumberOnTop(false);
				break;
			case "ChangeMapLevel1":
				SQ_BattleCtrl.Instance.Map.ChangeLevel(1);
				break;
			case "ChangeMapLevel2":
				SQ_BattleCtrl.Instance.Map.ChangeLevel(2);
				break;
			case "AreaUsedNo":
			{
				int usedAreaNo;
				// A non-numeric parameter leaves the stored area number unchanged.
				if (int.TryParse(effectData.EffectParam, out usedAreaNo))
				{
					this.m_UsedAreaNo = usedAreaNo;
				}
				break;
			}
			case "AreaUsedFlagOn":
			case "AreaUsedFlagOff":
			{
				// Both commands share one body, and the id alone picks the flag. The flag is only
				// written while m_UsedAreaNo is zero or more, as an earlier AreaUsedNo command
				// sets it.
				bool usedFlag = effectData.EffectId == "AreaUsedFlagOn";
				if (this.m_UsedAreaNo >= 0)
				{
					SQ_BattleCtrl.Instance.Map.SetAreaUsedFlag(this.m_UsedAreaNo, usedFlag);
				}
				break;
			}
			case "TimeStopOn":
				if (!photon)
				{
					// The special-skill time-scale layer is set to 0 and this character is marked
					// NoGameTimeScale. The parameter then picks which hit characters also get the
					// DAMAGE no-time-scale type.
					this.NoGameTimeScale = true;
					SQ_BattleCtrl.Instance.GameTimeScaleCtrl.Set(BattleTimeScaleCtrl.TIME_SCALE_LAYER.SPECIAL_SKILL, 0f, -1f);
					if (!StringExtension.IsNullOrNullStringOrEmpty(effectData.EffectParam))
					{
						// "ExternTarget0" marks only the first hit character and does nothing when
						// nothing was hit. "ExternTargetAllAndShadow" marks every hit character,
						// plus everything hit by the shadow avatar's player when this is a
						// BattlePlayer that has one.
						if (effectData.EffectParam == "ExternTarget0" && this.AttackCollider.HitList.Count > 0)
						{
							BattleCharacterBase target = this.AttackCollider.HitList[0];
							target.SetNoGameTimeScale(BattleCharacterBase.NO_TIME_SCALE_TYPE.DAMAGE);
						}
						else if (effectData.EffectParam == "ExternTargetAllAndShadow")
						{
							List<BattleCharacterBase> hitList = this.AttackCollider.HitList;
							for (int j = 0; j < hitList.Count; j++)
							{
								hitList[j].SetNoGameTimeScale(BattleCharacterBase.NO_TIME_SCALE_TYPE.DAMAGE);
							}
							BattlePlayer battlePlayer = this as BattlePlayer;
							if (battlePlayer != null)
							{
								if (battlePlayer.ShadowAvater != null)
								{
									if (battlePlayer.ShadowAvater.ShadowPlayer != null)
									{
										hitList = battlePlayer.ShadowAvater.ShadowPlayer.AttackCollider.HitList;
										for (int k = 0; k < hitList.Count; k++)
										{
											hitList[k].SetNoGameTimeScale(BattleCharacterBase.NO_TIME_SCALE_TYPE.DAMAGE);
										}
									}
								}
							}
						}
						else
						{
							// Any other non-empty parameter is reported through the debug logger,
							// and no hit character is marked.
							this.m_BaseDebug.LogError("TimeStopOnで不正なパラメータが検出されました");
						}
					}
				}
				break;
			case "TimeStopOff":
				if (!photon)
				{
					// Reverses TimeStopOn: the special-skill layer goes back to 1, this
					// character's flag is cleared, and so is the controller's ResetNoTimeScale.
					// Hit targets are not touched here.
					this.NoGameTimeScale = false;
					SQ_BattleCtrl.Instance.GameTimeScaleCtrl.Set(BattleTimeScaleCtrl.TIME_SCALE_LAYER.SPECIAL_SKILL, 1f, -1f);
					SQ_BattleCtrl.Instance.ResetNoTimeScale = false;
				}
				break;
			case "SetTimeScale":
				// Skipped during an event. The character is marked NoGameTimeScale whenever the
				// requested speed differs from 1, so 0.5 marks it and 1.0 clears it.
				if (!SQ_BattleCtrl.Instance.IsEvent)
				{
					SQ_BattleCtrl.Instance.GameTimeScaleCtrl.Set(BattleTimeScaleCtrl.TIME_SCALE_LAYER.DEFAULT, effectData.AnimeSpeed, -1f);
					this.NoGameTimeScale = !Mathf.Approximately(1f, effectData.AnimeSpeed);
				}
				break;
			case "ShadowHide":
				// Only the x component of Scale is used as the shadow size.
				this.ShadowSize = effectData.Scale.x;
				break;
			case "ClearChildEffect":
				if (this.m_ChildEffects != null)
				{
					for (int i = 0; i < this.m_ChildEffects.Count; i++)
					{
						// Effects owned by the buff system keep running. Every other child effect
						// is told to end, but it stays in the list here.
						if (!this.m_Buff.IsBuffEffect(this.m_ChildEffects[i]))
						{
							BattleEffectBase childEffect = this.m_ChildEffects[i];
							childEffect.SetEnd();
						}
					}
				}
				break;
			case "RemoveChildBullet":
				for (int i = 0; i < this.m_BulletList.Count; i++)
				{
					// A bullet whose CharaName matches the parameter is sent to DEAD_END. After
					// each match the index steps back so the same slot is checked again, which
					// matches the list shrinking when that bullet leaves it.
					if (this.m_BulletList[i].CharaName == effectData.EffectParam)
					{
						this.m_BulletList[i].ModeChange(BattleDefine.CHARA_MODE.DEAD_END);
						i--;
					}
				}
				break;
			case "AdvEvent":
			{
				// The scenario is skipped when the player setting is 1 and the quest was already
				// cleared with its story. Otherwise the BossAppear scenario plays, but only when
				// the external story player has finished and the quest has such a scenario.
				int advEventSwitch = PlayerPrefs.GetInt("SETTING_ADV_EVENT_SWITCH", 0);
				if (OutGameUtility.IsClearedQuestWithADV(SVO.battle_quest.chapter_id, SVO.battle_quest.quest_id, SVO.battle_quest.part_no) && advEventSwitch == 1)
				{
					break;
				}
				if (SQ_BattleCtrl.Instance.IsFinishedAdvFromExternal() && AdventureConst.mfIsExistMainScenario(SVO.battle_quest.m_battle_quest_mast_VO, AdventureConst.enBattleScenario.BossAppear))
				{
					SQ_BattleCtrl.Instance.PlayAdvFromExternal(AdventureConst.mfGetMainScenarioName(SVO.battle_quest.m_battle_quest_mast_VO, AdventureConst.enBattleScenario.BossAppear));
				}
				break;
			}
			case "BgColor":
				SQ_BattleCtrl.Instance.Map.FieldParam.Fade(effectData.Color, effectData.AnimeTime);
				break;
			case "BgColorReset":
				SQ_BattleCtrl.Instance.Map.FieldParam.FadeDefault(effectData.AnimeTime);
				break;
			case "BgGrdColor":
				// The gradient's second color is built from Scale's x, y and z as red, green and
				// blue, so Scale (1, 0, 0) gives red.
				SQ_BattleCtrl.Instance.BgFade.ColorToUpdate(effectData.Color, new Color(effectData.Scale.x, effectData.Scale.y, effectData.Scale.z), effectData.AnimeTime);
				break;
			case "BgGrdColorReset":
				// A reset fades both gradient colors to black over AnimeTime.
				SQ_BattleCtrl.Instance.BgFade.ColorToUpdate(Color.black, Color.black, effectData.AnimeTime);
				break;
			case "BgGrdPosition":
				// Offset.z carries the plane distance; "Default" restores the controller's stored
				// default distance.
				if (effectData.EffectParam != "Default")
				{
					SQ_BattleCtrl.Instance.BgCanvas.planeDistance = effectData.Offset.z;
				}
				else
				{
					SQ_BattleCtrl.Instance.BgCanvas.planeDistance = SQ_BattleCtrl.Instance.BgCanvasDefaultDistance;
				}
				break;
			case "BgGrdOrder":
				if (effectData.EffectParam != "Default")
				{
					// Offset.z is cast to int, so 3.7 becomes sorting order 3. "Default" restores
					// the stored default order.
					SQ_BattleCtrl.Instance.BgCanvas.sortingOrder = (int)effectData.Offset.z;
				}
				else
				{
					SQ_BattleCtrl.Instance.BgCanvas.sortingOrder = SQ_BattleCtrl.Instance.BgCanvasDefaultOrder;
				}
				break;
			case "ScreenColor":
				// Both fade colors get the same value, which gives a flat screen tint.
				BattleUI.Instance.Screenfade.ColorToUpdate(effectData.Color, effectData.Color, effectData.AnimeTime);
				break;
			case "ScreenBlendAlpha":
				BattleUI.Instance.Screenfade.Blend(BattleDefine.BLEND.ALPHA);
				break;
			case "ScreenBlendAdd":
				BattleUI.Instance.Screenfade.Blend(BattleDefine.BLEND.ADD);
				break;
			case "ScreenBlendSub":
				BattleUI.Instance.Screenfade.Blend(BattleDefine.BLEND.SUB);
				break;
			case "ScreenBlendNega":
				BattleUI.Instance.Screenfade.Blend(BattleDefine.BLEND.NEGA);
				break;
			case "ScreenBlendMono":
				BattleUI.Instance.Screenfade.Blend(BattleDefine.BLEND.MONO);
				break;
			case "StartFormation":
			{
				BattleEnemy battleEnemy = this as BattleEnemy;
				if (battleEnemy != null)
				{
					// Only enemies react. int.Parse throws if the parameter is not an integer
					// string.
					int formation = int.Parse(effectData.EffectParam);
					battleEnemy.OnStartFormation(formation);
				}
				break;
			}
			case "ModeChangeToFakeClone":
			{
				BattleEnemy battleEnemy = this as BattleEnemy;
				if (battleEnemy != null)
				{
					// The parameter has the form "number:time", so "2:1.5" gives clone 2 and time
					// 1.5. The time is parsed with the invariant culture, so a dot is the decimal
					// separator on every locale.
					string[] parameters = effectData.EffectParam.Split(new char[]
					{
						':'
					});
					int cloneNo = int.Parse(parameters[0]);
					float cloneTime = float.Parse(parameters[1], System.Globalization.CultureInfo.InvariantCulture);
					battleEnemy.ModeChangeToFakeClone(cloneNo, cloneTime);
				}
				break;
			}
			case "ResetPlayerTarget":
				// Every field player's auto target is cleared, not only this character's.
				for (int i = 0; i < SQ_BattleCtrl.Instance.FieldPlayers.Count; i++)
				{
					BattlePlayer player = SQ_BattleCtrl.Instance.FieldPlayers[i];
					player.ResetAutoTarget();
				}
				break;
			case "SetPosition":
				// Offset is added as is, without mirroring for facing.
				this.TempPos = base.transform.position + effectData.Offset;
				break;
			case "HideBuffEffect":
				this.ShowBuffEffect(false);
				break;
			case "ShowBuffEffect":
				this.ShowBuffEffect(true);
				break;
			case "ComboCountEffect":
				// The effect plays only while a combo is running.
				if (SQ_BattleCtrl.Instance.ComboNum > 0)
				{
					BattleUI.Instance.Combo.StartRenzankouEffect();
				}
				break;
			case "CutInDestroy":
				// Ends only the background cut-in. A time-stop cut-in is held in m_CutInEffect and
				// is not touched here.
				if (this.m_BGCutInEffect != null)
				{
					this.m_BGCutInEffect.SetEnd();
				}
				break;
			case "ChangeForm":
			{
				BattleEnemy battleEnemy = this as BattleEnemy;
				if (battleEnemy != null)
				{
					// Sets the enemy's form from the parameter and shows the boss HP break UI.
					// Non-enemies ignore the command.
					battleEnemy.Form = int.Parse(effectData.EffectParam);
					BattleUI.Instance.ShowBossHpBreak();
				}
				break;
			}
			case "DrawOrder":
				// "HitTarget" sets the sorting order of every hit character's Spine renderer; any
				// other value sets this character's own. The order is Offset.z cast to int.
				if (effectData.EffectParam == "HitTarget")
				{
					if (this.m_AttackCollider != null)
					{
						if (this.m_AttackCollider.HitList != null)
						{
							for (int i = 0; i < this.m_AttackCollider.HitList.Count; i++)
							{
								// Unity's == null test also catches hit characters whose objects
								// were destroyed.
								if (!(this.m_AttackCollider.HitList[i] == null))
								{
									SkeletonAnimation anim = this.m_AttackCollider.HitList[i].Anim;
									if (anim != null)
									{
										Renderer renderer = anim.GetComponent<Renderer>();
										if (renderer != null)
										{
											renderer.sortingOrder = (int)effectData.Offset.z;
										}
									}
								}
							}
						}
					}
				}
				else if (this.m_Anim != null)
				{
					Renderer renderer = this.m_Anim.GetComponent<Renderer>();
					if (renderer != null)
					{
						renderer.sortingOrder = (int)effectData.Offset.z;
					}
				}
				break;
			case "ResetDamageCount":
				// The damage count is reset only when it is positive.
				if (this.m_DamageCount > 0f)
				{
					this.m_DamageCount = 0f;
				}
				break;
			case "Skin":
				if (this.m_Anim != null)
				{
					// A named skin goes to the main animation only. "Default" sets both
					// animations, using "buff" while the KAMEWARI_VOMIT buff is active and
					// "normal" otherwise.
					if (effectData.EffectParam != "Default")
					{
						this.SetAnimSkin(this.m_Anim, effectData.EffectParam);
					}
					else if (this.m_Buff != null && this.m_Buff.IsBuff(BattleDefine.BUFF_ID.KAMEWARI_VOMIT))
					{
						this.SetAnimSkin(this.m_Anim, "buff");
						this.SetAnimSkin(this.m_EffectAnim, "buff");
					}
					else
					{
						this.SetAnimSkin(this.m_Anim, "normal");
						this.SetAnimSkin(this.m_EffectAnim, "normal");
					}
				}
				break;
			case "Layer":
				if (this.m_Anim != null)
				{
					int layer = 0;
					// The parameter is a Unity layer name, and "Default" returns to the BattleChar
					// layer. Both the main and the effect animation objects move to that layer.
					if (effectData.EffectParam != "Default")
					{
						layer = LayerMask.NameToLayer(effectData.EffectParam);
					}
					else
					{
						layer = LayerMask.NameToLayer("BattleChar");
					}
					if (this.m_Anim != null)
					{
						this.m_Anim.gameObject.layer = layer;
					}
					if (this.m_EffectAnim != null)
					{
						this.m_EffectAnim.gameObject.layer = layer;
					}
				}
				break;
			case "BodySize":
				if (this.BodyCollider != null)
				{
					// Scale.x gives the new body size; "Default" restores the collider's
					// DefaultBodySize.
					if (effectData.EffectParam != "Default")
					{
						this.BodyCollider.BodySize = effectData.Scale.x;
					}
					else
					{
						this.BodyCollider.BodySize = this.BodyCollider.DefaultBodySize;
					}
				}
				break;
			case "TargetColor":
				if (this.m_AttackCollider != null)
				{
					if (this.m_AttackCollider.HitList != null)
					{
						// Each hit character's event color fades to Color over AnimeTime, or back
						// to white for "Default".
						bool isDefault = effectData.EffectParam == "Default";
						for (int i = 0; i < this.m_AttackCollider.HitList.Count; i++)
						{
							if (!(this.m_AttackCollider.HitList[i] == null))
							{
								BattleEventObjectColor objectColor = this.m_AttackCollider.HitList[i].AnimEventObjectColor;
								if (objectColor != null)
								{
									if (!isDefault)
									{
										objectColor.ColorToUpdate(effectData.Color, effectData.AnimeTime, 1f);
									}
									else
									{
										objectColor.ColorToUpdate(Color.white, effectData.AnimeTime, 1f);
									}
								}
							}
						}
					}
				}
				break;
			case "TimerStart":
				// Restarts the timer from 0. If the parameter does not parse, TryParse writes 0
				// into the limit.
				this.m_IsTimerActive = true;
				this.m_DurationTime = 0f;
				float.TryParse(effectData.EffectParam, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out this.m_DurationTimeLimit);
				break;
			case "ReleaseThrowTarget":
				// Releases this character's thrown child. A player also releases the thrown child
				// held by each of its bullets.
				this.ReleaseThrowChild();
				if (this is BattlePlayer)
				{
					for (int i = 0; i < this.m_BulletList.Count; i++)
					{
						this.m_BulletList[i].ReleaseThrowChild();
					}
				}
				break;
			case "MutsuCounterSuccess":
				this.SuperSkillSuccess();
				break;
			case "ChargeLimitFluctuate":
			{
				int chargeLimit = 0;
				if (int.TryParse(effectData.EffectParam, out chargeLimit))
				{
					// Only an integer parameter changes the next charge limit.
					this.SetNextChargeLimit(chargeLimit);
				}
				break;
			}
			default:
				// Unknown commands are logged and otherwise ignored.
				this.m_BaseDebug.LogError("未定義のエフェクトコマンド:" + effectData.EffectId);
				break;
			}
		}
		else if (effectData.IsCutIn)
		{
			// In co-op only the "Boss_Appear" cut-in plays, and NPCs and shadow avatars never play
			// cut-ins.
			if (SQ_BattleCtrl.Instance.IsCoop && effectData.EffectId != "Boss_Appear")
			{
				return;
			}
			if (this.CharacterType == BattleCharacterBase.CHARACTER_TYPE.NPC || this.CharacterType == BattleCharacterBase.CHARACTER_TYPE.SHADOW_AVATER)
			{
				return;
			}
			// When the common define apple_flag is set, break cut-ins are skipped.
			if (SVO.common_defines.apple_flag)
			{
				if (effectData.IsBreakCutIn)
				{
					return;
				}
			}
			BattleEffectBase prefab = SQ_BattleCtrl.Instance.EffectManager.GetPrefab(effectData.EffectId);
			// Each call creates a new instance from the prefab. If the instance is not a
			// BattleEffectCutIn, nothing more is done with it.
			BattleEffectBase cutInInstance = UnityEngine.Object.Instantiate<BattleEffectBase>(prefab);
			BattleEffectCutIn battleEffectCutIn = cutInInstance as BattleEffectCutIn;
			if (battleEffectCutIn != null)
			{
				if (effectData.IsCutInTimeStop)
				{
					// A time-stop cut-in saves the current game time scale in m_CutinOldTimeScale
					// before setting the special-skill layer to 0, and is held as m_CutInEffect.
					// Other cut-ins are held as m_BGCutInEffect, which CutInDestroy ends.
					this.m_CutinOldTimeScale = SQ_BattleCtrl.Instance.GameTimeScale;
					SQ_BattleCtrl.Instance.GameTimeScaleCtrl.Set(BattleTimeScaleCtrl.TIME_SCALE_LAYER.SPECIAL_SKILL, 0f, -1f);
					this.m_CutInEffect = battleEffectCutIn;
				}
				else
				{
					this.m_BGCutInEffect = battleEffectCutIn;
				}
				this.PlayEffectCutin(battleEffectCutIn, effectData);
				// With IsCutInFadeStart set, an animator cut-in calls OnCutInFadeStart when its
				// fade-in begins.
				if (effectData.IsCutInFadeStart)
				{
					BattleEffectAnimatorCutIn battleEffectAnimatorCutIn = battleEffectCutIn as BattleEffectAnimatorCutIn;
					if (battleEffectAnimatorCutIn != null)
					{
						battleEffectAnimatorCutIn.OnFadeInStart = new Action<BattleEffectBase>(this.OnCutInFadeStart);
					}
				}
			}
		}
		else if (effectData.IsEffect || effectData.IsSpecifyNoScaleTimeEffect || effectData.IsSpecifyTimeEffect || isCallBackForce)
		{
			// An attack-target effect is dropped before an instance is taken when nothing was hit,
			// so the later attack-target branch never sees an empty list.
			if (effectData.IsAttackTargetChild && this.m_AttackCollider.HitList.Count <= 0)
			{
				return;
			}
			BattleEffectBase effect = SQ_BattleCtrl.Instance.EffectManager.GetInstance(effectData.EffectId);
			float animeSpeed = effectData.AnimeSpeed;
			float gameTimeScaleSelf = this.GameTimeScaleSelf;
			// These flags go to Init. With IsEndWithRootParentDamage the root parent is passed
			// there instead of this character.
			bool destroyWithParent = effectData.IsEndWithParentDamage || effectData.IsEndWithRootParentDamage;
			bool destroyWithParentAttack = effectData.IsEndWithParentAttack;
			BattleCharacterBase destroyWithBattleCharacterParent = (!effectData.IsEndWithRootParentDamage) ? this : this.RootParent;
			// The placement branches are tested in order and the first match wins. Each child
			// branch parents the effect to this object, to the anim parent or to the Spine object.
			// It passes Offset as a local position with move sign 1 and registers the effect in
			// m_ChildEffects with OnChildEffectDelete.
			if (effectData.IsChild)
			{
				effect.transform.SetParent(base.transform, false);
				Vector3 angle = effectData.Angle;
				effect.Init(effectData.AnimeId, animeSpeed, gameTimeScaleSelf, effectData.AnimeOffsetTime, effectData.Offset, angle, 1, effectData.TurnType, effectData.Scale, effectData.Color, destroyWithBattleCharacterParent, destroyWithParent, destroyWithParentAttack, new Action<BattleEffectBase>(this.OnChildEffectDelete));
				this.m_ChildEffects.Add(effect);
			}
			else if (effectData.IsAnimChild)
			{
				effect.transform.SetParent(this.m_AnimParent.transform, false);
				Vector3 angle = effectData.Angle;
				effect.Init(effectData.AnimeId, animeSpeed, gameTimeScaleSelf, effectData.AnimeOffsetTime, effectData.Offset, angle, 1, effectData.TurnType, effectData.Scale, effectData.Color, destroyWithBattleCharacterParent, destroyWithParent, destroyWithParentAttack, new Action<BattleEffectBase>(this.OnChildEffectDelete));
				this.m_ChildEffects.Add(effect);
			}
			else if (effectData.IsAnimSpineChild)
			{
				effect.transform.SetParent(this.m_Anim.transform, false);
				Vector3 angle = effectData.Angle;
				effect.Init(effectData.AnimeId, animeSpeed, gameTimeScaleSelf, effectData.AnimeOffsetTime, effectData.Offset, angle, 1, effectData.TurnType, effectData.Scale, effectData.Color, destroyWithBattleCharacterParent, destroyWithParent, destroyWithParentAttack, new Action<BattleEffectBase>(this.OnChildEffectDelete));
				this.m_ChildEffects.Add(effect);
			}
			else if (effectData.IsSpeedAngle)
			{
				// The effect is aimed along this character's speed, with the speed angle in
				// degrees (57.29578 per radian) added to z. Moving right at (2, 2) adds 45. Moving
				// left at (-2, 2) mirrors offset.x and scale.x and adds the angle of (2, -2),
				// which is -45.
				effect.transform.SetParent(SQ_BattleCtrl.Instance.EffectParent, false);
				Vector3 offset = effectData.Offset;
				Vector3 angle = effectData.Angle;
				Vector3 scale = effectData.Scale;
				if (this.m_Speed.x < 0f)
				{
					offset.x = -offset.x;
					scale.x = -scale.x;
					angle.y -= angle.y;
					angle.z += Mathf.Atan2(-this.m_Speed.y, -this.m_Speed.x) * 57.29578f;
				}
				else
				{
					angle.z += Mathf.Atan2(this.m_Speed.y, this.m_Speed.x) * 57.29578f;
				}
				effect.Init(effectData.AnimeId, animeSpeed, gameTimeScaleSelf, effectData.AnimeOffsetTime, base.transform.localPosition + offset, angle, this.MoveSign, effectData.TurnType, scale, effectData.Color, destroyWithBattleCharacterParent, destroyWithParent, destroyWithParentAttack, new Action<BattleEffectBase>(this.OnEffectDelete));
			}
			else if (effectData.IsTargetPos && this.m_HomingTarget != null)
			{
				// The effect is placed at the homing target's position plus an offset mirrored for
				// facing. Without a homing target, this branch and the next fall through to the
				// later ones.
				effect.transform.SetParent(SQ_BattleCtrl.Instance.EffectParent, false);
				Vector3 offset = effectData.Offset;
				Vector3 angle = effectData.Angle;
				if (this.IsLeft)
				{
					offset.x = -offset.x;
					angle.y = 180f - angle.y;
				}
				effect.Init(effectData.AnimeId, animeSpeed, gameTimeScaleSelf, effectData.AnimeOffsetTime, this.m_HomingTarget.transform.localPosition + offset, angle, this.MoveSign, effectData.TurnType, effectData.Scale, effectData.Color, destroyWithBattleCharacterParent, destroyWithParent, destroyWithParentAttack, new Action<BattleEffectBase>(this.OnEffectDelete));
			}
			else if (effectData.IsTargetChild && this.m_HomingTarget != null)
			{
				// The effect is parented to the homing target, so it follows that target, and its
				// offset is local.
				effect.transform.SetParent(this.m_HomingTarget.transform, false);
				Vector3 angle = effectData.Angle;
				effect.Init(effectData.AnimeId, animeSpeed, gameTimeScaleSelf, effectData.AnimeOffsetTime, effectData.Offset, angle, 1, effectData.TurnType, effectData.Scale, effectData.Color, destroyWithBattleCharacterParent, destroyWithParent, destroyWithParentAttack, new Action<BattleEffectBase>(this.OnChildEffectDelete));
				this.m_ChildEffects.Add(effect);
			}
			else if (effectData.IsAttackTargetChild && this.m_AttackCollider.HitList.Count > 0)
			{
				// The effect belongs to the first hit character. It is parented to that character,
				// uses that character's delete callback and goes into that character's child and
				// effect lists.
				effect.transform.SetParent(this.m_AttackCollider.HitList[0].transform, false);
				Vector3 angle = effectData.Angle;
				effect.Init(effectData.AnimeId, animeSpeed, gameTimeScaleSelf, effectData.AnimeOffsetTime, effectData.Offset, angle, 1, effectData.TurnType, effectData.Scale, effectData.Color, destroyWithBattleCharacterParent, destroyWithParent, destroyWithParentAttack, new Action<BattleEffectBase>(this.m_AttackCollider.HitList[0].OnChildEffectDelete));
				this.m_AttackCollider.HitList[0].m_ChildEffects.Add(effect);
				this.m_AttackCollider.HitList[0].m_Effects.Add(effect);
			}
			else
			{
				effect.transform.SetParent(SQ_BattleCtrl.Instance.EffectParent, false);
				Vector3 offset = effectData.Offset;
				Vector3 angle = effectData.Angle;
				// Facing left mirrors offset.x and turns angle.y into 180 minus itself, so 30
				// becomes 150. ALWAYS_RIGHT effects keep their angle.
				if (this.IsLeft)
				{
					offset.x = -offset.x;
					if (effectData.TurnType != BattleDefine.EFFECT_TURN_TYPE.ALWAYS_RIGHT)
					{
						angle.y = 180f - angle.y;
					}
				}
				Vector3 position = base.transform.localPosition + offset;
				// When a move end point is stored, it replaces this character's position.
				// IsGroundEffect then drops y to 0, and IsCenterZBaseEffect uses offset.z as the
				// absolute z.
				if (effectData.IsMoveEndPos && this.m_MoveEndPos != null)
				{
					position = this.m_MoveEndPos.Value + offset;
				}
				if (effectData.IsGroundEffect)
				{
					position.y = 0f;
				}
				if (effectData.IsCenterZBaseEffect)
				{
					position.z = offset.z;
				}
				effect.Init(effectData.AnimeId, animeSpeed, gameTimeScaleSelf, effectData.AnimeOffsetTime, position, angle, this.MoveSign, effectData.TurnType, effectData.Scale, effectData.Color, destroyWithBattleCharacterParent, destroyWithParent, destroyWithParentAttack, new Action<BattleEffectBase>(this.OnEffectDelete));
			}
			// Timed effects get AnimeTime as their destroy time, counted in unscaled or scaled
			// time. They also record their world position for bullets that use
			// IsLastSpecifyTimeEffectPos.
			if (effectData.IsSpecifyNoScaleTimeEffect)
			{
				this.m_LastSpecifyTimeEffectPos = effect.transform.position;
				effect.DestroyTime = effectData.AnimeTime;
				effect.UseNoScaleTime = true;
			}
			else if (effectData.IsSpecifyTimeEffect)
			{
				this.m_LastSpecifyTimeEffectPos = effect.transform.position;
				effect.DestroyTime = effectData.AnimeTime;
				effect.UseNoScaleTime = false;
			}
			if (effectData.IsBoneTraceEffect)
			{
				// Every BattleBoneTrace under the effect is bound to this character's Spine
				// animation.
				BattleBoneTrace[] boneTraces = effect.GetComponentsInChildren<BattleBoneTrace>();
				for (int i = 0; i < boneTraces.Length; i++)
				{
					boneTraces[i].Init(this.m_Anim);
				}
			}
			// Every effect from this path is tracked in m_Effects, including those already added
			// to a child list.
			this.m_Effects.Add(effect);
		}
		else if (effectData.IsChildEffectToWorld)
		{
			// Unity names instantiated objects with a "(Clone)" suffix, so matching on EffectId
			// plus that suffix finds child effects made from that prefab.
			string cloneName = effectData.EffectId + "(Clone)";
			for (int i = 0; i < this.m_ChildEffects.Count; i++)
			{
				if (this.m_ChildEffects[i].name.Contains(cloneName))
				{
					// A match moves under the shared effect parent, has ResetComplete called with
					// null and leaves the child list; the index steps back to cover the removal.
					// Only the first match moves unless IsAllChildEffectToWorld is set.
					this.m_ChildEffects[i].transform.SetParent(SQ_BattleCtrl.Instance.EffectParent);
					this.m_ChildEffects[i].ResetComplete(null);
					this.m_ChildEffects.RemoveAt(i);
					i--;
					if (!effectData.IsAllChildEffectToWorld)
					{
						break;
					}
				}
			}
		}
		else if (effectData.IsBullet)
		{
			// Bullets fired by PHOTON_PLAYER, PHOTON_BULLET or PHOTON_NPC characters get the
			// PHOTON_BULLET type; all others get BULLET.
			BattleCharacterBase.CHARACTER_TYPE bulletType = BattleCharacterBase.CHARACTER_TYPE.BULLET;
			if (this.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PHOTON_PLAYER || this.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PHOTON_BULLET || this.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PHOTON_NPC)
			{
				bulletType = BattleCharacterBase.CHARACTER_TYPE.PHOTON_BULLET;
			}
			BattleBullet bullet = null;
			// A pooled bullet is used when the pool has one for this id. Otherwise a new one is
			// instantiated with PoolNum 0.
			if (this.m_BattleBulletPool != null)
			{
				bullet = this.m_BattleBulletPool.GetBullet(effectData.EffectId);
			}
			if (bullet == null)
			{
				BattleBullet bulletPrefab = SQ_BattleCtrl.Instance.EffectManager.GetBulletPrefab(effectData.EffectId);
				bullet = UnityEngine.Object.Instantiate<BattleBullet>(bulletPrefab);
				bullet.PoolNum = 0;
			}
			bool isLeft;
			// ALWAYS_RIGHT faces right, REVERSE faces opposite to this character, and any other
			// turn type copies this character's facing.
			if (effectData.TurnType == BattleDefine.EFFECT_TURN_TYPE.ALWAYS_RIGHT)
			{
				isLeft = false;
			}
			else if (effectData.TurnType == BattleDefine.EFFECT_TURN_TYPE.REVERSE)
			{
				isLeft = !this.IsLeft;
			}
			else
			{
				isLeft = this.IsLeft;
			}
			SkeletonAnimation bulletAnim = null;
			// The start mode is 100 unless the entry gives a non-negative StartMode.
			int startMode = 100;
			if (effectData.StartMode >= 0)
			{
				startMode = effectData.StartMode;
			}
			if (effectData.IsChild)
			{
				// A child bullet is parented to this object but gets this character's world
				// position plus Offset. The offset is not mirrored, and the bullet is not flipped.
				bullet.transform.SetParent(base.transform, false);
				bullet.Init(bulletType, this, bulletAnim, false, base.transform.position + effectData.Offset, effectData.EffectId, 0, startMode, new Action<BattleCharacterBase>(this.OnDeadEndBullet));
			}
			else if (effectData.IsSpeedAngle)
			{
				bullet.transform.SetParent(SQ_BattleCtrl.Instance.EffectParent, false);
				Vector3 offset = effectData.Offset;
				if (this.IsLeft)
				{
					offset.x = -offset.x;
				}
				bullet.Init(bulletType, this, bulletAnim, isLeft, base.transform.localPosition + offset, effectData.EffectId, 0, startMode, new Action<BattleCharacterBase>(this.OnDeadEndBullet));
			}
			else if (effectData.IsAttackTargetChild && this.m_AttackCollider.HitList.Count > 0)
			{
				// count chooses which hit character the bullet attaches to, so it must be below
				// the hit count. The start point is raised by that character's MiniHpHeight.
				int index = count;
				bullet.transform.SetParent(this.m_AttackCollider.HitList[index].transform, false);
				Vector3 position = this.m_AttackCollider.HitList[index].transform.position;
				position.y += this.m_AttackCollider.HitList[index].MiniHpHeight;
				bullet.Init(bulletType, this, bulletAnim, isLeft, position + effectData.Offset, effectData.EffectId, 0, startMode, new Action<BattleCharacterBase>(this.OnDeadEndBullet));
				this.m_BulletList.Add(bullet);
			}
			else
			{
				bullet.transform.SetParent(SQ_BattleCtrl.Instance.EffectParent, false);
				Vector3 offset = effectData.Offset;
				if (this.IsLeft)
				{
					offset.x = -offset.x;
				}
				Vector3 position = base.transform.localPosition + offset;
				// A bullet can start at the last timed effect's recorded position or at a named
				// Spine bone. The bone position is scaled by the animation's local scale and
				// mirrored for facing: bone (2, 3) with scale (0.5, 0.5), facing left, gives
				// offset (-1, 1.5). When no bone has that name, the offset position stays.
				if (effectData.IsLastSpecifyTimeEffectPos)
				{
					position = this.m_LastSpecifyTimeEffectPos;
				}
				else if (effectData.IsSpineBonePos)
				{
					Spine.Bone bone = this.m_Anim.Skeleton.Bones.Find((Spine.Bone x) => x.Data.name == effectData.EffectParam);
					if (bone != null)
					{
						Vector3 boneOffset = new Vector3(bone.WorldX * this.m_Anim.transform.localScale.x, bone.WorldY * this.m_Anim.transform.localScale.y, 0f);
						if (this.IsLeft)
						{
							boneOffset.x = -boneOffset.x;
						}
						position = base.transform.position + boneOffset;
					}
				}
				if (effectData.IsCenterZBaseEffect)
				{
					position.z = offset.z;
				}
				bullet.Init(bulletType, this, bulletAnim, isLeft, position, effectData.EffectId, 0, startMode, new Action<BattleCharacterBase>(this.OnDeadEndBullet));
			}
			// The bullet goes into m_BulletList when that list exists, and is registered with the
			// controller.
			if (this.m_BulletList != null)
			{
				this.m_BulletList.Add(bullet);
			}
			SQ_BattleCtrl.Instance.AddBullet(bullet);
		}
		else if (effectData.IsTrap)
		{
			int level;
			// Breakable boxes are level 1; other traps take this character's level.
			if (effectData.IsBreakableBox)
			{
				level = 1;
			}
			else
			{
				level = this.Level;
			}
			BattleDefine.REGION region = BattleDefine.REGION.NON;
			// A trap takes the gimmick side of its owner. IsReverseRegion swaps the side for
			// both players and enemies.
			if ((this.Region == BattleDefine.REGION.ENEMY && !effectData.IsReverseRegion) || (effectData.IsReverseRegion && this.Region == BattleDefine.REGION.PLAYER))
			{
				region = BattleDefine.REGION.ENEMY_GIMMICK;
			}
			else if (this.Region == BattleDefine.REGION.PLAYER || (effectData.IsReverseRegion && this.Region == BattleDefine.REGION.ENEMY))
			{
				region = BattleDefine.REGION.PLAYER_GIMMICK;
			}
			Vector3 offset = effectData.Offset;
			Vector3 angle = effectData.Angle;
			bool isLeft;
			if (effectData.TurnType == BattleDefine.EFFECT_TURN_TYPE.ALWAYS_RIGHT)
			{
				isLeft = false;
			}
			else if (effectData.TurnType == BattleDefine.EFFECT_TURN_TYPE.REVERSE)
			{
				isLeft = !this.IsLeft;
			}
			else
			{
				isLeft = this.IsLeft;
			}
			if (this.IsLeft)
			{
				offset.x = -offset.x;
			}
			Vector3 position = base.transform.localPosition + offset;
			if (effectData.IsGroundEffect)
			{
				position.y = 0f;
			}
			if (effectData.IsCenterZBaseEffect)
			{
				position.z = offset.z;
			}
			int startMode = 100;
			// Random cannons use the first m_RandomTable entry that is below the controller's area
			// maximum and not yet used. The mode is StartMode plus area times 10 plus 0 or 1, so
			// StartMode 200 with area 3 gives 230 or 231. If no area is free, the mode stays 100.
			if (effectData.IsRandomCannon)
			{
				for (int i = 0; i < this.m_RandomTable.Length; i++)
				{
					int areaNo = this.m_RandomTable[i];
					if (areaNo < SQ_BattleCtrl.Instance.GameConstGurenganCannonAreaMaxNum)
					{
						if (!SQ_BattleCtrl.Instance.Map.GetAreaUsedFlag(areaNo))
						{
							startMode = effectData.StartMode + areaNo * 10 + UnityEngine.Random.Range(0, 2);
							break;
						}
					}
				}
			}
			else if (effectData.StartMode >= 0)
			{
				if (effectData.IsRandomStartMode)
				{
					// For random start modes the hundreds of StartMode are kept, and the remainder
					// indexes m_RandomTable modulo its length: 305 with a 4-entry table gives 300
					// plus table[1].
					int modeBase = effectData.StartMode / 100 * 100;
					int tableIndex = effectData.StartMode % 100 % this.m_RandomTable.Length;
					int randomMode = this.m_RandomTable[tableIndex];
					startMode = modeBase + randomMode;
				}
				else
				{
					startMode = effectData.StartMode;
				}
			}
			List<BattleMapEnemyParam.DropItem> dropItems = null;
			if (effectData.IsBreakableBox)
			{
				dropItems = new List<BattleMapEnemyParam.DropItem>();
				// The box parameter lists drops as comma-separated "id:level" pairs, and a level
				// of "-1" means this character's level. "A:5,B:-1" drops A at level 5 and B at
				// this character's level. Each entry needs a colon, or values[1] is out of range.
				string[] entries = effectData.EffectParam.Split(new char[]
				{
					','
				});
				for (int i = 0; i < entries.Length; i++)
				{
					string[] values = entries[i].Split(new char[]
					{
						':'
					});
					BattleMapEnemyParam.DropItem item = new BattleMapEnemyParam.DropItem();
					item.m_EnemyId = values[0];
					if (values[1] != "-1")
					{
						item.m_Lv = int.Parse(values[1]);
					}
					else
					{
						item.m_Lv = this.Level;
					}
					dropItems.Add(item);
				}
			}
			// The gimmick reports its dead end through OnDeadEndGimmick and is tracked in
			// m_Gimmicks. Fake-clone traps are also handed to the enemy.
			BattleGimmick gimmick = SQ_BattleCtrl.Instance.Map.AddGimmick(dropItems, this, effectData.EffectId, level, region, position, isLeft, angle, string.Empty, startMode);
			gimmick.OnDeadEndEvent += new Action<BattleCharacterBase>(this.OnDeadEndGimmick);
			this.m_Gimmicks.Add(gimmick);
			if (effectData.IsFakeClone)
			{
				BattleEnemy battleEnemy = this as BattleEnemy;
				if (battleEnemy != null)
				{
					battleEnemy.OnCreateFakeClone(gimmick);
				}
			}
		}
		else if (effectData.IsShadowAvater)
		{
			// Only a player with a shadow avatar acts. With a homing target, the destination is
			// this position mirrored through the target at this character's height: self x 1 and
			// target x 4 give x 7. Otherwise it is this position plus an offset mirrored for
			// facing. StartMode is passed on as the avatar's CHARA_MODE.
			BattlePlayer battlePlayer = this as BattlePlayer;
			if (battlePlayer != null)
			{
				if (battlePlayer.ShadowAvater != null)
				{
					Vector3 destPos;
					if (this.m_HomingTarget != null)
					{
						destPos = this.m_HomingTarget.transform.position * 2f - base.transform.position;
						destPos.y = base.transform.position.y;
					}
					else
					{
						Vector3 offset = effectData.Offset;
						if (this.IsLeft)
						{
							offset.x = -offset.x;
						}
						destPos = base.transform.position + offset;
					}
					battlePlayer.ShadowAvater.Start(this.m_HomingTarget, destPos, (BattleDefine.CHARA_MODE)effectData.StartMode);
				}
			}
		}
	}
}
