/*
 * Character status codes with explicit int values, from None at 0 to Party at 3.
 */
using UnityEngine;

// キャラクターステータス
public enum CharacterStatusType : int
{
    None = 0,
    Equip = 1,
    Request = 2,
    Party = 3,
}
