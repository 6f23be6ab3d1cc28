/*
 * Provides a drop-down button that hosts a UIColorPicker inside a context menu command and shows
 * the chosen color. The constructor creates and wires the picker; its color changes flow into
 * SelectedColor, which raises this button's event and writes the color back to the picker. The
 * inequality check in SelectedColor ends that loop. The button text is the color's entry name or
 * EmptyColorText. The image is either the supplied image with one color remapped to the selection
 * or a plain swatch, and picker button clicks are re-raised as this button's own events.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.Internal;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.EditControls
{
	[LicenseProvider(typeof(Janus.Windows.UI.UIBarsLicenseProvider))]
	public class UIColorButton : UIButton
	{
		UIColorPicker colorPicker = null;

		/// <summary>
		/// Creates a new instance of the <see cref="UIColorButton"/>.
		/// </summary>
		public UIColorButton()
			: base()
		{
			// As in the check box, the license is checked only for callers outside this assembly.
			if (Assembly.GetCallingAssembly() != this.GetType().Assembly)
			{
				LicenseVerify();
			}

			// The style is fixed to DropDown, and the picker goes into a ControlPopup command of a
			// new context menu that becomes the drop-down, so each button owns its own picker and
			// menu.
			ButtonStyle = Janus.Windows.EditControls.ButtonStyle.DropDown;

			colorPicker = new UIColorPicker();
			colorPicker.SelectedColorChanged += new EventHandler(this.OnColorPickerSelectedColorChanged);
			colorPicker.MoreColorsButtonClick += new EventHandler(this.OnColorPickerMoreColorsButtonClick);
			colorPicker.AutomaticButtonClick += new EventHandler(OnColorPickerAutomaticButtonClick);

			UIContextMenu contextMenu = new UIContextMenu();
			UICommand command = new UICommand("_CONTROLPOPUP");
			command.CommandType = CommandType.ControlPopup;
			command.Control = colorPicker;
			contextMenu.Commands.Add(command);
			DropDownContextMenu = contextMenu;
		}

		/// <summary>
		/// Hidden from the designer and not serialized, because the constructor always sets
		/// DropDown.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public new Janus.Windows.EditControls.ButtonStyle ButtonStyle
		{
			get { return base.ButtonStyle; }
			set { base.ButtonStyle = value; }
		}

		/// <summary>
		/// Assigning another menu leaves the picker out of the drop-down, though ColorPicker still
		/// returns it.
		/// </summary>
		public new UIContextMenu DropDownContextMenu
		{
			get { return base.DropDownContextMenu; }
			set { base.DropDownContextMenu = value; }
		}

		/// <summary>
		/// Reprsents the UIColorPicker associated with the button.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Reprsents the UIColorPicker associated with the button")]
		public UIColorPicker ColorPicker
		{
			// Serialized as content, so designer changes to the picker's own properties are kept;
			// there is no setter.
			get { return colorPicker; }
		}

		bool hasImage = true;
		/// <summary>
		/// Indicates whether the control should display an image.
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

					// GetImageSize returns Size.Empty while this is false, so no image area is
					// reserved.
					OnChanged();
				}
			}
		}

		string emptyColorText = "(none)";
		[DefaultValue("(none)")]
		[Description("Represents the Text of the button when the selected color is empty")]
		public string EmptyColorText
		{
			get { return emptyColorText; }
			set
			{
				if (emptyColorText != value)
				{
					emptyColorText = value;

					OnChanged();
				}
			}
		}

		/// <summary>
		/// Color.Empty means no selection: ButtonText then shows EmptyColorText, and the designer
		/// does not write the value.
		/// </summary>
		Color selectedColor = Color.Empty;
		[Description("Represents the selected color")]
		public Color SelectedColor
		{
			get { return selectedColor; }
			set
			{
				// The event fires before the picker is updated. When the change came from the
				// picker, the same color is written back; if the picker reports it again, this
				// setter sees an equal value and stops.
				if (selectedColor != value)
				{
					selectedColor = value;

					OnSelectedColorChanged(EventArgs.Empty);

					colorPicker.SelectedColor = value;

					OnChanged();
				}
			}
		}

		/// <summary>
		/// Follows the designer naming convention for SelectedColor: only a non-empty color is
		/// written, and the reset method sets it back to Color.Empty.
		/// </summary>
		public bool ShouldSerializeSelectedColor()
		{
			return !(selectedColor.IsEmpty);
		}

		public void ResetSelectedColor()
		{
			SelectedColor = Color.Empty;
		}

		private void OnColorPickerSelectedColorChanged(object sender, EventArgs e)
		{
			SelectedColor = colorPicker.SelectedColor;
		}

		private void OnColorPickerMoreColorsButtonClick(object sender, EventArgs e)
		{
			// The drop-down is closed before the event is raised, so handlers run with the popup
			// already gone.
			DropDownContextMenu.Close();

			OnMoreColorsButtonClick(e);
		}

		private void OnColorPickerAutomaticButtonClick(object sender, EventArgs e)
		{
			OnAutomaticButtonClick(e);
		}

		bool useColorName = true;
		[Description("Indicates whether the text of the Button will be taken from the name of the Color")]
		[DefaultValue(true)]
		public bool UseColorName
		{
			get { return useColorName; }
			set
			{
				if (useColorName != value)
				{
					useColorName = value;

					OnChanged();
				}
			}
		}

		Color imageReplaceableColor = Color.Empty;
		[Description("Represents the Color in the image that will be replaced for the selected color")]
		[Localizable(true)]
		public Color ImageReplaceableColor
		{
			get { return imageReplaceableColor; }
			set
			{
				if (imageReplaceableColor != value)
				{
					imageReplaceableColor = value;

					OnChanged();
				}
			}
		}

		protected override Size GetImageSize()
		{
			// Size order: none when HasImage is false, then an explicit ImageSize, then the icon,
			// the image, or the image list size when ImageIndex is in range. It falls back to
			// 16x16 so the swatch still has room. Example: no image and ImageIndex 5 with 3 images
			// gives 16x16.
			if (!hasImage)
				return Size.Empty;

			if (!ImageSize.IsEmpty)
				return ImageSize;

			Size size = Size.Empty;
			if (Icon != null)
			{
				size = Icon.Size;
			}
			else if (Image != null)
			{
				size = Image.Size;
			}
			else if (ImageList != null && ImageIndex >= 0 && ImageIndex < ImageList.Images.Count)
			{
				size = ImageList.ImageSize;
			}

			if (size.IsEmpty)
				return new Size(16, 16);

			return size;
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			// The drop-down takes the picker's visual style and theme setting before the base
			// press handling runs.
			if (DropDownContextMenu != null)
			{
				DropDownContextMenu.VisualStyle = ColorPicker.VisualStyle;
				if (!ColorPicker.UseThemes)
				{
					DropDownContextMenu.UseThemes = InheritableBoolean.False;
				}
				else
				{
					DropDownContextMenu.UseThemes = InheritableBoolean.True;
				}
			}

			base.OnMouseDown(e);
		}

		protected override void DrawImage(System.Drawing.Graphics g, UIFormatStyle style)
		{
			// Nothing is drawn when no image rectangle was laid out.
			if (ImageRectangle != Rectangle.Empty)
			{
				System.Drawing.Image image = GetImage();
				int imageIndex = GetImageIndex();
				if (image != null || Icon != null)
				{
					ImageAttributes imageAttributes = null;
					// When ImageReplaceableColor is set, pixels of exactly that color are drawn in
					// SelectedColor through a remap table; otherwise the image is drawn unchanged.
					if (!ImageReplaceableColor.IsEmpty)
					{
						imageAttributes = new ImageAttributes();
						ColorMap cm = new ColorMap();
						cm.NewColor = SelectedColor;
						cm.OldColor = ImageReplaceableColor;
						imageAttributes.SetRemapTable(new ColorMap[] { cm }, ColorAdjustType.Bitmap);
					}

                    UIHelper.DrawImage(g, Icon, image, imageIndex, ImageList, ImageRectangle, Enabled, false,
                        false, style.BackColor, VisualStyle, UseThemes, imageAttributes);

					if (imageAttributes != null)
					{
						imageAttributes.Dispose();
                        imageAttributes = null;
					}
				}
				else
				{
					// With no image or icon, a swatch of the selected color with a black outline
					// is drawn. Color.Empty has zero alpha, so an empty selection shows only the
					// outline.
					using (Brush brush = new SolidBrush(selectedColor))
						g.FillRectangle(brush, ImageRectangle);

					UIHelper.DrawRectangle(g, System.Drawing.Pens.Black, ImageRectangle);
				}
			}
		}

		protected override string ButtonText
		{
			get
			{
				// With UseColorName on, an empty color shows EmptyColorText and a color found in
				// the picker's entries shows its name. A color with no entry, or UseColorName off,
				// falls back to Text.
				if (useColorName)
				{
					if (selectedColor.IsEmpty)
					{
						return EmptyColorText;
					}
					else
					{
						UIColorEntry entry = colorPicker.ColorEntries[selectedColor];
						if (entry != null)
						{
							return entry.ColorName;
						}
					}
				}

				return base.Text;
			}
		}

		#region Events

		/// <summary>
		/// Picker clicks are re-raised through these handlers with this button as the sender.
		/// </summary>
		private static readonly object EventAutomaticButtonClick = new object();

		[Description("Event fired when the Automatic button is clicked")]
		public event EventHandler AutomaticButtonClick
		{
			add { Events.AddHandler(EventAutomaticButtonClick, value); }
			remove { Events.RemoveHandler(EventAutomaticButtonClick, value); }
		}

		protected virtual void OnAutomaticButtonClick(EventArgs e)
		{
			EventHandler eh = (EventHandler)Events[EventAutomaticButtonClick];
			if (eh != null)
			{
				eh(this, e);
			}
		}

		private static readonly object EventMoreColorsButtonClick = new object();

        [Description("Event fired when the MoreColors button is clicked.")]
		public event EventHandler MoreColorsButtonClick
		{
			add { Events.AddHandler(EventMoreColorsButtonClick, value); }
			remove { Events.RemoveHandler(EventMoreColorsButtonClick, value); }
		}

		protected virtual void OnMoreColorsButtonClick(EventArgs e)
		{
			EventHandler eh = (EventHandler)Events[EventMoreColorsButtonClick];
			if (eh != null)
			{
				eh(this, e);
			}
		}

		private static readonly object EventSelectedColorChanged = new object();

		[Description("Event fired when the SelectedColor property has changed.")]
		public event EventHandler SelectedColorChanged
		{
			add { Events.AddHandler(EventSelectedColorChanged, value); }
			remove { Events.RemoveHandler(EventSelectedColorChanged, value); }
		}

		protected virtual void OnSelectedColorChanged(EventArgs e)
		{
			EventHandler eh = (EventHandler)Events[EventSelectedColorChanged];
			if (eh != null)
			{
				eh(this, e);
			}
		}

		#endregion
	}
}
