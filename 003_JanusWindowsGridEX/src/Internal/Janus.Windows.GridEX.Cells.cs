/*
 * Cell and row painters for the grid's internal layout: each class derives from Painter and
 * overrides only the painting steps it changes, leaving the rest to the base class.
 * ListCellPainter draws a list value as one line of optional images and ';'-separated texts, and
 * MeasureList computes the width of that same line. ImageCellPainter, RowCheckCellPainter and
 * CheckBoxCellPainter draw an image or a check box instead of text. The check-box painters pick
 * their drawing call in a fixed order: color table, then VS2010, then theming, then Office style,
 * then the plain check. GroupByBoxInfoPainter, GroupRowPainter and GroupHeaderCellPainter give
 * group areas gradient or rounded backgrounds, and GroupHeaderCellPainter lays out a prefix, an
 * image and a caption within the header.
 */
namespace Janus.Windows.GridEX.Internal
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Janus.Data;
    using Janus.Windows.GridEX;
    using Janus.Windows.GridEX.EditControls;
    using Janus.Windows.Common;

    /// <summary>
    /// Paints cells whose value is an IList as a run of entries. Any other value, or an item with
    /// no column, falls back to the base foreground painting.
    /// </summary>
    internal class ListCellPainter : Painter {
	internal ListCellPainter(IRenderContext owner, DrawingStyle drawingStyle) : base(owner, drawingStyle) {
	}

	internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused) {
	    if (((item.Value is IList)) && ((item.Column != null))) {
		TextFormat renderer = this.GetTextRenderer(item, style);
		Brush brush = this.GetForeBrush(style, item, selected, focused);
		Font font = this.GetFont(style);
		ILookUpTable lookUpTable = null;
		// A lookup table lets each entry show its display text and image instead of its raw value.
		// ValueList wins over DropDown when both replace values.
		if (((item.Column.ValueList != null)) && (item.Column.ValueList.ReplaceValues)) {
		    lookUpTable = item.Column.ValueList;
		} else if (((item.Column.DropDown != null)) && (item.Column.DropDown.ReplaceValues)) {
		    lookUpTable = item.Column.DropDown;
		}
		// The fore brush is created for this call and disposed once PaintList returns.
		PaintList(g, rect, item.Value, lookUpTable, this.owner.GetImageList(), font, brush, renderer, item.IsRightToLeft(this.owner.RightToLeft));
		if (brush != null) {
		    brush.Dispose();
		    brush = null;
		    return;
		}
		return;
	    }
	    base.PaintForeground(g, item, style, rect, selected, focused);
	}

	/// <summary>
	/// Draws each entry in turn, moving a pen position from the near edge toward limit. Each entry
	/// is an optional image with 2-pixel gaps, followed by its text. Every entry except the last
	/// gets a ';' appended. Drawing stops silently, by return or break, when the next image or text
	/// would start past limit or when a text measures as empty.
	/// </summary>
	internal static void PaintList(Graphics g, Rectangle bounds, object value, ILookUpTable lookUpTable, ImageList imageList, Font font, Brush brush, TextFormat renderer, bool rightToLeft) {
	    if ((value is global::System.Collections.IList)) {
		// Entries are placed one after another, so each DrawText must align near and not wrap.
		// Otherwise every entry would center or wrap inside its shrinking box.
		renderer.Alignment = global::System.Drawing.StringAlignment.Near;
		renderer.WordWrap = false;
		if (rightToLeft) {
		    renderer.RTLLayout = RightToLeft.Yes;
		}
		IList list = (IList) value;
		int position;
		int limit;
		// In right-to-left mode the position starts at the right edge and moves down toward Left.
		// For example, bounds with X 10 and Width 100 give position 110 and limit 10 in
		// right-to-left mode, or position 10 and limit 110 otherwise.
		if (rightToLeft) {
		    position = bounds.Right;
		    limit = bounds.Left;
		} else {
		    position = bounds.X;
		    limit = bounds.Right;
		}
		for (int index = 0; index < list.Count; index++) {
		    object itemValue = list[index];
		    IJanusValueItem valueItem = null;
		    if (lookUpTable != null) {
			valueItem = lookUpTable.GetItemFromValue(itemValue);
		    }
		    Image image = null;
		    string text = "";
		    string imageKey = "";
		    int imageIndex = -1;
		    // With no lookup table, or no matching item, the entry has no image. string.Concat
		    // turns a null entry into an empty string, which draws nothing but still gets a
		    // separator.
		    if (valueItem == null) {
			image = null;
			text = string.Concat(itemValue);
		    } else {
			image = valueItem.Image;
			text = valueItem.Text;
			imageIndex = valueItem.ImageIndex;
		    }
		    int imageTop;
		    int listImageTop;
		    // An item's own image takes precedence over the image list. Left-to-right with
		    // position 10 and a 16-pixel image: the image is drawn at 12 and the position becomes
		    // 30. Right-to-left from 110: the position moves to 92 before drawing and to 90 after.
		    if (image != null) {
			if (rightToLeft) {
			    position -= 2 + image.Width;
			    if (position < limit) {
				return;
			    }
			} else {
			    position += 2;
			    if (position > limit) {
				return;
			    }
			}
			// Centers the image vertically: a 20-pixel-high cell and a 16-pixel image give
			// imageTop = Y + 2.
			imageTop = (bounds.Y + ((bounds.Height - image.Height) / 2));
			g.DrawImage(image, position, imageTop);
			if (!rightToLeft) {
			    position += image.Width + 2;
			} else {
			    position -= 2;
			}
		    } else if (imageList != null) {
			if (imageKey.Length > 0) {
			    imageIndex = imageList.Images.IndexOfKey(imageKey);
			}
			// An index outside the image list's range, including the default -1 when no value item
			// matched, draws no image and adds no advance.
			if ((imageIndex >= 0) && (imageIndex < imageList.Images.Count)) {
			    if (rightToLeft) {
				position -= imageList.ImageSize.Width + 2;
				if (position < limit) {
				    return;
				}
			    } else {
				position += 2;
				if (position > limit) {
				    return;
				}
			    }
			    listImageTop = (bounds.Y + ((bounds.Height - imageList.ImageSize.Height) / 2));
			    imageList.Draw(g, new Point(position, listImageTop), imageIndex);
			    if (rightToLeft) {
				position -= 2;
			    } else {
				position += imageList.ImageSize.Width + 2;
			    }
			}
		    }
		    // The separator is added before measuring, so its width is part of the advance.
		    if (index < (list.Count - 1)) {
			text += ";";
		    }
		    Rectangle textBounds;
		    RectangleF layoutBounds;
		    float textWidth;
		    StringFormat format;
		    Region[] regions;
		    // Empty text adds no advance, so an image-only entry leaves the position just after
		    // its image.
		    if (text.Length > 0) {
			if (rightToLeft) {
			    // The text box runs from the current position to the limit, so clipping happens
			    // only against the space that remains.
			    if (position <= limit) {
				return;
			    }
			    textBounds = Rectangle.FromLTRB(limit, bounds.Y, position, bounds.Bottom);
			} else {
			    if (position >= bounds.Right) {
				return;
			    }
			    textBounds = Rectangle.FromLTRB(position, bounds.Y, limit, bounds.Bottom);
			}
			renderer.DrawText(g, text, textBounds, font, brush);
			layoutBounds = new RectangleF((float) textBounds.X, (float) textBounds.Y, (float) textBounds.Width, (float) textBounds.Height);
			textWidth = 0f;
			// With TextRenderer the advance is the MeasureString width. With GDI+ the bounds of
			// the measured character range give the real end of the drawn text, plus a 4-pixel
			// gap.
			if (renderer.UseTextRenderer) {
			    SizeF size = renderer.MeasureString(g, text, font, 0);
			    textWidth = size.Width;
			    if (rightToLeft) {
				position -= (int) textWidth;
			    } else {
				position += (int) textWidth;
			    }
			} else {
			    // A copy of the renderer's StringFormat is used so that setting measurable ranges
			    // leaves the shared format unchanged. The copy is disposed after measuring.
			    format = new StringFormat(renderer.StringFormat);
			    format.SetMeasurableCharacterRanges(new CharacterRange[] {
				new CharacterRange(0, text.Length)
			    });
			    regions = g.MeasureCharacterRanges(text, font, layoutBounds, format);
			    if ((regions != null) && (regions.Length > 0)) {
				// An empty region means the text was fully clipped, so the loop ends instead of
				// advancing.
				if (regions[0].IsEmpty(g)) {
				    break;
				}
				if (rightToLeft) {
				    RectangleF regionBounds = regions[0].GetBounds(g);
				    // Right-to-left continues 4 pixels left of the drawn text's left edge.
				    position = (int) regionBounds.Left - 4;
				} else {
				    position = (int) regions[0].GetBounds(g).Right + 4;
				}
			    } else {
				// When no region comes back, the MeasureString width is used as in the
				// TextRenderer path.
				textWidth = renderer.MeasureString(g, text, font, 0).Width;
				if (rightToLeft) {
				    position -= (int) textWidth;
				} else {
				    position += (int) textWidth;
				}
			    }
			    format.Dispose();
			}
		    }
		}
	    }
	}

	/// <summary>
	/// Computes the width PaintList would use for the same list without a limit. Returns -1 when
	/// value is not an IList and 0 for an empty list. Gaps match PaintList: 4 pixels per drawn
	/// image, and 4 after each GDI+-measured text. For example, entries "A" and "B" without images
	/// under TextRenderer give the width of "A;" plus the width of "B".
	/// </summary>
	internal static int MeasureList(Graphics g, object value, ILookUpTable lookUpTable, ImageList imageList, Font font, TextFormat renderer) {
	    if ((value is global::System.Collections.IList)) {
		renderer.Alignment = global::System.Drawing.StringAlignment.Near;
		renderer.WordWrap = false;
		IList list = (IList) value;
		int width = 0;
		for (int index = 0; index < list.Count; index++) {
		    object itemValue = list[index];
		    IJanusValueItem valueItem = null;
		    if (lookUpTable != null) {
			valueItem = lookUpTable.GetItemFromValue(itemValue);
		    }
		    Image image = null;
		    string text = "";
		    string imageKey = "";
		    int imageIndex = -1;
		    if (valueItem == null) {
			image = null;
			text = string.Concat(itemValue);
		    } else {
			image = valueItem.Image;
			text = valueItem.Text;
			imageIndex = valueItem.ImageIndex;
		    }
		    if (image != null) {
			width += 4 + image.Width;
		    } else if (imageList != null) {
			// Image-list entries count only when their index is within range, mirroring PaintList.
			if (imageKey.Length > 0) {
			    imageIndex = imageList.Images.IndexOfKey(imageKey);
			}
			if ((imageIndex >= 0) && (imageIndex < imageList.Images.Count)) {
			    width += imageList.ImageSize.Width + 4;
			}
		    }
		    if (index < (list.Count - 1)) {
			text += ";";
		    }
		    RectangleF layoutArea;
		    StringFormat format;
		    Region[] regions;
		    if (text.Length > 0) {
			if (renderer.UseTextRenderer) {
			    width += (int) renderer.MeasureString(g, text, font, 0).Width;
			} else {
			    // The layout area is 32000 pixels wide and two font heights tall, so the text is
			    // measured on one unclipped line.
			    layoutArea = new RectangleF(0f, 0f, 32000f, font.Height * 2);
			    format = new StringFormat(renderer.StringFormat);
			    format.SetMeasurableCharacterRanges(new CharacterRange[] {
				new CharacterRange(0, text.Length)
			    });
			    regions = g.MeasureCharacterRanges(text, font, layoutArea, format);
			    if ((regions != null) && (regions.Length > 0)) {
				// An empty region ends measuring, and the width gathered so far is returned.
				if (regions[0].IsEmpty(g)) {
				    break;
				}
				width += (int) Math.Abs(regions[0].GetBounds(g).Width) + 4;
			    } else {
				width += (int) renderer.MeasureString(g, text, font, 0).Width;
			    }
			    format.Dispose();
			}
		    }
		}
		return width;
	    }
	    return -1;
	}
    }

    internal class ImageCellPainter : Painter {
	internal ImageCellPainter(IRenderContext owner, DrawingStyle drawingStyle) : base(owner, drawingStyle) {
	}

	/// <summary>
	/// Draws an Image value, scaled to the column's BoundImageSize when it is set and made
	/// transparent at BoundImageMaskColor when that is set. A value that JNSCK.IsNull reports as
	/// null paints nothing. The image is aligned according to the style.
	/// </summary>
	internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused) {
	    if (this.ZeroSize(rect)) {
		return;
	    }
	    object value = item.Value;
	    Bitmap bitmap = null;
	    if (!JNSCK.IsNull(value)) {
		Image image = value as Image;
		if (image != null) {
		    // For an Image value a new Bitmap is always made, so MakeTransparent never alters the
		    // source image. That copy is disposed after drawing.
		    if (item.Column.BoundImageSize.IsEmpty) {
			bitmap = new Bitmap(image);
		    } else {
			bitmap = new Bitmap(image, item.Column.BoundImageSize);
		    }
		    if (!item.Column.BoundImageMaskColor.IsEmpty) {
			bitmap.MakeTransparent(item.Column.BoundImageMaskColor);
		    }
		    image = bitmap;
		}
		JNSCK.DrawImage(g, null, "", image, rect, style.ImageHorizontalAlignment, style.ImageVerticalAlignment, null, null, item.IsRightToLeft(this.owner.RightToLeft), -1, null, this.owner.IsPrinting());
		if (bitmap != null) {
		    bitmap.Dispose();
		    return;
		}
		return;
	    }
	}
    }

    /// <summary>
    /// Paints text that wraps inside the cell: ellipsis is turned off here, and every renderer
    /// returned by GetTextRenderer has WordWrap set.
    /// </summary>
    internal class WrappedTextCellPainter : Painter {
	internal WrappedTextCellPainter(IRenderContext owner, DrawingStyle drawingStyle) : base(owner, drawingStyle) {
	    this.UseEllipsis = false;
	}

	internal override TextFormat GetTextRenderer(LayoutItem item, GridEXFormatStyle style) {
	    TextFormat renderer = item.GetStringFormat(style, !this.ds.CompatibleTextRendering);
	    renderer.WordWrap = true;
	    // Right-to-left layout follows the owner's setting rather than the per-item IsRightToLeft
	    // used elsewhere in these painters.
	    if (this.owner.RightToLeft) {
		renderer.RTLLayout = RightToLeft.Yes;
	    }
	    return renderer;
	}
    }

    /// <summary>
    /// Draws the row-check box with no background and no adornments.
    /// </summary>
    internal class RowCheckCellPainter : Painter {
	internal RowCheckCellPainter(IRenderContext owner, DrawingStyle drawingStyle) : base(owner, drawingStyle) {
	}

	internal override void PaintAddornments(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect) {
	}

	internal override void PaintBackground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused) {
	}

	internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused) {
	    if (this.ZeroSize(rect)) {
		return;
	    }
	    bool enabled = true;
	    if ((item.LayoutRow is LayoutRowInfo)) {
		LayoutRowInfo row = (LayoutRowInfo) item.LayoutRow;
		// Empty rows get no box. New rows whose grid row exists but is not selected get no box
		// either.
		if (row.rowType == LayoutRowType.EmptyRow) {
		    return;
		}
		if ((row.rowType == LayoutRowType.NewRow) && (row.GridEXRow != null) && !row.GridEXRow.Selected) {
		    return;
		}
		GridEXRow parentRow = row.GridEXRow != null ? row.GridEXRow.Parent : null;
		// Under an Outlook 2003 group header the box moves down by a third of the height. A
		// 31-pixel rect gets an offset of 9, so Y grows by 9 and Height becomes 22.
		if ((parentRow != null) && (parentRow.RowType == RowType.GroupHeader) && (parentRow.GridEX != null) && (parentRow.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)) {
		    int offset = (int) ((rect.Height - 1) * 0.33f);
		    rect.Y += offset;
		    rect.Height -= offset;
		}
	    }
	    if (item.Cell != null) {
		enabled = item.Enabled;
	    }
	    object value = item.Value;
	    // A value that is not a RowCheckState counts as Unchecked. A RowCheckState other than
	    // Checked or Unchecked leaves the state Empty.
	    RowCheckState checkState = RowCheckState.Unchecked;
	    if ((value is RowCheckState)) {
		checkState = (RowCheckState) value;
	    }
	    TriState state = TriState.Empty;
	    switch (checkState) {
		case RowCheckState.Unchecked:
		    state = TriState.False;
		    break;
		case RowCheckState.Checked:
		    state = TriState.True;
		    break;
	    }
	    // The row check is always drawn centered, and its row-check flag is passed as true.
	    if (this.ds.ColorTable != null) {
		Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawCheck(g, rect, item.Column, this.ds.ColorTable, state, true, item.CheckBoxHot, item.CheckBoxPressed, true, enabled);
		return;
	    }
	    if (this.ds.VisualStyle == VisualStyle.VS2010) {
		Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawVS2010Check(g, rect, item.Column, this.ds.ColorTable, state, true, item.CheckBoxHot, item.CheckBoxPressed, true, enabled);
		return;
	    }
	    if (this.ds.IsThemed) {
		Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawCheck(g, rect, item.Column, state, item.CheckBoxHot, item.CheckBoxPressed, true, true, enabled);
		return;
	    }
	    if (this.ds.IsOfficeStyle) {
		Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawCheck(g, rect, item.Column, state, item.CheckBoxHot, item.CheckBoxPressed, true, true, enabled);
		return;
	    }
	    Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawCheck(g, rect, item.Column, state, true, true, enabled);
	}
    }

    /// <summary>
    /// Draws a column's check box. It maps the cell value to a tri-state and, when the cell shows
    /// text and has an image, draws that image at the near edge first.
    /// </summary>
    internal class CheckBoxCellPainter : Painter {
	private TextAlignment checkAlignment;

	internal CheckBoxCellPainter(IRenderContext owner, DrawingStyle drawingStyle) : base(owner, drawingStyle) {
	    this.PainterIsolated = true;
	    this.checkAlignment = TextAlignment.Center;
	}

	/// <summary>
	/// Only Center is passed on as centered; Near also moves the box past a drawn cell image.
	/// </summary>
	internal TextAlignment CheckAlignment {
	    get {
		return this.checkAlignment;
	    }
	    set {
		this.checkAlignment = value;
	    }
	}

	internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused) {
	    if (base.ZeroSize(rect)) {
		return;
	    }
	    LayoutRowInfo row = item.LayoutRow as LayoutRowInfo;
	    if (row != null) {
		if (row.rowType == LayoutRowType.EmptyRow) {
		    return;
		}
		// New rows show a box only while selected. The filter row hides it for columns that act as
		// selectors.
		if ((row.rowType == LayoutRowType.NewRow) && !selected) {
		    return;
		}
		if ((row.rowType == LayoutRowType.FilterRow) && (item.Column != null) && item.Column.ActAsSelector) {
		    return;
		}
	    }
	    object value = item.Value;
	    bool isRowCheck = false;
	    TriState state = TriState.Empty;
	    if (item.Column != null) {
		// RowCheckState values mark a row check. Other values are compared with the column's
		// CheckBoxTrueValue and then CheckBoxFalseValue; a value that matches neither stays Empty.
		if ((value is RowCheckState)) {
		    RowCheckState rowCheckState = (RowCheckState) value;
		    switch (rowCheckState) {
			case RowCheckState.Checked:
			    state = TriState.True;
			    break;
			case RowCheckState.Unchecked:
			    state = TriState.False;
			    break;
		    }
		    isRowCheck = true;
		} else if (Janus.Windows.GridEX.EditControls.CellCheckBox.AreEqual(item.Column.CheckBoxTrueValue, value)) {
		    state = TriState.True;
		} else if (Janus.Windows.GridEX.EditControls.CellCheckBox.AreEqual(item.Column.CheckBoxFalseValue, value)) {
		    state = TriState.False;
		}
	    }
	    bool enabled = true;
	    if (item.LayoutRow != null) {
		GridEXCell cell = null;
		if (item.LayoutRow.GridEXRow != null) {
		    // The cell comes from the grid row by column. Without a grid row, the box stays
		    // enabled and no image is drawn.
		    cell = item.LayoutRow.GridEXRow.Cells[item.Column];
		}
		if (cell != null) {
		    enabled = item.Enabled;
		    if (cell.Text.Length > 0) {
			Image image = null;
			if (cell.HasValue) {
			    image = cell.Image;
			}
			if (image != null) {
			    JNSCK.DrawImage(g, null, "", image, rect, ImageHorizontalAlignment.Near, ImageVerticalAlignment.Center, null, null, item.IsRightToLeft(this.owner.RightToLeft), -1, null, this.owner.IsPrinting());
			    // Only a near-aligned box is moved past the image, by its width plus 4: a 16-pixel
			    // image shifts the box right by 20 and narrows it by 20. A centered box keeps the
			    // full rect.
			    if (this.checkAlignment == TextAlignment.Near) {
				rect.X += image.Width + 4;
				rect.Width -= image.Width + 4;
			    }
			}
		    }
		}
	    }
	    if (this.ds.ColorTable != null) {
		Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawCheck(g, rect, item.Column, this.ds.ColorTable, state, this.checkAlignment == TextAlignment.Center, item.CheckBoxHot, item.CheckBoxPressed, isRowCheck, enabled);
		return;
	    }
	    if (this.ds.VisualStyle == VisualStyle.VS2010) {
		Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawVS2010Check(g, rect, item.Column, this.ds.ColorTable, state, this.checkAlignment == TextAlignment.Center, item.CheckBoxHot, item.CheckBoxPressed, isRowCheck, enabled);
		return;
	    }
	    if (this.ds.IsThemed) {
		Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawCheck(g, rect, item.Column, state, item.CheckBoxHot, item.CheckBoxPressed, this.checkAlignment == TextAlignment.Center, isRowCheck, enabled);
		return;
	    }
	    if (this.ds.IsOfficeStyle) {
		Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawCheck(g, rect, item.Column, state, item.CheckBoxHot, item.CheckBoxPressed, this.checkAlignment == TextAlignment.Center, isRowCheck, enabled);
		return;
	    }
	    Janus.Windows.GridEX.EditControls.CellCheckBoxControl.DrawCheck(g, rect, item.Column, state, this.checkAlignment == TextAlignment.Center, isRowCheck, enabled);
	}
    }

    /// <summary>
    /// Paints the group-by box's info area and never draws gridlines. With a color table it fills a
    /// rounded rectangle, when themed it fills a plain rectangle, and otherwise it uses base
    /// painting.
    /// </summary>
    internal class GroupByBoxInfoPainter : Painter {
	internal GroupByBoxInfoPainter(IRenderContext owner, DrawingStyle drawingStyle) : base(owner, drawingStyle) {
	}

	internal override void PaintGridlines(Graphics g, LayoutItem item, Rectangle rect) {
	}

	internal override Brush GetBackBrush(Rectangle rect, LayoutItem item, GridEXFormatStyle style, bool selected, bool focused) {
	    // Themed Office style gets a vertical (90°) gradient and plain Office style a horizontal
	    // one. The rect is grown by one pixel so the gradient spans slightly past the filled area.
	    if (this.ds.IsThemed && this.ds.IsOfficeStyle) {
		rect.Inflate(1, 1);
		LinearGradientBrush brush = new LinearGradientBrush(rect, this.ds.ColorTable.GetColor(GridColors.GroupByBoxInfo), this.ds.ColorTable.GetColor(GridColors.GroupByBoxInfoGradient), 90f);
		return brush;
	    }
	    if (this.ds.IsOfficeStyle) {
		rect.Inflate(1, 1);
		LinearGradientBrush brush = new LinearGradientBrush(rect, this.ds.ColorTable.GetColor(GridColors.GroupByBoxInfo), this.ds.ColorTable.GetColor(GridColors.GroupByBoxInfoGradient), 0f);
		return brush;
	    }
	    return base.GetBackBrush(rect, item, style, selected, focused);
	}

	internal override void PaintBackground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused) {
	    if (this.ZeroSize(rect)) {
		return;
	    }
	    if (this.ds.ColorTable != null) {
		Brush brush = this.GetBackBrush(rect, item, style, selected, focused);
		if (brush != null) {
		    // Builds a rounded rectangle from 8-pixel arc boxes (4-pixel corner radius) joined by
		    // straight edges.
		    GraphicsPath path = new GraphicsPath();
		    path.AddArc(rect.X, rect.Y, 8, 8, 180, 90);
		    path.AddLine(rect.X + 4, rect.Y, rect.Right - 4, rect.Y);
		    path.AddArc(rect.Right - 8, rect.Y, 8, 8, 270, 90);
		    path.AddLine(rect.Right, rect.Y + 4, rect.Right, rect.Bottom - 4);
		    path.AddArc(rect.Right - 8, rect.Bottom - 8, 8, 8, 0, 90);
		    path.AddLine(rect.Right - 4, rect.Bottom, rect.X + 4, rect.Bottom);
		    path.AddArc(rect.X, rect.Bottom - 8, 8, 8, 90, 90);
		    path.AddLine(rect.X, rect.Bottom - 4, rect.X, rect.Y + 4);
		    // Anti-aliasing is on only for the fill and is then set to Default, not to the mode
		    // that was in place before.
		    g.SmoothingMode = SmoothingMode.AntiAlias;
		    g.FillPath(brush, path);
		    brush.Dispose();
		    brush = null;
		    g.SmoothingMode = SmoothingMode.Default;
		    path.Dispose();
		}
		this.PaintBackgroundImage(g, rect, style);
		return;
	    }
	    if (this.ds.IsThemed) {
		Brush brush = this.GetBackBrush(rect, item, style, selected, focused);
		if (brush != null) {
		    g.FillRectangle(brush, rect);
		    brush.Dispose();
		}
		this.PaintBackgroundImage(g, rect, style);
		return;
	    }
	    base.PaintBackground(g, item, style, rect, selected, focused);
	}

	/// <summary>
	/// Office style draws no background image.
	/// </summary>
	internal override void PaintBackgroundImage(Graphics g, Rectangle rect, GridEXFormatStyle style) {
	    if (this.ds.IsOfficeStyle) {
		return;
	    }
	    base.PaintBackgroundImage(g, rect, style);
	}
    }

    internal class GroupRowPainter : Painter {
	internal Rectangle gradientBounds;

	internal GroupRowPainter(IRenderContext owner, DrawingStyle drawingStyle) : base(owner, drawingStyle) {
	    this.gradientBounds = new Rectangle(0, 0, 200, 200);
	}

	/// <summary>
	/// Background brush for group rows. Selected and focused rows and the UseRowStyle setting use
	/// base colors. Outlook 2003 header and expand-box items use the table's group-row style merged
	/// with the row's style. Themed or Office style gets a gradient.
	/// </summary>
	internal override Brush GetBackBrush(Rectangle rect, LayoutItem item, GridEXFormatStyle style, bool selected, bool focused) {
	    // A selected but unfocused group row keeps its group background.
	    if (selected) {
		if (focused) {
		    return base.GetBackBrush(rect, item, style, selected, focused);
		}
	    }
	    Rectangle cellBounds = rect;
	    GridEX grid = null;
	    if (((item != null) && (item.LayoutRow != null)) && (item.LayoutRow.GridEXRow != null)) {
		grid = item.LayoutRow.GridEXRow.GridEX;
	    }
	    if ((grid != null) && (grid.GroupRowVisualStyle == GroupRowVisualStyle.UseRowStyle)) {
		return base.GetBackBrush(rect, item, style, selected, focused);
	    }
	    if ((grid != null) && (grid.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)) {
		if (((item.ItemType == LayoutItemType.GroupHeaderRow) || (item.ItemType == LayoutItemType.GroupExpandBox))) {
		    GridEXFormatStyle tableStyle = grid.GetGroupRowFormatStyle(item.LayoutRow.GridEXRow.Table);
		    GridEXFormatStyle rowStyle = tableStyle.Merge(item.LayoutRow.GridEXRow.RowStyle);
		    return rowStyle.GetBackBrush(rect);
		}
	    }
	    if (this.ds.IsThemed || this.ds.IsOfficeStyle) {
		Color startColor;
		Color endColor;
		if (this.ds.IsOfficeStyle) {
		    startColor = this.ds.ColorTable.GetColor(GridColors.GroupRow);
		    endColor = this.ds.ColorTable.GetColor(GridColors.GroupRowGradient);
		} else {
		    // Themed without Office style: with no gradient color, the back color becomes the end
		    // color and the start color is JNSCK.Blend of white and that color at 0.75.
		    startColor = style.GetBackColor();
		    if (style.GetBackColorGradient().IsEmpty) {
			endColor = style.GetBackColor();
			startColor = JNSCK.Blend(Color.White, endColor, 0.75f);
		    } else {
			endColor = style.GetBackColorGradient();
		    }
		}
		rect = Rectangle.Inflate(rect, 1, 1);
		Brush brush;
		// Office 2007 fills indent items with the solid end color, and other items with a vertical
		// gradient over the cell bounds grown one pixel up and down. Other styles use a horizontal
		// gradient over rect grown by one pixel.
		if (this.ds.VisualStyle == VisualStyle.Office2007) {
		    if (item.ItemType == LayoutItemType.GroupIndent) {
			brush = new SolidBrush(endColor);
		    } else {
			cellBounds.Inflate(0, 1);
			brush = new LinearGradientBrush(cellBounds, startColor, endColor, 90f);
		    }
		} else {
		    brush = new LinearGradientBrush(rect, startColor, endColor, 0f);
		}
		return brush;
	    }
	    return base.GetBackBrush(rect, item, style, selected, focused);
	}

	internal override void PaintAddornments(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect) {
	}
    }

    internal class GroupHeaderCellPainter : GroupRowPainter {
	internal GroupHeaderCellPainter(IRenderContext owner, DrawingStyle drawingStyle) : base(owner, drawingStyle) {
	}

	/// <summary>
	/// Draws the group prefix, the group image and the caption from the near edge. Each part takes
	/// width from rect, and painting stops once the width goes negative.
	/// </summary>
	internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused) {
	    if (this.ZeroSize(rect)) {
		return;
	    }
	    int captionX = -1;
	    int frozenX = 0;
	    // Scans the visible group-header cells on the same row line. frozenX ends as the leftmost
	    // non-scrollable cell's X (0 while none is seen). captionX ends as the leftmost cell with
	    // text, so the caption stops before the first header cell showing its own text.
	    foreach (LayoutItem cell in item.LayoutRow.Items) {
		if (((cell.Visible) && (cell.ItemType == LayoutItemType.GroupHeaderCell)) && (cell.RowIndex == item.RowIndex)) {
		    if (!cell.Scrollable) {
			if (frozenX == 0) {
			    frozenX = cell.Bounds.X;
			} else {
			    frozenX = Math.Min(cell.Bounds.X, frozenX);
			}
		    }
		    if (cell.Text.Length > 0) {
			if (((cell.Bounds.X < captionX) || (captionX == -1))) {
			    captionX = cell.Bounds.X;
			}
		    }
		}
	    }
	    int width;
	    GridEX grid;
	    // Example: item at X 0 and the first text cell at 300 give width 300. With frozen columns
	    // and the frozen cell at 100, a scroll of 50 gives 250, while a scroll of 150 caps the
	    // width at 100.
	    if (captionX != -1) {
		width = captionX - item.Bounds.X;
		if (((item.LayoutRow != null) && (item.LayoutRow.GridEXRow != null))) {
		    grid = item.LayoutRow.GridEXRow.GridEX;
		    if (((grid != null) && (grid.FrozenColumns != 0))) {
			if ((frozenX - item.Bounds.X) > grid.HorizontalScrollPosition) {
			    width -= grid.HorizontalScrollPosition;
			} else {
			    width = frozenX - item.Bounds.X;
			}
		    }
		}
		// Right-to-left keeps the right edge fixed and moves the left edge in.
		if (this.owner.RightToLeft) {
		    rect.X = rect.Right - width;
		}
		rect.Width = width;
	    }
	    GridEXRow row = item.LayoutRow.GridEXRow;
	    if (((row.GridEX != null) && (row.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003))) {
		int offset = (int) ((rect.Height - 1) * 0.33f);
		rect.Y += offset;
		rect.Height -= offset;
	    }
	    // LeftMargin is always taken from the width, but X shifts only in left-to-right layout.
	    if (!item.IsRightToLeft(this.owner.RightToLeft)) {
		rect.X += item.LeftMargin;
	    }
	    rect.Width -= item.LeftMargin;
	    TextFormat renderer = item.GetStringFormat(style, !this.ds.CompatibleTextRendering);
	    if (item.IsRightToLeft(this.owner.RightToLeft)) {
		renderer.RTLLayout = RightToLeft.Yes;
	    }
	    renderer.WordWrap = false;
	    renderer.Trimming = StringTrimming.EllipsisCharacter;
	    Font font = this.GetFont(style);
	    Brush brush = this.GetForeBrush(style, item, selected, focused);
	    if (row.Group.GroupPrefix.Length > 0) {
		int prefixWidth = 0;
		// The measured prefix width goes through JNSCK.Ceiling before it is taken from rect; the
		// prefix itself is drawn only when a brush exists.
		prefixWidth = JNSCK.Ceiling(renderer.MeasureString(g, row.Group.GroupPrefix, font, 0).Width);
		if (brush != null) {
		    renderer.DrawText(g, row.Group.GroupPrefix, rect, font, brush);
		}
		if (!item.IsRightToLeft(this.owner.RightToLeft)) {
		    rect.X += prefixWidth;
		}
		rect.Width -= prefixWidth;
	    }
	    // The brush is disposed on every exit after it is created.
	    if (rect.Width < 0) {
		if (brush != null) {
		    brush.Dispose();
		}
		return;
	    }
	    // The group image comes from GroupImage first, then GroupImageKey when that is non-empty,
	    // and otherwise GroupImageIndex.
	    Image image = null;
	    if (row.GroupImage != null) {
		image = row.GroupImage;
	    } else if (row.GroupImageKey.Length > 0) {
		image = this.GetImage(row.GroupImageKey);
	    } else {
		image = this.GetImage(row.GroupImageIndex);
	    }
	    if (image != null) {
		// Right-to-left draws the image at the right edge and leaves X alone, since the caption is
		// also right-aligned.
		if (!item.IsRightToLeft(this.owner.RightToLeft)) {
		    g.DrawImage(image, rect.X, rect.Y + ((rect.Height - image.Height) / 2), image.Width, image.Height);
		    rect.X += image.Width + 2;
		} else {
		    g.DrawImage(image, rect.Right - image.Width, rect.Y + ((rect.Height - image.Height) / 2), image.Width, image.Height);
		}
		rect.Width -= image.Width + 2;
		if (rect.Width < 0) {
		    if (brush != null) {
			brush.Dispose();
		    }
		    return;
		}
	    }
	    string caption = row.GroupCaption;
	    // A multi-line caption is flattened so the single-line, ellipsis-trimmed layout holds.
	    if (!JNSCK.IsSingleLine(caption)) {
		caption = JNSCK.ToSingleLine(caption);
	    }
	    // Appends the condition row count. For example, caption "Active" with 5 rows gives
	    // "Active[5]", or "Active[5 items]" when the title is "items".
	    if (((row.Table.UseGroupCondition && row.Table.ShowGroupConditionCount)) && (row.ConditionRowCount > 0)) {
		if (row.Table.GroupConditionCountTitle.Length == 0) {
		    caption = caption + "[" + row.ConditionRowCount + "]";
		} else {
		    caption = caption + "[" + row.ConditionRowCount + " " + row.Table.GroupConditionCountTitle + "]";
		}
	    }
	    if ((caption.Length > 0) && (brush != null)) {
		renderer.DrawText(g, caption, rect, this.GetFont(style), brush);
	    }
	    if (brush != null) {
		brush.Dispose();
	    }
	    renderer.Dispose();
	}
    }
}
