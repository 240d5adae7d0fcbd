/*
 * Drives the top and bottom letterbox bars used for cinema-style scenes. Awake rewrites the group
 * 20 tween targets, the group played for OPEN, so the bars end at the top and bottom edges of the
 * UI canvas. ChangeCinemaShatter plays the tween group whose id equals the mode's value, except
 * for FAST_CLOSE, which places the bars at the group 30 (CLOSE) positions at once without
 * tweening.
 */
using UnityEngine;

/// <summary>
/// NPCたちのトーク時のシネマ調にするときの帯
/// </summary>
public class BattleUICinemaShatter : MonoBehaviour
{
	/// <summary>
	/// シネマシャッターの種類
	/// </summary>
	public enum CINEMA_SHATTER_MODE
	{
		/// <summary>
		/// シネマ
		/// </summary>
		CINEMA = 10,
		/// <summary>
		/// 深めのシネマ
		/// </summary>
		CINEMA_DEEP = 11,
		/// <summary>
		///  OPEN
		/// </summary>
		OPEN = 20,
		/// <summary>
		/// CLOSE
		/// </summary>
		CLOSE = 30,
		/// <summary>
		/// 即時CLOSE
		/// </summary>
		FAST_CLOSE = 130,

	}

	/// <summary>
	/// 上
	/// </summary>
	[SerializeField]
	public GameObject m_TweenTop;
	/// <summary>
	/// 下
	/// </summary>
	[SerializeField]
	public GameObject m_TweenBottom;

	/// <summary>
	/// 起きた
	/// </summary>
	void Awake()
	{
		TweenMove[] tweenTopArray = m_TweenTop.GetComponents<TweenMove>();
		TweenMove[] tweenBottomArray = m_TweenBottom.GetComponents<TweenMove>();

		// Without the UI parent there is no canvas height, so the tween positions are left as
		// authored.
		if(SQ_BattleCtrl.Instance.UIParent == null)
		{
			new BaseDebug().LogError("BattleUICinemaShatter: m_MainCanvasCtrlがまだない");
			return;
		}
		var canvasRect = SQ_BattleCtrl.Instance.UIParent.GetComponent<RectTransform>();
		float height = canvasRect.sizeDelta.y;

		//上下の座標をシーンサイズ変更に合わせて変更
		for (int i = 0; i < tweenTopArray.Length; i++)
		{
			if (tweenTopArray[i].GroupId == 20)
			{
				for (int j = 0; j < tweenTopArray[i].Datas.Length; j++)
				{
					// Only Y changes, to half the canvas height: a canvas 1080 tall puts the top
					// bar at 540 and the bottom bar at -540.
					tweenTopArray[i].Datas[j].pos = new Vector3(tweenTopArray[i].Datas[j].pos.x, height / 2);
				}
			}
		}

		for (int i = 0; i < tweenBottomArray.Length; i++)
		{
			if (tweenBottomArray[i].GroupId == 20)
			{
				for (int j = 0; j < tweenBottomArray[i].Datas.Length; j++)
				{
					tweenBottomArray[i].Datas[j].pos = new Vector3(tweenBottomArray[i].Datas[j].pos.x, -height / 2);
				}
			}
		}

	}

	/// <summary>
	/// モードを変更する
	/// </summary>
	/// <param name="mode">モード</param>
	public void ChangeCinemaShatter(CINEMA_SHATTER_MODE mode)
	{
		//切り替え瞬間に閉じる処理の場合
		if (mode == CINEMA_SHATTER_MODE.FAST_CLOSE)
		{

			TweenMove[] tweenTopArray = m_TweenTop.GetComponents<TweenMove>();
			TweenMove[] tweenBottomArray = m_TweenBottom.GetComponents<TweenMove>();

			for (int i = 0; i < tweenTopArray.Length; i++)
			{
				if (tweenTopArray[i].GroupId == 30)
				{
					// Each entry overwrites the position, so the bar ends at the last data entry
					// of group 30.
					for (int j = 0; j < tweenTopArray[i].Datas.Length; j++)
					{
						//場所の設定を上から顔を出したところ
						m_TweenTop.transform.localPosition = tweenTopArray[i].Datas[j].pos;
					}
				}
			}
			for (int i = 0; i < tweenBottomArray.Length; i++)
			{
				if (tweenBottomArray[i].GroupId == 30)
				{
					for (int j = 0; j < tweenBottomArray[i].Datas.Length; j++)
					{
						m_TweenBottom.transform.localPosition = tweenBottomArray[i].Datas[j].pos;
					}
				}
			}
		}
		else
		{
			// The enum value is the tween group id, so OPEN plays group 20 and CLOSE plays group
			// 30.
			TweenInterface.PlayGroup(gameObject, (int)mode, null);
		}
	}
}
