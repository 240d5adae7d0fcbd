/*
 * ScriptableObject asset holding exchange_mast_VO rows in elements, initially empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class exchange_mast_VOs : ScriptableObject
{
	public List<exchange_mast_VO> elements = new List<exchange_mast_VO>();
}
