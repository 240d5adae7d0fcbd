/// <summary>
/// Adds nothing to BaseUI; it reuses the inherited animator-driven open and close.
/// </summary>
public class CharacterImageLoader : BaseUI
{
}
