/*
 * Holds a set of renderers and asks the battle's ShaderManager to switch each one's material to a
 * shader type. The renderers come from two Spine objects, from a GameObject's children (inactive
 * ones included), or from a given array.
 */
using UnityEngine;

/// <summary>
/// 描画のシェーダー種別（通常・モノクロ）の切り替え先
/// </summary>
public class BattleEventObjectShader
{
	private Renderer[] m_Renderers = new Renderer[0];

	public void Init(SkeletonAnimation anim, SkeletonAnimation effectAnim)
	{
		// Nulls are filtered out so SetShader sees only real renderers.
		m_Renderers = System.Array.FindAll(new Renderer[] { anim != null ? anim.GetComponent<Renderer>() : null, effectAnim != null ? effectAnim.GetComponent<Renderer>() : null }, x => x != null);
	}

	public void Init(GameObject target)
	{
		Init(target.GetComponentsInChildren<Renderer>(true));
	}

	public void Init(Renderer[] renderers)
	{
		m_Renderers = renderers;
	}

	public void SetShader(BattleDefine.SHADER_TYPE type)
	{
		for (int i = 0; i < m_Renderers.Length; ++i)
		{
			// Renderer.material gives each renderer its own material instance. Nothing happens
			// without the battle controller or its ShaderManager.
			if (m_Renderers[i] != null && m_Renderers[i].material != null && SQ_BattleCtrl.Instance != null && SQ_BattleCtrl.Instance.ShaderManager != null)
			{
				SQ_BattleCtrl.Instance.ShaderManager.SetMonoShader(m_Renderers[i].material, null, type);
			}
		}
	}
}
