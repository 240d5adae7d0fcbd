/*
 * A texture-loading UI reports completion through a flag and a callback.
 */
using UnityEngine;

	// 同じ処理をおおくなるので、キャラクターのインターフェイスにしてしまいます
public interface ILoadAbleUI
{
	// ここはこの用にして下さい。
	// 違う設定を行っていると怒ります（そういったチェック機能保持してないので、結果おかしくなったりすると思います
	bool m_IsLoadCompleted{get;}

	void LoadCompleteCallback(Texture2D tex );
}
