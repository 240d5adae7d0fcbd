/// <summary>
/// Value type grouping a specialty number with a type id and an id string, all set by its
/// constructor.
/// </summary>
public struct RequestSpecialtyInfo
{
    public int m_Specialty;
    public string m_TypeId;
    public string m_Id;

    public RequestSpecialtyInfo(int _specialty, string _typeid, string _id)
    {
        this.m_Specialty = _specialty;
        this.m_TypeId = _typeid;
        this.m_Id = _id;
    }
}
