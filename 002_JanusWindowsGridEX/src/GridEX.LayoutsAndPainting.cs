/*
 * Manages the grid's layouts, data binding, painting, scrolling and row styling. A layout assigned
 * through CurrentLayout takes ownership of the grid and, unless axf is set, is applied by
 * _UpdateCurrentLayout. That method loads the layout's binding and stored settings, then refreshes
 * card widths and scroll bars. _ResetDataSource clears the cached row collections, builds a new
 * JNSAX over axg and chooses the current row again. Painting runs from OnPaint through
 * _PrepareRenderInfo and Paint to PaintContents, while PopulateGraphicBuffer lays out table, card
 * or single card views. Redraw clears ayb; scroll setters lay out again while ayb is false, and
 * PrepareRow applies format and group conditions once per row unless restyling is forced.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// Data grid for the Microsoft .NET Framework.
    /// </summary>
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, Janus.Windows.Common.IJanusControl, ITextBoxOwner
    {
        // Methods
        /// <summary>
        /// Resets <see cref="GridEX" />'s layout.
        /// </summary>
        public void Reset()
        {
            // An empty reader with PersistenceMode.All resets every persisted part; the data
            // source and member are then detached, and Redraw marks the layout stale for the next
            // paint.
            JanusLayoutReader json = new JanusLayoutReader();
            this.LoadLayoutData(json, PersistenceMode.All);
            this.SetDataBinding(null, "");
            this.Redraw();
        }

        /// <summary>
        /// Gets or sets the GridEXLayout currently applied to the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false), DefaultValue(null)]
        public GridEXLayout CurrentLayout
        {
            get { return this.axq; }
            set
            {
                // A layout must already report this grid as its owner; layouts from another grid
                // are rejected before any data is committed.
                if (value != null && value.GetOwner() != this)
                    throw new InvalidOperationException("Invalid layout.");
                // IsLoadable is checked before UpdateData, so a rejected layout leaves pending
                // edits untouched.
                if (value != null && !value.IsLoadable())
                    throw new InvalidOperationException("Invalid operation when the underlying object cannot be cloned. Assign 'DataSource' and 'DataMember' properties to GridEXLayout with this instance.");
                // If committing pending edits fails, DataChanged is cleared so the switch
                // continues instead of stopping on the failed edit.
                if (!this.UpdateData())
                    this.DataChanged = false;
                if (this.axq != value)
                {
                    // Handlers of OnCurrentLayoutChanging can cancel; axq then stays as it was,
                    // although the edits were already committed above.
                    CancelEventArgs e = new CancelEventArgs(false);
                    this.OnCurrentLayoutChanging(e);
                    if (e.Cancel)
                        return;
                    // The outgoing layout loses its owner and active flag before the new one is
                    // attached, so through this setter only one layout is owned at a time.
                    if (this.axq != null)
                    {
                        this.axq.SetOwner(null);
                        this.axq.isActive = false;
                    }
                    this.axq = value;
                    if (this.axq != null)
                        this.axq.SetOwner(this);
                    // While axf is set only the reference changes; the settings are not applied
                    // and no changed event is raised here.
                    if (this.axf)
                        return;
                    this._UpdateCurrentLayout();
                }
            }
        }

        private void _UpdateCurrentLayout()
        {
            // axr records the layout being applied, whether or not it is null.
            axr = axq;
            GridEXLayout _layout = null;
            if (this.axq != null)
            {
                // Stored settings are read from ParentLayout, while the data source and member in
                // the non-default branch come from axq itself.
                _layout = this.axq.ParentLayout;
            }
            // A null parent or an empty LayoutString means defaults: the binding comes from the
            // parent (or none), then an empty reader with PersistenceMode.All resets every
            // persisted part.
            if (_layout == null || _layout.LayoutString == "")
            {
                // Load defaults.
                if (_layout == null)
                    LoadLayoutData(null, "", true);
                else
                    LoadLayoutData(_layout.DataSource, _layout.DataMember, true);
                LoadLayoutData(new JanusLayoutReader(), PersistenceMode.All);
            }
            else
            {
                // The binding is loaded first and the stored GridEX settings are then deserialized
                // onto this control; when the entry is missing, the bound defaults remain.
                LoadLayoutData(axq.DataSource, axq.DataMember, true);
                JanusLayoutReader reader = JanusLayoutReader.FromLayout(_layout);
                PropertyValue gexLayoutSerializationProperty = reader[JanusLayoutReader.GridEXLayoutProperty];
                if (gexLayoutSerializationProperty != null)
                    gexLayoutSerializationProperty.DeserializeObject(this);
            }
            // azx is cleared on every applied layout switch, as in _ResetDataSource whenever the
            // filter mode is not manual.
            azx = null;
            // The changed event is raised only when axf is not set.
            if (!axf)
                OnCurrentLayoutChanged(EventArgs.Empty);
            // Card widths and scroll bars are recomputed only after the new settings are in place.
            RefreshCardsWidth();
            AdjustScrollBars();
        }

        /// <summary>
        /// Loads the GridEX control with a given layout.
        /// </summary>
        public void LoadLayout(GridEXLayout layout)
        {
            // A null layout or one with an empty LayoutString is rejected before any edits are
            // committed.
            if (layout == null || layout.LayoutString == "")
                throw new ArgumentNullException();
            if (!this.UpdateData())
                this.DataChanged = false;
            if (!layout.IsLoadable())
            {
                throw new InvalidOperationException("Invalid operation when the underlying object cannot be cloned. Assign 'DataSource' and 'DataMember' properties to GridEXLayout with this instance.");
            }
            // Both the stored settings and the persistence mode come from the parent layout, not
            // from the layout passed in.
            layout = layout.ParentLayout;
            JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
            PropertyValue gexLayoutSerializationProperty = reader[JanusLayoutReader.GridEXLayoutProperty];
            if (gexLayoutSerializationProperty != null)
            {
                // Only the parts allowed by the parent's persistence mode are loaded, then the
                // grid rebinds to its own axl and axh, so unlike CurrentLayout the layout's data
                // source is not used. Without a GridEX entry nothing is loaded or redrawn.
                this.LoadLayoutData(gexLayoutSerializationProperty.GetLayoutReader(), layout.LayoutPersistanceMode);
                this.LoadLayoutData(this.axl, this.axh, true);
                Redraw();
            }
        }

        /// <summary>
        /// Serializes the GridEX control as a XML string.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("'LayoutData' property is obsolete. To preserve GridEX settings use LoadLayoutFile method instead.")]
        [Browsable(false)]
        [Localizable(true)]
        public string LayoutData
        {
            get
            {
                // While a current layout is assigned, it is updated and the property yields an
                // empty string; otherwise table structure, drop-downs, format styles and the
                // internal image list are serialized.
                if (axq != null)
                {
                    axq.Update();
                    return "";
                }
                return SaveLayoutData(PersistenceMode.TableStructure |
                PersistenceMode.DropDowns | PersistenceMode.FormatStyles | PersistenceMode.InternalImageList);
            }
            set
            {
                if (value != null && value != "")
                {
                    // Any exception from parsing or loading, including a string lacking the GridEX
                    // entry, is rethrown as ArgumentException with the original as its inner
                    // exception.
                    try
                    {
                        JanusLayoutReader reader = JanusLayoutReader.FromString(value);
                        PropertyValue gexLayoutSerializationProperty = reader[JanusLayoutReader.GridEXLayoutProperty];
                        this.LoadLayoutData(gexLayoutSerializationProperty.GetLayoutReader(), PersistenceMode.TableStructure |
                            PersistenceMode.DropDowns | PersistenceMode.FormatStyles | PersistenceMode.InternalImageList);
                    }
                    catch (Exception ex)
                    {
                        throw new ArgumentException("Invalid argument when not a valid layout string.", "value", ex);
                    }
                }
                else
                {
                    // A null or empty string resets every persisted part to defaults.
                    LoadLayoutData(new JanusLayoutReader(), PersistenceMode.All);
                }
            }
        }

        /// <summary>
        /// Searches for a GridEXLayout in the current GridEX instance, using the <see cref='GridEXLayout.Key'/> property.
        /// </summary>
        /// <param name="key">Desired GridEXLayout.Key.</param>
        /// <returns>A matching GridEXLayout instance, null otherwise.</returns>
        public GridEXLayout FindLayout(string key)
        {
            // The search starts at axs, the same collection exposed by Layouts.
            return this.FindLayout(axs, key);
        }

        /// <summary>
        /// Checks a given collection in a recursive manner.
        /// </summary>
        private GridEXLayout FindLayout(GridEXLayoutCollection layouts, string key)
        {
            GridEXLayout layout;
            // Depth-first and pre-order: each layout is compared case-insensitively with the
            // invariant culture before its children, and the first match wins. For example, with A
            // (child B) then C, key "b" checks A, then finds B without reaching C.
            foreach (GridEXLayout l1 in layouts)
            {
                // Compare the layout key.
                if (string.Compare(l1.Key, key, true, CultureInfo.InvariantCulture) == 0)
                    return l1;
                // Scan nested layouts...
                layout = FindLayout(l1.ChildLayouts, key);
                if (layout != null)
                    return layout;
            }
            // Not found...
            return null;
        }

        /// <summary>
        /// Gets a GridEXLayoutCollection instance that contains a collection of GridEXLayout instances in the current grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public GridEXLayoutCollection Layouts
        {
            get { return this.axs; }
        }

        /// <summary>
        /// Gets or sets a GridEXLayout instance referencing the current layout of the control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public GridEXLayout DesignTimeLayout
        {
            get
            {
                // Returns null when nothing needs serializing; otherwise a new layout is filled
                // with the current settings.
                if (ShouldSerializeDesignTimeLayout())
                {
                    // Serialize the current control's style.
                    GridEXLayout layout = new GridEXLayout();
                    // Drop-down grids persist every part, while other grids persist the same four
                    // parts as LayoutData.
                    if (this is GridEXDropDown)
                        // A DropDown layout.
                        layout.LayoutPersistanceMode = PersistenceMode.All;
                    else
                        layout.LayoutPersistanceMode = PersistenceMode.TableStructure |
                            PersistenceMode.DropDowns | PersistenceMode.FormatStyles | PersistenceMode.InternalImageList;
                    JanusLayoutWriter writer = new JanusLayoutWriter();
                    this.SaveLayoutData(writer, layout.LayoutPersistanceMode);
                    // The written settings are stored under GridEXLayoutProperty, which LoadLayout
                    // and _UpdateCurrentLayout read back.
                    JanusLayoutWriter.StoreInLayout(JanusLayoutReader.GridEXLayoutProperty, writer, layout);
                    // The returned layout carries no binding, so it holds only settings.
                    layout.DataMember = "";
                    layout.DataSource = null;
                    return layout;
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    // The persistence mode is overwritten on the assigned layout object itself
                    // before loading; LoadLayout then reads the mode and settings from its
                    // ParentLayout.
                    if (this is GridEXDropDown)
                        // A DropDown layout.
                        value.LayoutPersistanceMode = PersistenceMode.All;
                    else
                        value.LayoutPersistanceMode = PersistenceMode.TableStructure |
                            PersistenceMode.DropDowns | PersistenceMode.FormatStyles | PersistenceMode.InternalImageList;
                    this.LoadLayout(value);
                }
            }
        }

        /// <summary>
        /// Returns a value indicating whether the layout settings has been changed and should be serialized.
        /// </summary>
        public bool ShouldSerializeDesignTimeLayout()
        {
            // axq is updated before its persistence mode is read below.
            if (this.axq != null)
                this.axq.Update();
            // Each check reports a part only when it exists and the current layout's mode does not
            // already persist it. For example, two format styles in axp with FormatStyles in axq's
            // mode do not trigger serialization here.
            if (this.axo != null)
                if (this.axq == null || (this.axq.LayoutPersistanceMode & PersistenceMode.TableStructure) == 0)
                    return true;
            if (this.axp.Count > 0)
                if (this.axq == null || (this.axq.LayoutPersistanceMode & PersistenceMode.FormatStyles) == 0)
                    return true;
            if (this.bch.Count > 0)
                if (this.axq == null || (this.axq.LayoutPersistanceMode & PersistenceMode.DropDowns) == 0)
                    return true;
            // The image list counts only when no current layout is assigned.
            if (this.axq == null && this.bco != null && this.bco.Images.Count > 0)
                return true;
            return false;
        }

        private void _ResetDataSource()
        {
            // Skipped entirely while axf is set, as layout application is in _UpdateCurrentLayout.
            if (this.axf)
                return;

            // In manual filter mode azx survives the reset so it can be repositioned onto the new
            // data further down.
            if (this.bbf != FilterMode.Manual)
                this.azx = null;

            if (this.azw != null)
                this.azw.Clear();
            if (this.aye != null)
                this.aye.Clear();
            if (this.ayd != null)
                this.ayd.Clear();
            if (this.ayc != null)
                this.ayc.Clear();
            // bad stays true while bac is cleared and the current row is dropped, and is reset
            // before the new JNSAX is built.
            this.bad = true;
            if (this.bac != null)
                this.bac.Clear();
            this.azz = null;
            // The previous current row is kept only to decide whether SelectionChanged must be
            // raised when the grid ends up with no rows.
            GridEXRow _row = this.azy;
            this.ChangeCurrentRow(null);
            this.bad = false;
            // The old JNSAX is cleared before a new one is created and positioned on axg; its
            // child status is loaded before the cached row count is taken.
            if (this.axm != null)
            {
                this.axm.Clear();
                this.axm = null;
            }

            this.axm = new JNSAX(this, base.DesignMode);
            this.axm.SetPosition(this.axg);
            this.axm.LoadChildsStatus();

            this.SetCachedRows(this.axm.GetManager().GetCount());

            if ((this.azx != null) && (this.FilterMode == FilterMode.Manual))
                // Reposition GridEXRow.
                this.azx.SetObject(this.GetDataManager().GetPosition());
            bool hasFilterCondition = false;
            // If any table in bab has a filter condition, the filter editors are assigned again
            // for the new data.
            foreach (GridEXTable t in this.bab)
            {
                if (t.FilterCondition != null)
                    hasFilterCondition = true;
            }
            if (hasFilterCondition)
                AssignTableFilterEditors();

            // Scrolling returns to the first row.
            this.axz = 0;
            if ((this.axg != null) && (this.axg.Count > 0))
            {
                // A list with items but position -1 is refreshed before its current item is read.
                if (this.axg.Position == -1)
                    this.axg.Refresh();
                // The record that was current in axg is restored if its grid row exists and is
                // visible; otherwise row 0 becomes current. With no records, a new-record row is
                // entered when allowed, else the grid is left with no current row.
                GridEXRow newRow = GetRow(this.axg.Current);
                // current row
                if (newRow != null && newRow.IsVisible)
                    this.Row = newRow.Position;
                else
                {
                    // first row
                    SetCurrentRow(0);
                }
            }
            else if (this.axo != null && this.axo.AddNewRecords)
                this.MoveToNewRecord();
            else
            {
                this.Row = emptyCurrentRow;
                // Raise SelectionChanged.
                if (_row != null)
                    this.OnSelectionChanged(EventArgs.Empty);
            }
            this.Redraw();
        }

        internal void Redraw()
        {
            // Clearing ayb makes the next scroll setter or layout pass rebuild the cached layout
            // before using it.
            this.ayb = false;
            this.Invalidate();
        }

        internal void _InvalidateFieldChooser()
        {
            // Does nothing until the field chooser exists; otherwise its list is rebuilt and
            // repainted.
            if (this.bbg != null)
            {
                this.bbg.InitList();
                this.bbg.Refresh();
            }
        }

        private Image GetImage(int index)
        {
            // An index at or past the end of axe returns null instead of an image.
            if (index < this.axe.Count)
                return (Image)this.axe[index];
            return null;
        }

        internal void _PrepareRenderInfo()
        {
            // Render info is refreshed before every paint so the painter uses the current client
            // rectangle, transparency settings and view.
            painter.renderInfo.clientRect = ClientRectangle;
            painter.renderInfo.watermarkImageTranspColor = this.azr;
            painter.renderInfo.forceTransparentColor = this.azq;
            // The top-left text is centered in table view and near-aligned in the card views.
            if (this.axx == View.TableView)
                painter.renderInfo.topLeftTextAlignment = TextAlignment.Center;
            else
                painter.renderInfo.topLeftTextAlignment = TextAlignment.Near;
            // Table control style is passed only while bci is set; otherwise it is cleared so an
            // earlier value is not reused.
            if (this.bci)
            {
                painter.renderInfo.tableControlsStyle = this.bcj;
            }
            else
            {
                painter.renderInfo.tableControlsStyle = null;
            }
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // axu is true only during painting and is reset in the finally block even if
            // PaintContents throws.
            this.axu = true;
            Graphics g = e.Graphics;
            this.axt = e.ClipRectangle;
            this._PrepareRenderInfo();
            this.Paint(g, ClientRectangle, this.axt, false, true);
            // Without a root table both scroll bars are hidden.
            if (this.axo == null)
            {
                base.SetVerticalScrollVisible(false);
                base.SetHorizontalScrollVisible(false);
            }
            try
            {
                this.PaintContents(g);
            }
            finally
            {
                this.UpdateScrollButtons();
                this.axu = false;
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Opportunity for derived classes to handle the painting differently.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }

        internal void Paint(Graphics g, Rectangle controlBounds, Rectangle bounds, bool forceBackground, bool original)
        {
            // When the background is owner drawn and not forced, the DrawGridArea handler may set
            // Handled to skip the color, background image and watermark.
            if (!forceBackground && (this.bcs & GridEXOwnerDrawnArea.Background) != 0)
            {
                DrawGridAreaEventArgs e = new DrawGridAreaEventArgs(g, base.ClientRectangle, null, this, OwnerDrawnArea.ControlBackground);
                this.OnDrawGridArea(e);
                if (e.Handled)
                    return;
            }

            Brush backgroundBrush = null;
            if (backgroundBrush == null)
            {
                backgroundBrush = new SolidBrush(this.BackColor);
            }
            // The color fill covers only the bounds rectangle and only when original is true,
            // whereas the background image and watermark below are always painted.
            if (original)
                g.FillRectangle(backgroundBrush, bounds);
            backgroundBrush.Dispose();
            backgroundBrush = null;

            JNSBA.PaintBackgroundImage(g, this.BackgroundImage, this.baz, controlBounds, bounds, 255, AlphaMode.Opaque);
            if (this.axw.Image != null)
                this.axw.Paint(g, this.ClientRectangle);
        }

        /// <summary>
        /// Gets the watermark image.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Represents the GridEXWaterImage that oontains the information used to draw a watermark image in the background.")]
        public GridEXWatermarkImage WatermarkImage
        {
            get { return this.axw; }
        }

        private void _ResetWatermarkImage()
        {
            // The old watermark is released before a new one bound to this grid replaces it.
            if (this.axw != null)
                this.axw.Release();
            this.axw = new GridEXWatermarkImage(this);
        }

        /// <summary>
        /// Invoked when the client area is resized.
        /// </summary>
        protected override void OnClientResize()
        {
            // Column widths are recalculated for the new client size before the layout is marked
            // stale.
            this.AdjustColumnsWidth();
            this.Redraw();
        }

        /// <summary>
        /// Determines how GridEX control presents the records.
        /// </summary>
        [Description("Determines how GridEX control presents the records."), Category("Appearance"),
        DefaultValue(Janus.Windows.GridEX.View.TableView)]
        public Janus.Windows.GridEX.View View
        {
            get { return this.axx; }
            set
            {
                // Undefined enum values are rejected before anything changes.
                if (!System.Enum.IsDefined(typeof(View), value))
                    throw new System.ArgumentOutOfRangeException();
                if (value == this.axx)
                    return;
                UpdateData();

                // Leaving table view hides the field chooser and clears the root table's groups;
                // switching back does not restore them.
                if (value != View.TableView)
                {
                    HideFieldChooser();
                    if (this.axo != null)
                        axo.Groups.Clear();
                }
                this.axx = value;
                // Both offsets are reset because their meaning differs between table and card
                // views.
                axy = 0;
                ayf = 0;

                if (this.axo != null)
                    RootTable.ColumnSets.MakeColumnVisible();

                RebuildRows();
                AdjustColumnsWidth();
                Redraw();

                // In card views a current row from a child table is replaced by row 0 of the grid.
                if (this.axx != View.TableView && (this.azy != null) && (this.azy.Table != this.axo))
                    Row = 0;

                EnsureVisible();
            }
        }

        /// <summary>
        /// Gets or sets the current position in the horizontal scrolling.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HorizontalScrollPosition
        {
            // In table view horizontal scrolling is a pixel offset; in card views it is the index
            // of the first record shown, and vertical scrolling swaps these roles.
            get { return (axx == View.TableView) ? HorizontalOffset : FirstRow; }
            set
            {
                if ((axx == View.TableView))
                    HorizontalOffset = value;
                else
                    FirstRow = value;
            }
        }

        /// <summary>
        /// Gets or sets the current position in the vertical scrolling.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int VerticalScrollPosition
        {
            get { return (axx == View.TableView) ? FirstRow : VerticalOffset; }
            set
            {
                if (axx == View.TableView)
                    FirstRow = value;
                else
                    VerticalOffset = value;
            }
        }

        private int HorizontalOffset
        {
            get { return this.axy; }
            set
            {
                // Negative values become 0 before comparing with the current offset.
                if (value < 0)
                    value = 0;
                if (value != this.axy)
                {
                    // The layout is rebuilt first if stale, so aya reflects the current content
                    // width before clamping.
                    if (!this.ayb)
                        this.PopulateGraphicBuffer();
                    // Clamps so the view never passes the content's right edge; e.g. aya 1000,
                    // width 300, value 900 gives 700.
                    if (value + ClientRectangle.Width > this.aya)
                        value = this.aya - ClientRectangle.Width;
                    if (value < 0)
                        value = 0;
                    base.SuspendLayout();
                    this.axy = value;
                    // The scroll bar is updated to match the clamped offset before repainting and
                    // raising Scroll.
                    base.GetHorizontalScrollBar().SetValue(this.axy);
                    base.Invalidate();
                    this.PrepareScrollButtons();
                    base.ResumeLayout(true);
                    OnScroll(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the zero-based index of the first visible row with in a GridEX control. 
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FirstRow
        {
            get { return this.axz; }
            set
            {
                // Clamped to 0 through axk minus 1; with axk 0 the value first becomes -1 and then
                // 0.
                if (value > axk - 1)
                    value = axk - 1;
                if (value < 0)
                    value = 0;
                if (value != this.axz)
                {
                    // The current row is validated before the first visible row moves.
                    this.ValidateCurrentRow();
                    axz = value;
                    // In single card view the first visible row is the current row, so it is set
                    // and then read back from Row in case SetCurrentRow lands elsewhere.
                    if (this.axx == View.SingleCard)
                    {
                        this.SetCurrentRow(axz);
                        axz = Row;
                    }
                    this.Redraw();
                    this.PopulateGraphicBuffer();
                    OnScroll(EventArgs.Empty);
                }
            }
        }

        private Rectangle AdjustRect(Rectangle rect, bool horizontalOffsetApplied)
        {
            // Left-to-right table view shifts by the horizontal offset; card views shift by the
            // client left and up by ayf. Both apply only when horizontalOffsetApplied is true.
            if (this.RightToLeft == RightToLeft.No)
            {
                if (axx == View.TableView)
                {
                    if (horizontalOffsetApplied)
                        rect.Offset(-this.axy, 0);
                }
                else if (horizontalOffsetApplied)
                    rect.Offset(ClientRectangle.Left, -this.ayf);
                return rect;
            }
            else
            {
                if (axx == View.TableView)
                {
                    rect.X -= ClientRectangle.Left;
                    if (horizontalOffsetApplied)
                        rect.Offset(-this.axy, 0);
                }
                else if (horizontalOffsetApplied)
                    rect.Offset(this.LeftMargin, -this.ayf);

                // Right-to-left mirrors the rectangle inside the client area; e.g. client right
                // 500, left 20, width 100 gives X 380.
                rect.X = ClientRectangle.Right - rect.Left - rect.Width;
                return rect;
            }
        }

        /// <summary>
        /// Unlike AdjustRect this never mirrors, and in card views the client left and ayf offset
        /// apply even when horizontalOffsetApplied is false.
        /// </summary>
        private Rectangle AdjustRectLeftToRight(Rectangle rect, bool horizontalOffsetApplied)
        {
            if (axx == View.TableView)
            {
                if (horizontalOffsetApplied)
                    rect.Offset(-this.axy, 0);
            }
            else
                rect.Offset(ClientRectangle.Left, -this.ayf);
            return rect;
        }

        internal void PopulateGraphicBuffer()
        {
            // When axn is false or the control is disposing, ayb is set without laying anything
            // out, so scroll setters do not retry.
            if (!this.axn)
            {
                this.ayb = true;
                return;
            }
            if (base.IsDisposed || base.Disposing)
            {
                this.ayb = true;
                return;                
            }

            Graphics g = base.CreateGraphics();
            this.PopulateGraphicBuffer(g);
            g.Dispose();
            g = null;
        }

        /// <summary>
        /// The cached row count is refreshed from the manager, or set to 0 without one, before the
        /// view-specific layout runs.
        /// </summary>
        private void PopulateGraphicBuffer(Graphics g)
        {
            if (axm == null)
                this.SetCachedRows(0);
            else
                this.SetCachedRows(axm.GetManager().GetCount());

            if (axx == View.TableView)
                this.DrawTableView(g);
            else if (axx == View.CardView)
                this.DrawCardView(g);
            else
                this.DrawSingleCardView(g);
            // ayo is cleared after every layout pass.
            this.ayo = null;

            // Filter rows in aye, ayc and ayd are drawn after the view layout.
            this.DrawFilterRows(this.aye, g);
            this.DrawFilterRows(this.ayc, g);            
            this.DrawFilterRows(this.ayd, g);            

            this.PrepareScrollButtons();
            if (axm != null)
                statusInfo.SetRecordCount(this.axm.GetManager().GetRecordCount());
            else
                statusInfo.SetRecordCount(0);
            // The new-record flag is only set here, never cleared.
            if (this.axo != null && this.axo.AddNewRecords)
                statusInfo.SetHasNewRecordRow(true);
        }

        private void DrawFilterRows(IEnumerable filterRows, Graphics g)
        {
            if (filterRows != null)
            {
                int i;
                JNSCK filterItem;
                foreach (JNSCG filterRow in filterRows)
                {
                    // Every item is drawn with the painter's draw context, the current
                    // right-to-left setting and the control font.
                    for (i = 0; i < filterRow.Items.Count; i++)
                    {
                        filterItem = (JNSCK)filterRow.Items[i];
                        filterItem.Draw(painter.renderInfo.GetDrawContext(), RightToLeft == RightToLeft.Yes, g, Font);
                    }
                }
            }
        }

        private void DrawCardView(Graphics g)
        {
            // ayb is set at the start, so the layout counts as fresh even if the method returns
            // early below.
            this.ayb = true;
            if (this.ayc == null)
                this.ayc = new JNSCF();
            this.ayc.Clear();
            this.UpdateCardWidth(this.CardWidth);
            // Without a manager or root table, ayc stays empty and the scroll bars are left as
            // they were.
            if (axm == null || axo == null)
                return;

            Rectangle controlRectangle = ClientRectangle;
            // Rows are marked unused before the pass, and rows not reached are removed by
            // RemoveUnused after the loop.
            azw.MarkUnused();

            GridEXRow currentRow;
            JNSCH card;
            int pageColumns = 0;
            int pageRows = 0;
            int cardsNotDrawn = 0;
            GridEXFormatStyle defaultRowStyle = this.GetDefaultRowStyle();
            JNSCU info = axm.GetManager();
            Point position = new Point(baq, baq);
            // Layout starts at the first visible record axz and walks forward until the manager
            // runs out or the cards pass the right edge.
            info.Seek(this.axz);
            GridEXFormatStyle rowStyle;
            GridEXFormatStyle rowTableStyle;
            while (info.GetCurrentRow() != null)
            {
                currentRow = GetGridRow(info.GetCurrentRow());
                this.PrepareRow(currentRow, false);
                currentRow.DirtyStyle = false;

                rowStyle = this.GetRowFormatStyle(currentRow.GetRowData().formatKey);
                rowTableStyle = this.GetTableFormatStyle(axo, currentRow.GetRowData().formatKey);

                card = this.DrawCard(g, false, currentRow, defaultRowStyle, rowStyle, rowTableStyle);

                // The per-row styles are recycled right after the card is drawn, so the card must
                // not depend on them afterward.
                rowTableStyle.Recycle();
                rowStyle.Recycle();

                // Cards stack downward from the top margin; when the next card would cross the
                // bottom, a new column starts one CardWidth plus spacing to the right. For
                // example, with baq 5, height 300 and 120-pixel cards, cards go at y 5 and 130;
                // the third would end at 375, so it moves to the next column.
                if (position.Y == baq)
                    card.origin = position;
                else
                {
                    if ((position.Y + card.GetHeight()) > controlRectangle.Bottom)
                    {
                        position.X += this.CardWidth + baq;
                        if (position.X > controlRectangle.Right)
                            break;
                        pageRows++;
                        position.Y = baq;
                    }
                    card.origin = position;
                }
                // pageColumns counts the cards that fit fully across the width, and it is later
                // compared with the total row count.
                if ((position.X == this.CardSpacing) || ((position.X + card.GetWidth()) < controlRectangle.Right))
                    pageColumns++;
                // pageRows counts column wraps; each card stores its column index, and cards in
                // the first column set cardsNotDrawn, which becomes the horizontal small change.
                card.row = pageRows;
                if (pageRows == 0)
                    cardsNotDrawn++;
                this.ayc.Add(card);
                position.Y += (card.GetHeight() + baq);
                info.SetPosition(info.GetPosition() + 1);
            }
            ayc.SetPageColumns(pageColumns);
            azw.RemoveUnused();

            // ayg becomes the tallest card whose clip area starts left of the right edge, which is
            // reduced by the scroll bar width while that bar is hidden.
            this.ayg = 0;
            Rectangle clipArea;
            int right;
            foreach (JNSCH areas in ayc)
            {
                clipArea = areas.CachedClipArea;
                right = ClientRectangle.Right;
                if (!base.IsVerticalScrollVisible())
                    right -= SystemInformation.VerticalScrollBarWidth;
                if (clipArea.Left < right && areas.GetHeight() > this.ayg)
                    this.ayg = areas.GetHeight();
            }
            // A vertical bar appears when the tallest card plus one spacing exceeds the client
            // height, and its range adds spacing above and below; otherwise ayf returns to 0.
            if (this.ayg + this.baq > ClientRectangle.Height)
            {
                base.SetVerticalScrollVisible(true);
                this.SetVerticalScrollRange(0, this.ayg + this.baq * 2, ClientRectangle.Height, this.ayf);
                base.GetVerticalScrollBar().SetSmallChange(4);
            }
            else
            {
                this.ayf = 0;
                base.SetVerticalScrollVisible(false);
            }

            // Horizontal scrolling runs over record indexes, with pageColumns as the page size,
            // and appears only when not every record fits.
            if (pageColumns < axk)
            {
                base.SetHorizontalScrollRange(0, axk - 1, pageColumns, this.axz);
                base.GetHorizontalScrollBar().SetSmallChange(cardsNotDrawn);
                base.SetHorizontalScrollVisible(true);
                return;
            }
            base.SetHorizontalScrollVisible(false);
        }

        private int VerticalOffset
        {
            get { return this.ayf; }
            set
            {
                // In card views a stale layout is rebuilt first so ayg is current.
                if (this.axx != View.TableView && !this.ayb)
                    this.PopulateGraphicBuffer();
                int contentHeight = this.ayg + this.baq * 2;
                // Clamped to the content height; e.g. ayg 600, baq 5 and height 400 give content
                // 610 and a largest offset of 210.
                if (value + ClientRectangle.Height > contentHeight)
                    value = contentHeight - ClientRectangle.Height;
                if (value < 0)
                    value = 0;
                if (value != this.ayf)
                {
                    // The current row is validated before the content moves.
                    this.ValidateCurrentRow();
                    this.ayf = value;
                    base.GetVerticalScrollBar().SetValue(this.ayf);
                    base.Invalidate();
                    this.PrepareScrollButtons();
                    OnScroll(EventArgs.Empty);
                }
            }
        }

        internal JNSCH PrintCard(Graphics g, GridEXPrintDocument document, GridEXRow row, Rectangle bounds, GridEXFormatStyle rowStyle, GridEXFormatStyle rowTableStyle, GridEXFormatStyle inheritStyle)
        {
            // The card width splits the printable width across CardColumnsPerPage minus spacing;
            // e.g. 800 / 3 - 5 gives 261.
            int cardWidth = bounds.Width / document.CardColumnsPerPage - baq;
            return this.DrawCard(g , 
                                    true, 
                                    row, 
                                    rowStyle, 
                                    rowTableStyle, 
                                    inheritStyle, 
                                    cardWidth
                                    );
        }

        private JNSCH DrawCard(Graphics g, 
                                bool cacheItems, 
                                GridEXRow row, 
                                GridEXFormatStyle rowStyle, 
                                GridEXFormatStyle rowTableStyle, 
                                GridEXFormatStyle inheritStyle )
        {
            // Screen cards use the width in bao, while PrintCard passes its own computed width.
            return DrawCard(g, cacheItems, row, rowStyle, rowTableStyle, inheritStyle, bao);
        }

        private int CalculatePreviewRowHeight(Graphics g, object previewRow)
        {
            // A preview image adds its height plus 2 pixels; no preview adds 0.
            if (previewRow != null)
                return ((Image)previewRow).Height + 2;
            else
                return 0;
        }

        private int CalculateCellHeight(Graphics g, Font font, string text, int width, GridEXColumn c, GridEXFormatStyle style)
        {
            int defaultFontHeight;
            int height;

            // Formatted text is converted to plain text before measuring.
            if (!JNSBA.IsPlainText(text))
                text = JNSBA.ToPlainText(text);

            defaultFontHeight = (int)font.GetHeight(g);
            height = defaultFontHeight;
            // Without word wrap a cell is one font line high. With it, the measured height is
            // clamped to MinLines and MaxLines, where 0 means no limit; e.g. font height 15 and
            // MinLines 2 turn 12 into 30, and MaxLines 3 turns 60 into 45.
            if (c.WordWrap)
            {
                height = (int)g.MeasureString(text, font, width, c.GetStringFormat(style)).Height;
                if ((c.MinLines > 0)  && ((defaultFontHeight * c.MinLines) > height))
                        height = defaultFontHeight * c.MinLines;
                if ((c.MaxLines > 0)  && (height > (defaultFontHeight * c.MaxLines)))
                        height = defaultFontHeight * c.MaxLines;
            }
            return height;
        }

        internal void SetSelectedRow(GridEXRow row)
        {
            // azy is assigned directly and the grid redrawn, without going through
            // ChangeCurrentRow.
            this.azy = row;
            this.Redraw();
        }

        internal void PrepareRow(GridEXRow row, bool prepareStyle)
        {
            // Rows without data or a data source are skipped entirely and are not marked as
            // checked.
            if (((row == null) || (row.GetRowData() == null)) || (row.GetRowData().GetSource() == null))
                return;

            // A checked row is styled again only when prepareStyle is true.
            if (row.FormatChecked && !prepareStyle)
                return;
            // While bgm is set, binding errors are attached to record and new-record rows, with
            // cell errors only for IDataErrorInfo or DataRow items.
            if (this.bgm)
            {
                if (row.RowType == RowType.Record || row.RowType == RowType.NewRecord)
                {
                    if (row.DataRow != null)
                    {
                        row.RowsHaveBindingError = false;
                        this.BindRowErrors(row);
                    }
                    if ((row.DataRow is IDataErrorInfo) || (row.DataRow is DataRow))
                        foreach (GridEXCell cell in row.Cells)
                            this.BindCellError(cell);
                }
            }
            // Every enabled condition that matches is applied in collection order, either to the
            // whole row or to the target column's cell, and its preview style is applied too;
            // AllowMerge is passed along with each style.
            if (row.RowType == RowType.Record)
            {
                if (row.DataRow != null)
                    foreach (GridEXFormatCondition fc in row.Table.FormatConditions)
                    {
                        if (fc.Enabled && fc.IsRowValid(row.GetRowData()))
                        {
                            if (fc.TargetColumn == null)
                            {
                                row.SetStyleData(fc.FormatStyle, fc.AllowMerge);
                            }
                            else
                                row.Cells[fc.TargetColumn.cellIndex].SetStyleData(fc.FormatStyle, fc.AllowMerge);

                            row.SetPreviewRow(fc.PreviewRowFormatStyle, fc.AllowMerge);
                        }
                    }
            }
            else if (row.RowType == RowType.GroupHeader)
            {
                // Group headers test the group condition against every record in each group value
                // list.
                ArrayList dataList = row.GetRowData().GetValues(row.Table);
                // In count mode every matching record is counted and the style applies when the
                // count is above 0; otherwise the search stops at the first match and the count
                // stays 0.
                if (row.Table.UseGroupCondition && row.Table.ShowGroupConditionCount)
                {
                    int count = 0;
                    foreach (JNSCT values in dataList)
                        // Check the condition.
                        foreach (JNSBF data in values)
                            if (row.Table.GroupCondition.IsRowValid(data))
                                count++;
                    row.GroupConditionCount = count;
                    if (count > 0)
                        row.SetStyleData(row.Table.GroupCondition.FormatStyle, false);
                }
                else
                    if (row.Table.UseGroupCondition)
                {
                    row.GroupConditionCount = 0;
                    bool found = false;
                    foreach (JNSCT values in dataList)
                    {
                        // Check the condition.
                        foreach (JNSBF data in values)
                            if (row.Table.GroupCondition.IsRowValid(data))
                            {
                                row.SetStyleData(row.Table.GroupCondition.FormatStyle, false);
                                found = true;
                                break;
                            }
                        if (found)
                            break;
                    }
                }
                else
                    row.GroupConditionCount = 0;
            }
            // Call FormattingRow...
            this.OnFormattingRow(new RowLoadEventArgs(row));
            row.FormatChecked = true;
        }

        internal void DeleteRow(JNSBF row)
        {
            if (row == null)
                return;
            GridEXRow currentRow = null;

            // The displayed row for the deleted record is looked up before the loop.
            currentRow = azw.GetRowByDataRow(row);
            bool wantRedraw = false;

            foreach (GridEXRow r in azw)
            {
                // Group headers, totals and footers are always marked dirty, and so is any row
                // whose data contains the deleted record.
                if ((r.RowType == RowType.GroupHeader) || (r.RowType == RowType.TotalRow) || (r.RowType == RowType.GroupFooter))
                {
                    wantRedraw = true;
                    r.DirtyStyle = true;
                }
                if ((row != null) && (row.HasObject(r.GetRowData())))
                {
                    wantRedraw = true;
                    r.DirtyStyle = true;
                }
            }
            wantRedraw |= !(currentRow == null);

            if (wantRedraw)
            {
                azw.RemoveUnused();
                this.Redraw();
            }

            bool reAssign = false;

            // Running totals are updated from the child record's global position.
            if (row != null && row.IsChild)
                this.UpdateRunningTotals(row.GlobalPosition);

            // When the deleted record was current, the current row is cleared and chosen again:
            // the same position if it is still in range, else the one before. For example, with
            // axk 10 and position 10 the new current row is 9.
            if (azy != null && azy.GetRowData() == row)
            {
                RefreshCardsWidth(false);

                reAssign = true;
                this.ChangeCurrentRow(null);
                this.azz = null;
            }

            try
            {
                if (reAssign)
                {
                    if (row.GlobalPosition < this.axk)
                    {
                        SetCurrentRow(row.GlobalPosition);
                    }
                    else
                    {
                        SetCurrentRow(row.GlobalPosition - 1);                        
                    }
                }
                else if (azy != null)
                {
                    // Otherwise the current row is set again at its own position.
                    SetCurrentRow(azy.Position);
                }
            }
            catch {}
            
            this.Redraw();
        }

        internal void BindRow(JNSBF row)
        {
            if (row == null)
                return;
            GridEXRow currentRow = null;
            // Marks the same rows dirty as DeleteRow but leaves the current row alone.
            currentRow = azw.GetRowByDataRow(row);
            bool wantRedraw = false;
            foreach (GridEXRow r in azw)
            {
                if ((r.RowType == RowType.GroupHeader) ||
                    (r.RowType == RowType.TotalRow) || (r.RowType == RowType.GroupFooter))
                {
                    wantRedraw = true;
                    r.DirtyStyle = true;
                }
                if ((row != null) && (row.HasObject(r.GetRowData())))
                {
                    wantRedraw = true;
                    r.DirtyStyle = true;
                }
            }
            wantRedraw |= !(currentRow == null);
            if (wantRedraw)
            {
                azw.RemoveUnused();
                this.Redraw();
            }
            this.Redraw();
        }

        internal void MoveRow(JNSBF source, JNSBF destination)
        {
            // Selected items pointing at the source record are retargeted to the destination, so
            // the selection follows a moved record.
            foreach (GridEXSelectedItem selectedItem in SelectedItems)
            {
                if (selectedItem.rowData == source)
                    selectedItem.rowData = destination;
            }
        }
    }
}
