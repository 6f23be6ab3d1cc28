using System.ComponentModel;
using System.Drawing;
using Janus.Windows.Common;

namespace Janus.Windows.CalendarCombo
{
	/// <summary>
	/// Represents the style used to draw the buttons in the CalendarCombo and drop-down Calendar controls.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ControlStyle
	{
		private IButtonsStyleOwner owner;
		private VisualStyle visualStyle = VisualStyle.Standard;
		private JanusColorScheme scheme;
		private Color controlColor = Color.Empty;
		private Color borderColor = Color.Empty;
		private bool useHotTracking = true;
		private ButtonFormatStyle hotFormatStyle;
		private ButtonFormatStyle pressedFormatStyle;
		private Pen borderPen;
		private Pen hotBorderPen;

		internal ControlStyle(IButtonsStyleOwner owner)
		{
			this.owner = owner;
			hotFormatStyle = new ButtonFormatStyle(this);
			pressedFormatStyle = new ButtonFormatStyle(this);
		}

		/// <summary>
		/// The background color of the buttons.
		/// </summary>
		public Color ControlColor
		{
			get
			{
				if (!controlColor.IsEmpty)
					return controlColor;
				if (scheme != null)
					return scheme.ControlColor;
				return SystemColors.Control;
			}
			set
			{
				if (controlColor != value)
				{
					controlColor = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Indicates whether the button under the mouse is highlighted.
		/// </summary>
		[DefaultValue(true)]
		public bool UseHotTracking
		{
			get { return useHotTracking; }
			set
			{
				if (useHotTracking != value)
				{
					useHotTracking = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// The style of a button under the mouse.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonFormatStyle HotFormatStyle
		{
			get { return hotFormatStyle; }
		}

		/// <summary>
		/// The style of a pressed button.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ButtonFormatStyle PressedFormatStyle
		{
			get { return pressedFormatStyle; }
		}

		internal Color GetDefaultBackColor(ButtonFormatStyle style)
		{
			bool office = visualStyle != VisualStyle.Standard;
			Color highlight = scheme != null ? scheme.HighlightColor : SystemColors.Highlight;
			Color window = scheme != null ? scheme.WindowColor : SystemColors.Window;
			if (style == hotFormatStyle)
				return office ? ControlHelper.BlendColors(highlight, window, 0.3f) : SystemColors.ControlLight;
			return office ? ControlHelper.BlendColors(highlight, window, 0.5f) : SystemColors.ControlDark;
		}

		internal void SetBorderColor(Color color)
		{
			borderColor = color;
			ReleaseResources();
		}

		internal Pen BorderPen
		{
			get
			{
				if (borderPen == null)
					borderPen = new Pen(borderColor.IsEmpty ? SystemColors.ControlDark : borderColor);
				return borderPen;
			}
		}

		internal Pen HotBorderPen
		{
			get
			{
				if (hotBorderPen == null)
					hotBorderPen = new Pen(scheme != null ? scheme.HighlightColor : SystemColors.Highlight);
				return hotBorderPen;
			}
		}

		internal void SetVisualStyle(VisualStyle value)
		{
			if (visualStyle != value)
			{
				visualStyle = value;
				OnChanged();
			}
		}

		internal void ApplySchemeToChildren(JanusColorScheme value)
		{
			scheme = value;
			ReleaseResources();
		}

		// Drops what was taken from the system colours, so the next paint reads them again.
		internal void RefreshSkinStyles()
		{
			ReleaseResources();
			OnChanged();
		}

		internal void ReleaseResources()
		{
			if (borderPen != null)
			{
				borderPen.Dispose();
				borderPen = null;
			}
			if (hotBorderPen != null)
			{
				hotBorderPen.Dispose();
				hotBorderPen = null;
			}
		}

		internal void OnChanged()
		{
			if (owner != null)
				owner.OnControlStyleChanged();
		}
	}

	/// <summary>
	/// The colors of a button in one state.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ButtonFormatStyle
	{
		private ControlStyle owner;
		private Color backColor = Color.Empty;

		internal ButtonFormatStyle(ControlStyle owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// The background color of the button.
		/// </summary>
		public Color BackColor
		{
			get
			{
				if (backColor.IsEmpty)
					return owner.GetDefaultBackColor(this);
				return backColor;
			}
			set
			{
				if (backColor != value)
				{
					backColor = value;
					owner.OnChanged();
				}
			}
		}
	}
}
