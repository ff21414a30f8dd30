/// <summary>
/// The code names its strings by numeric ids. Each id gives an opaque key made from the id alone,
/// a letter and its digits, so that it is a valid XML name and resource name.
/// </summary>
internal static class StringTable
{
	public static string GetString(int id)
	{
		return "k" + id.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}
}
