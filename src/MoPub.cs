/// <summary>
/// Empty class inheriting from MoPubAndroid, adding no members of its own.
/// </summary>
public class MoPub : MoPubAndroid
{

}
