/// <summary>
/// A public, mutable base address for server requests, ending with a slash.
/// </summary>
public static class ServerExamination
{
	// サーバーの設定: このマシン
	public static string BaseURL = "http://localhost/";
}
