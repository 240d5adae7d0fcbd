/*
 * A row type with no fields, and the asset list of those rows that user_mast_Proxy loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class user_mast_VO
{
}

public class user_mast_VOs : ScriptableObject
{
	public List<user_mast_VO> elements = new List<user_mast_VO>();
}
