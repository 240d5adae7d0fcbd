/*
 * Retextures an event gacha scene. SetFieldTexture writes four textures into four serialized
 * materials, then assigns those materials to seven mesh renderers. Any other renderer that shares
 * one of these materials also shows the new texture.
 */
using UnityEngine;

public class GachaEventField : MonoBehaviour
{
	[SerializeField]
	private Material m_Bg_1_Mat;

	[SerializeField]
	private Material m_Bg_6_Mat;

	[SerializeField]
	private Material m_Texture_01_Mat;

	[SerializeField]
	private Material m_Tourou_Texture_Mat;

	[SerializeField, Space(20f)]
	private MeshRenderer m_Bg_Sort_Model;

	[SerializeField]
	private MeshRenderer m_Eda_Model;

	[SerializeField]
	private MeshRenderer m_Ground_Petal_Model;

	[SerializeField]
	private MeshRenderer m_Light_Model;

	[SerializeField]
	private MeshRenderer m_PolySurface_Model;

	[SerializeField]
	private MeshRenderer m_Sakura_MeshPart0_Model;

	[SerializeField]
	private MeshRenderer m_Sakura_MeshPart1_Model;

	public void SetFieldTexture(Texture bg1, Texture bg6, Texture texture_01, Texture tourou_texture)
	{
		this.m_Bg_1_Mat.mainTexture = bg1;
		this.m_Bg_6_Mat.mainTexture = bg6;
		this.m_Texture_01_Mat.mainTexture = texture_01;
		this.m_Tourou_Texture_Mat.mainTexture = tourou_texture;
		// Renderers are reassigned only after all four textures are set, so each renderer picks up
		// its final texture.
		this.SetModelTexture();
	}

	private void SetModelTexture()
	{
		this.m_Bg_Sort_Model.material = this.m_Bg_1_Mat;
		// The texture_01 material is shared by four renderers: branch, poly surface and both
		// sakura mesh parts.
		this.m_Eda_Model.material = this.m_Texture_01_Mat;
		this.m_Ground_Petal_Model.material = this.m_Bg_6_Mat;
		this.m_Light_Model.material = this.m_Tourou_Texture_Mat;
		this.m_PolySurface_Model.material = this.m_Texture_01_Mat;
		this.m_Sakura_MeshPart0_Model.material = this.m_Texture_01_Mat;
		this.m_Sakura_MeshPart1_Model.material = this.m_Texture_01_Mat;
	}
}
