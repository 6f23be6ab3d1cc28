/*
 * Exposes how the Schedule control draws its background image, keeping the mode in a field,
 * rejecting undefined values and repainting only when the mode actually changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Schema;
using Janus.Windows.Schedule.Design;


namespace Janus.Windows.Schedule
{
	/// <summary>
	/// The main control of Janus Schedule control suite.
	/// </summary>
    public partial class Schedule : ScrollableBase, IFormatStyleOwner, IDropListOwner, IConditionContainer, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, ISupportInitialize, ICalendarOwner, Janus.Windows.Common.ITextBoxOwner, System.Configuration.IPersistComponentSettings
	{
		[DefaultValue(ImageDrawMode.Stretched)]
		[Category("Appearance")]
		[Description("Specifies how the background image of the Schedule is drawn")]
		public ImageDrawMode BackgroundImageDrawMode
		{
			get
			{
				return this.imageDrawMode;
			}
			set
			{
				// An integer cast to ImageDrawMode that matches no named member throws here, so
				// the field only ever holds a defined mode.
				if (!Enum.IsDefined(typeof(ImageDrawMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				// Assigning the current mode again does nothing, which avoids a needless repaint.
				if (value != this.imageDrawMode)
				{
					this.imageDrawMode = value;
					// Invalidate queues a repaint so the new mode takes effect.
					this.Invalidate();
				}
			}
		}
	}
}
