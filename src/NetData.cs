/// <summary>
/// Empty class with only a parameterless constructor and no fields.
/// </summary>
public class NetData
{
    public NetData() { }
}
