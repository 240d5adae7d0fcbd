/// <summary>
/// An empty class with no members, used by the debug chat handler.
/// </summary>
public class PhotonMessageInfo {
}
