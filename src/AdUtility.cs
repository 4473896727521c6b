/// <summary>
/// A global flag for showing ads; the tests switch it off and restore it.
/// </summary>
public static class AdUtility
{
	// 広告を出すか
	public static bool IsAd = true;
}
