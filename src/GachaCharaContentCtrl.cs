/*
 * Fills one gacha info panel with a single character's master data. Init takes a product id, looks
 * up the character, special skill and leader skill records, and passes them to Setup. Setup writes
 * stats, names, skills and icons to the UI, then requests the pose image. LoadTextureCallback
 * shows that image, unless the object has already been destroyed. ResetParam blanks every field
 * and hides the images so the panel can be reused. The voice button passes the current character
 * id to a callback supplied by the caller.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GachaCharaContentCtrl : BaseGachaInfoContent
{
    /// <summary>
    /// オブジェクトタイプ
    /// </summary>
    public enum ContentType
    {
        Chara,
        Skill,
        Equip,
    }

    /// <summary>
    /// Only index 0 ("stand") is requested, by AnimationCompleted.
    /// </summary>
    private static readonly string[] ANIMATION_NAME =
    {
        "stand",
        "ui_attack",
        "ui_clear",
    };

    [SerializeField]
    private Image m_ProductImage;
    [SerializeField]
    private GameObject m_CharacterShadow;
    [SerializeField]
    private Transform m_MiniCharaEmitter;
    [SerializeField]
    [Header("ボイスボタン")]
    private ButtonCtrl m_VoiceButton;

    [SerializeField]
    [Header("レアリティ")]
    private Image m_Rarity;
    [SerializeField]
    [Header("タイプ")]
    private Image m_CharaType;
    [SerializeField]
    [Header("属性")]
    private Image m_ElementType;

    [SerializeField]
    [Header("巫剣名")]
    private Text m_CharaName;
    [SerializeField]
    [Header("巫剣名ふりがな")]
    private Text m_Phonetic;
    [SerializeField]
    [Header("CV名")]
    private Text m_Cv;
    [SerializeField]
    [Header("イラストレーター名")]
    private Text m_Illustrator;

    [SerializeField]
    [Header("体力")]
    private Text m_Stamina;
    [SerializeField]
    [Header("攻撃力")]
    private Text m_Power;
    [SerializeField]
    [Header("防御力")]
    private Text m_Defence;
    [SerializeField]
    [Header("剣技")]
    private Text m_Tech;
    [SerializeField]
    [Header("運")]
    private Text m_Luck;
    [SerializeField]
    [Header("移動速度")]
    private Text m_Speed;

    [SerializeField]
    [Header("得意技")]
    private Text m_DefaultSkillName;
    [SerializeField]
    [Header("得意技情報")]
    private Text m_DefaultSkillDescription;
    [SerializeField]
    [Header("必殺技")]
    private Text m_SpecialSkill;
    [SerializeField]
    [Header("必殺技情報")]
    private Text m_SpecialSkillDescription;

    [SerializeField]
    [Header("リーダー効果")]
    private Text m_LeaderSkill;
    [SerializeField]
    [Header("リーダー効果情報")]
    private Text m_LeaderSkillInfo;

    [SerializeField]
    [Header("レア度画像")]
    private Sprite[] m_RaritySprites;
    [SerializeField]
    [Header("キャラタイプ画像")]
    private Sprite[] m_CharaTypeSprites;
    [SerializeField]
    [Header("属性画像")]
    private Sprite[] m_ElementTypeSprites;

    /// <summary>
    /// Set by Init and read at click time by the voice button lambda, so a click after a later Init
    /// reports the newer character.
    /// </summary>
    private string m_CharaId;
    /// <summary>
    /// Set in OnDestroy so a pose texture that arrives late does not touch the destroyed Image.
    /// </summary>
    private bool m_IsDestroy;
    /// <summary>
    /// Fallback text for an empty leader skill name or description. It is filled in Start, so Setup
    /// needs Start to have run first or the fallback is null.
    /// </summary>
    private string m_NotLeaderSkillText;

    /// <summary>
    /// 初期化処理.
    /// </summary>
    private void Start()
    {
        m_NotLeaderSkillText = text_mast_Proxy.Get_string("GACHA_INFO_NOT_LEADER_SKILL");
    }

    /// <summary>
    /// ボタンが押された時の処理.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public void SetVoiceButtonCallback(Action<string, Action> callback)
    {
        m_VoiceButton.SetOnPointerClickCallback(
            () =>
            {
                // The caller decides whether and when to run the inner action. That action picks
                // one of two voice keys with equal odds, because Range(0, 2) on ints returns only
                // 0 or 1.
                callback(m_CharaId, () =>
                {
                    int rand = UnityEngine.Random.Range(0, 2);

                    if (rand == 0)
                    {
                        SA.m_SoundManagerCtrl.PlayVoice(OutGameConst.infoBoardVoiceButtonVoiceKey, 1f, 1f);
                    }
                    //ランダムでボタン音を入れる
                    else
                    {
                        SA.m_SoundManagerCtrl.PlayVoice(OutGameConst.infoBoardVoiceButtonVoiceKey2, 1f, 1f);
                    }
                });
            }
            , null );
    }

    /// <summary>
    /// 表示準備.
    /// </summary>
    /// <param name="productId">Product identifier.</param>
    public override void Init(string productId)
    {
        base.Init(productId);

        // The id needs at least one ':' and the second segment is the character id; for example
        // "x:1001" gives "1001". Without a colon, splitId[1] throws IndexOutOfRangeException.
        var splitId = productId.Split(':');

        m_CharaId = splitId[1];

        var mast = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(m_CharaId);
        var specialSkillMast = chara_special_skill_level_mast_Proxy.Get_chara_special_skill_level_mast_VO_From_chara_id(m_CharaId);
        var leaderSkillMasts = chara_leader_skill_level_mast_Proxy.Get_chara_leader_skill_level_mast_VOs_From_chara_id(m_CharaId);

        // If any master record is missing, Setup and the font load are skipped and the panel keeps
        // whatever it showed before.
        if (mast == null)
        {
            return;
        }

        if (specialSkillMast == null)
        {
            return;
        }

        if (leaderSkillMasts.Count <= 0)
        {
            return;
        }

        // Only the first leader skill level entry is shown.
        Setup(mast, specialSkillMast, leaderSkillMasts[0]);

        // The font is loaded by resource name and assigned only to the voice actor and illustrator
        // fields.
        Font customFont = (Font)Resources.Load("Font-3-jp");
        m_Cv.font = customFont;
        m_Illustrator.font = customFont;
    }

    /// <summary>
    /// 全てのスプライトをリリースする.
    /// </summary>
    public override void AllSpriteRelease()
    {
        // Unlike ResetParam, this also covers the serialized sprite arrays that the Get*Sprite
        // lookups draw from.
        MemUtil.SafeReleaseSprite(m_ProductImage);
        MemUtil.SafeReleaseSprite(m_Rarity);
        MemUtil.SafeReleaseSprite(m_RaritySprites);
        MemUtil.SafeReleaseSprite(m_CharaType);
        MemUtil.SafeReleaseSprite(m_CharaTypeSprites);
        MemUtil.SafeReleaseSprite(m_ElementType);
        MemUtil.SafeReleaseSprite(m_ElementTypeSprites);
    }


    /// <summary>
    /// 設定処理
    /// </summary>
    /// <param name="mast">Mast.</param>
    /// <param name="specialSkillMast">Special skill mast.</param>
    /// <param name="leaderSkillMast">Leader skill mast.</param>
    private void Setup(chara_mast_VO mast, chara_special_skill_level_mast_VO specialSkillMast, chara_leader_skill_level_mast_VO leaderSkillMast)
    {
        // Cleared before the pose image request; LoadTextureCallback sets it back to true when the
        // texture arrives.
        m_IsLoadCompleted = false;
        ResourceUtil.LoadCharaPoseImage(m_CharaId, LoadTextureCallback);

        //レアリティ
        m_Rarity.sprite = GetRaritySprite((int)mast.rarity);
        // Alpha is raised back to 1 because ResetParam leaves these icons at 0.
        SetImageColorAlpha(m_Rarity, 1.0f);

        //キャラタイプ
        CharacterType characterType = chara_sort_mast_Proxy.GetMainTypeFromCharaType(mast.chara_type);
        // The raw chara_type is first reduced to a main CharacterType, and that type picks the
        // sprite.
        m_CharaType.sprite = GetCharacterTypeSprite(characterType);
        SetImageColorAlpha(m_CharaType, 1.0f);

        //属性
        m_ElementType.sprite = GetElementTypeSprite((int)mast.element_type);
        SetImageColorAlpha(m_ElementType, 1.0f);

        //巫剣名
        m_CharaName.text = mast.chara_name;
        //巫剣名ふりがな
        m_Phonetic.text = mast.chara_kana;
        //CV名
        m_Cv.text = mast.cv;
        //イラストレーター名
        m_Illustrator.text = mast.illustrator;



        //体力
        m_Stamina.text = mast.hp_max.ToString();
        //攻撃力
        m_Power.text = mast.attack_max.ToString();
        //防御力
        m_Defence.text = mast.defense_max.ToString();
        //剣技
        m_Tech.text = StringExtension.ToStringCharTech(mast.tech_max, true, true);
        //運
        m_Luck.text = StringExtension.ToStringLuck(mast.luck_max, true, true);
        //移動速度
        m_Speed.text = mast.speed_max.ToString();

        //得意技
        accessory_mast_VO accessoryMast = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(mast.accessory_default_id);
        // The accessory's name and description stand in as the default skill.
        m_DefaultSkillName.text = accessoryMast.accessory_name;
        //得意技情報
        m_DefaultSkillDescription.text = accessoryMast.accessory_desc.Replace("\\n", "\n");

        //必殺技
        m_SpecialSkill.text = specialSkillMast.special_skill_name;
        //必殺技情報
        m_SpecialSkillDescription.text = specialSkillMast.special_skill_desc;

        //リーダー効果
        if (leaderSkillMast.leader_skill_name.IsNullOrNullStringOrEmpty())
        {
            m_LeaderSkill.text = m_NotLeaderSkillText;
        }
        else
        {
            m_LeaderSkill.text = leaderSkillMast.leader_skill_name;
        }
        //リーダー効果情報
        if (leaderSkillMast.leader_skill_desc.IsNullOrNullStringOrEmpty())
        {
            m_LeaderSkillInfo.text = m_NotLeaderSkillText;
        }
        else
        {
            m_LeaderSkillInfo.text = leaderSkillMast.leader_skill_desc;
        }

        // Only the x position is forced to 10; y and z keep their current values.
        m_LeaderSkill.rectTransform.SetLocalPosition( 10f, m_LeaderSkill.rectTransform.localPosition.y, m_LeaderSkill.rectTransform.localPosition.z );

        //表示できない情報は非表示にする
        m_Illustrator.transform.parent.gameObject.SetActive(  OutGameUtility.IsDisplayCharaInfo( m_Illustrator.text ) );

        m_Phonetic.transform.gameObject.SetActive(  OutGameUtility.IsDisplayCharaInfo( m_Phonetic.text ) );
        m_Phonetic.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// ロード完了した時コール
    /// </summary>
    /// <param name="tex"></param>
    private void LoadTextureCallback(Texture2D tex)
    {
        // Callbacks that arrive after OnDestroy are dropped before any field is touched.
        if(m_IsDestroy)
        {
            return;
        }

        m_IsLoadCompleted = true;

        SetImageColorAlpha(m_ProductImage, 1.0f);

        // The sprite covers the whole texture with a centered pivot. SetNativeSize then sizes the
        // Image to the texture's pixel size.
        m_ProductImage.sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        m_ProductImage.SetNativeSize();
    }

    /// <summary>
    /// パラメータの初期化.
    /// </summary>
    public override void ResetParam()
    {
        // These releases and the zero alphas leave the images invisible until Setup and
        // LoadTextureCallback fill them again. The sprite arrays are left alone so Setup can pick
        // from them on the next Init.
        MemUtil.SafeReleaseSprite(m_ProductImage);
        MemUtil.SafeReleaseSprite(m_Rarity);
        MemUtil.SafeReleaseSprite(m_CharaType);
        MemUtil.SafeReleaseSprite(m_ElementType);

        SetImageColorAlpha( m_ProductImage, 0.0f );
        SetImageColorAlpha( m_Rarity, 0.0f );
        SetImageColorAlpha( m_CharaType, 0.0f );
        SetImageColorAlpha( m_ElementType, 0.0f );

        //巫剣名
        m_CharaName.text = string.Empty;
        //巫剣名ふりがな
        m_Phonetic.text = string.Empty;
        //CV名
        m_Cv.text = string.Empty;
        //イラストレーター名
        m_Illustrator.text = string.Empty;



        //体力
        m_Stamina.text = string.Empty;
        //攻撃力
        m_Power.text = string.Empty;
        //防御力
        m_Defence.text = string.Empty;
        //剣技
        m_Tech.text = string.Empty;
        //運
        m_Luck.text = string.Empty;
        //移動速度
        m_Speed.text = string.Empty;

        //得意技
        m_DefaultSkillName.text = string.Empty;
        //得意技情報
        m_DefaultSkillDescription.text = string.Empty;
        //必殺技
        m_SpecialSkill.text = string.Empty;
        //必殺技情報
        m_SpecialSkillDescription.text = string.Empty;

        //リーダー効果
        m_LeaderSkill.text = string.Empty;
        //リーダー効果情報
        m_LeaderSkillInfo.text = string.Empty;
    }

    /// <summary>
    /// Sets the color alpha.
    /// </summary>
    /// <param name="image">Image.</param>
    /// <param name="alpha">Alpha.</param>
    private void SetImageColorAlpha(Image image, float alpha)
    {
        // Color is a struct, so it is copied, changed and assigned back; changing image.color.a
        // directly would not compile.
        var color = image.color;
        color.a = alpha;
        image.color = color;
    }

    /// <summary>
    /// アニメーションが終了した時のイベント.
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="trackIndex">Track index.</param>
    /// <param name="loopCount">Loop count.</param>
    public void AnimationCompleted(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Whatever track completes, the request goes back to the first animation name.
        SetAnimation(ANIMATION_NAME[0]);
    }

    /// <summary>
    /// アニメーションのセット.
    /// </summary>
    /// <param name="name">Name.</param>
    private void SetAnimation(string name)
    {
    }

    /// <summary>
    /// Raritiesの所得
    /// </summary>
    /// <returns>画像</returns>
    /// <param name="rarity">Rarity.</param>
    private Sprite GetRaritySprite(int rarity)
    {
        // Rarity values 10, 20, 30 and 40 map to indices 0 to 3, and any other value also gets
        // index 0; for example, 30 gives index 2 and 25 gives index 0. The array needs at least
        // four entries.
        switch (rarity)
        {
            case 10:
                return m_RaritySprites[0];
            case 20:
                return m_RaritySprites[1];
            case 30:
                return m_RaritySprites[2];
            case 40:
                return m_RaritySprites[3];
        }

        return m_RaritySprites[0];
    }

    /// <summary>
    /// Characters the type sprite.
    /// </summary>
    /// <returns>画像</returns>
    /// <param name="type">Type.</param>
    private Sprite GetCharacterTypeSprite(CharacterType type)
    {
        // The indices are not in enum order; for example, DAMAGE uses 3 and AREA uses 4. Any other
        // type gets index 0, so the array needs eight entries.
        switch (type)
        {
            case CharacterType.NORMAL:
                return m_CharaTypeSprites[1];
            case CharacterType.SPEED:
                return m_CharaTypeSprites[2];
            case CharacterType.LANCE:
                return m_CharaTypeSprites[5];
            case CharacterType.BOW:
                return m_CharaTypeSprites[6];
            case CharacterType.AREA:
                return m_CharaTypeSprites[4];
            case CharacterType.TANK:
                return m_CharaTypeSprites[7];
            case CharacterType.DAMAGE:
                return m_CharaTypeSprites[3];
        }

        return m_CharaTypeSprites[0];
    }

    /// <summary>
    /// Elements the type sprite.
    /// </summary>
    /// <returns>画像</returns>
    /// <param name="element">Element.</param>
    private Sprite GetElementTypeSprite(int element)
    {
        // Elements 1 to 6 map to index element minus 1, and anything else uses index 6; for
        // example, 0 gives 6. The array needs seven entries.
        switch (element)
        {
            case 1:
                return m_ElementTypeSprites[0];
            case 2:
                return m_ElementTypeSprites[1];
            case 3:
                return m_ElementTypeSprites[2];
            case 4:
                return m_ElementTypeSprites[3];
            case 5:
                return m_ElementTypeSprites[4];
            case 6:
                return m_ElementTypeSprites[5];
        }

        return m_ElementTypeSprites[6];
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        m_IsDestroy = true;
    }
}
