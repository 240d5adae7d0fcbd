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
        /// The range is half-open, so THROWN2 itself does not count as thrown.
        /// </summary>
        public static bool IsThrown( this CHARA_MODE me )
        {
            return ( CHARA_MODE.THROWN <= me && me < CHARA_MODE.THROWN2 );
        }

        public static bool IsSuijinDance( this CHARA_MODE me )
        {
            // SUIJIN_DANCE3 is the lower bound, so the dance modes must stay declared from 3 down
            // to 1.
            return ( CHARA_MODE.SUIJIN_DANCE3 <= me && me <= CHARA_MODE.SUIJIN_DANCE1 );
        }

        public static bool IsAttack( this CHARA_MODE me )
        {
            // There are four half-open ranges; the end value of each range is excluded, so
            // SP_SKILL itself and AIR_ATTACK_THROW are not attacks.
            return ( ( CHARA_MODE.ATTACK <= me && me < CHARA_MODE.SKILL ) ||
                     ( CHARA_MODE.SKILL <= me && me < CHARA_MODE.SP_SKILL ) ||
                     ( CHARA_MODE.SP_SKILL_1 <= me && me < CHARA_MODE.SP_SKILL_END ) ||
                     ( CHARA_MODE.END_DINAMIC <= me && me < CHARA_MODE.AIR_ATTACK_THROW ) );
        }

        public static bool IsCommon( this CHARA_MODE me )
        {
            return ( CHARA_MODE.DEADLIFT <= me && me < CHARA_MODE.CHARACTER );
        }

        public static bool IsBlowDamage(this CHARA_MODE me)
        {
            // Besides the BLOW range, only the two side blows count; other blow-like modes outside
            // the range return false.
            return ( ( CHARA_MODE.BLOW <= me && me < CHARA_MODE.BLOW2 ) ||
                     me == CHARA_MODE.CIRCLE_SIDE_BLOW ||
                     me == CHARA_MODE.THROW_SIDE_BLOW );
        }

        public static bool IsDash( this CHARA_MODE me )
        {
            return ( CHARA_MODE.DASH_START <= me && me < CHARA_MODE.DASH_ATTACK );
        }
    };
}
