/*
 * Shared enums, column-name constants and event delegates for the hierarchy chart: alignment,
 * backgrounds, borders, brushes, layout, connectors, data sources, drill-down, gradients,
 * hatching, orientation, photo lookup and search. System.Drawing is imported for the Rectangle and
 * Graphics in the paint delegate.
 */
using System.Drawing;

namespace ZenviZo.Hierarchy
{
public enum AlignHorizontalType
{
	Left = 0,
	Middle = 1,
	Right = 2,
}

public enum AlignVerticalType
{
	Top = 0,
	Middle = 1,
	Bottom = 2,
}

/// <summary>
/// None is 0 here but 3 in BackgroundType, so code must not assume that "none" is zero in both
/// enums.
/// </summary>
public enum BackgroundTemplate
{
	None = 0,
	Abstract = 1,
	BlueFlowers = 2,
	DarkGreen = 3,
	GoldFlowers = 4,
	GoldTop = 5,
	GrayVerticals = 6,
	GreenGrid = 7,
	GreenWall = 8,
	LightCircles = 9,
	SquidFingers = 10,
	YellowBricks = 11,
}

public enum BackgroundType
{
	Brush = 0,
	Image = 1,
	Stock = 2,
	None = 3,
}

/// <summary>
/// The combined styles are sums of the single-edge values: Raised 5 = RaisedOuter 1 + RaisedInner
/// 4, Etched 6 = 2 + 4, Bump 9 = 1 + 8, Sunken 10 = SunkenOuter 2 + SunkenInner 8, and Flat 16394 =
/// 16384 + 10.
/// </summary>
public enum Border3DStyleType
{
	RaisedOuter = 1,
	SunkenOuter = 2,
	RaisedInner = 4,
	Raised = 5,
	Etched = 6,
	SunkenInner = 8,
	Bump = 9,
	Sunken = 10,
	Adjust = 8192,
	Flat = 16394,
}

/// <summary>
/// None comes last, at 7, so a default of 0 means a solid rectangle and not no border.
/// </summary>
public enum BorderShapeType
{
	SolidRectangle = 0,
	DashedRectangle = 1,
	DottedRectangle = 2,
	Rectangle3D = 3,
	GradientRectangle = 4,
	RoundedRectangle = 5,
	Circle = 6,
	None = 7,
}

public enum BrushType
{
	SolidBrush = 0,
	LinearGradientBrush = 1,
	CircularGradientBrush = 2,
	HatchStyleBrush = 3,
	ImageTileBrush = 4,
}

public enum ChartLayoutType
{
	DirectDraw = 0,
	FlexiDraw = 1,
	FlexiExtended = 2,
}

public enum ChartStyleType
{
	Normal = 0,
	ThreeD = 1,
	Shaded = 2,
}

/// <summary>
/// Masking with AnchorMask 240 separates the groups: the plain caps 0 to 3 give 0, anchors such as
/// ArrowAnchor 20 give 20 &amp; 240 = 16, and Custom 255 gives 240.
/// </summary>
public enum ConnectorCapStyleType
{
	Flat = 0,
	Square = 1,
	Round = 2,
	Triangle = 3,
	NoAnchor = 16,
	SquareAnchor = 17,
	RoundAnchor = 18,
	DiamondAnchor = 19,
	ArrowAnchor = 20,
	Custom = 255,
	AnchorMask = 240,
}

public enum ConnectorLineType
{
	Branch = 0,
	Direct = 1,
	Hook = 2,
	None = 3,
}

public enum DBMSType
{
	Odbc = 0,
	OleDb = 1,
	MSSqlServer = 2,
	Oracle = 3,
}

/// <summary>
/// Column names held as constants; Id and ParentId are capitalised and the rest are lower case, so
/// any case-sensitive lookup must use these exact strings.
/// </summary>
internal struct DTCOLS
{
	public const string ColumnId = "Id";
	public const string S_PARENTID = "ParentId";
	public const string S_TEXT = "text";
	public const string S_VALUE = "value";
	public const string S_TOOLTIP = "tooltip";
	public const string S_PHOTO = "photo";
	public const string S_URL = "url";
	public const string S_TAG = "tag";
}

public enum DrillDownModeType
{
	Inactive = 0,
	Navigate = 1,
	NavigateNode = 2,
	PostBack = 3,
	JavaScript = 4,
}

public enum GradientModeType
{
	Horizontal = 0,
	Vertical = 1,
	ForwardDiagonal = 2,
	BackwardDiagonal = 3,
	Circular = 4,
	Triangular = 5,
	SigmaBell = 6,
}

/// <summary>
/// Values run from 0 to 55 with no gaps, so each value equals its position in the list.
/// </summary>
public enum HatchStyleType
{
	Horizontal = 0,
	Vertical = 1,
	ForwardDiagonal = 2,
	BackwardDiagonal = 3,
	LargeGrid = 4,
	DiagonalCross = 5,
	Percent05 = 6,
	Percent10 = 7,
	Percent20 = 8,
	Percent25 = 9,
	Percent30 = 10,
	Percent40 = 11,
	Percent50 = 12,
	Percent60 = 13,
	Percent70 = 14,
	Percent75 = 15,
	Percent80 = 16,
	Percent90 = 17,
	LightDownwardDiagonal = 18,
	LightUpwardDiagonal = 19,
	DarkDownwardDiagonal = 20,
	DarkUpwardDiagonal = 21,
	WideDownwardDiagonal = 22,
	WideUpwardDiagonal = 23,
	LightVertical = 24,
	LightHorizontal = 25,
	NarrowVertical = 26,
	NarrowHorizontal = 27,
	DarkVertical = 28,
	DarkHorizontal = 29,
	DashedDownwardDiagonal = 30,
	DashedUpwardDiagonal = 31,
	DashedHorizontal = 32,
	DashedVertical = 33,
	SmallConfetti = 34,
	LargeConfetti = 35,
	ZigZag = 36,
	Wave = 37,
	DiagonalBrick = 38,
	HorizontalBrick = 39,
	Weave = 40,
	Plaid = 41,
	Divot = 42,
	DottedGrid = 43,
	DottedDiamond = 44,
	Shingle = 45,
	Trellis = 46,
	Sphere = 47,
	SmallGrid = 48,
	SmallCheckerBoard = 49,
	LargeCheckerBoard = 50,
	OutlinedDiamond = 51,
	SolidDiamond = 52,
	Style53 = 53,
	Style54 = 54,
	Style55 = 55,
}

public delegate void HierarchyDragDropCompletedEventHandler(object sender, string SourceNodeName, string DestinationNodeName);

/// <summary>
/// cancel is passed by ref so that a handler's change to it reaches the code that raised the event.
/// </summary>
public delegate void HierarchyDragDropEventHandler(object sender, HierarchyEventArgs eSource, HierarchyEventArgs eDestination, ref bool cancel);

public delegate void HierarchyEventHandler(object sender, HierarchyEventArgs e);

public delegate void HierarchyPaintEventHandler(object sender, Rectangle r, Graphics g);

/// <summary>
/// The nine text lines are consecutive, so TextLineN has the value N + 3: TextLine1 is 4 and
/// TextLine9 is 12.
/// </summary>
public enum NodeItemType
{
	Background = 0,
	NodeTag = 1,
	Photo = 2,
	SubTitle = 3,
	TextLine1 = 4,
	TextLine2 = 5,
	TextLine3 = 6,
	TextLine4 = 7,
	TextLine5 = 8,
	TextLine6 = 9,
	TextLine7 = 10,
	TextLine8 = 11,
	TextLine9 = 12,
	Unassigned = 13,
}

public enum OrientationType
{
	TopToBottom = 0,
	LeftToRight = 1,
	BottomToTop = 2,
	RightToLeft = 3,
}

public enum PhotoSpecificationType
{
	ByIndex = 0,
	ByFileName = 1,
	ByKeyName = 2,
	UseCommon = 3,
}

public enum SearchType
{
	TitleAndText = 0,
	TitleOnly = 1,
	TextOnly = 2,
}
}
