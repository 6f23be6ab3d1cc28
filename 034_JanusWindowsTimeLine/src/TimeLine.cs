/*
 * Implements part of a Windows Forms timeline control. It turns group keys into caption text and
 * builds the nested list of group rows by recursion. LayoutItems converts each item's time values
 * into pixel rectangles, using RowHeight and ItemsDurationBarHeight. The rest are designer-facing
 * properties for data binding, images, alpha and blend defaults, row heights, date limits and item
 * labels. Most setters return early when the value is unchanged, store a backing field, and then
 * call Invalidate or one of the control's short-named methods. Row heights are recomputed from the
 * font, the image list and the duration-bar flags whenever any of these change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.TimeLine.Data;
using Janus.Windows.TimeLine.Design;
using Janus.Windows.TimeLine.Internal;

namespace Janus.Windows.TimeLine
{
    public partial class TimeLine : ScrollableBase, JNSD, JNSK, JNSX, ISupportInitialize, IJanusXmlLayoutsSupport, ITextBoxOwner, ISupportFilterEditor, IPersistComponentSettings
    {
        /// <summary>
        /// Turns a group key into caption text. When the field has a value list with ReplaceValues
        /// set, a matching list item's Text is used. If no item matches, or there is no replacing
        /// list, values that JNST.b accepts give GroupEmptyString and all other values use
        /// ToString. Example: value 3 with a list item mapping 3 to "High" gives "High", while
        /// value 4 with no item gives "4".
        /// </summary>
        internal string FormatGroupValue(object value, TimeLineField field)
        {
            if (field.ValueList != null && field.ValueList.ReplaceValues) {
                TimeLineValueListItem timeLineValueListItem = field.ValueList[value];
                if (timeLineValueListItem == null) {
                    if (JNST.b(value)) {
                        return field.GroupEmptyString;
                    }
                    return value.ToString();
                } else {
                    return timeLineValueListItem.Text;
                }
            } else if (JNST.b(value)) {
                return field.GroupEmptyString;
            } else {
                return value.ToString();
            }
        }

        /// <summary>
        /// Walks the grouped row tree recursively, threading position through every call and
        /// returning the value left after the whole subtree. A collection that has a Group yields
        /// one group row per visible JanusRow, which is added through wx.a before its children are
        /// processed. A collection with no Group is handed to overload a, with the parent's group
        /// Index as the start index when one exists and 0 otherwise.
        /// </summary>
        private int BuildRows(Graphics graphics, JanusRowCollection rows, JNSAJ parentRow, int position)
        {
            if (rows.Group == null) {
                if (parentRow.a() != null && parentRow.a().Group != null) {
                    position = a(rows, graphics, parentRow, parentRow.a().Group.Index, position);
                } else {
                    position = a(rows, graphics, parentRow, 0, position);
                }
            } else {
                foreach (JanusRow janusRow in ((IEnumerable)rows)) {
                    // Invisible rows are skipped together with their entire subtree, so none of
                    // their descendants get rows.
                    if (janusRow.Visible) {
                        JNSAJ groupRow = new JNSAJ(RowType.Group, janusRow, parentRow);
                        // The index comes from the collection's Group rather than from the row, so
                        // every sibling at this level receives the same value.
                        groupRow.c(rows.Group.Index);
                        wx.a(groupRow);
                        // The new group row becomes the parent for the recursion, so child rows
                        // nest under it.
                        position = BuildRows(graphics, janusRow.Rows, groupRow, position);
                    }
                }
            }

            return position;
        }

        /// <summary>
        /// True when start lies in the closed range [xl, xm], or when the span overlaps the open
        /// range (xl, xm). Example with xl=10 and xm=20: span 5..15 passes the second test; span
        /// 5..10 fails both, because end &gt; xl is false; span 20..25 passes the first test,
        /// because start &lt;= xm.
        /// </summary>
        private bool IsInVisibleRange(double start, double end)
        {
            return (start >= xl && start <= xm) || (end > xl && start < xm);
        }

        /// <summary>
        /// Maps item time values to pixels using x = ClientRectangle.Left + (time - xl) * tk, and
        /// width = (akn - ako) * tk. Items in xb that pass IsInVisibleRange are placed and
        /// collected into xa. Items in yg are placed the same way but are not range-filtered and
        /// are not added to xa. Example: Left=0, xl=100, tk=2, ako=110, akn=130 gives left=20 and
        /// width=40.
        /// </summary>
        private void LayoutItems()
        {
            // Returning here happens before xa is rebuilt, so xa keeps whatever it held from an
            // earlier call.
            if (xb == null) {
                return;
            }

            // A fresh list on each pass means xa only ever holds the items placed in this call.
            xa = new ArrayList();
            foreach (TimeLineItem item in xb) {
                if (IsInVisibleRange(item.ako, item.akn)) {
                    // The item's row is found by indexing vr with item.c(); a null entry skips the
                    // item.
                    JNSAJ row = (JNSAJ)vr[item.c()];
                    if (row == null) {
                        continue;
                    }

                    // Items whose row has an empty a() rectangle get no geometry and stay out of
                    // xa.
                    if (row.a().IsEmpty) {
                        continue;
                    }

                    float left = ClientRectangle.Left + (float)((item.ako - xl) * tk);
                    // Top is the row's Y plus 1, shifted by item.d() steps of RowHeight - 1.
                    // Example: Y=40, RowHeight=20, d()=2 gives 41 + 38 = 79, and the height is
                    // RowHeight - 2 = 18.
                    float top = (float)(row.a().Y + 1);
                    top += item.d() * (RowHeight - 1);
                    item.akt = new RectangleF(left, top, (float)((item.akn - item.ako) * tk),
                        RowHeight - 2);
                    // These two values are scaled by tk with no xl offset, so they come out as
                    // pixel lengths rather than positions.
                    item.g = item.f * tk;
                    item.akq = item.akr * tk;
                    // akp and h go through the same position formula as the start time, and each
                    // is paired with ItemsDurationBarHeight.
                    item.a(ClientRectangle.Left + (float)((item.akp - xl) * tk), ItemsDurationBarHeight);
                    item.b(ClientRectangle.Left + (float)((item.h - xl) * tk), ItemsDurationBarHeight);
                    xa.Add(item);
                }
            }

            if (yg == null) {
                return;
            }

            if (yg.Count <= 0) {
                return;
            }

            // These items are positioned regardless of the visible range, so their rectangles stay
            // current even when off screen.
            foreach (TimeLineItem item2 in yg) {
                // An index outside vr skips the item instead of throwing.
                if (item2.c() < 0 || item2.c() >= vr.Count) {
                    continue;
                }

                JNSAJ row2 = (JNSAJ)vr[item2.c()];
                if (row2 == null) {
                    continue;
                }

                if (row2.a().IsEmpty) {
                    continue;
                }

                float left = ClientRectangle.Left + (float)((item2.ako - xl) * tk);
                float top2 = (float)(row2.a().Y + 1);
                top2 += item2.d() * (RowHeight - 1);
                item2.akt = new RectangleF(left, top2, (float)((item2.akn - item2.ako) * tk),
                    RowHeight - 2);
                item2.g = item2.f * tk;
                item2.akq = item2.akr * tk;
                item2.a(ClientRectangle.Left + (float)((item2.akp - xl) * tk), ItemsDurationBarHeight);
                item2.b(ClientRectangle.Left + (float)((item2.h - xl) * tk), ItemsDurationBarHeight);
            }
        }

        /// <summary>
        /// Binds a data source member to EstimatedEndTime. The setter turns null into "" and
        /// returns when the parsed BindingMemberInfo equals wb. While t() is false, an empty
        /// DataMember is first seeded from BindingPath; then wb is stored, its BindingField is
        /// cached in vy, and U() runs. When t() is true, only wb and vy are stored. Example:
        /// "Orders.DueDate" with an empty DataMember sets DataMember to "Orders" and vy to
        /// "DueDate".
        /// </summary>
        [Description(
             "Specifies the property of the data source to map to the EstimatedEndTime property of the TimeLineItem objects.")]
        [Category("Data")]
        [DefaultValue("")]
        [TypeConverter(typeof(DataSourceFieldsConverter))]
        [Editor(typeof(DataSourceFieldsEditor), typeof(UITypeEditor))]
        public string EstimatedEndTimeMember
        {
            get { return wb.BindingMember; }
            set {
                if (value == null) {
                    value = "";
                }

                BindingMemberInfo bindingMemberInfo = new BindingMemberInfo(value);
                if (bindingMemberInfo.Equals(wb)) {
                    return;
                }

                if (!(t())) {
                    if (DataMember == "") {
                        DataMember = bindingMemberInfo.BindingPath;
                    }

                    wb = bindingMemberInfo;
                    vy = wb.BindingField;
                    U();
                } else {
                    wb = bindingMemberInfo;
                    vy = wb.BindingField;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as EstimatedEndTimeMember, with wc and vv. On the t()-false
        /// path it also calls sr.Refresh(true) when sr exists, which happens before U().
        /// </summary>
        [TypeConverter(typeof(DataSourceFieldsConverter))]
        [Description("Specifies the property of the data source to map to the StartTime property of the TimeLineItem objects.")]
        [Category("Data")]
        [DefaultValue("")]
        [Editor(typeof(DataSourceFieldsEditor), typeof(UITypeEditor))]
        public string StartTimeMember
        {
            get { return wc.BindingMember; }
            set {
                if (value == null) {
                    value = "";
                }

                BindingMemberInfo bindingMemberInfo = new BindingMemberInfo(value);
                if (bindingMemberInfo.Equals(wc)) {
                    return;
                }

                if (!(t())) {
                    if (DataMember == "") {
                        DataMember = bindingMemberInfo.BindingPath;
                    }

                    wc = bindingMemberInfo;
                    vv = wc.BindingField;
                    if (sr != null) {
                        sr.Refresh(true);
                    }

                    U();
                } else {
                    wc = bindingMemberInfo;
                    vv = wc.BindingField;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as StartTimeMember, with wd and vx, including the
        /// sr.Refresh(true) call before U().
        /// </summary>
        [TypeConverter(typeof(DataSourceFieldsConverter))]
        [Description("Specifies the property of the data source to map to the EndTime property of the TimeLineItem objects.")]
        [Category("Data")]
        [DefaultValue("")]
        [Editor(typeof(DataSourceFieldsEditor), typeof(UITypeEditor))]
        public string EndTimeMember
        {
            get { return wd.BindingMember; }
            set {
                if (value == null) {
                    value = "";
                }

                BindingMemberInfo bindingMemberInfo = new BindingMemberInfo(value);
                if (bindingMemberInfo.Equals(wd)) {
                    return;
                }

                if (!(t())) {
                    if (DataMember == "") {
                        DataMember = bindingMemberInfo.BindingPath;
                    }

                    wd = bindingMemberInfo;
                    vx = wd.BindingField;
                    if (sr != null) {
                        sr.Refresh(true);
                    }

                    U();
                } else {
                    wd = bindingMemberInfo;
                    vx = wd.BindingField;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as EstimatedEndTimeMember, with we and vz, and makes no sr
        /// refresh.
        /// </summary>
        [TypeConverter(typeof(DataSourceFieldsConverter))]
        [Description("Specifies the property of the data source to map to the Text property of the TimeLineItem objects.")]
        [Category("Data")]
        [DefaultValue("")]
        [Editor(typeof(DataSourceFieldsEditor), typeof(UITypeEditor))]
        public string TextMember
        {
            get { return we.BindingMember; }
            set {
                if (value == null) {
                    value = "";
                }

                BindingMemberInfo bindingMemberInfo = new BindingMemberInfo(value);
                if (bindingMemberInfo.Equals(we)) {
                    return;
                }

                if (!(t())) {
                    if (DataMember == "") {
                        DataMember = bindingMemberInfo.BindingPath;
                    }

                    we = bindingMemberInfo;
                    vz = we.BindingField;
                    U();
                } else {
                    we = bindingMemberInfo;
                    vz = we.BindingField;
                }
            }
        }

        /// <summary>
        /// Unlike the other member properties, this one stores wf on both paths, caches no field
        /// name and calls neither U() nor any refresh. GetToolTipText reads the value by member
        /// name each time it is asked.
        /// </summary>
        [Description("Specifies the property of the data source to use as tooltip for the item when the ItemToolTip property is set as UseToolTipMember.")]
        [TypeConverter(typeof(DataSourceFieldsConverter))]
        [Category("Data")]
        [DefaultValue("")]
        [Editor(typeof(DataSourceFieldsEditor), typeof(UITypeEditor))]
        public string ToolTipMember
        {
            get { return wf.BindingMember; }
            set {
                if (value == null) {
                    value = "";
                }

                BindingMemberInfo bindingMemberInfo = new BindingMemberInfo(value);
                if (bindingMemberInfo.Equals(wf)) {
                    return;
                }

                if (!(t())) {
                    if (DataMember == "") {
                        DataMember = bindingMemberInfo.BindingPath;
                    }
                }

                wf = bindingMemberInfo;
            }
        }

        [Browsable(false)]
        [Description("Represents the collection of the items contained in the TimeLine control")]
        public TimeLineItemCollection Items
        {
            get { return wg; }
        }

        [Browsable(false)]
        public TimeLineSelectedItemCollection SelectedItems
        {
            get { return wh; }
        }

        /// <summary>
        /// Resolves a style for one area. Areas with no case here, and areas whose own style is
        /// Default, fall back to the control-wide VisualStyle. Example: GroupRowsStyle left at
        /// Default returns VisualStyle.
        /// </summary>
        internal VisualStyle GetVisualStyle(ThemedArea area)
        {
            VisualStyle visualStyle;
            switch (area) {
                case ThemedArea.Border:
                    visualStyle = VisualStyleAreas.ControlBorderStyle;
                    break;
                case ThemedArea.GroupRows:
                    visualStyle = VisualStyleAreas.GroupRowsStyle;
                    break;
                case ThemedArea.LowerTierScale:
                    visualStyle = VisualStyleAreas.BottomTierScaleStyle;
                    break;
                case ThemedArea.DropDownCalendar:
                    visualStyle = VisualStyleAreas.DropDownCalendarStyle;
                    break;
                case ThemedArea.UpperTierScale:
                    visualStyle = VisualStyleAreas.UpperTierScaleStyle;
                    break;
                default:
                    visualStyle = Janus.Windows.TimeLine.VisualStyle.Default;
                    break;
            }

            if (visualStyle == Janus.Windows.TimeLine.VisualStyle.Default) {
                visualStyle = VisualStyle;
            }

            return visualStyle;
        }

        /// <summary>
        /// The selected collection is created on first use when wh is null. Duplicates are not
        /// filtered here.
        /// </summary>
        internal void AddSelectedObject(ITimeLineObject timeLineObject)
        {
            if (wh == null) {
                wh = new TimeLineSelectedItemCollection(this);
            }

            wh.Add(timeLineObject);
        }

        /// <summary>
        /// Acts only when the object is already in wh. It sets the owning Item's akw to false, when
        /// an Item exists, before removing the object.
        /// </summary>
        internal void RemoveSelectedObject(ITimeLineObject timeLineObject)
        {
            if (wh != null && wh.Contains(timeLineObject)) {
                if (timeLineObject.Item != null) {
                    timeLineObject.Item.akw = false;
                }

                wh.Remove(timeLineObject);
            }
        }

        /// <summary>
        /// Does nothing when m() is null or t() is true. Otherwise it rebuilds the table structure
        /// through sr first and only then calls a(EventArgs.Empty), so a() runs against the new
        /// structure.
        /// </summary>
        public void RetrieveFields()
        {
            if (m() == null) {
                return;
            }

            if (t()) {
                return;
            }

            sr.CreateTableStructure(false);
            a(EventArgs.Empty);
        }

        /// <summary>
        /// Returns "" unless a ToolTipMember is set and item.ajq exists. string.Concat on a single
        /// object turns a null value into "".
        /// </summary>
        internal string GetToolTipText(TimeLineItem item)
        {
            if (ToolTipMember.Length > 0) {
                if (item.ajq != null) {
                    return string.Concat(item.ajq.GetValue(ToolTipMember));
                }
            }

            return "";
        }

        /// <summary>
        /// The image key and the image index exclude each other: setting a key resets wj to -1, and
        /// setting an index resets wi to "". Example: setting index 3 and then key "folder" leaves
        /// the index at -1.
        /// </summary>
        [Description(
             "The key accessor for the image in the ImageList that will be the default image displayed in the items..")]
        [Category("Timeline Items")]
        [DefaultValue("")]
        [TypeConverter(typeof(Janus.Windows.TimeLine.Design.ImageKeyConverter))]
        [Editor(typeof(Janus.Windows.TimeLine.Design.ImageKeyEditor), typeof(UITypeEditor))]
        public string DefaultItemsImageKey
        {
            get { return wi; }
            set {
                if (value == null) {
                    value = "";
                }

                if (wi != value) {
                    wi = value;
                    wj = -1;
                    Invalidate();
                }
            }
        }

        [TypeConverter(typeof(Janus.Windows.TimeLine.Design.ImageIndexConverter))]
        [Editor(typeof(Janus.Windows.TimeLine.Design.ImageIndexEditor), typeof(UITypeEditor))]
        [Description("Specifies the default image list index value of the image displayed in the items.")]
        [Category("Timeline Items")]
        [DefaultValue(-1)]
        public int DefaultItemsImageIndex
        {
            get { return wj; }
            set {
                if (wj != value) {
                    wj = value;
                    wi = "";
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Clears ItemsImage on the field being replaced but does not set it on the new field.
        /// </summary>
        internal TimeLineField ItemsImageField
        {
            get { return wk; }
            set {
                if (wk != value) {
                    if (wk != null) {
                        wk.ItemsImage = false;
                    }

                    wk = value;
                    Invalidate();
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeLineFieldCollection Fields
        {
            // Relies on sr being non-null and its RootTable.Fields being a
            // TimeLineFieldCollection.
            get { return (TimeLineFieldCollection)sr.RootTable.Fields; }
        }

        /// <summary>
        /// Checks run in order: an undefined enum value throws InvalidEnumArgumentException, and
        /// Empty throws InvalidOperationException. Empty is refused because the back-color and
        /// fore-color modes fall back to this value when they are Empty, so it must itself resolve
        /// to a concrete mode.
        /// </summary>
        [Category("Appearance")]
        [Description(
             "Determines the default AlphaMode used in format styles with AlphaMode empty.")]
        [DefaultValue(AlphaMode.Opaque)]
        public AlphaMode DefaultAlphaMode
        {
            get { return wl; }
            set {
                if (!Enum.IsDefined(typeof(AlphaMode), value)) {
                    throw new InvalidEnumArgumentException();
                }

                if (value == AlphaMode.Empty) {
                    throw new InvalidOperationException(
                        "The DefaultAlphaMode property could not be set to empty value");
                }

                if (wl != value) {
                    wl = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Empty is allowed here and means "use DefaultAlphaMode", as
        /// GetEffectiveBackColorAlphaMode shows.
        /// </summary>
        [Description(
             "Represents the default BackColorAlphaMode used in format styles with BackColorAlphaMode empty.")]
        [DefaultValue(AlphaMode.Empty)]
        [Category("Appearance")]
        public AlphaMode DefaultBackColorAlphaMode
        {
            get { return wm; }
            set {
                if (!Enum.IsDefined(typeof(AlphaMode), value)) {
                    throw new InvalidEnumArgumentException();
                }

                if (value == wm) {
                    return;
                }

                wm = value;
                Invalidate();
            }
        }

        [Description(
             "Represents the default ForeColorAlphaMode used in format styles with ForeColorAlphaMode empty.")]
        [DefaultValue(AlphaMode.Empty)]
        [Category("Appearance")]
        public AlphaMode DefaultForeColorAlphaMode
        {
            get { return wn; }
            set {
                if (!Enum.IsDefined(typeof(AlphaMode), value)) {
                    throw new InvalidEnumArgumentException();
                }

                if (value == wn) {
                    return;
                }

                wn = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The range is 0 to 255 inclusive. DefaultAlphaLevel uses this value only when
        /// DefaultAlphaMode is UseAlpha.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(255)]
        [Description("Determines the default alpha level used in format styles with Alpha property empty.")]
        public int DefaultAlpha
        {
            get { return wo; }
            set {
                if (value < 0 || value > 255) {
                    throw new ArgumentOutOfRangeException();
                }

                if (wo != value) {
                    wo = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Example: wm=Empty and wl=Transparent gives Transparent; wm=Opaque gives Opaque whatever
        /// wl is.
        /// </summary>
        internal AlphaMode GetEffectiveBackColorAlphaMode()
        {
            if (wm == AlphaMode.Empty) {
                return wl;
            }

            return wm;
        }

        internal AlphaMode GetEffectiveForeColorAlphaMode()
        {
            if (wn == AlphaMode.Empty) {
                return wl;
            }

            return wn;
        }

        /// <summary>
        /// UseAlpha gives DefaultAlpha, Transparent gives 0, and any other mode, Opaque included,
        /// gives 255. Example: UseAlpha with wo=128 gives 128.
        /// </summary>
        internal int DefaultAlphaLevel
        {
            get {
                if (wl == AlphaMode.UseAlpha) {
                    return wo;
                }

                if (wl == AlphaMode.Transparent) {
                    return 0;
                }

                return 255;
            }
        }

        /// <summary>
        /// The range is [0, 1] inclusive. The equality check runs first, and Invalidate(true) also
        /// repaints child controls.
        /// </summary>
        [Description(
             "The default percentage used in format styles with Blend empty. Valid values are from 0 to 1")]
        [Category("Appearance")]
        [DefaultValue(0f)]
        public float DefaultBlend
        {
            get { return wp; }
            set {
                if (!(wp != value)) {
                    return;
                }

                if (value < 0f || value > 1f) {
                    throw new ArgumentOutOfRangeException("Blend",
                        "Value should belong to interval [ 0, 1 ].");
                }

                wp = value;
                Invalidate(true);
            }
        }

        /// <summary>
        /// An empty stored color means the getter reports k().WindowColor when k() exists, and
        /// SystemColors.Window otherwise. ShouldSerializeBlendColor tests wq, so this derived color
        /// is never persisted.
        /// </summary>
        [Description(
             "The color that blends with the BackColor of format styles with Blend greater than 0")]
        [Category("Appearance")]
        public Color BlendColor
        {
            get {
                if (wq.IsEmpty) {
                    if (k() != null) {
                        return k().WindowColor;
                    }

                    return SystemColors.Window;
                }

                return wq;
            }
            set {
                if (wq.Equals(value)) {
                    return;
                }

                wq = value;
                Invalidate(true);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBlendColor()
        {
            BlendColor = Color.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBlendColor()
        {
            return !wq.IsEmpty;
        }

        /// <summary>
        /// A null wr falls back to the control's Font. The setter does not repaint.
        /// </summary>
        [Description("Represents the font used in the tooltip of the items.")]
        [DefaultValue(null)]
        public Font TooltipFont
        {
            get {
                if (wr == null) {
                    return Font;
                }

                return wr;
            }
            set { wr = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetTooltipFont()
        {
            TooltipFont = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTooltipFont()
        {
            return !(wr == null);
        }

        /// <summary>
        /// Row heights depend on the font, so they are recomputed before V() runs.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            CalculateRowHeights();
            V();
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
            // The new BindingContext is cached in ue before Refetch, so the refetch runs against
            // it.
            ue = BindingContext;
            Refetch();
        }

        /// <summary>
        /// Feeds both CalculateRowHeights, where each visible bar adds this value plus 1 to the
        /// item row height, and LayoutItems, where it is passed to every item.
        /// </summary>
        [DefaultValue(7)]
        public int ItemsDurationBarHeight
        {
            get { return ws; }
            set {
                if (ws == value) {
                    return;
                }

                ws = value;
                CalculateRowHeights();
                V();
            }
        }

        /// <summary>
        /// Sets the item row height wu and the group row height wt. Both start from the truncated
        /// font height; an image list raises either one to the image height plus 2; and only wu
        /// grows for each visible duration bar. Example: font 13 gives wu=17 and wt=21; 16-pixel
        /// images raise wu to 18; two bars of height 7 give wu = 18 + 8 + 8 = 34.
        /// </summary>
        private void CalculateRowHeights()
        {
            wu = (int)Font.GetHeight() + 4;
            wt = wu + 4;
            if (am() != null) {
                int imageHeight = am().ImageSize.Height + 2;
                if (imageHeight > wu) {
                    wu = imageHeight;
                }

                if (imageHeight > wt) {
                    wt = imageHeight;
                }
            }

            if (xc) {
                wu += ItemsDurationBarHeight + 1;
            }

            if (xd) {
                wu += ItemsDurationBarHeight + 1;
            }
        }

        /// <summary>
        /// An explicit wv greater than 0 overrides both row kinds. The setter writes wt directly,
        /// and CalculateRowHeights overwrites it on the next font or bar change.
        /// </summary>
        internal int GroupRowHeight
        {
            get {
                if (wv > 0) {
                    return wv;
                }

                return wt;
            }
            set {
                if (wt != value) {
                    wt = value;
                }
            }
        }

        /// <summary>
        /// Any wv of 0 or less means the computed wu is used. ResetRowHeight stores -1, and only
        /// exactly -1 counts as the default for serialization.
        /// </summary>
        [Category("Groups and Filter")]
        [Description("Specifies the height of the rows in the control ")]
        public int RowHeight
        {
            get {
                if (wv > 0) {
                    return wv;
                }

                return wu;
            }
            set {
                if (wv != value) {
                    wv = value;
                    Q();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRowHeight()
        {
            return !(wv == -1);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetRowHeight()
        {
            RowHeight = -1;
        }

        /// <summary>
        /// Rejects an unchanged value, a value above MaxDate, and a date before the lower bound,
        /// which equals ResetMinDate's value of DateTime.MinValue plus one month. After storing,
        /// FirstDate is pushed forward when it lies before the new minimum, and the value goes to
        /// su.i before V() and Q().
        /// </summary>
        [Description("The minimum allowable date.")]
        [TypeConverter(typeof(Janus.Windows.TimeLine.Design.DateTimeConverter))]
        [Editor(typeof(Janus.Windows.TimeLine.Design.DateTimeEditor), typeof(UITypeEditor))]
        [Category("Dates")]
        public DateTime MinDate
        {
            get { return wy; }
            set {
                if (!(wy != value)) {
                    return;
                }

                if (value > wz) {
                    throw new ArgumentOutOfRangeException(
                        "The MinDate property should not be larger than the MaxDate property.");
                }

                if (value.Date < new DateTime(1, 2, 1)) {
                    throw new ArgumentOutOfRangeException(value.ToShortDateString() +
                                                          " is not a valid date for the Minimum property. The Minimum property mus be a value between " +
                                                          new DateTime(1, 2, 1).ToShortDateString() +
                                                          " and " +
                                                          new DateTime(9998, 12, 31).ToShortDateString() + ".");
                }

                wy = value;
                if (wy > FirstDate) {
                    FirstDate = wy;
                }

                su.i(value);
                V();
                Q();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMinDate()
        {
            return !(wy == DateTime.MinValue.Date.AddMonths(1));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetMinDate()
        {
            MinDate = DateTime.MinValue.Date.AddMonths(1);
        }

        /// <summary>
        /// Rejects a value below MinDate, or a date beyond the bound that equals ResetMaxDate's
        /// value. When wz falls before tj, FirstDate snaps to the new maximum. su.h receives the
        /// value itself when it carries a time of day, and the previous day when it is exactly
        /// midnight.
        /// </summary>
        [Description("The maximum allowable date")]
        [Category("Dates")]
        public DateTime MaxDate
        {
            get { return wz; }
            set {
                if (!(wz != value)) {
                    return;
                }

                if (value < wy) {
                    throw new ArgumentOutOfRangeException(
                        "The MaxDate property should not be smaller than the MinDate property.");
                }

                if (value.Date > new DateTime(9998, 12, 31)) {
                    throw new ArgumentOutOfRangeException(value.ToShortDateString() +
                                                          " is not a valid date for the Maximum property. The Maximum property mus be a value between " +
                                                          wy.ToShortDateString() +
                                                          " and " +
                                                          new DateTime(9998, 12, 31).ToShortDateString() + ".");
                }

                wz = value;
                if (wz < tj) {
                    FirstDate = wz;
                }

                if (value.Date != value) {
                    su.h(value);
                } else {
                    su.h(value.AddDays(-1));
                }

                V();
                Q();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetMaxDate()
        {
            MaxDate = DateTime.MaxValue.Date.AddYears(-1);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMaxDate()
        {
            return !(wz == DateTime.MaxValue.Date.AddYears(-1));
        }

        [Description("Specifies if a bar indicating the duration should be displayed on top of the items.")]
        [Category("Timeline Items")]
        [DefaultValue(true)]
        public bool ShowItemsDurationBar
        {
            get { return xc; }
            // The bar adds height to item rows, so row heights are recomputed before Q() and V()
            // run.
            set {
                if (xc == value) {
                    return;
                }

                xc = value;
                CalculateRowHeights();
                Q();
                V();
            }
        }

        [DefaultValue(false)]
        [Category("Timeline Items")]
        [Description("Specifies if a bar indicating the estimated duration should be displayed on top of the items.")]
        public bool ShowItemsEstimatedDurationBar
        {
            get { return xd; }
            // Changes row heights like the duration bar, but only V() follows.
            set {
                if (xd == value) {
                    return;
                }

                xd = value;
                CalculateRowHeights();
                V();
            }
        }

        [DefaultValue(true)]
        [Description("Specifies if the text of the items should be displayed.")]
        [Category("Timeline Items")]
        public bool ShowLabel
        {
            get { return xe; }
            set {
                if (xe == value) {
                    return;
                }

                xe = value;
                V();
            }
        }

        [DefaultValue(ItemLayoutMode.NewRowOnOverlap)]
        [Description("Indicates how the items will be positioned on the rows of the control.")]
        public ItemLayoutMode ItemLayoutMode
        {
            get { return xf; }
            set {
                if (xf == value) {
                    return;
                }

                xf = value;
                V();
            }
        }

        /// <summary>
        /// A negative value turns truncation off in GetItemLabel; 0 or more caps the label at that
        /// many characters.
        /// </summary>
        [Category("Timeline Items")]
        [DefaultValue(-1)]
        [Description("Indicates maximum number of characters displayed in an item.")]
        public int MaximumLabelLength
        {
            get { return xg; }
            set {
                if (xg == value) {
                    return;
                }

                xg = value;
                V();
            }
        }

        /// <summary>
        /// Only stores the flag and triggers no repaint.
        /// </summary>
        [Description("Indicates whether multiselect is allowed")]
        [Category("Behavior")]
        [DefaultValue(true)]
        public bool MultiSelect
        {
            get { return xh; }
            set { xh = value; }
        }

        [Description("Indicates whether week numbers should be displayed in the upper header.")]
        [Category("Timescale")]
        [DefaultValue(false)]
        public bool ShowWeekNumbers
        {
            get { return xi; }
            set {
                if (xi == value) {
                    return;
                }

                xi = value;
                P();
            }
        }

        /// <summary>
        /// P() runs on a change only while week numbers are shown, because the text is not
        /// displayed otherwise.
        /// </summary>
        [Localizable(true)]
        [DefaultValue("Week")]
        [Category("Timescale")]
        [Description(
             "The text used before the week number in the upper header when the ShowWeekNumbers property is set to true.")]
        public string WeekText
        {
            get { return xj; }
            set {
                if (xj == value) {
                    return;
                }

                xj = value;
                if (xi) {
                    P();
                }
            }
        }

        [Description("Indicates the minimum allowed width for the items")]
        [Category("Timeline Items")]
        [DefaultValue(20)]
        public int MinItemWidth
        {
            get { return xk; }
            // The equality check compares the raw value before clamping. So setting 1 when xk is
            // already 2 still clamps to 2, stores it and calls V().
            set {
                if (xk == value) {
                    return;
                }

                if (value < 2) {
                    value = 2;
                }

                xk = value;
                V();
            }
        }

        /// <summary>
        /// Builds vo, the item Text and vp, joined by a fixed separator that is added only next to
        /// a non-empty prefix or suffix. A fixed two-character sequence is then replaced by the
        /// same separator. Finally the label is cut to xg characters plus an ellipsis. Example:
        /// xg=5 and text "Meeting" gives "Meeti…". The cut counts the prefix and separators too.
        /// </summary>
        internal string GetItemLabel(TimeLineItem item)
        {
            string text = "";
            if (vo != string.Empty) {
                text = vo + "⁉";
            }

            text += item.Text;
            if (vp != string.Empty) {
                text = text + "⁉" + vp;
            }

            text = text.Replace("␉␉",
                "⁉");
            // With xg set to 0, any non-empty label collapses to the ellipsis alone.
            if (xg >= 0 && text.Length > xg) {
                text = text.Remove(xg, text.Length - xg) + "…";
            }

            return text;
        }
    }
}
