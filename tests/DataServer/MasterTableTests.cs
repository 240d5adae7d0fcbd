/*
 * Builds master table bundles in the CDN folder and lists them in AssetList.json. It then has
 * AssetBundleManager take that asset version, loads a table proxy and checks its lookups. Every
 * test follows the same order: PutBundle and PutList, then mfUpdateAssetVersion, then a wait for
 * mfIsStandby, then mfLoadAsync and a wait for mfIsLoadFinish. This way the proxy reads the bundle
 * the manager has just fetched.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// A master table comes out of its asset bundle on the CDN through ResourceUtil, and its proxy answers lookups.
/// </summary>
public class MasterTableTests
{
	/// <summary>
	/// The first row has a kana reading and two costumes separated by a comma. The second row has
	/// no chara_kana and a single costume.
	/// </summary>
	const string CharaMast = "{\"elements\":[" +
		"{\"chara_id\":\"c00010\",\"chara_name\":\"first\",\"chara_kana\":\"fa\",\"costume_id\":\"cos01,cos02\"}," +
		"{\"chara_id\":\"c00020\",\"chara_name\":\"second\",\"costume_id\":\"cos03\"}]}";

	[Fact]
	public void CharaVoiceMasterAnswersNoVoiceWhenNoneOfTheIdsIsTheCharacters()
	{
		using var host = new DataServerHost();
		host.PutBundle("master", "chara_voice_mast_vos", ("chara_voice_mast_VOs.json", "{\"elements\":[{\"chara_id\":\"c00010\",\"voice_id\":\"v01\",\"trust_level\":1}]}"));
		host.PutList("{\"_sAssetVersionName\":\"v1\",\"_lAssetBundleDirLists\":[{\"_sDirName\":\"master\",\"_sHashCode\":\"h1\",\"_sInFiles\":[\"chara_voice_mast_vos\"]}]}");
		SA.m_AssetBundleManager.mfUpdateAssetVersion();
		Assert.True(EngineHost.RunUntil(() => SA.m_AssetBundleManager.mfIsStandby(), 3000));

		chara_voice_mast_Proxy.mfLoadAsync();
		Assert.True(EngineHost.RunUntil(chara_voice_mast_Proxy.mfIsLoadFinish, 3000));

		// The only row is for voice v01 at trust level 1. Asking at level 5 with only v02 allowed
		// matches nothing, so the answer is null.
		Assert.Null(chara_voice_mast_Proxy.Get_chara_voice_mast_VO_From_TrustLevel("c00010", 5, new[] { "v02" }));
	}

	[Fact]
	public void CharaMasterLoadsFromItsBundleAndAnswersLookups()
	{
		using var host = new DataServerHost();
		host.PutBundle("master", "chara_mast_vos", ("chara_mast_VOs.json", CharaMast));
		host.PutList("{\"_sAssetVersionName\":\"v1\",\"_lAssetBundleDirLists\":[{\"_sDirName\":\"master\",\"_sHashCode\":\"h1\",\"_sInFiles\":[\"chara_mast_vos\"]}]}");
		SA.m_AssetBundleManager.mfUpdateAssetVersion();
		Assert.True(EngineHost.RunUntil(() => SA.m_AssetBundleManager.mfIsStandby(), 3000));

		chara_mast_Proxy.mfLoadAsync();
		Assert.True(EngineHost.RunUntil(chara_mast_Proxy.mfIsLoadFinish, 3000));

		Assert.Equal("second", chara_mast_Proxy.Get_chara_mast_VO_From_chara_id("c00020").chara_name);
		// cos02 is the second entry of "cos01,cos02", so the lookup finds the character by one
		// item of the comma list.
		Assert.Equal("c00010", chara_mast_Proxy.Get_chara_mast_VOd_From_cos_id("cos02").chara_id);
		Assert.Null(chara_mast_Proxy.Get_chara_mast_VO_From_chara_id("c99999"));
		// Each name's ruby reading is its kana.
		Assert.Equal("<r=fa>first</r>", chara_mast_Proxy.Get_chara_mast_VO_From_chara_id("c00010").chara_rubi_name);
	}
}
