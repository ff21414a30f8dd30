/*
 * Builds and caches a GDI+ brush from designer-editable settings: brush type, two colours with
 * separate alpha values, gradient orientation, hatch style and tile image. Setters that call
 * HandlePropChange recompute the alpha-blended colours and rebuild solid, hatch and image brushes
 * at once. Gradient brushes need a size, so they are built only when drawing code calls
 * UpdateBrush with a rectangle. Both rebuild paths dispose the brush they replace unless it is the
 * one passed in through CustomBrush.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing.Design;
namespace ZenviZo.Hierarchy
{
	/// <summary>
	/// 
	/// Provides brush functionalities, by generalising the functionalities of Gradient Brushes.
	/// 
	/// Supports :
	/// 1. LinearGradient (in all directions)
	/// 2. Circular/Triangular/SigmaBell gradients in addition to Linear Gradient.
	/// 3. Image Based Tiling
	/// 4. Hatching
	/// </summary>

	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class HierarchyBrush
	{
		//
		// Public Brush Interface
		//
		#region Brush Interface

		//
		// Internal Brush Handle, used by outside drawing functions.
		//
		internal Brush currentBrush = null;

		// A brush given through CustomBrush stays its owner's and is not disposed here.
		private Brush customBrush = null;

		/// <summary>
		/// Not initialised, so it holds the enum's zero value until BrushType is set.
		/// </summary>
		private BrushType brushType;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Category("Hierarchy_Align"),
		Description("Brush type"),
		DefaultValue(typeof(BrushType),"SolidBrush")]
		public BrushType BrushType
		{
			get
			{
				return brushType;
			}
			set
			{
				brushType = value;
				// Gradient types fall to the default branch here and keep the current brush until
				// UpdateBrush runs.
				HandlePropChange();
				

			}
		}		

		private Color color1 = Color.Black;

		private Color color2 = Color.LightGreen;

		// 
		// Used by getter color and color2 property, combination of color and colour2 
		// with the appropriate transparency.
		//
		private Color realColor;

		private Color realColor2;

		//
		// Hidden private variables
		//
		private int color1Transparency = 255;

		private int color2Transparency = 255;

		private GradientModeType	gradientOrientation;

		private HatchStyleType		hatchStyle = HatchStyleType.ForwardDiagonal;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Category("Hierarchy_Align"),
		Description("Horizontal alignment for photo"),
		DefaultValue(null)]
		public System.Drawing.Brush CustomBrush
		{
			get
			{
				return currentBrush;
			}
			set
			{
				// Nothing is rebuilt here, but a later HandlePropChange for a solid, hatch or
				// image type replaces currentBrush, and the getter then returns the generated
				// brush, not this one.
				currentBrush = customBrush = value;
			}
		}


		[Category("Hierarchy_Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Description("The gradient brush start color, solid brush color, or the hatch brush forecolor depending on the brushtype property set."),
		DefaultValue(typeof(Color),"Black")]
		public Color Color1
		{
			get
			{
				return color1;
			}
			set
			{
				color1 = value;
				// Color.FromArgb rejects alpha outside 0-255, so an out-of-range transparency
				// stored earlier makes this rebuild throw.
				HandlePropChange();
			}
		}

		[Category("Hierarchy_Appearance"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Description("The gradient brush end color, or the hatch brush backcolor depending on the brushtype property set."),
		DefaultValue(typeof(Color),"LightGreen")]
		public Color Color2
		{
			get
			{
				return color2;
			}
			set
			{
				color2 = value;
				HandlePropChange();
			}
		}

		[Category("Hierarchy_Color"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Description("Transparecy of Color1 [0-255], value 0 means full transparency and 255 means opaque."),
		Editor(typeof(IntegerEditor),typeof(UITypeEditor)),
		IntRange(0, 255),
		DefaultValue(255),
		DisplayName("Color1Transparency[0-255]")]
		public int Color1Transparency
		{
			get
			{
				return color1Transparency;
			}
			set
			{
				// Stored before the rebuild, so a value outside 0-255 stays in the field even
				// though Color.FromArgb throws for it.
				color1Transparency = value;
				HandlePropChange();
			}
		}

		[Category("Hierarchy_Color"),
		Description("Transparecy of Color1 [0-255], value 0 means full transparency and 255 means opaque."),
		Editor(typeof(IntegerEditor),typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		IntRange(0, 255),
		DefaultValue(255),
		DisplayName("Color2Transparency[0-255]")]
		public int Color2Transparency
		{
			get
			{
				return color2Transparency;
			}
			set
			{
				color2Transparency = value;
				HandlePropChange();
			}
		}

		[Category("Hierarchy_Align"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Description("Horizontal alignment for photo"),
		DefaultValue(typeof(GradientModeType),"Horizontal")]
		public GradientModeType GradientOrientation
		{
			get
			{
				return gradientOrientation;
			}
			set 
			{
				// Unlike the colour setters, this does not call HandlePropChange; the new
				// orientation takes effect at the next UpdateBrush.
				gradientOrientation = value;
				// Values up to BackwardDiagonal are cast by number onto LinearGradientMode; later
				// values such as Triangular or SigmaBell keep the previous linearGradientMode as
				// the gradient's direction.
				if ( value <= GradientModeType.BackwardDiagonal ) 
				{
					linearGradientMode = (LinearGradientMode)value;
				}
			}
		}

		[Category("Hierarchy_Align"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Description("Horizontal alignment for photo"),
		DefaultValue(typeof(HatchStyleType),"ForwardDiagonal")]
		public HatchStyleType HatchStyle
		{
			get
			{
				return hatchStyle;
			}
			set
			{
				hatchStyle = value;
				// Converted by numeric value, so each HatchStyleType member relies on sharing its
				// number with System.Drawing's HatchStyle.
				hatchStyleEnum = (System.Drawing.Drawing2D.HatchStyle)value;
				HandlePropChange();
			}
		}
		
		[Category("Hierarchy_Photo"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Description("Image to display (tiled) in case BrushType is set as ImageTileBrush."),
		DefaultValue(null)]
		public Image Image
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
				HandlePropChange();
			}

		}

		private	float	penWidth = 1.0f;
		
		[Category("Hierarchy_Align"),
		DisplayName("PenWidth[1-5]"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		Editor(typeof(IntegerEditor),typeof(UITypeEditor)),
		Description("Horizontal alignment for photo"),
		IntRange(1, 5),
		DefaultValue(1.0f)]
		public float PenWidth
		{
			get
			{
				return penWidth;
			}
			set
			{
				// The cast truncates, so 5.9 is checked as 5 and 0.5 as 0; when EnsureRange
				// returns false the old width is kept.
				if ( !ChartEngine.EnsureRange( "penwidth", (int) value, 1, 5 ) )
					return;

				penWidth = value;
			}
		}
		#endregion

		#region Private Variables

		// 
		// For image tile brushes
		//
		private Image			  image = null;
		
		// 
		// For linear gradient brushes
		//
		LinearGradientMode linearGradientMode;
		
		// 
		// For hatch brushes
		//
		private System.Drawing.Drawing2D.HatchStyle		hatchStyleEnum;


		#endregion
		
		//
		// Brush specific structure.
		//

		#region Constructors and Initializers

		internal HierarchyBrush(Color c)
		{
			// Goes through the Color1 setter, so a brush for the current brushType is built during
			// construction.
			Color1 = c;
			// Both constructors seed these cached enums from the field defaults, since their
			// setters are the only other place that updates them.
			linearGradientMode = (LinearGradientMode)gradientOrientation;
			hatchStyleEnum = (System.Drawing.Drawing2D.HatchStyle)hatchStyle; 
		}

		public HierarchyBrush()
		{
			Color1 = Color.Black;
			linearGradientMode = (LinearGradientMode) gradientOrientation;
			hatchStyleEnum = (System.Drawing.Drawing2D.HatchStyle)hatchStyle;
		}

		private void HandlePropChange()
		{
			realColor = Color.FromArgb( color1Transparency, color1);
			realColor2 = Color.FromArgb(color2Transparency, color2);
			
			// regenerate the brush
			Brush old = currentBrush;
			// Only the size-independent types are built here; LinearGradientBrush and
			// CircularGradientBrush are left to UpdateBrush.
			switch(brushType)
			{
				case BrushType.SolidBrush:
					CreateSolidBrush();
					break;
				case BrushType.HatchStyleBrush:
					CreateHatchBrush();
					break;
				case BrushType.ImageTileBrush:
					CreateImageTileBrush();
					break;
				default:
					break;
			}
			// A brush replaced here is no longer used.
			if (old != null && old != currentBrush && old != customBrush)
				old.Dispose();
		}

		//
		// Initializes a solid brush.
		//
		internal void CreateSolidBrush()
		{
			// The Create methods do not dispose the brush they replace; that is left to
			// HandlePropChange and UpdateBrush, which compare against the saved old brush.
			currentBrush = new SolidBrush(realColor);
		}
		
		//
		// Initializes a gradient brush of a given size
		//
		internal void UpdateBrush(Rectangle rect)
		{
			// An empty or negative size leaves the current brush unchanged instead of passing a
			// zero-area rectangle to the GDI+ gradient constructors.
			if ( rect.Width <= 0 || rect.Height <= 0 )
				return;

			Brush old = currentBrush;
			// Solid, hatch and image types are not size-dependent, so they keep the brush built by
			// HandlePropChange.
			switch(brushType)
			{
				case BrushType.LinearGradientBrush:
					CreateLinearGradientBrush(rect);
					break;
				case BrushType.CircularGradientBrush:
					CreateCircularGradientBrush(rect);
					break;
				default:
					break;
			}
			// A brush replaced here is no longer used.
			if (old != null && old != currentBrush && old != customBrush)
				old.Dispose();
		}

		//
		// Initializes a LinearGradientBrush
		//
		private void CreateLinearGradientBrush(Rectangle rect)
		{
			//
			// Initialize the linear gradient brush
			//
			LinearGradientBrush	lgBrush = new LinearGradientBrush(rect, realColor, realColor2, linearGradientMode);
			
			// Triangular and SigmaBell reshape the blend with its focus at 0.5, so the gradient
			// runs from the start colour to the end colour at mid-span and back; other
			// orientations keep the plain linear blend.
			switch(gradientOrientation)
			{	
				case GradientModeType.Triangular:
					lgBrush.SetBlendTriangularShape(0.5f);
					break;
				case GradientModeType.SigmaBell:
					lgBrush.SetSigmaBellShape(0.5f);
					break;
			}
			this.currentBrush = lgBrush;
		}

		//
		// Initializes a CircularGradientBrush
		//
		private void CreateCircularGradientBrush(Rectangle rect)
		{
			GraphicsPath p = new GraphicsPath();

			// Circular traces an ellipse inscribed in the rectangle; every other orientation,
			// including Triangular and SigmaBell, uses the rectangle itself as the boundary.
			if ( this.gradientOrientation == GradientModeType.Circular)
				p.AddEllipse(rect);
			else
				p.AddRectangle(rect);

			PathGradientBrush pgBrush = new PathGradientBrush(p);
			// The brush keeps its own copy of the path.
			p.Dispose();
			// Integer division, so a 101 x 50 rectangle at (10, 20) gives a centre of (60, 45).
			pgBrush.CenterPoint = new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height /2);
			// The start colour sits at the centre point and fades outward to the end colour.
			pgBrush.CenterColor = realColor;
			// A single surround colour is applied to every point on the path boundary.
			pgBrush.SurroundColors = new Color[] {realColor2};
			
			// The same 0.5 focus as the linear case, so with Triangular the end colour peaks
			// halfway between centre and edge and fades back.
			switch(gradientOrientation)
			{	
				case GradientModeType.Triangular:
					pgBrush.SetBlendTriangularShape(0.5f);
					break;
				case GradientModeType.SigmaBell:
					pgBrush.SetSigmaBellShape(0.5f);
					break;
			}
			this.currentBrush = pgBrush;			
		}

		//
		// Hatch Specific Brush Stuff
		//
		internal void CreateHatchBrush()
		{
			this.currentBrush = new HatchBrush(hatchStyleEnum, realColor, realColor2);
		}

		// 
		// Image Brush Specific Stuff.
		//
		internal void CreateImageTileBrush()
		{
			Image tile;
			// Without an assigned image, a built-in tile from ImageResources is used so an
			// ImageTileBrush always has a texture.
			if ( image == null )
				tile = ImageResources.TileImage();
			else
				tile = image;

			this.currentBrush = new TextureBrush(tile);
		}

		#endregion
	}
}
