/*
 * The contract a battle input source fulfils: stick and flick vectors, character-switch and skill
 * buttons addressed by slot index, a single super-skill button, and attack-button hold tracking.
 * Each button group has the same shape: a held-now query, a released query and a last-release
 * time. Of the fifteen properties, ten carry setters as well as getters.
 */
using UnityEngine;

/// <summary>
/// ゲーム中の入力を取得するためのインターフェース
/// INPUTはこのクラスを継承して動作します
/// </summary>
public interface IBattleInput
{
    Vector2 StickInput
    {
        get;
        set;
    }

    bool IsStickInput
    {
        get;
    }

    bool IsAnyInput
    {
        get;
    }

    Vector2 FlickInput
    {
        get;
    }

    float LastFlickTime
    {
        get;
        set;
    }

    bool IsStickPress
    {
        get;
        set;
    }

    float LastStickPressTime
    {
        get;
        set;
    }

    #region Public : Function

	/// <summary>
	/// キャラクスイッチのボタンが押されたかどうか
	/// </summary>
    bool IsCharacterSwitchButtonPressNow( int index );

	/// <summary>
	/// キャラクスイッチのボタンが指を離した
	/// </summary>
    bool IsCharacterSwitchButtonPress( int index );

	/// <summary>
	/// キャラクスイッチのボタンが指を離した時間
	/// </summary>
	float CharacterSwitchLastPressTime( int index );
    /// <summary>
    /// キャラクスイッチのボタンの指を離した時間を０にすることで、
    /// 次のIsCharacterSwitchButtonPressが必ずfalseとなるようにするためのメソッドです
    /// </summary>
    void ResetCharacterSwitchButtonLastPress( int index );

	/// <summary>
	/// 必殺のボタンが押されたかどうか
	/// </summary>
    bool IsSkillButtonPressNow( int index );

    /// <summary>
	/// 必殺のボタンが指を離した
	/// </summary>
    bool IsSkillButtonPress( int index );
	
	/// <summary>
	/// 必殺のボタンが指を離した時間
	/// </summary>
	float SkillButtonLastPressTime( int index );

    /// <summary>
    /// 必殺のボタンの指を離した時間を０にすることで、
    /// 次のIsSkillButtonPressが必ずfalseとなるようにするためのメソッドです
    /// </summary>
	void ResetSkillButtonLastPress( int index );
	
	/// <summary>
	/// 必殺のボタンの念入り発動設定
	/// </summary>
	void SetSkillButton( int index );
	
    #endregion

    #region スーパースキルボタン関連

    /// <summary>
    /// Unlike the switch and skill buttons, the super-skill button takes no index, so one state
    /// covers it.
    /// </summary>
    bool IsSuperSkillButtonPress
    {
        get;
    }

    float SuperSkillButtonLastPressTime
    {
        get;
        set;
    }

    #endregion

	#region 攻撃ボタン

	//このエンティティの攻撃ボタンが押されているかどうか
    bool IsAttackButtonPressNow
    {
        // Both attack flags are settable, unlike the super-skill flag, so code holding this
        // interface can write the state directly.
        get;
        set;
    }

	//このエンティティの攻撃ボタンが押されているかどうか
    bool IsAttackButtonPress
    {
        get;
        set;
    }

    /// <summary>
    /// 攻撃ボタンを押している時間
    /// </summary>
    float AttackButtonPressTime
    {
        get;
        set;
    }
    /// <summary>
    /// 最後に攻撃ボタンを押した時間（離した時間ではないので注意）
    /// </summary>
    float AttackButtonLastHoldTime
    {
        get;
        set;
    }

	// 最後に攻撃ボタンを押した（離した）時間
    float AttackButtonLastPressTime
    {
        get;
        set;
    }
	
	// 攻撃ボタンの長押しゲージのレベル。情報取得のみ可能。
	int AttackButtonRepeatNum {
		get;
	}

        #endregion
    }
