/// <summary>
/// Subclass of BaseTenjin that declares nothing of its own, so it acts exactly as its base.
/// </summary>
public class DebugTenjin : BaseTenjin
{
}
