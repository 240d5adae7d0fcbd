/*
 * Asset holding error text rows, loaded from Resources by internal_app_error_text_Proxy.
 */
using System.Collections.Generic;
using UnityEngine;

public class app_error_text_mast_VOs : ScriptableObject
{
	public List<app_error_text_mast_VO> elements = new List<app_error_text_mast_VO>();
}
