/*
 * Gathers the adventure screen's parts and passes scenario commands to them: message window,
 * buttons, background, character and emote layers, effects, selection windows, backlog and
 * settings. Init must run first, because it wires the speed buttons and hides the selection,
 * settings, backlog and screen effect objects. Shake requests only store a strength, a frame count
 * and a base position. Update then moves the background and the two emote bases each frame, and
 * restores the base position when a shake ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アドベンチャー画面(AdventureUI プレハブ)の部品をまとめる. BaseScriptController の命令を各部品に渡す.
/// </summary>
public class AdventureUI : MonoBehaviour
{
	/// <summary>
	/// 選択肢ウィンドウの種類
	/// </summary>
	public enum SelectWindowMode
	{
		OFF,
		NORMAL,
		REQUEST_PROPOSAL,
	}

	/// <summary>
	/// 立ち絵を揺らす幅
	/// </summary>
	private const float _EMOTE_SHAKE_WIDTH = 10f;

	[SerializeField] public AdventureMessageWindowCtrl m_MessWindowCtrl;
	[SerializeField] public ButtonCtrl m_MessWindowTouch;
	[SerializeField] public GoNextCtrl ctrlGoNext;

	[SerializeField] public AdventureButtonCtrl m_BtnCtrlEventSkip;
	[SerializeField] public AdventureButtonCtrl m_BtnCtrlAutoMode;
	[SerializeField] public AdventureButtonCtrl m_BtnCtrlBackLog;
	[SerializeField] public AdventureButtonCtrl m_BtnCtrlBackLogReturn;
	[SerializeField] public AdventureButtonCtrl m_BtnCtrlErace_On;
	[SerializeField] public AdventureButtonCtrl m_BtnCtrlErace_Off;
	[SerializeField] public AdventureButtonCtrl m_BtnCtrlSettings;
	[SerializeField] public ButtonCtrl SettingsUICloseButton;

	[SerializeField] public ImageFadeCtrl m_Fade2D;
	[SerializeField] public BattleUICinemaShatter m_CinemaShatter;

	[SerializeField] public AdventureCrossImage m_BgImage;
	[SerializeField] public AdventureCharLayerCtrl[] m_CharLayers;

	[SerializeField] public GameObject m_obj_EmoteRenderImagePrefab01;
	[SerializeField] public GameObject m_obj_EmoteRenderImagePrefab02;
	[SerializeField] public GameObject[] m_CharEmoteBases;
	[SerializeField] public GameObject[] m_CharEffectBases;
	[SerializeField] public GameObject[] m_CharEffects;
	[SerializeField] public GameObject[] m_ScreenEffects;

	[SerializeField] public AdventureSelectCtrl m_AdvSelectCtrl;
	[SerializeField] public AdventureSelectRequestCtrl m_AdvReqestProposalSelectCtrl;

	/// <summary>
	/// 非表示モード・バックログ表示中に隠す物
	/// </summary>
	[SerializeField] public GameObject[] m_EraseObjects;

	[SerializeField] public GameObject _BackLogTop;
	[SerializeField] public ScrollRect _BckLogScroolRect;
	/// <summary>
	/// バックログ1件分(子の Text の1つ目に名前、2つ目に本文)
	/// </summary>
	[SerializeField] public GameObject m_BackLogNodePrefab;

	[SerializeField] public GameObject m_SettingsWindow;
	/// <summary>
	/// メッセージ速度ボタン(AdventureConst.MessageSpeed の順)
	/// </summary>
	[SerializeField] public ButtonCtrl[] m_MessageSpeedButtons;

	private AdventureConst.MessageSpeed m_MessageSpeed;
	private EmoteCtrl[] m_EmoteCtrls;

	private float m_BgShakePower;
	private int m_BgShakeFrame;
	private Vector3 m_BgBasePos;
	/// <summary>
	/// These three arrays hold two entries, so emote shaking only works for layers 0 and 1.
	/// </summary>
	private int[] m_EmoteShakeCycle = new int[2];
	private int[] m_EmoteShakeFrame = new int[2];
	private Vector3[] m_EmoteBasePos = new Vector3[2];

	public void Init(AdventureConst.MessageSpeed speed)
	{
		m_MessageSpeed = speed;
		for (int i = 0; i < m_MessageSpeedButtons.Length; i++) {
			// The loop index is copied into a local because a C# for-loop variable is shared
			// across iterations. Without the copy, every button would set the speed value left
			// after the loop. Button i maps to enum value i.
			AdventureConst.MessageSpeed buttonSpeed = (AdventureConst.MessageSpeed)i;
			m_MessageSpeedButtons[i].SetOnPointerClickCallback(() => { m_MessageSpeed = buttonSpeed; });
		}
		m_AdvReqestProposalSelectCtrl.Init();
		SetSelectWindowMode(SelectWindowMode.OFF);
		SetActiveSettingsWindow(false);
		_BackLogTop.SetActive(false);
		for (int i = 0; i < m_ScreenEffects.Length; i++) {
			m_ScreenEffects[i].SetActive(false);
		}
	}

	/// <summary>
	/// 設定画面で選ばれたメッセージ速度(次のシナリオにも引き継ぐ).
	/// </summary>
	public AdventureConst.MessageSpeed GetMessageSpeedSetting()
	{
		// Besides returning the chosen speed, every call saves it to PlayerPrefs, which is how it
		// carries over to the next scenario.
		PlayerPrefs.SetInt(OutGameConst.settingAdvMessageSpeedPrefsKey, (int)m_MessageSpeed);
		return m_MessageSpeed;
	}

	public void SetActiveSettingsWindow(bool active)
	{
		m_SettingsWindow.SetActive(active);
	}

	public void mfSetOnClickMessWindowCallback(Action callback)
	{
		m_MessWindowTouch.SetOnPointerClickCallback(callback);
	}

	public AdventureMessageWindowCtrl mfGetMessWindowCtrlP()
	{
		return m_MessWindowCtrl;
	}

	public void mfMessWindowAllReset()
	{
		m_MessWindowCtrl.mfReset();
		ctrlGoNext.mfCloseRq();
	}

	/// <summary>
	/// バックログに1件追加する.
	/// </summary>
	public void mfUpdateBacklog(ScriptCommandMessageAction action, string voiceSourceName, string voiceId)
	{
		if (m_BackLogNodePrefab == null) {
			return;
		}
		string name = action._sArg_TalkName ?? string.Empty;
		// The player label placeholder is replaced by the user's own name from the user data.
		if (name == ScriptCommandConst.LabelTackPlayer) {
			name = SVO.user_data.user_name;
		}
		System.Text.StringBuilder text = new System.Text.StringBuilder();
		// Each text line's sub-texts are joined directly, and lines are separated by a newline, so
		// "a" and "b" give "a\nb".
		for (int i = 0; i < action._TextLineList.Count; i++) {
			if (0 < i) {
				text.Append("\n");
			}
			foreach (ScriptCommandMessageAction.SubText sub in action._TextLineList[i]._BaseList) {
				text.Append(sub.Text);
			}
		}
		GameObject node = Instantiate(m_BackLogNodePrefab);
		node.transform.SetParent(_BckLogScroolRect.content, false);
		// Inactive children are included, and the first two Text components found in the prefab's
		// hierarchy get the name and the body.
		Text[] texts = node.GetComponentsInChildren<Text>(true);
		texts[0].text = name;
		texts[1].text = text.ToString();
	}

	public void SetSelectWindowMode(SelectWindowMode mode)
	{
		// Each selection window is visible only for its own mode, so OFF hides both of them.
		m_AdvSelectCtrl.mfSetVisible(mode == SelectWindowMode.NORMAL);
		m_AdvReqestProposalSelectCtrl.mfSetVisible(mode == SelectWindowMode.REQUEST_PROPOSAL);
	}

	public void ChangeCinemaShatter(BattleUICinemaShatter.CINEMA_SHATTER_MODE mode)
	{
		m_CinemaShatter.ChangeCinemaShatter(mode);
	}

	/// <summary>
	/// 背景を変える. alpha が1未満ならフェードで、1ならすぐに変える.
	/// </summary>
	public void mfSetBgImage(Sprite sprite, bool tIsAlphaFade, float alpha)
	{
		m_BgImage.mfSetImage(sprite, !tIsAlphaFade);
	}

	public void mfSetBgDisp(bool tGoDisp)
	{
		m_BgImage.mfSetDisp(tGoDisp);
	}

	public AdventureCharLayerCtrl mfGetCharLayerP(int layer)
	{
		return m_CharLayers[layer];
	}

	public void mfSetCharImage(Sprite sprite, bool tIsQuick, int layer, Vector2 pos)
	{
		m_CharLayers[layer].m_CrossImage.mfSetPosition(pos);
		m_CharLayers[layer].m_CrossImage.mfSetImage(sprite, tIsQuick);
	}

	public void mfSetCharClear(int layer)
	{
		m_CharLayers[layer].m_CrossImage.mfClear();
	}

	public void mfSetCharDispAll(bool tGoDisp)
	{
		for (int i = 0; i < m_CharLayers.Length; i++) {
			m_CharLayers[i].m_CrossImage.mfSetDisp(tGoDisp);
		}
	}

	/// <summary>
	/// 指定レイヤーのキャラを最前面にする.
	/// </summary>
	public void mfSetFlontCharLayerP(int layer)
	{
		// Within a UI parent the last sibling is drawn last, which puts this layer in front of the
		// others. The same applies to the emote bases below.
		m_CharLayers[layer].transform.SetAsLastSibling();
	}

	public void mfSetFlontEmoteCharLayerP(int layer)
	{
		m_CharEmoteBases[layer].transform.SetAsLastSibling();
	}

	public void mfSetEmoteCharLayerPos(int layer, Vector2 pos)
	{
		m_CharEmoteBases[layer].transform.localPosition = pos;
	}

	public void InitEmoteAnimation(EmoteCtrl[] emoteCtrls)
	{
		m_EmoteCtrls = emoteCtrls;
	}

	/// <summary>
	/// 画面エフェクトの色を AdventureConst.ScreenEffectColorType で変える.
	/// </summary>
	public void ChangeScreenEffectColor(int colorType, int effectId)
	{
		Image image = m_ScreenEffects[effectId].GetComponent<Image>();
		float alpha = image.color.a;
		// The current alpha is kept and only the RGB changes. Colour types other than the two
		// listed leave the image as it is.
		switch ((AdventureConst.ScreenEffectColorType)colorType) {
			case AdventureConst.ScreenEffectColorType.HAZE_PAST:
				image.color = new Color(AdventureConst.SCREEN_HAZE_PAST_COLOR_R, AdventureConst.SCREEN_HAZE_PAST_COLOR_G, AdventureConst.SCREEN_HAZE_PAST_COLOR_B, alpha);
				break;
			case AdventureConst.ScreenEffectColorType.HAZ_BLUR:
				image.color = new Color(AdventureConst.SCREEN_HAZE_BLUR_COLOR, AdventureConst.SCREEN_HAZE_BLUR_COLOR, AdventureConst.SCREEN_HAZE_BLUR_COLOR, alpha);
				break;
		}
	}

	/// <summary>
	/// 背景を power の幅で cycle フレーム揺らす.
	/// </summary>
	public void SetShakeBG(float power, int cycle)
	{
		// The rest position is captured only when no shake is running, so a new request during a
		// shake still returns to the original place.
		if (m_BgShakeFrame <= 0) {
			m_BgBasePos = m_BgImage.transform.localPosition;
		}
		m_BgShakePower = power;
		m_BgShakeFrame = cycle;
	}

	/// <summary>
	/// 立ち絵を cycle フレーム周期で左右に揺らし続ける(StopEmoteShake まで).
	/// </summary>
	public void StartEmoteShake(int layer, int cycle)
	{
		if (m_EmoteShakeCycle[layer] <= 0) {
			m_EmoteBasePos[layer] = m_CharEmoteBases[layer].transform.localPosition;
		}
		// The cycle is clamped to at least 1 so that the sine in Update never divides by zero. The
		// frame counter restarts from 0.
		m_EmoteShakeCycle[layer] = Mathf.Max(cycle, 1);
		m_EmoteShakeFrame[layer] = 0;
	}

	public void StopEmoteShake(int layer)
	{
		if (m_EmoteShakeCycle[layer] > 0) {
			// The base position is restored only if a shake was running, so stopping an idle layer
			// leaves its position as it is.
			m_CharEmoteBases[layer].transform.localPosition = m_EmoteBasePos[layer];
		}
		m_EmoteShakeCycle[layer] = 0;
	}

	/// <summary>
	/// 文字や操作ボタンを表示するか(false で非表示モード).
	/// </summary>
	public void mfSetEraseMode(bool tIsDisp)
	{
		for (int i = 0; i < m_EraseObjects.Length; i++) {
			m_EraseObjects[i].SetActive(tIsDisp);
		}
		// The message window is switched along with the erase objects.
		m_MessWindowCtrl.gameObject.SetActive(tIsDisp);
	}

	private void Update()
	{
		if (m_BgShakeFrame > 0) {
			m_BgShakeFrame--;
			// The horizontal position alternates each frame, and the last frame uses 0. For
			// example, power 5 and cycle 4 give −5, +5, −5, then the base position.
			float x = m_BgShakeFrame > 0 ? ((m_BgShakeFrame % 2 == 0) ? m_BgShakePower : -m_BgShakePower) : 0f;
			m_BgImage.transform.localPosition = m_BgBasePos + new Vector3(x, 0f, 0f);
		}
		for (int i = 0; i < m_EmoteShakeCycle.Length; i++) {
			if (m_EmoteShakeCycle[i] <= 0) {
				continue;
			}
			m_EmoteShakeFrame[i]++;
			// One full sine period lasts cycle frames with a width of 10. For example, cycle 20
			// gives +10 at frame 5, 0 at frame 10, −10 at frame 15 and 0 again at frame 20.
			float x = _EMOTE_SHAKE_WIDTH * Mathf.Sin(2f * Mathf.PI * m_EmoteShakeFrame[i] / m_EmoteShakeCycle[i]);
			m_CharEmoteBases[i].transform.localPosition = m_EmoteBasePos[i] + new Vector3(x, 0f, 0f);
		}
	}
}
