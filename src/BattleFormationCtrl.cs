/*
 * Steers up to four characters around a target in a rotating circle and tags each with a facing
 * category for its animation. StartFormation clears the slots and the angle, and
 * SetFormationMember fills them. UpdateMove, called with a frame delta, advances the shared angle
 * and feeds each member a stick input toward its point on the circle. StopMove zeroes those
 * inputs, and the query methods read the same slots.
 */
using UnityEngine;
using BattleDefine;
using System.Collections.Generic;

public class BattleFormationCtrl
{
    private enum FormationId
    {
        CIRCLE,
    }

    private FormationId m_CurrentFormationId;
    /// <summary>
    /// The slot index is the memberId, so indexes outside 0 to 3 throw in SetFormationMember and
    /// GetFormationMember; empty slots are null and every loop skips them.
    /// </summary>
    private BattleCharacterBase[] m_FormationMember = new BattleCharacterBase[4];

    private const float CIRCLE_RADIAN_SPEED_PER_SEC = -60.0f * Mathf.Deg2Rad;
    private const float CIRCLE_RADIUS_BASE = 3.5f;
    private const float CIRCLE_RADIUS_RANGE = 0.5f;
    private float m_CircleRotRadian = 0.0f;

    private BaseDebug m_BaseDebug = new BaseDebug();

    void Awake()
    {
        m_BaseDebug.on = true;
    }

    // 編成が発動
    public void StartFormation()
    {
        for(int cnt = 0; cnt < m_FormationMember.Length; cnt++)
        {
            m_FormationMember[cnt] = null;
        }
        m_CircleRotRadian = 0.0f;
    }

    // 編成対象のセット
    public void SetFormationMember(int memberId, BattleCharacterBase member)
    {
        m_FormationMember[memberId] = member;
    }

    // 編成更新
    public void UpdateMove(float deltaTime, BattleCharacterBase target)
    {
        // CIRCLE is the only formation and the field keeps its default, so the circle update
        // always runs.
        switch (m_CurrentFormationId)
        {
            case FormationId.CIRCLE:
                // 円形待機
                UpdateMoveCircle(deltaTime, target);
                break;
        }
    }

    // 円形陣形
    static readonly float THRESHOLD_DRECTLY_IN_FRONT = Mathf.Cos(22.5f * Mathf.Deg2Rad);
    static readonly float THRESHOLD_FRONT = Mathf.Cos(67.5f * Mathf.Deg2Rad);
    static readonly float THRESHOLD_SIDE = Mathf.Cos(112.5f * Mathf.Deg2Rad);
    static readonly float THRESHOLD_BACK = Mathf.Cos(157.5f * Mathf.Deg2Rad);
    private void UpdateMoveCircle(float deltaTime, BattleCharacterBase target)
    {
        Vector2 basePosition = new Vector2(target.transform.position.x, target.transform.position.z);

        // The shared angle drops by 60 degrees per second and is wrapped back into the range -π to
        // π.
        m_CircleRotRadian += CIRCLE_RADIAN_SPEED_PER_SEC * deltaTime;
        if (m_CircleRotRadian > Mathf.PI)
        {
            m_CircleRotRadian -= Mathf.PI * 2.0f;
        }
        else if (m_CircleRotRadian < -Mathf.PI)
        {
            m_CircleRotRadian += Mathf.PI * 2.0f;
        }
        for (int cnt = 0; cnt < m_FormationMember.Length; cnt++)
        {
            BattleCharacterBase member = m_FormationMember[cnt];
            if (member == null)
            {
                continue;
            }
            
            if (member.Mode.IsWait())
            {
                // 走らせる
                member.ModeChange(BattleDefine.CHARA_MODE.RUN2);
            }
            // 中心点から目標方向
            var rotRadian = m_CircleRotRadian + ((float)cnt * 90.0f * Mathf.Deg2Rad);
            // Members sit 90 degrees apart, and the radius swings with the shared angle: at angle
            // 0 it is 3.5 + 0.5 = 4.0, and at ±π it is 3.5 - 0.5 = 3.0.
            float distance = CIRCLE_RADIUS_BASE + (Mathf.Cos(m_CircleRotRadian) * CIRCLE_RADIUS_RANGE);
            var aroundDir = new Vector2(Mathf.Cos(rotRadian), Mathf.Sin(rotRadian));
            // 目標ポジションを算出
            var goal = basePosition + (aroundDir * distance);

            var dir = goal - new Vector2(member.transform.position.x, member.transform.position.z);
            // A member farther than 0.25 units from its goal is pushed along the unit direction; a
            // closer one gets a zero stick.
            if (dir.sqrMagnitude >= 0.25f * 0.25f)
            {
                // 動く
                member.InputStickByFormation(dir.normalized);
            }
            else
            {
                // 止まる
                member.InputStickByFormation(Vector2.zero);
            }
            // Refreshed every frame with the target's current 3D position.
            member.FormationBasePos = target.transform.position;
            // 前後左右判定
            var dot = Vector2.Dot(Vector2.up, aroundDir);
            // aroundDir lies in the x-z plane, so Vector2.up stands for world +z, and the
            // thresholds are cosines of 22.5, 67.5, 112.5 and 157.5 degrees. At angle 0, slot 1
            // gives aroundDir (0, 1) and dot 1, which is DIRECTLY_IN_FRONT; slot 0 gives (1, 0)
            // and dot 0, which is SIDE.
            if(THRESHOLD_DRECTLY_IN_FRONT < dot)
            {
                member.AnimDirModeOffset = BattleDefine.ANIM_DIR_MODE_OFFSET.DIRECTLY_IN_FRONT;
            }
            else if (THRESHOLD_FRONT < dot)
            {
                member.AnimDirModeOffset = BattleDefine.ANIM_DIR_MODE_OFFSET.FRONT;
            }
            else if (THRESHOLD_SIDE < dot)
            {
                member.AnimDirModeOffset = BattleDefine.ANIM_DIR_MODE_OFFSET.SIDE;
            }
            else if (THRESHOLD_BACK < dot)
            {
                member.AnimDirModeOffset = BattleDefine.ANIM_DIR_MODE_OFFSET.BACK;
            }
            else
            {
                member.AnimDirModeOffset = BattleDefine.ANIM_DIR_MODE_OFFSET.TRUE_BACK;
            }
        }
    }

    // 移動止め
    public void StopMove()
    {
        for (int cnt = 0; cnt < m_FormationMember.Length; cnt++)
        {
            BattleCharacterBase member = m_FormationMember[cnt];
            if (member == null)
            {
                continue;
            }
            // 止まる
            member.InputStickByFormation(Vector2.zero);
        }
    }
    
    // 編成しているメンバーを取得
    public BattleCharacterBase GetFormationMember(int memberId)
    {
        return m_FormationMember[memberId];
    }

    // 編成しているメンバーを取得
    public List<BattleCharacterBase> GetFormationMembers()
    {
        // Copies all four slots, nulls included, so edits to the list don't change the formation.
        return new List<BattleCharacterBase>(m_FormationMember);
    }

    // 全員共有可能かチェック
    public bool IsCommonAllMember(BattleCharacterBase owner = null)
    {
        // Empty slots and owner are skipped, so an empty formation returns true.
        for (int cnt = 0; cnt < m_FormationMember.Length; cnt++)
        {
            BattleCharacterBase member = m_FormationMember[cnt];
            if (member == null)
            {
                continue;
            }
            if (owner == member)
            {
                continue;
            }
            if (member.IsCommon == false)
            {
                return false;
            }
        }
        return true;
    }

    // 編成したメンバーが生存しているかチェック
    public bool IsAliveAnyMember(BattleCharacterBase owner = null)
    {
        // Returns true when any slot other than owner holds a member, and false when all the
        // others are empty.
        for (int cnt = 0; cnt < m_FormationMember.Length; cnt++)
        {
            BattleCharacterBase member = m_FormationMember[cnt];
            if (member == null)
            {
                continue;
            }
            if (owner == member)
            {
                continue;
            }
            if (member != null)
            {
                return true;
            }
        }
        return false;
    }
}
