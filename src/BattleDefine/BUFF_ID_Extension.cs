/*
 * Extension on BUFF_ID that returns true only for the six speed buffs: add-up and rate-up in the
 * plain, accessory and character groups.
 */
using UnityEngine;

namespace BattleDefine
{
    public static class BUFF_ID_Extension
    {
        public static bool IsSpdBuff( this BUFF_ID me )
        {
            return ( me == BUFF_ID.SPD_ADDUP ||
                     me == BUFF_ID.SPD_RATEUP ||
                     me == BUFF_ID.ACCESSORY_SPD_ADDUP ||
                     me == BUFF_ID.ACCESSORY_SPD_RATEUP ||
                     me == BUFF_ID.CHARACTER_SPD_ADDUP ||
                     me == BUFF_ID.CHARACTER_SPD_RATEUP );
        }
    };
}
