/*
 * Drives one dialog that plays one of four character-update presentations: a stat reinforcement, a
 * rank-icon update, a completion reward item, and an affection-level rise. Callers pick a Setup
 * method, which clears the shared texts and rank icons, fills in the part for its type, and calls
 * ChangeMoziObjects to switch on the matching title objects and tint. The Revise, Rankup and Trust
 * setups also start an asynchronous bust-up image load and mark loading as incomplete until
 * LoadTextureCallback runs. OpenRq and CloseRq wrap the base open and close with a backdrop fade
 * that Update advances each frame, and CloseRq returns the pooled reward icon to its pool.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラ情報更新演出のUI制御
///   強化演出
///     キャラ情報のボタンを押して強化画面に進んだ後の演出
///   強化完了演出
///     キャラ情報の強化完了ポップアップからキャラ情報の演出
///   親愛Lv演出
///   Rankup演出
///     キャラのレベルが上がるとランク表示を更新する。
///     ただし、レベルは必ず上がるがランクが必ずしも上がる訳では無い
///   
/// </summary>
public class CharacterInfoProductionDialogCtrl : BaseUI
{
  /// <summary>
  /// キャラ情報の演出タイプ
  /// </summary>
  public enum ProductionType
  {
    Revise,   // 強化演出
    Rankup,   // ランクアップ演出。※キャラ詳細画面で漢の数を更新するだけの演出。昇格演出ではない。
    Complete, // 強化完了時の演出
    Trust,    // 親愛Lvアップ時の演出
  }

  /// <summary>
  /// ランク画像
  /// </summary>
  [Serializable]
  private struct RankIcon
  {
    /// <summary>
    /// Both halves are set together by SetRankUpIcons, so one RankIcon pair shows a rank from 1 to
    /// 3 as two filled or empty marks.
    /// </summary>
    public Image left;
    public Image right;
  }



  [SerializeField, Header("キャラ画像")] private Image m_CharaImage;
  [SerializeField, Header("矢印アイコン")] private Image m_ArrowImage; // 左側の数字と右側の数値を比較する矢印
  [SerializeField, Header("強化メッセージ")] Text m_ReviseMessageText; // キュンです☆のような汎用的なのは強化メッセージに表示
  /// <summary>
  /// SetReviseParam indexes this array at 0, 1 and 2 for the stat name, the value before and the
  /// value after, so it needs at least three entries.
  /// </summary>
  [SerializeField, Header("ステータスUPテキストたち")] Text[] m_ReviseParamTexts;
  [SerializeField, Header("メッセージ")] Text m_MessageText;
  [SerializeField, Header("左側のランク")] private RankIcon m_BeforeRank; // ランクアップ演出時の左側のランク
  [SerializeField, Header("右側のランク")] private RankIcon m_AfterRank; // ランクアップ演出時の右側のランク
  [SerializeField, Header("画面をタップして次へボタン")] private ButtonCtrl m_NextButton;
  [SerializeField, Header("アクティブランクアイコン")] Sprite m_EnableRankIconSprite;
  [SerializeField, Header("非アクティブランクアイコン")] Sprite m_DisableRankIconSprite;
  [SerializeField, Header("空白画像")] Sprite m_Spacer;

  [SerializeField, Header("黒フェード画像")] Image m_Fade;
  /// <summary>
  /// ChangeMoziObjects indexes this array at 0 and 1, and m_MoziObjects and m_EffectMoziObjects at
  /// 0 to 3, so the inspector must fill at least that many slots.
  /// </summary>
  [SerializeField, Header("全開花時の背景")] Image[] m_MoziBackgrounds;
  /// <summary>
  /// Entry 0 tints Revise and Rankup, entry 1 tints Complete and entry 2 tints Trust, so at least
  /// three colors are needed.
  /// </summary>
  [SerializeField, Header("色")] Color[] m_ProductionColors;
  [SerializeField, Header("演出文字オブジェクト")] GameObject[] m_MoziObjects; // 演出文字+ 下敷きのfade
  [SerializeField, Header("演出文字オブジェクト")] GameObject[] m_EffectMoziObjects; // 演出文字のエフェクト
  [SerializeField, Header("演出文字オブジェクト")] Image m_UnderFadeEffect;// 演出文字の下敷き

  [SerializeField, Header("演出文字オブジェクト")] Transform m_CompleteItemParent;

  [SerializeField, Header("親愛Lvアップオブジェ")] GameObject m_TrustLvObject;
  [SerializeField, Header("親愛Lvアップテキスト以前")] Text m_TrustLvBefore;
  [SerializeField, Header("親愛Lvアップテキスト以後")] Text m_TrustLvAfter;
  [SerializeField, Header("親愛Lvアップメッセージ")] Text m_TrustMessage;
  [SerializeField,Header("レベルアップ報酬時の表示アイテム")]RewardProductionItem m_RewardProductionItem;


  public RewardProductionItem rewardProductionItem {
    get{
      return m_RewardProductionItem;
    }
  }

  private static readonly float CHANGE_COLOR_TIME = 0.45f;
  /// <summary>
  /// Alpha 200 of 255 gives the opened backdrop a dim of about 78 percent. The clear color keeps
  /// black RGB so the fade changes only alpha.
  /// </summary>
  private static readonly Color32 BG_BLACK_COLOR = new Color32(0, 0, 0, 200);
  private static readonly Color32 BG_CLEAR_COLOR = new Color32(0, 0, 0, 0);

  private float m_ElapsedTime;
  private Color m_StartColor, m_TargetColor;
  /// <summary>
  /// While this is true, Update calls ChangeBGFadeColor every frame. It is set by SetBGFade and
  /// cleared once the fade reaches its target.
  /// </summary>
  private bool m_BGFadeRq;

  private Action m_OnNextButtonCallback;

  /// <summary>
  /// Taken from the shared item icon pool on the first SetupCompleteItem. It is then reused while
  /// the dialog stays open and handed back in CloseRq.
  /// </summary>
  private cItemIconController m_CompleteIcon;

  /// <summary>
  /// Starts true so that a dialog which never loads an image does not appear to be waiting. The
  /// Setup methods that load a bust-up image set it to false until the texture callback arrives.
  /// </summary>
  private bool m_CompletedLoad = true;
  public bool IsCompletedLoad {
    get { return m_CompletedLoad; }
  }

  protected override void Awake()
  {

    base.Awake();
    //
    // 通常演出上はキャラ情報を開いたらアニメーションを再生するので、
    // 親(キャラクターステータスコントロール)にSetActive(true)を呼ぶ
    //   =>「CharacterStatusCtrl.ObEnable.cs」の方でアニメーションを再生
    // FLASH制作時にSetActiveを弄ると制作上やりづらいので、
    // プロダクト上で位置などは調整をするがUIを開くときは無効にしておく
    //
    Transform[] childs = gameObject.GetComponentsInChildren<Transform>(true);

    // The walk matches children by their own name and their parent's name. It includes inactive
    // objects because the array was collected with includeInactive true, so hidden parts are
    // adjusted too.
    foreach(Transform tra in childs){

      if(tra.parent.name == "ZENKAIKA"){
        RectTransform rectTransform = tra.parent.GetComponent<RectTransform>();
        // This runs once for every child of that parent, so the parent's X is set to 120
        // repeatedly. It ends at 120 however many children there are.
        rectTransform.SetLocalPositionX(120f);
        if(tra.name == "NA" || tra.name == "SU"){
          tra.gameObject.SetActive(false);
        }
        if(tra.name == "-"){
          RectTransform rect = tra.GetComponent<RectTransform>();
          rect.sizeDelta = new Vector2(140f, 144f);
          rect.SetLocalPositionX(-120f);
        }
      }
      if(tra.parent.name == "ShinaiLvUP"){
        if(tra.name == "Ai"){
          // Loads the prefab named "Do" from Resources and creates it under the same parent at
          // local X 16. This happens once per Awake.
          UnityEngine.Object nullGameObject = Resources.Load("Do");
          GameObject nullGameObj = (GameObject)Instantiate(nullGameObject, Vector3.zero, Quaternion.identity , tra.parent);
          nullGameObj.transform.SetLocalPosition(16f, 0, 0);
        }
        if(tra.name == "L" || tra.name == "v" || tra.name == "U" || tra.name == "P"){
          float posX = tra.transform.localPosition.x;
          // Each of these four letters is shifted 120 to the right of its authored position,
          // keeping the spacing between them.
          tra.transform.SetLocalPositionX(posX + 120f);
        }
      }
    }
  }

  /// <summary>
  /// UIを完全に破棄
  /// </summary>
  public override void AllDestroyGameObjectAndCtrl()
  {
    base.AllDestroyGameObjectAndCtrl();

    // Dropping the sprite references after base teardown lets the three sprites be released along
    // with the dialog.
    m_EnableRankIconSprite = null;
    m_DisableRankIconSprite = null;
    m_Spacer = null;
  }

  #region 初期化系
  public void SetupRevise(SoulSheetVO.SoulRelease soulRelease = null)
  {
    //待機
    m_CompletedLoad = false;
    // 立ち絵を読み込んでセット
    ResourceUtil.LoadBustupCharaImage(SVO.on_view_chara.chara_id, LoadTextureCallback);
    // ステータステキストをクリア
    for (int i = 0; i < m_ReviseParamTexts.Length; i++)
    {
      m_ReviseParamTexts[i].text = string.Empty;
    }
    // ランクランク画像は非表示
    SetInactiveRankupIcons();
    // 強化パラメータ設定
    if (soulRelease != null)
    {
      // With a null soulRelease the stat rows stay empty, and the arrow and revise message keep
      // whatever state the previous presentation left.
      SetReviseParam(soulRelease);
    }

    m_TrustLvObject.SetActive(false);
    // メッセージをクリア
    m_MessageText.text = string.Empty;

    ChangeMoziObjects(ProductionType.Revise);
  }

  public void SetupRankup(int before, int after)
  {
    //待機
    m_CompletedLoad = false;
    // 立ち絵を読み込んでセット
    ResourceUtil.LoadBustupCharaImage(SVO.on_view_chara.chara_id, LoadTextureCallback);
    // ステータステキストをクリア
    for (int i = 0; i < m_ReviseParamTexts.Length; i++)
    {
      m_ReviseParamTexts[i].text = string.Empty;
    }
    // ランク画像を設定
    SetRankUpIcons(m_BeforeRank, before);
    SetRankUpIcons(m_AfterRank, after);

    m_ArrowImage.enabled = true;
    m_ReviseMessageText.enabled = false;
    m_TrustLvObject.SetActive(false);
    // メッセージを設定
    m_MessageText.text = string.Format(text_mast_Proxy.Get_string("CHARACTER_REVISE_RANKUP_MESSAGE"), SVO.on_view_chara.max_level);

    ChangeMoziObjects(ProductionType.Rankup);
  }
  #endregion

  /// <summary>
  /// 完了時のアイテムのセットアップ
  /// </summary>
  public void SetupCompleteItem(SoulSheetVO sheetVO)
  {
    // The spacer sprite blanks the character image. No texture load is started here, so
    // m_CompletedLoad is left as it is.
    m_CharaImage.sprite = m_Spacer;

    // ステータステキストをクリア
    for (int i = 0; i < m_ReviseParamTexts.Length; i++)
    {
      m_ReviseParamTexts[i].text = string.Empty;
    }
    // ランクランク画像は非表示
    SetInactiveRankupIcons();

    m_ReviseMessageText.text = string.Empty;
    m_MessageText.text = string.Empty;
    m_TrustLvObject.SetActive(false);
    m_ArrowImage.enabled = false;

    ChangeMoziObjects(ProductionType.Complete);

    // ----------------------------------------------
    // エフェクトの色を変えたり、中の入れ替えをしたり
    // ----------------------------------------------
    m_CompleteItemParent.gameObject.SetActive(true);
    if (m_CompleteIcon == null)
    {
      // The icon is requested only once. Later calls before CloseRq reinitialise the same pooled
      // icon instead of taking another one.
      m_CompleteIcon = SA.m_ItemIconPoolCtrl.Request(m_CompleteItemParent);
    }

    int item_type = sheetVO.comp_item_type;
    string item_id = sheetVO.comp_item_id;

    m_CompleteIcon.Initialize(
      item_type,
      item_id);
    m_CompleteIcon.SetItemFontSize(40);
    m_CompleteIcon.SetItemCount(sheetVO.comp_item_count);
  }

  /// <summary>
  /// 親愛Lvのアップ演出強化画面のUIに値をセット
  /// </summary>
  public void SetupTrustLv(int beforeLevel, int afterLevel, bool isOpenNewStory = false , string chara_id = "")
  {
    //待機
    m_CompletedLoad = false;
    // 立ち絵を読み込んでセット
    if (string.IsNullOrEmpty(chara_id))
    {
      // An empty or null chara_id falls back to the character currently being viewed, so callers
      // can show another character's affection rise by passing its id.
      chara_id = SVO.on_view_chara.chara_id;
    }
    ResourceUtil.LoadBustupCharaImage(chara_id, LoadTextureCallback);
    // ステータステキストをクリア
    for (int i = 0; i < m_ReviseParamTexts.Length; i++)
    {
      if (m_ReviseParamTexts[i] != null)
      {
        m_ReviseParamTexts[i].text = string.Empty;
      }
    }
    // ランクランク画像は非表示
    SetInactiveRankupIcons();
    if (m_ReviseMessageText != null)
    {
      m_ReviseMessageText.text = string.Empty;
    }
    if (m_ArrowImage != null)
    {
      m_ArrowImage.enabled = false;
    }
    // The levels are shown as plain integers. The isOpenNewStory parameter is not read in this
    // method.
    m_TrustLvBefore.text = beforeLevel.ToString();
    m_TrustLvAfter.text = afterLevel.ToString();
    m_TrustLvObject.SetActive(true);
    // メッセージをクリア
    m_MessageText.text = string.Empty;

    ChangeMoziObjects(ProductionType.Trust);

    m_TrustMessage.text = string.Empty;
  }

  /// <summary>
  /// 演出の種類によって出す文字などを変えておくれ
  /// </summary>
  private void ChangeMoziObjects(ProductionType type)
  {
    // 演出の種類によって出す文字などを変えておくれ
    if (m_MoziObjects[0] != null) { m_MoziObjects[0].SetActive(type == ProductionType.Revise); }
    if (m_MoziObjects[1] != null) { m_MoziObjects[1].SetActive(type == ProductionType.Complete); }
    if (m_MoziObjects[2] != null) { m_MoziObjects[2].SetActive(type == ProductionType.Trust); }
    if (m_MoziObjects[3] != null) { m_MoziObjects[3].SetActive(type == ProductionType.Rankup); }

    if (m_EffectMoziObjects[0] != null) { m_EffectMoziObjects[0].SetActive(type == ProductionType.Revise); }
    if (m_EffectMoziObjects[1] != null) { m_EffectMoziObjects[1].SetActive(type == ProductionType.Complete); }
    if (m_EffectMoziObjects[2] != null) { m_EffectMoziObjects[2].SetActive(type == ProductionType.Trust); }
    if (m_EffectMoziObjects[3] != null) { m_EffectMoziObjects[3].SetActive(type == ProductionType.Rankup); }

    // FLASH演出上で開花演出の背景を全て点灯させる
    if (m_MoziBackgrounds[0] != null)
    {
      // Background 0 is shared by every type except Complete, which uses background 1 instead, so
      // only one of the two is lit.
      m_MoziBackgrounds[0].enabled =
        (type == ProductionType.Revise) ||
        (type == ProductionType.Rankup) ||
        (type == ProductionType.Trust);
    }
    if (m_MoziBackgrounds[1] != null)
    {
      m_MoziBackgrounds[1].enabled = (type == ProductionType.Complete);
    }

    // 演出の種類によって色を変えておくれ
    switch (type)
    {
      case ProductionType.Revise:
      case ProductionType.Rankup:
        m_MoziBackgrounds[0].color = m_ProductionColors[0];
        m_UnderFadeEffect.color = m_ProductionColors[0];
        break;
      // Complete leaves background 0's color untouched, since that background is disabled for this
      // type.
      case ProductionType.Complete:
        m_UnderFadeEffect.color = m_ProductionColors[1];
        break;
      case ProductionType.Trust:
        m_MoziBackgrounds[0].color = m_ProductionColors[2];
        m_UnderFadeEffect.color = m_ProductionColors[2];
        break;
    }
  }

  /// <summary>
  /// 進化後のパラメータを設定
  /// </summary>
  private void SetReviseParam(SoulSheetVO.SoulRelease soulRelease)
  {
    // soulRelease defaults to null in SetupRevise, yet it is dereferenced here, so SetupRevise
    // calls this only with a non-null value.
    var soulMast = chara_soul_mast_Proxy.Get_chara_soul_mast_VO_From_soul_type(soulRelease.soul_type);
    // Only the "sta" master type shows a before/after value pair. Every other type shows the
    // master's description text instead, and the arrow is hidden.
    switch (soulMast.type)
    {
      case "sta":
        m_ReviseMessageText.enabled = false;
        m_ArrowImage.enabled = true;

        m_ReviseParamTexts[0].text = soulMast.name;
        // The after value is wrapped in rich-text yellow tags. The opening tag is written first
        // and the closing tag after the switch, so a set value not listed leaves an empty colored
        // string.
        m_ReviseParamTexts[2].text = "<color=yellow>";
        switch (soulMast.set)
        {
          case 1: // 攻撃力アップ
            m_ReviseParamTexts[1].text = SVO.on_view_chara.current_attack.ToString();
            // Example: current_attack 1200 and a master value of 50 give "1200" on the left and
            // "<color=yellow>1250</color>" on the right. The value is cast to int, which truncates
            // any fraction.
            m_ReviseParamTexts[2].text += (SVO.on_view_chara.current_attack + (int)soulMast.value).ToString();
            break;
          case 2: // 防御力アップ
            m_ReviseParamTexts[1].text = SVO.on_view_chara.current_defense.ToString();
            m_ReviseParamTexts[2].text += (SVO.on_view_chara.current_defense + (int)soulMast.value).ToString();
            break;
          case 3: // 体力アップ
            m_ReviseParamTexts[1].text = SVO.on_view_chara.current_hp.ToString();
            m_ReviseParamTexts[2].text += (SVO.on_view_chara.current_hp + (int)soulMast.value).ToString();
            break;
          case 4: // 技巧力アップ
            m_ReviseParamTexts[1].text = SVO.on_view_chara.current_tech.ToStringCharTech();
            var charaTech = SVO.on_view_chara.char_tech;
            var acceTech = SVO.on_view_chara.accessory_tech_rate;
            // The new tech is the base char_tech plus the bonus, multiplied by the accessory rate
            // and then truncated. For example, (100 + 10) * 1.5 gives 165, while the left side
            // shows current_tech.
            var newTech = (int)((charaTech + soulMast.value) * acceTech);
            m_ReviseParamTexts[2].text += newTech.ToStringCharTech();
            break;
          case 5: // 幸運アップ
            m_ReviseParamTexts[1].text = SVO.on_view_chara.current_luck.ToStringLuck(true);
            m_ReviseParamTexts[2].text += (SVO.on_view_chara.current_luck + (int)soulMast.value).ToStringLuck(true);
            break;

          case 100: // リーダー効果ランクアップ(※リーダースキルのランク)
            // For set 100 the rank shown comes from the leader skill chosen for the character's
            // rank, and the after value adds the master value to that rank.
            var tempLeaderSkillMaster = SVO.on_view_chara.GetLeaderSkillByCharacterRank();
            m_ReviseParamTexts[1].text = tempLeaderSkillMaster.chara_rank.ToString();
            m_ReviseParamTexts[2].text += (tempLeaderSkillMaster.chara_rank + (int)soulMast.value).ToString();
            break;
        }
        m_ReviseParamTexts[2].text += "</color>";
        break;
      default:
        m_ReviseMessageText.enabled = true;
        m_ReviseMessageText.text = soulMast.desc;
        m_ArrowImage.enabled = false;
        break;
    }
  }

  /// <summary>
  /// 矢印画像非表示
  /// </summary>
  private void InactiveImages()
  {
    m_ArrowImage.sprite = m_Spacer;
  }

  /// <summary>
  /// ランクのアイコン画像非表示
  /// </summary>
  private void SetInactiveRankupIcons()
  {
    if (m_BeforeRank.left != null) { m_BeforeRank.left.sprite = m_Spacer; }
    if (m_BeforeRank.right != null) { m_BeforeRank.right.sprite = m_Spacer; }
    if (m_AfterRank.left != null) { m_AfterRank.left.sprite = m_Spacer; }
    if (m_AfterRank.right != null) { m_AfterRank.right.sprite = m_Spacer; }
  }

  /// <summary>
  /// ランクアップアイコン画像セット
  /// </summary>
  private void SetRankUpIcons(RankIcon icon, int rank)
  {
    // Ranks outside 1 to 3 match no case and leave both sprites as they were. RankIcon is copied
    // by value, but the Image references inside it still point at the scene images.
    switch (rank)
    {
      case 1:
        icon.left.sprite = m_DisableRankIconSprite;
        icon.right.sprite = m_DisableRankIconSprite;
        break;
      case 2:
        icon.left.sprite = m_EnableRankIconSprite;
        icon.right.sprite = m_DisableRankIconSprite;
        break;
      case 3:
        icon.left.sprite = m_EnableRankIconSprite;
        icon.right.sprite = m_EnableRankIconSprite;
        break;
    }
  }

  public void SetButtonCallBack(Action onClick)
  {
    m_OnNextButtonCallback = onClick;
    // The callback is kept in a field as well as being passed to the button.
    m_NextButton.SetOnPointerClickCallback(m_OnNextButtonCallback);
  }

  /// <summary>
  /// 背景の色変更
  /// </summary>
  private void ChangeBGFadeColor()
  {
    // Once m_ElapsedTime reaches CHANGE_COLOR_TIME, further calls do nothing, so the fade holds
    // its final color.
    if (m_ElapsedTime < CHANGE_COLOR_TIME)
    {
      m_ElapsedTime += Time.deltaTime;
      Color tempColor;
      if (m_ElapsedTime < CHANGE_COLOR_TIME)
      {
        // The color moves linearly. For example, 0.15 s into a 0.45 s fade gives t of about 0.333,
        // a third of the way from the start color to the target.
        float t = m_ElapsedTime / CHANGE_COLOR_TIME;
        tempColor = Color.Lerp(m_StartColor, m_TargetColor, t);
      }
      else
      {
        // The last step snaps exactly to the target instead of interpolating, then clears the
        // request so Update stops calling this method.
        tempColor = m_TargetColor;
        m_Fade.color = tempColor;
        m_BGFadeRq = false;
      }
      m_Fade.color = tempColor;
    }
  }

  /// <summary>
  /// 背景の色を設定し直す
  /// </summary>
  private void SetBGFade(bool isFadeIn)
  {
    if (isFadeIn)
    {
      m_TargetColor = BG_BLACK_COLOR;
    }
    else
    {
      m_TargetColor = BG_CLEAR_COLOR;
    }
    m_ElapsedTime = 0.0f;
    // Starting from the current color lets a close that begins during an unfinished open fade
    // continue from the partial darkness without a jump.
    m_StartColor = m_Fade.color;
    m_BGFadeRq = true;
  }

  #region テクスチャのセット
  private void LoadTextureCallback(Texture2D a_Texture)
  {
    // This runs asynchronously after a Setup method's load request, and the sprite is built from
    // the loaded texture.
    m_CharaImage.sprite = OutGameUtility.GetSpriteFromTexture(a_Texture);
    //待機終了
    m_CompletedLoad = true;
  }
  #endregion

  #region UIの動作
  /// <summary>
  /// UIOpen
  /// </summary>
  /// <param name="a_CalleBackAfterOpening">コールバック時(省略可)</param>
  public override void OpenRq(Action a_CalleBackAfterOpening = null)
  {
    // The fade is armed before the base open runs. Update then darkens the backdrop over 0.45 s
    // alongside the open.
    SetBGFade(true);
    base.OpenRq(a_CalleBackAfterOpening);
  }

  /// <summary>
  /// IUCloseUI
  /// </summary>
  /// <param name="a_CalleBackAfterCloseing">(省略可)</param>
  public override void CloseRq(Action a_CalleBackAfterCloseing = null)
  {
    SetBGFade(false);
    // The pooled icon goes back to the pool only after the base close finishes, and then the
    // caller's callback runs. The icon therefore stays visible during the close.
    base.CloseRq(() =>
      {
        if (m_CompleteIcon != null)
        {
          SA.m_ItemIconPoolCtrl.Return(m_CompleteIcon);
          m_CompleteIcon = null;
        }
        if (a_CalleBackAfterCloseing != null)
        {
          a_CalleBackAfterCloseing();
        }
      });
  }
  #endregion

  protected override void Update()
  {
    base.Update();

    if (m_BGFadeRq)
    {
      // The base Update runs first, and the fade advances one frame's deltaTime per call while a
      // request is pending.
      ChangeBGFadeColor();
    }
  }
}
