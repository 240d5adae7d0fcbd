/// <summary>
/// BattleAccel.cs
/// 
/// 加減速計算済み処理
/// </summary>
public class BattleAccele 
{
	/// <summary>
	/// Growth of the increment per step: 1 is linear, above 1 speeds progress up, below 1 slows it
	/// down.
	/// </summary>
	private float m_Acceleration;
	private float m_Speed;
	private float m_Step;
	private float m_EndTime;
	private float m_Time;
	private float m_Range;

	public BattleAccele()
	{
		Clear();
	}

	public float Acceleration { get { return m_Acceleration;} }
	public float Step { get { return m_Step;} }
	public float Time { get { return m_Time;} }
	public float EndTime { get { return m_EndTime;} }
	
	public float CurrentRate 
	{
		get 
		{
			// Completed-step progress plus the current increment scaled by the fraction of the
			// current step elapsed; 1 once m_EndTime is reached.
			if( m_Time < m_EndTime ) 
			{
				int step = (int)(m_Time / m_Step);
				return m_Range + m_Speed * (m_Time - m_Step*(step))/ m_Step;
			}
			return 1;
		}
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void Clear()
	{
		m_Time = m_EndTime = 0;
		m_Speed = m_Acceleration = 1;
		m_Step = 1;
	}

	/// <summary>
	/// 加減速イニシャライズ
	/// </summary>
	/// <param name="accele">加減速値（1:等倍/1＜:加速/0＜:減速）</param>
	/// <param name="step">ステップ時間（秒）</param>
	/// <param name="time">加減速終了時間（秒）</param>
	public void Init(float accele, float step, float time)
	{
		// With no acceleration there is one step spanning the whole time, so the rate rises
		// linearly from 0 to 1.
		if( UnityEngine.Mathf.Approximately(accele, 1f) ) { step = time; }

		float speed = 0;
		float rate = 1;
		float sum = 1;

		float fixTime = time;
		m_Step = step;
		m_Acceleration = accele;

		fixTime /= m_Step;
		int step_num = (int)fixTime;
		if( step_num <= 0 ) { sum = 0; }
		for( int i = 1; i < step_num; i++ ) {
			rate *= m_Acceleration;
			sum += rate;
		}
		if( step_num > 0 ) { rate *= m_Acceleration; }
		sum += rate * (fixTime - step_num);
		// Example with accele 2, step 1, time 3: sum = 1 + 2 + 4 plus 8 times a zero fraction = 7,
		// so speed is 1/7 and Update adds 1/7, 2/7 and 4/7, reaching 1 at time 3.
		speed = 1f/sum;
		m_Speed = speed;
		m_EndTime = time;
		m_Time = 0;
		m_Range = 0;
	}

	/// <summary>
	/// 軽減数値更新
	/// </summary>
	public void Update( float deltaTime )
	{
		// Step boundaries crossed this frame; a long delta can cross several.
		int before = (int)( (m_Time+deltaTime) / m_Step ) - (int)(m_Time / m_Step);
		m_Time += deltaTime;
		if( m_Time > m_EndTime ) { m_Range = 1; return; }

		for( int i = 0; i < before; i++ ) {
			m_Range += m_Speed;
			m_Speed *= m_Acceleration;
		}
	}	
}
