/*
 * ScriptableObject asset holding chain_VO rows in its elements list, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class chain_VOs : ScriptableObject
{
	public List<chain_VO> elements = new List<chain_VO>();
}
