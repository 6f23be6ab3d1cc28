using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.UI.Design;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.StatusBar
{
	/// <summary>
	/// Implements a panel contained in a <see cref="UIStatusBar"/>.
	/// </summary>
	[TypeConverter(typeof(UIStatusBarPanelConverter))]
	public class UIStatusBarPanel : IFormatStyleOwner
	{
		#region IFormatStyleOwner Members

		/// <summary>
		/// A format style change may alter text size or layout, so the whole panel layout is
		/// recomputed, not just this panel repainted.
		/// </summary>
		void IFormatStyleOwner.PropertyChange()
		{
			InvalidateContent();
		}

		Control IFormatStyleOwner.Owner
		{
			get
			{
				// No control is reported as owner; the style notifies this panel through
				// PropertyChange instead.
				return null;
			}
		}

		#endregion

		private Color borderColor = Color.Empty;
		private string key = "";
		private string text = "";
		private ToggleKeyValue toggleKeyValue = ToggleKeyValue.CapsLock;
		private bool toggleKeyState = false;
		private string toggleKeyOnText = "";
		private string toggleKeyOffText = "";
		private StatusBarPanelType panelType = StatusBarPanelType.Item;
		private int imageIndex = -1;
		private Image image = null;
		private string toolTipText = "";
		private Icon icon = null;
		private UIFormatStyle formatStyle = null;
		private UIFormatStyle hotFormatStyle = null;
		private Control control = null;
		private int progressBarValue = 0;
		private int progressBarMinValue = 0;
		private int progressBarMaxValue = 100;
		private bool drawBorder = true;
		private int minWidth = 10;
		internal int width = 100;
		private HorizontalAlignment align = HorizontalAlignment.Left;
		private StatusBarPanelAutoSize autoSize = StatusBarPanelAutoSize.None;
		private bool visible = true;
		private bool hot = false;
		internal Rectangle textRectangle = Rectangle.Empty;
		internal Rectangle imageRectangle = Rectangle.Empty;
		internal Rectangle bounds = Rectangle.Empty;
		internal UIStatusBarPanelCollection panels = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="UIStatusBarPanel"/> class.
		/// </summary>
		public UIStatusBarPanel()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UIStatusBarPanel"/> class.
		/// </summary>
		/// <param name="text">The text for the panel</param>
		public UIStatusBarPanel(string text)
		{
			this.text = text;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UIStatusBarPanel"/> class.
		/// </summary>
		/// <param name="text">The text for the panel</param>
		/// <param name="imageIndex">ImageIndex for the Image being displayed in the panel</param>
		public UIStatusBarPanel(string text, int imageIndex)
		{
			this.text = text;
			this.imageIndex = imageIndex;
		}

		/// <summary>
		/// The System.Drawing.Color of the border drawn around the panel.
		/// </summary>
		public Color BorderColor
		{
			get { return this.borderColor; }
			set
			{
				if (this.borderColor != value)
				{
					this.borderColor = value;
					InvalidateContent();
				}
			}
		}

		/// <summary>
		/// Represents the key used to identify the panel in a collection
		/// </summary>
		[Description("Represents the key used to identify the panel in a collection")]
		public string Key
		{
			get { return this.key; }
			set { this.key = value; }
		}

		/// <summary>
		/// Returns the text to render for the current panel type; types other than Item and
		/// ToggleKeyState draw no text and get an empty string.
		/// </summary>
		internal string GetText()
		{
			if (PanelType == StatusBarPanelType.Item)
			{
				return Text;
			}

			if (PanelType == StatusBarPanelType.ToggleKeyState)
			{
				if (ToggleKeyState)
				{
					// A custom on-text takes precedence over the built-in abbreviation for the
					// monitored key.
					if (!string.IsNullOrEmpty(toggleKeyOnText))
					{
						return toggleKeyOnText;
					}

					switch (this.ToggleKeyValue)
					{
						case ToggleKeyValue.CapsLock:
							return "CAP";
						case ToggleKeyValue.NumLock:
							return "NUM";
						case ToggleKeyValue.Insert:
							return "INS";
						case ToggleKeyValue.ScrollLock:
							return "SCROLL";
					}
				}
				else
				{
					// When the key is off, the off-text is shown as is, which is empty by default,
					// so an off key shows no text unless one is set.
					return ToggleKeyOffText;
				}
			}

			// Also reached when the key is on with no on-text and the value has no built-in
			// abbreviation.
			return "";
		}

		/// <summary>
		/// The text of the <see cref="UIStatusBarPanel"/> used for rendering.
		/// </summary>
		[DefaultValue(typeof(string), "")]
		[Localizable(true)]
		[Description("Represents the text displayed for this panel.")]
		public string Text
		{
			get { return this.text; }
			set
			{
				// Null is stored as an empty string so rendering and length checks never meet a
				// null text.
				if (value == null)
				{
					value = "";
				}

				if (this.text != value)
				{
					this.text = value;
					InvalidateContent();
				}
			}
		}

		/// <summary>
		/// Specifyng which toggle key the StatusBarPanel will monitor its state.
		/// </summary>
		[DefaultValue(ToggleKeyValue.CapsLock)]
		[Description("Specifyng which toggle key the StatusBarPanel will monitor its state.")]
		public ToggleKeyValue ToggleKeyValue
		{
			get { return toggleKeyValue; }
			set
			{
				if (this.toggleKeyValue != value)
				{
					this.toggleKeyValue = value;
					if (panels != null && panels.bar != null)
					{
						// The bar is asked to reset its polling timer because the key being
						// watched has changed; without an owning bar there is nothing to poll.
						panels.bar.SetTimer();
					}
				}
			}
		}

		internal bool ToggleKeyState
		{
			get { return toggleKeyState; }
			set
			{
				if (this.toggleKeyState != value)
				{
					this.toggleKeyState = value;
					// The state may be updated before the panel is added to a bar; repaint is only
					// requested once it belongs to a collection.
					if (panels != null)
					{
						InvalidateContent();
					}
				}
			}
		}

		/// <summary>
		/// Specifies the Text of the panel when the assigned toggle key is on.
		/// </summary>
		[DefaultValue("")]
		[Description("Specifies the Text of the panel when the assigned toggle key is on.")]
		public string ToggleKeyOnText
		{
			get { return toggleKeyOnText; }
			set
			{
				if (this.toggleKeyOnText != value)
				{
					this.toggleKeyOnText = value;
					// The on-text only affects rendering for toggle-key panels, so other types
					// skip the layout pass.
					if (PanelType == StatusBarPanelType.ToggleKeyState)
					{
						InvalidateContent();
					}
				}
			}
		}

		/// <summary>
		/// Specifies the Text of the panel when the assigned toggle key is off.
		/// </summary>
		[DefaultValue("")]
		[Description("Specifies the Text of the panel when the assigned toggle key is off.")]
		public string ToggleKeyOffText
		{
			get { return toggleKeyOffText; }
			set
			{
				if (this.toggleKeyOffText != value)
				{
					this.toggleKeyOffText = value;
					if (panelType == StatusBarPanelType.ToggleKeyState)
					{
						InvalidateContent();
					}
				}
			}
		}

		/// <summary>
		/// Indicates the type of the panel.
		/// </summary>
		[DefaultValue(StatusBarPanelType.Item)]
		[Description("Indicates the type of the panel.")]
		public StatusBarPanelType PanelType
		{
			get { return this.panelType; }
			set
			{
				// Rejects integer values cast to the enum that name no member, before any state is
				// touched.
				if (!Enum.IsDefined(typeof(StatusBarPanelType), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (this.panelType != value)
				{
					// The hosted control is detached from the bar before the type changes, since
					// the new type may not host it.
					if (control != null && panels != null)
					{
						panels.bar.UpdateControl(this);
					}
					this.panelType = value;
					InvalidateContent();
				}
			}
		}

		/// <summary>
		/// Represents the index of the image in the ImageList associated with this panel.
		/// </summary>
		[DefaultValue(-1)]
		[Description("Represents the index of the image in the ImageList associated with this panel.")]
		[Localizable(true)]
		[TypeConverter(typeof(Janus.Windows.UI.Design.ImageIndexConverter))]
		[Editor(typeof(SmallImageIndexEditor), typeof(UITypeEditor))]
		public int ImageIndex
		{
			get { return imageIndex; }
			set
			{
				if (this.imageIndex != value)
				{
					this.imageIndex = value;
					InvalidateContent();
				}
			}
		}

		/// <summary>
		/// The image that is displayed on the panel.
		/// </summary>
		[DefaultValue(null)]
		[Description("The image that is displayed on the panel.")]
		[Localizable(true)]
		[Editor(typeof(Janus.Windows.UI.Design.ImageEditor), typeof(UITypeEditor))]
		public Image Image
		{
			get { return image; }
			set
			{
				if (this.image != value)
				{
					this.image = value;
					InvalidateContent();
				}
			}
		}

		/// <summary>
		/// The text that is shown when the mouse hovers over this panel.
		/// </summary>
		[DefaultValue(typeof(string), "")]
		[Description("The text that is shown when the mouse hovers over this panel.")]
		[Localizable(true)]
		public string ToolTipText
		{
			get { return this.toolTipText; }
			set { this.toolTipText = value; }
		}

		/// <summary>
		/// The icon that is displayed on the panel.
		/// </summary>
		[DefaultValue(null)]
		[Description("The icon that is displayed on the panel.")]
		[Localizable(true)]
		public Icon Icon
		{
			get { return this.icon; }
			set
			{
				if (this.icon != value)
				{
					this.icon = value;
					InvalidateContent();
				}
			}
		}

		/// <summary>
		/// The format style properties used to draw the panel.
		/// </summary>
		[Description("The format style properties used to draw the panel.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIFormatStyle FormatStyle
		{
			get
			{
				if (formatStyle == null)
				{
					// Created on first access so panels that never customize a style do not
					// allocate one.
					formatStyle = new UIFormatStyle(this);
				}
				return formatStyle;
			}
		}

		/// <summary>
		/// Represent the format style used to draw the panels when the mouse is over them.
		/// </summary>
		[Description("Represent the format style used to draw the panels when the mouse is over them.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIFormatStyle HotFormatStyle
		{
			get
			{
				if (this.hotFormatStyle == null)
				{
					this.hotFormatStyle = new UIFormatStyle(this);
				}
				return this.hotFormatStyle;
			}
		}

		/// <summary>
		/// Represents the System.Windows.Forms.Control associated with this panel.
		/// </summary>
		[DefaultValue(null)]
		[Description("Represents the System.Windows.Forms.Control associated with this panel.")]
		[Editor(typeof(StatusControlEditor), typeof(UITypeEditor))]
		public Control Control
		{
			get { return this.control; }
			set
			{
				if (this.control != value)
				{
					// The previous control is detached from the bar first so it is not left hosted
					// after being replaced.
					if (this.control != null && panels != null)
					{
						panels.bar.UpdateControl(this);
					}
					this.control = value;
					InvalidateContent();
				}
			}
		}

		/// <summary>
		/// Specifies the current position of the progress bar
		/// </summary>
		[Localizable(true)]
		[DefaultValue(null)]
		[Description("Specifies the current position of the progress bar")]
		public int ProgressBarValue
		{
			get { return this.progressBarValue; }
			set
			{
				if (this.progressBarValue != value)
				{
					// The value must lie within the current min and max inclusive; e.g. with 0 and
					// 100, 101 throws.
					if (value > progressBarMaxValue || value < progressBarMinValue)
					{
						throw new Exception("The value '" + value.ToString() + "' is invalid for ProgressBarValue. It must be containing between ProgressBarMinValue and ProgressBarMaxValue.");
					}
					this.progressBarValue = value;
					if (panels != null)
					{
						panels.bar.Invalidate(bounds);
						// Update forces an immediate repaint so progress shows even while the
						// caller's thread keeps working.
						panels.bar.Update();
					}
				}
			}
		}

		/// <summary>
		/// Specifies the minimum value of the progress bar
		/// </summary>
		[Description("Specifies the minimum value of the progress bar")]
		[Localizable(true)]
		[DefaultValue(0)]
		public int ProgressBarMinValue
		{
			get { return this.progressBarMinValue; }
			set
			{
				if (this.progressBarMinValue != value)
				{
					// Raising the minimum above the maximum drags the maximum up with it, so min
					// never exceeds max.
					if (value > this.progressBarMaxValue)
					{
						this.progressBarMaxValue = value;
					}
					this.progressBarMinValue = value;
					// A current value below the new minimum is raised to it.
					if (this.progressBarValue < value)
					{
						this.progressBarValue = value;
					}
					if (panels != null)
					{
						panels.bar.Invalidate(bounds);
						panels.bar.Update();
					}
				}
			}
		}

		/// <summary>
		/// Specifies the maximum value of the progress bar
		/// </summary>
		[Localizable(true)]
		[DefaultValue(100)]
		[Description("Specifies the maximum value of the progress bar")]
		public int ProgressBarMaxValue
		{
			get { return this.progressBarMaxValue; }
			set
			{
				if (this.progressBarMaxValue != value)
				{
					// Lowering the maximum below the minimum drags the minimum down with it,
					// keeping min not above max.
					if (value < progressBarMinValue)
					{
						this.progressBarMinValue = value;
					}
					this.progressBarMaxValue = value;
					// The current value is clamped through the property so the repaint logic runs;
					// e.g. value 80 with a new max of 50 becomes 50.
					if (ProgressBarValue > progressBarMaxValue)
					{
						ProgressBarValue = progressBarMaxValue;
					}
					// Range changes do not alter the panel size, so only this panel's bounds are
					// repainted.
					InvalidateBounds();
				}
			}
		}

		/// <summary>
		/// Indicates whether a border is drawn around the group.
		/// </summary>
		[DefaultValue(true)]
		[Description("Indicates whether a border is drawn around the group.")]
		[Localizable(true)]
		public bool DrawBorder
		{
			get { return this.drawBorder; }
			set
			{
				if (this.drawBorder != value)
				{
					this.drawBorder = value;
					InvalidateBounds();
				}
			}
		}

		/// <summary>
		/// Represents the minimum width of the status bar panel whithin the UIStatusBar control.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(10)]
		[Description("Represents the minimum width of the status bar panel whithin the UIStatusBar control.")]
		public int MinWidth
		{
			get { return this.minWidth; }
			set
			{
				if (this.minWidth != value)
				{
					this.minWidth = value;
					InvalidateContent();
				}
			}
		}

		/// <summary>
		/// Represents the width of the status bar panel whithin the UIStatusBar control.
		/// </summary>
		[DefaultValue(100)]
		[Description("Represents the width of the status bar panel whithin the UIStatusBar control.")]
		[Localizable(true)]
		public int Width
		{
			get { return this.width; }
			set
			{
				if (this.width != value)
				{
					this.width = value;
					InvalidateContent();
				}
			}
		}

		/// <summary>
		/// The horizontal alignment of the items.
		/// </summary>
		[DefaultValue(HorizontalAlignment.Left)]
		[Description("Indicates the alignment of the text and icons whithin the status bar panel.")]
		[Localizable(true)]
		public HorizontalAlignment Alignment
		{
			get { return this.align; }
			set
			{
				if (this.align != value)
				{
					this.align = value;
					InvalidateContent();
				}
			}
		}

		/// <summary>
		/// Indicates whether the status bar panel is autosized.
		/// </summary>
		[DefaultValue(StatusBarPanelAutoSize.None)]
		[Description("Indicates whether the status bar panel is autosized.")]
		[Localizable(false)]
		public StatusBarPanelAutoSize AutoSize
		{
			get { return this.autoSize; }
			set
			{
				if (this.autoSize != value)
				{
					this.autoSize = value;
					InvalidateContent();
				}
			}
		}

		/// <summary>
		/// Indicates whether the panel is visible or hidded.
		/// </summary>
		[DefaultValue(true)]
		[Description("Indicates whether the panel is visible or hidded.")]
		[Localizable(true)]
		public bool Visible
		{
			get { return visible; }
			set
			{
				if (this.visible != value)
				{
					this.visible = value;
					InvalidateContent();
				}
			}
		}

		internal bool Hot
		{
			get { return this.hot; }
			set
			{
				if (this.hot != value)
				{
					this.hot = value;
					// Hover only switches between the normal and hot style, so a repaint of this
					// panel's bounds suffices instead of a layout pass.
					InvalidateBounds();
				}
			}
		}

		/// <summary>
		/// Represent the bounding rectangle of the panel within the UIStatusBar control.
		/// </summary>
		[Browsable(false)]
		public Rectangle Bounds
		{
			get { return bounds; }
		}

		/// <summary>
		/// Asks the owning bar to recompute the layout of all panels; a no-op while the panel is
		/// not in a collection.
		/// </summary>
		void InvalidateContent()
		{
			if (panels != null)
			{
				panels.InvalidateBounds();
			}
		}

		/// <summary>
		/// Repaints only this panel's last laid-out bounds without changing the layout.
		/// </summary>
		void InvalidateBounds()
		{
			if (panels != null)
			{
				panels.bar.Invalidate(bounds);
			}
		}
	}
}
