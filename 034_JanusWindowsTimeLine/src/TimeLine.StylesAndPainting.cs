/*
 * Exposes the control's appearance settings and paints its items and row headers from them. Most
 * setters check their input, store it in a backing field, and then either redo the layout or
 * invalidate the control. ShouldSerialize/Reset pairs let the designer persist and restore each
 * format style. DrawItems builds a format style for each item in layers: the control default, then
 * matching format conditions, then the item's own styles. It then raises OnDrawArea, and only if
 * no handler claims the item does it fall back to DrawItemBackground and DrawItem. DrawHeaders
 * walks the layout areas in vr and paints group rows, row headers and the group-indent strips,
 * using the same event-first pattern.
 */
namespace Janus.Windows.TimeLine
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Janus.Windows.Common;
	using Janus.Windows.Common.Layouts;
	using Janus.Data;
	using Janus.Windows.TimeLine.Internal;

	public partial class TimeLine : ScrollableBase, ISupportInitialize, IJanusXmlLayoutsSupport, ITextBoxOwner, ISupportFilterEditor
	{
		#region Public Properties

        /// <summary>
        /// Determines if there will be one or two tiers in scale tier.
        /// </summary>
		[Category("Timescale"), Description("Determines how many timescale tiers will be displayed in the TimeLine control."), DefaultValue(TimescaleTiers.TwoTiers)]
		public TimescaleTiers TimescaleTiers {
			get {
				return this.zn;
			}
			set {
				// An unchanged value is ignored. A changed value is checked by
				// IsValidTimescaleTiers: it is either stored and the control laid out again, or
				// rejected with an exception that leaves the field as it was.
				if (this.zn != value) {
					if (IsValidTimescaleTiers(value)) {
						this.zn = value;
						LayoutTimeLine();
					} else {
						throw new ArgumentException("When ShowDayInTitle is set to anything other than HideDayInTitle, the TimescaleTiers of the TimeLine can only be set to TimescaleTiers.OneTier.");
					}
				}
			}
		}
        /// <summary>
        /// The TimeLineFormatStyle object used to draw the bottom tier scale of the TimeLine control.
        /// </summary>
		[Category("Appearance"), Description("The TimeLineFormatStyle object used to draw the bottom tier scale of the TimeLine control."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
		public TimeLineFormatStyle LowerScaleTierFormatStyle {
			get { return this.zo; }
		}
        /// <summary>
        /// The TimeLineFormatStyle object used to draw the top and middle tiers tier scale of the TimeLine control.
        /// </summary>
		[Category("Appearance"), Description("The TimeLineFormatStyle object used to draw the top and middle tiers tier scale of the TimeLine control."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
		public TimeLineFormatStyle UpperScaleTiersFormatStyle {
			get { return this.zp; }
		}

		//NOT BROWSABLE
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeLowerScaleTierFormatStyle() {
			// The designer finds ShouldSerializeX/ResetX pairs by naming convention to decide
			// whether to persist a property and how to reset it.
			return zo.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetLowerScaleTierFormatStyle() {
			// Resets only a style that differs from its defaults; unlike the item-bar resets, this
			// one does not invalidate the control.
			if (zo.ShouldSerialize())
				zo.Reset();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeUpperScaleTiersFormatStyle() {
			return zp.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetUpperScaleTiersFormatStyle() {
			if (zp.ShouldSerialize())
				zp.Reset();
		}

        /// <summary>
        /// The TimeLineFormatStyle object used to draw the duration bar of the
        /// TimeLineItem objects.
        /// </summary>
		[Category("Timeline Items"), Description("The TimeLineFormatStyle object that will be applied to the duration bar of the items."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TimeLineFormatStyle ItemsBarFormatStyle {
			get { return this.zq; }
		}
		// NOT BROWSABLE
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeItemsBarFormatStyle() {
			return zq.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetItemsBarFormatStyle() {
			// After a real reset the control is invalidated so the items repaint with the default
			// bar style.
			if (zq.ShouldSerialize()) {
				zq.Reset();
				Invalidate();
			}
		}

        /// <summary>
        /// TimeLine FormatStyle that will be used to override 
        /// the <see cref="ItemsBarFormatStyle"/> and <see cref="TimeLineItem.ItemBarFomatStyle"/>.
        /// of the item that are not in progress
        /// </summary>
		[Category("Timeline Items"), Description("The TimeLineFormatStyle object that will be applied to the estmiated duration bar of the items."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TimeLineFormatStyle ItemsEstimatedBarFormatStyle {
			get { return this.zr; }
		}
		
		// NOT BROWSABLE
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeItemsEstimatedBarFormatStyle() {
			return zr.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetItemsEstimatedBarFormatStyle() {
			if (zr.ShouldSerialize()) {
				zr.Reset();
				Invalidate();
			}
		}
        /// <summary>
        /// The TimeLineFormatStyle object used to draw the row headers.
        /// </summary>
		[Category("Groups and Filter"), Description("The TimeLineFormatStyle object used to draw the row headers."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
		public TimeLineFormatStyle RowHeadersFormatStyle {
			get {
				return this.zs;
			}
		}
        /// <summary>
        /// Format setting used to draw group header rows.
        /// </summary>
		[Category("Groups and Filter"), Description("Format setting used to draw group header rows."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TimeLineFormatStyle GroupRowsFormatStyle {
			get {
				return this.zt;
			}
		}
		// NOT BROWSABLE
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGroupRowsFormatStyle() {
			return zt.ShouldSerialize();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetGroupRowsFormatStyle() {
			// Goes through ShouldSerializeGroupRowsFormatStyle, which gives the same answer as
			// calling zt.ShouldSerialize directly.
			if (ShouldSerializeGroupRowsFormatStyle()) {
				zt.Reset();
				Invalidate();
			}
		}
        /// <summary>
        /// The distance, in pixels, to indent group levels.
        /// </summary>
		[Category("Groups and Filter"), Description("The distance, in pixels, to indent group levels."), DefaultValue(20)]
		public int GroupIndent {
			get { return this.zu; }
			set {
				// An equal value returns before the range check. Any other value below 14 throws,
				// so 10 is rejected while 14 and above are stored and repainted.
				if (this.zu != value) {
					if (value < 14)
						throw new ArgumentOutOfRangeException("The GroupIndent cannot be less the 14 pixels.");
					this.zu = value;
					Invalidate();
				}
			}
		}
		/// <summary>
		/// The Office2007 visual style counts every area as themed. Otherwise an area is themed
		/// only when xt is true and its flag is set in ThemedAreas.
		/// </summary>
		internal bool IsThemedArea(ThemedArea area) {
			if (this.VisualStyle == VisualStyle.Office2007)
				return true;

			return xt && (ThemedAreas & area) != 0;
		}

        /// <summary>
        /// Determines the appearance of the headers in the TimeLine
        /// </summary>
		[DefaultValue(Appearance.Light3D), Description("Determines the appearance of the headers in the TimeLine"), Category("Appearance")]
		public Appearance HeaderAppearance {
			get {
				return this.zv;
			}
			set {
				// Enum.IsDefined rejects numbers cast to the enum that match no member, and this
				// check runs before the equality test.
				if (!Enum.IsDefined(typeof(Appearance), value))
					throw new InvalidEnumArgumentException();
				if (this.zv != value) {
					this.zv = value;
					Invalidate();
				}
			}
		}
        /// <summary>
        /// Specifies the border style for the TimeLineItem objects.
        /// </summary>
		[Category("Timeline Items"), Description("Specifies the border style for the TimeLineItem objects."), DefaultValue(ItemsLineStyle.None)]
		public ItemsLineStyle ItemsLineStyle {
			get {
				return this.zw;
			}
			set {
				if (!Enum.IsDefined(typeof(ItemsLineStyle), value))
					throw new InvalidEnumArgumentException();
				if (this.zw != value) {
					this.zw = value;
					Invalidate();
				}
			}
		}

        /// <summary>
        /// The collection of format conditions applied to the items of the control.
        /// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public TimeLineFormatConditionCollection FormatConditions {
			get { return this.zz; }
		}
        #endregion
		#region Internal drawing methods
		private void DrawItems(Graphics g, JNSAK areaInfo, Rectangle drawRect) {
			// Item text is drawn far-aligned. Alignment is set back to Center at the end because
			// areaInfo is shared with the header drawing.
			areaInfo.SetStringAlignment(StringAlignment.Far);

			// The three base styles are built once per call from zh, the items bar style and zr,
			// using the current visual style and Office 2007 colors; every item starts from them.
			TimeLineFormatStyle formatStyle = new TimeLineFormatStyle(zh, VisualStyle, Office2007ColorScheme, Office2007CustomColor);
			TimeLineFormatStyle itemBarFormatStyle = new TimeLineFormatStyle(ItemsBarFormatStyle, VisualStyle, Office2007ColorScheme, Office2007CustomColor);
			TimeLineFormatStyle itemEstimatedBarFormatStyle = new TimeLineFormatStyle(zr, VisualStyle, Office2007ColorScheme, Office2007CustomColor);

			TimeLineFormatStyle f, i, q;

			// The left x of the item area is computed once and passed to DrawItem, which keeps
			// images and text from starting left of it.
			int itemLeft = ItemLeft(ClientRectangle.Left);

			ImageList imageList = GetImageList;

			// First pass, over xa. Hidden items, and items whose bounds miss drawRect, are skipped
			// before any style work is done.
			foreach (TimeLineItem item in xa) {
				if (!item.IsVisible)
					continue;

				Rectangle r = Rectangle.Intersect(drawRect, Internal.JNST.ConvertRectangle(item.Bounds));

				if (r.IsEmpty)
					continue;

				f = formatStyle;
				i = itemBarFormatStyle;
				q = itemEstimatedBarFormatStyle;

				int imageIndex = -1;

				// Conditions are applied in collection order. A merging condition stacks on the
				// styles built so far and changes the image only if it names one. A non-merging
				// condition restarts from the base styles and always sets the image, even to -1.
				// Example: A (merge, image 2) then B (non-merge, no image) leaves base+B with
				// imageIndex -1, so the item's own image is used.
				foreach (TimeLineFormatCondition condition in this.zz) {
					if (condition.Enabled && condition.EvaluateItem(item)) {						
						int conditionalIndex = JNST.GetItemImageIndex(imageList, condition.ImageIndex, condition.ImageKey);
						if (condition.AllowMerge) {

							if (conditionalIndex != -1) {
								imageIndex = conditionalIndex;
							}

							// MergeAndRelease disposes the previous intermediate copy, so a chain
							// of merging conditions keeps only the latest result alive.
							f = MergeAndRelease(f, formatStyle, condition.FormatStyle);
							i = MergeAndRelease(i, itemBarFormatStyle, condition.ItemsBarFormatStyle);
							q = MergeAndRelease(q, itemEstimatedBarFormatStyle, condition.ItemsEstimatedBarFormatStyle);

						} else {
							imageIndex = conditionalIndex;
							f = formatStyle.Merge(condition.FormatStyle);
							i = itemBarFormatStyle.Merge(condition.ItemsBarFormatStyle);
							q = itemEstimatedBarFormatStyle.Merge(condition.ItemsEstimatedBarFormatStyle);
						}
					}
				}

				// The item's own styles are merged after all conditions; empty ones are skipped.
				if (!item.FormatStyle.IsEmpty) {
					f = f.Merge(item.FormatStyle);
				}

				if (!item.ItemBarFomatStyle.IsEmpty) {
					i = i.Merge(item.ItemBarFomatStyle);
				}

				if (!item.ItemEstimatedBarFormatStyle.IsEmpty) {
					q = q.Merge(item.ItemEstimatedBarFormatStyle);
				}

				// An image chosen by a condition wins; the item's ImageIndex/ImageKey are looked
				// up only when none was chosen.
				if (imageIndex == -1) {
					imageIndex = JNST.GetItemImageIndex(imageList, item.ImageIndex, item.ImageKey);
				}

				// Handlers receive the item bounds, the item and its StartTime. Setting Handled
				// suppresses both the default background and the text for this item.
				DrawTimeLineAreaEventArgs de = new DrawTimeLineAreaEventArgs(g, this, OwnerDrawnArea.Items, Internal.JNST.ConvertRectangle(item.Bounds), item, null, item.StartTime);
				OnDrawArea(de);
				if (!de.Handled) {
					DrawItemBackground(g, item, ClientRectangle, f, i, q, drawRect, true);

					DrawItem(g, item, imageIndex, itemLeft, f, areaInfo);
				}

				// The styles built for this item are disposed whether or not a handler drew it.
				f.Dispose();
				i.Dispose();
				q.Dispose();
			}
			// Second pass, over yg. It repeats the same layering, without the IsVisible check.
			if (this.yg != null && this.yg.Count > 0) {
				foreach (TimeLineItem item in this.yg) {
					Rectangle r = Rectangle.Intersect(drawRect, Internal.JNST.ConvertRectangle(item.Bounds));

					if (r.IsEmpty)
						continue;

					f = formatStyle;
					i = itemBarFormatStyle;

					q = itemEstimatedBarFormatStyle;

					// fx, ix and qx collect the condition results and are copied back only after
					// the loop. Because f, i and q stay equal to the base styles during the loop,
					// non-merging conditions still restart from the base, as in the first pass.
					TimeLineFormatStyle fx = f;
					TimeLineFormatStyle ix = i;
					TimeLineFormatStyle qx = q;

					int imageIndex = -1;

					foreach (TimeLineFormatCondition condition in this.zz) {
						if (condition.Enabled && condition.EvaluateItem(item)) {

							int conditionalIndex = JNST.GetItemImageIndex(imageList, condition.ImageIndex, condition.ImageKey);
							if (condition.AllowMerge) {

								if (conditionalIndex != -1) {
									imageIndex = conditionalIndex;
								}

								fx = MergeAndRelease(fx, formatStyle, condition.FormatStyle);
								ix = MergeAndRelease(ix, itemBarFormatStyle, condition.ItemsBarFormatStyle);
								qx = MergeAndRelease(qx, itemEstimatedBarFormatStyle, condition.ItemsEstimatedBarFormatStyle);

							} else {
								imageIndex = conditionalIndex;

								fx = f.Merge(condition.FormatStyle);
								ix = i.Merge(condition.ItemsBarFormatStyle);
								qx = q.Merge(condition.ItemsEstimatedBarFormatStyle);
							}
						}
					}

					f = fx;
					i = ix;
					q = qx;

					if (!item.FormatStyle.IsEmpty) {
						f = f.Merge(item.FormatStyle);
					}

					if (!item.ItemBarFomatStyle.IsEmpty) {
						i = i.Merge(item.ItemBarFomatStyle);
					}

					if (!item.ItemEstimatedBarFormatStyle.IsEmpty) {
						q = q.Merge(item.ItemEstimatedBarFormatStyle);
					}

					if (imageIndex == -1) {
						imageIndex = JNST.GetItemImageIndex(imageList, item.ImageIndex, item.ImageKey);
					}

					DrawTimeLineAreaEventArgs de = new DrawTimeLineAreaEventArgs(g, this, OwnerDrawnArea.Items, Internal.JNST.ConvertRectangle(item.Bounds), item, null, item.StartTime);
					OnDrawArea(de);
					if (!de.Handled) {
						DrawItemBackground(g, item, ClientRectangle, f, i, q, drawRect, true);

						DrawItem(g, item, imageIndex, itemLeft, f, areaInfo);
					}

					f.Dispose();
					i.Dispose();
					q.Dispose();
				}
			}
			areaInfo.SetStringAlignment(StringAlignment.Center);
		}
		/// <summary>
		/// Merges other into current, then disposes current unless it is the shared base or is
		/// itself the returned object. Example: base B merges to M1 (B is kept), then M1 merges to
		/// M2 (M1 is disposed).
		/// </summary>
		private static TimeLineFormatStyle MergeAndRelease(TimeLineFormatStyle current, TimeLineFormatStyle baseStyle, TimeLineFormatStyle other) {
			TimeLineFormatStyle merged = current.Merge(other);
			if (current != baseStyle && current != merged)
				current.Dispose();
			return merged;
		}
		/// <summary>
		/// When adjustForClientRect is set, the fill rectangle is clamped horizontally to
		/// clientRect before filling. Example: r.X=-10, Width=50, clientRect.X=0 gives o=10 and a
		/// rectangle at X=0 with Width=40. The background image then draws into the clamped
		/// rectangle, limited by clipRect.
		/// </summary>
		private void DrawTierHeaderBackground(Graphics g, Rectangle r, TimeLineFormatStyle f, Rectangle clipRect, Rectangle clientRect, bool adjustForClientRect) {
			Brush brush = f.GetBackgroundBrush(r);
			if (brush != null) {
				if (adjustForClientRect) {
					if (r.X < clientRect.X) {
						int o = clientRect.X - r.X;

						r.X = clientRect.X;
						r.Width -= o;
					}
					if (r.Right > clientRect.Right) {
						r.Width = clientRect.Right - r.X;
					}
				}
				g.FillRectangle(brush, r);
			}
			if (f.BackgroundImage != null) {
				this.DrawBackgroundImage(g, r, f.BackgroundImage, f.BackgroundImageDrawMode, clipRect);
			}
		}

		/// <summary>
		/// Selected items take ze when the control has focus or zf is None. When the control lacks
		/// focus and zf is HighlightInactive they take zg; any other zf value leaves them
		/// unhighlighted. The fill is then clamped to clipRect, the two grip bars are drawn, and
		/// the border follows ItemsLineStyle.
		/// </summary>
		internal void DrawItemBackground(Graphics g, TimeLineItem item, Rectangle clipRect, TimeLineFormatStyle f, TimeLineFormatStyle i, TimeLineFormatStyle q, Rectangle clientRect, bool adjustForClientRect) {
			Rectangle r = Internal.JNST.ConvertRectangle(item.Bounds);
			Rectangle r2 = clipRect;
			if (item.Selected) {
				if (!this.ContainsFocus && this.zf != HideSelection.None) {
					if (this.zf == HideSelection.HighlightInactive) {
						f = f.Merge(this.zg);
					}
				} else {
					f = f.Merge(this.ze);
				}
			}
			Brush brush = f.GetBackgroundBrush(r);
			if (brush != null) {
				Rectangle r3 = r;
				if (adjustForClientRect) {
					// num is measured from r.X, which equals r3.X because r3 is a copy of r.
					// Example: r.X=-5 and r2.X=0 move the fill to X=0 and shorten it by 5.
					if (r3.X < r2.X) {
						int num = r2.X - r.X;
						r3.X = r2.X;
						r3.Width -= num;
					}
					if (r3.Right > r2.Right) {
						r3.Width = r2.Right - r3.X;
					}
				}
				g.FillRectangle(brush, r3);
			}
			if (f.BackgroundImage != null) {
				this.DrawBackgroundImage(g, r, f.BackgroundImage, f.BackgroundImageDrawMode, clientRect);
			}
			// The collapsed grip bar is drawn only when GripCollapsed is positive and xc is set.
			// DrawTierHeaderBackground receives clipRect as its clamp rectangle and clientRect as
			// its clip.
			if (item.GripCollapsed > 0.0 && xc) {
				DrawTierHeaderBackground(g, item.GripCollapsedBounds, i, clientRect, r2, adjustForClientRect);
			}
			if (item.GripEstimatedCollapsed > 0.0 && xd) {
				DrawTierHeaderBackground(g, item.GripEstimatedCollapsedBounds, q, clientRect, r2, adjustForClientRect);
			}
			Pen pen = null;
			// The border pen takes its color from the item bar style's BackColor; with
			// ItemsLineStyle.None no border is drawn.
			if (ItemsLineStyle == ItemsLineStyle.Solid) {
				pen = new Pen(i.BackColor);
			} else if (ItemsLineStyle == ItemsLineStyle.SmallDots) {
				pen = JNST.GetDottedPen(SmallDotPenGenerator, i.BackColor);
			}
			if (pen != null) {
				// Inflating by 0,0 leaves r2 as it is, so the border is limited to the part of the
				// item inside r2.
				r = Rectangle.Intersect(r, Rectangle.Inflate(r2, 0, 0));
				JNST.DrawRectangle(g, pen, r);
				pen.Dispose();
				pen = null;
			}
		}
		/// <summary>
		/// Applies the same selection styling as DrawItemBackground, then draws the image and the
		/// description text inside the item bounds, never starting left of itemLeft.
		/// </summary>
		internal void DrawItem(Graphics g, TimeLineItem item, int imgIndex, int itemLeft, TimeLineFormatStyle styleCopy, JNSAK areaInfo) {

			if (item.Selected) {
				if (!this.ContainsFocus && this.zf != HideSelection.None) {
					if (this.zf == HideSelection.HighlightInactive) {
						styleCopy = styleCopy.Merge(this.zg);
					}
				} else {
					styleCopy = styleCopy.Merge(this.ze);
				}
			}
			Brush foreground = styleCopy.GetForeBrush(ForeBrush);
			Rectangle itemR = Internal.JNST.ConvertRectangle(item.Bounds);
			Rectangle textR = itemR;

			Image image = GetItemImage(item, imgIndex);
			if (image != null) {
				Size iconSize = image.Size;
				// For an item scrolled partly off the left, the image rectangle is moved to
				// itemLeft so the image stays visible.
				if (textR.Left < itemLeft) {
					textR.Width -= itemLeft - textR.Left;
					textR.X = itemLeft;
				}
				// The image is drawn only if it fits, bottom-aligned one pixel above the item's
				// bottom. The text then shifts right by the image width plus 4; a 16px icon moves
				// the text start by 20 and narrows the text area by 20.
				if (textR.Width > iconSize.Width) {
					g.DrawImage(image, textR.X, textR.Bottom - iconSize.Height - 1, iconSize.Width, iconSize.Height);
					itemLeft += iconSize.Width + 4;
					itemR.X += iconSize.Width + 4;
					itemR.Width -= iconSize.Width + 4;
				}
			}

			// Text needs xe, a description and a positive width; nothing is drawn if the style
			// yields no foreground brush.
			if (xe && item.HasDescription && itemR.Width > 0) {
				string s = GetBeginningText(item);
				if (foreground != null) {
					// Clamped text is given two leading spaces so it does not touch the left edge
					// of the visible area.
					if (itemR.Left < itemLeft) {
						itemR.Width -= itemLeft - itemR.Left;
						itemR.X = itemLeft;
						s = "  " + s;
					}
					if (itemR.Width > 0) {
						areaInfo.DrawString(g, s, itemR, styleCopy.GetFontStyle(Font), foreground);
					}
				}
			}
		}
		/// <summary>
		/// Despite its name, this method draws horizontal as well as vertical grid lines, as
		/// GridLines selects. The pen is the theme border pen when grid lines are themed and xw
		/// exists, and a GridLineColor pen otherwise; the dot style applies in both cases.
		/// </summary>
		private void DrawVerticalLines(Graphics g, Rectangle r) {
			if (this.GridLines == Janus.Windows.TimeLine.GridLines.None) {
				return;
			}
			
            Pen pen = new Pen(this.GridLineColor);

			bool theme = IsThemedArea(ThemedArea.GridLines);
			
            if (theme && xw == null)            {
				theme = false;            
            }

			VisualStyle style = GetVisualStyle(ThemedArea.GridLines);
			
            if (theme)
            {
				pen.Dispose();
				pen = xw.GetBorderPen(style);
            }
			if (this.GridLineStyle == Janus.Windows.TimeLine.GridLineStyle.Dot) {
				pen.DashStyle = DashStyle.Dot;
			}

			if (this.GridLines == Janus.Windows.TimeLine.GridLines.Vertical || this.GridLines == Janus.Windows.TimeLine.GridLines.Both) {
				// Vertical lines run from just below the timescale down to sw. They start at ww
				// and step by tk until past r.Right; ww=5, tk=30 and Right=100 give lines at 5,
				// 35, 65 and 95.
				int x = (int)ww;
				int y = r.Top + base.GetTimescaleHeight() + 1;
				int bottom = sw;
				while (x <= r.Right) {
					g.DrawLine(pen, x, y, x, bottom);
					x += tk;
				}
			}
			if (this.GridLines == Janus.Windows.TimeLine.GridLines.Horizontal || this.GridLines == Janus.Windows.TimeLine.GridLines.Both) {
				int left = r.Left;
				int right = r.Right;
				int top;
				// A horizontal line is drawn at the top of each non-empty area. The break stops at
				// the first area below r.Bottom, which assumes later areas lie further down.
				foreach (TimeLineArea area in vr) {
					Rectangle drawRect = area.ContentInformation;
					if (!drawRect.IsEmpty) {
						top = area.ContentInformation.Top;
						if (top > r.Bottom) {
							break;
						}
						g.DrawLine(pen, left, top, right, top);
					}
				}
			}
			pen.Dispose();
			pen = null;
		}
		private void DrawHeaders(Graphics g, Rectangle r, JNSAK areaInfo) {

			// There is nothing to draw without layout areas.
			if (vr == null || vr.Count == 0) {
				return;
			}
			// y2 stays at the first row below the timescale and is passed to every DrawRowHeader
			// call, while y tracks each area's own top.
			int y = GetTimescaleHeight() + ClientRectangle.Top + 1;
			int y2 = y;
			TimeLineArea previousArea = null;
			bool useGroupThemes = IsThemedArea(ThemedArea.GroupRows);
			bool useRowThemes = IsThemedArea(ThemedArea.RowHeader);
			// Working copies of the group-row and row-header styles; both are disposed at the end.
			TimeLineFormatStyle tlf = new TimeLineFormatStyle(zt, VisualStyle, Office2007ColorScheme, Office2007CustomColor);
			TimeLineFormatStyle tlf2 = new TimeLineFormatStyle(zs, VisualStyle, Office2007ColorScheme, Office2007CustomColor);
			VisualStyle vs = GetVisualStyle(ThemedArea.GroupRows);
			VisualStyle vs2 = GetVisualStyle(ThemedArea.RowHeader);
			bool handled = false;
			foreach (TimeLineArea area in vr) {
				Rectangle group = area.ContentInformation;
				y = group.Y;
				if (y > ClientRectangle.Bottom) {
					break;
				}
				// Areas at or below zx.BottomTier are drawn in full. An area above it draws only
				// its row header, and only when that header reaches down past zx.BottomTier.
				if (area.BottomTier >= this.zx.BottomTier) {
					if (area.AreaType == RowType.Group) {
						Rectangle r2 = area.ContentInformation;

						DrawTimeLineAreaEventArgs de = new DrawTimeLineAreaEventArgs(g, this, OwnerDrawnArea.GroupRow, r2, area, null, DateTime.MinValue);
						de.SetPreviousRow(previousArea);
						OnDrawArea(de);

						if (!de.Handled) {

							TimeLineGroupRow row = GetGroupRow(area.Group);

							DrawGroupHeader(g, r2, area, row, areaInfo, previousArea, useGroupThemes, vs, tlf, r, true);
						}
					} else {
						handled = false;
						if (area.Caption != null) {
							Rectangle headerBounds = area.HeaderBounds;

							if (!headerBounds.IsEmpty) {
								Rectangle actualHeaderBounds = area.HeaderBounds;
								// For the event only, the header bounds are widened leftward by
								// the group indent. Level 2 with zu=20 moves X left by 40 and adds
								// 40 to Width.
								if (area.GroupLevel > 0) {
									int extra = area.GroupLevel * this.zu;
									actualHeaderBounds.Width += extra;
									actualHeaderBounds.X -= extra;
								}

								DrawTimeLineAreaEventArgs de2 = new DrawTimeLineAreaEventArgs(g, this, OwnerDrawnArea.RowHeader, actualHeaderBounds, area, null, DateTime.MinValue);
								de2.SetPreviousRow(previousArea);
								OnDrawArea(de2);

								handled = de2.Handled;

								if (!handled)
									DrawRowHeader(g, y2, area, area.Caption, previousArea, areaInfo, useRowThemes, vs2, tlf2, r, true);
							}
						}
						// The indent strip is skipped only when a handler drew the row header. It
						// uses the area's GroupLevel and the group-row style.
						if (!handled)
							DrawRowItemsHeader(g, ClientRectangle, area, y, area.GroupLevel, useGroupThemes, tlf, false);
					}
					// previousArea changes only for fully drawn areas, and it feeds both
					// SetPreviousRow and the closing line.
					previousArea = area;
				} else if (area.Caption != null) {

					// The header height is converted to rows by integer division. With Height=60,
					// RowHeight=21, BottomTier=5 and zx.BottomTier=7, this gives 60/20=3 and
					// 5+3=8>7, so the header is drawn.
					if (area.BottomTier + area.HeaderBounds.Height / (this.RowHeight - 1) > zx.BottomTier && area.Caption != null) {

						Rectangle headerBounds = area.HeaderBounds;

						if (!headerBounds.IsEmpty) {
							DrawTimeLineAreaEventArgs de = new DrawTimeLineAreaEventArgs(g, this, OwnerDrawnArea.RowHeader, area.HeaderBounds, area, null, DateTime.MinValue);
							de.SetPreviousRow(previousArea);
							OnDrawArea(de);

							if (!de.Handled)
								DrawRowHeader(g, y2, area, area.Caption, previousArea, areaInfo, useRowThemes, vs2, tlf2, r, true);
						}
					}
				}
			}
			// When groups exist, a separator line closes the bottom of the last fully drawn area,
			// using the theme border pen or FlatBorderColor.
			if (previousArea != null && Groups.Count > 0) {
				if (useGroupThemes) {
					VisualStyle vs3 = GetVisualStyle(ThemedArea.GroupRows);
					Pen p = xw.GetBorderPen(vs3);
					g.DrawLine(p, ClientRectangle.Left, previousArea.ContentInformation.Bottom - 1, ClientRectangle.Width, previousArea.ContentInformation.Bottom - 1);
					p.Dispose();
					p = null;
				} else {
					Pen p = new Pen(this.FlatBorderColor);
					g.DrawLine(p, ClientRectangle.Left, previousArea.ContentInformation.Bottom - 1, ClientRectangle.Width, previousArea.ContentInformation.Bottom - 1);
					p.Dispose();
				}
			}
			tlf.Dispose();
			tlf2.Dispose();

		}
		/// <summary>
		/// Paints the indent strip left of a row, rowNumber*zu wide and one pixel narrower when uj
		/// is set. The pen is chosen in order: theme border, black for header use, a darkened
		/// gradient color, then a darkened back color.
		/// </summary>
		internal void DrawRowItemsHeader(Graphics g, Rectangle r, TimeLineArea area, int y, int rowNumber, bool useThemes, TimeLineFormatStyle f, bool drawAsHeader) {
			// get the visual style to use for drawing the header
			Pen p = null;
			VisualStyle visualStyle = GetVisualStyle(ThemedArea.GroupRows);
			if (useThemes) {
				if (xw == null) {
					// xw is created on demand, so later themed drawing in the control can use it.
					xw = new JNSG(VisualStyle, Office2007ColorScheme, Office2007CustomColor);
				}
				p = xw.GetBorderPen(visualStyle);
			} else if (drawAsHeader) {
				p = new Pen(Color.Black);
			} else if (!f.BackColorGradient.IsEmpty) {
				p = new Pen(ControlPaint.Dark(f.BackColorGradient, 0.0f));
			} else {
				p = new Pen(ControlPaint.Dark(f.BackColor, 0.0f));
			}

			int top = y;
			int bottom = y + RowHeight;
			int actualColumns = rowNumber * this.zu;
			if (uj) {
				actualColumns--;
			}
			if (rowNumber > 0) {

				// Without themes the strip is filled with f merged with the style of
				// Groups[rowNumber-1]. The brush is sized to the full row width so a gradient
				// spans the row, while only the strip is filled.
				Rectangle rowRect = new Rectangle(r.Left, y, actualColumns, RowHeight);

				if (!useThemes) {
					Rectangle copy = rowRect;
					copy.Width = r.Width;

					TimeLineGroup group = Groups[rowNumber - 1];
					TimeLineFormatStyle fCopy;
					fCopy = f;
					if (!group.FormatStyle.IsEmpty) {
						fCopy = fCopy.Merge(group.FormatStyle);
					}
					Brush b = fCopy.GetBackgroundBrush(copy);
					if (b != null) {
						g.FillRectangle(b, rowRect);
					}

					if (fCopy.BackgroundImage != null) {
						// The clip is narrowed to the strip so the full-row background image shows
						// only there, and the earlier clip is restored afterwards.
						Region oldRegion = new Region(rowRect);
						Region clip = g.Clip;
						g.Clip = oldRegion;

						this.DrawBackgroundImage(g, copy, fCopy.BackgroundImage, fCopy.BackgroundImageDrawMode, rowRect);

						g.Clip = clip;
						clip.Dispose();
						oldRegion.Dispose();
						oldRegion = null;
					}
					fCopy.Dispose();
				} else {
					Rectangle copy = rowRect;
					copy.Width = r.Width;
					if (visualStyle == VisualStyle.Office2007) {
						using (Brush lightBrush = new SolidBrush(xw.lightColor)) {
							g.FillRectangle(lightBrush, rowRect);
						}
					} else if (copy.Width > 0 && copy.Height > 0)
						g.FillRectangle(xw.GetBackgroundBrush(copy, visualStyle), rowRect);
				}
				// Separators fall at each level boundary inside the strip. For rowNumber=3 and
				// zu=20 they are at Left+40 and Left+20, and the closing line at Left+60 follows.
				for (int o = rowNumber - 1; o > 0; o--) {
					int x = r.Left + o * zu;
					g.DrawLine(p, x, y, x, bottom - 1);
				}
			}
			if (rowNumber > 0) {
				g.DrawLine(p, r.Left + actualColumns, y, r.Left + actualColumns, bottom - 1);
			}
			p.Dispose();

		}
		#endregion

		#region Internal methods & fields

		/// <summary>
		/// The images are created on first use and cached in aaa (pressed) and aab (normal). Later
		/// calls return the cached image whatever colors they pass.
		/// </summary>
		internal Image GetGrayPlayLeaderImage(Color imgColor, Color textColor, Color disabledColor, bool isDownImage) {
			if (isDownImage) {
				if (aaa == null)
					aaa = JNST.CreatePlayLeaderImage(imgColor, textColor, disabledColor, true);
				return aaa;
			} else {
				if (aab == null)
					aab = JNST.DrawPlayLeaderImage(imgColor, textColor, disabledColor, true);
				return aab;
			}
		}
		/// <summary>
		/// Same caching as the play images, but with false passed to the helpers, in aac and aad.
		/// </summary>
		internal Image GetGrayStopLeaderImage(Color imgColor, Color textColor, Color disabledColor, bool isDownImage) {
			if (isDownImage) {
				if (aac == null)
					aac = JNST.CreatePlayLeaderImage(imgColor, textColor, disabledColor, false);
				return aac;
			} else {
				if (aad == null)
					aad = JNST.DrawPlayLeaderImage(imgColor, textColor, disabledColor, false);
				return aad;
			}
		}
		#endregion
	}
}
