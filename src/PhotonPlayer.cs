/// <summary>
/// Empty placeholder type for a network player.
/// </summary>
public class PhotonPlayer {
}
