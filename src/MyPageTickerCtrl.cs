/*
 * Once StartScroll has run, moves the ticker text left by 100 units a second in Update unless it
 * is paused. Each time the text passes the left limit, ResetPosition loads the next message from
 * the my page data and puts the text back at the right.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// マイページのお知らせティッカー。StartScroll でお知らせを右から左へ流し、流し終えたら次のお知らせをまた右から流す。Pause の間は止まる
/// </summary>
public class MyPageTickerCtrl : BaseUI
{
	// １秒あたりの移動量
	private const float SCROLL_PER_SEC = 100f;

	[SerializeField]
	private RectTransform m_TextTransform;
	[SerializeField]
	private RectTransform m_MaskTransform;
	[SerializeField]
	private Text m_Text;

	private bool m_IsStartScroll;
	private bool m_IsPause;
	private int m_MessageIndex;

	public void StartScroll()
	{
		m_IsStartScroll = true;
		ResetPosition();
	}

	public bool IsStartScroll()
	{
		return m_IsStartScroll;
	}

	public void Pause(bool a_IsPause)
	{
		m_IsPause = a_IsPause;
	}

	protected override void Update()
	{
		base.Update();
		if (!m_IsStartScroll || m_IsPause)
		{
			return;
		}
		// With a 600 wide mask and a 400 wide text, the text starts at x 300 and resets below x
		// -700, so one pass takes 10 seconds.
		Vector2 pos = m_TextTransform.anchoredPosition;
		pos.x -= SCROLL_PER_SEC * Time.deltaTime;
		m_TextTransform.anchoredPosition = pos;
		// 左端を抜けたら右から流し直す
		if (pos.x < -(m_TextTransform.rect.width + m_MaskTransform.rect.width * 0.5f))
		{
			ResetPosition();
		}
	}

	// 次のお知らせ（SVO.mypageDataVo.marqueeDatas を順に）を右端に置く
	private void ResetPosition()
	{
		List<MarqueeData> datas = SVO.mypageDataVo.marqueeDatas;
		if (datas.Count != 0)
		{
			// The index wraps through the list, so three messages go 0, 1, 2, 0; an empty list
			// keeps the old text.
			m_Text.text = datas[m_MessageIndex++ % datas.Count].message;
		}
		m_TextTransform.anchoredPosition = new Vector2(m_MaskTransform.rect.width * 0.5f, m_TextTransform.anchoredPosition.y);
	}
}
