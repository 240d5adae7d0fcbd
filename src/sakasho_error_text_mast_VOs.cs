/*
 * Asset holding platform SDK error rows, loaded from Resources by
 * internal_sakasho_error_text_Proxy.
 */
using System.Collections.Generic;
using UnityEngine;

public class sakasho_error_text_mast_VOs : ScriptableObject
{
	public List<sakasho_error_text_mast_VO> elements = new List<sakasho_error_text_mast_VO>();
}
