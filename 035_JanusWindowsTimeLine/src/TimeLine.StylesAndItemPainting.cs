/*
 * Part of the TimeLine control: the appearance, working-time, timescale and grouping properties,
 * plus the painting of items and grid lines. Property setters check their input, store it in a
 * backing field and repaint only when the value actually changes; ShouldSerialize/Reset pairs tell
 * the designer what to persist and how to restore defaults. DrawItems paints each item
 * that meets the clip rectangle. For each one it layers format styles in a fixed order: the
 * control's base styles, then the matching format conditions, then the item's own styles. It then
 * raises OnDrawTimeLineArea for owner drawing and, unless a handler marks the event handled, calls
 * DrawItemsBackground and then DrawItem. DrawGridLines draws vertical lines at a fixed spacing and
 * horizontal lines at the top of each row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Janus.Windows.TimeLine.Internal;
using Janus.Windows.Common;

namespace Janus.Windows.TimeLine
{
	public partial class TimeLine : ScrollableBase
	{
		[Description("Specifies how the background image of the TimeLine is drawn")]
		[DefaultValue(Janus.Windows.TimeLine.BackgroundImageDrawMode.Stretch)]
		[Category("Appearance")]
		public BackgroundImageDrawMode BackgroundImageDrawMode
		{
			get
			{
				return backgroundImageDrawMode;
			}
			set
			{
				// Enum.IsDefined rejects numeric values that no member names, such as a cast from
				// an unnamed integer. Empty is a named member, so it passes this check and is
				// refused by the next one.
				if (!Enum.IsDefined(typeof (BackgroundImageDrawMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (value == Janus.Windows.TimeLine.BackgroundImageDrawMode.Empty)
				{
					throw new InvalidOperationException();
				}
				// Assigning the current value does nothing, so no repaint is queued.
				if (value != backgroundImageDrawMode)
				{
					backgroundImageDrawMode = value;
					Invalidate();
				}
			}
		}

		[Description("Indicates the start time of the day for the working hours.")]
		[Category("Working Time")]
		[Localizable(true)]
		public TimeSpan WorkStartTime
		{
			get
			{
				return workStartTime;
			}
			set
			{
				if (workStartTime != value)
				{
					workStartTime = value;
					Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeWorkStartTime()
		{
			// The designer persists the value only when it differs from the 8:00 that
			// ResetWorkStartTime restores. This pair takes the place of a DefaultValue attribute,
			// because an attribute argument cannot be a TimeSpan constant.
			return !workStartTime.Equals(new TimeSpan(8, 0, 0));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetWorkStartTime()
		{
			// Going through the setter means the control repaints only if the value actually
			// changes.
			WorkStartTime = new TimeSpan(8, 0, 0);
		}

		[Localizable(true)]
		[Category("Working Time")]
		[Description("Indicates the end time of the day for the working hours.")]
		public TimeSpan WorkEndTime
		{
			get
			{
				return workEndTime;
			}
			set
			{
				if (workEndTime != value)
				{
					workEndTime = value;
					Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeWorkEndTime()
		{
			// As with the start time, only a value other than the 17:00 restored by
			// ResetWorkEndTime is persisted.
			return !workEndTime.Equals(new TimeSpan(17, 0, 0));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetWorkEndTime()
		{
			// Uses the setter so that a change triggers Invalidate.
			WorkEndTime = new TimeSpan(17, 0, 0);
		}

		[Localizable(true)]
		[Category("Working Time")]
		[Editor(typeof(Janus.Windows.TimeLine.Design.FlagsEnumEditor), typeof(UITypeEditor))]
		[DefaultValue(DayOfWeek.Monday | DayOfWeek.Tuesday | DayOfWeek.Wednesday | DayOfWeek.Thursday | DayOfWeek.Friday)]
		[TypeConverter(typeof(Janus.Windows.TimeLine.Design.FlagsEnumConverter))]
		[Description("Indicates the working days of the week")]
		public DayOfWeek WorkWeek
		{
			get
			{
				return workWeek;
			}
			set
			{
				// The value is treated as a set of flags, combined with bitwise OR as in the
				// DefaultValue.
				if (workWeek != value)
				{
					// Zero is refused with ArgumentException. The test sits inside the change
					// check, so assigning the value already held never throws.
					if (value == 0)
					{
						throw new ArgumentException();
					}
					workWeek = value;
					Invalidate();
				}
			}
		}

		[Description("The TimeLineFormatStyle object used to draw the selected items in the TimeLine.")]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public TimeLineFormatStyle SelectedFormatStyle
		{
			get
			{
				// The property is read-only. The designer serializes the object's contents
				// (DesignerSerializationVisibility.Content) instead of replacing the object, and
				// the ShouldSerialize/Reset methods below decide what is written.
				return selectedFormatStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSelectedFormatStyle()
		{
			return selectedFormatStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSelectedFormatStyle()
		{
			// The style is reset and a repaint queued only when it differs from its defaults, so
			// calling Reset on an unchanged style costs nothing.
			if (selectedFormatStyle.ShouldSerialize())
			{
				selectedFormatStyle.Reset();
				Invalidate();
			}
		}

		[Description("Indicates the way the selected item in the control is highlighted when the control loses focus")]
		[Category("Appearance")]
		[DefaultValue(Janus.Windows.TimeLine.HideSelection.HighlightInactive)]
		public HideSelection HideSelection
		{
			get
			{
				// DrawItemsBackground and DrawItem read this value to choose between the active
				// and inactive selected styles when the control lacks focus.
				return hideSelection;
			}
			set
			{
				if (hideSelection != value)
				{
					hideSelection = value;
					Invalidate();
				}
			}
		}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Appearance")]
		[Description("The TimeLineFormatStyle object used to draw the selected items in the TimeLine when the control does not have the focus.")]
		public TimeLineFormatStyle SelectedInactiveFormatStyle
		{
			get
			{
				// This style is layered onto a selected item only while the control lacks focus
				// and HideSelection is HighlightInactive.
				return inactiveFormatStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSelectedInactiveFormatStyle()
		{
			return inactiveFormatStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSelectedInactiveFormatStyle()
		{
			if (inactiveFormatStyle.ShouldSerialize())
			{
				inactiveFormatStyle.Reset();
				Invalidate();
			}
		}

		[Category("Timeline Items")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The TimeLineFormatStyle object used to draw the items objects in the TimeLine control.")]
		public TimeLineFormatStyle ItemsFormatStyle
		{
			get
			{
				// Every item's text and background style in DrawItems starts from this
				// style, with unset values filled from the control's inherited font and colors.
				return itemFormatStyle;
			}
		}

		[Description("The TimeLineFormatStyle object used to draw the background of the TimeLine control.")]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public TimeLineFormatStyle BackgroundFormatStyle
		{
			get
			{
				return backgroundFormatStyle;
			}
		}

		[Category("Working Time")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The TimeLineFormatStyle object used to draw the background of the working time in the TimeLine control.")]
		public TimeLineFormatStyle WorkingTimeFormatStyle
		{
			get
			{
				return workingTimeFormatStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeItemsFormatStyle()
		{
			return itemFormatStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetItemsFormatStyle()
		{
			if (itemFormatStyle.ShouldSerialize())
			{
				itemFormatStyle.Reset();
				Invalidate();
			}
		}

		[Description("The TimeScale object containing the properties for the top tier in the TimeLine control.")]
		[Category("Timescale")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Timescale TopTier
		{
			get
			{
				// The three tier objects are fixed, and TimescaleTiers decides how many of them
				// are shown.
				return topTier;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Timescale")]
		[Description("The TimeScale object containing the properties for the middle tier in the TimeLine control.")]
		public Timescale MiddleTier
		{
			get
			{
				return middleTier;
			}
		}

		[Category("Timescale")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("The TimeScale object containing the properties for the bottom tier in the TimeLine control.")]
		public Timescale BottomTier
		{
			get
			{
				return bottomTier;
			}
		}

		[Description("Determines how many timescale tiers will be displayed in the TimeLine control.")]
		[DefaultValue(Janus.Windows.TimeLine.TimescaleTiers.TwoTiers)]
		[Category("Timescale")]
		public TimescaleTiers TimescaleTiers
		{
			get
			{
				return timescaleTiers;
			}
			set
			{
				if (timescaleTiers != value)
				{
					// The units are checked for the new tier count before it is stored, so an
					// invalid combination throws and the previous count stays in effect.
					if (!this.IsValidTimescaleTiers(value))
					{
						throw new ArgumentException();
					}
					timescaleTiers = value;
					// Unlike the appearance setters, this setter rebuilds the layout through
					// RecalculateLayout instead of only repainting, and InvalidateTimescale lays the tiers out again.
					RecalculateLayout();
					InvalidateTimescale();
				}
			}
		}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("The TimeLineFormatStyle object used to draw the bottom tier scale of the TimeLine control.")]
		public TimeLineFormatStyle LowerScaleTierFormatStyle
		{
			get
			{
				return lowerScaleTierFormatStyle;
			}
		}

		[Description("The TimeLineFormatStyle object used to draw the top and middle tiers tier scale of the TimeLine control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Category("Appearance")]
		public TimeLineFormatStyle UpperScaleTiersFormatStyle
		{
			get
			{
				return upperScaleTiersFormatStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeLowerScaleTierFormatStyle()
		{
			return lowerScaleTierFormatStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetLowerScaleTierFormatStyle()
		{
			if (lowerScaleTierFormatStyle.ShouldSerialize())
			{
				lowerScaleTierFormatStyle.Reset();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeUpperScaleTiersFormatStyle()
		{
			return upperScaleTiersFormatStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetUpperScaleTiersFormatStyle()
		{
			if (upperScaleTiersFormatStyle.ShouldSerialize())
			{
				upperScaleTiersFormatStyle.Reset();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Timeline Items")]
		[Description("The TimeLineFormatStyle object that will be applied to the duration bar of the items.")]
		public TimeLineFormatStyle ItemsBarFormatStyle
		{
			get
			{
				// DrawItems reads this style through the property, while it reads the
				// item and estimated-bar styles from their fields directly.
				return itemsBarFormatStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeItemsBarFormatStyle()
		{
			return itemsBarFormatStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetItemsBarFormatStyle()
		{
			if (itemsBarFormatStyle.ShouldSerialize())
			{
				itemsBarFormatStyle.Reset();
				Invalidate();
			}
		}

		[Category("Timeline Items")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("The TimeLineFormatStyle object that will be applied to the estmiated duration bar of the items.")]
		public TimeLineFormatStyle ItemsEstimatedBarFormatStyle
		{
			get
			{
				// This is the base style for the estimated-duration bar that DrawItemBar fills for
				// each item.
				return itemsEstimatedBarFormatStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeItemsEstimatedBarFormatStyle()
		{
			return itemsEstimatedBarFormatStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetItemsEstimatedBarFormatStyle()
		{
			if (itemsEstimatedBarFormatStyle.ShouldSerialize())
			{
				itemsEstimatedBarFormatStyle.Reset();
				Invalidate();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Groups and Filter")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The TimeLineFormatStyle object used to draw the row headers.")]
		public TimeLineFormatStyle RowHeadersFormatStyle
		{
			get
			{
				return headerFormatStyle;
			}
		}

		[Category("Groups and Filter")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Format setting used to draw group header rows.")]
		public TimeLineFormatStyle GroupRowsFormatStyle
		{
			get
			{
				return groupRowFormatStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeGroupRowsFormatStyle()
		{
			return groupRowFormatStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetGroupRowsFormatStyle()
		{
			if (ShouldSerializeGroupRowsFormatStyle())
			{
				groupRowFormatStyle.Reset();
				Invalidate();
			}
		}

		[DefaultValue(20)]
		[Category("Groups and Filter")]
		[Description("The distance, in pixels, to indent group levels.")]
		public int GroupIndent
		{
			get
			{
				return groupIndent;
			}
			set
			{
				if (groupIndent != value)
				{
					// Values below 14 throw ArgumentOutOfRangeException: 13 is rejected and 14 is
					// accepted. Because the test runs only on a change, setting the current value
					// never throws.
					if (value < 14)
					{
						throw new ArgumentOutOfRangeException();
					}
					groupIndent = value;
					Invalidate();
				}
			}
		}

        /// <summary>
        /// Returns true in either of two cases: the base class reports free styling, or themingOn is set
        /// and the requested area's bit is present in the ThemedAreas flags. For example, if
        /// ThemedAreas includes GridLines and themingOn is true, a GridLines query returns true.
        /// </summary>
        internal bool NeedsFlatStyling(ThemedArea area)
        {
            if ( base.IsFreeStyling() ) return true;
            if (themingOn && (ThemedAreas & area) != 0) return true;
            return false;
        }

		[Category("Appearance")]
		[DefaultValue(Appearance.Light3D)]
		[Description("Determines the appearance of the headers in the TimeLine")]
		public Appearance HeaderAppearance
		{
			get
			{
				return this.appearance;
			}
			set
			{
				// Numeric values that no Appearance member names are rejected before any
				// comparison or repaint.
				if (!Enum.IsDefined(typeof (Appearance), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (this.appearance != value)
				{
					this.appearance = value;
					Invalidate();
				}
			}
		}
		
		[DefaultValue(Janus.Windows.TimeLine.ItemsLineStyle.None)]
        [Description("Specifies the border style for the TimeLineItem objects.")]
        [Category("Timeline Items")]
		public ItemsLineStyle ItemsLineStyle
		{
			get
			{
				return this.itemsLineStyle;
			}
			set
			{
				// Undefined values throw before the stored style changes, so DrawItemsBackground
				// only ever sees None, Solid or SmallDots among the values it tests.
				if (!Enum.IsDefined(typeof (ItemsLineStyle), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (this.itemsLineStyle != value)
				{
					this.itemsLineStyle = value;
					Invalidate();
				}
			}
		}

        /// <summary>
        /// Paints the items that meet the clip rectangle in two passes: first the items of visibleItems that
        /// report immediate bounds, then every item of draggedItems. Items from the second pass are drawn
        /// later, so they paint over first-pass items where the two overlap.
        /// </summary>
        void DrawItems(Graphics graphics, TextDrawer textPainter, Rectangle rectangle)
        {
            // The painter is switched to Far alignment for all items and set to Center on return,
            // whatever its alignment was on entry.
            textPainter.Alignment = StringAlignment.Far;

            // The three base styles are built once per call, and unset font and colors are taken
            // from the control's inherited values. Per-item styles are then produced with AddWith,
            // and its result replaces the local variable.
            TimeLineFormatStyle itemFormatStyleCopy = new TimeLineFormatStyle(itemFormatStyle, GetInheritedFont(), GetInheritedForeColor(), GetInheritedBackColor());
            TimeLineFormatStyle barFormatStyleCopy = new TimeLineFormatStyle(ItemsBarFormatStyle, GetInheritedFont(), GetInheritedForeColor(), GetInheritedBackColor());
            TimeLineFormatStyle estimatedFormatStyleCopy = new TimeLineFormatStyle(itemsEstimatedBarFormatStyle, GetInheritedFont(), GetInheritedForeColor(), GetInheritedBackColor());
     
            // DrawItem uses this x-coordinate as the leftmost point where images and text may
            // start, so an item scrolled partly off the left still shows its label.
            int left = GetGroupColumnsRight(base.ClientRectangle.Left);



            // The image list is fetched once. GetImageIndex resolves an index or key against it,
            // and -1 means that no image was resolved, as the later tests show.
            System.Windows.Forms.ImageList img1 = GetImageList();
            foreach (TimeLineItem timeLinItem in visibleItems)
            {
                // In this pass, only items whose bounds are already available are painted.
                if(timeLinItem.HasImmediateBounds())
                {
                // Items whose layout bounds lie entirely outside the region being repainted are
                // skipped.
                Rectangle bounds = Rectangle.Intersect(rectangle, TimeLineHelper.ToRectangle(timeLinItem.itemBounds));
                if (!bounds.IsEmpty)
                {
                    TimeLineFormatStyle formatStyleCopy = itemFormatStyleCopy;
                    TimeLineFormatStyle barFormatStyleCopy1 = barFormatStyleCopy;
                    TimeLineFormatStyle estimatedFormatStyleCopy1 = estimatedFormatStyleCopy;
                    int imageIndex = -1;
                    TimeLineFormatStyle fs1 = formatStyleCopy;
                    TimeLineFormatStyle fs2 = barFormatStyleCopy1;
                    TimeLineFormatStyle fs3 = estimatedFormatStyleCopy1;

                    // Conditional format
                    foreach (TimeLineFormatCondition condition in this.formatConditions)
                    {
                        if (condition.Enabled && condition.EvaluateItem(timeLinItem))
                        {
                            int conIndex = TimeLineHelper.GetImageIndex(img1, condition.ImageIndex, condition.ImageKey);
                            if (condition.AllowMerge)
                            {
                                if (conIndex != -1)
                                imageIndex = conIndex;

                                fs1 = fs1.ApplyStyle(condition.FormatStyle);

                                fs2 = fs2.ApplyStyle(condition.ItemsBarFormatStyle);

                                fs3 = fs3.ApplyStyle(condition.ItemsEstimatedBarFormatStyle);
                            
                            }
                            else
                            {
                                imageIndex = conIndex;
                                // During the loop, formatStyleCopy and the other two copies still
                                // hold the base styles, so this line discards everything that
                                // earlier conditions contributed.
                                fs1 = formatStyleCopy.ApplyStyle( condition.FormatStyle );
                                fs2 = barFormatStyleCopy1.ApplyStyle(condition.ItemsBarFormatStyle);
                                fs3 = estimatedFormatStyleCopy1.ApplyStyle( condition.ItemsEstimatedBarFormatStyle );
                            }
                                                    
                        }
                    }
                    // item format style
                    formatStyleCopy = fs1;
                    barFormatStyleCopy1 = fs2;
                    estimatedFormatStyleCopy1 = fs3;

                    // if the items have a custom format style,
                    // we should apply it
                    if (timeLinItem.FormatStyle.ShouldSerialize()) 
                        formatStyleCopy = formatStyleCopy.ApplyStyle( timeLinItem.FormatStyle );

                    // if the items have a custom bar style,
                    // apply it
                    if ( timeLinItem.ItemBarFomatStyle.ShouldSerialize() ) 
                        barFormatStyleCopy1 = barFormatStyleCopy1.ApplyStyle( timeLinItem.ItemBarFomatStyle );

                    // if the items have a custom estimated style,
                    // apply it
                    if ( timeLinItem.ItemEstimatedBarFormatStyle.ShouldSerialize() ) 
                        estimatedFormatStyleCopy1 = estimatedFormatStyleCopy1.ApplyStyle( timeLinItem.ItemEstimatedBarFormatStyle );



                    // The item's own image is used only when no matching condition supplied one.
                    // Because the item's styles were applied after the conditions, its non-empty
                    // format values win over conditional ones.
                    if (imageIndex == -1)
                        imageIndex = TimeLineHelper.GetImageIndex(img1, timeLinItem.ImageIndex, timeLinItem.ImageKey);

                    // The event receives the full, unclipped layout bounds together with the item
                    // and its start time. A handler that sets Handled suppresses all default
                    // painting for this item.
                    DrawTimeLineAreaEventArgs e = new DrawTimeLineAreaEventArgs(
                        graphics,
                        this,
                        Janus.Windows.TimeLine.OwnerDrawnArea.Items,
                        TimeLineHelper.ToRectangle(timeLinItem.itemBounds),
                        timeLinItem,
                        null,
                        timeLinItem.StartTime);

                    OnDrawTimeLineArea(e);
                    if(!e.Handled)
                    {
                        // The background and bars are painted before the text, so text always
                        // appears on top. ClientRectangle serves as the horizontal crop bounds.
                        DrawItemsBackground(graphics, timeLinItem, ClientRectangle, formatStyleCopy, barFormatStyleCopy1, estimatedFormatStyleCopy1, rectangle, true);
                        DrawItem(graphics, timeLinItem, imageIndex, left, formatStyleCopy, textPainter);
                    }
                    // The styles composed for this item are released at the end of each iteration,
                    // whether or not an owner-draw handler painted the item.
                    formatStyleCopy.DisposeStyleCachedData();
                    barFormatStyleCopy1.DisposeStyleCachedData();
                    estimatedFormatStyleCopy1.DisposeStyleCachedData();
                }
                }
            }
            // This second pass is skipped when draggedItems is null or empty. Its steps match the first
            // pass, except that items are not tested for immediate bounds.
            if(draggedItems != null && draggedItems.Count >0)
            {
                foreach (TimeLineItem timeLinItem in draggedItems)
                {
                        Rectangle bounds = Rectangle.Intersect(rectangle, TimeLineHelper.ToRectangle(timeLinItem.itemBounds));
                        if (!bounds.IsEmpty)
                        {
                            TimeLineFormatStyle formatStyleCopy = itemFormatStyleCopy;
                            TimeLineFormatStyle barFormatStyleCopy1 = barFormatStyleCopy;
                            TimeLineFormatStyle estimatedFormatStyleCopy1 = estimatedFormatStyleCopy;
                            TimeLineFormatStyle fs1 = formatStyleCopy;
                            TimeLineFormatStyle fs2 = barFormatStyleCopy1;
                            TimeLineFormatStyle fs3 = estimatedFormatStyleCopy1;
                            int imageIndex = -1;

                            // Conditional format
                            foreach (TimeLineFormatCondition condition in this.formatConditions)
                            {
                                // The order and merge rules are the same as in the first pass, so
                                // the two passes give identical styling for identical items.
                                if (condition.Enabled && condition.EvaluateItem(timeLinItem))
                                {
                                    int conIndex = TimeLineHelper.GetImageIndex(img1, condition.ImageIndex, condition.ImageKey);
                                    if (condition.AllowMerge)
                                    {
                                        if (conIndex != -1)
                                            imageIndex = conIndex;

                                        fs1 = fs1.ApplyStyle(condition.FormatStyle);
                                        fs2 = fs2.ApplyStyle(condition.ItemsBarFormatStyle);
                                        fs3 = fs3.ApplyStyle(condition.ItemsEstimatedBarFormatStyle);

                                    }
                                    else
                                    {
                                        imageIndex = conIndex;
                                        fs1 = formatStyleCopy.ApplyStyle( condition.FormatStyle );
                                        fs2 = barFormatStyleCopy1.ApplyStyle( condition.ItemsBarFormatStyle );
                                        fs3 = estimatedFormatStyleCopy1.ApplyStyle( condition.ItemsEstimatedBarFormatStyle );
                                    }

                                }
                            }
                            // item format style
                            formatStyleCopy = fs1;
                            barFormatStyleCopy1 = fs2;
                            estimatedFormatStyleCopy1 = fs3;

                            // if the items have a custom format style,
                            // we should apply it
                            if (timeLinItem.FormatStyle.ShouldSerialize())
                                formatStyleCopy = formatStyleCopy.ApplyStyle( timeLinItem.FormatStyle );

                            // if the items have a custom bar style,
                            // apply it
                            if (timeLinItem.ItemBarFomatStyle.ShouldSerialize())
                                barFormatStyleCopy1 = barFormatStyleCopy1.ApplyStyle( timeLinItem.ItemBarFomatStyle );

                            // if the items have a custom estimated style,
                            // apply it
                            if (timeLinItem.ItemEstimatedBarFormatStyle.ShouldSerialize())
                                estimatedFormatStyleCopy1 = estimatedFormatStyleCopy1.ApplyStyle( timeLinItem.ItemEstimatedBarFormatStyle );



                            // The item's own image applies only when conditions left the index at
                            // -1.
                            if (imageIndex == -1)
                                imageIndex = TimeLineHelper.GetImageIndex(img1, timeLinItem.ImageIndex, timeLinItem.ImageKey);

                            DrawTimeLineAreaEventArgs e = new DrawTimeLineAreaEventArgs(
                                graphics,
                                this,
                                Janus.Windows.TimeLine.OwnerDrawnArea.Items,
                                TimeLineHelper.ToRectangle(timeLinItem.itemBounds),
                                timeLinItem,
                                null,
                                timeLinItem.StartTime);

                            OnDrawTimeLineArea(e);
                            // A handled event leaves the item undrawn apart from what the handler
                            // painted.
                            if (!e.Handled)
                            {
                                DrawItemsBackground(graphics, timeLinItem, ClientRectangle, formatStyleCopy, barFormatStyleCopy1, estimatedFormatStyleCopy1, rectangle, true);
                                DrawItem(graphics, timeLinItem, imageIndex, left, formatStyleCopy, textPainter);
                            }
                            formatStyleCopy.DisposeStyleCachedData();
                            barFormatStyleCopy1.DisposeStyleCachedData();
                            estimatedFormatStyleCopy1.DisposeStyleCachedData();
                        }
                }
            }
            // The painter is left at Center alignment for callers that use it after this method.
            textPainter.Alignment = StringAlignment.Center;
        }

        /// <summary>
        /// Fills a bar with its style's background brush and then draws any background image. When
        /// applyClip is set, the bar is first trimmed horizontally to bounds. Example: a bar at
        /// X=-30 with width 100 and bounds from 0 to 500 becomes X=0, width 70. A bar ending at 620
        /// has its width cut so that it ends at 500.
        /// </summary>
        void DrawItemBar(Graphics graphics, Rectangle barBounds, TimeLineFormatStyle formatStyle, Rectangle clipRectangle, Rectangle bounds, bool applyClip)
        {
            Brush backBrush = formatStyle.GetBackBrush( barBounds );

            if (backBrush != null)
            {
                // Trimming happens only inside the brush branch, so a style that has an image but
                // no brush draws that image over the untrimmed bar bounds.
                if (applyClip)
                {
                    if (barBounds.X < bounds.X)
                    {
                        int xx = bounds.X - barBounds.X;
                        barBounds.X = bounds.X;
                        barBounds.Width -= xx;
                    }
                    if (barBounds.Right > bounds.Right)
                        barBounds.Width = bounds.Right - barBounds.X;
                }
                graphics.FillRectangle(backBrush, barBounds);
            }

            if (formatStyle.BackgroundImage != null)
            {
                DrawBackgroundImage(graphics, barBounds, formatStyle.BackgroundImage, formatStyle.BackgroundImageDrawMode, clipRectangle);
            }
        }

        internal void DrawItemsBackground(Graphics graphics, TimeLineItem item, Rectangle bounds, TimeLineFormatStyle formatStyle, TimeLineFormatStyle barFormatStyle, TimeLineFormatStyle estimatedFormatStyle, Rectangle clipRectangle, bool applyClip)
        {
            // item bounds
            Rectangle itemBounds = TimeLineHelper.ToRectangle(item.itemBounds);

            // The selected styles are layered onto a selected item. Without focus,
            // HighlightInactive adds the inactive style, Highlight falls through to the active style,
            // and any other value adds nothing, so the item looks unselected. With focus, the
            // active style is always added.
            if (item.Selected)
            {
                if (!ContainsFocus && hideSelection != Janus.Windows.TimeLine.HideSelection.Highlight)
                {
                    if (hideSelection == Janus.Windows.TimeLine.HideSelection.HighlightInactive)
                        formatStyle = formatStyle.ApplyStyle( inactiveFormatStyle );
                }
                else
                {
                    formatStyle = formatStyle.ApplyStyle( selectedFormatStyle );
                }
            }

            // Draw the background of the timeline item, using the specified 
            // format (either itemFormatStyle, or a conditional one)

            Brush backBrush = formatStyle.GetBackBrush( itemBounds );

            // The fill is cropped horizontally to bounds in the same way as DrawItemBar, while the
            // item's vertical extent is left unchanged.
            if (backBrush != null)
            {
                Rectangle fillBounds = itemBounds;

                // check for the crop area
                if(applyClip)
                    if (fillBounds.X < bounds.X)
                    {
                        // At this point fillBounds.X still equals itemBounds.X, so the trimmed
                        // amount is the part that lies left of bounds.
                        int xx = bounds.X - itemBounds.X;
                        fillBounds.X = bounds.X;
                        fillBounds.Width -= xx;
                    }
                if(applyClip)
                    if (fillBounds.Right > bounds.Right)
                        fillBounds.Width -= fillBounds.Right - bounds.Right;

                // fill background
                graphics.FillRectangle(backBrush, fillBounds);
            }

            // The background image uses the uncropped item bounds and is limited only by the clip
            // rectangle.
            if (formatStyle.BackgroundImage != null)
            {
                DrawBackgroundImage(graphics, itemBounds, formatStyle.BackgroundImage, formatStyle.BackgroundImageDrawMode, clipRectangle);
            }

            // Draw the duration bar, using the specified format
            // (either barFormatStyle, or a conditional one)
            if (item.PixelWidth > 0d && this.showItemsDurationBar) DrawItemBar( graphics, item.itemDurationBounds, barFormatStyle, clipRectangle, bounds, applyClip );
            // Draw the estimated duration bar
            if (item.EstimatedPixelWidth > 0d && this.showItemsEstimatedDurationBar) DrawItemBar( graphics, item.itemEstimatedBounds, estimatedFormatStyle, clipRectangle, bounds, applyClip );


            // The item border depends on ItemsLineStyle. Solid uses the bar style's back color.
            // SmallDots builds a dotted pen from the line back color and the bar back color. None
            // creates no pen and draws no border.
            Pen pen = null;

            if ( this.ItemsLineStyle == ItemsLineStyle.Solid )
                pen = new Pen( barFormatStyle.BackColor );
            else
                if ( this.ItemsLineStyle == ItemsLineStyle.SmallDots )
                    pen = TimeLineHelper.CreateDottedPen( GetLineBackColor(), barFormatStyle.BackColor );

            if ( pen != null )
            {
                Rectangle r = itemBounds;

                // The outline is intersected with bounds, so an item that runs off either side
                // gets a border along the visible edge instead of off-screen.
                r = Rectangle.Intersect( r, bounds );

                TimeLineHelper.DrawBorder( graphics, pen, r );
                // The pen is created for each item in this method, so it is disposed here.
                pen.Dispose();
                pen = null;
            }
        }

        /// <summary>
        /// Draws the item's image and text inside its layout bounds, keeping both right of left.
        /// The selected styles are layered exactly as in DrawItemsBackground, so the text color
        /// matches the highlighted background.
        /// </summary>
        internal void DrawItem(Graphics graphics, TimeLineItem item, int imageIndex, int left, TimeLineFormatStyle timeLineFormatStyle, TextDrawer formatStringAlignmentCenter)
        {
            if (item.Selected)
            {
                if (!ContainsFocus && hideSelection != Janus.Windows.TimeLine.HideSelection.Highlight)
                {
                    if (hideSelection == Janus.Windows.TimeLine.HideSelection.HighlightInactive)
                        timeLineFormatStyle = timeLineFormatStyle.ApplyStyle( inactiveFormatStyle );
                }
                else
                {
                    timeLineFormatStyle = timeLineFormatStyle.ApplyStyle( selectedFormatStyle );
                }
            }

            Brush fontBrush = timeLineFormatStyle.GetForeBrush( GetTextColor() ) ;
            Rectangle r = TimeLineHelper.ToRectangle(item.itemBounds);
            Rectangle textRect = r;
            // The image is obtained through GetImageForVirtualMode using the resolved index, which
            // may be -1.
            Image img = GetImageForVirtualMode(item, imageIndex);
            if (img != null)
            {
                Size imgSize = img.Size;
                // When the item starts left of the visible edge, the image rectangle is moved to
                // that edge so the image stays visible.
                if (textRect.Left < left)
                {
                    textRect.Width -= left - textRect.Left;
                    textRect.X = left;
                }

                // The image is drawn only if the remaining width is larger than the image. It sits
                // 1 pixel above the item's bottom edge.
                if (textRect.Width > imgSize.Width)
                {
                    graphics.DrawImage( img, textRect.X, textRect.Bottom - imgSize.Height - 1, imgSize.Width, imgSize.Height );
                    // The text and the left limit then move past the image plus a 4-pixel gap.
                    // Example: with left=0, an item at X=-50 with width 200 and a 16-pixel image,
                    // the image draws at 0, left becomes 20, and r becomes X=-30, width 180. The
                    // text step then trims r to X=20, width 130.
                    left += imgSize.Width + 4;
                    r.X += imgSize.Width + 4;
                    r.Width -= imgSize.Width + 4;
                }
            }

            // Text is drawn only when showLabel is set, the item has content and some width remains
            // after the image.
            if ( this.showLabel && item.HasContent() && r.Width > 0 )
            {
                string text = GetItemString( item );

                if ( fontBrush != null ) 
                {
                    if ( r.Left < left )
                    {
                        r.Width -= left - r.Left;
                        r.X = left;
                        // An item cut off on the left is trimmed to the limit, and three spaces
                        // are added in front of its text.
                        text = "   " + text;
                    }

                    // Width is checked again because the left trim can reduce it to zero or below.
                    if ( r.Width > 0 )
                        formatStringAlignmentCenter.DrawString( graphics, text, r, timeLineFormatStyle.GetFont( Font ), fontBrush );
                }
            }
        }

        // draws the vertical and horizontal grid lines
        void DrawGridLines(Graphics graphics, Rectangle clipRectangle)
        {
            // Nothing is drawn, and no pen is created, when grid lines are turned off.
            if (this.GridLines == Janus.Windows.TimeLine.GridLines.None) return;
            Pen pen = new Pen(this.GridLineColor);

            // themed pen, if GridLines are themed
            bool useThemedPen = NeedsFlatStyling(ThemedArea.GridLines);
            // The themed pen is used only when flat styling applies to grid lines and painter exists.
            // Otherwise the plain GridLineColor pen stays.
            if (useThemedPen && painter == null) useThemedPen = false;

            VisualStyle style = this.GetVisualStyle(ThemedArea.GridLines);
            if (useThemedPen)
            {
                pen.Dispose();
                pen = painter.GetPen(style);
            }

            // The dot style is applied to whichever pen was chosen, themed or plain.
            if (this.GridLineStyle == GridLineStyle.SmallDots)
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

            // Vertical GridLines
            if ((this.GridLines == Janus.Windows.TimeLine.GridLines.Vertical) || (this.GridLines == Janus.Windows.TimeLine.GridLines.Both))
            {
                // Vertical lines start at firstCellX and step by scaleHeight until they pass the clip's right
                // edge, so the loop ends only if scaleHeight is positive. Lines run from just below the
                // header to zp.
                int x = (int)firstCellX;
                int top = clipRectangle.Top + base.GetHeaderHeight() + 1;
                int bottom = this.zp;

                while (x <= clipRectangle.Right)
                {
                    graphics.DrawLine(pen, x, top, x, bottom);
                    x += this.scaleHeight;
                }
            }

            // Horizontal GridLines
            if ((this.GridLines == Janus.Windows.TimeLine.GridLines.Horizontal) || (this.GridLines == Janus.Windows.TimeLine.GridLines.Both))
            {
                int left = clipRectangle.Left;
                int right = clipRectangle.Right;
                int yy;

                // Rows are visited in collection order, and rows with empty bounds are skipped.
                // Each row gets a line along its top edge, drawn across the clip width.
                foreach (LayoutRow rObject in this.rows)
                {
                    Rectangle r = rObject.Bounds;
                    if (r.IsEmpty) continue;

                    yy = (rObject.Bounds.Top);
                    // The early break assumes that rows are ordered from top to bottom. Any row
                    // after the first one starting below the clip is never drawn.
                    if (yy > clipRectangle.Bottom) break;

                    // Draw horizontal gridlines
                    graphics.DrawLine(pen, left, yy, right, yy);
                }
            }
            pen.Dispose();
            pen = null;
        }
	}
}
