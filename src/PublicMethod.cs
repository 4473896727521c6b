/// <summary>
/// Joins the given strings in order; a null entry counts as empty.
/// </summary>
public static class PublicMethod
{
	public static string StringBuild(params string[] parts)
	{
		return string.Concat(parts);
	}
}
