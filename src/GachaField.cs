/*
 * Retextures the standard gacha scene. SetFieldTexture writes eight textures into eight serialized
 * materials and then calls SetModelTexture. SetModelTexture assigns six of those materials to the
 * six mesh renderers and passes each renderer's GameObject to ResourceUtil.mfReSetSpineShader.
 * Because of this order, each of those calls runs after every material has been assigned.
 */
using UnityEngine;

public class GachaField : MonoBehaviour
{
	[SerializeField]
	private Material m_Background_Mat;

	[SerializeField]
	private Material m_Mt_Background_Mat;

	[SerializeField]
	private Material m_Eda_Mat;

	[SerializeField]
	private Material m_Mt_Ground_Petal_Mat;

	[SerializeField]
	private Material m_Mt_Light_Mat;

	[SerializeField]
	private Material m_Mt_Light_01_Mat;

	[SerializeField]
	private Material m_Mt_SAKURA_Mat;

	[SerializeField]
	private Material m_Texture_01_Mat;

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
	private MeshRenderer m_Sakura_Model;

	public void SetFieldTexture(Texture background, Texture mt_Background, Texture eda, Texture mt_Ground_Petal, Texture mt_Light, Texture mt_Light_01, Texture mt_SAKURA, Texture texture_01)
	{
		this.m_Background_Mat.mainTexture = background;
		this.m_Mt_Background_Mat.mainTexture = mt_Background;
		this.m_Eda_Mat.mainTexture = eda;
		this.m_Mt_Ground_Petal_Mat.mainTexture = mt_Ground_Petal;
		this.m_Mt_Light_Mat.mainTexture = mt_Light;
		this.m_Mt_Light_01_Mat.mainTexture = mt_Light_01;
		this.m_Mt_SAKURA_Mat.mainTexture = mt_SAKURA;
		this.m_Texture_01_Mat.mainTexture = texture_01;
		// Must run after the texture writes above, so that the renderers and the shader reset see
		// the new textures.
		this.SetModelTexture();
	}

	/// <summary>
	/// The poly surface uses m_Texture_01_Mat and the sakura mesh uses m_Mt_SAKURA_Mat.
	/// </summary>
	private void SetModelTexture()
	{
		this.m_Bg_Sort_Model.material = this.m_Background_Mat;
		this.m_Eda_Model.material = this.m_Eda_Mat;
		this.m_Ground_Petal_Model.material = this.m_Mt_Ground_Petal_Mat;
		this.m_Light_Model.material = this.m_Mt_Light_Mat;
		this.m_PolySurface_Model.material = this.m_Texture_01_Mat;
		this.m_Sakura_Model.material = this.m_Mt_SAKURA_Mat;
		// All six renderer objects are passed to ResourceUtil.mfReSetSpineShader, and this happens
		// only after every assignment above is done.
		ResourceUtil.mfReSetSpineShader(this.m_Bg_Sort_Model.gameObject);
		ResourceUtil.mfReSetSpineShader(this.m_Eda_Model.gameObject);
		ResourceUtil.mfReSetSpineShader(this.m_Ground_Petal_Model.gameObject);
		ResourceUtil.mfReSetSpineShader(this.m_Light_Model.gameObject);
		ResourceUtil.mfReSetSpineShader(this.m_PolySurface_Model.gameObject);
		ResourceUtil.mfReSetSpineShader(this.m_Sakura_Model.gameObject);
	}
}
