/*
 * Fills the gacha detail panel for one accessory skill. Init takes the accessory id from the
 * product id, requests a pooled icon, and writes name, power, effect time, bullet count, cooldown
 * and description from the accessory master. ResetParam blanks the texts, and AllSpriteRelease
 * returns the icon to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ詳細の金券スキル説明コンテンツ
/// </summary>
public class GachaSkillContentCtrl : BaseGachaInfoContent
{
    /// <summary>
    /// アイコンの親オブジェクト
    /// </summary>
    [SerializeField, Header("アイコンの親オブジェクト")]
    private Transform m_IconParent;

    /// <summary>
    /// 技名
    /// </summary>
    [SerializeField, Header("技名")]
    private Text m_SkillName;

    /// <summary>
    /// 効果値
    /// </summary>
    [SerializeField, Header("効果値")]
    private Text m_Power;

    /// <summary>
    /// 効果時間
    /// </summary>
    [SerializeField, Header("効果時間")]
    private Text m_EffectTime;

    /// <summary>
    /// 弾数
    /// </summary>
    [SerializeField, Header("弾数")]
    private Text m_BulletNum;

    /// <summary>
    /// クールタイム
    /// </summary>
    [SerializeField, Header("クールタイム")]
    private Text m_CoolTime;

    /// <summary>
    /// スキル情報
    /// </summary>
    [SerializeField, Header("スキル情報")]
    private Text m_SkillDescription;

    /// <summary>
    /// 自キャラクターのIconコントローラ
    /// </summary>
    private cItemIconController m_Icon = null;

    /// <summary>
    /// リソースの拡縮率
    /// </summary>
    private const float ICON_SCALE = 0.8f;

    public override void Init(string a_ProductId)
    {
        base.Init(a_ProductId);

        // The accessory id is the second ':'-separated part of the product id, so "x:100" yields
        // "100"; an id with no ':' has no second part.
        var accessory_id = a_ProductId.Split(':')[1];

        var param = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(accessory_id);
        if (m_Icon == null) m_Icon = SA.m_ItemIconPoolCtrl.Request(m_IconParent);
        // m_IsLoadCompleted, declared on the base class, turns true when this icon finishes
        // loading.
        m_Icon.Initialize(1, param.accessory_id, () =>
        {
            m_IsLoadCompleted = true;
        }, (RarityType)param.rarity, (Element)param.element_type);
        // The pooled icon is shrunk here and set back to scale 1 in AllSpriteRelease before it
        // returns to the pool.
        m_Icon.transform.SetLocalScale(ICON_SCALE, ICON_SCALE, ICON_SCALE);

        m_SkillName.text = param.accessory_name;

        // Skill types 2 and 3 show the PARAM_NOTHING text instead of a power value.
        if (param.accessory_skill_type == 2
         || param.accessory_skill_type == 3)
        {
            m_Power.text = text_mast_Proxy.Get_string("PARAM_NOTHING");
        }
        else
        {
            m_Power.text = param.power_max.ToStringParam(true, true);
        }

        m_EffectTime.text = param.buff_time_max + text_mast_Proxy.Get_string("GACHA_TIME_SEC");

        // Bullet count at the highest limit break: with count_default 3, count_add 1 and
        // max_limit_over 4 it shows 7.
        uint bulletNum = (uint)param.count_default + (uint)param.count_add * param.max_limit_over;
        m_BulletNum.text = bulletNum.ToString();

        // Cooldown at the highest limit break: with cooltime_default 30, cooltime_add 2 and
        // max_limit_over 4 it shows 22 followed by the GACHA_TIME_SEC text.
        float coolTime = param.cooltime_default - param.cooltime_add * param.max_limit_over;
        m_CoolTime.text = coolTime + text_mast_Proxy.Get_string("GACHA_TIME_SEC");

        // The master text holds the two characters backslash and n, which are turned into real
        // line breaks here.
        m_SkillDescription.text = param.accessory_desc.Replace("\\n", "\n");
    }

    // 表示テキストのリセット
    public override void ResetParam()
    {
        m_SkillName.text = string.Empty;
        m_Power.text = string.Empty;
        m_EffectTime.text = string.Empty;
        m_BulletNum.text = string.Empty;
        m_CoolTime.text = string.Empty;
        m_SkillDescription.text = string.Empty;
    }


    /// <summary>
    /// すべてのスプライトを解放
    /// </summary>
    public override void AllSpriteRelease()
    {

        // The icon's scale is restored to 1 so that the next user of the pooled icon does not get
        // the 0.8 scale.
        if (m_Icon != null)
        {
            m_Icon.transform.SetLocalScale(1f, 1f, 1f);
            if (SA.m_ItemIconPoolCtrl != null) SA.m_ItemIconPoolCtrl.Return(m_Icon);
        }

        // The field is cleared even when no pool was there to take the icon back, so a later Init
        // requests a fresh one.
        m_Icon = null;
    }
}
