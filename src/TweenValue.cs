/*
 * Tweens a float with iTween and exposes the current value. Run starts the tween, iTween calls
 * SetValue on each step and DoCallBack at the end, and DoCallBack clears the moving flag.
 */
using UnityEngine;
using System.Collections;
using System;

public class TweenValue : MonoBehaviour
{
    public float m_Value { get; private set; }
	private Action m_CallBack;
	public Action<float> m_OnUpdateCallBack;
	private bool isMoving = false;

	/// <summary>
	/// 値の補間（時間）
	/// </summary>
	/// <param name="a_From">何から</param>
	/// <param name="a_To">何まで</param>
	/// <param name="a_Time">何秒かけて</param>
	/// <param name="a_Delay">始まる時間</param>
	/// <param name="a_EaseType">EaseType</param>
	/// <param name="a_CallBack">実行後コールバック</param>
	public void Run( float a_From, float a_To, float a_Time, float a_Delay = 0, TweenEaseType a_EaseType = TweenEaseType.linear, Action a_CallBack = null )
	{
		m_CallBack = a_CallBack;

		Hashtable hash = new Hashtable();

		hash.Add( "from", a_From );
		hash.Add( "to", a_To );
		hash.Add( "time", a_Time );
		// iTween looks up these handlers by name on this GameObject, so renaming SetValue or
		// DoCallBack stops updates or completion.
		hash.Add( "onupdate", "SetValue" );
		hash.Add( "oncomplete", "DoCallBack" );
		hash.Add( "delay", a_Delay );
		hash.Add("easeType", a_EaseType.ToString());

		iTween.ValueTo( gameObject, hash );

		// This publishes a_From right away, without waiting for the first tween step.
		SetValue( a_From );

		isMoving = true;
	}

    public void SetValue( float value )
    {
		m_Value = value;

		if( m_OnUpdateCallBack != null )
			m_OnUpdateCallBack( m_Value );
    }

	public void DoCallBack()
	{
		isMoving = false;

		if ( m_CallBack != null )
			m_CallBack();

		if( m_OnUpdateCallBack != null )
			m_OnUpdateCallBack( m_Value );
	}


	public bool m_IsMoving
	{
		get { return isMoving; }
	}
}
