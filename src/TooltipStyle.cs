/*
 * A tooltip that draws itself rather than using the standard look: it keeps its own brushes,
 * string format and layout rectangles. The constructor turns on owner drawing, sets up the text
 * format and hooks the Popup and Draw events to this class's handlers. Dispose releases the font,
 * brushes and format before handing off to the base ToolTip. Failures during construction or
 * disposal are written to the trace log and then rethrown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#region TooltipStyle

[ToolboxItem(false)]
[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
internal sealed partial class TooltipStyle : ToolTip
{
	#region Class Variables
	
	/// <summary>
	/// Text format shared by every draw; the constructor sets it up and Dispose releases it.
	/// </summary>
	StringFormat _format = new StringFormat();
	Rectangle boundingRect = new Rectangle();
	Rectangle windowRect = new Rectangle();
	Rectangle textRect = new Rectangle();
	
	Brush backBrush = new SolidBrush(Color.LightYellow);
	Brush foreBrush = new SolidBrush(Color.Black);
	/// <summary>
	/// Built from BorderColor while the object is being created, before the constructor body runs.
	/// </summary>
	Brush frameBrush = new SolidBrush(BorderColor);
	
	Size toolTipSize = new Size(200,60);
	int  toolTipPadding = 15;
	bool toolTipDrawCalloutLine = true;
	
	#endregion
	
	#region Functions

	internal TooltipStyle()
	{

		#region Error Handling

		try {

			#endregion

			// 
			// This forces owner draw.
			//
			this.OwnerDraw = true;
			
			// Keeps the rectangular tip, so the Draw handler paints the whole tip area itself.
			this.IsBalloon = false;
			
			//
			// This sets up the format to have left alignment,
			// text fit within a rectangle and no special chars.
			//
			_format.FormatFlags = StringFormatFlags.LineLimit;
			_format.Alignment = StringAlignment.Near;
			// Centres the block of text vertically inside its rectangle, while Near keeps it
			// against the left edge.
			_format.LineAlignment = StringAlignment.Center;
			_format.Trimming = StringTrimming.None;
		
			// Draw is only raised because OwnerDraw is set above; Popup is raised before the tip
			// appears.
			this.Popup += new PopupEventHandler(HierarchyToolTip_Popup);
			this.Draw += new DrawToolTipEventHandler(HierarchyToolTip_Draw);

			#region Error Handling

		} catch (Exception e) {
			
			string errorString = "Unexcepted error while constructing a Hierarchy tooltip: " + e.ToString();
			System.Diagnostics.Trace.TraceError(errorString);
			// A bare throw keeps the original stack trace after the error is logged.
			throw;
			
		}
		#endregion
		
	}
	
	protected override void Dispose(bool disposing) {

		#region Error handling

		try {
			
			#endregion

			// The inner finally makes base.Dispose run even when releasing one of the members
			// throws.
			try {

				//
				//  Dispose of the objects we use.
				//
				if (disposing) {
					
					if (toolTipFont != null)
						toolTipFont.Dispose();

					if (foreBrush != null)
						foreBrush.Dispose();

					if (backBrush != null)
						backBrush.Dispose();
					
					if (frameBrush != null)
						frameBrush.Dispose();

					if (_format != null)
						_format.Dispose();
				}
			
			} finally {
				
				base.Dispose(disposing);
			}
		
		#region Error handling

		} catch (Exception e) {
			
			string errorString = "Unexcepted error while disposing a Hierarchy tooltip: " + e.ToString();
			System.Diagnostics.Trace.TraceError(errorString);
			throw;
		}

		#endregion
		
	}
	#endregion
}
#endregion
