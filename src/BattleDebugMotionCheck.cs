/*
 * Holds inspector settings only: animation and effect name pairs, an attack-view flag, an auto
 * flag and a master index range defaulting to -1.
 */
using UnityEngine;

public class BattleDebugMotionCheck : MonoBehaviour 
{
	[System.Serializable]
	struct AnimName
	{
		[SerializeField] public string m_AnimName;
		[SerializeField] public string m_EffectAnimName;
	}
	[SerializeField] AnimName[] m_AnimNames;
	[SerializeField] bool m_IsAttackView = true;
	[SerializeField] bool m_IsAuto = true;
	
	[SerializeField] int m_MasterIndexStart = -1;
	[SerializeField] int m_MasterIndexEnd = -1;
}
