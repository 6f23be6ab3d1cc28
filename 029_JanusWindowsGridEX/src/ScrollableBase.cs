// The scrolling base control of the grid and the field chooser list.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	[ToolboxItem(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ScrollableBase : Control
	{
		internal ScrollableBase()
		{
			base.SetStyle(ControlStyles.UserPaint, true);
			base.SetStyle(ControlStyles.Selectable, true);
		}

		private bool useCompatibleTextRendering;
		private BorderStyle borderStyle = BorderStyle.SunkenLight3D;

		[DefaultValue(BorderStyle.SunkenLight3D), Description("Represents the border style for the control."), Category("Appearance")]
		public BorderStyle BorderStyle
		{
			get { return this.borderStyle; }
			set
			{
				if (!Enum.IsDefined(typeof(BorderStyle), value))
					throw new InvalidEnumArgumentException();
				if (this.borderStyle != value)
				{
					this.borderStyle = value;
					this.Invalidate();
				}
			}
		}

		// Whether text is drawn with GDI+ (Graphics.DrawString) instead of GDI (TextRenderer).
		[DefaultValue(false), Category("Behavior")]
		public bool UseCompatibleTextRendering
		{
			get { return this.useCompatibleTextRendering; }
			set
			{
				if (this.useCompatibleTextRendering != value)
				{
					this.useCompatibleTextRendering = value;
					this.OnUseCompatibleTextRenderingChanged();
				}
			}
		}

		private Color flatBorderColor = SystemColors.WindowFrame;
		private ScrollBars scrollBars = ScrollBars.Automatic;
		private int scrollBarWidth = -1;

		// The color of a flat border.
		[Category("Appearance")]
		public Color FlatBorderColor
		{
			get { return this.flatBorderColor; }
			set
			{
				if (this.flatBorderColor != value)
				{
					this.flatBorderColor = value;
					this.Invalidate();
				}
			}
		}

		public bool ShouldSerializeFlatBorderColor()
		{
			return this.flatBorderColor != SystemColors.WindowFrame;
		}

		public void ResetFlatBorderColor()
		{
			this.FlatBorderColor = SystemColors.WindowFrame;
		}

		// Which scroll bars the control shows.
		[DefaultValue(ScrollBars.Automatic), Category("Behavior")]
		public ScrollBars ScrollBars
		{
			get { return this.scrollBars; }
			set
			{
				if (this.scrollBars != value)
				{
					this.scrollBars = value;
					this.PerformLayout();
					this.Invalidate();
				}
			}
		}

		// The width of the vertical scroll bar and the height of the horizontal one; the system's by default.
		[Category("Appearance")]
		public int ScrollBarWidth
		{
			get { return this.scrollBarWidth < 0 ? SystemInformation.VerticalScrollBarWidth : this.scrollBarWidth; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				if (this.scrollBarWidth != value)
				{
					this.scrollBarWidth = value;
					this.PerformLayout();
					this.Invalidate();
				}
			}
		}

		public bool ShouldSerializeScrollBarWidth()
		{
			return this.scrollBarWidth >= 0;
		}

		public void ResetScrollBarWidth()
		{
			this.scrollBarWidth = -1;
			this.PerformLayout();
			this.Invalidate();
		}

		private ThemedArea themedAreas = ThemedArea.All;

		[DefaultValue(ThemedArea.All)]
		[Description("Indicates which areas of the GridEX control should be drawn using Microsoft Windows XP Visual Styles.")]
		[TypeConverter(typeof(Janus.Windows.GridEX.Design.FlagsEnumConverter))]
		[Editor(typeof(Janus.Windows.GridEX.Design.FlagsEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public ThemedArea ThemedAreas
		{
			get { return this.themedAreas; }
			set
			{
				if (this.themedAreas != value)
				{
					this.themedAreas = value;
					this.OnThemedAreasChanged();
					this.OnVisualStyleAreaChanged();
					this.Invalidate(true);
				}
			}
		}

		// Runs after ThemedAreas changes.
		protected virtual void OnThemedAreasChanged()
		{
			this.Invalidate(true);
		}

		// Runs after the areas drawn with a visual style change.
		protected virtual void OnVisualStyleAreaChanged()
		{
			this.Invalidate();
		}

		// The image list of the control's items; the base control has none.
		protected virtual ImageList GetControlImageList()
		{
			return null;
		}

		protected virtual void OnUseCompatibleTextRenderingChanged()
		{
			this.Invalidate();
		}
	}
}
