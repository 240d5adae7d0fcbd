/*
 * Holds shared names, relative path formats and helpers for external sound files. It covers the
 * asset folder, the list file and its separator, per-category voice ACB/AWB paths with a {0} slot,
 * and the install folder under persistent data. IsExceptDownLoadDirectory tells whether a path
 * falls under a directory kept out of the first download.
 */
using System.IO;
using UnityEngine;

public class Adx2Const
{
    public static readonly string EXTERNAL_SOUND_FOLDER_NAME = "ExternalSounds";
    public static readonly string EXTERNAL_SOUND_ASSET_PATH = "Assets/" + EXTERNAL_SOUND_FOLDER_NAME;
    public static readonly string EXTERNAL_SOUND_LIST_NAME = "external_sound.list";
    public static readonly string EXTERNAL_SOUND_LIST_SEPARATOR = ",";
    /// <summary>
    /// Two-slot format: string.Format with "base" and "dir" gives "base/dir/", with a trailing
    /// slash.
    /// </summary>
    public static readonly string ADX2_DEFAULT_REMOTE_URL_FORMAT = "{0}/{1}/";
    public static readonly string OUTGAME_VOICE_ACB_FORMAT = "Outgame/outgame_voice_{0}.acb";
    public static readonly string OUTGAME_VOICE_AWB_FORMAT = "Outgame/outgame_voice_{0}.awb";
    public static readonly string BATTLE_VOICE_ACB_FORMAT = "Battle/battle_voice_{0}.acb";
    public static readonly string BATTLE_VOICE_AWB_FORMAT = "Battle/battle_voice_{0}.awb";

    // 初回ダウンロードから除外するディレクトリ
    private static readonly string[] EXCEPT_FIRST_DOWNLOAD_DIRECTORIES = new string[] { "Adv", "Outgame" };

    public static readonly string EXTENSION_ACB = ".acb";
    public static readonly string EXTENSION_AWB = ".awb";
    public static readonly string ADV_SOUND_FOLDER_NAME = "Adv";

    /// <summary>
    /// サウンドの種類
    /// </summary>
    public enum CATEGORY
    {
        BGM,
        SE,
        VOICE,
        MAX,
    }

    /// <summary>
    /// 外部サウンドのインストール先パスの取得
    /// </summary>
    /// <returns></returns>
    public static string GetLocalInstallPath()
    {
        string path = Path.Combine(Application.persistentDataPath, EXTERNAL_SOUND_FOLDER_NAME);
        // Path.Combine joins with the platform separator, which is a backslash on Windows, so
        // replacing it keeps the returned install path in forward-slash form.
        return path.Replace("\\", "/");
    }

    /// <summary>
    /// 初回ダウンロード対象外のディレクトリかどうか
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static bool IsExceptDownLoadDirectory(string path)
    {
        for (int i = 0; i < EXCEPT_FIRST_DOWNLOAD_DIRECTORIES.Length; ++i)
        {
            // This is a plain substring test anywhere in the path, not a folder match.
            // "Sound/Outgame/x.acb" matches, and so does any path that merely contains "Adv".
            if (path.Contains(EXCEPT_FIRST_DOWNLOAD_DIRECTORIES[i]))
            {
                return true;
            }
        }
        return false;
    }
}
