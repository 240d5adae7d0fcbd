/*
 * Keeps one time-scale multiplier per layer, each of which can return to 1 after a timeout, and
 * combines them into a game scale and a Unity engine scale. Init creates the arrays and must run
 * first. Set stores a layer, recomputes both scales, writes Time.timeScale and notifies every
 * player, enemy, gimmick and bullet. The private loading path only stores and recomputes. Update
 * counts down the timeouts and calls Set to restore expired layers.
 */
using UnityEngine;


// バトルのタイムスケールをいじる
// プレイヤーや敵だけを止めたりしたい
public class BattleTimeScaleCtrl {

	// EnumTimeScale.csから移植
	// 数字が後になるほどに優先度が高い
	public enum TIME_SCALE_LAYER
	{
		DEFAULT = 0,
		DODGE = 1,
		SPECIAL_SKILL = 2,
		SYSTEM_PAUSE = 3,
		SYSTEM_PAUSE_FORCE = 4,	// 特性に合わせて止めない奴。UnityTimeScaleを変更する用
		NUM
	};

	public float GameTimeScale { get; private set; }		// ゲームとして使われる時間倍率（大きすぎると処理落ちの原因になってしまうので依存しない部分では使わないべき）
	public float UnityTimeScale { get; private set; }		// Unity内部の時間倍率
	/// <summary>
	/// Indexed by TIME_SCALE_LAYER; 1 means that layer applies no slowdown.
	/// </summary>
	private float[] m_TimeScale;	// 各タイムスケール項目
	/// <summary>
	/// Seconds left before the layer returns to 1; zero or negative means no timeout, because
	/// Update only counts positive values down.
	/// </summary>
	private float[] m_ResetTime;	// 各タイムスケールリセット

	public BattleTimeScaleCtrl() { }

	// 現在初期化をしているか
	private bool IsInit { get { return m_TimeScale != null; } }

	// いろんなイベントで時間止めたい(スケールを0にしたい)ので、スケールで時間を管理
	// マネージャー管理で、他のクラスはマネージャーを参照して、タイムスケールを取得する方式
	public void Init()
    {
        GameTimeScale = 1f;
        UnityTimeScale = 1f;
        m_TimeScale = new float[(int)TIME_SCALE_LAYER.NUM];
        m_ResetTime = new float[(int)TIME_SCALE_LAYER.NUM];
        for (int i = 0; i < m_TimeScale.Length; i++)
        {
            m_TimeScale[i] = 1.0f;
            m_ResetTime[i] = -1.0f;
        }
    }

    // 経過時間分だけリセット時間を進める
    public void Update(float deltTime)
    {
        // Before Init the arrays are null, so Update does nothing.
        if( !IsInit )
            return;

        for ( int i = 0; i < m_ResetTime.Length; i++ )
        {
            if (m_ResetTime[i] > 0.0f )
            {
                // A timer that ends within this frame resets the layer; for example, 0.02 left
                // with a delta of 0.05 calls Set(layer, 1, -1) instead of going negative.
                if (m_ResetTime[i] > deltTime)
                {
                    m_ResetTime[i] -= deltTime;
                }
                else
                {
                    Set((TIME_SCALE_LAYER)i , 1f, -1.0f);
                }
            }
        }
    }

    // 特定のレイヤーのタイムスケールを特定時間変更
    // 時間が立つと勝手に1.0fになる
    public void Set(TIME_SCALE_LAYER layer, float scale, float time = -1f)
    {
        // 各レイヤー情報を設定
        SetForLoading(layer, scale, time);
        // Unityのタイムスケールを設定
        SetUnityTimeScale(UnityTimeScale);

        // 本番設定
        for (int i = 0; i < SQ_BattleCtrl.Instance.AllPlayer.Count; i++)
        {
            // Objects are notified only after both scales are recomputed and Time.timeScale is
            // written.
            BattlePlayer player = SQ_BattleCtrl.Instance.AllPlayer[i];
            player.OnChangeTimeScale(true);
        }
        for (int i = 0; i < SQ_BattleCtrl.Instance.Map.Enemies.Count; i++)
        {
            BattleEnemy enemy = SQ_BattleCtrl.Instance.Map.Enemies[i];
            enemy.OnChangeTimeScale(true);
        }

        for (int i = 0; i < SQ_BattleCtrl.Instance.Map.Gimmicks.Count; i++)
        {
            BattleGimmick gimmick = SQ_BattleCtrl.Instance.Map.Gimmicks[i];
            gimmick.OnChangeTimeScale(true);
        }

        for (int i = 0; i < SQ_BattleCtrl.Instance.Bullets.Count; i++) 
        {
            BattleBullet bullet = SQ_BattleCtrl.Instance.Bullets[i];
            bullet.OnChangeTimeScale(true);
        }
    }

    // 全部解除してから、設定
    public void SetAndAllClear(TIME_SCALE_LAYER layer, float scale, float time = -1f, bool isLoading = false)
    {
        // Clears every layer and timeout first, so afterwards only the given layer differs from 1.
        for (int i = 0; i < m_TimeScale.Length; i++)
        {
            m_TimeScale[i] = 1.0f;
            m_ResetTime[i] = -1.0f;
        }

        // The loading path recomputes the scales but leaves Time.timeScale and the objects
        // untouched.
        if( isLoading )
        {
            SetForLoading(layer, scale, time);
        }
        else
        { 
            Set(layer, scale, time);
        }
    }

    // ※ロード専用
    // ロード中はコルーチンを使ったUpdateが途中で止まってしまう。Unityのタイムスケール自体は0.0fとかには出来ないので、
    // 「各レイヤー」のタイムスケールを設定するだけして、Updateで処理をしないようにします
    private void SetForLoading(TIME_SCALE_LAYER layer, float scale, float time = -1f)
    {
        // 時間情報入力
        m_TimeScale[(int)layer] = scale;
        m_ResetTime[(int)layer] = time;

		// ゲームスケールを計算
		GameTimeScale = 1.0f;
		// Starts at index 1, skipping DEFAULT; for example, DODGE 0.5 and SPECIAL_SKILL 0.2 give
		// 0.1. DEFAULT only feeds the Unity scale.
		for (int i = 1; i < m_TimeScale.Length; i++)
		{
			GameTimeScale *= m_TimeScale[i];
		}

        // Unityスケールを計算
        UnityTimeScale = m_TimeScale[(int)TIME_SCALE_LAYER.SYSTEM_PAUSE_FORCE];
        // A forced pause takes precedence. Otherwise DEFAULT drives the engine scale, but any
        // DODGE or SPECIAL_SKILL value other than 1 keeps the engine at 1.
        if (Mathf.Approximately(UnityTimeScale, 1f))
        {
            UnityTimeScale = m_TimeScale[(int)TIME_SCALE_LAYER.DEFAULT];
            if (m_TimeScale[(int)TIME_SCALE_LAYER.DODGE] != 1f
                || m_TimeScale[(int)TIME_SCALE_LAYER.SPECIAL_SKILL] != 1f)
            {
                UnityTimeScale = 1f;
            }
        }
    }

    // Unityのタイムスケールを設定
    private void SetUnityTimeScale(float scale)
    {
        // Multiplied by the battle's default scale, so a UnityTimeScale of 1 yields that default
        // rather than 1.
        Time.timeScale = SQ_BattleCtrl.Instance.DefaultTimeScale * scale;
    }
}
