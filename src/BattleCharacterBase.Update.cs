/*
 * Runs one frame of a battle character's update. It first sorts out frame-wide states: the
 * black-screen state (time stopped, or the root parent in a cut-in), audio pause, the status
 * colour and the timer. Hit-stop takes over next: the body and effect animations shake in place on
 * unscaled time, and the rest of the frame is skipped. Otherwise collider, nav mesh, motion,
 * animation, rotation, colours and buffs are advanced. Then the current chain entries are scanned
 * from last to first, and the first one satisfied switches the mode. Movement and the attack
 * collider are updated last. Buffered input times are set to 999 once a condition consumes them.
 */
using System;
using UnityEngine;
using MASTER_TABLE = motion_anim_mast_Proxy;

public partial class BattleCharacterBase : MonoBehaviour
{
    /// <summary>
    /// Per-frame entry point. Each branch below ends by returning early or by falling through to
    /// the movement update, so where a new step goes decides whether it also runs during black
    /// screen and hit-stop.
    /// </summary>
    public virtual void Update()
    {
       // Until the character is initialised, nothing runs, not even the audio pause or colour
       // sync.
       if (!IsInit)
       {
           return;
       }

		// Set once here, then used further down to end the frame after the audio, colour and timer
		// work has already been done.
		bool is_black_screen = false;
		// A zero or negative game delta counts as black screen, and so does a cut-in on the root
		// parent, even when this character's own delta is positive.
		if (this.GameDeltaTime <= 0 || RootParent.IsCutIn ) // カメラ演出やpause中は黒塗り演出（ヒットストップは除く) 
		{
			is_black_screen = true;
		}


		// 音を止める
		if (GameDeltaTime <= 0 && RootParent.IsCutIn == false) 
		{
			// Audio is paused only when time is stopped and no cut-in is running. During a cut-in,
			// sound keeps playing even though the frame is treated as black screen.
			PauseAudio (true);
		}
		else 
		{
			// Unpaused every other frame, so a pause lasts only while time stays stopped.
			PauseAudio (false);
		}


		//色をセットする
		if (this.m_AnimColor [0] != null) 
		{
			// The first colour slot takes the current status colour before any early return, so it
			// stays in sync during black screen and hit-stop too.
			this.m_AnimColor [0].SecondCurrent = this.StatusColor;
		}
		
		// サムライタイマー処理
		if (this.m_IsTimerActive) 
		{
			// Adds scaled game time, and does so even on frames that later return for black screen
			// or hit-stop. TIMER_OVER_LIMIT compares the total with m_DurationTimeLimit.
			this.m_DurationTime += this.GameDeltaTime;
		}

		// Scaled time drives motion, rotation, colours, nav mesh and movement. The unscaled value
		// below drives only the hit-stop countdown and shake, so their length does not follow the
		// game time scale.
		float delta_time = this.GameDeltaTime;
		float delta_time_no_scale = SQ_BattleCtrl.Instance.GameDeltTimeNoScale;

		// Nothing after this point runs on a black-screen frame: no motion, no chain transitions,
		// no movement.
		if( is_black_screen == true )
		{
			// 黒塗り演出中はここで処理を終了する 
			return; 
		}
		else if (m_HitStopTime > 0) // ヒットストップ中
        {
			// Counted down on unscaled time. A positive remainder means still shaking; zero or
			// less means hit-stop ends on this frame.
			m_HitStopTime -= delta_time_no_scale;
			
			if(m_HitStopTime >0)
			{
				// Shake flip interval of 1/30 s. At 60 fps that flips every second frame.
				float vib_update_delta_time = 1f / 30f; //60fpsなら2フレーム毎更新
				
				if(this.m_Anim != null)
				{
					// The shake is a local offset on the animation child, so the character's own
					// transform and position logic are not touched.
					this.m_Anim.transform.localPosition = this.m_VibVector;
				}

				if(this.m_EffectAnim != null && m_BattleMotionData != null)
				{
					// The effect animation keeps its table-driven depth offset along z, signed by
					// ZSign, and the shake vector is added on top so both layers move together.
					float eff_add_z = MASTER_TABLE.Get_anim_offset( Id,m_BattleMotionData.AnimeId2 ,m_BattleMotionData.Anime2Offset );

					this.m_EffectAnim.transform.localPosition = this.m_VibVector + new Vector3(0f,0f, ZSign * eff_add_z);

				}
				// Unscaled time piles up until one interval has passed. For example, at 60 fps
				// with delta about 0.0167, two frames reach 0.0333, which is at least 1/30, so the
				// vector flips and the count restarts.
				m_VibCount += delta_time_no_scale;
				if(m_VibCount >= vib_update_delta_time)
				{
					// Negating makes the offset swing between +v and -v around the rest position.
					// Its size stays whatever m_VibVector was given.
					m_VibVector = m_VibVector * -1;
					m_VibCount = 0;
				}
			}
			else
			{
				// Hit-stop ran out this frame: animation speed goes back to AnimeSpeed and the
				// shake offset is cleared.
				if(this.m_Anim != null)
				{
					this.m_Anim.timeScale = AnimeSpeed;
					
					this.m_Anim.transform.localPosition = Vector3.zero;
				}
				
				if(this.m_EffectAnim != null && m_BattleMotionData != null)
				{
					// The effect animation gets the same speed, and its position falls back to the
					// pure depth offset with no shake.
					this.m_EffectAnim.timeScale = this.AnimeSpeed;
					float eff_add_z = MASTER_TABLE.Get_anim_offset( Id,m_BattleMotionData.AnimeId2,m_BattleMotionData.Anime2Offset );
					
					this.m_EffectAnim.transform.localPosition = new Vector3(0f,0f, ZSign * eff_add_z);
				}

				// Each child effect gets the current game time scale again once hit-stop ends.
				if(this.m_ChildEffects != null)
				{
					for (int i = 0; i < this.m_ChildEffects.Count; ++i)
					{
						BattleEffectBase child_effect = this.m_ChildEffects[i];
						child_effect.TimeScale = GameTimeScale;
					}
				}
			}
			
			// ヒットストップ中のUIカウントストップ
			BattleUI input = m_Input as BattleUI;
			// The UI count stop is set only when the input object is a BattleUI. Nothing in this
			// method sets it back to false.
			if(input != null)
			{
				input.StopCount = true;
			}
			
			// Returns on the ending frame as well, so normal motion, transition checks and
			// movement start again on the next frame.
			return; // ヒットストップ中は以降の処理を止める 
        }
		else
		{
			// The body collider is started before motion and animation update this frame.
			if(this.BodyCollider != null)
			{
				this.BodyCollider.StartParentUpdate();
			}
			
			if(m_NavMesh != null)
			{
				// The nav mesh moves on scaled time, before motion and before the transition scan.
				m_NavMesh.Update(delta_time);
			}
			
			// Motion, then animation, then rotation. The transition scan below reads IsEndAnime
			// and related state after these have advanced.
			this.UpdateMotion(delta_time);
			
			this.UpdateAnim();
			
			this.UpdateRot(delta_time);

            // 色の更新
            for (int i = 0; i < this.m_AnimColor.Length; ++i)
            {
				BattleEventObjectColor color = this.m_AnimColor[i];

                if (color != null)
                {
                    color.UpdateManual(delta_time);
                }
            }

			// バフ時間更新
			if(this.m_Buff != null)
			{
				// Buff timers tick here. The mini HP bar refreshes only when a buff container
				// exists.
				this.m_Buff.Update(false);
				
				if(m_BattleUiMiniHp != null)
				{
					m_BattleUiMiniHp.UpdateManual();
				}
			}
			
			// アタックボタンが押されました処理
			if(IsHitStop == false )	// ヒットストップ中は処理を止める 
			{
				// 演出カメラ中は処理（押下）処理を止める
				if( this.IsCutIn ==  false)
				{
					// 遷移条件チェック
					if( m_BattleChainData != null && m_BattleChainData.NextConditionTypes != null )
					{
						
						// Scans from the last entry to the first and stops at the first one
						// satisfied. Higher-indexed entries therefore win. NextMotionIds is read
						// with the same index, so both arrays must line up.
						for(int i = m_BattleChainData.NextConditionTypes.Length-1; 0 <= i ; i-- )
						{
							// 遷移する日フラグ
							bool is_next_mode = false;
							
							BattleDefine.CONDITION condition_type = m_BattleChainData.NextConditionTypes[i];
							
							// An entry rejected by CheckCondition is skipped whole, including the
							// override after the switch.
							if( CheckCondition( m_BattleChainData, i ) == false )
							{
								continue;
							}
							
							switch( condition_type )
							{
							case BattleDefine.CONDITION.MODE_CHANGE_BUFF_AUTO:	//デバフモード（タイムオーバー）
							case BattleDefine.CONDITION.AUTO:
								// AUTO and the buff time-over mode move on as soon as the entry
								// passes CheckCondition.
								is_next_mode = true;
								break;
								
							case BattleDefine.CONDITION.MODE_CHANGE_BUFF_END_ANIME:	// デバフモード(アニメーション終了)
							case BattleDefine.CONDITION.END_ANIME:		// アニメーションが終わったら次の行動へ 
								// Moves on only once the current animation has ended.
								if(this.IsEndAnime)
								{
									is_next_mode = true;
								}
								break;
							case BattleDefine.CONDITION.END_MOVE:		// 移動が終わったら次の行動へ 
								// A null move data means the scripted move is over.
								if(this.BattleMoveData == null)
								{
									is_next_mode = true;
								}
								break;		
							case BattleDefine.CONDITION.END_DAMAGE:		// ダメージ硬直が終わったら次の行動へ 
								// Moves on when damage stiffness has counted down to zero or less.
								if(this.m_DamageCount <= 0)
								{
									is_next_mode = true;
								}
								break;		
							case BattleDefine.CONDITION.END_SIDE_BOUND: // 左右の壁にあたったら終了する 
								// A wall counts only when moving toward it: negative x speed with
								// the left wall, positive with the right. Leaving the camera view
								// ends the move whatever the speed, so at zero x speed only
								// leaving the screen counts.
								if(
                                    (m_Speed.x < 0 && IsOldLeftWall) ||
                                    (m_Speed.x > 0 && IsOldRightWall) ||
									!SQ_BattleCtrl.Instance.BattleCamera.IsInScreen( this )
									)
								{
									is_next_mode = true;
								}
								break;	
							case BattleDefine.CONDITION.END_TOP_BOUND: // 奥もしくは手前の壁に当たったら終了する 
								// Same rule on depth: negative z speed with the bottom wall,
								// positive with the top wall.
								if(
                                    (m_Speed.z < 0 && IsOldBottomWall) ||
                                    (m_Speed.z > 0 && IsOldTopWall)
                                    )
								{
									is_next_mode = true;
								}
								break;
							case BattleDefine.CONDITION.END_GROUND_BOUND: // 地面に着いたら終了する 
								if( 
                                    (m_Speed.y < 0 && !IsAir) 
                                )
								{
									is_next_mode = true;
								}
								break;
						
							case BattleDefine.CONDITION.END_STUN: // スタン時間をが終わったら終了する 
								// With no buff container at all, stun counts as already over.
								if(m_Buff == null || m_Buff.IsBuff( BattleDefine.BUFF_ID.STUN ) == false )
								{
									is_next_mode = true;
								}
								break;		
							case BattleDefine.CONDITION.END_FREEZE: // フリーズ時間をが終わったら終了する
								// The ground variant needs IsAir false. END_FREEZE_AIR below needs
								// IsAir true. Both treat a missing buff container as freeze over.
								if(IsAir == false && (m_Buff == null || m_Buff.IsBuff( BattleDefine.BUFF_ID.FREEZE ) == false) )
								{
									is_next_mode = true;
								}
								break;	
							case BattleDefine.CONDITION.END_FREEZE_AIR: // フリーズ時間をが終わったら終了する 空も
								if(IsAir == true && (m_Buff == null || m_Buff.IsBuff( BattleDefine.BUFF_ID.FREEZE ) == false) )
								{
									is_next_mode = true;
								}
								break;	
							case BattleDefine.CONDITION.END_MOVE_ADN_DEAD: // 移動が終わって死亡していたら次の行動へ
								// Needs the move to be finished and the character to be dead.
								if(this.BattleMoveData == null && this.IsDead )
								{
									is_next_mode = true;
								}
								break;
							
							case BattleDefine.CONDITION.STICK:	// スティックに動かしたら
							case BattleDefine.CONDITION.MODE_CHANGE_STICK:
								//スティック無効状態ならこの処理はスキップ
								if( InputStickEnable )
								{
									// Needs only some stick input, in any direction.
									if(this.m_Input.IsStickInput)
									{
										is_next_mode = true;
									}
								}
								break;
							case BattleDefine.CONDITION.NO_STICK: // スティックがニュートラルなら 
								//スティック無効状態ならこの処理はスキップ
								if( InputStickEnable )
								{
									// Satisfied while the stick is neutral.
									if(this.m_Input.IsStickInput == false)
									{
										is_next_mode = true;
									}
								}
								break;

							case BattleDefine.CONDITION.FLICK_2: 
							case BattleDefine.CONDITION.FLICK_4: 
							case BattleDefine.CONDITION.FLICK:
							case BattleDefine.CONDITION.FLICK_6: 
							case BattleDefine.CONDITION.FLICK_8: 
							case BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_2:
							case BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_4:
							case BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_6:
							case BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_8:
							case BattleDefine.CONDITION.MODE_CHANGE_FLICK:
							case BattleDefine.CONDITION.EX_ATTACK_FLICK_2:
							case BattleDefine.CONDITION.EX_ATTACK_FLICK_4:
							case BattleDefine.CONDITION.EX_ATTACK_FLICK:
							case BattleDefine.CONDITION.EX_ATTACK_FLICK_6:
							case BattleDefine.CONDITION.EX_ATTACK_FLICK_8:
							case BattleDefine.CONDITION.EX_DASH_FLICK:
							// Every flick condition shares one buffer, the last flick time. A
							// flick newer than the scaled pre-input window is accepted, and a
							// matching entry uses it up.
							case BattleDefine.CONDITION.SKILL_DASH_FLICK:
								//スティック無効状態ならこの処理はスキップ
								if( InputStickEnable )
								{
									// フリックの受付処理
									if(this.m_Input.LastFlickTime < SQ_BattleCtrl.Instance.ScaledPreInputTime )
									{
										// Switches on the same value as condition_type to sort the
										// directional flicks from the ones with no direction.
										switch(this.m_BattleChainData.NextConditionTypes[i] )
										{
										case BattleDefine.CONDITION.FLICK_2: 
										case BattleDefine.CONDITION.EX_ATTACK_FLICK_2: 
										case BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_2:
											// The threshold is sin(π/8), about 0.383. A downward
											// flick needs y below -0.383.
											is_next_mode = (this.m_Input.FlickInput.y < -Mathf.Sin(0.5f * Mathf.PI /4f  ));
											break;
											
										case BattleDefine.CONDITION.FLICK_4:
										case BattleDefine.CONDITION.EX_ATTACK_FLICK_4: 
										case BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_4:	
											// x is multiplied by MoveSign, so direction is
											// measured against facing. For example, MoveSign -1
											// with x +0.5 gives -0.5, which is below -0.383, so
											// this backward flick passes.
											is_next_mode = (this.MoveSign * this.m_Input.FlickInput.x < -Mathf.Sin(0.5f * Mathf.PI /4f  ) );
											break;
											
										case BattleDefine.CONDITION.FLICK_6:
										case BattleDefine.CONDITION.EX_ATTACK_FLICK_6: 
										case BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_6:	
											// The forward case: MoveSign -1 with x -0.5 gives
											// +0.5, which is above 0.383, so it passes.
											is_next_mode = (this.MoveSign * this.m_Input.FlickInput.x > Mathf.Sin(0.5f * Mathf.PI /4f  ) );
											break;
											
										case BattleDefine.CONDITION.FLICK_8:
										case BattleDefine.CONDITION.EX_ATTACK_FLICK_8: 
										case BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_8:	
											// Upward flick: y must be above about 0.383.
											is_next_mode = (this.m_Input.FlickInput.y > Mathf.Sin(0.5f * Mathf.PI /4f  ) );
											break;
										
										default:	// 上下左右の方向指定がないなら無条件でtrue 
											// Flick conditions with no direction accept a flick
											// pointing any way.
											is_next_mode = true;
											break;
										}
										
										if(is_next_mode == true)
										{
											// Pushes the time well past the window, so the same
											// flick cannot satisfy a second entry or a later
											// frame.
											this.m_Input.LastFlickTime = 999f; //大きい値を入れて反応しないようにする
											
											// Every accepted flick except plain FLICK shows the
											// combo ring's "just" feedback.
											if(this.m_BattleChainData.NextConditionTypes[i] != BattleDefine.CONDITION.FLICK)
											{
												if(this.m_EffectComboRing != null)
												{
													this.m_EffectComboRing.SetJust();
												}
											}
										}	
									}
								}
								break;

							case BattleDefine.CONDITION.ON_STICK_TAP: // スティックのタップ
								//スティック無効状態ならこの処理はスキップ
								if( InputStickEnable )
								{
									// A tap is a press that is recent enough while the stick has
									// already been released. A stick still held down does not
									// count.
									if(this.m_Input.LastStickPressTime < SQ_BattleCtrl.Instance.ScaledPreInputTime && this.m_Input.IsStickPress == false )
									{
										is_next_mode = true;
										// Uses up the tap so it fires only once.
										this.m_Input.LastStickPressTime = 999f; //大きい値を入れて反応しないようにする
									}
								}
								break;
							
							case BattleDefine.CONDITION.TYPE_JIN_MATCH_FOUND:
								// Element-presence conditions are ignored entirely while the
								// battle controller is in event mode.
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}

								// FOUND is true when CheckElementInFieldPlayers reports the
								// element. The LOST variants below use its negation.
								is_next_mode = CheckElementInFieldPlayers( Element.JIN );
								break;
								
								case BattleDefine.CONDITION.TYPE_JIN_MATCH_LOST:
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}
								
								is_next_mode = ( CheckElementInFieldPlayers( Element.JIN) == false );
								break;
						
							case BattleDefine.CONDITION.TYPE_GI_MATCH_FOUND:
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}
								
								is_next_mode = CheckElementInFieldPlayers( Element.GI);
								break;
								
							case BattleDefine.CONDITION.TYPE_GI_MATCH_LOST:
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}
								
								is_next_mode = ( CheckElementInFieldPlayers( Element.GI) == false );
								break;
							
							case BattleDefine.CONDITION.TYPE_REI_MATCH_FOUND:
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}
								
								is_next_mode = CheckElementInFieldPlayers( Element.REI);
								break;
								
							case BattleDefine.CONDITION.TYPE_REI_MATCH_LOST:
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}
								
								is_next_mode = ( CheckElementInFieldPlayers( Element.REI) == false );
								break;
								
							case BattleDefine.CONDITION.TYPE_CHI_MATCH_FOUND:
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}
								
								is_next_mode = CheckElementInFieldPlayers( Element.CHI);
								break;
								
							case BattleDefine.CONDITION.TYPE_CHI_MATCH_LOST:
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}
								
								is_next_mode = ( CheckElementInFieldPlayers( Element.CHI) == false );
								break;
							
							case BattleDefine.CONDITION.TYPE_SHIN_MATCH_FOUND:
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}
								
								is_next_mode = CheckElementInFieldPlayers( Element.SHIN);
								break;
								
							case BattleDefine.CONDITION.TYPE_SHIN_MATCH_LOST:
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}
								
								is_next_mode = ( CheckElementInFieldPlayers( Element.SHIN) == false );
								break;
							case BattleDefine.CONDITION.TYPE_JIN_MATCH_FOUND_WHEN_CHANGED:
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}
								// The current player's UnitId is stored after the check, on every
								// non-event evaluation, whether the check passed or not. The same
								// pattern is repeated for the four other elements below.
								is_next_mode |= CheckElementForSwitchInPlayer( Element.JIN );
								this.m_CurrentplayerUnitId = SQ_BattleCtrl.Instance.Player.UnitId;
								break;
							case BattleDefine.CONDITION.TYPE_GI_MATCH_FOUND_WHEN_CHANGED:
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}
								
								is_next_mode = CheckElementForSwitchInPlayer( Element.GI );
								this.m_CurrentplayerUnitId = SQ_BattleCtrl.Instance.Player.UnitId;
								break;
							
							case BattleDefine.CONDITION.TYPE_REI_MATCH_FOUND_WHEN_CHANGED:
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}
								
								is_next_mode = CheckElementForSwitchInPlayer( Element.REI );
								this.m_CurrentplayerUnitId = SQ_BattleCtrl.Instance.Player.UnitId;
								break;
							
							case BattleDefine.CONDITION.TYPE_CHI_MATCH_FOUND_WHEN_CHANGED:
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}
								
								is_next_mode = CheckElementForSwitchInPlayer( Element.CHI );
								this.m_CurrentplayerUnitId = SQ_BattleCtrl.Instance.Player.UnitId;
								break;
							
							case BattleDefine.CONDITION.TYPE_SHIN_MATCH_FOUND_WHEN_CHANGED:
								if( SQ_BattleCtrl.Instance.IsEvent == true )
								{
									break;
								}
								
								is_next_mode = CheckElementForSwitchInPlayer( Element.SHIN );
								this.m_CurrentplayerUnitId = SQ_BattleCtrl.Instance.Player.UnitId;
								break;

							case BattleDefine.CONDITION.ALL_WAVE_END:
								if(SQ_BattleCtrl.Instance.IsEvent == true)
								{
									break;
								}
								
								// Skipped when there is no current map parameter or the map is
								// gimmick-only, so the wave check never runs on such maps.
								if(SQ_BattleCtrl.Instance.Map.CurrentMapParam == null || SQ_BattleCtrl.Instance.Map.CurrentMapParam.IsGimmickOnly ) // ギミック専用はここの処理しない
								{
									break;
								}

								// Takes the map's all-waves-ended flag directly.
								is_next_mode = SQ_BattleCtrl.Instance.Map.IsAllWaveEnd;
								break;
								
							case BattleDefine.CONDITION.MOVE_OUT_MAP: // マップの外に出る
								if(SQ_BattleCtrl.Instance.IsEvent == true)
								{
									break;
								}
								
								// Only the edge in the facing direction counts, with a margin of
								// 5. For example, with xMax 20 and MoveSign +1, x 25.1 passes and
								// x 24 does not. A MoveSign of 0 never passes.
								if( MoveSign > 0)
								{
									if(this.transform.position.x > SQ_BattleCtrl.Instance.Map.MoveArea.xMax + 5f)
									{
										is_next_mode = true;
									}
								}
								else if( MoveSign < 0)
								{
									if(this.transform.position.x < SQ_BattleCtrl.Instance.Map.MoveArea.xMin - 5f)
									{
										is_next_mode = true;
									}
								}
								break;
								
							case BattleDefine.CONDITION.MOVE_HIT_WALL: // マップの外に出る
								if(SQ_BattleCtrl.Instance.IsEvent == true)
								{
									break;
								}
								
								// Same idea without the margin: just past the edge in the facing
								// direction. && binds tighter than ||, so each side is checked as
								// its own pair.
								if( MoveSign > 0 && this.transform.position.x > SQ_BattleCtrl.Instance.Map.MoveArea.xMax
								   || MoveSign < 0 && this.transform.position.x < SQ_BattleCtrl.Instance.Map.MoveArea.xMin
								   )
								{
									is_next_mode = true;
								}
								break;
								
							case BattleDefine.CONDITION.INSIDE_MAP_WIHDTH: // 移動範囲横幅内
								// Inclusive on both ends. MoveArea's y range is compared with
								// world z, so the area is the ground plane seen from above.
								if(SQ_BattleCtrl.Instance.Map.MoveArea.xMin <= this.transform.position.x 
								   && this.transform.position.x <= SQ_BattleCtrl.Instance.Map.MoveArea.xMax )
								{
									is_next_mode = true;
								}
								break;
								
							case BattleDefine.CONDITION.INSIDE_MAP_HEIGHT: // 移動範囲縦幅内
								if(SQ_BattleCtrl.Instance.Map.MoveArea.yMin <= this.transform.position.z 
								   && this.transform.position.z <= SQ_BattleCtrl.Instance.Map.MoveArea.yMax )
								{
									is_next_mode = true;
								}
								break;
								
							case BattleDefine.CONDITION.OUTSIDE_MAP_WIHDTH: // 移動範囲横幅外
								// Strictly outside on either side; a position exactly on the edge
								// does not count.
								if(this.transform.position.x  < SQ_BattleCtrl.Instance.Map.MoveArea.xMin
								   || SQ_BattleCtrl.Instance.Map.MoveArea.xMax < this.transform.position.x )
								{
									is_next_mode = true;
								}
								break;
								
							case BattleDefine.CONDITION.OUTSIDE_MAP_HEIGHT: // 移動範囲縦幅外
								if(this.transform.position.z < SQ_BattleCtrl.Instance.Map.MoveArea.yMin
								   || SQ_BattleCtrl.Instance.Map.MoveArea.yMax < this.transform.position.z )
								{
									is_next_mode = true;
								}
								break;
							case BattleDefine.CONDITION.TIMER_OVER_LIMIT: // 侍タイマー完了
								{
									// Strictly greater. On success the timer is cleared and
									// stopped, so it cannot fire twice.
									if(this.m_DurationTime > m_DurationTimeLimit)
									{
										this.m_DurationTime = 0;
										this.m_DurationTimeLimit = 0;
										this.m_IsTimerActive = false;
										
										
										is_next_mode = true;
									}
								}
								break;
							case BattleDefine.CONDITION.MAP_LEFT_SIDE:
							{
								// Left of the move area's centre x, strictly.
								float center_x = SQ_BattleCtrl.Instance.Map.MoveArea.center.x;
								if(this.transform.position.x < center_x)
								{
									is_next_mode = true;
								}
							}
							break;
							case BattleDefine.CONDITION.COUNT_BUFF_GREATER_100:	// COUNT_BUFF_夜叉大回転の最大-count
								// Passes when the summed COUNT_BUFF parameters reach 100 or more;
								// a missing buff container never passes.
								if(Buff != null && Buff.GetBuffParamSum(BattleDefine.BUFF_ID.COUNT_BUFF) >= 100)
								{
									is_next_mode = true;
								}
								break;
								case BattleDefine.CONDITION.IS_AIR:
								if(this.IsAir)
								{
									is_next_mode = true;
								}
								break;
							case BattleDefine.CONDITION.ON_ATTACK: // 攻撃ボタンが押された 
							case BattleDefine.CONDITION.MODE_CHANGE_ON_ATTACK: // 攻撃ボタンが押された 
							case BattleDefine.CONDITION.DUSH_ATTACK_ON_ATTACK: // 攻撃ボタンが押された 
								//攻撃無効状態ならこの処理はスキップ
								if( InputAttackEnable )
								{
									// Accepts a press on this very frame, or a buffered press
									// newer than the pre-input window.
									if(this.m_Input.IsAttackButtonPressNow || this.m_Input.AttackButtonLastPressTime < SQ_BattleCtrl.Instance.ScaledPreInputTime )
									{
										is_next_mode = true;
										// Uses up the buffered press so the same tap cannot chain
										// twice.
										this.m_Input.AttackButtonLastPressTime = 999f; //大きい値を入れて反応しないようにする
									}
								}
								break;
								
							case BattleDefine.CONDITION.ONIMARU_BUFF_END_ANIME: // 鬼丸のスキル２の無敵中は各行動終了後にモードチェンジ
								// Needs the animation to have ended while the ONIMARU_SKILL_GUTS
								// buff is active.
								if(this.IsEndAnime && this.Buff != null && this.Buff.IsBuff(BattleDefine.BUFF_ID.ONIMARU_SKILL_GUTS) == true)
								{
									is_next_mode = true;
								}
								break;
								
							case BattleDefine.CONDITION.FINISHED_ADV_EVENT: // PV用　ADVイベントが終わっていたら
							// Passes once the controller reports that the externally run ADV event
							// is over.
							if(SQ_BattleCtrl.Instance.IsFinishedAdvFromExternal() == true)
							{
								is_next_mode = true;
							}	
							break;

							case BattleDefine.CONDITION.RANDOM_0: //  チェイン用ダイス判定し一定めを満たしていたら遷移 
							case BattleDefine.CONDITION.RANDOM_1: //  チェイン用ダイス判定し一定めを満たしていたら遷移 
							case BattleDefine.CONDITION.RANDOM_2: //  チェイン用ダイス判定し一定めを満たしていたら遷移 
							case BattleDefine.CONDITION.RANDOM_3: //  チェイン用ダイス判定し一定めを満たしていたら遷移 
							case BattleDefine.CONDITION.RANDOM_4: //  チェイン用ダイス判定し一定めを満たしていたら遷移 
							case BattleDefine.CONDITION.RANDOM_5: //  チェイン用ダイス判定し一定めを満たしていたら遷移 
							case BattleDefine.CONDITION.RANDOM_6: //  チェイン用ダイス判定し一定めを満たしていたら遷移 
							case BattleDefine.CONDITION.RANDOM_7: //  チェイン用ダイス判定し一定めを満たしていたら遷移 
							case BattleDefine.CONDITION.RANDOM_8: //  チェイン用ダイス判定し一定めを満たしていたら遷移 
							case BattleDefine.CONDITION.RANDOM_9: //  チェイン用ダイス判定し一定めを満たしていたら遷移 
						
									// The threshold is the distance from RANDOM_0 in the enum,
									// divided by 10. If RANDOM_3 sits three members after
									// RANDOM_0, it passes when m_ChainDataRandom is below 0.3.
									// RANDOM_0 gives a threshold of 0.
									if ( this.m_ChainDataRandom < (float)(condition_type - BattleDefine.CONDITION.RANDOM_0)/10f )
									{
										is_next_mode = true;
									}
								break;
							case BattleDefine.CONDITION.FORM_0:
								case BattleDefine.CONDITION.FORM_1:
								case BattleDefine.CONDITION.FORM_2:
								case BattleDefine.CONDITION.FORM_3:
								case BattleDefine.CONDITION.FORM_4:
								case BattleDefine.CONDITION.FORM_5:
								case BattleDefine.CONDITION.FORM_6:
								case BattleDefine.CONDITION.FORM_7:
								case BattleDefine.CONDITION.FORM_8:
								case BattleDefine.CONDITION.FORM_9:
									BattleEnemy enemy01 = this as BattleEnemy;
									// Only enemies can pass. Form must equal the distance from
									// FORM_0 in the enum.
									if (enemy01 != null && enemy01.Form == (int)condition_type - (int)BattleDefine.CONDITION.FORM_0  )
									{
										is_next_mode = true;
									}
								break;
							case BattleDefine.CONDITION.BULLET_ROOT_PARENT_MODE_CHANGE: // 親の BattleCharacterがモード切替中ならtrue
									// Passes once the root parent's mode time is zero or less.
									if ( RootParent.m_ModeTime <= 0f)
									{
										is_next_mode = true;
									}
								break;
							case BattleDefine.CONDITION.BULLET_ROOT_PARENT_NO_WORLD_BUFF: // 親の BattleCharacterにワールドバフがなければtrue
									// Passes while the root parent lacks the world monochrome
									// time-scale buff.
									if ( !RootParent.Buff.IsBuff(BattleDefine.BUFF_ID.WORLD_MONOCHROME_AND_TIME_SCALE) )
									{
										is_next_mode = true;
									}
								break;
							case BattleDefine.CONDITION.HOLD_ATTACK: // 攻撃ボタンが押された 
							case BattleDefine.CONDITION.RECOVER_BUFF_HOLD_ATTACK:
							//攻撃無効状態ならこの処理はスキップ
							if( InputAttackEnable )
							{
								// Also accepts a button that is still held, so holding keeps this
								// entry satisfied frame after frame.
								if(this.m_Input.IsAttackButtonPressNow || this.m_Input.IsAttackButtonPress || this.m_Input.AttackButtonLastPressTime < SQ_BattleCtrl.Instance.ScaledPreInputTime )
								{
									is_next_mode = true;
									this.m_Input.AttackButtonLastPressTime = 999f; //大きい値を入れて反応しないようにする
									
									if(condition_type == BattleDefine.CONDITION.RECOVER_BUFF_HOLD_ATTACK)
									{
										// The recover variant takes one from the
										// DOWN_RECOVER_COUNT buff parameter for every accepted
										// press.
										Buff.SubBuffParam(BattleDefine.BUFF_ID.DOWN_RECOVER_COUNT,1);
									}
								}
							}
							break;
							
							case BattleDefine.CONDITION.ON_STICK_TAP_WHEN_CAN_WOODEN_DUMMY: // スティックのタップかつ、カウンターが１回以上の状態の移動カウンター 
								//スティック無効状態ならこの処理はスキップ
								if( InputStickEnable )
								{
									// The stick tap counts only while WOODEN_DUMMY is active and
									// GUTS is not. WoodenDummyProcess runs before the tap is used
									// up.
									if(this.m_Input.LastStickPressTime < SQ_BattleCtrl.Instance.ScaledPreInputTime && this.m_Input.IsStickPress == false && Buff.IsBuff(BattleDefine.BUFF_ID.WOODEN_DUMMY ) && Buff.IsBuff(BattleDefine.BUFF_ID.GUTS) == false)
									{
										WoodenDummyProcess();
										
										this.m_Input.LastStickPressTime = 999f; //大きい値を入れて反応しないようにする
										is_next_mode = true;
									}
								}
								break;
								case BattleDefine.CONDITION.ON_DEAD_WHEN_CAN_WOODEN_DUMMY: // 死亡かつ、カウンターが１回以上の状態のフラグを見るだけ 
									if(this.m_ApparentDeathFlg)
									{
										// The flag is cleared first, so one apparent death
										// triggers the wooden-dummy path only once.
										m_ApparentDeathFlg = false;
										
										WoodenDummyProcess();
										
										is_next_mode = true;
									}
								break;
								
							case BattleDefine.CONDITION.RELEASE_ATTACK: // 攻撃ボタンが離された 
							//攻撃無効状態ならこの処理はスキップ
							if( InputAttackEnable )
							{
								// Passes whenever the button is not held. Nothing is used up, so
								// it stays true while released.
								if(this.m_Input.IsAttackButtonPress == false)
								{
									is_next_mode = true;
								}
							}
							break;

						case BattleDefine.CONDITION.CHARGE_RELEASE_ATTACK: // 溜め完了後に攻撃ボタンを離した
							//攻撃無効状態ならこの処理はスキップ
							if( InputAttackEnable )
							{
								// Needs the button released and charging finished.
								if(this.m_Input.IsAttackButtonPress == false && this.IsChargeEnd)
								{
									is_next_mode = true;
								}
							}
							break;
							case BattleDefine.CONDITION.ON_JUST_ATTACK: // ジャスト押下 
							//攻撃無効状態ならこの処理はスキップ
							if( InputAttackEnable )
							{
								// Time since the chain started decides the window. With a start of
								// 0.2 and an end of 0.4: a press at 0.1 is early and disables the
								// chain, so a later press at 0.3 fails. A press at 0.3 with the
								// chain still enabled passes. A press at 0.5 only shows the slow
								// ring.
								float inputTime = this.m_ModeTime - this.m_ChainStartTime;
								
								if(inputTime < SQ_BattleCtrl.Instance.GameConstJustInputTimeStart )
								{
									if( this.m_Input.IsAttackButtonPressNow)
									{
										if(this.m_EffectComboRing != null)
										{
											this.m_EffectComboRing.SetFast();
										}
										// ミス押下でチェイン無効化 
										this.m_ChainEnable = false;
									}
								}
								else if(m_ChainEnable && SQ_BattleCtrl.Instance.GameConstJustInputTimeStart <= inputTime && inputTime < SQ_BattleCtrl.Instance.GameConstJustInputTimeEnd)
								{
									if( this.m_Input.IsAttackButtonPressNow)
									{
										is_next_mode = true;
										this.m_Input.AttackButtonLastPressTime = 999f; //大きい値を入れて反応しないようにする
										if(this.m_EffectComboRing != null)
										{
											this.m_EffectComboRing.SetJust();
										}
									}
								}
								else if(SQ_BattleCtrl.Instance.GameConstJustInputTimeEnd <= inputTime)
								{
									
										if(this.m_EffectComboRing != null && this.m_Input.IsAttackButtonPressNow)
										{
											// リングで失敗ボタン押下の効果を出す 
											this.m_EffectComboRing.SetSlow();
										}
									
								}
							}
							break;
							
							case BattleDefine.CONDITION.CHARGE_HOLD_ATTACK: // ガウン用長押し 
							//攻撃無効状態ならこの処理はスキップ
							if( InputAttackEnable )
							{
								// Looks only at charge completion, not at the button.
								if(IsChargeEnd)
								{
									is_next_mode = true;
								}
							}
							break;
							
							case BattleDefine.CONDITION.ON_JUST_HOLD_ATTACK: // 攻撃ジャスト長押しボタンが押された 
							//攻撃無効状態ならこの処理はスキップ
							if( InputAttackEnable )
							{
								// No timing window is checked here. A new press or a held button
								// passes, and the buffered time is used up.
								if(this.m_Input.IsAttackButtonPressNow || this.m_Input.IsAttackButtonPress)
								{
									is_next_mode = true;
									this.m_Input.AttackButtonLastPressTime = 999f; //大きい値を入れて反応しないようにする
								}
							}
							break;
							
							case BattleDefine.CONDITION.ON_REPEAT_ATTACK: // 攻撃ボタンが押された回数 
							//攻撃無効状態ならこの処理はスキップ
							if( InputAttackEnable )
							{
								// Needs three or more repeated presses.
								if(2 < this.m_Input.AttackButtonRepeatNum)
								{
									is_next_mode = true;
								}
							}
							break;

							case BattleDefine.CONDITION.ON_DODGE_AND_ATTACK: // 回避の最中かつ攻撃受付中に攻撃ボタンが押された 
							//攻撃無効状態ならこの処理はスキップ
							if( InputAttackEnable )
							{
								if( this is BattlePlayer)
								{
									// Only a player with a current dodge attacker can pass.
									// Enemies never do.
									if((this as BattlePlayer).DodgeAttacker != null)
									{
										if(this.m_Input.IsAttackButtonPressNow || this.m_Input.AttackButtonLastPressTime < SQ_BattleCtrl.Instance.ScaledPreInputTime )
										{
											is_next_mode = true;
											this.m_Input.AttackButtonLastPressTime = 999f; //大きい値を入れて反応しないようにす
										}
									}
								}
							}
							break;

							case BattleDefine.CONDITION.ON_NEUTRAL_ATTACK: // ニュートラルの時に攻撃ボタンが押された 
							//攻撃無効状態ならこの処理はスキップ
							if( InputAttackEnable )
							{
								if(this.m_Input.IsAttackButtonPressNow || this.m_Input.AttackButtonLastPressTime < SQ_BattleCtrl.Instance.ScaledPreInputTime )
								{
									// The press is used up only when the stick is neutral, so a
									// buffered press survives a tilted stick.
									if(this.m_Input.IsStickInput == false)
									{
										is_next_mode = true;
										this.m_Input.AttackButtonLastPressTime = 999f; //大きい値を入れて反応しないようにす
									}
								}
							}
							break;
							
							
							case BattleDefine.CONDITION.RELEASE_ATTACK_AND_BACK: // 攻撃ボタン離されかつ後方にスティック倒す 
							//攻撃無効状態ならこの処理はスキップ
							if( InputAttackEnable )
							{
								if( this.m_Input.IsAttackButtonPress == false )
								{
									// Released button plus the stick pointing against MoveSign,
									// meaning behind the character. An x of zero does not count.
									if(this.MoveSign * this.m_Input.StickInput.x < 0)
									{
										is_next_mode = true;
									}
								}
							}
							break;

							case BattleDefine.CONDITION.ON_JUST_RELEASE_ATTACK: // ジャスト離し
							//攻撃無効状態ならこの処理はスキップ
							if( InputAttackEnable )
							{
								// Same three windows as ON_JUST_ATTACK, but driven by release:
								// releasing early disables the chain, releasing inside the window
								// passes, releasing late shows the slow ring.
								float inputTime = this.m_ModeTime - this.m_ChainStartTime;
								
								if(inputTime < SQ_BattleCtrl.Instance.GameConstJustInputTimeStart )
								{
									if( this.m_Input.IsAttackButtonPress == false)
									{
										if(this.m_EffectComboRing != null)
										{
											this.m_EffectComboRing.SetFast();
										}
										// ミス押下でチェイン無効化 
										this.m_ChainEnable = false;
									}
								}
								else if(m_ChainEnable && SQ_BattleCtrl.Instance.GameConstJustInputTimeStart <= inputTime && inputTime < SQ_BattleCtrl.Instance.GameConstJustInputTimeEnd  )
								{
									if( this.m_Input.IsAttackButtonPress == false)
									{
										is_next_mode = true;
										this.m_Input.AttackButtonLastPressTime = 999f; //大きい値を入れて反応しないようにする
										if(this.m_EffectComboRing != null)
										{
											this.m_EffectComboRing.SetJust();
										}
									}
								}
								else if(SQ_BattleCtrl.Instance.GameConstJustInputTimeEnd <= inputTime)
								{
									if(this.m_EffectComboRing != null && this.m_Input.IsAttackButtonPress == false)
									{
										// リングで失敗ボタン押下の効果を出す 
										this.m_EffectComboRing.SetSlow();
									}
								}
							}
							break;
						case BattleDefine.CONDITION.ON_GUARD_AND_ATTACK: // ガードの最中かつ攻撃受付中に攻撃ボタンが押された 
							//攻撃無効状態ならこの処理はスキップ
							if( InputAttackEnable )
							{
								// Presses count only during damage stiffness. Passing clears the
								// stiffness so the next mode is not held back by it.
								if( this.m_DamageCount > 0) // 硬直中の押下受付 
								{
									if(this.m_Input.IsAttackButtonPressNow || this.m_Input.AttackButtonLastPressTime < SQ_BattleCtrl.Instance.ScaledPreInputTime )
									{
										is_next_mode = true;
										this.m_DamageCount = 0; // 押下された時に硬直を消す必要がある 
										this.m_Input.AttackButtonLastPressTime = 999f; //大きい値を入れて反応しないようにす
									}
								}
							}
							break;
							
							case BattleDefine.CONDITION.ON_SKILL_ANY:	// いずれかのスキルが押された
							//スキル入力無効状態ならこの処理はスキップ
							if( InputSkillEnable )
							{
								// Tries skill buttons 0 to 3 in order. The first enabled button
								// with a buffered press wins, and the inner break leaves only this
								// loop.
								for(int skill_btn_no = 0; skill_btn_no < 4; ++skill_btn_no )
								{
									if(	IsSkillEnable(skill_btn_no) )
									{
										if(this.m_Input.SkillButtonLastPressTime(skill_btn_no) < SQ_BattleCtrl.Instance.ScaledPreInputTime )
										{
											is_next_mode = true;
											
											// Rewrites condition_type to the matching ON_SKILLn,
											// so OnConditionChange below receives the specific
											// skill, not ON_SKILL_ANY.
											condition_type = BattleDefine.CONDITION.ON_SKILL1 + skill_btn_no;
											
											this.m_Input.ResetSkillButtonLastPress(skill_btn_no);
											
											break;
										}
									}
								}
							}
							break;

							case BattleDefine.CONDITION.ON_SKILL1:
						case BattleDefine.CONDITION.ON_SKILL2:
						case BattleDefine.CONDITION.ON_SKILL3:
						case BattleDefine.CONDITION.ON_SKILL4:
						case BattleDefine.CONDITION.ON_SKILL5:
						case BattleDefine.CONDITION.ON_SKILL6:
						case BattleDefine.CONDITION.ON_SKILL7:
						case BattleDefine.CONDITION.ON_SKILL8:
							//スキル入力無効状態ならこの処理はスキップ
							if( InputSkillEnable )
							{
								// The skill index is the distance from ON_SKILL1, so ON_SKILL1
								// checks button 0.
								int skillno = condition_type - BattleDefine.CONDITION.ON_SKILL1;
								
								if(	IsSkillEnable(skillno) )
								{
									if( this.m_Input.SkillButtonLastPressTime(skillno) < SQ_BattleCtrl.Instance.ScaledPreInputTime )
									{
										is_next_mode = true;
										this.m_Input.ResetSkillButtonLastPress(skillno);
									}
								}
							}
							break;

						case BattleDefine.CONDITION.ON_SUPER_SKILL: // アルティメットスキルが押された
						case BattleDefine.CONDITION.ON_SUPER_SKILL_IN_AIR_DAMAGE: // アルティメットスキルが押された押された
							//アルティメットスキルス入力無効状態ならこの処理はスキップ
							if( InputSuperSkillEnable )
							{
								if(	IsSuperSkillEnable() )
								{
									if(this.m_Input.SuperSkillButtonLastPressTime < SQ_BattleCtrl.Instance.ScaledPreInputTime )
									{
										is_next_mode = true;
										// Uses up the ultimate-skill press in the same way, by
										// pushing its time past the window.
										this.m_Input.SuperSkillButtonLastPressTime = 999f;
									}
								}
							}
							break;
							
							case BattleDefine.CONDITION.STICK_BACK_DOWN: // 指定方向にスティックを倒したか
							case BattleDefine.CONDITION.STICK_DOWN: // 指定方向にスティックを倒したか
							case BattleDefine.CONDITION.STICK_FRONT_DOWN: // 指定方向にスティックを倒したか
							case BattleDefine.CONDITION.STICK_BACK: // 指定方向にスティックを倒したか
							case BattleDefine.CONDITION.STICK_FRONT: // 指定方向にスティックを倒したか
							case BattleDefine.CONDITION.STICK_BACK_UP: // 指定方向にスティックを倒したか
							case BattleDefine.CONDITION.STICK_UP: // 指定方向にスティックを倒したか
							case BattleDefine.CONDITION.STICK_FRONT_UP: // 指定方向にスティックを倒したか
								//スティック無効状態ならこの処理はスキップ
								if( InputStickEnable )
								{
									if(this.m_Input.IsStickInput)
									{
										// The stick angle is taken with x mirrored by MoveSign, so
										// 0 rad means toward the facing side. For example, stick
										// (-1, 0) with MoveSign +1 gives π, which falls in the
										// STICK_BACK range.
										float rad = Mathf.Atan2( this.m_Input.StickInput.y , this.m_Input.StickInput.x * MoveSign);
							
										// Folds the angle into 0 to 2π so each sector check below
										// is a single range.
										if(rad < 0) rad += Mathf.PI * 2;	// 常にプラスの値にしたい 
										
										switch(condition_type)
										{
										case BattleDefine.CONDITION.STICK_FRONT_UP:
											// Eight sectors of π/4, each centred on a multiple of
											// π/4. Front-up covers π/8 up to, but not including,
											// 3π/8.
											is_next_mode = ( Mathf.PI /8 <= rad && rad < Mathf.PI *3/8);
											break;

										case BattleDefine.CONDITION.STICK_UP:
											is_next_mode = ( Mathf.PI *3/8<= rad && rad < Mathf.PI *5/8);
											break;

										case BattleDefine.CONDITION.STICK_BACK_UP:
											is_next_mode = ( Mathf.PI *5/8<= rad && rad < Mathf.PI *7/8);
											break;

										case BattleDefine.CONDITION.STICK_BACK:
											is_next_mode = ( Mathf.PI *7/8<= rad && rad < Mathf.PI *9/8);
											break;
											
										case BattleDefine.CONDITION.STICK_BACK_DOWN:
											is_next_mode = ( Mathf.PI *9/8<= rad && rad < Mathf.PI *11/8);
											break;
											
										case BattleDefine.CONDITION.STICK_DOWN:
											is_next_mode = ( Mathf.PI *11/8<= rad && rad < Mathf.PI *13/8);
											break;

										case BattleDefine.CONDITION.STICK_FRONT_DOWN:
											is_next_mode = ( Mathf.PI *13/8<= rad && rad < Mathf.PI *15/8);
											break;

										case BattleDefine.CONDITION.STICK_FRONT:
											// The front sector wraps around zero, so it is the
											// only one checked with OR.
											is_next_mode = ( rad < Mathf.PI /8 || Mathf.PI *15/8<= rad  );
											break;
											}
									}
								}
								break;
								
							case BattleDefine.CONDITION.HIT_BULLET_ATTACK: // バレットに持たせてある発射元から当たり判定中１回でも当たったか
								// Bullets are looked at only when the newest entry in the list is
								// not null.
								if( m_BulletList != null && 0 < m_BulletList.Count)
								{
									if(m_BulletList[m_BulletList.Count-1] != null)
									{
										// Walks from the newest bullet back. Only bullets carrying
										// this character's current BattleSkill count, and the
										// first such bullet with an attack collider decides the
										// result, hit or not.
										for(int bullet_no = m_BulletList.Count-1; 0 <= bullet_no; bullet_no-- )
										{
											// 攻撃スキルのみ対象 
											if(m_BulletList[bullet_no].BattleSkill != BattleSkill)
											{
												continue;
											}
											
											if(m_BulletList[bullet_no].AttackCollider != null)
											{
												if(m_BulletList[bullet_no].AttackCollider.HitNum > 0)
												{
													is_next_mode = true;
												}
												break;
											}
										}
									}
								}
								break;

							case BattleDefine.CONDITION.HIT_ATTACK: // 攻撃の当たり判定中１回でも当たったか
							case BattleDefine.CONDITION.BOW_HIT_ATTACK: // 攻撃の当たり判定中１回でも当たったか
								// Passes if the own attack collider has recorded at least one hit.
								if(m_AttackCollider != null && m_AttackCollider.HitNum > 0)
								{
									is_next_mode = true;
								}
								break;
								
							case BattleDefine.CONDITION.ON_DAMAGE: // ダメージを受けた際
								if(this.m_DamageCount > 0)
								{
									is_next_mode = true;
									// Taking damage moves on and clears the stiffness count so it
									// does not block the next mode.
									this.m_DamageCount = 0; // 押下された時に硬直を消す必要がある 
								}
								break;

							case BattleDefine.CONDITION.ENABLE_HIT_ATTACK: // ヒットする瞬間の攻撃判定になったら
								if(m_AttackCollider != null && m_AttackCollider.IsAttackEnableHit)
								{
									is_next_mode = true;
								}
								break;

						case BattleDefine.CONDITION.ON_COUNTER: // カウンターになったら
								// Never sets the flag here, so only the override after the switch
								// could make it pass.
								break;
							
							case BattleDefine.CONDITION.RELEASE_THROW_CHILD: // 投げ物（空オブジェ等）から離された
								// Passes once nothing thrown is attached to this character.
								if(this.m_ThrowChild == null)
								{
									is_next_mode = true;
								}
								break;

							case BattleDefine.CONDITION.ROOT_PARENT_DAMAGE: // 自分（又は親）がダメージ中なら
								// Reads damage from the root parent, so a child object follows its
								// owner.
								if(RootParent.IsDamage)
								{
									is_next_mode = true;
								}
								break;

							case BattleDefine.CONDITION.NO_HOMING_TARGET: // ホーミングターゲットがなしなら
								if(this.m_HomingTarget == null)
								{
									is_next_mode = true;
								}
								break;

						case BattleDefine.CONDITION.HOMING_TARGET_KUNOHERAI: // ターゲットが反対側にくぼみ回避で移動可能な距離なら	// 九の兵 
							if(this.m_HomingTarget != null)
							{
								// && binds tighter than ||, so the test is (collider present and
								// body size below 0.8) or damage body size below 0.8.
								if(this.m_HomingTarget.BodyCollider != null  && this.m_HomingTarget.BodyCollider.BodySize < 0.8f || this.m_HomingTarget.DamageBodySize < 0.8f )
								{
									
									// Checks a point one unit past the target in the facing
									// direction, at the same height and depth, with a margin of
									// 0.5.
									if(SQ_BattleCtrl.Instance.Map.IsInMoveAreaAndOutWall(this.m_HomingTarget.transform.position + new Vector3(MoveSign,0), 0.5f) ) 
									{
										is_next_mode = true;
									}
								}
							}
							break;
							
							case BattleDefine.CONDITION.ENABLE_HIT_ATTACK_AND_DAMAGE_MODE: // 攻撃ヒット当たり判定発生かつダメージモード
							case BattleDefine.CONDITION.COMMON_THROW_ENABLE_HIT_ATTACK_AND_DAMAGE_MODE: // 網代投げのみ
							// Passes if this character's attack has a damage-mode hit. Failing
							// that, a player's shadow avatar can supply the hit.
							if(m_AttackCollider != null && m_AttackCollider.HasEnableDamageModeHit)
							{
								is_next_mode = true;
							}
							else
							{
								// PCの残像が居たら特別処理 
								if(this is BattlePlayer)
								{
									BattleShadowAvater sa = (this as BattlePlayer).ShadowAvater;
									if(sa != null)
									{
										if(sa.ShadowPlayer != null && sa.ShadowPlayer.AttackCollider != null && sa.ShadowPlayer.AttackCollider.HasEnableDamageModeHit )
										{
											is_next_mode = true;
										}
									}
								}
							}

							break;
							
							case BattleDefine.CONDITION.HIT_ATTACK_ON_ENEMY: // 攻撃ヒット中かつ敵キャラかモンスターか
							if(m_AttackCollider != null && 0 < m_AttackCollider.HitNum)
							{
								for(int hit_no = 0; hit_no < m_AttackCollider.HitNum; ++hit_no)
								{
									// Passes if any recorded hit is an enemy.
									if(m_AttackCollider.HitList[hit_no] as BattleEnemy != null)
									{
										is_next_mode = true;
										break;
									}
								}
							}
							break;
							
							case BattleDefine.CONDITION.HP_UNDER_00PAR: // HPが0パー以下 
							case BattleDefine.CONDITION.HP_UNDER_10PAR: // HPが10パー以下 
							case BattleDefine.CONDITION.HP_UNDER_20PAR: // HPが20パー以下 
							case BattleDefine.CONDITION.HP_UNDER_30PAR: // HPが30パー以下 
							case BattleDefine.CONDITION.HP_UNDER_40PAR: // HPが40パー以下 
							case BattleDefine.CONDITION.HP_UNDER_50PAR: // HPが50パー以下 
							case BattleDefine.CONDITION.HP_UNDER_60PAR: // HPが60パー以下 
							case BattleDefine.CONDITION.HP_UNDER_70PAR: // HPが70パー以下 
							case BattleDefine.CONDITION.HP_UNDER_80PAR: // HPが80パー以下 
							case BattleDefine.CONDITION.HP_UNDER_90PAR: // HPが90パー以下 
								
							// The threshold is the distance from HP_UNDER_00PAR, divided by 10. If
							// HP_UNDER_30PAR sits three members later, an HpRate of 0.3 or less
							// passes.
							if( this.HpRate <= (condition_type - BattleDefine.CONDITION.HP_UNDER_00PAR)/10f)
							{
								is_next_mode = true;
							}
								break;
								
							case BattleDefine.CONDITION.ON_WEEK_ELEMENT_DAMAGE:	// 攻撃食らったかつ弱点属性だったなら
								// Needs new damage whose result was a weakness hit. The stiffness
								// is cleared on success.
								if(m_DamageCount > 0 && 
									m_DamageResult.m_IsWeakness)
								{
									is_next_mode = true;
									
									m_DamageCount = 0; // 押下された時に硬直を消す必要がある 
								}
								break;

							case BattleDefine.CONDITION.NO_HIT_ATTACK: // 攻撃の当たり判定ヒット」してないなら 
							// With no attack collider this is false, not true.
							if(m_AttackCollider != null && m_AttackCollider.HitNum <= 0)
							{
								is_next_mode = true;
							}
							break;
	
							case BattleDefine.CONDITION.COMBO_OVER_00: // コンボ数がx以上
							case BattleDefine.CONDITION.COMBO_OVER_10: // コンボ数がx以上
							case BattleDefine.CONDITION.COMBO_OVER_20: // コンボ数がx以上
							case BattleDefine.CONDITION.COMBO_OVER_30: // コンボ数がx以上
							case BattleDefine.CONDITION.COMBO_OVER_40: // コンボ数がx以上
							case BattleDefine.CONDITION.COMBO_OVER_50: // コンボ数がx以上
							case BattleDefine.CONDITION.COMBO_OVER_60: // コンボ数がx以上
							case BattleDefine.CONDITION.COMBO_OVER_70: // コンボ数がx以上
							case BattleDefine.CONDITION.COMBO_OVER_80: // コンボ数がx以上
							case BattleDefine.CONDITION.COMBO_OVER_90: // コンボ数がx以上
							case BattleDefine.CONDITION.COMBO_OVER_100: // コンボ数がx以上
								
							// Needs a combo count of ten times the distance from COMBO_OVER_00.
							// COMBO_OVER_00 itself needs 0, which always passes once the combo
							// count is not negative.
							if( 0 <= (condition_type - BattleDefine.CONDITION.COMBO_OVER_00)*10 && SQ_BattleCtrl.Instance.ComboNum >= (condition_type - BattleDefine.CONDITION.COMBO_OVER_00)*10 )
							{
								is_next_mode = true;
							}
							break;

							case BattleDefine.CONDITION.PARENT_DEAD: // 親キャラが死亡
							if(this.transform.parent != null)
							{
								// Looks up the parent's BattleCharacterBase and moves on once it
								// is dead.
								BattleCharacterBase parent = this.transform.parent.GetComponent<BattleCharacterBase>();
								if(parent.IsDead)
								{
									is_next_mode = true;
								}
							}
							break;

							case BattleDefine.CONDITION.LAST_HIT_TARGET_UNTHROWN: // 通常攻撃で最後に攻撃した相手が気絶状態じゃない
							// True unless there is a first hit target that is thrown, so having no
							// collider or no hits also counts as true.
							if(!(	this.m_AttackCollider != null && this.m_AttackCollider.HitNum > 0 && this.m_AttackCollider.HitList[0].IsThrown)
							   )
							{
								is_next_mode = true;
							}

							break;

							case BattleDefine.CONDITION.HIT_ATTACK_OR_SHADOW: // 攻撃の当たり判定中１回でも当たったか
							// Passes on this character's own hit, or on a hit by a player's shadow
							// avatar.
							if(m_AttackCollider != null && 0 < m_AttackCollider.HitNum)
							{
								is_next_mode = true;
							}
							else if( this is BattlePlayer)
							{
								BattleShadowAvater sa = (this as BattlePlayer).ShadowAvater;
								if(sa != null)
								{
									if(sa.ShadowPlayer != null && sa.ShadowPlayer.AttackCollider != null && 0 < sa.ShadowPlayer.AttackCollider.HitNum)
									{
										is_next_mode = true;
									}
								}
							}
							break;
							
							case BattleDefine.CONDITION.ENABLE_HIT_ATTACK_ON_NPC: // ヒットしてる攻撃情報に仲間が１名以上フィールドにいる 
							if(m_AttackCollider != null && 0 < m_AttackCollider.HitNum)
							{
								for(int hit_no = 0; hit_no < m_AttackCollider.HitNum; ++hit_no)
								{
									BattlePlayer target_player = m_AttackCollider.HitList[hit_no] as BattlePlayer;
									
									// Needs a hit on a player-side NPC that is taking damage and
									// is not protected from throws.
									if(target_player != null && target_player.IsNpc && target_player.IsDamage && !target_player.IsThrowInvalid)
									{
										is_next_mode = true;
										break;
									}
								}
							}

							break;
							
						case BattleDefine.CONDITION.STICK_AND_SKILL1_AND_TARGET_REV:  // スティックをキャラの前方に倒している＋スキル1+ターゲットが左右反転
						case BattleDefine.CONDITION.STICK_AND_SKILL1_AND_TARGET_FRONT: // スティックをキャラの前方に倒している＋スキル1
								//スキル入力無効状態ならこの処理はスキップ
								if( InputSkillEnable )
								{
									// The target is the homing target, or the AI target for an
									// enemy. Without a target, the case breaks as not satisfied.
									BattleCharacterBase target = this.m_HomingTarget;
									if (this is BattleEnemy)
									{
										target = (this as BattleEnemy).m_AiTarget;
									}
									
									if( target == null)
									{
										break;
									}
									
									// 向きがあっているか 
									int sign_self_to_target = condition_type == BattleDefine.CONDITION.STICK_AND_SKILL1_AND_TARGET_FRONT ? 1: -1;
								
									// +1 when this character stands right of the target, or level
									// with it in x.
									int sign_rev_target = (this.transform.position.x - target.transform.position.x) >= 0 ? 1 : -1;
									
									// Since sign times 0 is 0, the test is target.MoveSign ×
									// position sign × variant sign > 0. It also needs stick input
									// and skill button 0 pressed on this frame.
									if(m_Input.IsStickInput
									   && m_Input.IsSkillButtonPressNow( 0 )
									   && target.MoveSign * sign_rev_target*sign_self_to_target >sign_self_to_target * 0
									   )
									{
										is_next_mode = true;
									}
								}
								break;
						case BattleDefine.CONDITION.STICK_FRONT_TARGET_AND_SKILL1_AND: // 今の方向と逆方向かつスキル押下＋ターゲットが前方 
						case BattleDefine.CONDITION.STICK_BACK_TARGET_AND_SKILL1_AND: // 今の方向と逆方向かつスキル押下＋ターゲットが後方 
							//スキル入力無効状態ならこの処理はスキップ
							if( InputSkillEnable )
							{
								BattleCharacterBase target = this.m_HomingTarget;
								if (this is BattleEnemy)
								{
									target = (this as BattleEnemy).m_AiTarget;
								}
								
								if( target == null)
								{
									break;
								}
								
								// +1 for the front variant, -1 for the back variant.
								int target_front = condition_type == BattleDefine.CONDITION.STICK_FRONT_TARGET_AND_SKILL1_AND ? 1: -1; // ターゲットが前方なら1、後方なら-1 
								
								int sign_self_to_target = target.transform.position.x - this.transform.position.x >= 0 ? 1 : -1;
								
								// A neutral stick x counts as +1.
								int sign_stick = this.m_Input.StickInput.x >= 0 ? 1 : -1;
							
								// The right side works out to 0, so it needs sign_stick ×
								// sign_self_to_target × target_front > 0: the stick points at the
								// target for the front variant, and away for the back variant.
								if(m_Input.IsStickInput
								   && m_Input.IsSkillButtonPressNow( 0 )
								   && sign_stick * sign_self_to_target * target_front>0 * target_front
								   )
								{
									is_next_mode = true;
								}
							}
							break;
							case BattleDefine.CONDITION.BACK_TARGET: // ターゲットが後方
								{
									BattleCharacterBase target = this.m_HomingTarget;
									if (this is BattleEnemy)
									{
										target = (this as BattleEnemy).m_AiTarget;
									}
									
									if( target == null)
									{
										break;
									}
									
									int sign_self_to_target = target.transform.position.x - this.transform.position.x >= 0 ? 1 : -1;

									// The target is behind when it lies on the side opposite
									// MoveSign. A target level in x counts as the +1 side.
									is_next_mode =  this.MoveSign * sign_self_to_target < 0 ;
								}
								break;

							case BattleDefine.CONDITION.THIS_SIDE_TARGE: // ターゲットが手前 
								{
									BattleCharacterBase target = this.m_HomingTarget;
									if (this is BattleEnemy)
									{
										target = (this as BattleEnemy).m_AiTarget;
									}
									
									if( target == null)
									{
										break;
									}
									
									// Compares depth only: the target's z must be greater than
									// this character's.
									is_next_mode =  target.transform.position.z > this.transform.position.z;
								}
								break;

							case BattleDefine.CONDITION.OTHER_SIDE_TARGE: // ターゲットが奥
							{
								BattleCharacterBase target = this.m_HomingTarget;
								if (this is BattleEnemy)
								{
									target = (this as BattleEnemy).m_AiTarget;
								}
								
								if( target == null)
								{
									break;
								}
								
								// The mirror case: the target's z must be smaller than this
								// character's.
								is_next_mode =  target.transform.position.z < this.transform.position.z;
							}
							break;
							
							case BattleDefine.CONDITION.DIR_BACK_TARGET_ON_MOVE: // ターゲットが後方
							//スティック無効状態ならこの処理はスキップ
							if( InputStickEnable )
							{
								BattleCharacterBase target = this.m_HomingTarget;
								if (this is BattleEnemy)
								{
									target = (this as BattleEnemy).m_AiTarget;
								}
								
								if( target == null)
								{
									break;
								}
								
								if(m_Input.IsStickInput)
								{
									// Needs stick input, a target strictly behind in x, and a
									// normalised stick x larger than 0.125 in size.
									if(this.MoveSign * (target.transform.position.x - this.transform.position.x ) < 0)
									{
										if(Mathf.Abs(m_Input.StickInput.normalized.x) > 0.125f)
										{
											is_next_mode = true;
										}
									}
								}
							}
							break;
						case BattleDefine.CONDITION.DIR_BACK_TARGET: // ターゲットが後方
						//スティック無効状態ならこの処理はスキップ
						if( InputStickEnable )
						{
							BattleCharacterBase target = this.m_HomingTarget;
							if (this is BattleEnemy)
							{
								target = (this as BattleEnemy).m_AiTarget;
							}
							
							if( target == null)
							{
								break;
							}
							
							// Same behind test as above, with no stick requirement beyond stick
							// input being enabled.
							if(this.MoveSign * (target.transform.position.x - this.transform.position.x ) < 0)
							{
								is_next_mode = true;
							}
						}
						break;
						case BattleDefine.CONDITION.DIR_BACK_TARGET_POSITION_ON_MOVE: // ターゲットが後方
							//スティック無効状態ならこの処理はスキップ
							if( InputStickEnable )
							{
								// Only enemies can pass. This variant measures behind against
								// MoveTargetPos, not against a character.
								BattleEnemy target_enemy = (this as BattleEnemy);
								if (target_enemy == null)
								{
									break;
								}

								if(m_Input.IsStickInput)
								{
									if(this.MoveSign * (target_enemy.MoveTargetPos.x - this.transform.position.x ) < 0)
									{
										if(Mathf.Abs(m_Input.StickInput.normalized.x) > 0.125f)
										{
											is_next_mode = true;
										}
									}
								}
							}
							break;
							case BattleDefine.CONDITION.TARGET_DEAD: // ターゲットが死亡判定になってたら（体力０を基準にすると拘束処理アレなので。。） 
								{
									BattleEnemy enemy = this as BattleEnemy;
									
									if (enemy != null)
									{
										// Only an enemy's AI target is checked. Passes once it is
										// flagged dead.
										BattleCharacterBase target = enemy.m_AiTarget; 
										if(target != null)
										{
											if(target.IsDead == true)
											{
												is_next_mode = true;
											}
										}
									}
								}
								break;
							case BattleDefine.CONDITION.END_FAKE_CLONE_ATTACK: // 偽リオの分身戦法 ニセの分身が１体でも居ない 
								{
									BattleEnemy enemy = this as BattleEnemy;
									// Passes for an enemy when IsCommonFakeClones reports true.
									if ( enemy != null && enemy.IsCommonFakeClones())
									{
										is_next_mode = true;
									}
								}
								break;
							case BattleDefine.CONDITION.OUGI_COIN_PARTTERN_20:
							case BattleDefine.CONDITION.OUGI_COIN_PARTTERN_30:
							case BattleDefine.CONDITION.OUGI_COIN_PARTTERN_40:
							case BattleDefine.CONDITION.OUGI_COIN_PARTTERN_50:
							case BattleDefine.CONDITION.OUGI_COIN_PARTTERN_60:
							case BattleDefine.CONDITION.OUGI_COIN_PARTTERN_70:
							case BattleDefine.CONDITION.OUGI_COIN_PARTTERN_80:
							case BattleDefine.CONDITION.OUGI_COIN_PARTTERN_90:
							case BattleDefine.CONDITION.OUGI_COIN_PARTTERN_100:
									// Passes ten times the distance from OUGI_COIN_PARTTERN_20 to
									// IsCoinEnough, so OUGI_COIN_PARTTERN_20 itself passes 0.
									if (IsCoinEnough( ((int)condition_type - (int)BattleDefine.CONDITION.OUGI_COIN_PARTTERN_20) * 10) )
									{
										is_next_mode = true;
									}
								break;
							}

							// While a kamewari detach buff count is positive, a STICK or NO_STICK
							// entry leading to a wait mode or RUN is forced through. Input and the
							// stick-enable flag are ignored, so movement is cancelled.
							if( m_Buff != null && 0 < m_Buff.KamewariDetachBuffCount )
							{
								if( m_BattleChainData.NextConditionTypes[i] == BattleDefine.CONDITION.STICK ||
									m_BattleChainData.NextConditionTypes[i] == BattleDefine.CONDITION.NO_STICK )
								{
									if(	BattleDefine.CHARA_MODE_Extension.IsWait(m_BattleChainData.NextMotionIds[i]) ||
										m_BattleChainData.NextMotionIds[i] == BattleDefine.CHARA_MODE.RUN )
									{ // 前に進んでいなければ移動をキャンセル
										is_next_mode = true;
									}
								}
							}

							// On success the next mode comes from the parallel motion list,
							// listeners hear about it first, and then the mode changes.
							if( is_next_mode )
							{
								BattleDefine.CHARA_MODE next_mode = this.m_BattleChainData.NextMotionIds[i];

								if (OnConditionChange != null)
								{
									// Receives condition_type, which ON_SKILL_ANY may have
									// rewritten to a specific skill, and the mode as an int.
									OnConditionChange(condition_type, (int)next_mode);
								}

								//モード変更
								this.ModeChange(next_mode);
								
								// At most one transition happens per frame; entries with lower
								// indices are not looked at after a change.
								break;
							}
						}
					}
				}
			}
			
			// Movement runs after any mode change this frame, and also when the transition scan
			// was skipped for hit-stop or cut-in.
			this.UpdateMove(delta_time);
			
            if (this.m_AttackCollider != null)
            {
              	 // The attack collider updates last, so its hit counts reflect this frame's motion
              	 // and movement when the scan reads them next frame.
              	 this.m_AttackCollider.UpdateManual(false);
            }
		}
    }
	
}
