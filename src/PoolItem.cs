/// <summary>
/// Wraps a pooled object with a lifespan that starts at OutGameConst.itemPoolLife. IncrementLife
/// raises it only up to that starting value, while DecrementLife lowers it without any limit, so it
/// can go negative.
/// </summary>
public class PoolItem
{
    public PoolItem(object item)
    {
        poolItem = item;
        lifespan = OutGameConst.itemPoolLife;
    }

    public object poolItem {get; private set;}
    public int lifespan { get; private set; }

    /// <summary>
    /// ライフを増やす
    /// </summary>
    public void IncrementLife()
    {
        // Note:限界
        if (lifespan < OutGameConst.itemPoolLife)
        {
            lifespan++;
        }
    }

    /// <summary>
    /// ライフを減らす
    /// </summary>
    public void DecrementLife()
    {
        lifespan--;
    }

    ~PoolItem()
    {
        poolItem = null;
    }
}
