using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Represents the base class of the stand-alone edit controls: a bordered control that hosts a text box,
	/// an optional image and a drop-down or up-down button area.
	/// </summary>
	[ToolboxItem(false)]
	[Designer(typeof(Janus.Windows.GridEX.Design.EditBaseDesigner))]
	public class EditBase : Control
	{
		private const int ButtonWidth = 16;

		private TextBox textBox;
		private bool editControlCreated;
		private bool hasText = true;
		private bool readOnly;
		private bool useThemes = true;
		private bool resizeTextBox = true;
		private TextAlignment textAlignment;
		private bool textAlignmentSet;
		private BorderStyle borderStyle = BorderStyle.Sunken;
		private HoverMode hoverMode = HoverMode.Highlight;
		private ControlThemedAreas controlThemedAreas = ControlThemedAreas.All;
		private EditButtonType buttonType = EditButtonType.SingleButton;
		private EditButtonStyle buttonStyle = EditButtonStyle.NoButton;
		private Font buttonFont;
		private Image buttonImage;
		private int buttonImageIndex = -1;
		private Size buttonImageSize = new Size(16, 16);
		private string buttonText = "";
		private Image image;
		private ImageList imageList;
		private bool hasImage;
		private ImageHorizontalAlignment imageHorizontalAlignment;
		private ImageVerticalAlignment imageVerticalAlignment;
		private int maxLength = 32767;
		private CharacterCasing characterCasing = CharacterCasing.Normal;
		private bool hot;
		private EditButton pressedButton = EditButton.Button;
		private bool buttonPressed;
		private Timer repeatTimer;
		private bool repeatPaused;
		private EventHandler valueChanged;
		private bool modified;
		private ControlStyle controlStyle;
		private bool useCompatibleTextRendering;
		private Color flatBorderColor = Color.Empty;
		private Janus.Windows.Common.VisualStyle visualStyle = Janus.Windows.Common.VisualStyle.Standard;
		private bool treatControlAreaAsButton;
		private EventHandler buttonClick;

		public EditBase()
		{
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			this.BackColor = SystemColors.Window;
			this.ForeColor = SystemColors.WindowText;
			this.Size = new Size(100, 20);
		}

		/// <summary>
		/// Validates the licence of the control's type; the edit controls call it when they are created from
		/// another assembly.
		/// </summary>
		protected void VerifyLicense()
		{
			JNSCK.ValidateLicense(this);
		}

		internal void a()
		{
			this.VerifyLicense();
		}

		protected void ValidateLicense()
		{
			this.VerifyLicense();
		}

		/// <summary>
		/// Gets or sets whether the user changed the control's value.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Modified
		{
			get { return this.modified; }
			set { this.modified = value; }
		}

		/// <summary>
		/// Gets the text box the control creates to edit its text.
		/// </summary>
		protected virtual TextBox DefaultEditControl
		{
			get { return new JNSAH(); }
		}

		/// <summary>
		/// Gets the default alignment of the control's text.
		/// </summary>
		protected virtual TextAlignment DefaultTextAlignment
		{
			get { return TextAlignment.Near; }
		}

		/// <summary>
		/// Gets the text box that edits the control's text.
		/// </summary>
		[Browsable(false)]
		public TextBox TextBox
		{
			get
			{
				if (!this.editControlCreated)
				{
					this.editControlCreated = true;
					this.EditControl = this.DefaultEditControl;
				}
				return this.textBox;
			}
		}

		/// <summary>
		/// Gets or sets the hosted text box; with none the control paints its text itself.
		/// </summary>
		internal TextBox EditControl
		{
			get { return this.textBox; }
			set
			{
				this.editControlCreated = true;
				if (this.textBox == value)
					return;
				if (this.textBox != null)
				{
					this.textBox.TextChanged -= new EventHandler(this.TextBox_TextChanged);
					this.textBox.KeyDown -= new KeyEventHandler(this.TextBox_KeyDown);
					this.textBox.KeyPress -= new KeyPressEventHandler(this.TextBox_KeyPress);
					this.textBox.KeyUp -= new KeyEventHandler(this.TextBox_KeyUp);
					this.Controls.Remove(this.textBox);
				}
				this.textBox = value;
				if (this.textBox != null)
				{
					this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
					this.textBox.Font = this.Font;
					this.textBox.ForeColor = this.ForeColor;
					this.textBox.BackColor = this.BackColor;
					this.textBox.ReadOnly = this.readOnly;
					this.textBox.MaxLength = this.maxLength;
					this.textBox.CharacterCasing = this.characterCasing;
					this.textBox.Text = base.Text;
					this.textBox.TextChanged += new EventHandler(this.TextBox_TextChanged);
					this.textBox.KeyDown += new KeyEventHandler(this.TextBox_KeyDown);
					this.textBox.KeyPress += new KeyPressEventHandler(this.TextBox_KeyPress);
					this.textBox.KeyUp += new KeyEventHandler(this.TextBox_KeyUp);
					this.Controls.Add(this.textBox);
					this.ApplyTextAlignment();
				}
				this.RefreshLayout();
			}
		}

		public override string Text
		{
			get
			{
				if (this.TextBox != null)
					return this.textBox.Text;
				return base.Text;
			}
			set
			{
				if (this.TextBox != null)
					this.textBox.Text = value;
				else
				{
					base.Text = value;
					this.Invalidate();
				}
			}
		}

		private void TextBox_TextChanged(object sender, EventArgs e)
		{
			base.Text = this.textBox.Text;
			this.OnTextChanged(e);
		}

		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			this.OnKeyDown(e);
		}

		private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			this.OnKeyPress(e);
			if (!e.Handled && !char.IsControl(e.KeyChar))
			{
				this.BeginInvokeKeyPressed();
			}
		}

		private void BeginInvokeKeyPressed()
		{
			if (this.IsHandleCreated)
				this.BeginInvoke(new MethodInvoker(this.OnKeyPressed));
			else
				this.OnKeyPressed();
		}

		private void TextBox_KeyUp(object sender, KeyEventArgs e)
		{
			this.OnKeyUp(e);
		}

		/// <summary>
		/// Called after a typed character has changed the text.
		/// </summary>
		protected internal virtual void OnKeyPressed()
		{
		}

		/// <summary>
		/// Starts an edit with a typed character: the character replaces the text.
		/// </summary>
		internal void InitEdit(char editChar)
		{
			if (this.TextBox == null || this.readOnly)
				return;
			MaskEdit maskEdit = this.textBox as MaskEdit;
			if (maskEdit != null && maskEdit.Mask.Length > 0)
			{
				this.textBox.Text = "";
				maskEdit.ProcessKey(editChar);
			}
			else
			{
				this.textBox.Text = editChar.ToString(JNSCK.CultureInfo);
				this.textBox.SelectionStart = this.textBox.Text.Length;
			}
			this.OnKeyPressed();
		}

		[DefaultValue(true)]
		public virtual bool HasText
		{
			get { return this.hasText; }
			set
			{
				if (this.hasText != value)
				{
					this.hasText = value;
					this.RefreshLayout();
				}
			}
		}

		[DefaultValue(false)]
		public bool ReadOnly
		{
			get { return this.readOnly; }
			set
			{
				this.readOnly = value;
				if (this.TextBox != null)
					this.textBox.ReadOnly = value;
				this.Invalidate();
			}
		}

		[DefaultValue(32767)]
		public int MaxLength
		{
			get { return this.maxLength; }
			set
			{
				this.maxLength = value;
				if (this.TextBox != null)
					this.textBox.MaxLength = value;
			}
		}

		[DefaultValue(CharacterCasing.Normal)]
		public CharacterCasing CharacterCasing
		{
			get { return this.characterCasing; }
			set
			{
				this.characterCasing = value;
				if (this.TextBox != null)
					this.textBox.CharacterCasing = value;
			}
		}

		public TextAlignment TextAlignment
		{
			get { return this.textAlignmentSet ? this.textAlignment : this.DefaultTextAlignment; }
			set
			{
				this.textAlignment = value;
				this.textAlignmentSet = true;
				this.ApplyTextAlignment();
				this.Invalidate();
			}
		}

		private void ApplyTextAlignment()
		{
			if (this.textBox == null)
				return;
			switch (this.TextAlignment)
			{
				case TextAlignment.Center:
					this.textBox.TextAlign = HorizontalAlignment.Center;
					break;
				case TextAlignment.Far:
					this.textBox.TextAlign = HorizontalAlignment.Right;
					break;
				default:
					this.textBox.TextAlign = HorizontalAlignment.Left;
					break;
			}
		}

		[DefaultValue(BorderStyle.Sunken)]
		public BorderStyle BorderStyle
		{
			get { return this.borderStyle; }
			set
			{
				this.borderStyle = value;
				this.RefreshLayout();
			}
		}

		/// <summary>
		/// Gets the style of the control's buttons and colours.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ControlStyle ControlStyle
		{
			get
			{
				if (this.controlStyle == null)
					this.controlStyle = new ControlStyle(this);
				return this.controlStyle;
			}
		}

		/// <summary>
		/// Gets or sets the visual style of the control and of the lists it opens.
		/// </summary>
		[DefaultValue(Janus.Windows.Common.VisualStyle.Standard)]
		public Janus.Windows.Common.VisualStyle VisualStyle
		{
			get { return this.visualStyle; }
			set
			{
				if (this.visualStyle != value)
				{
					this.visualStyle = value;
					this.OnThemedAreasChanged(EventArgs.Empty);
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether text is drawn with GDI+ rather than GDI.
		/// </summary>
		[DefaultValue(false)]
		public bool UseCompatibleTextRendering
		{
			get { return this.useCompatibleTextRendering; }
			set
			{
				this.useCompatibleTextRendering = value;
				if (this.textBox != null)
					this.Invalidate(true);
			}
		}

		/// <summary>
		/// Gets or sets the colour of a flat border (empty for the default).
		/// </summary>
		public Color FlatBorderColor
		{
			get { return this.flatBorderColor; }
			set { this.flatBorderColor = value; this.Invalidate(); }
		}

		[DefaultValue(HoverMode.Highlight)]
		public HoverMode HoverMode
		{
			get { return this.hoverMode; }
			set { this.hoverMode = value; this.Invalidate(); }
		}

		[DefaultValue(ControlThemedAreas.All)]
		public ControlThemedAreas ControlThemedAreas
		{
			get { return this.controlThemedAreas; }
			set
			{
				if (this.controlThemedAreas != value)
				{
					this.controlThemedAreas = value;
					this.OnThemedAreasChanged(EventArgs.Empty);
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets whether an area of the control is drawn with the system themes.
		/// </summary>
		protected bool IsThemedArea(ControlThemedAreas area)
		{
			return (this.controlThemedAreas & area) == area;
		}

		/// <summary>
		/// Called when ControlThemedAreas changes.
		/// </summary>
		protected virtual void OnThemedAreasChanged(EventArgs e)
		{
		}

		/// <summary>
		/// Called when ImageList changes.
		/// </summary>
		protected virtual void OnImageListChanged(EventArgs e)
		{
		}

		/// <summary>
		/// Gets or sets whether a click anywhere on the control acts as a click on its button (a combo whose
		/// text cannot be typed).
		/// </summary>
		protected bool TreatControlAreaAsButton
		{
			get { return this.treatControlAreaAsButton; }
			set { this.treatControlAreaAsButton = value; }
		}

		[DefaultValue(true)]
		public bool UseThemes
		{
			get { return this.useThemes; }
			set { this.useThemes = value; this.Invalidate(); }
		}

		/// <summary>
		/// Gets or sets whether the control fits its height to the text box.
		/// </summary>
		[DefaultValue(true)]
		public bool ResizeTextBox
		{
			get { return this.resizeTextBox; }
			set { this.resizeTextBox = value; this.RefreshLayout(); }
		}

		internal EditButtonType ButtonType
		{
			get { return this.buttonType; }
			set { this.buttonType = value; this.RefreshLayout(); }
		}

		[DefaultValue(EditButtonStyle.NoButton)]
		public EditButtonStyle ButtonStyle
		{
			get { return this.buttonStyle; }
			set { this.buttonStyle = value; this.RefreshLayout(); }
		}

		public Font ButtonFont
		{
			get { return this.buttonFont; }
			set { this.buttonFont = value; this.Invalidate(); }
		}

		public Image ButtonImage
		{
			get { return this.buttonImage; }
			set { this.buttonImage = value; this.Invalidate(); }
		}

		[DefaultValue(-1)]
		public int ButtonImageIndex
		{
			get { return this.buttonImageIndex; }
			set { this.buttonImageIndex = value; this.Invalidate(); }
		}

		public Size ButtonImageSize
		{
			get { return this.buttonImageSize; }
			set { this.buttonImageSize = value; this.Invalidate(); }
		}

		[DefaultValue("")]
		public string ButtonText
		{
			get { return this.buttonText; }
			set { this.buttonText = value; this.Invalidate(); }
		}

		public Image Image
		{
			get { return this.image; }
			set { this.image = value; this.RefreshLayout(); }
		}

		[DefaultValue(null)]
		public ImageList ImageList
		{
			get { return this.imageList; }
			set
			{
				if (this.imageList != value)
				{
					this.imageList = value;
					this.OnImageListChanged(EventArgs.Empty);
					this.Invalidate();
				}
			}
		}

		[DefaultValue(false)]
		public bool HasImage
		{
			get { return this.hasImage; }
			set { this.hasImage = value; this.RefreshLayout(); }
		}

		public ImageHorizontalAlignment ImageHorizontalAlignment
		{
			get { return this.imageHorizontalAlignment; }
			set { this.imageHorizontalAlignment = value; this.RefreshLayout(); }
		}

		public ImageVerticalAlignment ImageVerticalAlignment
		{
			get { return this.imageVerticalAlignment; }
			set { this.imageVerticalAlignment = value; this.Invalidate(); }
		}

		/// <summary>
		/// Gets the distance from the top of the control to the baseline of its text.
		/// </summary>
		[Browsable(false)]
		public int BaselineOffset
		{
			get
			{
				Rectangle text = this.TextBounds;
				return text.Top + (int)Math.Round(this.Font.GetHeight() * this.Font.FontFamily.GetCellAscent(this.Font.Style) / this.Font.FontFamily.GetLineSpacing(this.Font.Style));
			}
		}

		/// <summary>
		/// Gets whether the value is not one of the control's items.
		/// </summary>
		[Browsable(false)]
		public virtual bool NotInList
		{
			get { return false; }
		}

		public event EventHandler ValueChanged
		{
			add { this.valueChanged = (EventHandler)Delegate.Combine(this.valueChanged, value); }
			remove { this.valueChanged = (EventHandler)Delegate.Remove(this.valueChanged, value); }
		}

		/// <summary>
		/// Raises ValueChanged when the value has changed.
		/// </summary>
		internal void SetValueChanged(bool changed)
		{
			if (changed)
				this.OnValueChanged(EventArgs.Empty);
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			if (this.valueChanged != null)
				this.valueChanged(this, e);
		}

		public event EventHandler ButtonClick
		{
			add { this.buttonClick = (EventHandler)Delegate.Combine(this.buttonClick, value); }
			remove { this.buttonClick = (EventHandler)Delegate.Remove(this.buttonClick, value); }
		}

		/// <summary>
		/// Called when a button of the control is clicked.
		/// </summary>
		protected virtual void OnButtonClick(EditButton editButton)
		{
			if (this.buttonClick != null)
				this.buttonClick(this, EventArgs.Empty);
		}

		/// <summary>
		/// Marks the text as showing a value (true) or an empty one, and repaints the control.
		/// </summary>
		internal void UpdateEditStyle(bool hasValue)
		{
			if (this.textBox != null)
				this.textBox.ForeColor = hasValue || this.Focused ? this.ForeColor : SystemColors.GrayText;
			this.Invalidate();
		}

		#region Layout

		private int BorderWidth
		{
			get
			{
				switch (this.borderStyle)
				{
					case BorderStyle.None:
						return 0;
					case BorderStyle.Flat:
					case BorderStyle.RaisedLight3D:
					case BorderStyle.SunkenLight3D:
						return 1;
					default:
						return 2;
				}
			}
		}

		private bool ShowsButtons
		{
			get { return this.buttonType == EditButtonType.UpDownButtons || this.buttonStyle != EditButtonStyle.NoButton; }
		}

		internal Rectangle ButtonBounds
		{
			get
			{
				if (!this.ShowsButtons)
					return Rectangle.Empty;
				int border = this.BorderWidth;
				int width = ButtonWidth;
				if (this.buttonStyle == EditButtonStyle.TextButton && this.buttonType == EditButtonType.SingleButton)
				{
					width = Math.Max(width, TextRenderer.MeasureText(this.buttonText, this.buttonFont ?? this.Font).Width + 6);
				}
				Rectangle client = this.ClientRectangle;
				int x = this.RightToLeft == RightToLeft.Yes ? client.Left + border : client.Right - border - width;
				return new Rectangle(x, client.Top + border, width, Math.Max(0, client.Height - 2 * border));
			}
		}

		private Rectangle UpButtonBounds
		{
			get
			{
				Rectangle b = this.ButtonBounds;
				return new Rectangle(b.X, b.Y, b.Width, b.Height / 2);
			}
		}

		private Rectangle DownButtonBounds
		{
			get
			{
				Rectangle b = this.ButtonBounds;
				return new Rectangle(b.X, b.Y + b.Height / 2, b.Width, b.Height - b.Height / 2);
			}
		}

		private Rectangle ImageBounds
		{
			get
			{
				Image img = this.CurrentImage;
				if (img == null || !this.hasImage)
					return Rectangle.Empty;
				Rectangle content = this.ContentBounds;
				int y = content.Top + (content.Height - img.Height) / 2;
				if (this.imageHorizontalAlignment == ImageHorizontalAlignment.Far)
					return new Rectangle(content.Right - img.Width, y, img.Width, img.Height);
				if (this.imageHorizontalAlignment == ImageHorizontalAlignment.Center && !this.hasText)
					return new Rectangle(content.Left + (content.Width - img.Width) / 2, y, img.Width, img.Height);
				return new Rectangle(content.Left, y, img.Width, img.Height);
			}
		}

		private Image CurrentImage
		{
			get { return this.image; }
		}

		private Rectangle ContentBounds
		{
			get
			{
				Rectangle rect = this.ClientRectangle;
				int border = this.BorderWidth;
				rect.Inflate(-border - 1, -border);
				Rectangle buttons = this.ButtonBounds;
				if (!buttons.IsEmpty)
				{
					rect.Width -= buttons.Width;
					if (this.RightToLeft == RightToLeft.Yes)
						rect.X += buttons.Width;
				}
				return rect;
			}
		}

		private Rectangle TextBounds
		{
			get
			{
				Rectangle rect = this.ContentBounds;
				Rectangle img = this.ImageBounds;
				if (!img.IsEmpty)
				{
					if (img.Left <= rect.Left)
					{
						rect.X = img.Right + 2;
						rect.Width -= img.Width + 2;
					}
					else
					{
						rect.Width -= img.Width + 2;
					}
				}
				int height = this.textBox != null ? this.textBox.PreferredHeight : this.Font.Height;
				if (height < rect.Height)
					rect.Y += (rect.Height - height) / 2;
				rect.Height = Math.Min(height, rect.Height);
				return rect;
			}
		}

		/// <summary>
		/// Places the text box and repaints the control.
		/// </summary>
		protected void RefreshLayout()
		{
			if (this.textBox != null)
			{
				Rectangle text = this.TextBounds;
				this.textBox.Bounds = text;
				this.textBox.Visible = this.hasText;
			}
			this.Invalidate();
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// The text box is made when the control is, unless a subclass set the edit control already.
			TextBox editControl = this.TextBox;
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			this.RefreshLayout();
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			if (this.resizeTextBox && this.AutoSize && (specified & BoundsSpecified.Height) != 0)
			{
				int textHeight = this.textBox != null ? this.textBox.PreferredHeight : this.Font.Height;
				height = textHeight + 2 * this.BorderWidth + 2;
			}
			base.SetBoundsCore(x, y, width, height, specified);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			if (this.textBox != null)
				this.textBox.Font = this.Font;
			this.RefreshLayout();
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			if (this.textBox != null)
				this.textBox.ForeColor = this.ForeColor;
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			if (this.textBox != null)
				this.textBox.BackColor = this.BackColor;
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			this.Invalidate();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (this.TextBox != null && this.hasText)
			{
				this.textBox.Focus();
				this.textBox.SelectAll();
			}
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle client = this.ClientRectangle;
			Color back = this.Enabled ? this.BackColor : SystemColors.Control;
			using (Brush brush = new SolidBrush(back))
			{
				g.FillRectangle(brush, client);
			}

			Rectangle imageBounds = this.ImageBounds;
			if (!imageBounds.IsEmpty)
			{
				g.DrawImage(this.CurrentImage, imageBounds);
			}

			if (this.textBox == null && this.hasText)
			{
				TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis;
				if (this.TextAlignment == TextAlignment.Center)
					flags |= TextFormatFlags.HorizontalCenter;
				else if (this.TextAlignment == TextAlignment.Far)
					flags |= TextFormatFlags.Right;
				Color textColor = this.Enabled ? this.ForeColor : SystemColors.GrayText;
				if (this.useCompatibleTextRendering)
				{
					using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
					using (Brush brush = new SolidBrush(textColor))
					{
						format.LineAlignment = StringAlignment.Center;
						format.Trimming = StringTrimming.EllipsisCharacter;
						format.Alignment = this.TextAlignment == TextAlignment.Center ? StringAlignment.Center : this.TextAlignment == TextAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
						g.DrawString(base.Text, this.Font, brush, this.TextBounds, format);
					}
				}
				else
				{
					TextRenderer.DrawText(g, base.Text, this.Font, this.TextBounds, textColor, flags);
				}
			}

			this.PaintButtons(g);
			this.PaintBorder(g, client);
			base.OnPaint(e);
		}

		private void PaintBorder(Graphics g, Rectangle client)
		{
			switch (this.borderStyle)
			{
				case BorderStyle.None:
					break;
				case BorderStyle.Flat:
					Color color = this.hot && this.hoverMode == HoverMode.Highlight ? SystemColors.Highlight : (this.flatBorderColor.IsEmpty ? SystemColors.ControlDark : this.flatBorderColor);
					ControlPaint.DrawBorder(g, client, color, ButtonBorderStyle.Solid);
					break;
				case BorderStyle.Raised:
					ControlPaint.DrawBorder3D(g, client, Border3DStyle.Raised);
					break;
				case BorderStyle.RaisedLight3D:
					ControlPaint.DrawBorder3D(g, client, Border3DStyle.RaisedInner);
					break;
				case BorderStyle.SunkenLight3D:
					ControlPaint.DrawBorder3D(g, client, Border3DStyle.SunkenOuter);
					break;
				default:
					ControlPaint.DrawBorder3D(g, client, Border3DStyle.Sunken);
					break;
			}
		}

		private void PaintButtons(Graphics g)
		{
			if (!this.ShowsButtons)
				return;
			ButtonState disabled = this.Enabled && !this.readOnly ? ButtonState.Normal : ButtonState.Inactive;
			if (this.buttonType == EditButtonType.UpDownButtons)
			{
				ButtonState up = disabled | (this.buttonPressed && this.pressedButton == EditButton.UpButton ? ButtonState.Pushed : ButtonState.Normal);
				ButtonState down = disabled | (this.buttonPressed && this.pressedButton == EditButton.DownButton ? ButtonState.Pushed : ButtonState.Normal);
				ControlPaint.DrawScrollButton(g, this.UpButtonBounds, ScrollButton.Up, up);
				ControlPaint.DrawScrollButton(g, this.DownButtonBounds, ScrollButton.Down, down);
				return;
			}

			Rectangle bounds = this.ButtonBounds;
			ButtonState state = disabled | (this.buttonPressed ? ButtonState.Pushed : ButtonState.Normal);
			if (this.buttonStyle == EditButtonStyle.DownArrow)
			{
				ControlPaint.DrawComboButton(g, bounds, state);
				return;
			}
			ControlPaint.DrawButton(g, bounds, state);
			switch (this.buttonStyle)
			{
				case EditButtonStyle.Ellipsis:
					TextRenderer.DrawText(g, "...", this.Font, bounds, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
					break;
				case EditButtonStyle.TextButton:
					TextRenderer.DrawText(g, this.buttonText, this.buttonFont ?? this.Font, bounds, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
					break;
				case EditButtonStyle.Image:
					Image img = this.buttonImage;
					if (img == null && this.buttonImageIndex >= 0 && this.imageList != null && this.buttonImageIndex < this.imageList.Images.Count)
						img = this.imageList.Images[this.buttonImageIndex];
					if (img != null)
					{
						Size size = this.buttonImageSize;
						g.DrawImage(img, new Rectangle(bounds.X + (bounds.Width - size.Width) / 2, bounds.Y + (bounds.Height - size.Height) / 2, size.Width, size.Height));
					}
					break;
			}
		}

		#endregion

		#region Buttons

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			this.hot = true;
			this.Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			this.hot = false;
			this.Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left || this.readOnly || (!this.ShowsButtons && !this.treatControlAreaAsButton))
				return;
			if (this.buttonType == EditButtonType.UpDownButtons)
			{
				if (this.UpButtonBounds.Contains(e.Location))
					this.DoUpButtonClick();
				else if (this.DownButtonBounds.Contains(e.Location))
					this.DoDownButtonClick();
			}
			else if (this.ButtonBounds.Contains(e.Location) || this.treatControlAreaAsButton)
			{
				this.pressedButton = EditButton.Button;
				this.buttonPressed = true;
				this.Invalidate();
				this.OnButtonMouseDown(EditButton.Button);
			}
		}

		/// <summary>
		/// Called when the mouse presses a button of the control.
		/// </summary>
		protected virtual void OnButtonMouseDown(EditButton editButton)
		{
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			bool click = this.buttonPressed && this.pressedButton == EditButton.Button && this.ButtonBounds.Contains(e.Location);
			this.DoUp();
			if (click)
				this.OnButtonClick(EditButton.Button);
		}

		/// <summary>
		/// Gets whether the mouse wheel steps the value: an editable control with up-down buttons.
		/// </summary>
		internal bool HandlesMouseWheel
		{
			get { return !this.readOnly && this.buttonType == EditButtonType.UpDownButtons; }
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (this.HandlesMouseWheel && e.Delta != 0)
				this.OnButtonClick(e.Delta > 0 ? EditButton.UpButton : EditButton.DownButton);
		}

		/// <summary>
		/// Gets or sets whether a button is held down.
		/// </summary>
		internal bool DownButtonPressed
		{
			get { return this.buttonPressed; }
			set
			{
				this.buttonPressed = value;
				if (!value)
					this.StopRepeat();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Presses the up button: one step now, then repeated steps while it is held.
		/// </summary>
		internal void DoUpButtonClick()
		{
			this.PressUpDown(EditButton.UpButton);
		}

		/// <summary>
		/// Presses the down button: one step now, then repeated steps while it is held.
		/// </summary>
		internal void DoDownButtonClick()
		{
			this.PressUpDown(EditButton.DownButton);
		}

		private void PressUpDown(EditButton button)
		{
			this.pressedButton = button;
			this.buttonPressed = true;
			this.Invalidate();
			this.OnButtonClick(button);
			if (this.repeatTimer == null)
			{
				this.repeatTimer = new Timer();
				this.repeatTimer.Tick += new EventHandler(this.RepeatTimer_Tick);
			}
			this.repeatTimer.Interval = 400;
			this.repeatPaused = false;
			this.repeatTimer.Start();
		}

		private void RepeatTimer_Tick(object sender, EventArgs e)
		{
			this.repeatTimer.Interval = 60;
			if (this.buttonPressed && !this.repeatPaused && this.pressedButton != EditButton.Button)
				this.OnButtonClick(this.pressedButton);
		}

		/// <summary>
		/// Releases the pressed button.
		/// </summary>
		internal void DoUp()
		{
			this.buttonPressed = false;
			this.StopRepeat();
			this.Invalidate();
		}

		private void StopRepeat()
		{
			if (this.repeatTimer != null)
				this.repeatTimer.Stop();
		}

		/// <summary>
		/// Suspends the repeated steps of a held button.
		/// </summary>
		internal void PauseEventHandler()
		{
			this.repeatPaused = true;
		}

		/// <summary>
		/// Resumes the repeated steps of a held button.
		/// </summary>
		internal void ResumeEventHandler()
		{
			this.repeatPaused = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.repeatTimer != null)
			{
				this.repeatTimer.Dispose();
				this.repeatTimer = null;
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
