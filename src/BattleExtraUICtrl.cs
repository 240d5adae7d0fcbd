/*
 * Base for battle UI parts whose Init and DisplayUpdate are empty, for subclasses to override.
 */
using UnityEngine;
using UnityEngine.UI;

/// -------------------------------------------------
/// バトル専用UIコントローラー(ベースクラス)
/// -------------------------------------------------
public class BattleExtraUICtrl : MonoBehaviour
{
    public virtual void Init(BattlePlayer a_player)
	{

	}

    public virtual void DisplayUpdate()
    {

    }
}
