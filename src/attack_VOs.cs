/*
 * ScriptableObject asset whose elements list holds attack_VO rows, starting out empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class attack_VOs : ScriptableObject
{
	public List<attack_VO> elements = new List<attack_VO>();
}
