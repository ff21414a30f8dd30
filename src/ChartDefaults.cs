using System.Drawing;

/// <summary>
/// These are mutable statics shared by every chart in the process. A change made here affects every
/// later reader.
/// </summary>
internal static class ChartDefaults
{
	public static int MinimumZoom = 1;

	public static int MaximumZoom = 30;

	public static Color BorderColor = Color.Black;

	public static Color HeaderColor = Color.Maroon;

	public static Color AccentColor = Color.Orange;

	public static Color BackgroundColor = Color.AliceBlue;

	public static Color ConnectorColor = Color.Olive;

	public static Color SelectionColor = Color.LightSkyBlue;

	public static Color PositiveColor = Color.MediumSeaGreen;

	public static Color TextColor = Color.Black;

	public static Color LinkColor = Color.Teal;

	public static Color WarningColor = Color.DarkOrange;

	public static Color GridColor = Color.Black;

	public static Color ErrorColor = Color.Red;

	public static Color HighlightColor = Color.SteelBlue;

	public static Color MutedColor = Color.Gray;

	public static Color NodeColor = Color.LightCyan;

	public static Color SecondaryTextColor = Color.Gray;

	/// <summary>
	/// The XML element and attribute names are resolved once, when the type is initialised.
	/// </summary>
	public static string RootElement = StringTable.GetString(1336512676);

	public static string ChartElement = StringTable.GetString(1336512696);

	public static string PhotoPathAttribute = StringTable.GetString(1336512649);

	public static string PhotoSpecificationAttribute = StringTable.GetString(1336512665);

	public static string NodesElement = StringTable.GetString(1336512608);

	/// <summary>
	/// The element of one node and the attributes the XML reader compares by these plain names.
	/// </summary>
	public const string CHARTNODE = "node";

	public const string TEXT = "text";

	public const string ID = "id";

	public const string TOOLTIPTEXT = "tooltiptext";

	public const string IMAGE = "image";

	public const string FORMERLYNAME = "formerlyname";

	public const string TAG = "tag";

	/// <summary>
	/// A node's lines are separated by a new line.
	/// </summary>
	public const string NODESEPARATOR = "\n";

	/// <summary>
	/// In CSV content the user's comma substitute is turned back into a comma.
	/// </summary>
	public const string COMMAREPLACECHAR = ",";
}
