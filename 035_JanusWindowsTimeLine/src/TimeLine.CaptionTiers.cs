/*
 * Draws the group rows and the two caption tiers of a time ruler, and holds the appearance
 * properties that control them. DrawRemainingRange fills a tier's background and selection
 * highlight, then hands each interval to DrawDateRange, which turns seconds into pixels and places
 * one caption per interval. DrawEveryTime does the same for the bottom tier through an overload
 * that takes a prepared TextDrawer. UpdateSelectedRange turns the selected dates into a pixel
 * rectangle, and both tiers use it. Format styles are layered with Merge, starting from a base
 * style and adding group, row and selection styles, and each resulting style is disposed after
 * drawing. Most property setters store the new value and call Invalidate only when it changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.TimeLine.Internal;
#pragma warning disable 0618

namespace Janus.Windows.TimeLine
{
	#region TimeLine
	/// <summary>
	/// Represents a time-based, two-tier ruler that allows you to take advantage of a variety of time formats to display information to
	/// users.
	/// </summary>
	public partial class TimeLine
	{
		#region Private Methods

		/// <summary>
		/// Draws an individual group row in the right hand side column of the control.
		/// </summary>
		/// <param name="graphics">The graphc canvas to draw upon.</param>
		/// <param name="rect">The bounding rectangle of the group row.</param>
		/// <param name="hoverArea">The <see cref="LayoutRow"/> of the row being drawn.</param>
		/// <param name="groupRow">The <see cref="TimeLineGroupRow"/> to draw.</param>
		/// <param name="stringDrawer">The <see cref="TextDrawer"/> that does the actual drawing.</param>
		/// <param name="hover">When set, a top border is drawn.</param>
		/// <param name="useTheme"><lang cref="bool"/> indicating whether the themed colors are used.</param>
		/// <param name="style">The <see cref="VisualStyle"/> to apply when creating the background image.</param>
		/// <param name="lookup">The base <see cref="TimeLineFormatStyle"/>.</param>
		/// <param name="clipRectangle">The clipping rectangle.</param>
		/// <param name="drawText">Indictes whether text should be drawn</param>
        private void DrawRowBorder(Graphics graphics, Rectangle rect, LayoutRow hoverArea, TimeLineGroupRow groupRow, TextDrawer stringDrawer,
																	LayoutRow hover, bool useTheme, VisualStyle style, TimeLineFormatStyle lookup, 
																	Rectangle clipRectangle, bool drawText)
		{									
			// A row with no group draws nothing and returns before SetExpandBounds, so its hit
			// area gets no expand bounds.
			TimeLineGroup group = groupRow.Group;
			
			if(null == group)
			{
				return;
			}

			// The group's Index sets the indentation. It shifts the glyph one pixel right per
			// step, decides whether the strip left of the row is filled, and sets how many
			// vertical lines are drawn there.
			int i = group.Index;

			// The 12x12 glyph is centred in a 14-pixel cell. For example, with groupIndent 30, caption
			// height 20, Index 1 and rect.Left 40: X = 40 + (30 - 14) / 2 + 1 = 49 and Y =
			// rect.Top + 3.
			Rectangle glyphRta = new Rectangle(rect.Left + (this.groupIndent - 14) / 2 + i, rect.Top + (this.GetCaptionHeight() - 14) / 2, 12, 12);

			// The glyph bounds are stored on the hit area so later hit testing can find the expand
			// box.
			hoverArea.ExpandGlyphBounds = glyphRta;

			// Styles are merged in this order: base, then group, then row. A merge happens only
			// when that level's style is not empty.
			TimeLineFormatStyle groupTLFormatStyle = lookup;

			if (group.FormatStyle.ShouldSerialize())
			{
				groupTLFormatStyle = groupTLFormatStyle.ApplyStyle(group.FormatStyle);
			}
			
			if (groupRow.FormatStyle.ShouldSerialize())
			{
				groupTLFormatStyle = groupTLFormatStyle.ApplyStyle(groupRow.FormatStyle);
			}
			
			// This style is captured before any selection style is merged, so the expand indicator
			// keeps the row's unselected colours.
			TimeLineFormatStyle expandIndicatorFormatStyle = groupTLFormatStyle;

			// When the control has lost focus and hideSelection is not False, inactiveFormatStyle is merged only for
			// HighlightInactive; otherwise the unfocused selection gets no extra style. When the
			// control has focus, or hideSelection is False, selectedFormatStyle is merged.
			if(hoverArea.Selected)
			{
                if (!this.ContainsFocus && this.hideSelection != HideSelection.Highlight)
				{
                    if (this.hideSelection == HideSelection.HighlightInactive)
						groupTLFormatStyle = groupTLFormatStyle.ApplyStyle(this.inactiveFormatStyle);
				}
				else
					groupTLFormatStyle = groupTLFormatStyle.ApplyStyle(this.selectedFormatStyle);
			}

			// The caption area starts 5 pixels past groupIndent from the row's left edge and is one
			// caption height tall. An icon later moves its X further right.
			Rectangle rectRta1 = new Rectangle(rect.Left + this.groupIndent + 5, rect.Top, rect.Width - (rect.Left) + 1, this.GetCaptionHeight());

			// This copy keeps the caption area's original X, so the icon is drawn there even after
			// rectRta1 is moved.
			Rectangle glyphRta2 = rectRta1;

            Pen hoverPen = null;

			// In the themed path the OfficeScheme painter is created on first use, cached in painter, and reused by
			// the other drawing methods. In the plain path the pen is a darkened gradient colour,
			// or the back colour when no gradient is set.
			if (useTheme)
			{
                if (this.painter == null)
					this.painter = new OfficeScheme(this.VisualStyle, this.OfficeColorScheme, OfficeCustomColor);

                hoverPen = this.painter.GetPen(style);
			}
			else
			{

				Color backColorGradient = groupTLFormatStyle.BackColorGradient;
				if (!backColorGradient.IsEmpty)
					hoverPen = new Pen(ControlPaint.Dark(groupTLFormatStyle.BackColorGradient, 0));
				else
					hoverPen = new Pen(ControlPaint.Dark(groupTLFormatStyle.BackColor, 0));
			}

			// For an indented row, the strip from the client's left edge to rect.Left is painted
			// first, so the indent looks like part of the rows above it.
			if(i > 0)
			{
                Rectangle rta1 = this.ClientRectangle;

                Rectangle area = new Rectangle(rta1.Left, rect.Top, rect.Left, this.GetCaptionHeight());
                if (!useTheme)
				{
					// The brush is sized to the full client width while only the strip is filled,
					// so a gradient lines up with full-width rows.
					Rectangle area1 = area;
                    Rectangle area11 = this.ClientRectangle;
					area1.Width = area11.Width;

					// This needs the row's parent row to carry a TimeLineGroup; the strip takes
					// the parent group's colours over the base style.
					TimeLineGroup group1 = (hoverArea.ParentRow != null && hoverArea.ParentRow.GroupRow != null) ? hoverArea.ParentRow.GroupRow.Group : group;

					TimeLineFormatStyle stylesStyle = lookup;

					if(group1.FormatStyle.ShouldSerialize())
					{
						stylesStyle = stylesStyle.ApplyStyle(group1.FormatStyle);
					}

					Brush dcbrush = stylesStyle.GetBackBrush(area1);

					if (dcbrush != null)
						graphics.FillRectangle(dcbrush, area);

					if(stylesStyle.BackgroundImage != null)
					{
                        this.DrawBackgroundImage(graphics, area1, stylesStyle.BackgroundImage, stylesStyle.BackgroundImageDrawMode, area);
					}

					// This style exists only for the strip fill, so it is disposed here.
					stylesStyle.DisposeStyleCachedData();
				}
				else
				{
                    Rectangle area2 = area;
                    Rectangle area21 = this.ClientRectangle;
                    area2.Width = area21.Width;

                    // The fill is skipped for an empty area.
                    if (area2.Width > 0 && area2.Height > 0)
                        graphics.FillRectangle(this.painter.GetBrush(area2, style), area);
				}

				// Vertical lines are drawn for j from Index - 1 down to 1, each at client left + j
				// * groupIndent. For example, Index 3 draws lines at groupIndent * 2 and groupIndent * 1; Index 1 draws
				// none.
				for(int j = i - 1; j > 0; j--)
				{
                    Rectangle rta2 = this.ClientRectangle;
                    int x = rta2.Left + (j * this.groupIndent);

					graphics.DrawLine(hoverPen, x, rect.Top, x, rect.Bottom - 1);
				}
			}

			// An unselected themed row takes the theme brush. Selected or non-themed rows use the
			// merged style, so selection colours appear even when themed.
			if (useTheme && !hoverArea.Selected)
			{
                // The theme fill is skipped for a row with zero or negative size.
                if (rect.Width > 0 && rect.Height > 0)
                    graphics.FillRectangle(this.painter.GetBrush(rect, style), rect);
			}
			else
			{
				// The background image is drawn after the brush fill and is clipped to
				// clipRectangle.
				Brush dcbrush = groupTLFormatStyle.GetBackBrush(rect);

				if (dcbrush != null)
					graphics.FillRectangle(dcbrush, rect);

				if(groupTLFormatStyle.BackgroundImage != null)
				{
                    this.DrawBackgroundImage(graphics, rect, groupTLFormatStyle.BackgroundImage, groupTLFormatStyle.BackgroundImageDrawMode, clipRectangle);
				}
			}

			//draw the top border
			if(null != hover)
			{
				// The top border is drawn only when a hover area is passed; the bottom border
				// below is always drawn.
				graphics.DrawLine(hoverPen, rect.Left, rect.Top, rect.Right, rect.Top);
			}

			//bottom border
			graphics.DrawLine(hoverPen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);

			// Indented rows also get a left border at rect.Left, which closes off the indent
			// strip.
			if(i > 0)
			{
				graphics.DrawLine(hoverPen, rect.Left, rect.Top, rect.Left, rect.Bottom - 1);
			}

			// With a negative width nothing more is drawn, not even the expand indicator. The
			// merged style is still disposed before returning.
			if(rect.Width < 0)
			{
				groupTLFormatStyle.DisposeStyleCachedData();
				return;
			}

            // When drawText is false, the icon and caption are skipped but the expand indicator
            // below is still drawn.
            if (drawText)
            {
                // draw the bitmap icon

                Image icon = GetGroupImage(groupRow);

                if (null != icon)
                {
                    // The icon is drawn at its natural size and centred vertically in the caption
                    // height. The text area then moves right by the icon width plus 2 pixels.
                    Size iconSize = icon.Size;

                    graphics.DrawImage(icon, new Rectangle(glyphRta2.X, glyphRta2.Y + (glyphRta2.Height - iconSize.Height) / 2, iconSize.Width, iconSize.Height));

                    rectRta1.X = rectRta1.X + iconSize.Width + 2;
                }

                groupTLFormatStyle.GetFont(this.Font);
                // The caption is the group caption followed by the row's totals.
                string displayText = groupRow.GroupCaption + groupRow.TotalsText;
                // Line breaks become spaces so the caption draws on a single line.
                displayText = displayText.Replace("\r\n", " ");

                // An empty caption is not drawn.
                if (displayText.Length > 0)
                {
                    stringDrawer.DrawString(graphics, displayText,

                            rectRta1,

                            groupTLFormatStyle.GetFont(Font),

                            groupTLFormatStyle.GetForeColor(this.EffectiveForeColor));
                }

                // An empty fore colour on the indicator style falls back to the control's
                // effective fore colour. This happens only when drawText is true.
                if (expandIndicatorFormatStyle.ForeColor.IsEmpty)
                    expandIndicatorFormatStyle.ForeColor = this.EffectiveForeColor;
            }

            // The indicator's drawing depends on appearance and on the hit area's expanded and hot
            // states.
            this.DrawExpandBox(graphics, glyphRta, this.appearance, expandIndicatorFormatStyle, style, hoverArea.Expanded, false, useTheme, hoverArea.Highlighted);

			groupTLFormatStyle.DisposeStyleCachedData();
			expandIndicatorFormatStyle.DisposeStyleCachedData();
		}

		#region WeekRule
		/// <summary>
		/// Specifies which rule is used to determine the first calendar week of the year.
		/// </summary>
		[Description("Specifies which rule is used to determine the first calendar week of the year.")]
		[Category("Timescale")]
		[DefaultValue(CalendarWeekRule.FirstDay)]
		public CalendarWeekRule WeekRule
		{
			get
			{
				return this.calendarWeekRule;
			}

			set
			{
				// Setting the same rule again does not trigger a repaint.
				if (this.calendarWeekRule != value)
				{
					this.calendarWeekRule = value;
					this.Invalidate();
				}
			}
		}
		#endregion

		#region FirstDayOfWeek
		/// <summary>
		/// The first day of the week displayed in the DropDownCalendar.
		/// </summary>
		[Category("Working Time")]
		[Description("The first day of the week displayed in the DropDownCalendar.")]
		[DefaultValue(DayOfWeek.Sunday)]
		public DayOfWeek FirstDayOfWeek
		{
			get
			{
				return this.firstDayOfWeek;
			}

			set
			{
				// The value is only stored here, with no Invalidate. It takes effect the next time
				// firstDayOfWeek or FirstDayOfWeek is read.
				if (this.firstDayOfWeek != value)
				{
					this.firstDayOfWeek = value;
				}
			}
		}
		#endregion

		/// <summary>
		/// Numbers days from Sunday = 1 to Saturday = 7. Any other value also gives 1.
		/// </summary>
		private int ConvertDayOfWeekToIntLike(System.DayOfWeek day)
		{
			switch (day)
			{
				case System.DayOfWeek.Monday:
					return  2 ;
				case System.DayOfWeek.Tuesday:

					return 3 ;
				case System.DayOfWeek.Wednesday:

					return 4 ;
				case System.DayOfWeek.Thursday:

					return 5 ;
				case System.DayOfWeek.Friday:

					return 6 ;
				case System.DayOfWeek.Saturday:

					return 7 ;
				default:
					return 1 ;
			}
		}

		/// <summary>
		/// Maps each named day to the same System.DayOfWeek. A value outside the named days falls
		/// back to the current culture's first day of the week.
		/// </summary>
		private System.DayOfWeek ConvertDayOfWeek(DayOfWeek day)
		{
			switch (day)
			{
				case DayOfWeek.Monday:
					return System.DayOfWeek.Monday;
				case DayOfWeek.Tuesday:

					return System.DayOfWeek.Tuesday;
				case DayOfWeek.Wednesday:

					return System.DayOfWeek.Wednesday;
				case DayOfWeek.Thursday:

					return System.DayOfWeek.Thursday;
				case DayOfWeek.Friday:

					return System.DayOfWeek.Friday;
				case DayOfWeek.Saturday:

					return System.DayOfWeek.Saturday;
				case DayOfWeek.Sunday:

					return System.DayOfWeek.Sunday;
				default:
					return DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
			}
		}

		/// <summary>
		/// Uses the same Sunday = 1 to Saturday = 7 numbering as ConvertDayOfWeekToIntLike, so the
		/// two results can be compared in GetFirstDayOfWeek.
		/// </summary>
		private int ConvertDateTimeCleanerDayOfWeekToIntLike(DayOfWeek day)
		{
			switch (day)
			{
				case DayOfWeek.Monday:
					return  2 ;
				case DayOfWeek.Tuesday:

					return 3 ;
				case DayOfWeek.Wednesday:

					return 4 ;
				case DayOfWeek.Thursday:

					return 5 ;
				case DayOfWeek.Friday:

					return 6 ;
				case DayOfWeek.Saturday:

					return 7 ;
				default:
					return 1 ;
			}
		}

		/// <summary>
		/// Calculates the first day of the week containing the given day, based upon the <see cref="FirstDayOfWeek"/> property.
		/// </summary>
		/// <param name="setDay">The day you want to calculate the start of the week for.</param>
		/// <returns>The date of the first day of that week.</returns>
		private DateTime GetFirstDayOfWeek(DateTime setDay)
		{
            // The result is how many days setDay lies past the configured first day, counted
            // backwards. Example: Thursday (5) with a Monday start (2) gives 3, so the result is
            // the Monday before. Sunday (1) with a Monday start gives 7 - (2 - 1) = 6, so the
            // result is also the previous Monday.
            int dayOfWeek = ConvertDayOfWeekToIntLike(setDay.DayOfWeek);

			int firstDayOfWeek = ConvertDateTimeCleanerDayOfWeekToIntLike(this.firstDayOfWeek);

			// This starting value of 7 is overwritten in every branch below.
			int dayOfWeekDiff = 7;

			if(dayOfWeek > firstDayOfWeek)
			{
				dayOfWeekDiff = dayOfWeek - firstDayOfWeek;
			}
			else if (dayOfWeek == firstDayOfWeek)
			{
				dayOfWeekDiff = 0;
			}
			else
			{
				dayOfWeekDiff = 7 - (firstDayOfWeek - dayOfWeek);
			}

            // Date drops the time of day, so the result is always midnight.
            return setDay.Subtract(new TimeSpan(dayOfWeekDiff, 0, 0, 0)).Date;
		}

		/// <summary>
		/// Draws the range of dates in the given tier.
		/// </summary>
		internal void DrawDateRange(Graphics graphics, Timescale scale, DateTime aderStartDate, Rectangle drawingArea, 
										TextDrawer stringDrawer, TimeLineFormatStyle captionStyle, bool includeYear, bool showZones,
										float pixelsPerSecond, bool topTier)
		{
            RectangleF item;
			
			float x1 = drawingArea.Left;

			float x2 = 0;

			DateTime zoneStartDate = aderStartDate;
			
			// Each caption shows zoneEndDate, while the pixel width is measured from
			// zoneStartDate.
			DateTime zoneEndDate = GetIntervalEnd(aderStartDate, scale.Interval, scale.Count);

			Rectangle zoneBar = Rectangle.Empty;

			DateTime beginDate = zoneEndDate;			

			string dateFormat = GetDateFormat(scale);
            
            Brush foreBrush = captionStyle.GetForeBrush(this.EffectiveForeColor);

            // Spans in seconds are divided by length and multiplied by pixelsPerSecond to get
            // pixels.
            int length = GetCaptionLength(aderStartDate, false);
            float pixelsPerUnit = 0;

            // Each pass draws one interval and moves x1 to its right edge. The loop stops once x1
            // reaches drawingArea.Right; because it is a do-while, at least one caption is always
            // drawn.
            do
			{
                // beginDate is the end of the next interval. pixelsPerUnit is the width of one
                // interval, using fixed lengths: 30 days for a month and 365 for a year. Example:
                // Hour, Count 2, length 3600, pixelsPerSecond 40 gives 7200 / 3600 * 40 = 80
                // pixels.
                switch (scale.Interval)
                {
                    case TimeLineInterval.Second:
                        beginDate = zoneEndDate.AddSeconds(scale.Count);
                        pixelsPerUnit = (float)scale.Count / length * pixelsPerSecond;
                        // The week-number prefix is turned off for Second, Minute, Hour and Year
                        // intervals.
                        includeYear = false;
                        break;
                    case TimeLineInterval.Minute:
                        beginDate = zoneEndDate.AddMinutes(scale.Count);
                        pixelsPerUnit = (float)(60 * scale.Count) / length * pixelsPerSecond;
                        includeYear = false;
                        break;
                    case TimeLineInterval.Hour:
                        beginDate = zoneEndDate.AddHours(scale.Count);
                        pixelsPerUnit = (float)(3600 * scale.Count) / length * pixelsPerSecond;
                        includeYear = false;
                        break;
                    case TimeLineInterval.Day:
                        beginDate = zoneEndDate.AddDays(scale.Count);
                        pixelsPerUnit = (float)(86400 * scale.Count) / length * pixelsPerSecond;
                        break;
                    case TimeLineInterval.Week:
                        beginDate = zoneEndDate.AddDays(7 * scale.Count);
                        pixelsPerUnit = (float)(604800 * scale.Count) / length * pixelsPerSecond;
                        break;
                    case TimeLineInterval.Month:
                        beginDate = zoneEndDate.AddMonths(scale.Count);
                        pixelsPerUnit = (float)(2592000 * scale.Count) / length * pixelsPerSecond;
                        break;
                    case TimeLineInterval.Year:
                        beginDate = zoneEndDate.AddYears(scale.Count);
                        pixelsPerUnit = (float)(31536000 * scale.Count) / length * pixelsPerSecond;
                        includeYear = false;
                        break;
                }

                // x2 uses the real calendar span, so month and year widths follow actual dates.
                // The fixed pixelsPerUnit is used only to decide whether a caption fits.
                float totalUnitsToDraw = (float)(beginDate.Subtract(zoneStartDate).TotalSeconds);
				x2 = x1 + (totalUnitsToDraw / length) * pixelsPerSecond;
				
				string formatedDate = string.Empty;

				// The prefix is weekText, the week number and "w ". The week number comes from the
				// current calendar, using WeekRule and FirstDayOfWeek, for the interval's start
				// date.
				if(includeYear)
				{
				    DateTimeFormatInfo dateFormatter = DateTimeFormatInfo.CurrentInfo;
				    System.DayOfWeek firstDay = TimeLineHelper.ToSystemDayOfWeek(this.FirstDayOfWeek);
				    int weekOfYear = dateFormatter.Calendar.GetWeekOfYear(zoneStartDate, this.WeekRule, firstDay);
				    formatedDate = string.Concat(this.weekText, " ", weekOfYear ,"w ");
				}

				// If culture formatting throws, the raw format string is appended instead, so
				// drawing goes on.
				try
				{
					// An empty format leaves only the prefix, if there is one.
					if (dateFormat.Length > 0)
					{
                        formatedDate = formatedDate + zoneEndDate.ToString(dateFormat, Application.CurrentCulture);
					}
				}
				catch
				{
					 formatedDate = formatedDate + dateFormat;
				}
				
				// The measured width plus one pixel is the space this caption needs.
				float spot1 = stringDrawer.MeasureString(graphics, formatedDate,

                    scale.Font,

                    0).Width + 1;

				int padding, high;

				// A caption wider than one unit fills the whole interval from x1 to x2 and gets no
				// zone marker. Otherwise the box is as wide as the text and may be moved left so
				// that it ends padding pixels before x2. Example: x1 100, x2 180, width 70,
				// padding 15: 170 >= 165, so x1 becomes 95.
				if(spot1 > pixelsPerUnit)
				{
                    item = new RectangleF(x1, drawingArea.Top, x2 - x1, drawingArea.Height);
                    zoneBar = Rectangle.Empty;
				}
				else
				{
					padding = this.aeq;
				
					// Without zones there is no marker, so no padding is kept for it.
					if(!showZones)
						padding = 0;

					if(x1 + spot1 >= x2 - padding)
					{
						x1 = x2 - spot1 - padding;
					}

	                item = new RectangleF(x1, drawingArea.Top, spot1, drawingArea.Height);

					// The marker is a square whose side is half the tier height plus 2; a 20-pixel
					// tier gives 12. It sits just right of the text, near the bottom.
					high = drawingArea.Height / 2 + 2;

	                zoneBar = new Rectangle((int)item.Right, drawingArea.Bottom - (high / 2) - 4, high, high);
				}
			
                // The owner-draw event is raised once per interval, and the default text is drawn
                // only if the event is not handled. When the fore brush is null, nothing is raised
                // or drawn and e stays null.
                DrawTimeLineAreaEventArgs e = null;
                if (foreBrush != null)
                {
                    if (topTier)
                        e = new DrawTimeLineAreaEventArgs(graphics, this, OwnerDrawnArea.TopTierInterval, TimeLineHelper.ToRectangle(item), null, foreBrush, zoneEndDate);
                    else
                        e = new DrawTimeLineAreaEventArgs(graphics, this, OwnerDrawnArea.MiddleTierInterval, TimeLineHelper.ToRectangle(item), null, foreBrush, zoneEndDate);

                    OnDrawTimeLineArea(e);
                    if (!e.Handled)
                        stringDrawer.DrawString(graphics, formatedDate, TimeLineHelper.ToRectangle(item), scale.Font, foreBrush);
                }

				// The next interval starts where this one ended, both in pixels and in dates.
				x1 = x2;
				zoneStartDate = beginDate;
				zoneEndDate = beginDate;

				// Markers need both showZones and dropDownNavigator, and are skipped when an owner-draw handler
				// handled the interval.
				if(showZones && this.dropDownNavigator)
				{
					if (!(null != e && e.Handled))
					{
                        // Office2010 draws the marker with DrawTickRunningResetButton; other
                        // styles use the caption's fore colour.
                        if (this.VisualStyle == VisualStyle.Office2010)
                        {
                            DrawTickRunningResetButton(graphics, zoneBar, 1);
                        }
                        else
                        {
                            Color resetButtonBaseColor = captionStyle.GetForeColor(this.EffectiveForeColor);

                            TextTooltip.PaintTextTooltipResetButton(graphics, zoneBar, resetButtonBaseColor);
                        }
					}
				}
			}while((int)x1 < drawingArea.Right);
		}

        private void DrawTickRunningResetButton(Graphics graphics, Rectangle rectangle, int xadjust)
        {
            // The wedge size comes from the rectangle's width, made odd so the lines shrink to a
            // single point. Example: width 12 gives 6, which becomes 5, and pad is 3.
            int height = rectangle.Width;
            int internalOffset = height / 2;

            if (internalOffset % 2 == 0)
                internalOffset--;

            int pad = internalOffset / 2 + 1;

            int line_position_y = rectangle.Top;
            int line_position_x = rectangle.Left;

            Pen resetPen = null;

            // The gradient rectangle surrounds the starting point, so the pen colour shades from
            // light to dark across the wedge.
            Rectangle r = new Rectangle(line_position_x - internalOffset / 2, line_position_y - pad / 2, internalOffset * 2, pad * 2);
            Color from = Color.FromArgb(80, Color.Black);
            Color to = Color.FromArgb(245, Color.Black);

            // The pen keeps what it needs from the brush, so the brush is disposed right after the
            // pen is made.
            LinearGradientBrush tempCleanupBrush = new LinearGradientBrush(r, from, to, LinearGradientMode.ForwardDiagonal);
            resetPen = new Pen(tempCleanupBrush);
            tempCleanupBrush.Dispose();

            // Each step moves one pixel down and one right and makes the line two pixels shorter.
            // With 5, the lines are 4 and 2 pixels long, then a half-pixel tip, giving a small
            // downward wedge.
            while (internalOffset >= 0)
            {
                if (internalOffset == 1)
                {
                    graphics.DrawLine(resetPen,
                        line_position_x, line_position_y - 0.5F,
                        line_position_x, line_position_y);
                }
                else
                {
                    graphics.DrawLine(resetPen,
                        line_position_x, line_position_y,
                        line_position_x + internalOffset - 1, line_position_y);
                }
                line_position_x += 1;
                line_position_y += 1;
                internalOffset -= 2;
            }

            resetPen.Dispose();
        }

        #region GridLines
        /// <summary>
        /// Indicates whether lines lines between intervals and rows are drawn.
        /// </summary>
        [Category("Appearance")]
        [Description("Indicates whether lines lines between intervals and rows are drawn.")]
        [DefaultValue(GridLines.None)]
        public GridLines GridLines
        {
            get
            {
                return this.gridLines;
            }

            set
            {

                if (this.gridLines != value)
                {
                    this.gridLines = value;
                    this.Invalidate();
                }
            }
        }
        #endregion

        #region GridLineStyle
        /// <summary>
        /// Determines how grid lines are drawn.
        /// </summary>
        [Category("Appearance")]
        [Description("Determines how grid lines are drawn.")]
        [DefaultValue(GridLineStyle.SmallDots)]
        public GridLineStyle GridLineStyle
        {
            get
            {
                return this.gridLineStyle;
            }

            set
            {
                // An undefined value throws before anything is stored.
                if (!Enum.IsDefined(typeof(GridLineStyle), (GridLineStyle)value))
                {
                    throw new InvalidEnumArgumentException();
                }

                if (this.gridLineStyle != value)
                {
                    this.gridLineStyle = value;
                    this.Invalidate();
                }
            }
        }
        #endregion

        #region GroupExpandBoxStyle
        /// <summary>
        /// Specifies how the control draws expand box in group rows.
        /// </summary>

        [DefaultValue(ExpandBoxStyle.UseDefault)]
        [Description("Specifies how the control draws expand box in group rows.")]
        public ExpandBoxStyle GroupExpandBoxStyle
        {
            get
            {
                return this.expandBoxStyle;
            }

            set
            {
                if (this.expandBoxStyle != value)
                {
                    this.expandBoxStyle = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Resolves the configured style to one that can actually be drawn. UseCustomGlyph falls
        /// back to Classic when the glyph for the current state is not set. UseDefault gives Arrows
        /// for Office2010 and VS2010, and Classic otherwise.
        /// </summary>
        internal ExpandBoxStyle NormalizeExpandBoxStyle(bool expanded, VisualStyle visualStyle)
        {
            switch (GroupExpandBoxStyle)
            {
                case ExpandBoxStyle.Arrows: return ExpandBoxStyle.Arrows;
                case ExpandBoxStyle.Classic: return ExpandBoxStyle.Classic;
                case ExpandBoxStyle.UseCustomGlyph:
                    if (expanded)
                        return (ExpandGlyph != null) ? ExpandBoxStyle.UseCustomGlyph : ExpandBoxStyle.Classic;

                    return (CollapseGlyph != null) ? ExpandBoxStyle.UseCustomGlyph : ExpandBoxStyle.Classic;

                case ExpandBoxStyle.UseDefault:
                    if (visualStyle == VisualStyle.Office2010 || visualStyle == VisualStyle.VS2010) return ExpandBoxStyle.Arrows;
                    return ExpandBoxStyle.Classic;
                default:
                    return ExpandBoxStyle.Classic;
            }
        }

        /// <summary>
        /// Specifies the presentation of the Expand and Collapse indicators.
        /// </summary>
        [DefaultValue(null)]
        public Image ExpandGlyph
        {
            get
            {
                return this.expandImage;
            }

            set
            {
                if (this.expandImage != value)
                {
                    this.expandImage = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies the Presentation of the Collaps indicator.
        /// </summary>
        [DefaultValue(null)]
        public Image CollapseGlyph
        {
            get
            {
                return this.collapseImage;
            }

            set
            {
                if (this.collapseImage != value)
                {
                    this.collapseImage = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region GridLineColor
        /// <summary>
        /// The color used to draw grid lines.
        /// </summary>
        [Category("Appearance")]
        [Description("The color used to draw grid lines.")]
        public Color GridLineColor
        {
            get
            {
                // With no colour set, the Office colour table's dark colour is used when a table
                // exists, otherwise SystemColors.ControlDark.
                if (this.gridLineColor.IsEmpty)
                {
                    if (null != GetOfficeColorTable())
                        return GetOfficeColorTable().ControlDarkColor;
                    else
                        return SystemColors.ControlDark;
                }
                else
                    return this.gridLineColor;
            }

            set
            {
                // Any colour with an alpha other than 255 is rejected with ArgumentException.
                if (value.A != 255)
                    throw new ArgumentException();

                if (!this.gridLineColor.Equals(value))
                {
                    this.gridLineColor = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Restores GridLineColor to its default value
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetGridLineColor()
        {
            this.GridLineColor = Color.Empty;
        }

        /// <summary>
        /// Gets whether GridLineColor should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeGridLineColor()
        {
            // The colour is serialized only when one has been set explicitly.
            return !gridLineColor.IsEmpty;
        }
        #endregion

        #region YearText
        /// <summary>
        /// The text used before the year in the upper header when the <see cref="TimeLine.TopTier">TopTier</see> and <see cref="TimeLine.BottomTier">BottomTier</see> 
        /// has the <see cref="Timescale.Interval">Interval</see> property set to <see cref="TimeLineInterval.Year">Year</see>.
        /// </summary>
        [DefaultValue("Year")]
        [Localizable(true)]
        [Category("Timescale")]
        [Description("The text used before the year in the upper header when the Interval property is set to Year.")]
        public string YearText
        {
            get
            {
                return this.yearText;
            }

            set
            {
                if (this.yearText != value)
                {
                    this.yearText = value;
                    this.Invalidate();
                }
            }
        }
        #endregion

        /// <summary>
		/// Calculates the bounds of the selected range within the given area.
		/// </summary>
		private RectangleF UpdateSelectedRange(Rectangle clip)
		{
			// The left edge is GetSpan from minDate to selectedRange.Start, minus begPos, times scaleHeight, plus the
			// client's left edge.
			double x1 = (DateToPixel(minDate, selectedRange.Start) - begPos) * scaleHeight + this.ClientRectangle.Left;

			double active = 0;

			// For years, the width is whole years times scaleHeight plus the fraction of the end year
			// covered. Example: day 1 of one year to day 182 of the next gives scaleHeight + 182 / 365 *
			// scaleHeight.
			if(BottomTier.Interval == TimeLineInterval.Year)
			{
				active = (SelectedRange.End.Year - SelectedRange.Start.Year) * scaleHeight;

                if (SelectedRange.End.DayOfYear != SelectedRange.Start.DayOfYear)
                {
                    active += ((double)(SelectedRange.End.DayOfYear - (SelectedRange.Start.DayOfYear - 1)) / (double)DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInYear(SelectedRange.End.Year)) * scaleHeight;
                }
            }
            else if(BottomTier.Interval == TimeLineInterval.Month)
            {
                // For months, the width is year and month differences times scaleHeight plus a fraction of
                // the end month. Example: 10 March to 20 May gives 2 * scaleHeight + (20 - 9) / 31 * scaleHeight.
                active = (SelectedRange.End.Year - SelectedRange.Start.Year) * 12 * scaleHeight;
                active += ((double)(SelectedRange.End.Month - SelectedRange.Start.Month)) * scaleHeight;

                if (SelectedRange.End.Day != SelectedRange.Start.Day)
                {
                    active += ((double)(SelectedRange.End.Day - (SelectedRange.Start.Day - 1)) / (double)DateTime.DaysInMonth(SelectedRange.End.Year, SelectedRange.End.Month)) * scaleHeight;
                }
			}
			else
			{
                // Every other interval uses GetCaptionLength() divided by unitSeconds, times scaleHeight.
                active = GetCaptionLength() / unitSeconds * scaleHeight;
            }

            // The vertical position and height come from the clip rectangle, so the highlight
            // covers the whole tier.
            return new RectangleF((float)x1, clip.Y, (float)active, clip.Height);
		}

		/// <summary>
		/// Actually draws the Date Range
		/// </summary>
		internal void DrawRemainingRange(Graphics g, Timescale scale, DateTime start, Rectangle rta1, 
											Rectangle cliprta, bool showTags, bool highlight, bool topTier)
		{
			// Captions are drawn on one line, centred vertically and left-aligned. This drawer is
			// disposed at the end of the method.
			TextDrawer noWordWrapStringDrawer = new TextDrawer(!UseCompatibleTextRendering);

			noWordWrapStringDrawer.WordWrap = false;
			noWordWrapStringDrawer.LineAlignment = StringAlignment.Center;
			noWordWrapStringDrawer.Alignment = StringAlignment.Near;

			bool usesVisualStylesThemedtoLookLikeOfficeTiers = this.AreaUsesOfficeThemeColorBlending(ThemedArea.UpperTierScale);

			// The tier's base style is upperScaleTiersFormatStyle with the default font and colours, with the scale's own
			// style merged over it.
			TimeLineFormatStyle defaultColors = new TimeLineFormatStyle(upperScaleTiersFormatStyle, GetDefaultFont(), GetDefaultForeColor(), GetDefaultBackgroundColor());

			defaultColors = defaultColors.ApplyStyle(scale.FormatStyle);
			
			Brush dcbrush = null;

			if(usesVisualStylesThemedtoLookLikeOfficeTiers)
			{
				//see if there really is an intersection clip region where we can paint
				Rectangle intersect = Rectangle.Intersect(cliprta, Rectangle.Ceiling(rta1));

				// In the themed path, a tier that does not meet the clip rectangle is skipped
				// entirely, including its captions and bottom border.
				if(intersect.Width == 0 || intersect.Height == 0)
				{
					return;
				}
				
				if(null == painter)
					painter = new OfficeScheme(this.VisualStyle, this.OfficeColorScheme, OfficeCustomColor);

				// Flat styles get a light-to-dark gradient; other styles get a gradient blended
				// from the theme's border colours.
				if (TimeLineHelper.IsOfficeVisualStyle(this.GetStyle(ThemedArea.UpperTierScale)))
				{
					dcbrush = new LinearGradientBrush(rta1, this.painter.LightBackColor, this.painter.DarkBackColor, 90);
				}
				else
				{

					dcbrush = new LinearGradientBrush(rta1,
													  TimeLineHelper.MixColors(this.painter.BorderColor,
																	  this.painter.LightBorderColor, 0.75f),
													  TimeLineHelper.MixColors(this.painter.LightBorderColor,
																	  this.painter.NotSoLightBorderColor, 0.95f),
													  90);
				}
				
				// Only the clipped part is filled, and the temporary brush is disposed at once.
				g.FillRectangle(dcbrush, intersect);
				dcbrush.Dispose();
				dcbrush = null;
			}
			else
			{

				// In the plain path the whole tier is filled, then any background image is drawn,
				// clipped to cliprta.
				dcbrush = defaultColors.GetBackBrush(Rectangle.Ceiling(rta1));

				if (dcbrush != null)
					g.FillRectangle(dcbrush, rta1);


				if (defaultColors.BackgroundImage != null)
				{
                    this.DrawBackgroundImage(g, Rectangle.Ceiling(rta1), defaultColors.BackgroundImage, defaultColors.BackgroundImageDrawMode, cliprta);
				}

			}
			
			TimeLineFormatStyle selectedTire;

			// The selection is painted only when a start date is set and the scale shows
			// selections. Focus and hideSelection decide the style, as for group rows.
			if (selectedRange.Start != DateTime.MinValue && scale.HasFocus)
			{
				//paint the color inside the selection range

				selectedTire = null;

                if (!this.ContainsFocus && this.hideSelection != HideSelection.Highlight)
				{
                    if (this.hideSelection == HideSelection.HighlightInactive)
						selectedTire = defaultColors.ApplyStyle(this.inactiveFormatStyle);
				}
				else
					selectedTire = defaultColors.ApplyStyle(this.selectedFormatStyle);

                // The highlight is laid out against the tier rectangle, so it spans the tier's
                // full height.
                RectangleF item = UpdateSelectedRange(rta1);

				if (selectedTire != null)
					dcbrush = selectedTire.GetBackBrush(Rectangle.Ceiling(item));

				if (dcbrush != null)
                    g.FillRectangle(dcbrush, item);

				if (selectedTire != null)
				{
					if(selectedTire.BackgroundImage != null)
					{
	                    this.DrawBackgroundImage(g, Rectangle.Ceiling(item), selectedTire.BackgroundImage, selectedTire.BackgroundImageDrawMode, cliprta);
					}

					selectedTire.DisposeStyleCachedData();
				}
			}

            // showTags becomes the week-prefix flag and highlight becomes the zone-marker flag.
            // scaleHeight is passed as the pixels-per-second scale.
            DrawDateRange(g, scale, start, rta1, noWordWrapStringDrawer, defaultColors, showTags, highlight, 
							(float)scaleHeight, topTier);

			Pen borderPen = null;

			// A themed tier uses the theme pen for the current visual style; otherwise the Office
			// dark colour is used, or ControlDark when there is no colour table.
			if(usesVisualStylesThemedtoLookLikeOfficeTiers)
			{
				VisualStyle convertedTheme = this.GetStyle(ThemedArea.UpperTierScale);

				borderPen = this.painter.GetPen(convertedTheme);
			}
			else
			{
				Color borderColor = SystemColors.ControlDark;

                if (null != GetOfficeColorTable())
                    borderColor = GetOfficeColorTable().ControlDarkColor;

				borderPen = new Pen(borderColor);
			}

            // The border runs along the bottom edge of the scale's bounds.
            g.DrawLine(borderPen, scale.Bounds.Left, scale.Bounds.Bottom, scale.Bounds.Right - 1, scale.Bounds.Bottom);
			borderPen.Dispose();

			borderPen = null;

			noWordWrapStringDrawer.ResetFormat();

			defaultColors.DisposeStyleCachedData();
		}

		internal void DrawEveryTime(Graphics g, DateTime start, Rectangle rta1, float pixelsPerSecond, int interval, Rectangle cliprta, bool showTags)
		{
			// A zero-size area is skipped before any styles or brushes are created.
			if (rta1.Height == 0 || rta1.Width == 0)
			{
				return;
			}

			Brush dcbrush = null;

			// The themed gradient reads painter without creating it, so painter must already exist;
			// DrawRemainingRange or DrawRowBorder create it on first use.
			bool tempTheme = this.AreaUsesOfficeThemeColorBlending(ThemedArea.LowerTierScale);

			TimeLineFormatStyle defaultColors = new TimeLineFormatStyle(lowerScaleTierFormatStyle, GetDefaultFont(), GetDefaultForeColor(), GetDefaultBackgroundColor());

			// The base is lowerScaleTierFormatStyle with the default font and colours, with the bottom tier's style
			// merged over it.
			defaultColors = defaultColors.ApplyStyle(BottomTier.FormatStyle);

			TimeLineFormatStyle selectedTire = null;

			VisualStyle convertedTheme = this.GetStyle(ThemedArea.LowerTierScale);

			if (tempTheme)
			{
				if (TimeLineHelper.IsOfficeVisualStyle(convertedTheme))
				{
					dcbrush = new SolidBrush(SystemColors.Window);
				}
				else
				{
					dcbrush = new LinearGradientBrush(rta1,
													TimeLineHelper.MixColors(SystemColors.Window,
																	 this.painter.LightBorderColor, 0.1f),
													SystemColors.Window, 90);
				}
			}
			else
			{
                dcbrush = defaultColors.GetBackBrush(rta1);
			}

			if (dcbrush != null)
				g.FillRectangle(dcbrush, rta1);

			if (defaultColors.BackgroundImage != null)
			{
                this.DrawBackgroundImage(g, rta1, defaultColors.BackgroundImage, defaultColors.BackgroundImageDrawMode, cliprta);
			}

            RectangleF item = RectangleF.Empty;

            // The selection is painted only when a start date is set and showTags is true. The
            // focus rules match the top tier.
            if (selectedRange.Start != DateTime.MinValue)
            {             

                //paint the color inside the selection range
                if (showTags)
                {
                    if (!this.ContainsFocus && this.hideSelection != HideSelection.Highlight)
                    {
                        if (this.hideSelection == HideSelection.HighlightInactive)
                            selectedTire = defaultColors.ApplyStyle(this.inactiveFormatStyle);
                    }
                    else
                        selectedTire = defaultColors.ApplyStyle(this.selectedFormatStyle);

                    // This rectangle stays Empty when no selection is painted, and it is passed on
                    // to the overload below.
                    item = UpdateSelectedRange(rta1);

                    if (selectedTire != null)
                        dcbrush = selectedTire.GetBackBrush(Rectangle.Ceiling(item));

                    if (dcbrush != null)
                        g.FillRectangle(dcbrush, item);

                    if(selectedTire != null)
                    {
                        if (selectedTire.BackgroundImage != null)
                        {
                            this.DrawBackgroundImage(g, Rectangle.Ceiling(item), selectedTire.BackgroundImage, selectedTire.BackgroundImageDrawMode, cliprta);
                        }
                        selectedTire.DisposeStyleCachedData();
                    }
                }
            }

			// Bottom-tier captions are aligned to the bottom edge and the left side.
			TextDrawer noWordWrapStringDrawer = new TextDrawer(!UseCompatibleTextRendering);

			noWordWrapStringDrawer.LineAlignment = StringAlignment.Far;

			noWordWrapStringDrawer.Alignment = StringAlignment.Near;
            this.DrawLowerScaleIntervals(g, noWordWrapStringDrawer, start, rta1, pixelsPerSecond, interval, tempTheme, defaultColors, item);


			noWordWrapStringDrawer.ResetFormat();

			//the small line at the top of each caption item line
			if(tempTheme)
			{
				// In themed mode, a light line along the tier's top edge separates it from the
				// tier above.
				g.DrawLine(SystemPens.ControlLightLight, rta1.Left, rta1.Top, rta1.Right - 1, rta1.Top);
			}

			defaultColors.DisposeStyleCachedData();
		}
		
		/// <summary>
		/// Gets the date format used to display the captions of the given tier.
		/// </summary>
		/// <param name="scale">The <see cref="Timescale"/> to create a format sting for.</param>
		/// <returns>A string that is in a format that the DateTime.ToString() method will recognize.</returns>
		private string GetDateFormat(Timescale scale)
		{
			// A custom format always wins over the interval defaults.
			if (scale.CustomFormat.Length > 0)
			{
				return scale.CustomFormat;
			}
			
			switch (scale.Interval)
			{
				case TimeLineInterval.Second:
					// timeFormat set to TwentyFourHours gives 24-hour "HH" patterns; otherwise 12-hour
					// patterns with the AM/PM designator are used.
					if (this.timeFormat == TimeFormat.TwentyFourHours)
					{
                        return " HH:mm:ss";
					}
					else
					{
                        return "h:mm:ss tt";
					}
				case TimeLineInterval.Minute:
					if (this.timeFormat == TimeFormat.TwentyFourHours)
					{
						return " HH:mm";
					}
					else
					{
						return "h:mm tt";
					}
				case TimeLineInterval.Hour:
					if (this.timeFormat == TimeFormat.TwentyFourHours)
					{
						return "HH";
					}
					else
					{
						return "h tt";
					}
				case TimeLineInterval.Week:
					return "dd";
				case TimeLineInterval.Year:
					// YearText is inserted between the year and the month name.
					return "yyyy" + this.YearText + " MMMM";
				case TimeLineInterval.Month:
					return "MMMMy";
				case TimeLineInterval.Day:
					return "hh tt dd";
			}
			// An interval not listed above gives an empty format, so DrawDateRange adds no date
			// text.
			return string.Empty;
		}

        private string GetTimeDateDescription()
        {
            // Builds the bottom tier's format the same way as GetDateFormat: a custom format wins,
            // and otherwise there is one fixed pattern per interval.
            if (BottomTier.CustomFormat.Length > 0)
            {
                return BottomTier.CustomFormat;
            }
            switch (BottomTier.Interval)
            {
                case TimeLineInterval.Second:
                    return "ss"; 

                case TimeLineInterval.Minute:
                    return "mm";

                case TimeLineInterval.Hour:
                    // Hours follow timeFormat, with 24-hour or 12-hour patterns as in GetDateFormat.
                    if (this.timeFormat == TimeFormat.TwentyFourHours)
                    {
                        return "HH:mm";
                    }
                    else
                    {
                        return "hh:mm tt";
                    }

                case TimeLineInterval.Week:
                    return "dd";

                case TimeLineInterval.Year:
                    return "MMMM dd";

                case TimeLineInterval.Month:
                    return "MMMM dd";

                case TimeLineInterval.Day:
                    return "dd MMMM";
            }

            return string.Empty;
        }
        #endregion

        #region IntervalSize

        /// <summary>
        /// Specifies the size (in percentage) of the time slot in the TimeScale.
        /// Valid values: 25-1000 (%)
        /// </summary>
        [Description("Specifies the size (in percentage) of the time slot in the TimeScale. Valid values: 25-1000 (%)")]
        [Category("Timescale")]
        [DefaultValue(100)]
        public int IntervalSize
        {
            get
            {
                return intervalSize;
            }

            set
            {
                // The range check runs only when the value changes. An out-of-range value throws
                // before it is stored. A valid change refreshes the content, the bottom tier, the
                // top tier and then the scroll bars, in that order.
                if (intervalSize != value)
                {
                    if (value < 25 || value > 1000)
                    {
                        throw new ArgumentOutOfRangeException("IntervalSize is out of range.  Valid values are from 25 percent up to 1000 percent");
                    }
                    intervalSize = value;
                    RefreshContent();
                    RefreshBottomTierSettings();
                    RefreshTopTierSettings();
                    UpdateScrollBars();
                }
            }
        }
        #endregion
    }
    #endregion
}
