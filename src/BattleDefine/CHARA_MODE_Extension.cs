using UnityEngine;

namespace BattleDefine
{
    /// <summary>
    /// These range checks rely on the declaration order of CHARA_MODE, so reordering or inserting
    /// enum values changes every result here.
    /// </summary>
    public static class CHARA_MODE_Extension
    {
        public static bool IsWait( this CHARA_MODE me )
        {
            return me == CHARA_MODE.WAIT || me == CHARA_MODE.WAIT2;
        }

        /// <summary>
        /// The range is half-open, so THROWN_END itself does not count as thrown.
        /// </summary>
        public static bool IsThrown( this CHARA_MODE me )
        {
            return ( CHARA_MODE.THROWN <= me && me < CHARA_MODE.THROWN_END );
        }

        public static bool IsSuijinDance( this CHARA_MODE me )
        {
            // SUIJINGIRI_DANCE is the lower bound, so the dance modes must stay declared from 1 up
            // to 3.
            return ( CHARA_MODE.SUIJINGIRI_DANCE <= me && me <= CHARA_MODE.SUIJINGIRI_DANCE3 );
        }

        public static bool IsAttack( this CHARA_MODE me )
        {
            // There are four half-open ranges; the end value of each range is excluded, so
            // SKILL_END itself and FINISH are not attacks.
            return ( ( CHARA_MODE.COMMON_ATTACK_START <= me && me < CHARA_MODE.SKILL_START ) ||
                     ( CHARA_MODE.SKILL_START <= me && me < CHARA_MODE.SKILL_END ) ||
                     ( CHARA_MODE.SUPER_SKILL <= me && me < CHARA_MODE.SUPER_SKILL_END ) ||
                     ( CHARA_MODE.SUPER_SKILL_END <= me && me < CHARA_MODE.FINISH ) );
        }

        public static bool IsCommon( this CHARA_MODE me )
        {
            return ( CHARA_MODE.COMMON_START <= me && me < CHARA_MODE.COMMON_END );
        }

        public static bool IsBlowDamage(this CHARA_MODE me)
        {
            // Besides the SIDE_BLOW range, only the two side blows count; other blow-like modes outside
            // the range return false.
            return ( ( CHARA_MODE.SIDE_BLOW <= me && me < CHARA_MODE.SIDE_BLOW_END ) ||
                     me == CHARA_MODE.CIRCLE_SIDE_BLOW ||
                     me == CHARA_MODE.THROW_SIDE_BLOW );
        }

        public static bool IsDash( this CHARA_MODE me )
        {
            return ( CHARA_MODE.DASH_START <= me && me < CHARA_MODE.DASH_END );
        }
    };
}
