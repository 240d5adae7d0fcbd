/*
 * Runs scripted battle tutorial steps. CoPlayTutorial reads tutorial_id from a
 * tutorial_battle_mast_VO record and yields on the one matching CoTutorial coroutine, so its
 * caller resumes only when that script ends; an id with no case ends at once. The scripts keep
 * almost no state of their own. They set IsTutorialPause and the IsEnable* input flags on
 * SQ_BattleCtrl.Instance and BattleUI.Instance, open and close SA.m_TutorialManager.GuideWindow
 * with the record's text fields, and poll battle state once per frame until a goal is met. Some
 * scripts depend on state left by earlier ones: CoTutorial1_1_1A empties and freezes skill 0 and
 * blocks switching, and later scripts release these. StartDispTapIcon and EndDispTapIcon share
 * m_CurrentTapIcon and m_TapCheckCoroutine, and each script that shows a tap icon hides it with
 * EndDispTapIcon before it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// チュートリアル用クラス
/// </summary>
public class BattleTutorialCtrl : MonoBehaviour {
	#region Definition
    /// <summary>チュートリアルの演出が必要になるタイミング種別</summary>
    public enum TutorialTiming
    {
        /// <summary>無し</summary>
        NONE = 0,
        /// <summary>プレイヤーの入場時</summary>
        ENRTY_PLAYER = 1,
        /// <summary>ウェーブの開始</summary>
        START_WAVE = 2,
		/// <summary>終了ポップアップ時</summary>
		END_TUTORIAL_POP = 3,
    }

    /// <summary>チュートリアルの演出Id種別</summary>
    public enum TutorialId{
        /// <summary>
        /// CoPlayTutorial compares these values with the record's tutorial_id after casting them to
        /// int, so each value must equal the id stored in the data. Changing a number here means
        /// that record no longer reaches its script.
        /// </summary>
        TUTORIAL_1_1_1A     = 1111,
        TUTORIAL_1_1_1B     = 1112,
        TUTORIAL_1_1_2      = 1122,
        TUTORIAL_1_1_3      = 1132,
        TUTORIAL_1_1_4      = 1142,
        TUTORIAL_1_1_5      = 1152,

        TUTORIAL_1_2_1      = 1212,
        TUTORIAL_1_2_2      = 1222,
        TUTORIAL_1_2_3      = 1232,
        TUTORIAL_1_2_4      = 1242,

        TUTORIAL_1_3_1      = 1312,

		TUTORIAL_1_4_1		= 1412,

        TUTORIAL_3_1_1		= 3112,
    }
	#endregion
	#region Constant
    /// <summary>
    /// CoPlayTutorial's scripts pass this as the last argument of GuideWindow.Open, and most of
    /// them later close the window with GuideWindow.Close once their wait ends.
    /// </summary>
    private static readonly float GUIDE_WINDOW_NO_AUTO_CLOSE    = -1.0f; // 自動で消えてほしくない場合に引数で渡す値
    /// <summary>
    /// Only CoTutorial1_1_5 and CoTutorial1_4_1 pass this value, and neither of them calls
    /// GuideWindow.Close.
    /// </summary>
    private static readonly float GUIDE_WINDOW_CLOSE_DEFAULT_TIME = 5.0f; // 面倒になるので、初期値は5秒とする

	/// <summary>
	/// StartDispTapIcon treats this as a point in the button's local space and runs it through the
	/// button's localToWorldMatrix, so the button's scale and rotation apply to it. For an
	/// unrotated button with scale 1 at world (100, 200, 0), the icon lands at (140, 160, 0).
	/// </summary>
	private static readonly Vector3 TAPICON_OFFSET = new Vector3( 40f, -40f, 0f );
	#endregion
	#region Variable
    /// <summary>
    /// Every short pause uses this one shared instance. WaitForSeconds counts scaled time, so a
    /// change to Time.timeScale stretches or shortens the 0.5 seconds.
    /// </summary>
    private WaitForSeconds m_WaitALittle = new WaitForSeconds( 0.5f );
	#endregion
    #region Usr Method

    /// <summary>
    /// チュートリアルの演出を再生処理
    /// </summary>
    public IEnumerator CoPlayTutorial( tutorial_battle_mast_VO tutorialVo )
    {
        // Each case yields on StartCoroutine, so this coroutine stays suspended until the chosen
        // script returns. All scripts run on this MonoBehaviour, so disabling or destroying it
        // stops them partway, with whatever pause and input flags they had set.
        switch( tutorialVo.tutorial_id )
        {
            case ( int )TutorialId.TUTORIAL_1_1_1A:
                yield return StartCoroutine( CoTutorial1_1_1A( tutorialVo ) );
                break;

            case ( int )TutorialId.TUTORIAL_1_1_1B:
                yield return StartCoroutine( CoTutorial1_1_1B( tutorialVo ) );
                break;

            case ( int )TutorialId.TUTORIAL_1_1_2:
                yield return StartCoroutine( CoTutorial1_1_2( tutorialVo ) );
                break;

            case ( int )TutorialId.TUTORIAL_1_1_3:
                yield return StartCoroutine( CoTutorial1_1_3( tutorialVo ) );
                break;

            case ( int )TutorialId.TUTORIAL_1_1_4:
                yield return StartCoroutine( CoTutorial1_1_4( tutorialVo ) );
                break;

            case ( int )TutorialId.TUTORIAL_1_1_5:
                yield return StartCoroutine( CoTutorial1_1_5( tutorialVo ) );
                break;

            case ( int )TutorialId.TUTORIAL_1_2_1:
                yield return StartCoroutine( CoTutorial1_2_1( tutorialVo ) );
                break;

            case ( int )TutorialId.TUTORIAL_1_2_2:
                yield return StartCoroutine( CoTutorial1_2_2( tutorialVo ) );
                break;

            case ( int )TutorialId.TUTORIAL_1_3_1:
                yield return StartCoroutine( CoTutorial1_3_1( tutorialVo ) );
                break;

            case ( int )TutorialId.TUTORIAL_1_4_1:
                yield return StartCoroutine( CoTutorial1_4_1( tutorialVo ) );
                break;

            case ( int )TutorialId.TUTORIAL_3_1_1:
                yield return StartCoroutine( CoTutorial3_1_1( tutorialVo ) );
                break;
        }
    }

    #region チュートリアルコルーチン
    /// <summary>
    /// Finishes within the call, with no waiting. The state it sets lasts until later scripts
    /// change it: CoTutorial1_1_2 refills skill 0 and releases its charge and grey-out, and
    /// CoTutorial1_1_4 shows the switch button and clears IsDisableChange.
    /// </summary>
    private IEnumerator CoTutorial1_1_1A( tutorial_battle_mast_VO tutorialVo )
    {
        BattleUI.Instance.CharacterSwitchButtons[ 0 ].gameObject.SetActive( false );

        // 通常攻撃を一度無効にする
        SQ_BattleCtrl.Instance.IsDisableChange = true;
        // Skill 0 is emptied, and charging is paused so it cannot refill by itself.
        // CoTutorial1_1_2 sets it to full with ChargeMax when the skill lesson starts.
        BattleSkill skill = SQ_BattleCtrl.Instance.Player.Skills[ 0 ];
        skill.ChargeEmpty();
        skill.IsPauseCharge = true;

        BattleUI.Instance.SkillButtons[ 0 ].SetGrayout( true );
        // Passing false greys the super skill button and pauses the gauge of every player in
        // AllPlayer.
        SetActiveSuperSkillGauge( false );

        // A C# iterator needs at least one yield statement, so the method must yield even though
        // it does all its work at once.
        yield break;
    }

    private IEnumerator CoTutorial1_1_1B( tutorial_battle_mast_VO tutorialVo )
    {
        // The battle is paused and all five input kinds are locked before any text appears. Each
        // later step then turns on only the control it is teaching.
        SQ_BattleCtrl.Instance.IsTutorialPause = true;

        BattleUI.Instance.IsEnableInputStick = false;
        BattleUI.Instance.IsEnableAttackButton = false;
        BattleUI.Instance.IsEnableSkillButton = false;
        BattleUI.Instance.IsEnableSuperSkillButton = false;
        BattleUI.Instance.IsEnableChangeButton = false;

        yield return m_WaitALittle;

        SA.m_TutorialManager.GuideWindow.Open(
            tutorialVo.text1
            , TutorialGuideWindowCtrl.Chara.C00570
            , TutorialGuideWindowCtrl.AddImage.AttackButton
            , tutorialVo.addtext1
            , GUIDE_WINDOW_NO_AUTO_CLOSE
        );

        // This uses the default NORMAL layout, with the finger not flipped and no offset.
        StartDispTapIcon(
            SA.m_TutorialManager.TutorialTapIcon.GetRectTransform()
            , BattleUI.Instance.AttackButton.transform
        );

        // IsTutorialPause is still true here, so the attack button is the only live control while
        // the script waits for the enemies to die.
        BattleUI.Instance.IsEnableAttackButton = true;

        // エネミーを倒すまで演出を一時停止
        while( SQ_BattleCtrl.Instance.EnemyNum > 0 )
        {
            // The check runs once per frame. If EnemyNum stays above zero, this script and
            // CoPlayTutorial never finish.
            yield return null;
        }

        EndDispTapIcon();
        SA.m_TutorialManager.GuideWindow.Close();

        yield return m_WaitALittle;

        SA.m_TutorialManager.GuideWindow.Open(
            tutorialVo.text2
            , TutorialGuideWindowCtrl.Chara.C00570
            , TutorialGuideWindowCtrl.AddImage.None
            , null
            , GUIDE_WINDOW_NO_AUTO_CLOSE
        );

        SA.m_TutorialManager.TutorialVirtualPadIcon.gameObject.SetActive( true );
        // Pause is lifted only at this point, together with the stick and the virtual pad hint, so
        // movement is the second thing taught.
        SQ_BattleCtrl.Instance.IsTutorialPause = false;
        BattleUI.Instance.IsEnableInputStick = true;

        // スティックが指から離れるまで演出を一時停止
        while( !BattleUI.Instance.IsStickPress )
        {
            // The loop exits on the first frame IsStickPress reads true.
            yield return null;
        }

        SA.m_TutorialManager.GuideWindow.Close();
        SA.m_TutorialManager.TutorialVirtualPadIcon.gameObject.SetActive( false );
    }

    private IEnumerator CoTutorial1_1_2( tutorial_battle_mast_VO tutorialVo )
    {
        SQ_BattleCtrl.Instance.IsTutorialPause = true;
        BattleUI.Instance.IsEnableInputStick = false;
        BattleUI.Instance.IsEnableAttackButton = false;
        BattleUI.Instance.IsEnableSkillButton = false;
        BattleUI.Instance.IsEnableSuperSkillButton = false;
        BattleUI.Instance.IsEnableChangeButton = false;

        yield return m_WaitALittle;

        SA.m_TutorialManager.GuideWindow.Open(
            tutorialVo.text1
            , TutorialGuideWindowCtrl.Chara.C00570
            , TutorialGuideWindowCtrl.AddImage.None
            , null
            , GUIDE_WINDOW_NO_AUTO_CLOSE
        );

        // スキル演習
        Vector3 targetPos = new Vector3( 6.0f, 0.0f, 0.0f );
        // moveVec runs from the current position to the target. A player at (2, 0, 1) gets moveVec
        // (4, 0, -1) and is placed at x = 6, facing right since IsLeft is false.
        Vector3 moveVec = targetPos - SQ_BattleCtrl.Instance.Player.transform.position;
        SQ_BattleCtrl.Instance.Player.SetPos( targetPos, moveVec );
        SQ_BattleCtrl.Instance.Player.IsLeft = false;
        BattleSkill skill = SQ_BattleCtrl.Instance.Player.Skills[ 0 ];
        // The skill becomes full here, so the button works at once. Its charge was emptied and
        // frozen by CoTutorial1_1_1A.
        skill.ChargeMax();
        skill.IsPauseCharge = false;

        BattleUI.Instance.SkillButtons[ 0 ].SetGrayout( false );

        StartDispTapIcon(
            SA.m_TutorialManager.TutorialTapIcon.GetRectTransform()
            , BattleUI.Instance.SkillButtons[ 0 ].transform
        );

        // Only the skill button is enabled before the pause is lifted, so skill 0 is the one
        // action the player can take.
        BattleUI.Instance.IsEnableSkillButton = true;
        SQ_BattleCtrl.Instance.IsTutorialPause = false;

        // スキルを押すまで演出を一時停止
        while( !SQ_BattleCtrl.Instance.Player.IsSkill )
        {
            // This wait has two phases: the first ends on the frame IsSkill becomes true and
            // closes the window, and the second waits for IsSkill to clear so text2 does not
            // appear mid-skill.
            yield return null;
        }

        EndDispTapIcon();
        SA.m_TutorialManager.GuideWindow.Close();

        // スキル終了まで待つ
        while( SQ_BattleCtrl.Instance.Player.IsSkill )
        {
            yield return null;
        }

        yield return m_WaitALittle;

        SA.m_TutorialManager.GuideWindow.Open(
            tutorialVo.text2
            , TutorialGuideWindowCtrl.Chara.C00570
            , TutorialGuideWindowCtrl.AddImage.None
            , null
            , GUIDE_WINDOW_NO_AUTO_CLOSE
        );

        // The skill button stays enabled from the earlier step, and the stick and attack are
        // added. The super skill and switch buttons stay off.
        SA.m_TutorialManager.TutorialDashIcon.gameObject.SetActive( true );

        BattleUI.Instance.IsEnableInputStick = true;
        BattleUI.Instance.IsEnableAttackButton = true;

        // 次のマップになるまで待つ
        while( SQ_BattleCtrl.Instance.m_Mode != SQ_BattleCtrl.MODE.WAVE_OUT_LOOP )
        {
            // The script waits for m_Mode to reach WAVE_OUT_LOOP. It has no other exit.
            yield return null;
        }

        SA.m_TutorialManager.GuideWindow.Close();
        SA.m_TutorialManager.TutorialDashIcon.gameObject.SetActive( false );
    }

    private IEnumerator CoTutorial1_1_3( tutorial_battle_mast_VO tutorialVo )
    {
        yield return m_WaitALittle;

        SA.m_TutorialManager.GuideWindow.Open(
            tutorialVo.text1
            , TutorialGuideWindowCtrl.Chara.C00570
            , TutorialGuideWindowCtrl.AddImage.None
            , null
            , GUIDE_WINDOW_NO_AUTO_CLOSE
        );

        // The starting map index is recorded. The loop ends when the index changes in either
        // direction, or when the player dies. The check comes after the yield, so the window stays
        // open for at least one frame.
        int currentMapIndex = SQ_BattleCtrl.Instance.Map.CurrentMapIndex;
        while( currentMapIndex == SQ_BattleCtrl.Instance.Map.CurrentMapIndex )
        {
            yield return null;

            if( SQ_BattleCtrl.Instance.Player.IsDead )
            {
                break;
            }
        }

        SA.m_TutorialManager.GuideWindow.Close();
    }

    private IEnumerator CoTutorial1_1_4( tutorial_battle_mast_VO tutorialVo )
    {
        SQ_BattleCtrl.Instance.IsTutorialPause = true;

        BattleUI.Instance.IsEnableInputStick = false;
        BattleUI.Instance.IsEnableAttackButton = false;
        BattleUI.Instance.IsEnableSkillButton = false;
        BattleUI.Instance.IsEnableSuperSkillButton = false;
        BattleUI.Instance.IsEnableChangeButton = false;

        // The script waits a fixed 1.75 seconds of scaled time, with all input locked, before the
        // text opens.
        float scrollFinishedTime = 1.75f;
        yield return new WaitForSeconds( scrollFinishedTime );

        SA.m_TutorialManager.GuideWindow.Open(
            tutorialVo.text1
            , TutorialGuideWindowCtrl.Chara.C02350
            , TutorialGuideWindowCtrl.AddImage.None
            , null
            , GUIDE_WINDOW_NO_AUTO_CLOSE
        );

        // 切り替え用のデータの設定
        BattlePlayer beforeSwitchPlayer = SQ_BattleCtrl.Instance.Player;
        // The first background player becomes the switch target. The incoming player is placed
        // near the current one and shifted 2 on z toward z = 0.
        BattlePlayer afterSwitchPlayer = SQ_BattleCtrl.Instance.BackGroundPlayers[ 0 ];
        Vector3 enterPos = SQ_BattleCtrl.Instance.Player.MotionCenterPos;
        // For example, MotionCenterPos (3, 0, 1) has z above 0 and gives (3.5, 0, -1), while (3,
        // 0, -1) gives (3.5, 0, 1). A z of exactly 0 takes the else branch and moves to +2.
        if( enterPos.z > 0.0f )
        {
            enterPos += new Vector3( 0.5f, 0f, -2.0f );
        }
        else
        {
            enterPos += new Vector3( 0.5f, 0f, 2.0f );
        }

        afterSwitchPlayer.gameObject.SetActive( true );
        afterSwitchPlayer.transform.position = enterPos;
        // The START mode gets one frame to apply before START_WAVE_IN replaces it.
        afterSwitchPlayer.ModeChange( BattleDefine.CHARA_MODE.START );

        // 1Fはスキップ
        yield return null;

        // 入場モーションへ遷移
        afterSwitchPlayer.ModeChange( BattleDefine.CHARA_MODE.START_WAVE_IN );
        // The loop waits as long as the incoming player stays in START_WAVE_IN, that is, for the
        // entry motion to end.
        while( afterSwitchPlayer.Mode == BattleDefine.CHARA_MODE.START_WAVE_IN )
        {
            yield return null;
        }

        // Switching is opened only now. The button is shown, both players are marked
        // IsTutorialSwitch, and the IsDisableChange block from CoTutorial1_1_1A is cleared.
        BattleUI.Instance.CharacterSwitchButtons[ 0 ].gameObject.SetActive( true );
        beforeSwitchPlayer.IsTutorialSwitch = true;
        afterSwitchPlayer.IsTutorialSwitch = true;
        BattleUI.Instance.IsEnableChangeButton = true;
        SQ_BattleCtrl.Instance.IsDisableChange = false;

        StartDispTapIcon(
            SA.m_TutorialManager.TutorialTapIcon.GetRectTransform()
            , BattleUI.Instance.CharacterSwitchButtons[ 0 ].transform
            , TapIconType.FOR_CHANGE
        );

        // 切り替え先のキャラに切り替わるまで待つ
        while( SQ_BattleCtrl.Instance.Player.Id != "c02350" )
        {
            // The wait is an exact string match on the player id. Only a switch to that character
            // ends it.
            yield return null;
        }

        SA.m_TutorialManager.GuideWindow.Close();

        EndDispTapIcon();

        // 入場モーションが終了するまで待つ
        while( !SQ_BattleCtrl.Instance.Player.IsCommon )
        {
            yield return null;
        }

        // The change button stays enabled from the switch step, while the super skill button stays
        // locked.
        SQ_BattleCtrl.Instance.IsTutorialPause = false;

        BattleUI.Instance.IsEnableInputStick = true;
        BattleUI.Instance.IsEnableAttackButton = true;
        BattleUI.Instance.IsEnableSkillButton = true;

        SA.m_TutorialManager.GuideWindow.Open(
            tutorialVo.text2
            , TutorialGuideWindowCtrl.Chara.C02350
            , TutorialGuideWindowCtrl.AddImage.None
            , null
            , GUIDE_WINDOW_NO_AUTO_CLOSE
        );

        // The first entry of Enemies is taken as the boss. The loop below also ends if the player
        // switches away, dies, or the boss dies.
        BattleEnemy bossEnemy = SQ_BattleCtrl.Instance.Enemies[ 0 ];

        // 別のキャラに切り替わるか、プレイヤーが倒れるか、ボスが倒れるまで待つ
        while( true )
        {
            if( SQ_BattleCtrl.Instance.Player.Id != "c02350"
                || SQ_BattleCtrl.Instance.Player.IsDead
                || bossEnemy.IsDead
            )
            {
                break;
            }

            yield return null;
        }

        SA.m_TutorialManager.GuideWindow.Close();
    }

    private IEnumerator CoTutorial1_1_5( tutorial_battle_mast_VO tutorialVo )
    {
        // 危険エフェクトを探索
        BattleEffectBase alertEffect = null;
        // Each frame, the script scans Effects for the first non-null entry whose object name
        // contains "EffectArea", matched by case-sensitive ordinal comparison. It gives up if the
        // battle controller is gone.
        while( true )
        {
            if( SQ_BattleCtrl.Instance == null )
            {
                yield break;
            }

            for( int i = 0; i < SQ_BattleCtrl.Instance.Effects.Count; i++ )
            {
                BattleEffectBase effectBase = SQ_BattleCtrl.Instance.Effects[ i ];
                if( effectBase == null )
                {
                    continue;
                }

                if( effectBase.transform.name.Contains( "EffectArea" ) )
                {
                    alertEffect = effectBase;
                    break;
                }
            }

            if( alertEffect != null )
            {
                break;
            }

            yield return null;
        }

        if( SA.m_TutorialManager == null )
        {
            yield break;
        }

        // This window closes by itself after the 5-second default, while the danger icon keeps
        // tracking the effect.
        SA.m_TutorialManager.GuideWindow.Open(
            tutorialVo.text1
            , TutorialGuideWindowCtrl.Chara.C02350
            , TutorialGuideWindowCtrl.AddImage.None
            , null
            , GUIDE_WINDOW_CLOSE_DEFAULT_TIME
        );

        RectTransform tutorialDangerIcon = SA.m_TutorialManager.TutorialDangerIcon;
        // Each frame, the effect's world position is converted into local coordinates of the
        // icon's parent canvas rect, so the icon follows the effect on screen. The loop runs until
        // alertEffect compares equal to null.
        while( alertEffect != null )
        {
            if( SQ_BattleCtrl.Instance == null )
            {
                yield break;
            }

            Vector2 localPos = CameraUtil.WorldPosToCanvasLocalPosForBattle(
                SQ_BattleCtrl.Instance.BattleCamera.TargetCamera
                , SQ_BattleCtrl.Instance.CanvasScaler
                , alertEffect.transform.position
                , tutorialDangerIcon.transform.parent.GetComponent<RectTransform>()
            );
            tutorialDangerIcon.transform.localPosition = localPos;
            tutorialDangerIcon.gameObject.SetActive( true );
            yield return null;
        }

        // The icon is hidden once the tracked effect is gone.
        tutorialDangerIcon.gameObject.SetActive( false );
    }

    private IEnumerator CoTutorial1_2_1( tutorial_battle_mast_VO tutorialVo )
    {
        yield return m_WaitALittle;

        SA.m_TutorialManager.GuideWindow.Open(
            tutorialVo.text1
            , TutorialGuideWindowCtrl.Chara.C01630
            , TutorialGuideWindowCtrl.AddImage.None
            , null
            , GUIDE_WINDOW_NO_AUTO_CLOSE
        );

        int currentMapIndex = SQ_BattleCtrl.Instance.Map.CurrentMapIndex;
        while( true )
        {
            // Unlike CoTutorial1_1_3, the map index must increase to end the wait. The wait also
            // ends if the active character is no longer the one shown, or the player dies.
            if( currentMapIndex < SQ_BattleCtrl.Instance.Map.CurrentMapIndex
                || SQ_BattleCtrl.Instance.Player.Id != "c01630"
                || SQ_BattleCtrl.Instance.Player.IsDead
            )
            {
                break;
            }

            yield return null;
        }

        SA.m_TutorialManager.GuideWindow.Close();
    }

    private IEnumerator CoTutorial1_2_2( tutorial_battle_mast_VO tutorialVo )
    {
        yield return m_WaitALittle;

        SA.m_TutorialManager.GuideWindow.Open(
            tutorialVo.text1
            , TutorialGuideWindowCtrl.Chara.C01630
            , TutorialGuideWindowCtrl.AddImage.None
            , null
            , GUIDE_WINDOW_NO_AUTO_CLOSE
        );

        // ボスを探索（3ウェーブ目のエネミーの初期　IDは　０８０１１　）
        BattleEnemy bossEnemy = null;
        // The boss is the first enemy whose Id starts with "o8011". If none matches, the script
        // ends right after opening text1.
        for( int i = 0; i < SQ_BattleCtrl.Instance.Enemies.Count; i++ )
        {
            BattleEnemy enemy = SQ_BattleCtrl.Instance.Enemies[ i ];
            if( enemy.Id.StartsWith( "o8011" ) )
            {
                bossEnemy = enemy;
                break;
            }
        }

        if( bossEnemy == null )
        {
            yield break;
        }

        // 一度だけ復活ガッツを発動させるバフを追加（このチュートリアルを終了すると外されます）
        if( bossEnemy.Buff != null )
        {
            // The guts buff is attached once here, and the same buff id is detached after the boss
            // is placed for the super skill demo.
            bossEnemy.Buff.AttachBuffFromID( BattleDefine.BUFF_ID.GUTS_NO_COUNT, 1.0f, -1.0f );
        }

        // 必殺技が打てるかHPが少なくなるまで待つ
        float elapsedTime = 0.0f;
        // The first check runs before any yield, so the loop can exit on its first frame. It exits
        // when the living player can use the super skill, when the boss HpRate is at or below
        // 0.25, or when the summed GameDeltTime reaches 30.
        while( true )
        {
            if( SQ_BattleCtrl.Instance.Player.IsDead == false
                && SQ_BattleCtrl.Instance.Player.IsSuperSkillEnable()
            )
            {
                break;
            }

            if( bossEnemy.HpRate <= 0.25f )
            {
                break;
            }

            elapsedTime += SQ_BattleCtrl.Instance.GameDeltTime;
            if( elapsedTime >= 30.0f )
            {
                break;
            }

            yield return null;
        }

        SA.m_TutorialManager.GuideWindow.Close();

        // Before fading to black, the battle is paused, attacks are disabled, and all input is
        // locked.
        SQ_BattleCtrl.Instance.IsTutorialPause = true;

        // 一段目のスキルを打てない状態の時に、必殺技を打てる状態になったら、攻撃を一度無効にします
        SQ_BattleCtrl.Instance.IsTutorialAttackDisable = true;

        BattleUI.Instance.IsEnableInputStick = false;
        BattleUI.Instance.IsEnableAttackButton = false;
        BattleUI.Instance.IsEnableSkillButton = false;
        BattleUI.Instance.IsEnableSuperSkillButton = false;
        BattleUI.Instance.IsEnableChangeButton = false;

        // 画面を見せない為にフェードアウト
        float fadeWaitTime = 0.25f;
        // The first call snaps the fade to clear in zero time, and the second fades to black over
        // 0.25 seconds. The wait that follows lasts the same 0.25 seconds.
        BattleUI.Instance.Screenfade.ColorToUpdate( Color.clear, Color.clear, 0.0f );
        BattleUI.Instance.Screenfade.ColorToUpdate( Color.black, Color.black, 0.25f );
        yield return new WaitForSeconds( fadeWaitTime );

        // 高速化
        float backupTimeScale = Time.timeScale;
        // At 4x speed, the player and boss reach their normal state sooner behind the black
        // screen. The saved scale is restored on both exits of the loop.
        Time.timeScale = 4.0f;

        // ボスが通常状態になるのを待つ
        while( true )
        {
            // An early exit here restores Time.timeScale, fades the screen back in, and unlocks
            // IsTutorialPause, IsTutorialAttackDisable and every input before returning.
            if( bossEnemy == null
                || bossEnemy.IsDead
                || SQ_BattleCtrl.Instance.Player.IsDead
            )
            {
                Time.timeScale = backupTimeScale;
                BattleUI.Instance.Screenfade.ColorToUpdate( Color.clear, Color.clear, 0.25f );
                SQ_BattleCtrl.Instance.IsTutorialPause = false;
                SQ_BattleCtrl.Instance.IsTutorialAttackDisable = false;
                BattleUI.Instance.IsEnableInputStick = true;
                BattleUI.Instance.IsEnableAttackButton = true;
                BattleUI.Instance.IsEnableSkillButton = true;
                BattleUI.Instance.IsEnableSuperSkillButton = true;
                BattleUI.Instance.IsEnableChangeButton = true;
                yield break;
            }

            // The loop ends only when the player and the boss both report IsCommon.
            if( SQ_BattleCtrl.Instance.Player.IsCommon == true
                && bossEnemy.IsCommon == true
            )
            {
                break;
            }

            yield return null;
        }

        Time.timeScale = backupTimeScale;

        // The player is placed at the origin facing right, and the boss at (2.5, 0, 0) with IsLeft
        // set and 1 HP.
        SQ_BattleCtrl.Instance.Player.ChargeSuperSkillNum( 1.0f );

        Vector3 targetPos = new Vector3( 0.0f, 0.0f, 0.0f );
        Vector3 moveVec = targetPos - SQ_BattleCtrl.Instance.Player.transform.position;

        SQ_BattleCtrl.Instance.Player.SetPos( targetPos, moveVec );
        SQ_BattleCtrl.Instance.Player.IsLeft = false;

        targetPos = new Vector3( 2.5f, 0.0f, 0f );
        moveVec = targetPos - bossEnemy.transform.position;
        bossEnemy.SetPos( targetPos, moveVec );
        bossEnemy.IsLeft = true;
        bossEnemy.Hp = 1.0f;

        // ガッツ耐え状態が解けます
        if( bossEnemy.Buff != null )
        {
            bossEnemy.Buff.DetachBuff( BattleDefine.BUFF_ID.GUTS_NO_COUNT );
        }

        // 念の為、主人公と被っている場合は下がらせる
        Vector3 moveOffset = new Vector3( -1.50f, 0.0f, 1.5f );
        // Every other enemy whose squared distance to the player is at most 2.25, that is within
        // 1.5 units, is shifted once by (-1.5, 0, 1.5). An enemy at (0.5, 0, 1) from a player at
        // the origin is 1.25 away squared, so it moves to (-1, 0, 2.5).
        for( int i = 0; i < SQ_BattleCtrl.Instance.Enemies.Count; i++ )
        {
            BattleEnemy enemy = SQ_BattleCtrl.Instance.Enemies[ i ];
            if( enemy == bossEnemy )
            {
                continue;
            }

            float deltaSqrMagnitude = ( enemy.transform.position - SQ_BattleCtrl.Instance.Player.transform.position ).sqrMagnitude;
            if( deltaSqrMagnitude <= ( 1.5f * 1.5f ) )
            {
                enemy.transform.position += moveOffset;
            }
        }

        BattleUI.Instance.Screenfade.ColorToUpdate( Color.clear, Color.clear, 0.25f );
        yield return new WaitForSeconds( fadeWaitTime );

        // 主人公ごとにテキストを分岐
        switch( SQ_BattleCtrl.Instance.Player.Id )
        {
            case "c00570":
                SA.m_TutorialManager.GuideWindow.Open(
                    tutorialVo.text2
                    , TutorialGuideWindowCtrl.Chara.C00570
                    , TutorialGuideWindowCtrl.AddImage.None
                    , null
                    , GUIDE_WINDOW_NO_AUTO_CLOSE
                );
                break;

            case "c01630":
                SA.m_TutorialManager.GuideWindow.Open(
                    tutorialVo.text3
                    , TutorialGuideWindowCtrl.Chara.C01630
                    , TutorialGuideWindowCtrl.AddImage.None
                    , null
                    , GUIDE_WINDOW_NO_AUTO_CLOSE
                );
                break;

            case "c02350":
                SA.m_TutorialManager.GuideWindow.Open(
                    tutorialVo.text4
                    , TutorialGuideWindowCtrl.Chara.C02350
                    , TutorialGuideWindowCtrl.AddImage.None
                    , null
                    , GUIDE_WINDOW_NO_AUTO_CLOSE
                );
                break;
        }

        StartDispTapIcon(
            SA.m_TutorialManager.TutorialTapIcon.GetRectTransform()
            , BattleUI.Instance.SuperSkilllButton.transform
            , TapIconType.FOR_SPECIAL_SKILL
        );

        // The super skill button is the only control enabled here, and the pause stays on until
        // the player presses it.
        BattleUI.Instance.IsEnableSuperSkillButton = true;

        // 必殺技を押すまで演出を一時停止
        while( !SQ_BattleCtrl.Instance.Player.IsSuperSkill )
        {
            yield return null;
        }

        // Once the super skill starts, every flag set before the fade is released.
        SA.m_TutorialManager.GuideWindow.Close();
        EndDispTapIcon();
        SQ_BattleCtrl.Instance.IsTutorialPause = false;
        SQ_BattleCtrl.Instance.IsTutorialAttackDisable = false;

        BattleUI.Instance.IsEnableInputStick = true;
        BattleUI.Instance.IsEnableAttackButton = true;
        BattleUI.Instance.IsEnableSkillButton = true;
        BattleUI.Instance.IsEnableSuperSkillButton = true;
        BattleUI.Instance.IsEnableChangeButton = true;
    }

    private IEnumerator CoTutorial1_3_1( tutorial_battle_mast_VO tutorialVo )
    {
        // 問題のギミックを探索
        BattleGimmick bossGimmick = null;
        // The target is the first map gimmick whose Id starts with "o9104". If there is none, the
        // script ends without showing text.
        for( int i = 0; i < SQ_BattleCtrl.Instance.Map.Gimmicks.Count; i++ )
        {
            BattleGimmick gimmick = SQ_BattleCtrl.Instance.Map.Gimmicks[ i ];
            if( gimmick.Id.StartsWith( "o9104" ) )
            {
                bossGimmick = gimmick;
                break;
            }
        }

        if( bossGimmick == null )
        {
            yield break;
        }

        SA.m_TutorialManager.GuideWindow.Open(
            tutorialVo.text1
            , TutorialGuideWindowCtrl.Chara.C00570
            , TutorialGuideWindowCtrl.AddImage.None
            , null
            , GUIDE_WINDOW_NO_AUTO_CLOSE
        );

        float elapsedTime = 0.0f;
        bool isOpenedText2 = false;

        while( bossGimmick != null && !bossGimmick.IsDead )
        {
            yield return null;

            // Time.deltaTime is scaled time. Once 30 seconds pass with the gimmick still alive,
            // text2 opens exactly once with a different character, guarded by isOpenedText2.
            elapsedTime += Time.deltaTime;
            if( !isOpenedText2 && elapsedTime >= 30.0f )
            {
                SA.m_TutorialManager.GuideWindow.Open(
                    tutorialVo.text2
                    , TutorialGuideWindowCtrl.Chara.C02350
                    , TutorialGuideWindowCtrl.AddImage.None
                    , null
                    , GUIDE_WINDOW_NO_AUTO_CLOSE
                );
                isOpenedText2 = true;
            }
        }

        SA.m_TutorialManager.GuideWindow.Close();
    }

    private IEnumerator CoTutorial1_4_1( tutorial_battle_mast_VO tutorialVo )
    {
        // After 8 seconds of scaled time, a self-closing window opens. This script changes no
        // input or pause flags.
        float popupDelayTime = 8.0f;
        yield return new WaitForSeconds( popupDelayTime );

        SA.m_TutorialManager.GuideWindow.Open(
            tutorialVo.text1
            , TutorialGuideWindowCtrl.Chara.C00010
            , TutorialGuideWindowCtrl.AddImage.None
            , null
            , GUIDE_WINDOW_CLOSE_DEFAULT_TIME
        );
    }

    private IEnumerator CoTutorial3_1_1( tutorial_battle_mast_VO tutorialVo )
    {
        // The script shows nothing unless the quest clear type differs from CLEARED. After the
        // pause, it exits if the battle controller is gone.
        if( SVO.battle_quest.m_QuestClearType != QuestClearType.CLEARED )
        {
            yield return m_WaitALittle;

            if( SQ_BattleCtrl.Instance == null )
            {
                yield break;
            }

            SA.m_TutorialManager.GuideWindow.Open(
                tutorialVo.text1
                , TutorialGuideWindowCtrl.Chara.C00570
                , TutorialGuideWindowCtrl.AddImage.None
                , null
                , GUIDE_WINDOW_NO_AUTO_CLOSE
            );

            // The mini icon is passed directly rather than through GetRectTransform, with the
            // default NORMAL layout.
            StartDispTapIcon(
                SA.m_TutorialManager.TutorialMiniTapIcon
                , BattleUI.Instance.AutoButton.transform
            );

            int currentMapIndex = SQ_BattleCtrl.Instance.Map.CurrentMapIndex;
            while( true )
            {
                // The conditions are checked in order, with short-circuit ||, so a null Map ends
                // the loop before CurrentMapIndex is read. Leaving BATTLE_LOOP, a higher map
                // index, or any AutoMode other than NON also ends the wait.
                if( SQ_BattleCtrl.Instance.m_Mode != SQ_BattleCtrl.MODE.BATTLE_LOOP
                    || SQ_BattleCtrl.Instance.Map == null
                    || currentMapIndex < SQ_BattleCtrl.Instance.Map.CurrentMapIndex
                    || SQ_BattleCtrl.Instance.AutoMode != SQ_BattleCtrl.AUTO_MODE.NON
                )
                {
                    break;
                }

                yield return null;
            }

            EndDispTapIcon();
            SA.m_TutorialManager.GuideWindow.Close();
        }
    }
    #endregion
	#region Tap Sprite Icon
	/// <summary>
	/// This field holds the tap icon currently shown. StartDispTapIcon sets it and EndDispTapIcon
	/// clears it.
	/// </summary>
	private RectTransform m_CurrentTapIcon;
	/// <summary>
	/// This type selects the finger layout that StartDispTapIcon applies to the icon's
	/// TutorialTapIcon.
	/// </summary>
	private enum TapIconType
	{
		NORMAL,
		FOR_CHANGE,
		FOR_SPECIAL_SKILL,
	}

	private void StartDispTapIcon(
		RectTransform tapIcon,
		Transform button,
		TapIconType tapIconType = TapIconType.NORMAL )
	{
		m_CurrentTapIcon = tapIcon;

		// 見え方をビルボード化されたUIを起点に計算
		Vector3 localPos = button.transform.localToWorldMatrix.MultiplyPoint( TAPICON_OFFSET );

		// The icon is positioned in world space, so it follows the button even when the two have
		// different parents.
		m_CurrentTapIcon.transform.position = localPos;
		m_CurrentTapIcon.gameObject.SetActive( true );

		// タップ位置の変更を行いたいので、アイコンのコンポーネントを直接取得
		var tutorialTapIcon = m_CurrentTapIcon.GetComponentInChildren<TutorialTapIcon>();
		// GetComponentInChildren also checks the icon's own object. If no TutorialTapIcon is
		// found, the icon is still placed and shown, but its finger keeps its previous layout.
		if( tutorialTapIcon != null )
		{
			switch( tapIconType )
			{
				case TapIconType.NORMAL:
					tutorialTapIcon.SetFlipFinger( false );
					tutorialTapIcon.SetFingerOffset( Vector2.zero );
					tutorialTapIcon.SetRotationFinger( 0f );
					tutorialTapIcon.SetTapEffectOffset( tutorialTapIcon.TapObjectInitialOffset );
					break;

				case TapIconType.FOR_CHANGE:
					tutorialTapIcon.SetFlipFinger( true );
					tutorialTapIcon.SetFingerOffset( new Vector2( -80f, 0f ) );
					tutorialTapIcon.SetRotationFinger( 0f );
					tutorialTapIcon.SetTapEffectOffset( tutorialTapIcon.TapObjectInitialOffset );
					break;

				case TapIconType.FOR_SPECIAL_SKILL:
					tutorialTapIcon.SetFlipFinger( false );
					tutorialTapIcon.SetFingerOffset( new Vector2( 20f, 30f ) );
					tutorialTapIcon.SetRotationFinger( 25f );
					tutorialTapIcon.SetTapEffectOffset( new Vector2( -30f, 110f ) );
					break;
			}
		}

		// ボタンのタップアニメーションが変わったら音を鳴らす
		m_TapCheckCoroutine = StartCoroutine( CoCheckTapAnimation() );
	}

	private void EndDispTapIcon()
	{
		// A StartDispTapIcon call must come first, because this line dereferences
		// m_CurrentTapIcon.
		m_CurrentTapIcon.gameObject.SetActive( false );
		m_CurrentTapIcon = null;

		if( m_TapCheckCoroutine != null )
		{
			StopCoroutine( m_TapCheckCoroutine );
			m_TapCheckCoroutine = null;
		}
	}

	private Coroutine m_TapCheckCoroutine;
	private IEnumerator CoCheckTapAnimation()
	{
		// The icon and its Animator are read once, when the watcher starts. From then on it
		// watches that one Animator, on the icon's root only, until it is stopped or the Animator
		// is destroyed.
		if( m_CurrentTapIcon != null )
		{
			Animator animator = m_CurrentTapIcon.GetComponent<Animator>();
			if( animator != null )
			{
				// The full-path hash of layer 0 is compared frame to frame. Each change of state
				// plays "se050" once and becomes the new baseline, so a looping tap animation
				// sounds on every transition.
				int lastStateHash = animator.GetCurrentAnimatorStateInfo( 0 ).fullPathHash;
				while( true )
				{
					yield return null;

					if( animator == null )
					{
						yield break;
					}

					int currentStateHash = animator.GetCurrentAnimatorStateInfo( 0 ).fullPathHash;
					if( currentStateHash != lastStateHash )
					{
						// 音を鳴らす
						SA.m_SoundManagerCtrl.PlaySE( "se050", 1f, 1f );
						lastStateHash = currentStateHash;
					}
				}
			}
		}
	}

	#endregion
	
    /// <summary>
    /// スーパースキルゲージの全体制御
    /// </summary>
    /// <param name="activeFlag">アクティブ状態</param>
    private void SetActiveSuperSkillGauge( bool activeFlag )
    {
        // With false, every player in AllPlayer gets IsPauseSuperSKillGauge set to true and the
        // super skill button is greyed. With true, both are reversed.
        for( int i = 0; i < SQ_BattleCtrl.Instance.AllPlayer.Count; i++ )
        {
            SQ_BattleCtrl.Instance.AllPlayer[ i ].IsPauseSuperSKillGauge = !activeFlag;
        }

        BattleUI.Instance.SuperSkilllButton.SetGrayout( !activeFlag );
    }

    #endregion
}
