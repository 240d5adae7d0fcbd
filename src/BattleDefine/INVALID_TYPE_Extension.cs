/*
 * Extension on INVALID_TYPE that is true only for NON and SUPER_ARMER.
 */
using UnityEngine;

namespace BattleDefine
{
    public static class INVALID_TYPE_Extension
    {
        public static bool IsDashInvalidEnd( this INVALID_TYPE me )
        {
            return ( me == INVALID_TYPE.NON || me == INVALID_TYPE.SUPER_ARMER );
        }
    };
}
