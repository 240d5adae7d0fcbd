using System;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Loads the game's assets (master tables, prefabs, images, scripts) by kind and id. An asset is in its own bundle in the
/// kind's folder of the bundle list (AssetBundleManager), named as the asset in lower case; an asset that the list does not
/// name, or every asset when the manager runs on the app's own assets, comes from Resources/{folder}/{name}.
/// Every callback gets null when the asset cannot be had.
/// </summary>
public static class ResourceUtil
{
	private const string DIR_MASTER = "master";
	private const string DIR_UI = "ui";
	private const string DIR_BATTLE = "battle";
	private const string DIR_BATTLE_EFFECT = "battle_effect";
	private const string DIR_BATTLE_ENEMY = "battle_enemy";
	private const string DIR_BATTLE_GIMMICK = "battle_gimmick";
	private const string DIR_BATTLE_EXTRA_UI = "battle_extra_ui";
	private const string DIR_ADVENTURE = "adventure";
	private const string DIR_ADVENTURE_SCRIPT = "adventure_script";
	private const string DIR_BG = "bg";
	private const string DIR_CHARACTER = "character";
	private const string DIR_COSTUME = "costume";
	private const string DIR_ARCHIVE = "archive";
	private const string DIR_ITEM_ICON = "item_icon";
	private const string DIR_ITEM_OMAKE = "item_omake";
	private const string DIR_CHARA_ICON = "chara_icon";
	private const string DIR_CHARA_FACE = "chara_face";
	private const string DIR_CHARA_BUSTUP = "chara_bustup";
	private const string DIR_CHARA_POSE = "chara_pose";
	private const string DIR_CHARA_CUTIN = "chara_cutin";
	private const string DIR_MINI_CHARA = "mini_chara";
	private const string DIR_REQUEST_TYPE = "request_type";
	private const string DIR_TUTORIAL = "tutorial";
	private const string DIR_ACCESSORY_ICON = "accessory_icon";

	/// <summary>
	/// The asset of name in the folder dir: from its bundle when the bundle list names it, else from Resources.
	/// The bundle is let go once the asset is out of it (the asset stays), unless isKeep asks to keep it loaded for the
	/// next loads.
	/// </summary>
	private static void LoadAsset<T>(string dir, string name, Action<T> callback, bool isKeep = false) where T : Object
	{
		string bundle = name.ToLowerInvariant();
		string asset = Path.GetFileName(name);
		AssetBundleManager manager = SA.m_AssetBundleManager;
		if (manager == null || manager.LoadMode == AssetBundleManager.enLoadMode.LOCAL_ASSET || !manager.mfIsAssetBundleInList(dir, bundle))
		{
			callback(Resources.Load<T>(dir + "/" + name));
			return;
		}
		manager.mfLoadAssetBundle(dir, bundle, (AssetBundle ab) =>
		{
			T loaded = ab != null ? ab.LoadAsset<T>(asset) : null;
			if (!isKeep)
			{
				manager.mfUnLoadAssetBundle(dir, bundle);
			}
			callback(loaded);
		});
	}

	private static void LoadNamed<T>(string dir, string name, Action<string, T> callback, bool isKeep = false) where T : Object
	{
		LoadAsset<T>(dir, name, (T asset) => callback(name, asset), isKeep);
	}

	private static void UnLoad(string dir, string name)
	{
		if (SA.m_AssetBundleManager != null)
		{
			SA.m_AssetBundleManager.mfUnLoadAssetBundle(dir, name.ToLowerInvariant(), true);
		}
	}

	// ---- master tables ----

	public static void LoadExcelMasterAny<T>(string name, Action<T> callback) where T : Object
	{
		LoadAsset<T>(DIR_MASTER, name, callback);
	}

	// ---- prefabs ----

	public static void LoadUIPrefab(string name, Action<GameObject> callback)
	{
		LoadAsset<GameObject>(DIR_UI, name, callback);
	}

	public static void LoadBattlePrefab(string name, Action<string, GameObject> callback, bool isKeep = false)
	{
		LoadNamed<GameObject>(DIR_BATTLE, name, callback, isKeep);
	}

	public static void UnLoadBattlePrefab(string name)
	{
		UnLoad(DIR_BATTLE, name);
	}

	public static void LoadBattleEffectPrefab(string name, Action<string, GameObject> callback, bool isKeep = false)
	{
		LoadNamed<GameObject>(DIR_BATTLE_EFFECT, name, callback, isKeep);
	}

	public static void LoadBattleEnemyImagePrefab(string anime_id, Action<GameObject> callback)
	{
		LoadAsset<GameObject>(DIR_BATTLE_ENEMY, anime_id, callback);
	}

	public static void LoadBattleGimmickPrefab(string anime_id, Action<GameObject> callback)
	{
		LoadAsset<GameObject>(DIR_BATTLE_GIMMICK, anime_id, callback);
	}

	public static void LoadBattleExtraUIPrefab(string chara_id, Action<GameObject> callback)
	{
		LoadAsset<GameObject>(DIR_BATTLE_EXTRA_UI, chara_id, callback);
	}

	public static void LoadCharaCutin(string chara_id, Action<GameObject> callback)
	{
		LoadAsset<GameObject>(DIR_CHARA_CUTIN, chara_id, callback);
	}

	public static void LoadAdventurePrefab(string name, Action<string, GameObject> callback, bool isKeep = false)
	{
		LoadNamed<GameObject>(DIR_ADVENTURE, name, callback, isKeep);
	}

	public static void UnLoadAdventurePrefab(string name)
	{
		UnLoad(DIR_ADVENTURE, name);
	}

	public static void LoadArchivePrefab(string name, Action<string, GameObject> callback)
	{
		LoadNamed<GameObject>(DIR_ARCHIVE, name, callback);
	}

	public static void UnLoadArchivePrefab()
	{
		UnLoad(DIR_ARCHIVE, "ArchiveUI");
	}

	/// <summary>The mini character's prefab; it is also kept by the mini character pool when there is one.</summary>
	public static void LoadMiniChara(string chara_id, Action<GameObject> callback = null)
	{
		LoadAsset<GameObject>(DIR_MINI_CHARA, chara_id, (GameObject prefab) =>
		{
			if (prefab != null && MiniCharaManagerCtrl.Instance != null)
			{
				MiniCharaManagerCtrl.Instance.Cache(chara_id, prefab);
			}
			if (callback != null)
			{
				// The manager (when there is one) lends it, and takes it back at Return/ReturnAll.
				callback(prefab == null ? null : MiniCharaManagerCtrl.Instance != null ? MiniCharaManagerCtrl.Instance.Request(chara_id) : Object.Instantiate(prefab));
			}
		});
	}

	/// <summary>The mini character of that file in the character's folder, lent as LoadMiniChara's is (the caller returns it to the pool).</summary>
	public static void LoadMiniCharaLightByIdAndFileName(string chara_id, string fileName, Action<GameObject> callback)
	{
		LoadMiniChara(chara_id + "/" + fileName, callback);
	}

	// ---- images ----

	public static void LoadBackground(string bg_id, Action<Sprite> callback, bool isKeep = false)
	{
		LoadAsset<Sprite>(DIR_BG, bg_id, callback, isKeep);
	}

	/// <summary>
	/// The item's icon (the one named {item_id}{suffix} when a suffix is given); with showWhiteTexture a missing icon comes
	/// as a plain white sprite instead of null.
	/// </summary>
	public static void LoadItemIconSprite(string item_id, Action<Sprite> callback, string suffix = "", bool showWhiteTexture = false)
	{
		LoadAsset<Sprite>(DIR_ITEM_ICON, item_id + suffix, (Sprite sprite) =>
		{
			if (sprite == null && showWhiteTexture)
			{
				Texture2D white = Texture2D.whiteTexture;
				sprite = Sprite.Create(white, new Rect(0, 0, white.width, white.height), new Vector2(0.5f, 0.5f));
			}
			callback(sprite);
		});
	}

	public static void LoadItemOmakeSprite(int group_key, Action<Sprite> callback, bool isKeep = false)
	{
		LoadAsset<Sprite>(DIR_ITEM_OMAKE, group_key.ToString(), callback, isKeep);
	}

	public static void LoadCharaIconSprite(string chara_id, Action<Sprite> callback, bool isKeep)
	{
		LoadAsset<Sprite>(DIR_CHARA_ICON, chara_id, callback, isKeep);
	}

	public static void LoadCharaFaceImage(string chara_id, string costume_id, Action<Texture2D> callback)
	{
		LoadAsset<Texture2D>(DIR_CHARA_FACE, string.IsNullOrEmpty(costume_id) ? chara_id : costume_id, callback);
	}

	public static void LoadBustupCharaImage(string chara_id, Action<Texture2D> callback)
	{
		LoadBustupCharaImage(chara_id, chara_id, callback);
	}

	/// <summary>The character's bust-up picture of image_id (its costume's, or its own id's).</summary>
	public static void LoadBustupCharaImage(string chara_id, string image_id, Action<Texture2D> callback)
	{
		LoadAsset<Texture2D>(DIR_CHARA_BUSTUP, image_id, callback);
	}

	public static void LoadCharaPoseImage(string chara_id, Action<Texture2D> callback)
	{
		LoadAsset<Texture2D>(DIR_CHARA_POSE, chara_id, callback);
	}

	public static void LoadCutinCharaImage(string chara_id, Action<Texture2D> callback)
	{
		LoadAsset<Texture2D>(DIR_CHARA_CUTIN, chara_id + "_image", callback);
	}

	public static void LoadAccessoryBattleIconImage(string battle_icon_id, Action<Sprite> callback)
	{
		LoadAsset<Sprite>(DIR_ACCESSORY_ICON, battle_icon_id, callback);
	}

	public static void LoadRequestTypeImageInList(string request_type_id, Action<Texture2D> callback)
	{
		LoadAsset<Texture2D>(DIR_REQUEST_TYPE + "/list", request_type_id, callback);
	}

	public static void LoadRequestTypeImageInSlot(string request_type_id, Action<Texture2D> callback)
	{
		LoadAsset<Texture2D>(DIR_REQUEST_TYPE + "/slot", request_type_id, callback);
	}

	public static void LoadTutorialImage(string name, Action<Sprite> callback)
	{
		LoadAsset<Sprite>(DIR_TUTORIAL, name, callback);
	}

	/// <summary>A server image kept on this device (AssetBundleManager.cbDownloadServerAsset_Server), or null when it is not.</summary>
	public static void LoadServerAssetImage(string url, string fileName, string dir, Action<Texture2D> callback)
	{
		string path = dir + "/" + fileName;
		if (!LocalFileManager.Exists(path))
		{
			callback(null);
			return;
		}
		Texture2D texture = new Texture2D(2, 2);
		callback(texture.LoadImage(File.ReadAllBytes(LocalFileManager.getFilePath(path))) ? texture : null);
	}

	// ---- story scenes and characters' motion data ----

	public static void LoadAdventureScript(string scenario_id, Action<TextAsset> callback)
	{
		LoadAsset<TextAsset>(DIR_ADVENTURE_SCRIPT, scenario_id, callback);
	}

	public static void LoadAdventureBg(string name, Action<string, Texture2D> callback)
	{
		LoadNamed<Texture2D>(DIR_BG, name, callback);
	}

	public static void LoadAdventureChar(string name, Action<string, Texture2D> callback)
	{
		LoadNamed<Texture2D>(DIR_CHARACTER, name, callback);
	}

	public static void LoadAdventurePSB(string name, Action<string, TextAsset> callback)
	{
		LoadNamed<TextAsset>(DIR_COSTUME, name, callback);
	}

	public static void LoadPSB(string name, Action<TextAsset> callback)
	{
		LoadAsset<TextAsset>(DIR_COSTUME, name, callback);
	}

	// ---- battle field ----

	/// <summary>Hands the battle field's navigation scene name on (the caller loads the scene by it).</summary>
	public static void LoadNavMeshScene(string name, Action<string> callback)
	{
		callback(name);
	}

	/// <summary>
	/// Points the renderers' materials below obj at the shaders of this build of the same name (a bundle's materials
	/// carry copies of the shaders of the build that made them).
	/// </summary>
	public static void mfReSetSpineShader(GameObject obj)
	{
		foreach (Renderer renderer in obj.GetComponentsInChildren<Renderer>(true))
		{
			foreach (Material material in renderer.sharedMaterials)
			{
				if (material != null && material.shader != null)
				{
					Shader shader = Shader.Find(material.shader.name);
					if (shader != null)
					{
						material.shader = shader;
					}
				}
			}
		}
	}
}
