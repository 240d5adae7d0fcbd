/*
 * Wraps file and directory work under Unity's persistent data folder, which every path helper
 * resolves against by plain string concatenation. It covers deleting files and folders (clearing
 * read-only attributes first), synchronous and asynchronous UTF-8 text reads and writes,
 * asynchronous binary loads into a GameObject or Texture2D, and JSON saves. The asynchronous
 * methods pass the open FileStream as the AsyncState so their completion handlers can end the
 * operation and close the stream before calling the caller's callback. Text reads keep their own
 * buffer per call, while the binary loads share the static buffer.
 */
using UnityEngine;

using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
public class LocalFileManager
{
	#region PROPERTY

	/// <summary>パス</summary>
	public static string basePath {
		// Rebuilt on each access, and it ends in a slash so names can be appended directly.
		get {
			string str = Application.persistentDataPath + "/";
			return str;
		}
	}

	#endregion



    #region PUBLIC

    /// <summary>個々のファイルパスを取得</summary>
    public static string getFilePath(string fileName)
    {
        // No separator is added, so "save.txt" becomes persistentDataPath + "/save.txt", and a
        // name with subfolders must already contain its own slashes.
        return basePath + fileName;
    }

    /// <summary>セーブファイルが存在するかチェック</summary>
    public static bool Exists(string fileName)
    {
		return File.Exists (getFilePath (fileName));
    }

    /// <summary>削除</summary>
    public static void Delete(string fileName)
    {
        // A missing file returns quietly instead of throwing.
        if (!Exists(fileName))
        {
            return;
        }
        File.Delete(getFilePath(fileName));
    }

	public static void DeletePath(string path, string fileName)
	{
		// The result is basePath + path + "/" + fileName, so ("data", "a.json") gives
		// persistentDataPath + "/data/a.json".
		string path_temp = getFilePath (path);
		path_temp += "/"+fileName;
		if (!File.Exists(path_temp))
		{
			return;
		}
		// A failed delete is only logged, so callers get no exception.
		try
		{
			File.Delete(path_temp);
		}
		catch
		{
			new BaseDebug().Log ("File Delete Error -> Pass:"+path_temp);
		}
	}

	public static bool DirectoryExists(string sDirectoryName)
	{
		return Directory.Exists (getFilePath (sDirectoryName));
	}

	public static void DirectoryMake(string sDirectoryName)
	{
		Directory.CreateDirectory (getFilePath (sDirectoryName));
	}

	public static void DirectoryDelete(string sDirectoryName)
	{
		// A missing directory makes this a no-op.
		if (DirectoryExists (sDirectoryName)) {
			// このフォルダ以下のすべてのファイル、フォルダの属性を削除
			DirectoryInfo dirInfo = new DirectoryInfo (getFilePath (sDirectoryName));
			// Read-only flags are cleared over the whole tree first so the recursive deletes below
			// can remove those entries.
			DirectoryAttributeClear (dirInfo);

			// 直下のフォルダを削除
			DirectoryInfo[] subDirs = dirInfo.GetDirectories ("*", SearchOption.TopDirectoryOnly);
			// Only the immediate children are listed, but each Delete(true) removes its own
			// subtree.
			foreach (DirectoryInfo subDir in subDirs)
				subDir.Delete (true);

			// 最後にこのフォルダを削除する
			dirInfo.Delete (true);
		}
	}

	// ディレクトリ以下のすべてのファイル、フォルダの属性を削除
	static void DirectoryAttributeClear (DirectoryInfo dirInfo) {
		// Setting Normal replaces every other attribute too, not just the read-only bit.
		if (((dirInfo.Attributes)& FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
			dirInfo.Attributes = FileAttributes.Normal;

		foreach (FileInfo fileInfo in dirInfo.GetFiles()) {
			if (((fileInfo.Attributes)& FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				fileInfo.Attributes = FileAttributes.Normal;
		}

		// Recursion follows the folder depth, one call per subdirectory.
		foreach (DirectoryInfo subDirInfo in dirInfo.GetDirectories()) {
			DirectoryAttributeClear (subDirInfo);
		}
	}


    #endregion

    #region 文字列

    /// <summary>テキストを書き込む</summary>
    public static void WriteText(string fileName, string text)
    {
        // CreateText truncates any existing file and writes UTF-8.
        StreamWriter sw = File.CreateText(getFilePath(fileName));
        sw.Write(text);
        sw.Close();
    }

    /// <summary>テキストをアシンク書き込む</summary>
    public static void WriteTextAsync(string fileName, string text, System.Action callback)
    {
        // FileMode.Create truncates the file, and the final true asks for asynchronous I/O.
        // WriteCallback closes the stream.
        FileStream fs = new FileStream(getFilePath(fileName), FileMode.Create, FileAccess.Write, FileShare.Write, STREAM_BUFF_SIZE, true);

        m_streamByte.Initialize();
		byte[] textBytes = System.Text.Encoding.UTF8.GetBytes(text);

	    // The stream is passed as the state so WriteCallback can reach it. The byte array is built
	    // before the write starts.
	    fs.BeginWrite(textBytes, 0, textBytes.Length, new System.AsyncCallback(result => WriteCallback(result, callback)), fs);
    }

	/// <summary>バイト列をアシンク書き込む</summary>
	public static void WriteByteAsync(string fileName, byte[] bytes, System.Action callback)
	{
		FileStream fs = new FileStream(getFilePath(fileName), FileMode.Create, FileAccess.Write, FileShare.Write, STREAM_BUFF_SIZE, true);

		m_streamByte.Initialize();

		fs.BeginWrite(bytes, 0, bytes.Length, new System.AsyncCallback(result => WriteCallback(result, callback)), fs);
	}

	private static void WriteCallback(System.IAsyncResult result, System.Action callback)
	{
		FileStream fs = (FileStream)result.AsyncState;

		// An exception from EndWrite stops the method before Close and the callback run.
		fs.EndWrite(result);
		fs.Close();

		callback();
	}

    /// <summary>テキストを読み込む</summary>
	public static string ReadText(string fileName)
	{
		// A missing file yields an empty string, the same as an empty file.
		if( !Exists( fileName ) )
		{
			return string.Empty;
		}
		StreamReader sr = File.OpenText(getFilePath (fileName));
		string nextLine = sr.ReadToEnd();
		sr.Close ();
		return nextLine;
	}

    /// <summary>テキストをアシンク読み込む</summary>
    public static void ReadTextAsync(string fileName, System.Action<string> callback)
    {
        if (!Exists(fileName))
		{
			// For a missing file the callback runs immediately, on the caller's thread.
			callback (string.Empty);
            return;
        }
        // Each call owns its buffer, decoder and builder, so overlapping reads do not mix their
        // data.
        byte[] streamByte = new byte[STREAM_BUFF_SIZE];
        StringBuilder readText = new StringBuilder();
        Decoder readDecoder = Encoding.UTF8.GetDecoder();

		FileStream fs = new FileStream(getFilePath (fileName), FileMode.Open, FileAccess.Read, FileShare.Read, STREAM_BUFF_SIZE, true);
		fs.BeginRead(streamByte, 0, streamByte.Length, new System.AsyncCallback(result => ReadTextCallback(result, streamByte, readDecoder, readText, callback)), fs);
    }

    /// <summary>
    /// Reads the file chunk by chunk by starting a new BeginRead from each completion until EndRead
    /// reports zero bytes.
    /// </summary>
    private static void ReadTextCallback(System.IAsyncResult result, byte[] streamByte, Decoder readDecoder, StringBuilder readText, System.Action<string> callback)
    {
		FileStream fs = (FileStream)result.AsyncState;
        int num = fs.EndRead(result);
        if (num > 0) {
            byte[] buf = new byte[num];
            for (int i = 0; i < num; i++)
            {
                buf[i] = streamByte[i];
            }

            // The Decoder keeps an incomplete multibyte sequence between calls. For example, a
            // three-byte character split across two 4096-byte chunks is emitted with the second
            // chunk instead of being corrupted.
            char[] chars = new char[readDecoder.GetCharCount(buf, 0, num)];
            readDecoder.GetChars(buf, 0, num, chars, 0);
            readText.Append(chars);
            streamByte.Initialize();

            fs.BeginRead(streamByte, 0, streamByte.Length, new System.AsyncCallback(r => ReadTextCallback(r, streamByte, readDecoder, readText, callback)), fs);
        }
        else
        {
            // Zero bytes means end of file, so the accumulated text is delivered once.
            fs.Close();
            callback(readText.ToString());
        }
    }
    #endregion

	#region バイナリ

	public static void mfLoadAssetGameObject(string sAssetName, System.Action <GameObject> callbackLoadFinished)
	{
		if( !Exists( sAssetName ) ){
			// A missing file gives null to the callback, if one was supplied.
			if( callbackLoadFinished != null )callbackLoadFinished(null);
			return ;
		}
		m_readText = string.Empty;
		m_streamByte.Initialize();
		FileStream fs = new FileStream(getFilePath (sAssetName), FileMode.Open, FileAccess.Read, FileShare.Read, STREAM_BUFF_SIZE, true);
		fs.BeginRead(m_streamByte, 0, m_streamByte.Length, new System.AsyncCallback(
			(System.IAsyncResult result) => 
			{
				FileStream file = (FileStream)result.AsyncState;
				file.EndRead(result);
				// The bytes from the first read are not used. The stream is rewound so
				// deserialization starts at the beginning of the file.
				file.Position = 0;
				BinaryFormatter formatter = new BinaryFormatter();
				// The cast throws if the stored object graph is not a GameObject.
				GameObject obj = (GameObject)formatter.Deserialize(file);
				file.Close();
				if( callbackLoadFinished != null )callbackLoadFinished(obj);
			}
		), fs);
	}
	public static void mfLoadAssetTexture2D(string sAssetName, System.Action <Texture2D> callbackLoadFinished)
	{
		if( !Exists( sAssetName ) ){
			if( callbackLoadFinished != null )callbackLoadFinished(null);
			return ;
		}
		m_readText = string.Empty;
		m_streamByte.Initialize();
		FileStream fs = new FileStream(getFilePath (sAssetName), FileMode.Open, FileAccess.Read, FileShare.Read, STREAM_BUFF_SIZE, true);
		fs.BeginRead(m_streamByte, 0, m_streamByte.Length, new System.AsyncCallback(
			(System.IAsyncResult result) => 
			{
				FileStream file = (FileStream)result.AsyncState;
				file.EndRead(result);
				file.Position = 0;
				BinaryReader binaryReader = new BinaryReader(file);
				// Reads the whole file after the rewind. The length is cast to int, which assumes
				// a file under 2 GB.
				byte[] packed_bytes = binaryReader.ReadBytes((int)(binaryReader.BaseStream.Length));
				file.Close();
				binaryReader.Close();
				// LoadImage resizes this zero-sized texture to the decoded image's dimensions.
				Texture2D texture = new Texture2D(0, 0);
				texture.LoadImage(packed_bytes);
				if( callbackLoadFinished != null )callbackLoadFinished(texture);
			}
		), fs);
	}

	public static void mfAssetLoadAny<T>(string sAssetName, System.Action <T> callbackLoadFinished) where T : class
	{
	}
	#endregion

	#region Json
	public static void WriteToJson <T>(T data , string storagePath , string fileName) where T : class 
	{
		string _path = getFilePath (storagePath);

		// For example, ("save", "player") writes to persistentDataPath + "/save/player.json".
		string path = _path+"/"+fileName+".json";

		//儲存先のディレクトリが存在していなければ作成する
		if(!Directory.Exists(_path))
		{
			Directory.CreateDirectory(_path);
		}

		// The true argument pretty-prints the output, which makes the file larger but readable.
		string json = JsonUtility.ToJson(data,true);

		// Any existing file is overwritten.
		System.IO.File.WriteAllText(path,json, System.Text.Encoding.UTF8);
	}

	public static T LoadFromJson <T> (string storagePath, string fileName) where T : class
	{
		try
		{
			// Builds the same layout as WriteToJson, so the two methods round-trip the same
			// storagePath and fileName.
			string path = storagePath + "/" + fileName + ".json";
			string filePath = getFilePath (path);
			// ジェイソンファイルの呼び出し
			string json = System.IO.File.ReadAllText (filePath, System.Text.Encoding.UTF8);

			return JsonUtility.FromJson<T> (json); // パースして T 型のデータに変換して返す
		}
		catch(FileNotFoundException e)
		{
			// A missing file returns null instead of throwing.
			new BaseDebug().Log ("File not Found" + e);
			return null;
		}
		catch
		{
			// Any other failure, including unreadable JSON, also returns null, only with a
			// warning.
			new BaseDebug ().LogWarning ("UnKnown Error WAINING!");
			return null;
		}
	}
	#endregion

	#region PRIVATE
	/// <summary>
	/// Used as the FileStream buffer size and as the size of each read chunk.
	/// </summary>
	private const int STREAM_BUFF_SIZE = 4096;

	/// <summary>
	/// Shared by the binary loaders and the async writers, so concurrent binary loads read into the
	/// same array.
	/// </summary>
	private static byte[] m_streamByte = new byte[STREAM_BUFF_SIZE];
	private static string m_readText = string.Empty;
	#endregion
}
