/*
 * Paints the row-header column and indents of the timeline and picks the images used for items and
 * group rows. DrawRows walks the laid-out rows in order and raises an owner-draw event for each
 * one. Built-in group-row, row-header and indent painting runs only when no handler set Handled. A
 * row header layers the base style with the group style, the group-row style and a selection
 * style, then draws a separator, an image, a caption and an expand box whose glyph depends on the
 * visual style. Image lookups try several sources in a fixed order and return null or zero instead
 * of throwing.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.TimeLine.Internal;

namespace Janus.Windows.TimeLine
{
	public partial class TimeLine : ScrollableBase, IFormatStyleOwner, IHourRangeContainer, DropDownOwner, ISupportInitialize, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, Janus.Windows.Common.ITextBoxOwner, ISupportFilterEditor, IPersistComponentSettings
	{
		#region Public Properties

		/// <summary>
		/// Always returns the same collection instance, formatConditions. The designer does not serialize it as
		/// a property value. EndInit walks this same collection in PrepareFormatConditions.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TimeLineFormatConditionCollection FormatConditions
		{
			get
			{
				return this.formatConditions;
			}
		}

		[Obsolete("ImageSource property will be removed in future versions of the control. Use ImageList property to assign the ImageList component with the images used in the control")]
		[Category("Appearance")]
		[DefaultValue(ImageSource.ExternalImageList)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Description("Indicates whether an external or the internal image list should be used.")]
		public ImageSource ImageSource
		{
			get
			{
				return this.imageSource;
			}
			set
			{
				// The equality guard means assigning the current value again does not run SynchHeight and ApplyLoadedLayout.
				if (this.imageSource != value)
				{
					this.imageSource = value;
					this.SynchHeight();
					this.ApplyLoadedLayout();
				}
			}
		}

		[Category("Appearance")]
		[Description("Represents the ImageList used when the ImageSource property is equal to InternalImageList.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("InternalImageList property will be removed in future versions of the control. Use ImageList property to assign the ImageList component with the images used in the control")]
		public ImageList InternalImageList
		{
			// The list is created on first read. GetImageList reads the internalImageList field directly, so
			// with the internal source it returns null until this getter has run once.
			get
			{
				if (this.internalImageList == null)
				{
					this.internalImageList = new ImageList();
				}
				return this.internalImageList;
			}
		}

		/// <summary>
		/// Shares the externalImageList field with ImageList, but unlike the ImageList setter it leaves imageSource
		/// alone. Assigning a list here while the source is InternalImageList does not change what
		/// GetImageList returns.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue((string)null)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("ExternalImageList property will be removed in future versions. Use ImageList property instead")]
		[Description("The ImageList that contains the images used in the control.")]
		public ImageList ExternalImageList
		{
			get
			{
				return this.externalImageList;
			}
			set
			{
				if (this.externalImageList != value)
				{
					this.externalImageList = value;
					this.SynchHeight();
					this.ApplyLoadedLayout();
				}
			}
		}

		[Category("Appearance")]
		[DefaultValue((string)null)]
		[Description("The ImageList that contains the images used in the control.")]
		public ImageList ImageList
		{
			get
			{
				return this.externalImageList;
			}
			set
			{
				if (this.externalImageList != value)
				{
					this.externalImageList = value;
					// Only a non-null list switches the source to external. Assigning null keeps
					// the current source, so with the external source GetImageList then returns
					// null.
					if (value != null)
					{
						this.imageSource = ImageSource.ExternalImageList;
					}
					this.SynchHeight();
					this.ApplyLoadedLayout();
				}
			}
		}

		#endregion Public Properties

		#region Painting

		/// <summary>
		/// Rows at or past index firstVisibleRow.b() are painted in full. An earlier row gets only its header,
		/// and only when that header reaches past that index. previousRow holds the last fully
		/// painted row. It is passed to the event args and to DrawRowHeader, which draw a top
		/// separator only when it is non-null. After the loop a border is drawn along that row's
		/// bottom.
		/// </summary>
		private void DrawRows(Graphics g, Rectangle clipRectangle, TextDrawer textRenderer)
		{
			// With no rows nothing is painted, including the closing border line.
			if (this.rows == null || this.rows.Count == 0)
			{
				return;
			}
			// headerTop stays fixed for the whole paint. DrawRowHeader uses it as the lowest
			// allowed header top, which clamps rows scrolled partly above it. top is overwritten
			// with each row's Y.
			int top = base.GetHeaderHeight() + this.ClientRectangle.Top + 1;
			int headerTop = top;
			LayoutRow previousRow = null;
			bool groupRowsThemed = this.NeedsFlatStyling(ThemedArea.GroupRows);
			bool rowHeaderThemed = this.NeedsFlatStyling(ThemedArea.RowHeader);
			// These styles are built once per paint and shared by every row, so group and
			// group-row styles are merged into copies per row instead of into these.
			TimeLineFormatStyle groupRowStyle = new TimeLineFormatStyle(this.groupRowFormatStyle, this.EffectiveAlpha, this.EffectiveBackAlphamode, this.EffectiveForeAlphamode);
			TimeLineFormatStyle rowHeaderStyle = new TimeLineFormatStyle(this.headerFormatStyle, this.EffectiveAlpha, this.EffectiveBackAlphamode, this.EffectiveForeAlphamode);
			VisualStyle groupRowsVisualStyle = this.GetStyle(ThemedArea.GroupRows);
			VisualStyle rowHeaderVisualStyle = this.GetStyle(ThemedArea.RowHeader);
			// Declared outside the loop so the indent decision below can see the header event's
			// result.
			bool handled = false;
			foreach (LayoutRow row in this.rows)
			{
				Rectangle rowBounds = row.Bounds;
				top = rowBounds.Y;
				// Rows come in vertical order, so the first row below the client area ends the
				// walk.
				if (top > this.ClientRectangle.Bottom)
				{
					break;
				}
				if (row.RowIndex >= this.firstVisibleRow.RowIndex)
				{
					if (row.RowType == RowType.Group)
					{
						Rectangle groupBounds = row.Bounds;
						DrawTimeLineAreaEventArgs groupArgs = new DrawTimeLineAreaEventArgs(g, this, OwnerDrawnArea.GroupRow, groupBounds, row, null, DateTime.MinValue);
						groupArgs.SetPreviousRow(previousRow);
						this.RaiseDrawTimeLineArea(groupArgs);
						if (!groupArgs.Handled)
						{
							TimeLineGroupRow groupRow = this.GetGroupRow(row.Node);
							this.DrawRowBorder(g, groupBounds, row, groupRow, textRenderer, previousRow, groupRowsThemed, groupRowsVisualStyle, groupRowStyle, clipRectangle, true);
						}
					}
					else
					{
						handled = false;
						if (row.GroupRow != null)
						{
							Rectangle headerBounds = row.TextBounds;
							if (!headerBounds.IsEmpty)
							{
								Rectangle ownerDrawBounds = row.TextBounds;
								// For an indented row the owner-draw rectangle grows leftwards
								// over the indent. For example, level 2 with groupIndent 19 widens it by
								// 38 and moves X left by 38.
								if (row.Indent > 0)
								{
									int indent = row.Indent * this.groupIndent;
									ownerDrawBounds.Width += indent;
									ownerDrawBounds.X -= indent;
								}
								DrawTimeLineAreaEventArgs headerArgs = new DrawTimeLineAreaEventArgs(g, this, OwnerDrawnArea.RowHeader, ownerDrawBounds, row, null, DateTime.MinValue);
								headerArgs.SetPreviousRow(previousRow);
								this.RaiseDrawTimeLineArea(headerArgs);
								handled = headerArgs.Handled;
								if (!handled)
								{
									this.DrawRowHeader(g, headerTop, row, row.GroupRow, previousRow, textRenderer, rowHeaderThemed, rowHeaderVisualStyle, rowHeaderStyle, clipRectangle, true);
								}
							}
						}
						// The indent is painted only when no owner-draw handler took the header.
						if (!handled)
						{
							this.DrawRowIndent(g, this.ClientRectangle, row, top, row.Indent, groupRowsThemed, groupRowStyle, false);
						}
					}
					previousRow = row;
				}
				else if (row.GroupRow != null)
				{
					// Integer division turns the header height into a row count. For example, b()
					// 3, height 60 and RowHeight 21 give 3 + 60/20 = 6. That is greater than an
					// firstVisibleRow.b() of 5, so the header spanning into view is drawn.
					if (row.RowIndex + row.TextBounds.Height / (this.RowHeight - 1) > this.firstVisibleRow.RowIndex && row.GroupRow != null)
					{
						Rectangle partialHeaderBounds = row.TextBounds;
						if (!partialHeaderBounds.IsEmpty)
						{
							DrawTimeLineAreaEventArgs partialArgs = new DrawTimeLineAreaEventArgs(g, this, OwnerDrawnArea.RowHeader, row.TextBounds, row, null, DateTime.MinValue);
							partialArgs.SetPreviousRow(previousRow);
							this.RaiseDrawTimeLineArea(partialArgs);
							if (!partialArgs.Handled)
							{
								this.DrawRowHeader(g, headerTop, row, row.GroupRow, previousRow, textRenderer, rowHeaderThemed, rowHeaderVisualStyle, rowHeaderStyle, clipRectangle, true);
							}
						}
					}
				}
			}
			// Draws the line that closes the last fully painted row, but only when grouping is
			// active.
			if (previousRow != null && this.Groups.Count > 0)
			{
				if (groupRowsThemed)
				{
					VisualStyle visualStyle = this.GetStyle(ThemedArea.GroupRows);
					Pen themedPen = this.painter.GetPen(visualStyle);
					g.DrawLine(themedPen, this.ClientRectangle.Left, previousRow.Bounds.Bottom - 1, this.ClientRectangle.Width, previousRow.Bounds.Bottom - 1);
					themedPen.Dispose();
				}
				else
				{
					Pen borderPen = new Pen(this.FlatBorderColor);
					g.DrawLine(borderPen, this.ClientRectangle.Left, previousRow.Bounds.Bottom - 1, this.ClientRectangle.Width, previousRow.Bounds.Bottom - 1);
					borderPen.Dispose();
				}
			}
			groupRowStyle.DisposeStyleCachedData();
			rowHeaderStyle.DisposeStyleCachedData();
		}

		/// <summary>
		/// level is both the indent depth and a 1-based index into Groups, so it must not exceed
		/// the number of groups. The fill uses the style of group level-1, vertical lines mark each
		/// groupIndent-wide step, and a final line closes the indent edge.
		/// </summary>
		internal void DrawRowIndent(Graphics g, Rectangle bounds, LayoutRow row, int top, int level, bool themed, TimeLineFormatStyle style, bool blackLines)
		{
			Pen pen = null;
			VisualStyle visualStyle = this.GetStyle(ThemedArea.GroupRows);
			// Pen priority: themed, then black lines, then the darkened gradient color, then the
			// darkened back color.
			if (themed)
			{
				pen = this.painter.GetPen(visualStyle);
			}
			else if (blackLines)
			{
				pen = new Pen(Color.Black);
			}
			else if (!style.BackColorGradient.IsEmpty)
			{
				pen = new Pen(ControlPaint.Dark(style.BackColorGradient, 0f));
			}
			else
			{
				pen = new Pen(ControlPaint.Dark(style.BackColor, 0f));
			}
			int bottom = top + this.RowHeight;
			// For example, level 2 with groupIndent 20 gives 40 pixels, or 39 when autoStretchCalendarToGroupNameWidth is true, so the
			// edge line lands one pixel further left.
			int indentWidth = level * this.groupIndent;
			if (this.autoStretchCalendarToGroupNameWidth)
			{
				indentWidth--;
			}
			if (level > 0)
			{
				Rectangle indentBounds = new Rectangle(bounds.Left, top, indentWidth, this.RowHeight);
				if (!themed)
				{
					// The brush is sized to the full bounds width so a gradient spans the whole
					// row, while only the indent rectangle is filled.
					Rectangle brushBounds = indentBounds;
					brushBounds.Width = bounds.Width;
					TimeLineGroup group = this.Groups[level - 1];
					TimeLineFormatStyle groupStyle = style;
					if (group.FormatStyle.ShouldSerialize())
					{
						groupStyle = groupStyle.ApplyStyle(group.FormatStyle);
					}
					Brush brush = groupStyle.GetBackBrush(brushBounds);
					if (brush != null)
					{
						g.FillRectangle(brush, indentBounds);
					}
					if (groupStyle.BackgroundImage != null)
					{
						Region region = new Region(indentBounds);
						// The clip is saved and restored so the background image stays inside the
						// indent and later drawing is not clipped.
						Region oldClip = g.Clip;
						g.Clip = region;
						this.DrawBackgroundImage(g, brushBounds, groupStyle.BackgroundImage, groupStyle.BackgroundImageDrawMode, indentBounds);
						g.Clip = oldClip;
						oldClip.Dispose();
						region.Dispose();
					}
					groupStyle.DisposeStyleCachedData();
				}
				else
				{
					Rectangle themedBounds = indentBounds;
					themedBounds.Width = bounds.Width;
					if (base.UsesOfficeStyle())
					{
						using (Brush brush = new SolidBrush(this.painter.q))
						{
							g.FillRectangle(brush, indentBounds);
						}
					}
					else if (themedBounds.Width > 0 && themedBounds.Height > 0)
					{
						g.FillRectangle(this.painter.GetBrush(themedBounds, visualStyle), indentBounds);
					}
				}
				// Draws an inner line at each groupIndent step. For example, level 3 with groupIndent 20 draws
				// lines at Left+40 and Left+20. The edge at indentWidth is drawn separately below.
				for (int i = level - 1; i > 0; i--)
				{
					int x = bounds.Left + i * this.groupIndent;
					g.DrawLine(pen, x, top, x, bottom - 1);
				}
			}
			if (level > 0)
			{
				g.DrawLine(pen, bounds.Left + indentWidth, top, bounds.Left + indentWidth, bottom - 1);
			}
			pen.Dispose();
		}

		internal Image GetExpandImage(Color startColor, Color endColor, Color borderColor, bool useBitmaps)
		{
			// The two cache fields are keyed only by useBitmaps. The colors matter only on the
			// first call, and later calls return the cached image even when they pass other
			// colors.
			if (useBitmaps)
			{
				if (this.expandChevronImage == null)
				{
					this.expandChevronImage = TimeLineHelper.CreateChevronImage(startColor, endColor, borderColor, true);
				}
				return this.expandChevronImage;
			}
			if (this.expandPlusMinusImage == null)
			{
				this.expandPlusMinusImage = TimeLineHelper.CreatePlusMinusImage(startColor, endColor, borderColor, true);
			}
			return this.expandPlusMinusImage;
		}

		internal Image GetCollapseImage(Color startColor, Color endColor, Color borderColor, bool useBitmaps)
		{
			// Uses its own pair of cache fields with the same rule as GetExpandImage: colors are
			// used only when the image is first created.
			if (useBitmaps)
			{
				if (this.collapseChevronImage == null)
				{
					this.collapseChevronImage = TimeLineHelper.CreateChevronImage(startColor, endColor, borderColor, false);
				}
				return this.collapseChevronImage;
			}
			if (this.collapsePlusMinusImage == null)
			{
				this.collapsePlusMinusImage = TimeLineHelper.CreatePlusMinusImage(startColor, endColor, borderColor, false);
			}
			return this.collapsePlusMinusImage;
		}

		/// <summary>
		/// Centers an 8x8 box in bounds and lifts it one pixel. For example, bounds 16x16 at the
		/// origin give X 4 and Y 3. With useGlyph the drawing goes to ExpandGlyphs. Otherwise a collapsed
		/// row gets a gray outlined triangle pointing right, and an expanded row gets a filled dark
		/// triangle with a black outline in the lower right corner.
		/// </summary>
		internal void DrawExpandArrow(Graphics g, Rectangle bounds, bool expanded, bool useGlyph)
		{
			Rectangle arrowBounds = new Rectangle(0, 0, 8, 8);
			arrowBounds.X = bounds.X + (bounds.Width - arrowBounds.Width) / 2;
			arrowBounds.Y = bounds.Y + (bounds.Height - arrowBounds.Height) / 2 - 1;
			bounds = arrowBounds;
			if (useGlyph)
			{
				if (expanded)
				{
					ExpandGlyphs.DrawExpandedGlyph(g, arrowBounds);
					return;
				}
				ExpandGlyphs.DrawCollapsedGlyph(g, arrowBounds);
				return;
			}
			GraphicsPath path = new GraphicsPath();
			if (!expanded)
			{
				path.StartFigure();
				path.AddLine(new Point(bounds.X, bounds.Y), new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
				path.AddLine(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2), new Point(bounds.X, bounds.Bottom));
				path.AddLine(new Point(bounds.X, bounds.Bottom), new Point(bounds.X, bounds.Y));
				path.CloseFigure();
				// The smoothing mode is restored before returning so later drawing on the same
				// Graphics is not antialiased.
				SmoothingMode oldMode = g.SmoothingMode;
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.DrawPath(Pens.Gray, path);
				g.SmoothingMode = oldMode;
				return;
			}
			// The expanded arrow is drawn one pixel higher than the collapsed one.
			bounds.Y -= 1;
			path.StartFigure();
			path.AddLine(new Point(bounds.X, bounds.Bottom), new Point(bounds.X + bounds.Width / 2 + 1, bounds.Bottom));
			path.AddLine(new Point(bounds.X + bounds.Width / 2 + 1, bounds.Bottom), new Point(bounds.X + bounds.Width / 2 + 1, bounds.Y + bounds.Height / 2 - 1));
			path.AddLine(new Point(bounds.X + bounds.Width / 2 + 1, bounds.Y + bounds.Height / 2 - 1), new Point(bounds.X, bounds.Bottom));
			path.CloseFigure();
			SmoothingMode previousMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Point[] shadowPoints = new Point[3];
			shadowPoints[0] = new Point(bounds.X - 1, bounds.Bottom);
			shadowPoints[1] = new Point(bounds.X + bounds.Width / 2 + 1, bounds.Bottom);
			shadowPoints[2] = new Point(bounds.X + bounds.Width / 2 + 1, bounds.Y + bounds.Height / 2 - 2);
			Brush shadowBrush = new SolidBrush(Color.FromArgb(80, 80, 80));
			g.FillPolygon(shadowBrush, shadowPoints);
			shadowBrush.Dispose();
			Point[] outlinePoints = new Point[6];
			outlinePoints[0] = new Point(bounds.X + 1, bounds.Bottom);
			outlinePoints[1] = new Point(bounds.X + bounds.Width / 2, bounds.Bottom);
			outlinePoints[2] = new Point(bounds.X + bounds.Width / 2 + 1, bounds.Bottom - 1);
			outlinePoints[3] = new Point(bounds.X + bounds.Width / 2 + 1, bounds.Y + bounds.Height / 2);
			outlinePoints[4] = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
			outlinePoints[5] = new Point(bounds.X + 1, bounds.Bottom - 1);
			g.DrawPolygon(Pens.Black, outlinePoints);
			g.SmoothingMode = previousMode;
		}

		/// <summary>
		/// The box is 16 square when TimeLineHelper.IsOfficeVisualStyle(visualStyle) holds, 11 for a non-Normal appearance and
		/// 10 otherwise, centered in bounds. A background frame is drawn only in the non-TimeLineHelper.IsOfficeVisualStyle
		/// case. The inner box is then shrunk for the sign, and the glyph kind comes from
		/// a(expanded, visualStyle). hot is passed to DrawExpandArrow as its useGlyph flag.
		/// </summary>
		internal void DrawExpandBox(Graphics g, Rectangle bounds, Appearance appearance, TimeLineFormatStyle style, VisualStyle visualStyle, bool expanded, bool useBitmaps, bool themed, bool hot)
		{
			Rectangle boxBounds;
			Pen pen = null;
			if (TimeLineHelper.IsOfficeVisualStyle(visualStyle))
			{
				boxBounds = new Rectangle(0, 0, 16, 16);
			}
			else if (appearance != Appearance.Regular)
			{
				boxBounds = new Rectangle(0, 0, 11, 11);
			}
			else
			{
				boxBounds = new Rectangle(0, 0, 10, 10);
			}
			boxBounds.X = bounds.X + (bounds.Width - boxBounds.Width) / 2;
			boxBounds.Y = bounds.Y + (bounds.Height - boxBounds.Height) / 2;
			if (!TimeLineHelper.IsOfficeVisualStyle(visualStyle))
			{
				if (!themed)
				{
					Brush brush = null;
					if (style != null)
					{
						brush = style.GetBackBrush(bounds);
						pen = new Pen(style.GetForeColor(Color.Black));
					}
					// In the unthemed frame case the box grows by one before shrinking. For
					// example, 10 becomes 11 and then 7 after Inflate(-2, -2), while 11 becomes
					// 12, then 6, then 5 with a non-Normal appearance.
					boxBounds.Width += 1;
					boxBounds.Height += 1;
					Color borderColor = style.BackColor;
					if (!style.BackColorGradient.IsEmpty)
					{
						borderColor = style.BackColorGradient;
					}
					ScrollBarStyle.PaintButton(g, bounds, false, false, appearance, borderColor, brush);
				}
				else
				{
					this.painter.DrawHeaderBackground(g, bounds, hot, false, visualStyle);
				}
			}
			if (!TimeLineHelper.IsOfficeVisualStyle(visualStyle))
			{
				if (!themed)
				{
					if (appearance != Appearance.Regular)
					{
						boxBounds.Inflate(-3, -3);
						boxBounds.Width -= 1;
						boxBounds.Height -= 1;
					}
					else
					{
						boxBounds.Inflate(-2, -2);
					}
				}
				else
				{
					// In the themed case nothing is added first, so a 10 box shrinks to 4 and an
					// 11 box to 5.
					boxBounds.Inflate(-3, -3);
				}
			}
			ExpandBoxStyle boxStyle = this.NormalizeExpandBoxStyle(expanded, visualStyle);
			if (boxStyle == ExpandBoxStyle.Arrows)
			{
				this.DrawExpandArrow(g, bounds, expanded, hot);
			}
			else if (boxStyle == ExpandBoxStyle.UseCustomGlyph)
			{
				if (expanded)
				{
					if (this.ExpandGlyph != null)
					{
						g.DrawImage(this.ExpandGlyph, bounds);
					}
				}
				else if (this.CollapseGlyph != null)
				{
					g.DrawImage(this.CollapseGlyph, bounds);
				}
			}
			else if (TimeLineHelper.IsOfficeVisualStyle(visualStyle))
			{
				Image image = null;
				if (themed)
				{
					if (expanded)
					{
						image = this.GetExpandImage(this.painter.n, this.painter.l, this.painter.m, useBitmaps);
					}
					else
					{
						image = this.GetCollapseImage(this.painter.n, this.painter.l, this.painter.m, useBitmaps);
					}
				}
				else
				{
					Color darkColor;
					if (!style.BackColorGradient.IsEmpty)
					{
						darkColor = ControlPaint.Dark(style.BackColorGradient, 0f);
					}
					else
					{
						darkColor = ControlPaint.Dark(style.BackColor, 0f);
					}
					if (expanded)
					{
						image = this.GetExpandImage(style.BackColor, darkColor, darkColor, useBitmaps);
					}
					else
					{
						image = this.GetCollapseImage(style.BackColor, darkColor, darkColor, useBitmaps);
					}
				}
				if (image != null)
				{
					g.DrawImageUnscaled(image, bounds);
				}
			}
			else if (useBitmaps)
			{
				Image glyph = null;
				if (expanded)
				{
					glyph = TimeLineHelper.MakeTransparent(GlyphResources.ExpandedGlyph);
				}
				else
				{
					glyph = TimeLineHelper.MakeTransparent(GlyphResources.CollapsedGlyph);
				}
				if (glyph != null)
				{
					// The bitmap glyph is drawn one pixel up and left of the shrunk box.
					boxBounds.Offset(-1, -1);
					g.DrawImageUnscaled(glyph, boxBounds);
				}
			}
			else
			{
				if (pen == null)
				{
					pen = new Pen(Color.Black);
				}
				// The horizontal bar is always drawn and the vertical bar only when collapsed,
				// giving a minus or a plus. For example, a 7x7 box draws the bar at Top+3 from
				// Left to Left+6.
				g.DrawLine(pen, boxBounds.Left, boxBounds.Top + boxBounds.Height / 2, boxBounds.Right - 1, boxBounds.Top + boxBounds.Height / 2);
				if (!expanded)
				{
					g.DrawLine(pen, boxBounds.Left + boxBounds.Width / 2, boxBounds.Top, boxBounds.Left + boxBounds.Width / 2, boxBounds.Bottom - 1);
				}
			}
			// Disposes only the pen created in this method, whether from the style or as the black
			// fallback.
			if (pen != null)
			{
				pen.Dispose();
			}
		}

		/// <summary>
		/// Returns early when the row, the group row or its group is null. The expand box is 12x12
		/// at Left + (groupIndent-14)/2 + group.Index and is centered vertically. For example, groupIndent 20,
		/// RowHeight 20 and index 0 place it 3 pixels in and 3 pixels down. A 16-pixel strip is
		/// reserved before the text.
		/// </summary>
		internal void DrawRowHeader(Graphics g, int top, LayoutRow row, TimeLineGroupRow groupRow, LayoutRow previousRow, TextDrawer textRenderer, bool themed, VisualStyle visualStyle, TimeLineFormatStyle style, Rectangle clipRectangle, bool drawContent)
		{
			if (groupRow == null || row == null)
			{
				return;
			}
			TimeLineGroup group = groupRow.Group;
			if (group == null)
			{
				return;
			}
			Rectangle headerBounds = row.TextBounds;
			int headerTop = headerBounds.Top;
			if (headerTop < top)
			{
				headerTop = top;
			}
			Rectangle expandBounds = Rectangle.Empty;
			int expandWidth = 0;
			if (this.AllowExpandRowHeader)
			{
				expandBounds = new Rectangle(headerBounds.Left + (this.groupIndent - 14) / 2 + group.Index, headerTop + (this.RowHeight - 14) / 2, 12, 12);
				expandWidth = 16;
			}
			// The box, which is empty when expanding is not allowed, is stored on the row and on
			// its group row before anything is drawn.
			row.ExpandGlyphBounds = expandBounds;
			if (row.GroupRow != null)
				row.GroupRow.bounds = expandBounds;
			TimeLineFormatStyle headerStyle = style;
			if (group.FormatStyle.ShouldSerialize())
			{
				headerStyle = headerStyle.ApplyStyle(group.FormatStyle);
			}
			if (groupRow.FormatStyle.ShouldSerialize())
			{
				headerStyle = headerStyle.ApplyStyle(groupRow.FormatStyle);
			}
			// When row.a() is true, selectedFormatStyle is merged if the control has focus or hideSelection is Highlight.
			// Without focus, inactiveFormatStyle is merged only for HighlightInactive, and any other setting adds
			// nothing.
			if (row.Selected)
			{
				if (!this.ContainsFocus && this.hideSelection != HideSelection.Highlight)
				{
					if (this.hideSelection == HideSelection.HighlightInactive)
					{
						headerStyle = headerStyle.ApplyStyle(this.inactiveFormatStyle);
					}
				}
				else
				{
					headerStyle = headerStyle.ApplyStyle(this.selectedFormatStyle);
				}
			}
			Rectangle textBounds = new Rectangle(headerBounds.Left + expandWidth, headerTop, headerBounds.Width - expandWidth, this.RowHeight);
			Rectangle imageBounds = textBounds;
			Pen pen = null;
			if (themed)
			{
				pen = this.painter.GetPen(visualStyle);
			}
			else if (!headerStyle.BackColorGradient.IsEmpty)
			{
				pen = new Pen(ControlPaint.Dark(headerStyle.BackColorGradient, 0f));
			}
			else
			{
				pen = new Pen(ControlPaint.Dark(headerStyle.BackColor, 0f));
			}
			if (themed && !row.Selected)
			{
				this.painter.DrawHeaderBackground(g, headerBounds, false, false, visualStyle);
				// Themed styles other than Office2010 and VS2010 get light top and left edge lines
				// drawn one pixel inside. The bounds are then restored for the separator and
				// content that follow.
				if (TimeLineHelper.IsOfficeVisualStyle(visualStyle) && visualStyle != VisualStyle.Office2010 && visualStyle != VisualStyle.VS2010)
				{
					headerBounds.Inflate(0, -1);
					headerBounds.Width -= 1;
					g.DrawLine(SystemPens.ControlLightLight, headerBounds.Left, headerBounds.Top, headerBounds.Left, headerBounds.Bottom - 1);
					g.DrawLine(SystemPens.ControlLightLight, headerBounds.Left, headerBounds.Top, headerBounds.Right - 1, headerBounds.Top);
					headerBounds.Inflate(0, 1);
					headerBounds.Width += 1;
				}
			}
			else
			{
				Brush brush = headerStyle.GetBackBrush(headerBounds);
				Color borderColor = headerStyle.BackColor;
				if (!headerStyle.BackColorGradient.IsEmpty)
				{
					borderColor = headerStyle.BackColorGradient;
				}
				ScrollBarStyle.PaintButton(g, headerBounds, false, false, this.appearance, borderColor, brush);
			}
			if (previousRow != null)
			{
				g.DrawLine(pen, headerBounds.Left, headerBounds.Top, headerBounds.Right - 1, headerBounds.Top);
			}
			// A negative width skips the image, caption and expand box, and DisposeStyleCachedData is still called on
			// the style first.
			if (headerBounds.Width < 0)
			{
				headerStyle.DisposeStyleCachedData();
				return;
			}
			if (drawContent)
			{
				// The image sits 6 pixels from the left and is centered vertically. For example, a
				// 16-pixel image moves the text 22 pixels right and takes 22 pixels from its
				// width.
				Image image = this.GetGroupRowImage(groupRow);
				if (image != null)
				{
					Size imageSize = image.Size;
					imageBounds.X += 6;
					g.DrawImage(image, imageBounds.X, imageBounds.Y + (imageBounds.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
					textBounds.X += imageSize.Width + 6;
					textBounds.Width -= imageSize.Width + 6;
				}
				headerStyle.GetFont(this.Font);
				string caption = groupRow.GroupCaption;
				// A fixed replacement is applied to the caption before drawing, and an empty
				// result draws no text.
				caption = caption.Replace(global::a.apr("ᑶᑳ"), global::a.apr("ᒉ"));
				if (caption.Length > 0)
				{
					textRenderer.DrawString(g, caption, textBounds, headerStyle.GetFont(this.Font), headerStyle.GetForeColor(this.EffectiveForeColor));
				}
			}
			if (this.AllowExpandRowHeader)
			{
				// Always requests the bitmap form. The group row decides expanded and row.Highlighted is
				// passed as hot.
				this.DrawExpandBox(g, expandBounds, this.appearance, headerStyle, visualStyle, (row.GroupRow != null ? row.GroupRow.Expanded : row.Expanded), true, themed, row.Highlighted);
			}
		}

		#endregion Painting

		#region Images

		/// <summary>
		/// Returns null for any row that is not a JanusGroupRow. Group rows are looked up through
		/// dataManager.
		/// </summary>
		internal TimeLineGroupRow GetGroupRow(JanusRow row)
		{
			JanusGroupRow groupRow = row as JanusGroupRow;
			if (groupRow != null)
			{
				return this.dataManager.GetTimeLineGroupRow(groupRow);
			}
			return null;
		}

		/// <summary>
		/// Lookup order: the item's own Image, then the list entry at imageIndex, then GetItemImageSource().GetImage,
		/// then the control-wide key defaultItemsImageKey, then the index defaultItemsImageIndex. Any exception gives null. An
		/// out-of-range imageIndex makes the list indexer throw, so the result is null and the
		/// later fallbacks are not tried.
		/// </summary>
		internal Image GetItemImage(TimeLineItem item, int imageIndex)
		{
			try
			{
				if (item.Image != null)
				{
					return item.Image;
				}
				ImageList imageList = this.GetImageList();
				// imageIndex -1 means no index, and the lookup moves on to the other sources.
				if (imageList != null && imageIndex != -1)
				{
					return imageList.Images[imageIndex];
				}
				if (this.GetItemImageSource() != null)
				{
					Image image = this.GetItemImageSource().GetImage(item);
					if (image != null)
					{
						return image;
					}
				}
				if (imageList != null)
				{
					if (this.defaultItemsImageKey.Length > 0 && imageList.Images.ContainsKey(this.defaultItemsImageKey))
					{
						return imageList.Images[this.defaultItemsImageKey];
					}
					if (this.defaultItemsImageIndex >= 0 && this.defaultItemsImageIndex < imageList.Images.Count)
					{
						return imageList.Images[this.defaultItemsImageIndex];
					}
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Follows the same order as GetItemImage but reports a width. A list source reports
		/// ImageSize.Width rather than the width of a particular image. From GetItemImageSource().GetImageWidth, zero means no
		/// image, and the method returns zero when nothing applies or something throws.
		/// </summary>
		private int GetItemImageWidth(TimeLineItem item)
		{
			try
			{
				if (item.Image != null)
				{
					return item.Image.Width;
				}
				ImageList imageList = this.GetImageList();
				if (imageList != null)
				{
					if (item.ImageIndex != -1 || item.ImageKey.Length > 0)
					{
						return imageList.ImageSize.Width;
					}
				}
				if (this.GetItemImageSource() != null)
				{
					int width = this.GetItemImageSource().GetImageWidth(item);
					if (width != 0)
					{
						return width;
					}
				}
				if (imageList != null)
				{
					if (this.defaultItemsImageKey.Length > 0 || this.defaultItemsImageIndex != -1)
					{
						return imageList.ImageSize.Width;
					}
				}
				return 0;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// ImageSource alone decides the list. The internal list is returned as stored and can be
		/// null.
		/// </summary>
		internal ImageList GetImageList()
		{
			if (this.imageSource == ImageSource.ExternalImageList)
			{
				return this.externalImageList;
			}
			return this.internalImageList;
		}

		/// <summary>
		/// The key is tried before the index. The index is range-checked, so a bad index falls
		/// through to null instead of throwing.
		/// </summary>
		internal Image GetGroupRowImage(TimeLineGroupRow groupRow)
		{
			try
			{
				if (groupRow.Image != null)
				{
					return groupRow.Image;
				}
				ImageList imageList = this.GetImageList();
				if (imageList != null)
				{
					if (groupRow.ImageKey.Length > 0 && imageList.Images.ContainsKey(groupRow.ImageKey))
					{
						return imageList.Images[groupRow.ImageKey];
					}
					if (groupRow.ImageIndex >= 0 && groupRow.ImageIndex < imageList.Images.Count)
					{
						return imageList.Images[groupRow.ImageIndex];
					}
				}
			}
			catch
			{
				return null;
			}
			return null;
		}

		#endregion Images

		#region ISupportInitialize Members

		/// <summary>
		/// True between BeginInit and EndInit, as set by those two methods.
		/// </summary>
		internal bool IsInitializing
		{
			get
			{
				return this.isInitializing;
			}
		}

		void ISupportInitialize.BeginInit()
		{
			this.isInitializing = true;
		}

		/// <summary>
		/// Runs its steps only after a BeginInit, so an EndInit without one does nothing. The currentLayout
		/// object is applied to the control only when it is non-null and differs from lastLoadedLayout. Format
		/// conditions are prepared before ApplyLoadedLayout runs and before OnLayoutLoad is raised.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			if (this.isInitializing)
			{
				this.isInitializing = false;
				this.currentLayout = this.layouts.FindLayout();
				if (this.currentLayout != null && this.currentLayout != this.lastLoadedLayout)
				{
					this.currentLayout.isCurrent = true;
					this.currentLayout.ParentTimeLine = this;
					this.LoadCurrentLayout();
				}
				this.PrepareFormatConditions();
				this.ApplyLoadedLayout();
				this.OnLayoutLoad(EventArgs.Empty);
				this.IsValidTimescaleTiers(this.timescaleTiers);
			}
		}

		/// <summary>
		/// Calls InitializeInternals on every condition in the collection that FormatConditions exposes. It runs
		/// from EndInit, after the initialization flag has been cleared.
		/// </summary>
		private void PrepareFormatConditions()
		{
			foreach (TimeLineFormatCondition condition in this.formatConditions)
			{
				condition.InitializeInternals();
			}
		}

		#endregion ISupportInitialize Members
	}
}
