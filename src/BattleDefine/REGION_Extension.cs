/*
 * Tests whether two REGION flag sets are on one side; player flags on me are checked before enemy
 * flags, and a me with neither kind is friend to nothing.
 */
using UnityEngine;

namespace BattleDefine
{
    public static class REGION_Extension
    {
        public static bool IsFriend( this REGION me, REGION target )
        {
            if( ( me & ( REGION.PLAYER | REGION.PLAYER_GIMMICK ) ) != 0 ) {
                return ( ( target & ( REGION.PLAYER | REGION.PLAYER_GIMMICK ) ) != 0 );
            }
            if( ( me & ( REGION.ENEMY | REGION.ENEMY_GIMMICK ) ) != 0 ) {
                return ( ( target & ( REGION.ENEMY | REGION.ENEMY_GIMMICK ) ) != 0 );
            }

            return false;
        }
    };
}
