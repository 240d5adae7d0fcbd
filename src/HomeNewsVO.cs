/// <summary>
/// The news of the home screen in the common defines (CommonVO.news; no caller reads a field of it).
/// </summary>
public class HomeNewsVO
{
}
