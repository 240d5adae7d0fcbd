/// <summary>
/// Holds a single static connected flag that starts as false.
/// </summary>
public class PhotonNetwork {
    public static bool connected = false;
}
