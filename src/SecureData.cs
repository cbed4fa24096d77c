/// <summary>
/// Base class carrying a single public integer version field, which UserData inherits.
/// </summary>
public class SecureData
{
    public int dataVersion;
}
