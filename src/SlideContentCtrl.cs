using UnityEngine;

/// <summary>
/// 一覧の1行を横にすべらせて出し入れする。行番号ぶん遅らせて順に動かす。
/// SlideInSetUp/SlideOutSetUp で始点と終点を決め、OnStartSlide で動き出す
/// </summary>
public class SlideContentCtrl : MonoBehaviour
{
	/// <summary>
	/// すべらせる距離（右から入り、左へ出る）
	/// </summary>
	[SerializeField]
	private float m_SlideDistance = 800f;

	/// <summary>
	/// 行番号1つあたりの遅れ（秒）
	/// </summary>
	[SerializeField]
	private float m_DelayPerIndex = 0.05f;

	/// <summary>
	/// 1行が動く時間（秒）
	/// </summary>
	[SerializeField]
	private float m_Time = 0.2f;

	private bool m_IsInitPosition;
	private float m_BaseX;
	private float m_FromX;
	private float m_ToX;
	private float m_Delay;
	private float m_ElapsedTime;
	private bool m_IsMoving;
	private bool m_IsFinish = true;

	/// <summary>
	/// 入ってくる前の設定（右にずらして置く）
	/// </summary>
	public void SlideInSetUp(int a_Index)
	{
		SetUp(a_Index, m_SlideDistance, 0f);
		SetX(m_FromX);
	}

	/// <summary>
	/// 出ていく前の設定
	/// </summary>
	public void SlideOutSetUp(int a_Index)
	{
		SetUp(a_Index, 0f, -m_SlideDistance);
	}

	/// <summary>
	/// 動かし始める
	/// </summary>
	public void OnStartSlide()
	{
		if (m_IsFinish)
		{
			return;
		}
		m_ElapsedTime = 0f;
		m_IsMoving = true;
	}

	/// <summary>
	/// 動き出してからの時間を呼ぶ側の時計で強制的に設定する（呼ばれない間は自分で進める）
	/// </summary>
	public void SetTime(float a_Time)
	{
		m_ElapsedTime = a_Time;
	}

	/// <summary>
	/// 動き終わったか（動かしていない間も true）
	/// </summary>
	public bool IsFInish()
	{
		return m_IsFinish;
	}

	/// <summary>
	/// すぐに終点へ置いて終わらせる
	/// </summary>
	public void SetForceFinish()
	{
		if (!m_IsFinish)
		{
			SetX(m_ToX);
		}
		m_IsMoving = false;
		m_IsFinish = true;
	}

	private void SetUp(int a_Index, float a_FromOffset, float a_ToOffset)
	{
		if (!m_IsInitPosition)
		{
			m_BaseX = transform.localPosition.x;
			m_IsInitPosition = true;
		}
		m_FromX = m_BaseX + a_FromOffset;
		m_ToX = m_BaseX + a_ToOffset;
		m_Delay = m_DelayPerIndex * a_Index;
		m_IsMoving = false;
		m_IsFinish = false;
	}

	private void Update()
	{
		if (!m_IsMoving)
		{
			return;
		}
		m_ElapsedTime += Time.deltaTime;
		float rate = m_Time > 0f ? Mathf.Clamp01((m_ElapsedTime - m_Delay) / m_Time) : (m_ElapsedTime >= m_Delay ? 1f : 0f);
		SetX(Mathf.Lerp(m_FromX, m_ToX, rate));
		if (rate >= 1f)
		{
			m_IsMoving = false;
			m_IsFinish = true;
		}
	}

	private void SetX(float a_X)
	{
		Vector3 position = transform.localPosition;
		position.x = a_X;
		transform.localPosition = position;
	}
}
