using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラ切り替えボタン
/// </summary>
public class BattleUICharacterSwitchButton : ScaleButton2D
{
	/// <summary>
	/// ボタン
	/// </summary>
	[SerializeField]
	public Image m_Button;
	/// <summary>
	/// ボタン画像
	/// </summary>
	[SerializeField]
	public Image m_Image;
	/// <summary>
	/// クールタイムゲージ
	/// </summary>
	[SerializeField]
	public Image m_CoolGauge;
	/// <summary>
	/// HPゲージ
	/// </summary>
	[SerializeField]
	public BattleUICharacterHp m_HpGauge;
	/// <summary>
	/// バフ
	/// </summary>
	[SerializeField]
	public BattleUIBuff m_Buff;
	/// <summary>
	/// フレーム
	/// </summary>
	[SerializeField]
	public Image m_Flame;
	/// <summary>
	/// フレーム
	/// </summary>
	[SerializeField]
	public Sprite[] m_FlameSpts = new Sprite[2];
	/// <summary>
	/// 切り替え可能のライト
	/// </summary>
	[SerializeField]
	public Image[] m_Lights;
	/// <summary>
	/// プレイヤー番号
	/// </summary>
	[SerializeField]
	public Text m_PlayerNo;
	/// <summary>
	/// プレイヤー名
	/// </summary>
	[SerializeField]
	public Text m_PlayerName;
	/// <summary>
	/// Npcの表示
	/// </summary>
	[SerializeField]
	public GameObject m_IsNpc;
	/// <summary>
	/// 撃破された時のグレー画像
	/// </summary>
	[SerializeField]
	public Image[] m_DeadEndImage;
	/// <summary>
	/// Monoマテリアル
	/// </summary>
	[SerializeField]
	public Material m_MonoMat;
	/// <summary>
	/// チャージアニメ
	/// </summary>
	[SerializeField]
	public SkeletonAnimation m_Charge;
	/// <summary>
	/// 沈黙テキスト
	/// </summary>
	[SerializeField]
	public Text m_IsDead;
	
	/// <summary>
	/// 切り替え不可表示
	/// </summary>
	[SerializeField]
	public GameObject m_Disable;
	/// <summary>
	/// プレイヤー
	/// </summary>
	BattlePlayer m_Player;
	/// <summary>
	/// Coopのプレイヤー
	/// </summary>
	CoopPlayerVO m_CoopPlayer;
	/// <summary>
	/// 前に更新した時に撃破"されていた"か
	/// </summary>
	bool m_OldIsDead = false;
	/// <summary>
	/// 前に更新したときのカウント
	/// </summary> 
	int m_OldCount;

	public BattlePlayer Player { get { return m_Player; } }

	/// <summary>
	/// 初期化を行う
	/// </summary>
	/// <param name="player">プレイヤー</param>
	public void Init(BattlePlayer player, CoopPlayerVO coopPlayer)
	{
		m_CoopPlayer = coopPlayer;
		m_HpGauge.Init(player);
		m_Buff.Init(player);
		Reset(player);

		if (m_PlayerNo != null && coopPlayer != null)
		{
			// The player number is only shown when a coop player is given.
			m_PlayerNo.text = coopPlayer.index.ToString();
		}
		if (m_PlayerName != null && coopPlayer != null)
		{
			m_PlayerName.text = coopPlayer.user_name;
		}
		//switchボタン不可
		if (coopPlayer != null)
		{
			// Switch buttons for coop players are disabled here, and Update keeps them disabled.
			ButtonEnable = false;
		}
		m_IsDead.text = text_mast_Proxy.Get_string("BATTLE_TEXT_UI_DEAD");
	}

	/// <summary>
	/// リセットを行う。
	/// </summary>
	/// <param name="player">プレイヤー</param>
	public void Reset(BattlePlayer player)
	{
		m_Player = player;
		m_HpGauge.Reset(player);
		m_Buff.Reset(player);
		m_Image.enabled = true;
		m_CoolGauge.enabled = true;

		if (m_Player.IsPinch)
		{
			if(m_Player.Buff.IsBuff(BattleDefine.BUFF_ID.FORM_CHANGE) && m_Player.CutInParamFormChange !=null)
			{
				m_Image.sprite = player.CutInParamFormChange.m_SwitchBreakIcon;
				m_CoolGauge.sprite = player.CutInParamFormChange.m_SwitchBreakIcon;
			}
			else
			{
				m_Image.sprite = player.CutInParam.m_SwitchBreakIcon;
				m_CoolGauge.sprite = player.CutInParam.m_SwitchBreakIcon;
			}
		}
		else
		{
			if(m_Player.Buff.IsBuff(BattleDefine.BUFF_ID.FORM_CHANGE)&& m_Player.CutInParamFormChange !=null)
			{
				m_Image.sprite = player.CutInParamFormChange.m_SwitchIcon;
				m_CoolGauge.sprite = player.CutInParamFormChange.m_SwitchIcon;
			}
			else
			{
				m_Image.sprite = player.CutInParam.m_SwitchIcon;
				m_CoolGauge.sprite = player.CutInParam.m_SwitchIcon;
			}
		}

		//チャージアニメ
		if (m_Charge != null)
		{
			if (m_Charge.skeleton != null)
			{
				m_Charge.gameObject.SetActive(false);
			}
		}
		// The charge count starts from the current cool time so the charge effect does not play on
		// reset.
		m_OldCount = (int)Mathf.Max(m_Player.SwitchCoolTimeRate, 0.0f);
		if (player.CharacterVo.m_chara_mast_VO.rarity == 30u)
		{
			m_Flame.sprite = m_FlameSpts[0];
		}
		else
		{
			m_Flame.sprite = m_FlameSpts[1];
		}
		m_IsNpc.gameObject.SetActive(false);
		m_IsDead.gameObject.SetActive(false);
		// Update runs immediately so the gauge, lights and dead state reflect the new player on
		// the same frame.
		Update();
	}

	void OnDestroy()
	{
		m_FlameSpts = null;
	}

	/// <summary>
	/// アップデート(マネージャーにより呼ばれる)
	/// </summary>
	protected override void Update()
	{
		if (m_Player == null)
			return;

		// Materials and the dead text are only touched when the dead state changes.
		if (m_Player.IsDead != m_OldIsDead)
		{
			//撃破されたらグレー化
			for (int i = 0; i < m_DeadEndImage.Length; i++)
			{
				Image image = m_DeadEndImage[i];
				if (m_Player.IsDead)
				{
					image.material = m_MonoMat;
				}
				else
				{
					image.material = null;
				}
			}
			m_IsDead.gameObject.SetActive(m_Player.IsDead);
		}
		m_OldIsDead = m_Player.IsDead;
		//Coopのプレイヤーの場合NPCの情報の切り替え
		if (m_CoopPlayer != null)
		{
			m_IsNpc.gameObject.SetActive(m_CoopPlayer.npc);
		}
		//クールタイム
		//クールタイムできてない場合 ボタンをRayしない
		float rate = m_Player.SwitchCoolTimeRate;
		// While change buttons are globally disabled the cool time is treated as zero, so the
		// gauge empties and the button stops taking rays.
		if (BattleUI.Instance.IsEnableChangeButton == false)
		{
			rate = 0;
		}
		float normalizedCT = Mathf.Max(Mathf.Min(rate, 1.0f), 0.0f);
			//進んだカウント
		int count = (int)normalizedCT;
		//チャージ満タンだったら１足す
		count += (m_Player.IsSwitchOver) ? 1 : 0;
		// The charge effect and sound play only when the count rises, and only while the UI is
		// visible and no event is running.
		if (m_OldCount < count)
		{
			if (m_Charge != null)
			{
				if (BattleUI.Instance.UICanvasGroup.alpha > 0 && !SQ_BattleCtrl.Instance.IsEvent)
				{
					m_Charge.gameObject.SetActive(true);
					m_Charge.Reset();
					SQ_BattleCtrl.Instance.SoundManager.PlaySe2D("s015", 1f, 1f);
				}
			}
		}
		// This checks the buff on the battle controller's current player, not on this button's
		// player, so one buff disables every switch button.
		if (SQ_BattleCtrl.Instance.Player.Buff.IsBuff(BattleDefine.BUFF_ID.DISABLE_SWITCH))
		{
			m_Disable.SetActive(true);
			m_Button.raycastTarget = false;
			m_CoolGauge.fillAmount = 0;
		}
		else
		{
			m_Disable.SetActive(false);
			m_Button.raycastTarget = (normalizedCT >= 1.0f);
			m_CoolGauge.fillAmount = normalizedCT;
		}
		// ButtonEnable follows the raycast state, so the button is pressable only at full cool
		// time and without the switch-disable buff, and never for a coop player.
		ButtonEnable = m_Button.raycastTarget && m_CoopPlayer == null;
		for (int i = 0; i < m_Lights.Length; i++)
		{
			Image light = m_Lights[i];
			light.enabled = m_Player.IsSwitchOver;
		}
		m_OldCount = count;
		base.Update();
	}
}
