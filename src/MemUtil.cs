/*
 * Destroys sprites with their textures, images and components, then clears the caller's reference,
 * and offers two ways to run a garbage collection. The release helpers return quietly on null
 * input. Object.Destroy takes effect at the end of the frame, so the objects still exist until
 * then.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 画像やオブジェクトの解放とメモリ回収
/// </summary>
public static class MemUtil
{
	/// <summary>
	/// スプライトとそのテクスチャを破棄する
	/// </summary>
	public static void SafeReleaseSprite(Sprite a_Sprite)
	{
		if (a_Sprite == null)
		{
			return;
		}
		// The texture is destroyed along with the sprite, so pass only sprites that own their
		// texture; any other sprite or image sharing it loses it too.
		if (a_Sprite.texture != null)
		{
			Object.Destroy(a_Sprite.texture);
		}
		Object.Destroy(a_Sprite);
	}

	/// <summary>
	/// スプライトを破棄して参照を切る
	/// </summary>
	public static void SafeReleaseSprite(ref Sprite a_Sprite)
	{
		SafeReleaseSprite(a_Sprite);
		a_Sprite = null;
	}

	/// <summary>
	/// 配列のスプライトをすべて破棄する
	/// </summary>
	public static void SafeReleaseSprite(Sprite[] a_Sprites)
	{
		if (a_Sprites == null)
		{
			return;
		}
		for (int i = 0; i < a_Sprites.Length; i++)
		{
			SafeReleaseSprite(a_Sprites[i]);
			a_Sprites[i] = null;
		}
	}

	/// <summary>
	/// イメージに付いているスプライトを破棄して外す
	/// </summary>
	public static void SafeReleaseSprite(Image a_Image)
	{
		if (a_Image == null)
		{
			return;
		}
		SafeReleaseSprite(a_Image.sprite);
		a_Image.sprite = null;
	}

	/// <summary>
	/// イメージのスプライトを破棄し、イメージのオブジェクトも破棄する
	/// </summary>
	public static void SafeDestroyImage(ref Image a_Image)
	{
		if (a_Image == null)
		{
			// A destroyed Image compares equal to null in Unity, so the reference is cleared here
			// as well.
			a_Image = null;
			return;
		}
		SafeReleaseSprite(a_Image);
		Object.Destroy(a_Image.gameObject);
		a_Image = null;
	}

	/// <summary>
	/// コンポーネントの付いたオブジェクトを破棄して参照を切る
	/// </summary>
	public static void SafeDestroy<T>(ref T a_Component) where T : Component
	{
		if (a_Component != null)
		{
			Object.Destroy(a_Component.gameObject);
		}
		a_Component = null;
	}

	/// <summary>
	/// GC を走らせる。a_IsUnloadAssets なら使われていないアセットも解放する
	/// </summary>
	public static void Collect(bool a_IsUnloadAssets)
	{
		if (a_IsUnloadAssets)
		{
			// The unload is only started, not awaited, so the collection below may run before it
			// ends; the coroutine overload waits for it.
			Resources.UnloadUnusedAssets();
		}
		System.GC.Collect();
	}

	/// <summary>
	/// 使われていないアセットの解放を待ってから GC を走らせるコルーチン
	/// </summary>
	public static Coroutine Collect(MonoBehaviour a_Owner)
	{
		return a_Owner.StartCoroutine(CoCollect());
	}

	private static IEnumerator CoCollect()
	{
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
