/*
 * Holds a fixed-length array of records, each an id, a file name and a long update time. The count
 * constructor fills every slot with an empty record, and Add later overwrites slots by index. The
 * array length never changes after construction.
 */
using System;

/// <summary>
/// ローカルサーバーアセットデータ
/// </summary>
public class LocalServerAssetData
{
    /// <summary>
    /// ローカルサーバーアセットデータ小
    /// </summary>
    [Serializable]
    public class LocalServerAssetSmallData
    {
        public string id = string.Empty;
        public string fileName = string.Empty;
        public long lastUpdateTime;

        public LocalServerAssetSmallData(string a_id, string a_fileName, long a_lastUpdateTime)
        {
            id = a_id;
            fileName = a_fileName;
            lastUpdateTime = a_lastUpdateTime;
        }
    }

    public LocalServerAssetSmallData[] datas;

    //--------------------------------------------------------------------------
    // コンストラクタ
    //--------------------------------------------------------------------------
    public LocalServerAssetData(int count)
    {
        //生成
        datas = new LocalServerAssetSmallData[count];

        //セット
        for (int i = 0; i < datas.Length; i++)
        {
            datas[i] = new LocalServerAssetSmallData(string.Empty, string.Empty, 0L);
        }

    }

    //---------------------------------------------------
    // コンストラクタ
    //---------------------------------------------------
    public LocalServerAssetData(LocalServerAssetSmallData[] a_datas)
    {
        // Keeps the caller's array reference itself, so later writes through Add are seen by
        // whoever else holds that array.
        datas = a_datas;
    }

    public void Add(int count, string a_id, string a_fileName, long a_lastUpdateTime)
    {
        // count is a slot index, not a length. It must lie between 0 and datas.Length-1, or the
        // array access throws IndexOutOfRangeException.
        datas[count] = new LocalServerAssetSmallData(a_id, a_fileName, a_lastUpdateTime);
    }
}
