/*
 * Paints the background and images, computes margins and spacing, scrolls and hit-tests layout,
 * routes keyboard shortcuts, and moves focus for a control that shows groups of entries. Painting
 * fills the background either through the themed renderer jp or through a brush from gz. An image
 * drawn by the ip mode and the watermark go on top of that fill. Scrolling keeps jn in step with
 * the scroll bar gl. Each scroll shifts the stored bounds of every visible group and item in ih by
 * 8 pixels per unit, so layout is not recomputed. A message filter checks key-down messages
 * against the items' Shortcut values. Container controls created for items and groups feed focus
 * changes back into ActiveItem and ActiveGroup.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// Represents a control that customizes a user interface with tasks and other shortcuts organized by categories.
	/// </summary>
	public partial class ExplorerBar : Control, JNST, ISupportInitialize, IVisualStyleManagerListener, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, IMessageFilter, ISupportVisualStyles, IPersistComponentSettings
	{
		/// <summary>
		/// Office2010, Office2007 and VS2010 take the same drawing path here. Every other
		/// VisualStyle value returns false.
		/// </summary>
		internal bool IsOffice2010Style(VisualStyle vStyle)
		{
			if (vStyle == VisualStyle.Office2010 || vStyle == VisualStyle.Office2007 || vStyle == VisualStyle.VS2010)
				return true;
			else
				return false;
		}
		/// <summary>
		/// Tests area as a bit mask against the flags in ka. If area combines several flags, one
		/// shared bit is enough to return true.
		/// </summary>
		internal bool HasOwnerDrawn(OwnerDrawnArea area)
		{
			if ((this.ka & area) != 0)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Fills clipRectangle at the given alpha. When the control is enabled and its Background
		/// area is themed with a theme style other than None, the fill comes from jp. Otherwise it
		/// uses a brush built from the current format style merged with gz.
		/// </summary>
		private void DrawBackgroundArea(Graphics e, Rectangle clipRectangle, int opacity)
		{
			System.Drawing.Brush backgroundBrush = null;
			// A zero or negative width or height draws nothing, so no brush is created.
			if (clipRectangle.Width <= 0 || clipRectangle.Height <= 0)
				return;
			if (this.IsEnabledState() && ((this.ThemedAreas & ThemedArea.Background) != 0) && this.BackgroundThemeStyle != BackgroundThemeStyle.None)
			{
				// The themed renderer is created on first use and kept for later paints.
				if (this.jp == null)
					jp = new JNSW();
				VisualStyle visualStyleFromExplorerArea = GetVisualStyleFromExplorerArea(ExplorerArea.Background);
				jp.DrawBackground(e, clipRectangle, this.ie, opacity, visualStyleFromExplorerArea, this.jo);
			}
			else
			{
				ExplorerBarFormatStyle explorerBarFormatStyle = this.GetCurrentStyle();
				// Compute merges the current style with gz, and the merged result supplies the
				// colors, the gradient mode and the alpha source below.
				explorerBarFormatStyle = explorerBarFormatStyle.Compute(this.gz);
				System.Drawing.Color color = System.Drawing.Color.FromArgb(opacity, explorerBarFormatStyle.BackColor);
				System.Drawing.Color color2 = System.Drawing.Color.FromArgb(opacity, explorerBarFormatStyle.BackColorGradient);
				// A gradient across ie is tried first. A solid brush is the fallback, and when
				// neither is built nothing is filled.
				if (!explorerBarFormatStyle.BackColorGradient.IsEmpty)
				{
					backgroundBrush = UtilitiesGDI.CreateGradientBrush(color, color2, this.ie, explorerBarFormatStyle.BackgroundGradientMode);
				}
				else if (!explorerBarFormatStyle.BackColor.IsEmpty)
				{
					backgroundBrush = new SolidBrush(Color.FromArgb(opacity, color));
				}
				if (backgroundBrush != null)
				{
					e.FillRectangle(backgroundBrush, clipRectangle);
				}
			}
			// Only a brush created in the unthemed branch reaches this point. This method owns
			// that brush, so it disposes it before returning.
			if (backgroundBrush != null)
			{
				backgroundBrush.Dispose();
				backgroundBrush = null;
			}
		}

		/// <summary>
		/// Paints in three layers, and later layers cover earlier ones: first the base fill
		/// (themed, or the gz style brush), then BackgroundImage laid out over ie, then the
		/// watermark.
		/// </summary>
		private void DrawBackground(Graphics e, Rectangle clipRectangle)
		{
			System.Drawing.Brush backgroundBrush = null;
			if (this.IsAreaThemed(ThemedArea.Background) && this.BackgroundThemeStyle != BackgroundThemeStyle.None)
			{
				if (this.jp == null)
					this.jp = new JNSW();
				// If the themed draw returns false, the plain style brush paints the area instead,
				// so a themed background that cannot be drawn still leaves the area filled.
				if (!this.DrawExplorerBarThemedBackground(e, this.BackgroundThemeStyle, clipRectangle, clipRectangle, ExplorerArea.Background, false, false, this.Enabled, false))
				{
					if ((backgroundBrush = this.gz.GetCurrentStyleBrush(ClientRectangle)) != null)
					{
						e.FillRectangle(backgroundBrush, clipRectangle);
						// This brush comes from gz, so it is handed back through
						// ClearCurrentStyleBrush rather than disposed here.
						this.gz.ClearCurrentStyleBrush();
					}
				}
			}
			else if ((backgroundBrush = this.gz.GetCurrentStyleBrush(ClientRectangle)) != null)
			{
				e.FillRectangle(backgroundBrush, clipRectangle);
				this.gz.ClearCurrentStyleBrush();
			}
			if (this.BackgroundImage != null)
			{
				// Only the Centered, Stretched and Tiled modes draw the image. Any other ip value
				// leaves just the fill.
				switch (this.ip)
				{
					case ImageDrawMode.Centered:
						this.DrawCenteredBackground(e, this.BackgroundImage, this.ie, clipRectangle);
						break;
					case ImageDrawMode.Stretched:
						this.DrawStretchedBackground(e, this.BackgroundImage, this.ie, clipRectangle);
						break;
					case ImageDrawMode.Tiled:
						DrawTiledBackground(e, this.BackgroundImage, this.ie, clipRectangle);
						break;
				}
			}
			this.WatermarkImage.Draw(e, clipRectangle);
		}

		/// <summary>
		/// Sets ie to the client rectangle shrunk by the border thickness in gu. gu is 0 when there
		/// is no border. When the border is not themed, gu is -2 for Sunken or Raised borders and
		/// -1 for other borders. When the border is themed, gu is -1 if the border style is
		/// owner-drawn and -2 if it is not.
		/// </summary>
		private void CalcClientArea()
		{
			this.ie = ClientRectangle;
			if (this.GetBorderStyle() == BorderStyle.None)
			{
				this.gu = 0;
				return;
			}
			else
			{
				if (!this.IsAreaThemed(ThemedArea.Border))
				{
					if (this.GetBorderStyle() == BorderStyle.Sunken || this.GetBorderStyle() == BorderStyle.Raised)
					{
						this.gu = -2;
					}
					else
					{
						this.gu = -1;
					}
				}
				else
				{
					bool isBorderOwnerDrawn = this.GetIsBorderStyleOwnerDrawn(VisualStyleAreas.BorderStyle);
					if (isBorderOwnerDrawn)
					{
						this.gu = -1;
					}
					else
					{
						this.gu = -2;
					}
				}
				// Inflating by a negative gu shrinks every side. For example, a 200×300 client
				// area with gu = -2 gives ie at (2,2) with size 196×296.
				this.ie.Inflate(this.gu, this.gu);
				return;
			}
		}

		/// <summary>
		/// Repaints only the overlap of bounds and clipRectangle. Images are still laid out against
		/// bounds, so a partial repaint lines up with the full paint. The bottom region and the
		/// watermark are drawn after the fill and the image.
		/// </summary>
		private void DrawBackground(Graphics e, Rectangle clipRectangle, Rectangle bounds)
		{
			Rectangle intersectRect = System.Drawing.Rectangle.Intersect(bounds, clipRectangle);
			System.Drawing.Brush backgroundBrush = null;
			// If bounds and the clip do not overlap, Intersect returns an empty rectangle and
			// nothing is painted.
			if (intersectRect.Width == 0 || intersectRect.Height == 0)
				return;
			ExplorerBarFormatStyle explorerBarFormatStyle = this.GetCurrentStyle();
			explorerBarFormatStyle = explorerBarFormatStyle.Compute(this.gz);
			if (this.IsAreaThemed(ThemedArea.Background) && this.BackgroundThemeStyle != BackgroundThemeStyle.None)
			{
				if (kc && this.jp == null)
					this.jp = new JNSW();
				// The themed renderer gets ie as the full area and intersectRect as the part to
				// paint, so theme gradients stay anchored to the whole control.
				if (!this.DrawExplorerBarThemedBackground(e, this.BackgroundThemeStyle, this.ie, intersectRect, ExplorerArea.Background, false, false, this.Enabled, false))
				{
					if ((backgroundBrush = explorerBarFormatStyle.GetCurrentStyleBrush(ClientRectangle)) != null)
					{
						e.FillRectangle(backgroundBrush, intersectRect);
						this.gz.ClearCurrentStyleBrush();
					}
				}
			}
			else if ((backgroundBrush = explorerBarFormatStyle.GetCurrentStyleBrush(ClientRectangle)) != null)
			{
				e.FillRectangle(backgroundBrush, intersectRect);
				this.gz.ClearCurrentStyleBrush();
			}
			if (this.BackgroundImage != null)
			{
				switch (this.ip)
				{
					case ImageDrawMode.Centered:
						this.DrawCenteredBackground(e, this.BackgroundImage, bounds, intersectRect);
						break;
					case ImageDrawMode.Stretched:
						this.DrawStretchedBackground(e, this.BackgroundImage, bounds, intersectRect);
						break;
					case ImageDrawMode.Tiled:
						DrawTiledBackground(e, this.BackgroundImage, bounds, intersectRect);
						break;
				}
			}

			this.DrawBottomRegion(e);
			// The watermark is drawn last, over the bottom region, and is laid out against ie
			// rather than the repaint rectangle.
			this.WatermarkImage.Draw(e, this.ie);
			if (backgroundBrush != null)
			{
				backgroundBrush.Dispose();
				backgroundBrush = null;
			}
		}
		/// <summary>
		/// Fills the part of a group's bounds that lies inside the clip, then draws the group's own
		/// BackgroundImage using its BackgroundImageDrawMode.
		/// </summary>
		internal void DrawGroupBackground(Graphics e, ExplorerBarGroup group, System.Drawing.Rectangle bounds, System.Drawing.Brush backBrush, System.Drawing.Rectangle clipRectangle)
		{
			Rectangle intersectRect = System.Drawing.Rectangle.Intersect(clipRectangle, bounds);
			if (intersectRect.Width <= 0 || intersectRect.Height <= 0)
				return;

			// The caller supplies backBrush and keeps ownership of it. This method never disposes
			// it, and a null brush skips the fill.
			if (backBrush != null)
				e.FillRectangle(backBrush, intersectRect);

			if (group.BackgroundImage != null)
			{
				switch (group.BackgroundImageDrawMode)
				{
					case ImageDrawMode.Centered:
						this.DrawCenteredBackground(e, group.BackgroundImage, bounds, intersectRect);
						break;
					case ImageDrawMode.Stretched:
						this.DrawStretchedBackground(e, group.BackgroundImage, bounds, intersectRect);
						break;
					case ImageDrawMode.Tiled:
						DrawTiledBackground(e, group.BackgroundImage, bounds, intersectRect);
						break;
				}
			}
		}
		/// <summary>
		/// Tiles the image row by row from the top-left of bounds. The last column and row can run
		/// past the right and bottom edges. For example, bounds 100×50 with a 40×30 image draws
		/// columns at x offsets 0, 40 and 80 and rows at 0 and 30, which is six draws.
		/// </summary>
		private void DrawTiledBackground(Graphics e, System.Drawing.Image image, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clipRectangle)
		{
			int x = bounds.X;
			int y = bounds.Y;
			while (y < bounds.Bottom)
			{
				while (x < bounds.Right)
				{
					Rectangle rc = new Rectangle(x, y, image.Width, image.Height);
					e.DrawImage(image, rc, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
					x += image.Width;
				}
				// x goes back to the left edge before each new row, so every row starts aligned
				// with bounds.X.
				x = bounds.X;
				y += image.Height;
			}
		}
		/// <summary>
		/// The watermark object is created on first access and holds a reference to this control,
		/// so callers never get null.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
		[Category("Appearance"), Description("Indicates how to draw a watermark image in the background.")]
		public ExplorerBarWatermarkImage WatermarkImage
		{
			get
			{
				if (this.iq == null)
					this.iq = new ExplorerBarWatermarkImage(this);

				return this.iq;
			}
		}
		/// <summary>
		/// If the watermark was never accessed, there is nothing to serialize, and the check avoids
		/// creating the watermark object just to ask.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeWatermarkImage()
		{
			if (this.iq == null)
				return false;

			return this.iq.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetWatermarkImage()
		{
			if (this.WatermarkImage != null)
				this.WatermarkImage.Reset();
		}
		/// <summary>
		/// Centers the image at its natural size, with no scaling. For example, bounds
		/// (0,0,200,100) and a 50×40 image give x = 75 and y = 30. An image larger than bounds gets
		/// a negative offset and extends past the edges.
		/// </summary>
		private void DrawCenteredBackground(Graphics e, System.Drawing.Image image, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clipRectangle)
		{
			int x = bounds.X + (bounds.Width - image.Width) / 2;
			int y = bounds.Y + (bounds.Height - image.Height) / 2;
			e.DrawImage(image, new Rectangle(x, y, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}
		/// <summary>
		/// Scales the whole image to fill bounds, whatever its aspect ratio.
		/// </summary>
		private void DrawStretchedBackground(Graphics e, System.Drawing.Image image, System.Drawing.Rectangle bounds, System.Drawing.Rectangle clipRectangle)
		{
			e.DrawImage(image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
		}
		/// <summary>
		/// Gets or sets the size used to draw images in the ExplorerBarGroup and ExplorerBarItem associated with the control.
		/// </summary>
		[Category("Appearance"), Localizable(true), Description("Determines the size that images will have when drawing a group or an item.")]
		public Size ImageSize
		{
			get
			{
				return this.ir;
			}
			set
			{
				if (this.ir != value)
				{
					this.ir = value;
					this.RaisePropertyChanged();
				}
			}
		}
		/// <summary>
		/// Size.Empty is the default value, so only a size that is not empty is written out.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeImageSize()
		{
			return !this.ir.Equals(Size.Empty);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetImageSize()
		{
			this.ImageSize = System.Drawing.Size.Empty;
		}
		/// <summary>
		/// Gets or sets a reference to an ImageList component that provides images for ExplorerBarGroup and ExplorerBarItem objects.
		/// </summary>
		[DefaultValue(null), Description("The ImageList that contains the Image objects used by the ExplorerBarGroup and ExplorerBarItem objects."), Category("Appearance")]
		public ImageList ImageList
		{
			get
			{
				return this.it;
			}
			set
			{
				if (this.it != value)
				{
					this.it = value;
				}
			}
		}

		#region JNST Members
		ExplorerBar JNST.ExplorerBar
		{
			get
			{
				return this;
			}
		}
		private ExplorerBarItem HotItem
		{
			get
			{
				return this.iu;
			}
			// Only the newly assigned item's bounds are invalidated. The item that was hot before
			// is not repainted by this setter.
			set
			{
				this.iu = value;
				if (this.iu != null)
				{
					this.Invalidate(this.iu.Bounds);
				}
			}
		}
		private ExplorerBarGroup HotGroup
		{
			get
			{
				return this.iv;
			}
			set
			{
				this.iv = value;
				if (iv != null)
				{
					Rectangle groupRect = this.iv.ComputeVisible();
					// The group rectangle is grown by one pixel on each side, so the edge pixels
					// are repainted too.
					groupRect.Inflate(1, 1);
					this.Invalidate(groupRect);
				}
			}
		}
		/// <summary>
		/// Gets or sets the ExplorerBarItem object that appears selected in the ExplorerBar control.
		/// </summary>
		[DefaultValue(null), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExplorerBarItem SelectedItem
		{
			get
			{
				return this.iw;
			}
			set
			{
				// Assigning the same item does nothing. Otherwise the old item's IsSelected is
				// cleared before the new one's is set, so only one item reports selected, and then
				// the whole control is repainted.
				if (this.iw != value)
				{
					if (this.iw != null)
					{
						this.iw.IsSelected = false;
					}
					this.iw = value;
					if (this.iw != null)
					{
						this.iw.IsSelected = true;
					}
					Invalidate();
				}
			}
		}
		#endregion
		/// <summary>
		/// Gets or sets a value indicating if the selected ExplorerBarItem should continue appears selected when the user clicks o another ExplorerBarItem or ExplorerBarGroup.
		/// </summary>
		[Category("Behavior"), Description("Indicates if the ExplorerBarItem appears selected when the user clicks on it."), DefaultValue(false)]
		public bool KeepSelection
		{
			get
			{
				return this.ix;
			}
			set
			{
				if (this.ix != value)
				{
					this.ix = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets or sets the amount of pixels that will separate columns when two or more ExplorerBarGroup.Column property are set to different numbers.
		/// </summary>
		[Category("Behavior"), Description("The space, in pixels, between columns of groups."), DefaultValue(10)]
		public int ColumnSeparation
		{
			get
			{
				return this.iy;
			}
			set
			{
				if (this.iy != value)
				{
					this.iy = value;
					// The new value is always stored, but RaisePropertyChanged runs only when jk
					// is greater than 1.
					if (jk > 1)
					{
						this.RaisePropertyChanged();
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the amount of vertical space, in pixels, that will separate ExplorerBarGroup objects.
		/// </summary>
		[Category("Behavior"), Description("The vertical space, in pixels, between groups."), DefaultValue(-1)]
		public int GroupSeparation
		{
			get
			{
				return this.iz;
			}
			set
			{
				if (this.iz != value)
				{
					this.iz = value;
					this.RaisePropertyChanged();
				}
			}
		}
		/// <summary>
		/// The value -1 means "use the style default": 3 for VS2005, 1 for VS2010 and 10 for every
		/// other style. Any other value is returned as set, including other negative numbers.
		/// </summary>
		private int ComputedGroupSeparation()
		{
			if (this.iz != -1)
			{
				return this.iz;
			}

			if (this.VisualStyle == VisualStyle.VS2005)
				return 3;
			else if (this.VisualStyle == VisualStyle.VS2010)
                return 1;
            else
                return 10;
        }
		/// <summary>
		/// Gets or sets the amount of pixels that will separe the left side of the ExplorerBar control from the groups children.
		/// </summary>
		[Category("Layout"), Description("The left margin for the ExplorerBar control."), DefaultValue(-1)]
		public int LeftMargin
		{
			get
			{
				return this.ja;
			}
			set
			{
				if (this.ja != value)
				{
					this.ja = value;
					this.RaisePropertyChanged();
				}
			}
		}
		/// <summary>
		/// The left, right and top margins share one rule. A value of zero or more is used as set.
		/// A negative value falls back to 2 for VS2005 and VS2010 and to 6 for other styles.
		/// </summary>
		private int ComputedLeftMargin()
		{
			if (this.ja >= 0)
			{
				return this.ja;
			}

			if (this.VisualStyle == VisualStyle.VS2005 || this.VisualStyle == VisualStyle.VS2010)
				return 2;

			return 6;
		}
		private int ComputedRightMargin()
		{
			if (this.jb >= 0)
			{
				return this.jb;
			}

			if (this.VisualStyle == VisualStyle.VS2005 || this.VisualStyle == VisualStyle.VS2010)
				return 2;

			return 6;
		}
		private int ComputedTopMargin()
		{
			if (this.jc >= 0)
			{
				return this.jc;
			}

			if (this.VisualStyle == VisualStyle.VS2005 || this.VisualStyle == VisualStyle.VS2010)
				return 2;

			return 6;
		}
		/// <summary>
		/// Gets or sets the amount of pixels that will separe the right side of the ExplorerBar control from the groups children.
		/// </summary>
		[Category("Layout"), Description("The left right for the ExplorerBar control."), DefaultValue(-1)]
		public int RightMargin
		{
			get
			{
				return this.jb;
			}
			set
			{
				if (this.jb != value)
				{
					this.jb = value;
					this.RaisePropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the amount of pixels that will separe the top side of the ExplorerBarCotntrol from the groups.
		/// </summary>
		[Category("Layout"), Description("The top margin for the ExplorerBar control."), DefaultValue(-1)]
		public int TopMargin
		{
			get
			{
				return this.jc;
			}
			set
			{
				if (this.jc != value)
				{
					this.jc = value;
					this.RaisePropertyChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether an ampersand (&amp;) included in the text of the control is interpreted as an access key prefix character.
		/// </summary>
		[Category("Behavior"), Description("Indicates whether an ampersand (&) is included in the text of the control."), DefaultValue(true)]
		public bool UseMnemonic
		{
			get
			{
				return jd;
			}
			set
			{
				if (jd != value)
				{
					jd = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Midifies How the control text is rendered.
		/// </summary>
		[Description("Specifies whether the text rendering should be compatible with previous release of Windows Forms.")]
		public bool UseCompatibleTextRendering
		{
			get
			{
				// je stays null until the property is set. While it is null, the value follows
				// VisualStyleManager.DefaultUseCompatibleTextRendering. Setting a value equal to
				// that default still stores it explicitly.
				return je.HasValue ? je.Value : VisualStyleManager.DefaultUseCompatibleTextRendering;
			}
			set
			{
				if(je != value)
				{
					je = value;
					RaisePropertyChanged();
				}
			}
		}

		/// <summary>
		/// Clearing je to null puts the property back on the shared default. It raises a change
		/// only when a value had been set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetUseCompatibleTextRendering()
		{
			if(je.HasValue)
			{
				je = null;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Only an explicitly stored value is serialized, which matches the null default used by
		/// the getter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeUseCompatibleTextRendering()
		{
			return je.HasValue;
		}

		/// <summary>
		/// Mouse events on the scroll bar are passed on to this control. The cursor position is
		/// converted to client coordinates, so the handlers see points relative to the bar itself,
		/// not to the scroll bar.
		/// </summary>
		private void scrollBar_MouseDown(object sender, MouseEventArgs e)
		{
			Point position = Cursor.Position;
			position = this.PointToClient(position);
			MouseEventArgs e2 = new MouseEventArgs(e.Button, e.Clicks, position.X, position.Y, e.Delta);
			this.OnMouseDown(e2);
		}

		private void scrollBar_MouseUp(object sender, MouseEventArgs e)
		{
			Point position = Cursor.Position;
			position = this.PointToClient(position);
			MouseEventArgs e2 = new MouseEventArgs(e.Button, e.Clicks, position.X, position.Y, e.Delta);
			this.OnMouseUp(e2);
		}

		private void scrollBar_MouseMove(object sender, MouseEventArgs e)
		{
			Point position = Cursor.Position;
			position = this.PointToClient(position);
			MouseEventArgs e2 = new MouseEventArgs(e.Button, e.Clicks, position.X, position.Y, e.Delta);
			this.OnMouseMove(e2);
		}
		/// <summary>
		/// When gl appears or disappears, this shifts the stored bounds of every visible group, its
		/// plus/minus box and its expanded items, instead of running layout again.
		/// </summary>
		private void scrollBar_VisibleChanged(object sender, EventArgs e)
		{
			int num = 0;
			int num2 = 0;
			// num narrows each rectangle by the scroll bar's width when gl becomes visible and
			// widens it when gl hides. With a 17-pixel bar, showing it gives num = -17.
			if (this.gl.Visible)
			{
				num -= this.gl.Width;
			}
			else if (!this.gl.Visible)
			{
				num += this.gl.Width;
			}
			// In right-to-left layout the scroll bar's space is on the left side, so the
			// rectangles also move right by its width when it shows and left when it hides.
			if (this.RightToLeft == RightToLeft.Yes)
			{
				if (this.gl.Visible)
				{
					num2 += this.gl.Width;
				}
				else if (!this.gl.Visible)
				{
					num2 -= this.gl.Width;
				}
			}
			IEnumerator enumerator = this.ih.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ExplorerBarGroup explorerBarGroup = (ExplorerBarGroup)enumerator.Current;
					if (explorerBarGroup.Visible)
					{
						Rectangle rectangle = explorerBarGroup.ComputeVisible();
						rectangle.Width += num;
						rectangle.X += num2;
						explorerBarGroup.ComputeVisible(rectangle);
						foreach (ExplorerBarItem explorerBarItem in explorerBarGroup.Items)
						{
							// Items of a collapsed group keep their bounds as they were. Only
							// items of an expanded group that are visible are shifted.
							if (explorerBarGroup.Expanded && explorerBarItem.Visible)
							{
								rectangle = explorerBarItem.Bounds;
								rectangle.Width += num;
								rectangle.X += num2;
								explorerBarItem.ComputeVisible(rectangle);
							}
						}
						rectangle = explorerBarGroup.ComputePlusMinus();
						rectangle.Width += num;
						rectangle.X += num2;
						explorerBarGroup.ComputePlusMinus(rectangle);
					}
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			this.Invalidate(true);
		}
		/// <summary>
		/// Scrolls the ExplorerBar control to scroll and make visible the ExplorerBarGroup specified.
		/// </summary>
		public void EnsureVisible(ExplorerBarGroup group)
		{
			// When il is false, Update completes any pending paint before the bounds are read.
			if (!this.il)
			{
				this.Update();
			}
			// The plus/minus box is used for the bottom check. When that box is empty, the group's
			// visible rectangle is used instead.
			Rectangle rectangle = group.ComputePlusMinus();
			if (rectangle.IsEmpty)
			{
				rectangle = group.ComputeVisible();
			}
			if (group.ComputeVisible().Y < this.ie.Top && this.jn > 0)
			{
				int num = group.ComputeVisible().Y;
				int num2 = this.jn;
				// Scrolls up in 8-pixel steps until the group's top reaches ie.Top. For example, Y
				// = -20 with ie.Top = 2 takes three steps (-12, -4, 4), so jn goes from 10 to 7.
				while (num < this.ie.Top || this.jn == 0)
				{
					num += 8;
					num2--;
				}
				this.jn = num2;
				this.RaisePropertyChanged();
				return;
			}
			// A group that sticks out at the bottom scrolls down in 8-pixel steps. Each step
			// raises jn by one until the bottom is inside ie.
			if (rectangle.Bottom > this.ie.Bottom)
			{
				int num3 = rectangle.Bottom;
				int num4 = this.jn;
				while (num3 > this.ie.Bottom && num4 < this.gl.Maximum)
				{
					num3 -= 8;
					num4++;
				}
				this.jn = num4;
				this.RaisePropertyChanged();
			}
		}
		/// <summary>
		/// Gets or sets a value that indicates the current position of the vertical scroll box on the ExplorerBarGroup control.
		/// </summary>
		/// <returns>A numeric value that represents the position of the scroll box on the control's vertically scroll bar.</returns>
		[DefaultValue(0), Browsable(false), Description("Represents the current position of the scroll box on the scroll bar control.")]
		public int VerticalScrollPosition
		{
			get
			{
				return this.jn;
			}
			set
			{
				// The scroll bar is updated first when it exists, and then jn is made to match it.
				if (this.gl != null)
				{
					this.gl.Value = value;
				}
				this.jn = value;
			}
		}
		/// <summary>
		/// Scrolls the ExplorerBar control to scroll and make visible the ExplorerBarItem specified.
		/// </summary>
		public void EnsureVisible(ExplorerBarItem item)
		{
			if (!this.il)
			{
				this.Update();
			}
			// A collapsed parent group is expanded first, and then the control is updated again,
			// so item.Bounds is read after the group opens.
			if (item.Group != null && !item.Group.Expanded)
			{
				item.Group.Expanded = true;
				this.Update();
			}
			Rectangle bounds = item.Bounds;
			if (bounds.Y < this.ie.Top && this.jn > 0)
			{
				int num = item.Bounds.Y;
				int num2 = this.jn;
				while (num < this.ie.Top || this.jn == 0)
				{
					num += 8;
					num2--;
				}
				this.jn = num2;
				this.RaisePropertyChanged();
				return;
			}
			if (item.Bounds.Bottom > this.ie.Bottom)
			{
				int num3 = item.Bounds.Bottom;
				int num4 = this.jn;
				while (num3 > this.ie.Bottom && num4 < this.gl.Maximum)
				{
					num3 -= 8;
					num4++;
				}
				this.jn = num4;
				this.RaisePropertyChanged();
			}
		}
		/// <summary>
		/// Each wheel notification moves the scroll bar by exactly one step, whatever the size of
		/// delta. A negative delta moves down and a positive one moves up. Nothing happens before
		/// the control is created, with an empty client area, or while gl is hidden.
		/// </summary>
		private void OnDoScroll(int delta)
		{
			if (this.Created)
			{
				System.Drawing.Rectangle clientRectangle = this.ClientRectangle;
				if (clientRectangle.Width > 0)
				{
					if (ClientRectangle.Height > 0)
					{
						if (delta < 0)
						{
							if (this.gl.Visible)
							{
								JNSZ scrollBar = this.gl;
								scrollBar.Value = (scrollBar.Value) + 1;
							}
						}
						else if (delta > 0 && this.gl.Visible)
						{
							JNSZ scrollBar2 = this.gl;
							scrollBar2.Value = (scrollBar2.Value) - 1;
						}
					}
				}
			}
		}
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			this.OnDoScroll(e.Delta);
		}
		#region IMessageFilter Members

		/// <summary>
		/// Keyboard messages are handled only while the parent form and this control are enabled,
		/// and only when the parent form is the active form or the active MDI child of it.
		/// Returning true keeps the message from being dispatched any further.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message msg)
		{
			if (this.GetParentForm() == null || !this.GetParentForm().Enabled || !this.Enabled)
			{
				return false;
			}
			// Reading Form.ActiveForm runs under an asserted window permission, which is reverted
			// in finally. Any exception during the check means the message is not handled.
			UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
			uIPermission.Assert();
			int key;
			try
			{
				if (!object.ReferenceEquals(this.GetParentForm(), Form.ActiveForm))
				{
					if (Form.ActiveForm == null || Form.ActiveForm.ActiveMdiChild == null || !object.ReferenceEquals(Form.ActiveForm.ActiveMdiChild, this.GetParentForm()))
					{
						return false;
					}
				}
			}
			catch
			{
				return false;
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
			if (msg.Msg == 256)
			{
				key = this.GetShorcut(msg.WParam);
				Shortcut shortcut = (Shortcut)key;
				// Enum.IsDefined rejects key combinations that have no Shortcut member, so only
				// defined shortcuts reach the item search.
				if (Enum.IsDefined(typeof(Shortcut), shortcut) && this.ProcessShorcut(shortcut))
				{
					return true;
				}
			}
			else if (msg.Msg == 260)
			{
				Shortcut shortcut2;
				// For this message type, one key code goes through GetShorcut. Any other key code
				// gets a fixed modifier offset added directly.
				if (msg.WParam.ToInt32() == 121)
				{
					key = this.GetShorcut(msg.WParam);
					shortcut2 = (Shortcut)key;
				}
				else
				{
					shortcut2 = (Shortcut)(262144 + msg.WParam.ToInt32());
				}
				if (Enum.IsDefined(typeof(Shortcut), shortcut2) && this.ProcessShorcut(shortcut2))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Adds the Shift and Control flag values to the key code in WParam, using the modifiers
		/// held right now. If Alt is held, the key code comes back with no modifier flags added.
		/// </summary>
		private int GetShorcut(IntPtr wPar)
		{
			int num = wPar.ToInt32();
			if ((Control.ModifierKeys & Keys.Alt) != Keys.Alt)
			{
				if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
				{
					num += 65536;
				}
				if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
				{
					num += 131072;
				}
			}
			return num;
		}
		/// <summary>
		/// Fires the first enabled Button item, inside an enabled group, whose Shortcut matches.
		/// Groups are searched in collection order and items in order within each group. If the
		/// same shortcut appears twice, only the first match fires. Item and group visibility are
		/// not checked.
		/// </summary>
		private bool ProcessShorcut(Shortcut shortcut)
		{
			IEnumerator enumerator = this.ih.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ExplorerBarGroup explorerBarGroup = (ExplorerBarGroup)enumerator.Current;
					if (explorerBarGroup.Enabled)
					{
						foreach (ExplorerBarItem explorerBarItem in explorerBarGroup.Items)
						{
							if (explorerBarItem.Enabled && explorerBarItem.ItemType == ExplorerBarItemType.Button && explorerBarItem.Shortcut == shortcut)
							{
								explorerBarItem.InvokeOnClick();
								return true;
							}
						}
					}
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			return false;
		}
		#endregion

		private void scrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			this.OnScroll(sender, EventArgs.Empty);
		}
		/// <summary>
		/// One scroll unit is 8 pixels. The difference between the old position jn and the bar's
		/// new value moves every visible group, its plus/minus box and its expanded items.
		/// </summary>
		private void OnScroll(object sender, EventArgs e)
		{
			// For example, jn = 5 and a bar value of 7 give num = -16. Content moves up 16 pixels
			// and jn becomes 7.
			int num = (this.jn - this.gl.Value) * 8;
			this.jn = this.gl.Value;
			// jn is synced even when gy is set, but in that case the stored bounds are neither
			// moved nor repainted.
			if (!this.gy)
			{
				IEnumerator enumerator = this.ih.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						ExplorerBarGroup explorerBarGroup = (ExplorerBarGroup)enumerator.Current;
						if (explorerBarGroup.Visible)
						{
							Rectangle rectangle = explorerBarGroup.ComputeVisible();
							rectangle.Y += num;
							explorerBarGroup.ComputeVisible(rectangle);
							foreach (ExplorerBarItem explorerBarItem in explorerBarGroup.Items)
							{
								if (explorerBarGroup.Expanded && explorerBarItem.Visible)
								{
									rectangle = explorerBarItem.Bounds;
									rectangle.Y += num;
									explorerBarItem.ComputeVisible(rectangle);
								}
							}
							rectangle = explorerBarGroup.ComputePlusMinus();
							rectangle.Y += num;
							explorerBarGroup.ComputePlusMinus(rectangle);
						}
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
				this.Invalidate(true);
			}
		}
		/// <summary>
		/// The item's container control is taken out of Controls but not disposed, so it can be
		/// added again later.
		/// </summary>
		internal void RemoveVisualStyleItemIfNeeded(ExplorerBarItem item)
		{
			if (item.ContainerControl != null && this.Controls.Contains(item.ContainerControl))
			{
				this.Controls.Remove(item.ContainerControl);
			}
		}
		/// <summary>
		/// Keeps the item's container control matching its Container flag. When the flag is off, an
		/// existing control is disposed and dropped. When it is on and no control exists, one is
		/// created and attached. When a control exists but its item back-reference is null, that
		/// reference is restored.
		/// </summary>
		internal void ResetVisualStyleContainerItemIfNeeded(ExplorerBarItem item)
		{
			if (!item.Container)
			{
				if (item.ContainerControl != null)
				{
					item.ContainerControl.Dispose();
					item.ContainerControl = null;
					return;
				}
			}
			else
			{
				if (item.ContainerControl == null)
				{
					ExplorerBarContainerControl explorerBarContainerControl = new ExplorerBarContainerControl(this, item);
					item.ContainerControl = explorerBarContainerControl;
					// The flag is cleared around the empty-bounds assignment and set again right
					// after, so it is false only while the initial Bounds is assigned.
					explorerBarContainerControl.isRaisingBoundsChangedForValueInitialized = false;
					explorerBarContainerControl.Bounds = System.Drawing.Rectangle.Empty;
					explorerBarContainerControl.isRaisingBoundsChangedForValueInitialized = true;
					// When this control is sited in a component container, the new control is
					// added there as well as to Controls.
					if (this.Container != null)
					{
						this.Container.Add(explorerBarContainerControl);
					}
					this.Controls.Add(explorerBarContainerControl);
					return;
				}
				if (item.ContainerControl.explorerBarItemThis == null)
				{
					item.ContainerControl.explorerBarItemThis = item;
					item.ContainerControl.explorerBarThis = this;
				}
			}
		}
		/// <summary>
		/// When focus enters an embedded control, ActiveItem follows it, or ActiveGroup follows it
		/// when the container belongs to a group.
		/// </summary>
		private void control_GotFocus(object sender, EventArgs e)
		{
			ExplorerBarContainerControl explorerBarContainerControl = sender as ExplorerBarContainerControl;
			if (explorerBarContainerControl.Item != null)
			{
				this.ActiveItem = explorerBarContainerControl.Item;
			}
			else if (explorerBarContainerControl.Group != null)
			{
				this.ActiveGroup = explorerBarContainerControl.Group;
			}
			this.hp = true;
		}
		/// <summary>
		/// ActiveItem or ActiveGroup is cleared only if it still points at the container that lost
		/// focus. This way a focus change that already moved elsewhere is not undone.
		/// </summary>
		private void control_LostFocus(object sender, EventArgs e)
		{
			ExplorerBarContainerControl explorerBarContainerControl = sender as ExplorerBarContainerControl;
			if (explorerBarContainerControl.Item != null)
			{
				if (object.ReferenceEquals(explorerBarContainerControl.Item, this.ActiveItem))
				{
					this.ActiveItem = null;
					return;
				}
			}
			else if (explorerBarContainerControl.Group != null && object.ReferenceEquals(this.ki, explorerBarContainerControl.groupThis))
			{
				this.ActiveGroup = null;
			}
		}
		/// <summary>
		/// Does the same sync for a group's container control as the item version above. It always
		/// ends by raising a property change.
		/// </summary>
		internal void RemoveVisualStyleContainerGroupIfNeeded(ExplorerBarGroup group)
		{
			if (!group.Container)
			{
				if (group.ContainerControl != null)
				{
					group.ContainerControl.Dispose();
					group.ContainerControl = null;
				}
			}
			else if (group.ContainerControl == null)
			{
				ExplorerBarContainerControl explorerBarContainerControl = new ExplorerBarContainerControl(this, group);
				group.ContainerControl = explorerBarContainerControl;
				explorerBarContainerControl.isRaisingBoundsChangedForValueInitialized = false;
				explorerBarContainerControl.Bounds = System.Drawing.Rectangle.Empty;
				explorerBarContainerControl.isRaisingBoundsChangedForValueInitialized = true;
				if (this.Container != null)
				{
					this.Container.Add(explorerBarContainerControl);
				}
				this.Controls.Add(explorerBarContainerControl);
			}
			else if (group.ContainerControl.groupThis == null)
			{
				group.ContainerControl.groupThis = group;
				group.ContainerControl.explorerBarThis = this;
			}
			this.RaisePropertyChanged();
		}
		/// <summary>
		/// Moves focus one step backward (Shift+Tab order). It first tries the previous child
		/// inside the active container control. Next it tries earlier eligible items in the same
		/// expanded group, then the group header itself. After that it tries the last eligible
		/// item, or the header, of the nearest earlier visible, enabled group. It returns false
		/// when nothing qualifies.
		/// </summary>
		private bool ProcessKeyNavigateBackward(bool offSetIndexJustForFirstTime)
		{
			this.hp = true;
			int num = -1;
			ExplorerBarGroup explorerBarGroup = null;
			if (this.kh != null)
			{
				if (this.ActiveItem.ContainerControl != null && this.GetParentForm() != null)
				{
					Control control = this.GetActiveControl(this.GetParentForm().ActiveControl);
					// SelectNextControl searches backward through tab stops, including nested
					// controls, without wrapping. When the first child already has focus this
					// fails, and navigation moves on to items and groups.
					if (this.ActiveItem.ContainerControl.Controls.Contains(control) && this.ActiveItem.ContainerControl.SelectNextControl(control, false, true, true, false))
					{
						return true;
					}
				}
				explorerBarGroup = this.kh.Group;
				// Starting from an item, the scan begins at the item just before it. Starting from
				// a group, num stays -1, so that group's items are skipped.
				num = this.kh.Index - 1;
			}
			else
			{
				if (this.ki == null)
				{
					return false;
				}
				explorerBarGroup = this.ki;
				if (this.ActiveGroup.ContainerControl != null && this.GetParentForm() != null)
				{
					Control control2 = this.GetActiveControl(this.GetParentForm().ActiveControl);
					if (this.ActiveGroup.ContainerControl.Controls.Contains(control2) && this.ActiveGroup.ContainerControl.SelectNextControl(control2, false, true, true, false))
					{
						return true;
					}
				}
			}
			if (explorerBarGroup != null)
			{
				if (explorerBarGroup.Expanded)
				{
					for (int i = num; i >= 0; i--)
					{
						ExplorerBarItem explorerBarItem = explorerBarGroup.Items[i];
						// Only Button items and items that host a container can take focus. They
						// must also be enabled and visible.
						if (explorerBarItem.ItemType == ExplorerBarItemType.Button || explorerBarItem.Container)
						{
							if (explorerBarItem.Enabled && explorerBarItem.Visible)
							{
								this.ActiveItem = explorerBarItem;
								return true;
							}
						}
					}
					// If no earlier item qualifies and no group is active, the group's own header
					// becomes active. For example, the first item of an expanded group moves to
					// that group's header.
					if (this.ki == null)
					{
						this.ActiveGroup = explorerBarGroup;
						this.Focus();
						return true;
					}
				}
				// For example, with group G1 active and the expanded group G0 above it holding
				// items a and b, the search lands on b. If G0 is collapsed, it lands on G0 itself.
				for (int j = explorerBarGroup.Index - 1; j >= 0; j--)
				{
					ExplorerBarGroup explorerBarGroup2 = this.Groups[j];
					if (explorerBarGroup2.Visible && explorerBarGroup2.Enabled)
					{
						if (explorerBarGroup2.Expanded)
						{
							for (int k = explorerBarGroup2.Items.Count - 1; k >= 0; k--)
							{
								ExplorerBarItem explorerBarItem2 = explorerBarGroup2.Items[k];
								if (explorerBarItem2.Container || explorerBarItem2.ItemType == ExplorerBarItemType.Button)
								{
									if (explorerBarItem2.Enabled && explorerBarItem2.Visible)
									{
										this.ActiveItem = explorerBarItem2;
										return true;
									}
								}
							}
						}
						this.ActiveGroup = explorerBarGroup2;
						this.Focus();
						return true;
					}
				}
				// When the flag is set and nothing was found above, the search wraps to the last
				// group and walks back down to the starting group's index.
				if (offSetIndexJustForFirstTime)
				{
					for (int l = this.Groups.Count - 1; l >= explorerBarGroup.Index; l--)
					{
						ExplorerBarGroup explorerBarGroup3 = this.Groups[l];
						if (explorerBarGroup3.Visible && explorerBarGroup3.Enabled)
						{
							if (explorerBarGroup3.Expanded)
							{
								for (int m = explorerBarGroup3.Items.Count - 1; m >= 0; m--)
								{
									ExplorerBarItem explorerBarItem3 = explorerBarGroup3.Items[m];
									if (explorerBarItem3.Container || explorerBarItem3.ItemType == ExplorerBarItemType.Button)
									{
										if (explorerBarItem3.Enabled && explorerBarItem3.Visible)
										{
											this.ActiveItem = explorerBarItem3;
											return true;
										}
									}
								}
							}
							this.ActiveGroup = explorerBarGroup3;
							this.Focus();
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
