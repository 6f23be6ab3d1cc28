using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;

using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Janus.Windows.EditControls
{
	/// <summary>
	/// Represents a button that the user can use to select the color.
	/// </summary>
	[LicenseProvider(typeof(UIBarsLicenseProvider)), ]
	public partial class UIColorButton : UIButton
	{
		private UIColorPicker colorPicker;
		private UIContextMenu ownContextMenu;
		private bool hasImage = true;
        private string emptyColorText = "(none)";
        private System.Drawing.Color selectedColor = System.Drawing.Color.Empty;
        private bool useColorName = true;
        private System.Drawing.Color imageReplaceableColor = System.Drawing.Color.Empty;

        private static readonly object AutomaticButtonClickEvent = new object();
        private static readonly object MoreColorsButtonClickEvent = new object();
        private static readonly object SelectedColorChangedEvent = new object();

		/// <summary>
        /// Initializes a new instance of the <see cref="UIColorButton"/> class.
		/// </summary>
		public UIColorButton()
            : base()
		{
            if (System.Reflection.Assembly.GetCallingAssembly() != this.GetType().Assembly)
            {
                ValidateLicense();
            }

            ButtonStyle = ButtonStyle.DropDown;
			colorPicker = new UIColorPicker();
			colorPicker.BorderStyle = Janus.Windows.UI.BorderStyle.None;
			colorPicker.SelectedColorChanged += new EventHandler(this.colorPicker_SelectedColorChanged);
			colorPicker.MoreColorsButtonClick += new EventHandler(this.colorPicker_MoreColorsButtonClick);
			colorPicker.AutomaticButtonClick += new EventHandler(this.colorPicker_AutomaticButtonClick);
			colorPicker.MouseUp += new MouseEventHandler(colorPicker_MouseUp);
			UIContextMenu uiContextMenu = new UIContextMenu();
            UICommand uiCommand = new UICommand("clrPickerCommand1");
			uiCommand.CommandType = CommandType.ControlPopup;
			uiCommand.Control = colorPicker;
			uiContextMenu.Commands.Add(uiCommand);
			ownContextMenu = uiContextMenu;
			this.DropDownContextMenu = uiContextMenu;
		}

		/// <summary>
		/// Disposes the associated resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (colorPicker != null)
			{
				colorPicker.SelectedColorChanged -= new EventHandler(this.colorPicker_SelectedColorChanged);
				colorPicker.MoreColorsButtonClick -= new EventHandler(this.colorPicker_MoreColorsButtonClick);
				colorPicker.AutomaticButtonClick -= new EventHandler(this.colorPicker_AutomaticButtonClick);
              	colorPicker.MouseUp -= new MouseEventHandler(this.colorPicker_MouseUp);
				colorPicker.Dispose();
				colorPicker = null;
			}
			
			this.DropDownContextMenu = null;
			if (disposing && ownContextMenu != null)
			{
				ownContextMenu.Dispose();
				ownContextMenu = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets or sets the style of the button.
		/// </summary>
		/// <remarks>This property is not visible in the designer.</remarks>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ButtonStyle ButtonStyle
		{
			get { return base.ButtonStyle; }
			set { base.ButtonStyle = value; }
		}

		/// <summary>
		/// Gets or sets the context menu shown by the drop-down.
		/// </summary>
		public new UIContextMenu DropDownContextMenu
		{
			get { return base.DropDownContextMenu; }
			set { base.DropDownContextMenu = value; }
		}

		/// <summary>
		/// Gets the <see cref="UIColorPicker"/> associated with the button.
		/// </summary>
		[Description("Reprsents the UIColorPicker associated with the button")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIColorPicker ColorPicker
		{
			get { return colorPicker; }
		}

        /// <summary>
		/// Gets or sets a value indicating whether the control should display an image.
		/// </summary>
		[Description("Indicates whether the control should display an image.")]
		[DefaultValue(true)]
		public bool HasImage
		{
			get { return hasImage; }
			set
			{
				if (hasImage != value)
				{
					hasImage = value;
					this.InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text that will represent an empty color.
		/// </summary>
		[Description("Represents the Text of the button when the selected color is empty")]
		[DefaultValue("(none)")]
		public string EmptyColorText
		{
			get { return emptyColorText; }
			set
			{
				if (emptyColorText != value)
				{
					emptyColorText = value;
					this.InvalidateLayout();	
				}
			}
		}
		

		/// <summary>
		/// Gets or sets the selected <see cref="System.Drawing.Color"/>. If this color is empty 
		/// the button will display the <see cref="EmptyColorText"/>.
		/// </summary>
		[Description("Represents the selected color")]
		public System.Drawing.Color SelectedColor
		{
			get { return selectedColor; }
			set
			{
				if (selectedColor != value)
				{
					selectedColor = value;
					this.OnSelectedColorChanged(EventArgs.Empty);
					colorPicker.SelectedColor = value;
					this.InvalidateLayout();		
				}
			}
		}
		
		/// <summary>
		/// Returns a value that indiciates whether the SelectedColor property has changed from its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSelectedColor()
		{
			return !selectedColor.IsEmpty;
		}
		
		/// <summary>
		/// Reset the SelectedColor to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSelectedColor()
		{		
			this.SelectedColor = System.Drawing.Color.Empty;
		}

		private void colorPicker_MouseUp(object sender, MouseEventArgs  e) {
			if (this.DropDownContextMenu != null){
				UIColorEntry Item = colorPicker.GetColorEntryAt(e.X, e.Y);
				if (Item != null) {
					this.DropDownContextMenu.Close();
				}
			}
		}
		
		private void colorPicker_SelectedColorChanged(object sender, System.EventArgs e)
		{
			this.SelectedColor = colorPicker.SelectedColor;
			if (this.DropDownContextMenu != null)
				this.DropDownContextMenu.Close();
		}
		
        private void colorPicker_MoreColorsButtonClick(object sender, EventArgs e)
		{
			if (this.DropDownContextMenu != null)
				this.DropDownContextMenu.Close();
			this.OnMoreColorsButtonClick(e);
		}
		
        private void colorPicker_AutomaticButtonClick(object sender, EventArgs e)
		{
			if (this.DropDownContextMenu != null)
				this.DropDownContextMenu.Close();
			this.OnAutomaticButtonClick(e);
		}
		

        /// <summary>
        /// Gets or sets a value indicating whether the text of the Button will be taken from the name of the Color. 
        /// If it is true, it will use the name instead of the EmptyColorText.
        /// Default value is true.
        /// </summary>
        [DefaultValue(true)]
        [Description("Indicates whether the text of the Button will be taken from the name of the Color")]
        public bool UseColorName
        {
            get { return useColorName; }
            set
            {
                if (useColorName != value)
                {
                    useColorName = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Color"/> in the image that will be
        /// replaced by the <see cref="SelectedColor"/>.
        /// </summary>
        [Description("Represents the Color in the image that will be replaced for the selected color")]
        [Localizable(true)]
        public System.Drawing.Color ImageReplaceableColor
        {
            get { return imageReplaceableColor; }
            set
            {
                if (imageReplaceableColor != value)
                {
                    imageReplaceableColor = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <summary>
		/// Returns a value that indiciates whether the ImageReplaceableColor property has changed from its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeImageReplaceableColor()
		{
			return !imageReplaceableColor.IsEmpty;
		}
		
		/// <summary>
		/// Reset the ImageReplaceableColor to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetImageReplaceableColor()
		{		
            this.ImageReplaceableColor = System.Drawing.Color.Empty;
		}

        /// <summary>
        /// Represents the <see cref="System.Drawing.Size"/> that will Image occupy.
        /// </summary>
        /// <returns>If <see cref="UIColorButton.ImageSize"/> is empty, and the <see cref="UIColorButton.Icon"/>, <see cref="UIColorButton.Image"/> and <see cref="UIColorButton.ImageList"/> 
        /// properties give no size, but <see cref="UIColorButton.HasImage"/> is <b>true</b>, the Size returned is 16x16.
        /// If <see cref="UIColorButton.HasImage"/> is false, the Size returned is Empty.</returns>
        protected override Size GetImageSize()
        {
            if (!hasImage) //if no image is specified, do not return any size
                return Size.Empty;

            if (!this.ImageSize.IsEmpty)
                return this.ImageSize;//if an image size is set, return it


            Size size = Size.Empty;
            if (this.Icon != null)
            {
                size = this.Icon.Size;
            }
            else if (this.Image != null)
            {
                size = this.Image.Size;
            }
            else if (this.ImageList != null)
            {
                int imageIndex = this.GetImageIndex(false, false);
                if (imageIndex >= 0)
                {
                    size = this.ImageList.ImageSize;
                }
            }

            if (size.IsEmpty)
                return new Size(16, 16);

            return size;
        }

        /// <summary>
        /// Resets the UIContextMenu VisualStyle.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this.DropDownContextMenu != null)
            {
                this.DropDownContextMenu.VisualStyle = this.ColorPicker.VisualStyle;
                if (!this.ColorPicker.UseThemes)
                    this.DropDownContextMenu.UseThemes = Janus.Windows.UI.InheritableBoolean.False;
                else
                    this.DropDownContextMenu.UseThemes = Janus.Windows.UI.InheritableBoolean.True;
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Draws the Image or the Color. If the <see cref="UIColorButton.Icon"/> and the image are null,
        /// it draws a square with the SelectedColor.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="style"></param>
        protected override void DrawImage(Graphics g, Janus.Windows.UI.UIFormatStyle style)
        {
            if (this.imageBounds != Rectangle.Empty)
            {
                Image image = this.GetImage(this.IsHot, this.IsPressed);
                int index = this.GetImageIndex(this.IsHot, this.IsPressed);

                if (image != null || this.Icon != null)
                {
                    ImageAttributes imgAttrs = null;
                    if (!this.ImageReplaceableColor.IsEmpty)
                    {
                        imgAttrs = new ImageAttributes();
                        ColorMap cMap = new ColorMap();
                        cMap.NewColor = this.SelectedColor;
                        cMap.OldColor = this.ImageReplaceableColor;
                        imgAttrs.SetRemapTable(new ColorMap[] { cMap }, ColorAdjustType.Bitmap);
                    }
                    JNSCB.DrawImage(g, this.Icon, image, index, this.ImageList,
                       this.imageBounds, this.Enabled, false, false, style.BackColor,
                       this.VisualStyle, this.UseThemes, imgAttrs);
                    this.ReleaseListImage(image);
                    if (imgAttrs != null)
                    {
                        imgAttrs.Dispose();
                        imgAttrs = null;
                    }
                }
                else
                {
                    using (Brush brush = new System.Drawing.SolidBrush(this.selectedColor))
                    {
                        g.FillRectangle(brush, imageBounds);
                    }
                    JNSCB.DrawRectangle(g, System.Drawing.Pens.Black, imageBounds);
                }
            }
        }

        /// <summary>
        /// Gets the button text.
        /// </summary>
        protected override string ButtonText
        {
            get
            {
                if (this.useColorName)
                {
                    if (this.selectedColor.IsEmpty)
                        return this.emptyColorText;

                    UIColorEntry colorEntry = this.ColorPicker.ColorEntries[this.selectedColor];
                    if (colorEntry != null)
                        return colorEntry.ColorName;
                }
                return this.Text;
            }
        }

        /// <summary>
        /// Occurs when the Automatic button of the underlying color picker is accessed.
        /// </summary>
        [Description("Event fired when the Automatic button is clicked")]
        public event EventHandler AutomaticButtonClick
        {
            add
            {
                Events.AddHandler(AutomaticButtonClickEvent, value);
            }
            remove
            {
                Events.RemoveHandler(AutomaticButtonClickEvent, value);
            }
        }
        /// <summary>
        /// Raises the AutomaticButtonClick event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAutomaticButtonClick(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[AutomaticButtonClickEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the MoreColors button of the underlying color picker is accessed.
        /// </summary>
        [Description("Event fired when the MoreColors button is clicked.")]
        public event EventHandler MoreColorsButtonClick
        {
            add
            {
                Events.AddHandler(MoreColorsButtonClickEvent, value);
            }
            remove
            {
                Events.RemoveHandler(MoreColorsButtonClickEvent, value);
            }
        }
        /// <summary>
        /// Occurs when the More Button of the Color Picker is clicked.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnMoreColorsButtonClick(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[MoreColorsButtonClickEvent];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the underlyng color picker selected color is changed
        /// </summary>
        [Description("Event fired when the SelectedColor property has changed.")]
        public event EventHandler SelectedColorChanged
        {
            add
            {
                Events.AddHandler(SelectedColorChangedEvent, value);
            }
            remove
            {
                Events.RemoveHandler(SelectedColorChangedEvent, value);
            }
        }
        /// <summary>
        /// Occurs when the SelectedColor property value changes.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnSelectedColorChanged(EventArgs e)
        {
            EventHandler handler = (EventHandler)this.Events[SelectedColorChangedEvent];
            if (handler != null)
                handler(this, e);
        }

	}
}
