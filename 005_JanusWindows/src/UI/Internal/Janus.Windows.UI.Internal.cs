/*
 * Orders toolbar entries by row, saves and restores each command bar's row in the layout, and
 * paints rows of a command list. RebarLayoutCollection writes one ToolbarLayoutData per bar under
 * the bar's Key, and on load finds each bar by that key and hands it a fresh ToolbarLayoutData to
 * read its "Row". JNSCG caches styles, colours and a hover pen from its command manager in
 * SetCommandManager. CalculateHeight creates the shared StringFormat, records the font and widens
 * the image strip, so it must run before Draw. Draw then paints the background, image strip,
 * checked frame, selection and combo box, and finally either a separator line or the icon, text,
 * shortcut and submenu arrow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Imaging;

using Janus.Windows.UI;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.CommandBars;
using System.Security;
using System.Security.Permissions;
using View = Janus.Windows.UI.CommandBars.View;

namespace Janus.Windows.UI.Internal
{
	#region ToolBarSort class comparer

	/// <summary>
	/// Class for storing data for comparison 
	/// </summary>
	internal class JNSCC
	{
		#region FIELDS
		/// <summary>
		/// The bar and the row it sits in, paired so that JNSCD can sort bars by row.
		/// </summary>
		public UICommandBar CommandBar = null;
		/// <summary>
		/// -1 until a row is given through the constructor.
		/// </summary>
		public int RowIndex = -1;
		#endregion FIELDS

		public JNSCC(UICommandBar commandBar, int rowIndex)
		{
			this.CommandBar = commandBar;
			this.RowIndex = rowIndex;
		}
	}

	/// <summary>
	/// Compares command bar entries by their row index
	/// </summary>
	internal class JNSCD : IComparer
	{
		// The width of the drop-down arrow that a split button's arrow part shows.
		internal const int PopUpArrow = 10;

		#region CONSTRUCTORS
		/// <summary>
		/// Initializes a new instance 
		/// </summary>
		internal JNSCD()
		{
		}
		#endregion CONSTRUCTORS

		/// <summary>
		/// Compare two items in the Array List
		/// </summary>
		public int Compare(Object x, Object y)
		{
			// A null on either side counts as equal to anything, so nulls never throw here.
			if (x == null || y == null)
			{
				return 0;
			}

			JNSCC toolBarOne, toolBarTwo;

			// These casts throw InvalidCastException if the list holds anything other than JNSCC
			// entries.
			toolBarOne = (JNSCC)x;
			toolBarTwo = (JNSCC)y;

			int rowOne = toolBarOne.RowIndex;
			int rowTwo = toolBarTwo.RowIndex;
			// Ascending by row, so row 0 sorts before row 2. Entries in the same row return 0, and
			// the comparer leaves their order to the sort.
			return rowOne.CompareTo(rowTwo);
		}
	}
	#endregion ToolBarSort
	#region ToolbarLayoutData class implements data serialization interface
	/// <summary>
	/// Class for storing data for the Tool Bar Layout
	/// </summary>
	internal class ToolbarLayoutData : IJanusXmlLayoutsSupport
	{
		#region FIELDS
		/// <summary>
		/// The bar whose row is written and read; it is passed to the constructor and never
		/// replaced.
		/// </summary>
		UICommandBar iCommandBar = null;
		#endregion FIELDS

		/// <summary>
		/// Initializes a new instance 
		/// </summary>
		public ToolbarLayoutData(UICommandBar commandBar)
		{
			this.iCommandBar = commandBar;
		}

		#region Implementation of IJanusXmlLayoutsSupport
		/// <summary>
		/// Null identifier and element name, and not a collection, so the object is stored as a
		/// single plain value keyed by the name its parent gives it.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
		    get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		/// <summary>
		/// Loads Layout values
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
            // The location is read before SetRowIndex runs, so SavedLocation gets the location
            // from before the row changed.
            Point location = iCommandBar.Location;
			// A layout with no "Row" value yields -1.
			iCommandBar.SetRowIndex((int)JanusLayoutReader.GetPropertyValue(reader, "Row", typeof(int), -1));
            //--- It is necessary to restore the location value in CommandBar because it cannot be serialized properly
            iCommandBar.SavedLocation = location;
		}

		/// <summary>
		/// Saves Layout values
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			// Only the row index is persisted. Location and other bar state are not written.
			info.AddValue("Row", iCommandBar.RowIndex);
		}

		#endregion Implementation of IJanusXmlLayoutsSupport
	}
	#endregion ToolbarLayoutData 

	#region ToolBarsLayoutData

	/// <summary>
	/// Class for storing data serialization information
	/// </summary>
	internal class RebarLayoutCollection:IJanusXmlLayoutsSupport
	{
		#region FIELDS
		UICommandManager iCommandManager = null;
		/// <summary>
		/// The bars to save, supplied by the caller; Serialize goes through this list. Deserialize
		/// ignores it and looks bars up in the manager instead.
		/// </summary>
		ArrayList _tbList = null;
		#endregion FIELDS

		/// <summary>
		/// Initializes a new instance 
		/// </summary>
		public RebarLayoutCollection(ArrayList bars, UICommandManager manager)
		{
			this._tbList = bars;
			this.iCommandManager = manager;
		}

		#region Implementation of IJanusXmlLayoutsSupport
		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
		    get { return null; }
		}

		/// <summary>
		/// Marks this object as a collection, so each child value is one bar, stored under the
		/// bar's key.
		/// </summary>
		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return true; }
		}

		/// <summary>
		/// Loads Layout values
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			// Each entry's name is matched against the manager's bars by key. Names with no
			// matching bar are skipped. Bars with no entry keep their current row.
			for (int i = 0; i < reader.Count; i++)
			{
				PropertyValue pv = reader[i];
				UICommandBar bar = this.iCommandManager.CommandBars.GetCommandBarByKey(pv.Name);
				if (bar != null)
				{
					ToolbarLayoutData layoutData = new ToolbarLayoutData(bar);
					pv.DeserializeObject(layoutData);
				}
			}
		}

		/// <summary>
		/// Saves Layout values
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			// One entry per bar in the list, named by the bar's Key, which Deserialize later uses
			// to find the bar again.
			foreach (UICommandBar uic in this._tbList)
			{
				ToolbarLayoutData layoutData = new ToolbarLayoutData(uic);
				info.AddValue(uic.Key, layoutData);
			}
		}
		#endregion Implementation of IJanusXmlLayoutsSupport
	}
	#endregion ToolBarsLayoutData

	/// <summary>
	/// Class for painting Menubar CommandBars
	/// </summary>
	internal partial class JNSCG
	{
		internal JNSCG(UICommandManager commandManager)
		{
			this.SetCommandManager(commandManager);
		}

		#region Painter Specific code

		/// <summary>
		/// Base style that every row starts from. It is set by SetCommandManager and stays null
		/// while no manager has been set, so Draw needs a non-null manager first.
		/// </summary>
		UIFormatStyle iFont = null;
		/// <summary>
		/// Created lazily by CalculateHeight and shared by all text drawing. DrawIcon changes its
		/// alignment for a moment.
		/// </summary>
		StringFormat iStringFormat = null;
		UICommandManager iCommandManager = null;
		/// <summary>
		/// The last font passed to CalculateHeight; DrawIcon draws text with it.
		/// </summary>
		Font iFontBitmap = null;

		/// <summary>
		/// Width of the image strip down the left side. It starts at 24 and only ever grows, as
		/// CalculateHeight sees wider images.
		/// </summary>
		int iImageAreaWidth = 24;
		VisualStyle iVisualStyle;
		bool iUseThemes = false;
		UIPopupSettings iToolBarSettings = null;
		Color iControlColor = SystemColors.Control;
		Pen iHoverPen = null;

		Image GetImage(UICommand command)
		{
			// An explicit runtime image wins over the image list.
			if (command.RuntimeImage != null)
				return command.RuntimeImage;

			ImageList list = this.iCommandManager.GetImageList(View.SmallIcons, command);

			// The index is checked against the list's bounds, and any exception from the list
			// still yields null, so callers just get no image.
			if (command.RuntimeImageIndex >= 0 && list != null && command.RuntimeImageIndex < list.Images.Count)
			{
				try
				{
					return list.Images[command.RuntimeImageIndex];
				}
				catch
				{
					// if there is a mistake, do nothing.
					return null;
				}
			}
			return null;
		}

		public int CalculateHeight(UICommand command, Font font)
		{
			if (this.iStringFormat == null)
			{
				// Built once: no wrapping, text left-aligned and vertically centred, '&' hotkeys
				// underlined, and trailing spaces included in measurement.
				this.iStringFormat = new StringFormat();
				this.iStringFormat.FormatFlags |= StringFormatFlags.NoWrap;
				this.iStringFormat.Alignment = StringAlignment.Near;
				this.iStringFormat.LineAlignment = StringAlignment.Center;
				this.iStringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				this.iStringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			}

			this.iFontBitmap = font;
			// Example: a font 13.6 pixels high gives 13 + 6 = 19 before image sizing and the final
			// 4-pixel margin.
			int height = (int)font.GetHeight() + 6;
			int padding = 8;
			// Standard style leaves 6 pixels beside the image; the other styles leave 8.
			if (iVisualStyle == VisualStyle.Standard)
				padding = 6;

			int mWidth = 0;

			// The row grows to fit the icon or image plus 2 pixels, or the fixed image size when
			// one is set; the image area widens to that size.
			if (iCommandManager.SmallImageSize.IsEmpty)
			{
				if (command.RuntimeIcon != null)
				{
					mWidth = command.RuntimeIcon.Width + padding;
					if (command.RuntimeIcon.Height + 2 > height)
						height = command.RuntimeIcon.Height + 2;
				}
				else
				{
					Image image = GetImage(command);
					if (image != null)
					{
						mWidth = image.Width + padding;
						if (image.Height + 2 > height)
							height = image.Height + 2;
					}
				}
			}
			else
			{
				// With a fixed image size, every row is sized to it. Example: 32x32 under
				// Office2003 gives mWidth 40 and height 34, then 38 after the margin.
				mWidth = iCommandManager.SmallImageSize.Width + padding;
				if (iCommandManager.SmallImageSize.Height + 2 > height)
					height = iCommandManager.SmallImageSize.Height + 2;
			}

			if (command.Control != null && command.CommandType == CommandType.ControlPopup && command.CommandType == CommandType.ColorPickerCommand)
				return 0;

			// The strip never shrinks. Example: a 16-pixel icon under Office2003 needs 24 and
			// leaves the width unchanged, while a 32-pixel image widens it to 40. Measure every
			// row before painting so the strip width is the same for all rows.
			if (this.iImageAreaWidth < mWidth)
				this.iImageAreaWidth = mWidth;

			// Adds two pixels to the top and two pixels to the bottom.
			height += 4;

			return height;
		}

		public UICommandManager GetCommandManager()
		{
			return this.iCommandManager;
		}

		public void SetCommandManager(UICommandManager value)
		{
			// Passing the same manager again does nothing, so styles are not re-read from it.
			// Passing null clears the reference but keeps the cached styles.
			if (this.iCommandManager != value)
			{
				this.iCommandManager = value;
				if (this.iCommandManager != null)
				{
					this.iVisualStyle = this.iCommandManager.VisualStyle;
					// Themes are used only when the manager asks for them and ThemeSupport.d()
					// also returns true.
					this.iUseThemes = this.iCommandManager.UseThemes && ThemeSupport.d();
					this.iToolBarSettings = this.iCommandManager.GetPopupSettings(this.iVisualStyle);
					this.iToolBarSettings.StateStyles.FormatStyle.ForeColor = SystemColors.ControlText;

					if (this.iUseThemes)
					{
						if (this.iVisualStyle == VisualStyle.Office2003)
						{
							// Themed Office2003 takes its image-area gradient, hot background,
							// control colour and hover border colour from this "Toolbar" object,
							// then releases its resources.
							JNSCX _ScrollBarThemeP = new JNSCX("Toolbar", true);

							this.iToolBarSettings.ImageAreaFormatStyle.BackColor = _ScrollBarThemeP.ImageAreaBackColor;
							this.iToolBarSettings.ImageAreaFormatStyle.BackColorGradient = _ScrollBarThemeP.ImageAreaGradientColor;
							this.iToolBarSettings.ImageAreaFormatStyle.BackgroundGradientMode = BackgroundGradientMode.Horizontal;
							this.iToolBarSettings.StateStyles.HotFormatStyle.BackColor = _ScrollBarThemeP.HotBackColor;
							this.iToolBarSettings.StateStyles.HotFormatStyle.Blend = 0;

							iControlColor = _ScrollBarThemeP.ControlColor;

							this.iFont = new UIFormatStyle(this.iToolBarSettings.StateStyles.FormatStyle);
							iHoverPen = new Pen(_ScrollBarThemeP.HotBorderColor);
							_ScrollBarThemeP.ReleaseResources();
							_ScrollBarThemeP = null;
							return;
						}
						else
						{
							// Themed non-Office2003 styles use plain menu colours and create no
							// hover pen. Selection there is painted with system highlight colours
							// in GetFormatStyle.
							this.iFont = new UIFormatStyle();
							this.iFont.BackColor = SystemColors.Menu;
							this.iFont.ForeColor = SystemColors.ControlText;
							return;
						}
					}
					else
					{
						if (iVisualStyle == VisualStyle.Office2003)
							this.iToolBarSettings.ImageAreaFormatStyle.BackgroundGradientMode = BackgroundGradientMode.Horizontal;

						// Unthemed styles keep the popup settings' format and outline hot items
						// with the system highlight colour.
						this.iFont = new UIFormatStyle(this.iToolBarSettings.StateStyles.FormatStyle);
						iHoverPen = new Pen(SystemColors.Highlight);
					}
				}
			}
		}

		UIFormatStyle GetFormatStyle(CommandItem data)
		{
			// A copy, so merging per-row styles never changes the shared base style.
			UIFormatStyle format = new UIFormatStyle(this.iFont);
			// The style comes from the base command; the manager's own commands, which the list shows, are
			// their own base.
			UICommand baseCommand = data.Command.BaseCommand != null ? data.Command.BaseCommand : data.Command;

			if (!baseCommand.FormatStyle.IsNull())
			{
				// Keeps font settings excepts background color modes.
				format = format.Merge(baseCommand.FormatStyle);
			}
			// Selected rows take solid system highlight colours when themed outside Office2003.
			// Otherwise the hot state style is merged over the row's format.
			if (data.HasSelection())
				if (this.iUseThemes && this.iVisualStyle != VisualStyle.Office2003)
				{
					format.BackColor = SystemColors.Highlight;
					format.Blend = 0;
					format.BackgroundGradientMode = BackgroundGradientMode.Solid;
					format.ForeColor = SystemColors.HighlightText;
				}
				else
				{
					format = format.Merge(this.iToolBarSettings.StateStyles.HotFormatStyle);
				}
			return format;
		}
		// A checked command's image is framed sunken, as a pressed button.
		void DrawButton(Graphics g, CommandItem da, Rectangle r)
		{
			if (da.Command != null && da.Command.IsChecked && !da.ImageRectangle.IsEmpty)
				DrawingHelper.DrawRectangle(g, this.iControlColor, SystemColors.ControlDark, da.ImageRectangle, BorderStyle.SunkenLight3D);
		}

		// The customize dialog's command list measures and draws its rows under these names.
		internal int GetItemHeight(UICommand command, Font font)
		{
			return this.CalculateHeight(command, font);
		}

		internal void Paint(Graphics g, CommandItem da, Rectangle r)
		{
			this.Draw(g, da, r);
		}

		public void Draw(Graphics g, CommandItem da, Rectangle r)
		{
			// The whole row is first filled with the base background, before the row-specific
			// format is applied.
			Brush brush = this.iFont.GetBackgroundBrush(r);
			if (brush != null)
				g.FillRectangle(brush, r);

			UIFormatStyle format = GetFormatStyle(da);

			bool drawImageArea = false;
			// The image strip is painted for every style except Standard, and is skipped when
			// themes are on outside Office2003.
			if (this.iVisualStyle != VisualStyle.Standard)
			{
				if (!(this.iUseThemes && this.iVisualStyle != VisualStyle.Office2003))
				{
					Rectangle rI = new Rectangle(r.X, r.Y, this.iImageAreaWidth, r.Height);
					Brush ib = iToolBarSettings.ImageAreaFormatStyle.GetBackgroundBrush(rI);
					if (ib != null)
						g.FillRectangle(ib, rI);

					// The strip's brushes are released right away, because the shared settings
					// object creates them again on each call.
					iToolBarSettings.ImageAreaFormatStyle.DisposeBrushes();
					drawImageArea = true;
				}
			}

			this.DrawButton(g, da, r);
			this.DrawContent(g, da, drawImageArea, format, Rectangle.Empty);

			// Separator rows get only a line. All other rows get an image, text and, for parents,
			// an arrow.
			if (da.Command != null && da.Command.IsSeparator)
			{
				this.DrawText(g, da);
			}
			else
			{
				this.DrawIcon(g, da, format.GetTextBrush(), format.BackColor, format.ForeColor);
			}
			// To Dispose Brush.
			format.DisposeBrushes();
		}

		/// <summary>
		/// Draws Separator Line.
		/// </summary>
		/// <param name="g">Graphics Handle.</param>
		/// <param name="da">Data structure for internal drawing;</param>
		void DrawText(Graphics g, CommandItem da)
		{
			// Themed non-Office2003 draws a faint line at y+3 across nearly the full width.
			// Otherwise Standard draws an etched dark-and-light pair, inset 13 pixels on each
			// side. Other styles draw one line that starts 8 pixels past the image rectangle.
			if (!iUseThemes || iVisualStyle == VisualStyle.Office2003)
			{
				if (iVisualStyle == VisualStyle.Standard)
				{
					g.DrawLine(SystemPens.ControlDark, da.Bounds.X + 13, da.Bounds.Y + 5, da.Bounds.Right - 13, da.Bounds.Y + 5);
					g.DrawLine(SystemPens.ControlLightLight, da.Bounds.X + 13, da.Bounds.Y + 6, da.Bounds.Right - 13, da.Bounds.Y + 6);
				}
				else
				{
					Pen drawPen = null;
					if (this.iUseThemes)
						drawPen = new Pen(JNSCX.GetSeparatorColor());
					else
						drawPen = new Pen(DrawingHelper.BlendColors(SystemColors.ControlDark, SystemColors.Window, 0.7f));

					g.DrawLine(drawPen, da.Bounds.X + da.ImageRectangle.Width + 8, da.Bounds.Y + 1, da.Bounds.Right, da.Bounds.Y + 1);
					drawPen.Dispose(); 
					drawPen = null;
				}
			}
			else
			{
				Pen drawPen = new Pen(DrawingHelper.BlendColors(SystemColors.ControlDark, SystemColors.Window, 0.7F));
				g.DrawLine(drawPen, da.Bounds.X + 1, da.Bounds.Y + 3, da.Bounds.Right - 2, da.Bounds.Y + 3);
				drawPen.Dispose();
				drawPen = null;
			}
		}

		public void Dispose()
		{
			// The string format and hover pen are nulled after disposal, so a later
			// CalculateHeight creates a new format.
			if (this.iFont != null)
				this.iFont.DisposeBrushes();

			if (this.iStringFormat != null)
			{
				this.iStringFormat.Dispose();
				this.iStringFormat = null;
			}

			if (this.iHoverPen != null)
			{
				this.iHoverPen.Dispose();
				this.iHoverPen = null;
			}
		}

		/// <summary>
		/// Draws the background and border of the button.
		/// </summary>
		/// <param name="g">The graphics surface to draw the control on.</param>
		/// <param name="da">Data structure for internal drawing.</param>
		void DrawContent(Graphics g, CommandItem da, bool drawImageArea, UIFormatStyle format, Rectangle saEx)
		{
			Rectangle r = da.Bounds;

			// With no image strip, or on a selected row, the whole bounds are filled with the row
			// format. Otherwise only the text part, widened to the row's right edge, is filled so
			// the strip stays visible.
			if (!drawImageArea || da.HasSelection())
			{
				if (this.iVisualStyle != VisualStyle.Standard || this.iUseThemes)
				{
					// A 1-pixel inset all round leaves room for the hover outline drawn below.
					r.Inflate(-1, -1);
				}
				else
				{
					r.Inflate(-1, 0);
					// In unthemed Standard style, a selected row with a check image is filled only
					// to the right of the image, so the raised frame DrawIcon draws around it is
					// not covered.
					if (da.HasSelection())
					{
						ImageList list = iCommandManager.GetImageList(View.SmallIcons, da.Command);
						Image image = DrawingHelper.GetCheckImage(list, da, View.SmallIcons);

						if (image != null)
						{
							r.X = r.X + da.ImageRectangle.Width;
							r.Width = r.Width - da.ImageRectangle.Width;
						}
					}
				}

				Brush brushBg = format.GetBackgroundBrush(r);
				if (brushBg != null)
					g.FillRectangle(brushBg, r);

				if (this.iVisualStyle != VisualStyle.Standard && da.HasSelection() && this.iHoverPen != null)
					DrawingHelper.DrawEmptyRectWithPen(g, this.iHoverPen, r);
			}
			else
			{
				r = da.TextRectangle;
				r.Width += (da.Bounds.Right - da.TextRectangle.Right);
				r.Inflate(-1, -1);

				Brush brushBg = format.GetBackgroundBrush(r);
				if (brushBg != null)
					g.FillRectangle(brushBg, r);
			}

			// Only rows with a text-box rectangle, the combo-like commands, get the box and
			// button.
			if (!da.TextBoxRectangle.IsEmpty)
				this.DrawComboBoxButton(g, da, format);
		}

		/// <summary>
		/// Draws specified combo box button.
		/// </summary>
		/// <param name="g">The graphics surface to draw.</param>
		/// <param name="da">The Data to draw.</param>
		/// <param name="format">The format style for hot.</param>
		void DrawComboBoxButton(Graphics g, CommandItem da, UIFormatStyle format)
		{
			g.FillRectangle(SystemBrushes.Window, da.TextBoxRectangle);

			// Themed non-Office2003 hands the box to ThemeSupport.a and, for combo and font
			// pickers, draws a themed thumb as wide as a vertical scroll bar at the box's right
			// edge.
			if (this.iUseThemes && this.iVisualStyle != VisualStyle.Office2003)
			{
				ThemeSupport.a(g, da.TextBoxRectangle, true, true);

				if (da.Command.CommandType == CommandType.ComboBoxCommand || da.Command.CommandType == CommandType.FontPickerCommand)
				{
					int scrollBarWidth = SystemInformation.VerticalScrollBarWidth;

					Rectangle rThumb = new Rectangle(da.TextBoxRectangle.Right - scrollBarWidth - 1, da.TextBoxRectangle.Y + 1, scrollBarWidth, da.TextBoxRectangle.Height - 2);
					JNSCX.ThemedComboThumb(g, rThumb, da.HasSelection(), false, true);
				}
				return;
			}

			// The box border depends on state. Unselected rows get a control-colour outline.
			// Selected rows get a sunken frame outside Standard, and otherwise the hover pen.
			if (!da.HasSelection())
			{
				Pen pen1 = new Pen(iControlColor);
				DrawingHelper.DrawEmptyRectWithPen(g, pen1, da.TextBoxRectangle);
				pen1.Dispose();
				pen1 = null;
			}
			else if (this.iVisualStyle != VisualStyle.Standard)
			{
				Rectangle r = da.TextBoxRectangle;
				r.Inflate(0, 1);
				DrawingHelper.DrawRectangle(g, iControlColor, System.Drawing.SystemColors.ControlDark, r, BorderStyle.SunkenLight3D);
			}
			else if (this.iHoverPen != null)
			{
				DrawingHelper.DrawEmptyRectWithPen(g, this.iHoverPen, da.TextBoxRectangle);
			}

			if (da.Command.CommandType == CommandType.ComboBoxCommand || da.Command.CommandType == CommandType.FontPickerCommand)
			{
				// An 11-pixel button 13 pixels in from the right edge. Example: a box with Right
				// 200, Y 10 and Height 20 gives x 187, y 12, 11x16. When selected outside Standard
				// it grows by 2 on each side, to x 185, y 10, 15x20.
				Rectangle rComboButton = new Rectangle(da.TextBoxRectangle.Right - 13, da.TextBoxRectangle.Y + 2, 11, da.TextBoxRectangle.Height - 4);
				Brush drawerBrush1 = null;
				if (da.HasSelection())
				{
					if (this.iVisualStyle != VisualStyle.Standard)
					{
						drawerBrush1 = new SolidBrush(format.GetActualColor());
						rComboButton.Inflate(2, 2);
					}
					else
					{
						drawerBrush1 = new SolidBrush(iControlColor);
						rComboButton.Inflate(1, 1);
					}
				}
				else
				{
					drawerBrush1 = new SolidBrush(iControlColor);
				}
				g.FillRectangle(drawerBrush1, rComboButton);

				if (da.HasSelection() && this.iHoverPen != null)
				{
					if (iVisualStyle == VisualStyle.Standard)
						DrawingHelper.DrawRectangle(g, iControlColor, System.Drawing.SystemColors.ControlDark, rComboButton, BorderStyle.RaisedLight3D);
					else
						DrawingHelper.DrawEmptyRectWithPen(g, this.iHoverPen, rComboButton);
				}
				drawerBrush1.Dispose();
				drawerBrush1 = null;

				DrawingHelper.DrawArrow(g, 11, rComboButton, 1, SystemPens.ControlText);
			}
		}

		/// <summary>
		/// Draws the Checked background or Pressed.
		/// </summary>
		/// <param name="g">The graphics surface to draw the control on.</param>
		/// <param name="da">Data structure for internal drawing.</param>
		void DrawIcon(Graphics g, CommandItem da, Brush textBrush, Color backBrush, Color foreBrush)
		{
			Rectangle r = da.ImageRectangle;
			Size imageSize = Size.Empty;
			bool isChecked = da.Command.IsChecked;
			// Empty colours from the format fall back to the system control colours, so image
			// drawing and the arrow pen always get a real colour.
			if (backBrush.IsEmpty)
				backBrush = SystemColors.Control;
			if (foreBrush.IsEmpty)
				foreBrush = SystemColors.ControlText;

			if (da.Command.RuntimeIcon != null)
			{
				// With no fixed image size, the icon's own size is used.
				if (iCommandManager.SmallImageSize.IsEmpty)
					imageSize = da.Command.RuntimeIcon.Size;
				else
					imageSize = iCommandManager.SmallImageSize;

				// Adjusts position.
				r.X += (r.Width - imageSize.Width) / 2;
				// The image is centred in its rectangle. Example: a 16-pixel icon in a
				// 24-pixel-wide rectangle moves right by (24 - 16) / 2 = 4.
				r.Y += (r.Height - imageSize.Height) / 2;

				r.Size = imageSize;

				// Unthemed Standard shows a selected image as a raised button, with a frame 2
				// pixels outside the image.
				if (da.HasSelection() && this.iVisualStyle == VisualStyle.Standard && !this.iUseThemes)
				{
					r.Inflate(2, 2);
					DrawingHelper.DrawRectangle(g, this.iFont.BackColor, SystemColors.ControlDark, r, BorderStyle.RaisedLight3D);
					r.Inflate(-2, -2);
				}

				// The cast to ControlItem throws if da is any other kind of CommandItem.
				DrawingHelper.DrawImage(g, da.Command.RuntimeIcon, null, -1, null, r, ((ControlItem)da).Enabled, da.HasSelection(), false,
 backBrush, this.iVisualStyle, this.iUseThemes, null);
			}
			else
			{
				ImageList list = iCommandManager.GetImageList(View.SmallIcons, da.Command);
				Image image = DrawingHelper.GetCheckImage(list, da, View.SmallIcons);
				int mode = DrawingHelper.GetIconSize(list, da, View.SmallIcons);

				if (image != null)
				{
					if (iCommandManager.SmallImageSize.IsEmpty)
						imageSize = image.Size;
					else
						imageSize = iCommandManager.SmallImageSize;

					// Adjusts position.
					r.X += (r.Width - imageSize.Width) / 2;
					r.Y += (r.Height - imageSize.Height) / 2;

					r.Size = imageSize;

					if (da.HasSelection() && this.iVisualStyle == VisualStyle.Standard && !this.iUseThemes)
					{
						r.Inflate(2, 2);
						DrawingHelper.DrawRectangle(g, this.iFont.BackColor, SystemColors.ControlDark, r, BorderStyle.RaisedLight3D);
						r.Inflate(-2, -2);
					}

					DrawingHelper.DrawImage(g, null, image, mode, list, r, ((ControlItem)da).Enabled, da.HasSelection(), false, backBrush, this.iVisualStyle, this.iUseThemes,
						null);
				}
			}

			// Text uses the font recorded by CalculateHeight and the shared StringFormat.
			if (textBrush != null)
			{
				g.DrawString(da.Text, iFontBitmap, textBrush, da.TextRectangle, this.iStringFormat);
				if (da.theShortcut != "")
				{
					// The shortcut is right-aligned in the same text rectangle. Alignment is then
					// set back to Near because the format is shared with every later row.
					this.iStringFormat.Alignment = StringAlignment.Far;
					g.DrawString(da.theShortcut, iFontBitmap, textBrush, da.TextRectangle, this.iStringFormat);
					this.iStringFormat.Alignment = StringAlignment.Near;
				}
			}

			if (da.Command.IsParent)
			{
				// Parent commands get a 17-pixel arrow box ending 2 pixels inside the right edge,
				// drawn in the row's foreground colour.
				Rectangle rectArrow = new Rectangle(da.Bounds.Right - 19, da.Bounds.Y, 17, da.Bounds.Height);
				Pen drawPen = new Pen(foreBrush);
				DrawingHelper.DrawArrow(g, 17, rectArrow, 1, drawPen);
				drawPen.Dispose();
				drawPen = null;
			}
		}
		#endregion Painter Specific code
	}
}
