/*
 * Tracks which item is focused and selected and which group is selected, scrolls an item into
 * view, and paints group headers, items and backgrounds. Setting SelectedItem to an item from
 * another group also sets SelectedGroup. Both raise a cancellable selecting event before they
 * change any state, and both end by invalidating. OnPaint decides whether themed drawing applies,
 * creates dz on first use and calls DrawButtonBarCore. The drawing helpers merge format styles,
 * from control level through groups background down to the group or item, before they draw.
 * SetFocusedItem uses the same item drawing to fill a popup when a small-icons item's text is
 * wider than its bounds.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.ButtonBar.Internal;
using System.Security.Permissions;
using System.Windows.Forms.Design;

namespace Janus.Windows.ButtonBar
{
    /// <summary>
    /// Represents a Control capable of having different views (well-known menu styles) through its Groups and Items.
    /// </summary>
    public partial class ButtonBar : System.Windows.Forms.Control, IFormatStyleOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ISupportVisualStyles, IPersistComponentSettings, IVisualStyleManagerListener
    {
        #region Public properties

        #region FocusedItem

        /// <summary>
        /// Moves focus from the item in focusedItem to the given item. It first demotes the old item's
        /// state, closes any open popup and repaints the old item. It then promotes the new item
        /// and, in small-icons view, may open a popup that shows the item's full text. Passing null
        /// only clears focus, which SelectedGroup relies on when the group changes.
        /// </summary>
        private void SetFocusedItem(ButtonBarItem item)
        {
            // Refocusing the same item is a no-op, so the popup is not rebuilt on every repeated
            // call.
            if (item == focusedItem)
                return;

            if (focusedItem != null)
            {
                // This reads as SelectedFocus || (Selected && bh). A SelectedFocus item always
                // stays Selected. A plain Selected item stays Selected only while bh is true, and
                // every other state drops to Normal.
                if (focusedItem.state == ItemState.SelectedFocus || focusedItem.state == ItemState.Selected && bh)
                    focusedItem.state = ItemState.Selected;
                else focusedItem.state = ItemState.Normal;

                // The popup belongs to the item losing focus, so it is hidden, closed and dropped
                // before focusedItem changes. Otherwise it would stay on screen over the next item.
                if (itemTextPopup != null)
                {
                    itemTextPopup.HidePopup();
                    itemTextPopup.Close();
                    itemTextPopup = null;
                }
                InvalidateItem(focusedItem);
            }

            focusedItem = item;
            // When there is no new item, or the item equals renameTextBox.Tag, the method stops here and
            // leaves that item's state unchanged.
            if (focusedItem == null || focusedItem == renameTextBox.Tag)
                return;

            // This reads as (focusedItem == selectedItem && bh) || focusedItem.state == SelectedFocus. The selected item, or
            // one already marked SelectedFocus, gets SelectedFocus while bh is true and Selected
            // otherwise. Any other item simply gets Focus.
            if (focusedItem == selectedItem && bh || focusedItem.state == ItemState.SelectedFocus)
            {
                if (bh)
                    focusedItem.state = ItemState.SelectedFocus;
                else focusedItem.state = ItemState.Selected;
            }
            else focusedItem.state = ItemState.Focus;

            // Only the small-icons view can show the full-text popup; in any other view the item
            // is just repainted in place.
            if (selectedGroup.View != ButtonBarView.SmallIcons)
            {
                InvalidateItem(focusedItem);
                return;
            }

            // Cleared before the popup is built; EnsureVisible re-measures the items of the
            // selected group whenever itemsMeasured is false.
            itemsMeasured = false;
            // A popup is needed only when the measured text width exceeds the item box. For
            // example, fullWidth 140 in a 100-pixel-wide item opens a 140 by Bounds.Height popup,
            // while fullWidth 90 just repaints the item.
            if (focusedItem.fullWidth <= focusedItem.Bounds.Width)
            {
                InvalidateItem(focusedItem);
                return;
            }

            // The popup window that shows the whole item text needs unmanaged code.
            SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            // The assertion is always undone in the outer finally block, even when building the
            // popup throws.
            permission.Assert();
            try
            {
                try
                {
                    // The popup surface has the full text width and the item's height, and the
                    // item is drawn into it through its Graphics.
                    itemTextPopup = new Janus.Windows.ButtonBar.Internal.ItemTextPopup(focusedItem, focusedItem.fullWidth, focusedItem.Bounds.Height);
                    Graphics g = itemTextPopup.GetGraphics();
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;
                    // ey and the transform both shift drawing by minus the item's location. The
                    // item can therefore be drawn with its normal control coordinates and land at
                    // the popup's origin. For an item at (4, 60), a point at (4, 60) draws at (0,
                    // 0).
                    ey = new Point(-focusedItem.Bounds.X, -focusedItem.Bounds.Y);
                    g.TranslateTransform(-focusedItem.Bounds.X, -focusedItem.Bounds.Y);

                    Rectangle itemRect = new Rectangle(focusedItem.Bounds.X, focusedItem.Bounds.Y, focusedItem.fullWidth, focusedItem.Bounds.Height);
                    // The item's style comes from the control's state styles merged with its
                    // group's state styles. The groups background style is then merged underneath,
                    // so the popup matches what is drawn in place.
                    ButtonBarStateStyles stateStyles = ItemsStateStyles.Merge(focusedItem.Group.ItemsStateStyles);
                    ButtonBarFormatStyle fs = GetItemFormatStyle(focusedItem, stateStyles);
                    ButtonBarFormatStyle groupsStyle = GetBackgroundFormatStyle().Merge(groupsBackgroundFormatStyle);
                    fs = groupsStyle.Merge(fs);
                    // When no level sets a back color, the control background color is used so the
                    // popup is never left unfilled.
                    if (fs.BackColor.IsEmpty)
                        fs.BackColor = GetBackgroundColor();

                    // The background strip keeps the group area's X, Y and height but takes the
                    // popup's full width, so it covers the text that runs past the item box.
                    Rectangle background = new Rectangle(scrollArea.X, scrollArea.Y, itemRect.Width, scrollArea.Height);
                    DrawButtonBarBackground(g, background, fs.GetBrush(background), itemRect);
                    // ap is cleared only while the item is drawn into the popup and is set again
                    // right after.
                    ap = false;
                    DrawListItem(g, focusedItem, itemRect, fs, true);
                    ap = true;
                    fs.Dispose();
                    g.Dispose();

                    // The popup is shown at the item's top-left corner in screen coordinates, so
                    // it overlays the clipped item exactly.
                    Point location = PointToScreen(focusedItem.Bounds.Location);
                    itemTextPopup.Show(location);
                }
                catch
                {
                    // If any step of building or showing the popup fails, the item is just
                    // repainted inside the control instead.
                    InvalidateItem(focusedItem);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        #endregion

        #region SelectedItem

        /// <summary>
        /// Selected item
        /// </summary>
        [Description("The ButtonBarItem object currently selected.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ButtonBarItem SelectedItem
        {
            get { return selectedItem; }
            // Assigning a different item first raises OnSelectingItem. If the change is cancelled,
            // the requested item is reset to Normal and unselected and nothing else changes.
            // Otherwise the old item is cleared, the new one is marked and OnItemSelected is
            // raised. If needed its group is selected, and finally the item is scrolled into view.
            set
            {
                // Assigning the current item again raises no events and does not repaint.
                if (selectedItem != value)
                {
                    ItemCancelEventArgs e = new ItemCancelEventArgs(value);
                    OnSelectingItem(e);
                    if (e.Cancel)
                    {
                        if (value != null)
                        {
                            value.state = ItemState.Normal;
                            value.SetIsSelected(false);
                        }
                        base.Invalidate();
                        return;
                    }

                    if (selectedItem != null)
                    {
                        selectedItem.state = ItemState.Normal;
                        selectedItem.SetIsSelected(false);
                        // The old item's area is inflated by 4 pixels on each side so that its
                        // highlight edges are erased too. Update paints that area at once, before
                        // the new selection is drawn.
                        Invalidate(Rectangle.Inflate(selectedItem.Bounds, 4, 4));
                        Update();
                    }

                    selectedItem = value;
                    if (selectedItem != null)
                    {
                        selectedItem.SetIsSelected(true);
                    }
                    // OnItemSelected is raised after selectedItem changes, even when the new value is null.
                    EventArgs evea = new EventArgs();
                    OnItemSelected(evea);
                    if (selectedItem != null)
                    {
                        // When the item belongs to another group, that group is selected first,
                        // which raises its own cancellable events. Update then paints the new
                        // group before the item is scrolled.
                        if (selectedItem.parentGroup.Group != selectedGroup)
                        {
                            SelectedGroup = selectedItem.parentGroup.Group;
                            Update();
                        }
                        if (bh)
                        {
                            selectedItem.state = ItemState.Selected;
                        }

                        EnsureVisible(selectedItem);
                    }

                    base.Invalidate();
                }
            }
        }

        #endregion

        #region DragMode

        /// <summary>
        /// Gets or sets whether the ButtonBarGroup is automatically moved by dragging the ButtonBarGroup with the mouse.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(DragMode.Automatic)]
        public DragMode DragMode
        {
            get { return dragMode; }
            set { dragMode = value; }
        }
        #endregion
        #endregion

        #region Protected methods
        /// <summary>
        /// The accessibility object is created once on first request and the same instance is
        /// returned afterwards.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            if (accessibilityObject == null)
            {
                accessibilityObject = new ButtonBarAccessibleObject(this);
            }
            return accessibilityObject;
        }
        #endregion

        #region Public methods

        #region EnsureVisible
        /// <summary>
        /// Ensures that the specified ButtonBarItem is visible.
        /// </summary>
        /// <param name="item">The ButtonBarItem for which the visibility is ensured.</param>
        public void EnsureVisible(ButtonBarItem item)
        {
            // Nothing happens when the control or the item is hidden, when the item belongs to
            // another ButtonBar, or when its group is hidden. The item must not be null.
            if (!Visible || !item.Visible || item.ButtonBar != this
                || !item.Group.Visible)
                return;
            Graphics g;
            // Groups are measured on demand when groupsMeasured is false, so layout rectangles exist before
            // any scrolling.
            if (!groupsMeasured)
            {
                g = CreateGraphics();
                MeasureGroups(g);
                g.Dispose();
            }
            // If anchorItem is still null after a synchronous paint, the method gives up without
            // scrolling.
            if (anchorItem == null)
            {
                Update();
                if (anchorItem == null)
                    return;
            }
            // Scrolling works only inside the selected group, so the item's group is selected and
            // painted first.
            if (selectedGroup != item.Group)
            {
                SelectedGroup = item.Group;
                Update();
            }
            // Items are re-measured when itemsMeasured is false, because the scroll loops below compare the
            // item's current Bounds with scrollArea.
            if (!itemsMeasured)
            {
                g = CreateGraphics();
                MeasureItems(g, SelectedGroup);
                g.Dispose();
            }
            if (orientation == ButtonBarOrientation.Horizontal)
            {
                // ensure visible horizontally
                while (item.Bounds.Right > scrollArea.Right && item.Bounds.Left > scrollArea.Left)
                {
                    ScrollNext();
                }
                // ScrollPrev is repeated until the item's near edge is inside scrollArea, and the loop
                // stops as soon as ScrollPrev returns false.
                while (item.Bounds.Left < scrollArea.Left)
                {
                    if (!ScrollPrev())
                    {
                        break;
                    }
                }
            }
            else
            {
                // ensure visible vertically
                while (item.Bottom > scrollArea.Bottom && item.Bounds.Top > scrollArea.Top)
                {
                    ScrollNext();
                }
                while (item.Bounds.Top < scrollArea.Top)
                {
                    if (!ScrollPrev())
                    {
                        break;
                    }
                }
            }
            // Invalidate repaints the control after scrolling, including when no scroll step was
            // taken.
            base.Invalidate();
        }
        #endregion

        #endregion

        #region Public properties

        #region SelectedGroup

        /// <summary>
        /// ButtonBarGroup
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The ButtonBarGroup object currently selected.")]
        public ButtonBarGroup SelectedGroup
        {
            get { return selectedGroup; }
            // Changing the group raises OnSelectingGroup first; dn records whether the last change
            // went through (true) or was cancelled (false).
            set
            {
                if (value != selectedGroup)
                {
                    // Null is accepted only when there are no groups in groups; with groups present, a
                    // null value throws ArgumentNullException before any event is raised.
                    if (value == null && groups.Count > 0)
                        throw new ArgumentNullException();

                    GroupCancelEventArgs e = new GroupCancelEventArgs(value);
                    OnSelectingGroup(e);
                    if (e.Cancel)
                    {
                        dn = false;
                        return;
                    }
                    dn = true;

                    if (selectedGroup != null)
                        selectedGroup.SetIsSelected(false);
                    selectedGroup = value;

                    EventArgs e2 = new EventArgs();
                    // anchorItem is reset and focus is cleared, so state left over from the old group does
                    // not carry into the new one.
                    anchorItem = null;
                    if (selectedGroup != null)
                        selectedGroup.SetIsSelected(true);
                    SetFocusedItem(null);
                    OnGroupSelected(e2);
                    // If the group just selected is hidden, SetGroupVisibility is called for it
                    // with false before the full layout runs.
                    if (selectedGroup != null && !selectedGroup.Visible)
                        SetGroupVisibility(selectedGroup, false);

                    DoLayout(true);
                }
            }
        }
        #endregion

        #region GroupAppearance
        [Description("Determines the appearance of the groups' headers in the ButtonBar.")]
        [Category("Appearance")]
        [DefaultValue(GroupAppearance.Light3D)]
        public GroupAppearance GroupAppearance
        {
            get { return groupAppearance; }
            // The new appearance is passed on to scrollDownPane and scrollUpPane when they exist, and the layout is
            // redone only when the value actually changes.
            set
            {
                if (groupAppearance != value)
                {
                    groupAppearance = value;
                    if (scrollDownPane != null)
                        scrollDownPane.SetGroupAppearance(value);
                    if (scrollUpPane != null)
                        scrollUpPane.SetGroupAppearance(value);
                    DoLayout(false);
                }
            }
        }

        #endregion

        #region BorderStyle
        [DefaultValue(BorderStyle.Light3D)]
        [Category("Appearance")]
        [Description("The ButtonBar's border style.")]
        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            // As with GroupAppearance, the value is passed on to scrollDownPane and scrollUpPane when present, then a
            // layout is run.
            set
            {
                if (borderStyle != value)
                {
                    borderStyle = value;
                    if (scrollDownPane != null)
                        scrollDownPane.SetBorderStyle(value);
                    if (scrollUpPane != null)
                        scrollUpPane.SetBorderStyle(value);
                    DoLayout(false);
                }
            }
        }

        /// <summary>
        /// This is the border style actually used for drawing. None stays None. Any other style
        /// becomes Flat when the border area uses Office rendering, and otherwise the public
        /// BorderStyle is used as is.
        /// </summary>
        internal BorderStyle BorderStyleCore
        {
            get
            {
                if (BorderStyle == BorderStyle.None)
                    return BorderStyle;
                if (HelperFunctions.IsOfficePaintStyle(GetOfficeCompareVisualStyle(ThemedArea.Border)))
                    return BorderStyle.Flat;
                return BorderStyle;
            }
        }
        #endregion

        #region GroupsBackgroundImage, GroupsBackgroundImageMode

        /// <summary>
        /// A background image on the selected group takes precedence over the control's
        /// BackgroundImage. Null means no image is drawn.
        /// </summary>
        private Image GetGroupsBackgroundImage()
        {
            if (selectedGroup != null && selectedGroup.BackgroundImage != null)
                return selectedGroup.BackgroundImage;
            else if (BackgroundImage != null)
            {
                return BackgroundImage;
            }
            return null;
        }

        /// <summary>
        /// The group's draw mode is used only when the group supplies its own image; otherwise the
        /// control-level mode in backgroundImageDrawMode applies.
        /// </summary>
        private ImageDrawMode GetGroupsBackgroundImageDrawMode()
        {
            if (selectedGroup != null && SelectedGroup.BackgroundImage != null)
                return selectedGroup.BackGroundImageDrawMode;
            else return backgroundImageDrawMode;
        }

        #endregion

        #region ShouldApplyVisualStyle, ThemedBackground
        /// <summary>
        /// True only for Office2007 and Office2010; used to choose outer-frame selected headers and
        /// whether OnPaint creates painter.
        /// </summary>
        internal bool ShouldApplyAero(VisualStyle visualStyle)
        {
            if (visualStyle == Janus.Windows.ButtonBar.VisualStyle.Office2010 ||
                visualStyle == Janus.Windows.ButtonBar.VisualStyle.Office2007)
                return true;
            return false;
        }
        /// <summary>
        /// The Office2007, Office2010 and VS2010 styles always use themed drawing for every area.
        /// Any other style uses themed drawing only when ds is true and the area's flag is set in
        /// ThemedAreas.
        /// </summary>
        internal bool ShouldApplyVisualStyle(ThemedArea visualStyleArea)
        {
            VisualStyle visualStyle = GetOfficeCompareVisualStyle(visualStyleArea);
            if (visualStyle == Janus.Windows.ButtonBar.VisualStyle.Office2007 || visualStyle == Janus.Windows.ButtonBar.VisualStyle.Office2010
                ||  visualStyle == Janus.Windows.ButtonBar.VisualStyle.VS2010)
                return true;
            else if (ds && ((ThemedAreas & visualStyleArea) != ThemedArea.None))
                return true;

            return false;
        }

        private bool ThemedBackground
        {
            get { return ds; }
            // OnPaint sets this on every paint, so the change check makes sure a relayout happens
            // only when theming support actually switches.
            set
            {
                if (ds != value)
                {
                    ds = value;
                    DoLayout(false);
                }
            }
        }
        #endregion

        #region DefaultBlend

        /// <summary>
        /// Gets or sets the default percentage of the BlendColor used with the ButtonBarFormatStyle objects.
        /// </summary>
        [Description("Indicates the default percentage of the BlendColor to use with the ButtonBarFormatStyle objects associated with this ButtonBar.")]
        [Category("Appearance")]
        [DefaultValue(0.0f)]
        public float DefaultBlend
        {
            get { return blendFactor; }
            // The value must lie in the closed range 0 to 1; 0.5 is accepted and 1.5 throws. Only
            // a change triggers a repaint.
            set
            {
                if (value < 0f || value > 1f)
                    throw new ArgumentOutOfRangeException();
                if (value != blendFactor)
                {
                    blendFactor = value;
                    base.Invalidate();
                }
            }
        }
        #endregion

        #region Orientation

        [DefaultValue(ButtonBarOrientation.Vertical)]
        [Description("Specifies the orientation of the ButtonBar control.")]
        [Category("Behavior")]
        public ButtonBarOrientation Orientation
        {
            get { return orientation; }
            // A new orientation is passed on to scrollDownPane and scrollUpPane and forces a full layout, because every
            // header and item rectangle depends on the axis.
            set
            {
                if (orientation != value)
                {
                    orientation = value;
                    scrollDownPane.SetOrientation(orientation);
                    scrollUpPane.SetOrientation(orientation);
                    DoLayout(true);
                }
            }
        }

        #endregion

        #endregion

        #region Control Override

        #region OnPaint

        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting an empty clip, or a paint that arrives while du marks one already in
            // progress, falls back to the base paint.
            if (e.ClipRectangle == Rectangle.Empty || du)
            {
                base.OnPaint(e);
                return;
            }

            du = true;


            // Themed background drawing needs at least one themed area and support for it under
            // the current style's rendering mode.
            if (ThemedAreas != ThemedArea.None && ButtonBarPainter.IsVisualStyleSupported(HelperFunctions.IsOfficePaintStyle(VisualStyle)))
                ThemedBackground = true;
            else ThemedBackground = false;

            // painter is created on first need, either for themed drawing or for Office2007 and
            // Office2010 styles, and is kept for later paints.
            if (painter == null)
            {
                if (ds || ShouldApplyAero(VisualStyle))
                    painter = new ButtonBarPainter(VisualStyle, OfficeColorScheme, OfficeCustomColor);
            }

            // ey is reset so normal painting uses control coordinates, unlike the popup, which
            // shifts by the item's position.
            ey = Point.Empty;
            DrawButtonBarCore(e.Graphics, e.ClipRectangle, true);

            // These helpers are released after each paint, so every paint starts without them.
            DisposeShadowedImageHelper();

            DisposeSmallImagesExcludedMask();

            base.OnPaint(e);
            du = false;
        }
        #endregion

        #region OnResize
        protected override void OnResize(EventArgs e)
        {
            // Layout is recomputed for the new size and Update paints at once, so the bar does not
            // show stale rectangles while resizing.
            base.OnResize(e);
            DoLayout(false);
            Update();
        }
        #endregion

        #region OnPaintBackground
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // no se debe llamar al baseclass para evitar que se pinte el fondo por defecto
        }
        #endregion

        #endregion

        #region Internals
        /// <summary>
        /// Draws text for disabled elements. The flat mode uses a gray text brush, taken from the
        /// visual style manager when one is set and from the system GrayText color otherwise. The
        /// other mode draws a raised, two-tone copy.
        /// </summary>
        internal void DrawText(Graphics g,
            ButtonBarFormatStyle fs, string text, Font font, ButtonBarTextFormat format, Rectangle r,
            bool flat, AlphaMode alphaMode)
        {
            if (flat)
            {
                Brush grayBrush;
                if (VisualStyleManager != null)
                    grayBrush = fs.GetTextBrush(VisualStyleManager.GrayTextColor);
                else grayBrush = fs.GetTextBrush(SystemColors.GrayText);
                if (grayBrush != null)
                {
                    format.DrawText(g, text, r, font, grayBrush);
                    grayBrush.Dispose();
                }
            }
            else
            {
                // An empty back color falls back to the control background color, so the lighter
                // and darker shades are always derived from a real color.
                Color backColor = fs.BackColor;
                if (backColor.IsEmpty)
                    backColor = GetBackgroundColor ();
                Brush highlightBrush = HelperFunctions.GetSolidBrush(ControlPaint.LightLight(backColor), alpha, alphaMode);
                Brush darkBrush = HelperFunctions.GetSolidBrush(ControlPaint.Dark(backColor, 0), alpha, this.AlphaMode);
                if (!flat && highlightBrush != null && darkBrush != null)
                {
                    // The light copy is drawn at r and the dark copy one pixel up and left. For r
                    // at (10, 20), the light text is at (10, 20) and the dark text at (9, 19),
                    // which gives an embossed look.
                    format.DrawText(g, text, r, font, highlightBrush);
                    r.Offset(-1, -1);
                    format.DrawText(g, text, r, font, darkBrush);
                    darkBrush.Dispose();
                    highlightBrush.Dispose();
                }
            }
        }

        #endregion

        #region ImageSize

        [Category("Appearance")]
        [Description("Determines the size that images will have when drawing a group or an item in small icons view.")]
        [Localizable(true)]
        public Size SmallImageSize
        {
            get { return smallImageSize; }
            // A change triggers a relayout because item and header sizes depend on the image size.
            set
            {
                if (!smallImageSize.Equals(value))
                {
                    smallImageSize = value;
                    DoLayout(false);
                }
            }
        }

        /// <summary>
        /// Size.Empty counts as the default, so only a non-empty size is written by the designer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSmallImageSize()
        {
            return !smallImageSize.Equals(Size.Empty);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetSmallImageSize()
        {
            // Going through the property setter means a reset also triggers the relayout.
            SmallImageSize = Size.Empty;
        }



        [Category("Appearance")]
        [Description("Determines the size that images will have when drawing an item in large icons view.")]
        [Localizable(true)]
        public Size LargeImageSize
        {
            get { return largeImageSize; }
            set
            {
                if (!largeImageSize.Equals(value))
                {
                    largeImageSize = value;
                    DoLayout(false);
                }
            }
        }

        /// <summary>
        /// As with the small size, Size.Empty is the default that is not serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLargeImageSize()
        {
            return !largeImageSize.Equals(Size.Empty);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetLargeImageSize()
        {
            LargeImageSize = Size.Empty;
        }
        #endregion

        #region OnDrawButtonBarArea
        /// <summary>
        /// Lets internal helpers raise the DrawButtonBarArea event through the control's
        /// OnDrawButtonBarArea method.
        /// </summary>
        internal void OnDrawButtonBarAreaInternal(DrawButtonBarAreaEventArgs e)
        {
            OnDrawButtonBarArea(e);
        }
        #endregion

        #region StyleInformation
        /// <summary>
        /// Picks the merged format style for an area. Group headers get their header style. Items
        /// get itemsStateStyles merged with their group's item state styles, then resolved for the item's state.
        /// Any other area gets groupsBackgroundFormatStyle merged with the group's background style when item is a group,
        /// and otherwise the plain background style.
        /// </summary>
        private ButtonBarFormatStyle GetButtonBarStyleInformation(ButtonBarArea buttonBarArea, object item)
        {
            if (buttonBarArea == ButtonBarArea.GroupHeader)
            {
                // The cast requires a ButtonBarGroup for header requests and throws
                // InvalidCastException for any other object.
                ButtonBarGroup bbGroup = (ButtonBarGroup)item;

                return this.GetGroupHeaderFormatStyle (bbGroup);
            }
            else if (buttonBarArea == ButtonBarArea.Item)
            {
                ButtonBarItem bbItem = (ButtonBarItem)item;
                ButtonBarGroup bbGroup = bbItem.Group;
                ButtonBarStateStyles bbsts = itemsStateStyles.Merge(bbGroup.ItemsStateStyles);

                return GetItemFormatStyle(bbItem, bbsts);
            }
            else
            {
                ButtonBarGroup group = item as ButtonBarGroup;
                // Pintamos el background del grupo actual.
                if (group != null)
                    return groupsBackgroundFormatStyle.Merge(group.BackgroundFormatStyle);
            }

            return GetBackgroundFormatStyle();
        }

        /// <summary>
        /// Each brush is sized to the bounds of the area it fills. The background and group
        /// background use scrollArea, headers use the group's Bounds and items use the item's Bounds, so
        /// gradients start and end at that element's edges.
        /// </summary>
        internal Brush GetButtonBarBrush(ButtonBarArea buttonBarArea, object item)
        {
            if (buttonBarArea == ButtonBarArea.Background)
            {
                // The background brush merges the groups background style groupsBackgroundFormatStyle over the control
                // background style, the same merge the popup uses.
                ButtonBarFormatStyle fsGroup = GetBackgroundFormatStyle().Merge(groupsBackgroundFormatStyle);
                return fsGroup.GetBrush(scrollArea);
            }

            if (buttonBarArea == ButtonBarArea.GroupHeader)
            {
                ButtonBarFormatStyle fs = GetButtonBarStyleInformation(buttonBarArea, item);
                ButtonBarGroup bbGroup = item as ButtonBarGroup;
                if (fs != null)
                    return fs.GetBoundsBrush(bbGroup.Bounds);
            }
            else if (buttonBarArea == ButtonBarArea.Item)
            {
                ButtonBarItem bbItem;
                ButtonBarFormatStyle fs;
                bbItem = (ButtonBarItem)item;
                fs = GetButtonBarStyleInformation(buttonBarArea, item);
                return fs.GetBoundsBrush(bbItem.Bounds);
            }
            else
            {
                ButtonBarFormatStyle fs = GetButtonBarStyleInformation(buttonBarArea, item);
                return fs.GetBoundsBrush(scrollArea);
            }
            return null;
        }

        /// <summary>
        /// Only the Background area is guaranteed a real color; other areas return the style's
        /// BackColor, which may be empty.
        /// </summary>
        internal Color GetButtonBarBackColor(ButtonBarArea buttonBarArea, object item)
        {
            if (buttonBarArea == ButtonBarArea.Background)
            {
                return GetBackgroundColor();
            }
            ButtonBarFormatStyle fs = GetButtonBarStyleInformation(buttonBarArea, item);
            return fs.BackColor;
        }

        internal Brush GetButtonBarTextBrush(ButtonBarArea buttonBarArea, object item)
        {
            ButtonBarFormatStyle fs = GetButtonBarStyleInformation(buttonBarArea, item);
            return fs.GetTextBrush(GetForeColor());
        }

        internal Color GetButtonBarTextColor(ButtonBarArea buttonBarArea, object item)
        {
            ButtonBarFormatStyle fs = GetButtonBarStyleInformation(buttonBarArea, item);
            return fs.GetTextColor(GetForeColor());
        }
        #endregion

        #region VisualStyles

        /// <summary>
        /// Draws one area on the given Graphics. Background repaints the whole client area through
        /// DrawButtonBarCore, headers and items use the style from GetButtonBarStyleInformation,
        /// and each style created here is disposed after use.
        /// </summary>
        internal void DrawElement(Graphics g, ButtonBarArea buttonBarArea, object item)
        {
            if (buttonBarArea == ButtonBarArea.Background)
            {
                this.DrawButtonBarCore(g, ClientRectangle, false);
                return;
            }
            if (buttonBarArea == ButtonBarArea.GroupHeader)
            {
                ButtonBarGroup group = item as ButtonBarGroup;
                
                ButtonBarFormatStyle bbfs = GetButtonBarStyleInformation(buttonBarArea, item);
                DrawGroupHeader(g, group, group.Bounds, bbfs, false);

                bbfs.Dispose();
                return;
            }
            ButtonBarFormatStyle fs = GetButtonBarStyleInformation(buttonBarArea, item);
            if (buttonBarArea == ButtonBarArea.GroupBackground)
            {
                // The group background is clipped to scrollArea, and the caller's clip region is put back
                // afterwards.
                System.Drawing.Region oldClipRegion = g.Clip;
                System.Drawing.Region roundedClipRegion = new Region(scrollArea);
                g.Clip = roundedClipRegion;
                // When en is set, the painted area is stretched along the orientation to the far
                // edge of bn. For example, with scrollArea from Top 30 to height 200 and bn.Bottom 300,
                // the vertical height becomes 270.
                if (en)
                {
                    System.Drawing.Rectangle clientRectangle2 = scrollArea;
                    if (orientation == ButtonBarOrientation.Horizontal)
                    {
                        clientRectangle2.Width = bn.Right - scrollArea.Left;
                    }
                    else
                    {
                        clientRectangle2.Height = bn.Bottom - scrollArea.Top;
                    }
                    roundedClipRegion.Dispose();
                    roundedClipRegion = new Region(clientRectangle2);
                    g.Clip = roundedClipRegion;
                    DrawButtonBarBackground(g, clientRectangle2, fs.GetBrush(clientRectangle2), scrollArea);
                }
                else
                {
                    DrawButtonBarBackground(g, scrollArea, fs.GetBrush(scrollArea), scrollArea);
                }
                g.Clip = oldClipRegion;
                if (roundedClipRegion != null)
                {
                    roundedClipRegion.Dispose();
                    roundedClipRegion = null;
                }
            }
            else
            {
                ButtonBarItem buttonBarItem = item as ButtonBarItem;
                if (buttonBarItem != null)
                {
                    ButtonBarGroup group = buttonBarItem.Group;
                    // Items are drawn according to their group's view: small-icons groups use the
                    // list item drawing with the item's bounds, and other views use DrawItem.
                    if (group.View == ButtonBarView.SmallIcons)
                        DrawListItem(g, buttonBarItem, buttonBarItem.Bounds, fs, false);
                    else DrawItem(g, buttonBarItem, fs, false);
                }
            }
            fs.Dispose();
        }

        /// <summary>
        /// Paints one group header: background and borders, then the icon, then the text. The text
        /// rectangle starts 2 pixels inside r and loses 2 more pixels on the left. For r = (0, 0,
        /// 100, 30) this gives rect = (4, 2, 94, 26), which the icon placement below narrows
        /// further.
        /// </summary>
        private void DrawGroupHeader(Graphics g, ButtonBarGroup group, Rectangle r, ButtonBarFormatStyle format, bool drawMustFocus)
        {
            VisualStyle visualStyleCompare = GetOfficeCompareVisualStyle(ThemedArea.Groups);
            Rectangle rect = r;
            rect = Rectangle.Inflate(rect, -2, -2);

            bool outerFrame = false;
            rect.X += 2;
            rect.Width -= 2;
            bool horizontal = false;
            if (orientation == ButtonBarOrientation.Horizontal)
                horizontal = true;

            bool pressed = false;
            bool enabled = group.Enabled && Enabled;

            float angle = 90.0f;

            GroupAppearance groupAppareance = groupAppearance;
            Rectangle imageRect = Rectangle.Empty;

            // A hovered or focused header is drawn pressed; with non-Office rendering its Light3D
            // look becomes Standard while pressed.
            if (group.state == ItemState.Focus)
            {
                pressed = true;
                if (groupAppearance == GroupAppearance.Light3D && !HelperFunctions.IsOfficePaintStyle(visualStyleCompare))
                    groupAppareance = GroupAppearance.Standard;
            }
            else if (group.state == ItemState.Selected
                     || group.state == ItemState.SelectedFocus)
            {
                // A selected header gets an outer frame under non-Office rendering or under
                // Office2007 and Office2010. Under other Office rendering it is drawn pressed
                // instead.
                if (!HelperFunctions.IsOfficePaintStyle(visualStyleCompare))
                    outerFrame = true;
                else if(ShouldApplyAero(visualStyleCompare))
                    outerFrame = true;
                else
                    pressed = true;
            }

            #region Draw header

            skinShadows.BackColor = format.BackColor;

            #region --Borders--
            BorderFlags borderFlags = BorderFlags.None;
            // This reads as (!pressed && PopUp) || Flat || Office rendering. Only these cases
            // compute individual edges; all others draw all four borders.
            if (!pressed && groupAppareance == GroupAppearance.PopUp
                || groupAppareance == GroupAppearance.Flat ||
                HelperFunctions.IsOfficePaintStyle(visualStyleCompare))
            {
                if (orientation == ButtonBarOrientation.Vertical)
                {
                    // In vertical orientation, the top and left edges are drawn where the control
                    // itself has no border. A top edge is also drawn when the header starts
                    // exactly at scrollArea.Bottom.
                    if (group.GroupIndex == 0 &&
                        BorderStyleCore == BorderStyle.None)
                        borderFlags |= BorderFlags.Top;
                    if (BorderStyleCore == BorderStyle.None)
                        borderFlags |= BorderFlags.Left;
                    if (r.Top == scrollArea.Bottom)
                        borderFlags |= BorderFlags.Top;
                    // This reduces to: draw the bottom edge unless the header touches bn's bottom
                    // while the border is Flat, which stops two edges from doubling against the
                    // control border.
                    if ((BorderStyleCore != BorderStyle.Flat && r.Bottom == bn.Bottom)
                        || r.Bottom != bn.Bottom)
                        borderFlags |= BorderFlags.Bottom;
                    // The right edge is skipped only when the header touches bn's right side and
                    // either the border is Flat or Office rendering is used.
                    if ((r.Right != bn.Right ||
                         (BorderStyleCore != BorderStyle.Flat &&
                          !HelperFunctions.IsOfficePaintStyle(visualStyleCompare))))
                        borderFlags |= BorderFlags.Right;
                }
                else
                {
                    // Horizontal orientation applies the same rules with the axes swapped. Left
                    // edges stand in for top edges, right edges for bottom edges, and a top edge
                    // is added when the control has no border.
                    if (group.GroupIndex == 0 &&
                        BorderStyleCore == BorderStyle.None)
                        borderFlags |= BorderFlags.Left;
                    if (BorderStyleCore == BorderStyle.None)
                        borderFlags |= BorderFlags.Bottom;
                    if (r.Left == scrollArea.Right)
                        borderFlags |= BorderFlags.Left;
                    if ((BorderStyleCore != BorderStyle.Flat && r.Right == bn.Right) ||
                        r.Right != bn.Right)
                        borderFlags |= BorderFlags.Right;
                    if (r.Top == bn.Top && this.BorderStyle == BorderStyle.None)
                        borderFlags |= BorderFlags.Top;
                }
                // The background is painted by skinShadows only without themed drawing. Office rendering
                // always asks skinShadows for the Flat appearance, whatever GroupAppearance is set to.
                if (!ShouldApplyVisualStyle(ThemedArea.Groups))
                {
                    if (HelperFunctions.IsOfficePaintStyle(visualStyleCompare))
                        skinShadows.DrawGroupBackground(g, r, pressed, outerFrame, GroupAppearance.Flat, borderFlags, format);
                    else skinShadows.DrawGroupBackground(g, r, pressed, outerFrame, groupAppareance, borderFlags, format);
                }
            }
            else
            {
                borderFlags = BorderFlags.All;
                if (!ShouldApplyVisualStyle(ThemedArea.Groups))
                    skinShadows.DrawGroupBackground(g, r, pressed, outerFrame, groupAppareance, borderFlags, format);
            }
            #endregion

            #endregion

            #region Draw icon

            // Icon placement starts from the centered position. For a 16 by 16 image in r = (0, 0,
            // 100, 30), topIcon is (30 - 16) / 2 = 7.
            Image icon = SmallImage(group);
            if (icon != null || group.Icon != null)
            {
                Size size = GetImageSize(group);
                int imageHeight = size.Height;
                int imageWidth = size.Width;
                int topIcon = (r.Height - imageHeight) / 2 + r.Top;
                int leftIcon = (r.Width - imageWidth) / 2 + r.Left;

                if (group.ImageAlignment == Alignment.Near)
                {
                    if (!horizontal)
                    {
                        // A near icon on a vertical bar sits 5 pixels from the left, and the text
                        // starts 4 pixels after it. With the numbers above, imageRect is (5, 7,
                        // 16, 16), rect.X becomes 25 and rect.Width drops from 94 to 69.
                        imageRect = new Rectangle(r.Left + 5, topIcon, imageWidth, imageHeight);
                        rect.X = imageRect.Right + 4;
                        rect.Width -= (imageRect.Width + 9);
                    }
                    else
                    {
                        // On a horizontal bar a near icon sits at the top, centered across, and
                        // the text is moved below it with 4 pixels of space.
                        imageRect = new Rectangle(leftIcon, r.Top + 4, imageWidth, imageHeight);
                        rect.Y = imageRect.Bottom + 4;
                        rect.Height -= (imageRect.Height + 8);
                    }
                }
                else
                    if (group.ImageAlignment == Alignment.Far)
                    {
                        if (!horizontal)
                        {
                            imageRect = new Rectangle(r.Right - imageWidth - 5, topIcon, imageWidth, imageHeight);
                            rect.Width -= (imageRect.Width + 9);
                        }
                        else
                        {
                            // A far icon on a horizontal bar sits 4 pixels above the bottom.
                            // Far-aligned text first ends 4 pixels above the icon, then is reduced
                            // again by the icon height plus 8.
                            imageRect = new Rectangle(leftIcon, r.Bottom - imageHeight - 4, imageWidth, imageHeight);
                            if (group.TextAlignment == Alignment.Far)
                                rect.Height = imageRect.Top - 4;
                            rect.Height -= (imageRect.Height + 8);
                        }
                    }
                    else
                    {
                        imageRect = new Rectangle(leftIcon, topIcon, imageWidth, imageHeight);
                    }

                // A selected header drawn with an outer frame moves its icon and text one pixel
                // right and down.
                if (outerFrame)
                {
                    imageRect.Offset(1, 1);
                    rect.Offset(1, 1);
                }

                // Without themed drawing the icon is drawn here; with themed drawing painter.DrawGroup
                // draws it along with the text.
                if (!ShouldApplyVisualStyle(ThemedArea.Groups))
                {
                    // A value of -1 from GetExcludedIndexColor makes the method get the index from
                    // GetExcludedIndexColorFromBrush instead.
                    int icolor = GetExcludedIndexColor(group);
                    if (icolor == -1) // to draw Blend colors.
                        icolor = GetExcludedIndexColorFromBrush(group);
                    HelperFunctions.DrawIcon(g, group.Icon, icon, icolor, smallImageList, enabled, imageRect, format.BackColor);
                }
            }

            #endregion

            ButtonBarTextFormat sf = new ButtonBarTextFormat(!UseCompatibleTextRendering);

            #region --Alignment--

            sf.EndEllipsis = co;
            // TextAlignment sets the line alignment (Near, Far or Center), while the other axis is
            // always centered and trimmed with an ellipsis.
            if (group.TextAlignment == Alignment.Near)
                sf.LineAlignment = StringAlignment.Near;
            else if (group.TextAlignment == Alignment.Far)
                sf.LineAlignment = StringAlignment.Far;
            else sf.LineAlignment = StringAlignment.Center;

            sf.Alignment = StringAlignment.Center;

            sf.Trimming = StringTrimming.EllipsisCharacter;

            if (horizontal)
            {
                // Horizontal bars use angle 0, and vertical bars keep 90. The angle is passed to
                // painter.DrawGroup.
                angle = 0.0f;
                // In horizontal orientation without themed drawing, the text is drawn here through
                // the overload that takes the group, and the method returns early. The format is
                // restored before leaving.
                if (drawMustFocus)
                {
                    sf.ShowLineFocus = true;
                    if (!ShouldApplyVisualStyle(ThemedArea.Groups))
                    {
                        DrawText(g, group, rect, sf, format);
                        sf.Restore();
                        return;
                    }
                }
            }
            Font f = format.GetFont(Font);

            if (ShouldApplyVisualStyle(ThemedArea.Groups))
            {
                if (painter == null)
                    painter = new ButtonBarPainter(VisualStyle, OfficeColorScheme, OfficeCustomColor);

                painter.DrawGroup(g, r, imageRect, rect, f, group.Text, pressed, outerFrame, icon, group.Icon, enabled, sf, format.GetTextBrush(GetForeColor()), angle, drawMustFocus, visualStyleCompare, borderFlags);

                // With themed drawing, a disabled header also gets the embossed or gray text one
                // pixel down and right, but only when drawMustFocus is true.
                if (!enabled)
                {
                    if (drawMustFocus)
                    {
                        rect.Offset(1, 1);
                        DrawText(g, format, group.Text, f, sf, rect, false, format.ForeColorAlphaMode);
                    }
                }
            }
            else
            if (drawMustFocus)
            {
                if (enabled)
                {
                    sf.DrawText(g, group.Text, rect, f, format.GetTextColor(GetForeColor()));
                }
                else
                {
                    rect.Offset(1, 1);
                    bool isFlat = false;
                    if (groupAppearance == GroupAppearance.Flat)
                        isFlat = true;
                    DrawText(g, format, group.Text, f, sf, rect, isFlat, format.ForeColorAlphaMode);
                }
            }
            sf.Restore();
            #endregion
        }

        /// <summary>
        /// Repaints one item at once when a group is selected. Large-icons items also invalidate
        /// their label bounds, because the label lies outside the item box.
        /// </summary>
        private void InvalidateItem(ButtonBarItem item)
        {
            if (selectedGroup != null)
            {
                Invalidate(item.Bounds);
                if (selectedGroup.View == ButtonBarView.LargeIcons)
                    Invalidate(item.LabelBounds);
                Update();
            }
        }
        #endregion

        #region Shadow On Hover

        [Category("Behavior")]
        [Description("Indicates whether the image of the items should be painted with a shadow when the mouse hovers over them.")]
        [DefaultValue(false)]
        public bool ShadowOnHover
        {
            get { return ea; }
            // Only stores the flag; changing it does not trigger a repaint.
            set
            {
                if (value != ea)
                {
                    ea = value;
                }
            }
        }
        #endregion

        #region IJanusXmlLayoutsSupport Members

        public ButtonBarLayout FindLayout(string key)
        {
            return FindLayout(Layouts, key);
        }

        /// <summary>
        /// Searches depth first. Each layout is compared before its child layouts, and the first
        /// match in collection order wins. Keys are compared ignoring case with the invariant
        /// culture, so "Main" matches "MAIN". Null is returned when nothing matches.
        /// </summary>
        private ButtonBarLayout FindLayout(ButtonBarLayoutCollection layouts, string key)
        {
            foreach (ButtonBarLayout layout in layouts)
            {
                if (String.Compare(layout.Key, key, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    return layout;
                ButtonBarLayout cLayout = FindLayout(layout.ChildLayouts, key);
                if (cLayout != null)
                    return cLayout;
            }
            return null;
        }


        #endregion

        #region --Test
        /// <summary>
        /// With themed drawing the brush argument is ignored. Otherwise the background, groups
        /// background and selected group styles are merged in that order, and nothing is drawn
        /// while no group is selected.
        /// </summary>
        internal void DrawButtonBarBackgroundImage(Graphics g, Rectangle background, Rectangle entireWindowRelativeToControl)
        {
            if (ShouldApplyVisualStyle(ThemedArea.Background))
            {
                DrawButtonBarBackground(g, background, null, entireWindowRelativeToControl);
            }
            else {
                if (selectedGroup != null)
                {
                    ButtonBarFormatStyle owner = GetBackgroundFormatStyle();
                    ButtonBarFormatStyle fsAppearanceGroups = owner.Merge(GroupsBackgroundFormatStyle);
                    ButtonBarFormatStyle fs = fsAppearanceGroups.Merge(SelectedGroup.BackgroundFormatStyle);
                    DrawButtonBarBackground(g, background, fs.GetBrush(background), entireWindowRelativeToControl);
                }
            }
        }

        /// <summary>
        /// Fills only the part of background that overlaps entireWindowRelativeToControl, and
        /// returns when there is no overlap. The themed brush is built over bn, so a gradient spans
        /// the whole bar even when only part of it is painted.
        /// </summary>
        private void DrawButtonBarBackground(Graphics g,
            Rectangle background, Brush backgroundBrush, Rectangle entireWindowRelativeToControl)
        {
            if (ShouldApplyVisualStyle(ThemedArea.Background))
            {
                Rectangle intersection = System.Drawing.Rectangle.Intersect(entireWindowRelativeToControl, background);
                if (intersection.Width == 0 || intersection.Height == 0)
                    return;
                if (painter == null)
                    painter = new ButtonBarPainter(VisualStyle, OfficeColorScheme, OfficeCustomColor);
                VisualStyle visualStyleCompare = GetOfficeCompareVisualStyle(ThemedArea.Background);
                float angle = 0.0f;
                // Vertical bars use a 0 degree gradient and horizontal bars use 90 degrees.
                if (orientation == ButtonBarOrientation.Horizontal)
                    angle = 90.0f;
                Brush visualStyleBackBrush = painter.GetBrush(bn, visualStyleCompare, angle);
                if (visualStyleBackBrush != null)
                {
                    g.FillRectangle(visualStyleBackBrush, intersection);
                    visualStyleBackBrush.Dispose();
                    visualStyleBackBrush = null;
                }
                return;
            }
            else
            {
                Rectangle intersection = System.Drawing.Rectangle.Intersect(entireWindowRelativeToControl, background);
                if (intersection.Width == 0 || intersection.Height == 0)
                    return;
                // A null brush skips the fill, but a background image is still drawn over the
                // overlap.
                if (backgroundBrush != null)
                {
                    g.FillRectangle(backgroundBrush, intersection);
                }
                Image image = GetGroupsBackgroundImage();
                ImageDrawMode drawMode = GetGroupsBackgroundImageDrawMode();
                if (image != null)
                {
                    // Only the Centered, Stretched and Tiled modes draw the image. Each receives
                    // the full background rectangle for placement and the overlap for clipping,
                    // and any other mode draws no image.
                    switch (drawMode)
                    {
                        case ImageDrawMode.Centered:
                            DrawImageCentered(g, image, background, intersection);
                            break;

                        case ImageDrawMode.Stretched:
                            DrawImageStretched(g, image, background, intersection);
                            break;

                        case ImageDrawMode.Tile:
                            DrawImageTiled(g, image, background, intersection);
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
