/*
 * Holds the ribbon control's appearance properties, hot and pushed item tracking, merge entry
 * points, hit testing, command lookup, contextual tab activation, height calculation, layout
 * invalidation, backstage toggling and drop-down routing. Layout is lazy. Invalidation methods
 * set _invalidateRibbonTabLayout for the tab headers and _invalidateRibbon for the body, and the
 * layout pass in Ribbon.Frame.cs later redoes only the flagged part. Lookups that return bounds or
 * items force that layout first, so their answers match the current state. UpdateHeight derives
 * the title bar, tab row and body heights from the font and window frame and assigns Height. The
 * frame handler, when one exists, is refreshed after layout changes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Ribbon
{
    public partial class Ribbon : Control, ICommandContainer, ICommandHost, ITabContainer, IMessageFilter, IMouseEventTarget, IKeyTipProvider, IJanusXmlLayoutsSupport, ISupportInitialize, IPersistComponentSettings, IVisualStyleManagerListener
    {
        /// <summary>
        /// Designer reset hook for the old scheme property; setting Default makes
        /// EffectiveOfficeColorScheme fall back to the VisualStyleManager scheme.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete]
        public void ResetOffice2007ColorScheme()
        {
            OfficeColorScheme = OfficeColorScheme.Default;
        }

        /// <summary>
        /// Always false, so the designer never writes the old custom color property.
        /// </summary>
        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOffice2007CustomColor()
        {
            return false;
        }

        /// <summary>
        /// Forwards to the current reset so the old and new property names clear the same field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete]
        public void ResetOffice2007CustomColor()
        {
            ResetOfficeCustomColor();
        }

        /// <summary>
        /// A custom color is serialized only when one was set; Color.Empty stands for inheriting
        /// the VisualStyleManager default, as EffectiveOfficeCustomColor shows.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOfficeCustomColor()
        {
            return officeCustomColor != Color.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOfficeCustomColor()
        {
            OfficeCustomColor = Color.Empty;
        }

        /// <summary>
        /// Changing the style invalidates the quick access groups, recomputes the height, relays
        /// out everything and clears the pushed item. Height changes because UpdateHeight treats
        /// Office2010 on a classic frame specially.
        /// </summary>
        [DefaultValue(VisualStyle.Office2007)]
        [Description("Specifies after which appearance style the control will be formatted")]
        public VisualStyle VisualStyle
        {
            get
            {
                return _visualStyle;
            }
            set
            {
                if (_visualStyle != value)
                {
                    _visualStyle = value;
                    // The toolbar is created on demand, for example by UpdateHeight when it sits
                    // below the ribbon, so it can still be null here.
                    if (quickAccessBar != null)
                    {
                        quickAccessBar.Refresh();
                    }
                    // The title bar strip holds the round button in one style and the icon in the other.
                    titleBar.InvalidateLayout();
                    UpdateHeight();
                    InvalidateRibbonLayout();
                    ResetPushedState();
                }
            }
        }

        /// <summary>
        /// The setter only stores the value and triggers no invalidation, so the new scrollbar
        /// style shows on the next repaint that reads it.
        /// </summary>
        [DefaultValue(OfficeScrollBarStyle.Dark)]
        [Description("Represents the style of the scrollbar when the VisualStyle of the control is Office2010")]
        public OfficeScrollBarStyle OfficeScrollBarStyle
        {
            get
            {
                return officeScrollBarStyle;
            }
            set
            {
                if (officeScrollBarStyle != value)
                {
                    officeScrollBarStyle = value;
                }
            }
        }

        /// <summary>
        /// Default defers to the VisualStyleManager scheme, converted through RibbonHelper; any
        /// explicit scheme is returned unchanged.
        /// </summary>
        internal OfficeColorScheme EffectiveOfficeColorScheme
        {
            get
            {
                if (officeColorScheme == OfficeColorScheme.Default)
                {
                    return RibbonUtilities.ConvertOfficeColorScheme(VisualStyleManager.DefaultOfficeColorScheme);
                }
                return officeColorScheme;
            }
        }

        /// <summary>
        /// An empty custom color means the control inherits the VisualStyleManager default.
        /// </summary>
        internal Color EffectiveOfficeCustomColor
        {
            get
            {
                if (officeCustomColor.IsEmpty)
                {
                    return VisualStyleManager.DefaultOfficeCustomColor;
                }
                return officeCustomColor;
            }
        }

        /// <summary>
        /// Set by UpdateHeight and widened by the layout pass (a) before each body layout.
        /// </summary>
        internal Rectangle BodyBounds
        {
            get
            {
                return _bodyBounds;
            }
        }

        /// <summary>
        /// Acts only on a real change: the frame handler refreshes without the full-refresh flag and the
        /// control repaints.
        /// </summary>
        internal bool MinimizedState
        {
            get
            {
                return _minimized;
            }
            set
            {
                if (_minimized != value)
                {
                    _minimized = value;
                    RefreshShadow(false);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns the tabs in the Ribbon.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonTabCollection Tabs
        {
            get { return tabCollection; }
        }

        /// <summary>
        /// Returns the collection of contextual tabs in the Ribbon.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonContextualTabCollection ContextualTabs
        {
            get { return contextualTabs; }
        }

        /// <summary>
        /// Returns the collection that contains all the commands placed in the Quick Access Toolbar.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
        public CommandCollection QuickAccessCommands
        {
            get { return quickAccessCommands; }
        }

        private CommandCollection quickAccessCustomizeList;

        /// <summary>
        /// Returns the collection of the commands the Quick Access Toolbar's customize menu offers.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
        public CommandCollection QuickAccessCustomizeList
        {
            get { return quickAccessCustomizeList; }
        }

        /// <summary>
        /// Returns the layouts saved for the Ribbon.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonLayoutCollection Layouts
        {
            get { return layoutCollection; }
        }

        /// <summary>
        /// Indicates the position of the QuickAccessToolbar in the Ribbon. A change sets the
        /// height again and lays the ribbon out.
        /// </summary>
        [Description("Specifies the location of the quick access bar in the Ribbon.")]
        [DefaultValue(QuickAccessPosition.AboveRibbon)]
        public QuickAccessPosition QuickAccessPosition
        {
            get { return quickAccessPosition; }
            set
            {
                if (quickAccessPosition != value)
                {
                    quickAccessPosition = value;
                    UpdateHeight();
                    InvalidateRibbonLayout();
                }
            }
        }

        /// <summary>
        /// The color scheme used when VisualStyle is Office2007 or Office2010; Default takes the
        /// VisualStyleManager's scheme.
        /// </summary>
        [DefaultValue(OfficeColorScheme.Default)]
        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007 or Office2010.")]
        public OfficeColorScheme OfficeColorScheme
        {
            get { return officeColorScheme; }
            set
            {
                if (officeColorScheme != value)
                {
                    officeColorScheme = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Base color used to paint the control when the OfficeColorScheme is set to Custom.
        /// </summary>
        [Description("Base color used to paint the control when the OfficeColorScheme is set to Custom.")]
        public Color OfficeCustomColor
        {
            get { return officeCustomColor; }
            set
            {
                if (officeCustomColor != value)
                {
                    officeCustomColor = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The colours the ribbon and its items paint with.
        /// </summary>
        internal RibbonColors ColorScheme
        {
            get { return bes; }
        }

        /// <summary>
        /// The ImageList to use when displaying commands as small icons.
        /// </summary>
        [Localizable(true)]
        [Description("The ImageList to use when displaying commands as small icons."), DefaultValue(null)]
        public ImageList ImageList
        {
            get { return _imageList; }
            set
            {
                if (_imageList != value)
                {
                    _imageList = value;
                    InvalidateRibbonLayout();
                }
            }
        }

        /// <summary>
        /// The ImageList to use when displaying commands as large icons.
        /// </summary>
        [Description("The ImageList to use when displaying commands as large icons."), DefaultValue(null)]
        public ImageList LargeImageList
        {
            get { return _largeImageList; }
            set
            {
                if (_largeImageList != value)
                {
                    _largeImageList = value;
                    InvalidateRibbonLayout();
                }
            }
        }

        /// <summary>
        /// Specifies whether the text rendering should be compatible with previous release of
        /// Windows Forms; unset, the VisualStyleManager's default holds.
        /// </summary>
        [Description("Specifies whether the text rendering should be compatible with previous release of Windows Forms.")]
        public bool UseCompatibleTextRendering
        {
            get
            {
                if (!_useCompatibleTextRendering.HasValue)
                    return VisualStyleManager.DefaultUseCompatibleTextRendering;
                return _useCompatibleTextRendering.Value;
            }
            set
            {
                if (_useCompatibleTextRendering != value)
                {
                    _useCompatibleTextRendering = value;
                    InvalidateRibbonLayout();
                }
            }
        }

        /// <summary>
        /// Represents the name of the application that will be displayed in the title bar of Form.
        /// </summary>
        [Localizable(true), Description("Represents the name of the application that will be displayed in the title bar of Form."), DefaultValue("")]
        public string ApplicationName
        {
            get { return _applicationName; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("ApplicationName");
                if (_applicationName != value)
                {
                    _applicationName = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Represents the name of the document displayed in the title bar of Form; when empty,
        /// the Text of the form that holds the Ribbon.
        /// </summary>
        [Localizable(true), Description("Represents the name of the document that will be displayed in the title bar of Form."), DefaultValue("")]
        public string DocumentName
        {
            get
            {
                Form form = RibbonUtilities.GetTopForm(this);
                if (_documentName.Length == 0 && form != null)
                    return form.Text;
                return _documentName;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("DocumentName");
                if (_documentName != value)
                {
                    _documentName = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The form the ribbon sits on, whose frame, caption and messages it takes over.
        /// </summary>
        internal Form GetHookForm()
        {
            return RibbonUtilities.GetTopForm(this);
        }

        /// <summary>
        /// Gets the Control Box Menu.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
        public ControlBoxMenu ControlBoxMenu
        {
            get { return controlBoxMenu; }
        }

        /// <summary>
        /// Shows the tab headers only; a click on a tab opens its groups over the form. A change
        /// sets the height again, lays the ribbon out and raises MinimizedChanged.
        /// </summary>
        [DefaultValue(false)]
        [Description("Specifies whether the ribbon shows its tab headers only.")]
        public bool Minimized
        {
            get
            {
                return _minimized;
            }
            set
            {
                if (_minimized != value)
                {
                    MinimizedState = value;
                    UpdateHeight();
                    InvalidateRibbonLayout();
                    OnMinimizedChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Read by the header layout as the caption indent. On a classic frame with a shadow it
        /// also becomes the caption area's width in UpdateHeight.
        /// </summary>
        internal int CaptionIndent
        {
            get
            {
                return _captionIndent;
            }
            set
            {
                _captionIndent = value;
            }
        }

        /// <summary>
        /// Recomputed by UpdateHeight from the tab text size and the font.
        /// </summary>
        internal int TabRowHeight
        {
            get
            {
                return _tabRowHeight;
            }
        }

        internal object StateTag
        {
            get
            {
                return _stateTag;
            }
            set
            {
                _stateTag = value;
            }
        }

        /// <summary>
        /// Unmerges the current ribbon.
        /// </summary>
        public void UnmergeRibbon()
        {
            // Passing null to _MergeRibbon is the unmerge path.
            _MergeRibbon(null);
        }

        /// <summary>
        /// Merges the specified ribbon to the current ribbon, if it is different.
        /// </summary>
        /// <param name="mergedRibbon">The <see cref="Ribbon"/> to merge.</param>
        public void MergeRibbon(Ribbon mergedRibbon)
        {
            _MergeRibbon(mergedRibbon);
            // The merging flag is cleared only after the merge has finished.
            _isMerging = false;
        }

        /// <summary>
        /// Gets a <see cref="RibbonTab"/> object at the location given by <paramref name="x"/> and <paramref name="y"/> parameters given relative to control's parent.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <returns>
        /// A <see cref="RibbonTab"/> object at the location given by <paramref name="x"/> and <paramref name="y"/> parameters, if any tab is there, else a null reference.
        /// </returns>
        public RibbonTab GetTabAt(int x, int y)
        {
            // Delegates to the tab row. The result is null when no tab element covers the point.
            if (tabStrip != null)
            {
                RibbonTabItem item = tabStrip.GetItemAt(x, y);
                if (item != null)
                {
                    return item.Tab;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a <see cref="RibbonTab"/> object at the location given by <paramref name="pt"/> parameter given relative to control's parent.
        /// </summary>
        /// <param name="pt">The location at which, the <see cref="RibbonTab"/> object is to be searched.</param>
        /// <returns>A <see cref="RibbonTab"/> object at the location given by <paramref name="pt"/> parameter, if any tab is there, else a null reference.</returns>
        public RibbonTab GetTabAt(Point pt)
        {
            return GetTabAt(pt.X, pt.Y);
        }

        /// <summary>
        /// Gets a <see cref="RibbonTab"/> object at the cursor's location.
        /// </summary>
        /// <returns>A <see cref="RibbonTab"/> object at the cursor's location, if any tab is there, else a null reference.</returns>
        public RibbonTab GetTabAt()
        {
            // The cursor position is in screen coordinates and is converted to client coordinates
            // before the lookup.
            Point pt = PointToClient(Cursor.Position);
            return GetTabAt(pt.X, pt.Y);
        }

        /// <summary>
        /// Gets a <see cref="CommandBase"/> object at the location given by <paramref name="pt"/> parameter given relative to control's parent.
        /// </summary>
        /// <param name="pt">The location at which, the <see cref="CommandBase"/> object is to be searched.</param>
        /// <returns>A <see cref="CommandBase"/> object at the location given by <paramref name="pt"/> parameter, if any command is there, else a null reference.</returns>
        public CommandBase GetCommandAt(Point pt)
        {
            return GetCommandAt(pt.X, pt.Y);
        }

        /// <summary>
        /// Gets a <see cref="CommandBase"/> object at the cursor's location.
        /// </summary>
        /// <returns>A <see cref="CommandBase"/> object at the cursor's location, if any command is there, else a null reference.</returns>
        public CommandBase GetCommandAt()
        {
            return GetCommandAt(PointToClient(Cursor.Position));
        }

        /// <summary>
        /// Gets a <see cref="CommandBase"/> object at the location given by <paramref name="x"/> and <paramref name="y"/> parameters given relative to control's parent.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <returns>A <see cref="CommandBase"/> object at the location given by <paramref name="x"/> and <paramref name="y"/> parameters, if any command is there, else a null reference.</returns>
        public CommandBase GetCommandAt(int x, int y)
        {
            // The current tab's body is searched first; the quick access toolbar is consulted only
            // when the body has no command at the point.
            if (tabContent != null)
            {
                CommandBase cmd = tabContent.GetCommandAt(x, y);
                if (cmd == null && quickAccessBar != null)
                {
                    return ((ILayoutNavigator)quickAccessBar).GetCommandAt(x, y);
                }
                return cmd;
            }
            return null;
        }

        /// <summary>
        /// Gets a <see cref="CommandCollection"/> containing all the commands added currently to ribbon.
        /// </summary>
        /// <returns>A <see cref="CommandCollection"/> containing all the commands added currently to ribbon.</returns>
        public CommandCollection GetAllCommands()
        {
            // The Hashtable, keyed by the object itself, works as a set. A command that appears in
            // the quick access toolbar and also in a group is collected once. Hashtable order is
            // unspecified, so the returned order does not follow the ribbon layout.
            Hashtable commandsHashtable = new Hashtable();

            _FillHash(QuickAccessCommands, commandsHashtable);

            _FillHash(QuickAccessCustomizeList, commandsHashtable);

            _FillHash(ControlBoxMenu.LeftCommands, commandsHashtable);
            _FillHash(ControlBoxMenu.RightCommands, commandsHashtable);
            _FillHash(ControlBoxMenu.BottomCommands, commandsHashtable);

            foreach (RibbonTab rt1 in Tabs)
            {
                _FillHash(rt1.Groups, commandsHashtable);
            }

            // Tabs set aside from merged ribbons (Tabs.setAsideTabs) are walked separately from the
            // top-level tabs, and only when present.
            if (Tabs.setAsideTabs != null)
            {
                foreach (RibbonTab childTab in Tabs.setAsideTabs)
                {
                    _FillHash(childTab.Groups, commandsHashtable);
                }
            }

            // Commands on contextual tabs are collected even when those tabs are not active.
            foreach (RibbonContextualTab rContextualTab in ContextualTabs)
            {
                foreach (RibbonTab rt in rContextualTab.Tabs)
                {
                    _FillHash(rt.Groups, commandsHashtable);
                }
            }

            CommandCollection cc = new CommandCollection(null, false);
            // Groups are stored in the same table by the group overload, so RibbonGroup objects
            // also end up in the returned collection.
            foreach (CommandBase item in commandsHashtable.Values)
            {
                cc.Add(item);
            }

            return cc;
        }

        /// <summary>
        /// Recurses into container commands. The ContainsKey test both removes duplicates and stops
        /// recursion on a command reached a second time, so shared or cyclic nesting cannot loop.
        /// Each type test is independent, so a command matching several types has each of its
        /// collections walked.
        /// </summary>
        private void _FillHash(CommandCollection col, Hashtable hash)
        {
            foreach (CommandBase cmd in col)
            {
                if (!hash.ContainsKey(cmd))
                {
                    hash.Add(cmd, cmd);
                    if (cmd is DropDownCommand)
                    {
                        _FillHash(((DropDownCommand)cmd).Commands, hash);
                    }
                    if (cmd is Gallery)
                    {
                        _FillHash(((Gallery)cmd).GalleryItems, hash);
                    }
                    if (cmd is CommandBox)
                    {
                        _FillHash(((CommandBox)cmd).Commands, hash);
                    }
                    if (cmd is ButtonGroup)
                    {
                        _FillHash(((ButtonGroup)cmd).Commands, hash);
                    }
                }
            }
        }

        /// <summary>
        /// Gallery items are treated as leaves, so there is no recursion here.
        /// </summary>
        private void _FillHash(GalleryItemCollection col, Hashtable hash)
        {
            foreach (CommandBase cmd in col)
            {
                if (!hash.ContainsKey(cmd))
                {
                    hash.Add(cmd, cmd);
                }
            }
        }

        /// <summary>
        /// Each group is recorded before its commands so that a group reached twice is skipped
        /// along with its contents.
        /// </summary>
        private void _FillHash(RibbonGroupCollection col, Hashtable hash)
        {
            foreach (RibbonGroup rg in col)
            {
                if (!hash.ContainsKey(rg))
                {
                    hash.Add(rg, rg);
                    _FillHash(rg.Commands, hash);
                }
            }
        }

        /// <summary>
        /// Returns true when the ribbon holds focus, when the hook form exists but does not hold
        /// focus, or when any associated control holds focus. It returns false only when focus is
        /// elsewhere inside the form, or when there is no hook form and no candidate holds focus.
        /// </summary>
        internal Boolean CheckContextualTabParentControlStates(RibbonContextualTab curRCT)
        {
            if (ContainsFocus)
            {
                return true;
            }

            if (GetHookForm() != null && !GetHookForm().ContainsFocus)
            {
                return true;
            }

            foreach (Control c in curRCT.Controls)
            {
                if (c.ContainsFocus)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The height is recomputed once a handle exists, because text measurement in UpdateHeight
        /// uses the real font only with a handle.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateHeight();
        }

        /// <summary>
        /// Invalidates the layout and updates the control's height.
        /// </summary>
        internal void UpdateHeight()
        {
            UpdateHeight(IsCaptionActive());
        }

        /// <summary>
        /// Invalidates the layout and updates the control's height.
        /// </summary>
        internal void UpdateHeight(Boolean checkDwm)
        {
            // Skipped while a merge is running, so intermediate states never resize the control.
            // Worked example with a default font: a caption height of 23 is raised to 26, then +4
            // when the ribbon paints the form's frame, giving 30. A measured text height of 15
            // beats an image height of 13, so the row becomes 16 + 6 = 22 and tabs start at 25.
            if (_isMerging)
            {
                return;
            }

            try
            {
                // A ribbon merged into its MDI parent's ribbon shows nothing of its own.
                if (IsMerged())
                {
                    Height = 0;
                    return;
                }

                Form hookForm = GetHookForm();
                if (ShowCaptionBar)
                {
                    int titleBarHeight = SystemInformation.CaptionHeight;
                    if (hookForm != null && ((hookForm.FormBorderStyle == FormBorderStyle.FixedToolWindow) || (hookForm.FormBorderStyle == FormBorderStyle.SizableToolWindow)))
                    {
                        titleBarHeight = SystemInformation.ToolWindowCaptionHeight;
                    }

                    // The title bar is never shorter than 26 px, even with small system caption
                    // metrics.
                    if (titleBarHeight < 26)
                    {
                        titleBarHeight = 26;
                    }

                    _titleBarHeight = titleBarHeight;

                    // The frame handler draws the frame's top border inside the strip.
                    if (nonClientAreaHandler != null && HandlesTitleBar)
                    {
                        _titleBarHeight += 4;
                    }
                }
                else
                {
                    _titleBarHeight = 0;
                }

                _tabRowHeight = imageSize.Height;

                // Font.Height is the fallback until a handle exists. Afterwards the measured text
                // height is used, plus one pixel for fonts that RibbonHelper does not consider
                // default.
                int additionalHeight = Font.Height;
                if (!IsDisposed && IsHandleCreated)
                {
                    additionalHeight = TextRenderer.MeasureText(global::StringDecoder.Decode("ᓀ"), Font, Size.Empty).Height;
                    if (!RibbonHelper.IsDefaultFont(Font))
                    {
                        additionalHeight++;
                    }
                }

                // The row is the larger of the image height and the measured text height plus
                // one.
                if (additionalHeight + 1 > _tabRowHeight)
                {
                    _tabRowHeight = additionalHeight + 1;
                }

                _tabRowHeight += 6;

                _ribbonTabsTop = _tabRowHeight + 3;

                if (this.VisualStyle == VisualStyle.Office2010 && IsClassicFrame())
                {
                    _ribbonTabsTop += 1;
                }

                // A ribbon without shown tabs has no tab row.
                if (HasNoVisibleTabs())
                {
                    _ribbonTabsTop = 0;
                }

                // A borderless hook form has no title bar. Without a frame handler, a ribbon
                // without a tab row also drops its title bar.
                if (hookForm != null && hookForm.FormBorderStyle == FormBorderStyle.None)
                {
                    _titleBarHeight = 0;
                }
                else if (hookForm == null || nonClientAreaHandler == null)
                {
                    if (HasNoVisibleTabs())
                    {
                        _titleBarHeight = 0;
                    }
                }

                // The bar base height is at least 14 px.
                _barBaseHeight = Font.Height;
                if (_barBaseHeight < 14)
                {
                    _barBaseHeight = 14;
                }

                int tabBodyHeight;
                int height;

                if (!Minimized)
                {
                    // The body height is the item rows times the row height, plus the bar base and
                    // the paddings. With MaxItemRows 3, a 22 px row, a 14 px base and a padding of
                    // 1 and 4 px that is 85 px.
                    tabBodyHeight = _tabRowHeight * MaxItemRows + _barBaseHeight + BodyPadding.Top + BodyPadding.Bottom;
                    tabBodyHeight += GroupPadding.Top + GroupPadding.Bottom;

                    // A body is reserved only when a tab is selected and either regular tabs exist
                    // or the selected tab comes from a contextual tab; otherwise the body has zero
                    // size.
                    if (selectedTab != null && (tabCollection.Count > 0 || selectedTab.ParentCommandContainer is RibbonContextualTab))
                    {
                        height = _ribbonTabsTop + tabBodyHeight + this.BodyMargin.Bottom;
                        _bodyBounds = new Rectangle(this.BodyMargin.Left,
                            _ribbonTabsTop + _titleBarHeight,
                            ClientRectangle.Width - this.BodyMargin.Left - this.BodyMargin.Right,
                            tabBodyHeight + this.BodyMargin.Bottom);
                    }
                    else
                    {
                        height = _ribbonTabsTop;
                        _bodyBounds = new Rectangle(this.BodyMargin.Left, _ribbonTabsTop + _titleBarHeight, 0, 0);
                    }
                    // On a classic frame in Office2010 the body moves up one pixel and the height
                    // loses one. This cancels the extra pixel added to the tab top, so the total
                    // height is unchanged.
                    if (IsClassicFrame() && this.VisualStyle == VisualStyle.Office2010)
                    {
                        _bodyBounds.Y -= 1;
                        height--;
                    }
                }
                else
                {
                    // A minimized ribbon keeps only the tab row and the bottom margin.
                    height = _ribbonTabsTop + this.BodyMargin.Bottom;
                    _bodyBounds = new Rectangle(this.BodyMargin.Left, _ribbonTabsTop + _titleBarHeight, 0, 0);
                }

                if (ShowCaptionBar)
                {
                    Rectangle rct = ClientRectangle;
                    Rectangle captionBounds = new Rectangle(rct.X, ClientRectangle.Y, ClientRectangle.Width, _titleBarHeight);
                    // On a classic frame the frame handler paints the caption, and the strip is
                    // limited to CaptionIndent instead of the full width.
                    if (IsClassicFrame())
                        captionBounds.Width = CaptionIndent;

                    titleBar.Bounds = captionBounds;
                }

                // A quick access toolbar below the ribbon adds a fixed 26 px and is created here
                // if it does not exist yet (the title bar's own toolbar stays above).
                if (QuickAccessPosition == QuickAccessPosition.BelowRibbon)
                {
                    int quickAccessHeight = 26;
                    height += quickAccessHeight;
                    if (quickAccessBar == null || quickAccessBar is TitleBarQuickAccessToolbar)
                    {
                        quickAccessBar = new QuickAccessToolbar(this);
                    }
                }

                // The title bar is added last; assigning Height resizes the control.
                height += _titleBarHeight;
                Height = height;
            }
            catch { }
        }

        // The frame handler paints a frame of its own, not the desktop's glass.
        internal bool IsClassicFrame()
        {
            return nonClientAreaHandler != null && !IsCompositionEnabled;
        }

        internal void InvalidateTabLayout()
        {
            _invalidateRibbon = true;
            Invalidate();
        }

        /// <summary>
        /// The heaviest invalidation: both flags, header reset, deferred body layout and a repaint
        /// that includes children.
        /// </summary>
        internal void InvalidateRibbonLayout()
        {
            _invalidateRibbonTabLayout = true;
            _invalidateRibbon = true;
            if (tabStrip != null)
            {
                tabStrip.InvalidateLayout();
            }
            if (tabContent != null)
            {
                tabContent.InvalidateLayout();
            }
            Invalidate(true);
        }

        /// <summary>
        /// Suppressed during a merge, so the frame is not repainted for intermediate merge states.
        /// </summary>
        internal void RefreshShadow(bool value)
        {
            if (nonClientAreaHandler != null && !_isMerging)
            {
                nonClientAreaHandler.Refresh(value);
            }
        }

        /// <summary>
        /// Compares by reference, so only additions to the quick access collection raise the event.
        /// </summary>
        internal void OnCommandAdded(CommandBase command, CommandCollection collection)
        {
            if (quickAccessCommands == collection)
            {
                CommandEventArgs args = new CommandEventArgs(command);
                OnQuickAccessCommandAdded(args);
            }
        }

        /// <summary>
        /// As with additions, only removals from the quick access collection raise the event.
        /// </summary>
        internal void OnCommandRemoved(CommandBase command, CommandCollection collection)
        {
            if (quickAccessCommands == collection)
            {
                CommandEventArgs args = new CommandEventArgs(command);
                OnQuickAccessCommandRemoved(args);
            }
        }

        /// <summary>
        /// Disabled or hidden commands are ignored. The parent chain is walked upward. A tab that
        /// is not selected is selected and its body laid out at once so its items exist. A
        /// collapsed group opens through its popup, with _droppingCommand set only during that
        /// call. A command nested in a drop-down first opens its parent recursively. Control box
        /// commands go through the popup or the control box menu. Otherwise the matching item in
        /// the current tab is dropped.
        /// </summary>
        internal void ShowDropDown(DropDownCommand command)
        {
            if (!command.Enabled || !command.Visible)
            {
                return;
            }

            RibbonTab tab = null;
            ICommandContainer parent = command.ParentCommand;
            while (parent != null)
            {
                if (parent is RibbonTab)
                {
                    tab = (RibbonTab)parent;
                    if (tab == SelectedTab)
                    {
                        break;
                    }
                    // The body is laid out immediately, not deferred, so the item lookup at the
                    // end finds the new tab's items.
                    using (Graphics g = CreateGraphics())
                    {
                        SelectedTab = tab;
                        tabContent.ComputeLayout(g, tabContent.Bounds);
                    }
                    break;
                }

                if (parent is RibbonGroup)
                {
                    if (tabContent != null)
                    {
                        // The group is looked up directly, and if that fails by searching for the
                        // command, before its collapsed state is checked.
                        RibbonGroupItem groupLayout = tabContent.FindItem(parent as RibbonGroup);
                        if (groupLayout == null)
                        {
                            groupLayout = tabContent.FindItem(command);
                        }
                        if (groupLayout != null && groupLayout.vertical)
                        {
                            // While set, _droppingCommand tells the popup which command to drop
                            // once it is shown; it is cleared when the call returns.
                            bfo = command;
                            if (groupLayout.PopupOpened && ChildMenu != null)
                            {
                                ChildMenu.DropCommand(command);
                            }
                            else
                            {
                                groupLayout.ShowPopup();
                            }
                            bfo = null;
                            return;
                        }
                        if (groupLayout != null)
                        {
                            parent = groupLayout.Group.ParentCommand;
                        }
                        else
                        {
                            parent = ((CommandBase)parent).ParentCommand;
                        }
                    }
                    else
                    {
                        parent = ((CommandBase)parent).ParentCommand;
                    }
                }
                else
                {
                    // The walk stops at the first parent that is neither a tab, a group nor a
                    // command, such as the ribbon itself.
                    if (!(parent is CommandBase))
                    {
                        break;
                    }
                    parent = ((CommandBase)parent).ParentCommand;
                }
            }

            if (command.ParentCommand is DropDownCommand)
            {
                if (ChildMenu != null && ChildMenu.DropDownItem == command.ParentCommand)
                {
                    ChildMenu.DropCommand(command);
                    return;
                }
                // Only the first caller sets _droppingCommand, so in a nested chain the innermost
                // requested command stays recorded while the outer drop-downs open.
                if (bfo == null)
                {
                    bfo = command;
                }
                ShowDropDown(command.ParentCommand as DropDownCommand);
                bfo = null;
                return;
            }

            // A command whose parent is the ribbon itself is handled only if it belongs to the
            // control box menu; any other such command returns without dropping.
            if (parent == this)
            {
                bool isControlBoxCommand = false;
                if (this.ControlBoxMenu.LeftCommands.Contains(command) || this.ControlBoxMenu.RightCommands.Contains(command) || this.ControlBoxMenu.BottomCommands.Contains(command))
                {
                    isControlBoxCommand = true;
                }
                if (isControlBoxCommand)
                {
                    if (ChildMenu != null)
                    {
                        ChildMenu.DropCommand(command);
                        return;
                    }
                    if (controlBoxButton != null)
                    {
                        if (bfo == null)
                        {
                            bfo = command;
                        }
                        ToggleControlBoxMenu();
                        bfo = null;
                    }
                }
                return;
            }

            if (tabContent != null)
            {
                foreach (RibbonGroupItem groupLayout in tabContent.Items)
                {
                    foreach (LayoutItem item in groupLayout.CommandLayoutItems)
                    {
                        if (item.Command == command)
                        {
                            // A matching item that is not a drop-down item ends the search in this
                            // group without dropping anything.
                            if (!(item is IDropDownCommand))
                            {
                                break;
                            }
                            ((IDropDownCommand)item).DropDown(true);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the ribbon loses focus, each active contextual tab is re-evaluated. It stays active
        /// if the hook form or the focused control's chain is among its associated controls. It is
        /// deactivated when focus is elsewhere and it has at least one associated control; tabs
        /// with no controls are left alone.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            if (activeContextualTabs.Count > 0)
            {
                for (int i = 0; i < activeContextualTabs.Count; i++)
                {
                    RibbonContextualTab contextualTab = activeContextualTabs[i];
                    if (contextualTab.Controls.Contains(GetHookForm()))
                    {
                        contextualTab.Active = true;
                    }
                    else
                    {
                        bool containsFocus = false;
                        for (Control c = GetHookForm().ActiveControl; c != null; c = RibbonUtilities.GetParent(c))
                        {
                            if (contextualTab.Controls.Contains(c))
                            {
                                contextualTab.Active = true;
                                containsFocus = true;
                                break;
                            }
                        }
                        if (!containsFocus && contextualTab.Controls.Count > 0)
                        {
                            contextualTab.Active = false;
                            // The index is stepped back so that, if the deactivated tab left the
                            // list, the entry that moved into this index is not skipped.
                            i--;
                        }
                    }
                }
            }
            base.OnLeave(e);
        }

        /// <summary>
        /// Intentionally empty: the whole client area is painted from the back buffer, so erasing
        /// the background first would only cause flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        #region ICommandContainer Members

        void ICommandContainer.InsertCommand(int index, CommandBase command)
        {
        }

        void ICommandContainer.RemoveCore(CommandBase command)
        {
            if (quickAccessCommands.Contains(command))
                quickAccessCommands.RemoveInternal(command);
            if (controlBoxCommands.Contains(command))
                controlBoxCommands.RemoveInternal(command);
        }

        void ICommandContainer.CommandAdded(CommandBase command)
        {
            if (Container != null && command.Container == null)
            {
                Container.Add(command);
                if (command.Key.Length == 0)
                    command.Key = command.Name;
            }
            InvalidateRibbonLayout();
        }

        void ICommandContainer.CommandRemoved(CommandBase command)
        {
            if (Container != null && command.Container != null)
                command.Container.Remove(command);
            if (command is ContainerControlCommand)
            {
                Control control = ((ContainerControlCommand)command).Control;
                if (control != null && Controls.Contains(control))
                    Controls.Remove(control);
            }
            InvalidateRibbonLayout();
        }

        void ICommandContainer.CommandClicked(CommandEventArgs e)
        {
            OnCommandClick(e);
        }

        bool ICommandContainer.CommandDropDownClosing(DropDownClosingEventArgs e)
        {
            OnCommandDropDownClosing(e);
            return e.Cancel;
        }

        void ICommandContainer.CommandDropDownClosed(CommandEventArgs e)
        {
            OnCommandDropDownClosed(e);
        }

        void ICommandContainer.CommandDropDownOpened(CommandEventArgs e)
        {
            OnCommandDropDownOpened(e);
        }

        bool ICommandContainer.CommandDropDownOpening(CommandCancelEventArgs e)
        {
            OnCommandDropDownOpening(e);
            return e.Cancel;
        }

        Ribbon ICommandContainer.Ribbon
        {
            get { return this; }
        }

        RibbonContextMenu ICommandContainer.RibbonContextMenu
        {
            get { return null; }
        }

        CommandType ICommandContainer.CommandType
        {
            get { return CommandType.Ribbon; }
        }

        CommandSizeStyle ICommandContainer.DefaultSizeStyle
        {
            get { return CommandSizeStyle.Small; }
        }

        bool ICommandContainer.IsEnabled
        {
            get { return Enabled; }
        }

        BoxStyle ICommandContainer.LayoutDirection
        {
            get { return BoxStyle.Horizontal; }
        }

        void ICommandContainer.CommandDisposed(CommandEventArgs e)
        {
            if (quickAccessCommands.Contains(e.Command))
                quickAccessCommands.Remove(e.Command);
            if (controlBoxCommands.Contains(e.Command))
                controlBoxCommands.Remove(e.Command);
        }

        bool ICommandContainer.CanBeParentTo(CommandType commandType)
        {
            switch (commandType)
            {
                case CommandType.Box:
                case CommandType.RibbonGroup:
                case CommandType.GalleryItem:
                    return false;
            }
            return true;
        }

        CommandCollection ICommandContainer.Commands
        {
            get { return quickAccessCommands; }
        }

        // An option button checked in the quick access toolbar unchecks the other option buttons
        // there.
        void ICommandContainer.CommandCheckedChanged(CommandEventArgs e)
        {
            ButtonCommand checkedButton = e.Command as ButtonCommand;
            if (checkedButton == null || !checkedButton.Checked || !checkedButton.ActAsOptionButton || !quickAccessCommands.Contains(e.Command))
                return;
            foreach (CommandBase cmd in quickAccessCommands)
            {
                if (cmd != e.Command && cmd is ButtonCommand && ((ButtonCommand)cmd).ActAsOptionButton)
                    ((ButtonCommand)cmd).Checked = false;
            }
        }

        #endregion

        #region IMouseEventTarget Members

        void IMouseEventTarget.InvokeMouseEnter()
        {
            if (Enabled)
                OnMouseEnter(EventArgs.Empty);
        }

        void IMouseEventTarget.InvokeMouseLeave()
        {
            if (Enabled)
                OnMouseLeave(EventArgs.Empty);
        }

        void IMouseEventTarget.InvokeMouseMove(MouseEventArgs e)
        {
            if (Enabled)
                OnMouseMove(e);
        }

        void IMouseEventTarget.InvokeMouseDown(MouseEventArgs e)
        {
            if (Enabled)
                OnMouseDown(e);
        }

        void IMouseEventTarget.InvokeMouseUp(MouseEventArgs e)
        {
            if (Enabled)
                OnMouseUp(e);
        }

        #endregion

        #region IKeyTipProvider Members

        // The ribbon itself carries no key tip; its tabs and commands do.
        bool IKeyTipProvider.HasKeyTip
        {
            get { return false; }
        }

        string IKeyTipProvider.KeyTip
        {
            get { return ""; }
        }

        #endregion

        bool IMessageFilter.PreFilterMessage(ref Message msg)
        {
            return ProcessFilterMessage(ref msg);
        }

        #region ICommandHost Members

        /// <summary>
        /// The height of one row of small commands in a group: the tab row height UpdateHeight
        /// computes from the font.
        /// </summary>
        internal int SmallItemHeight
        {
            get { return _tabRowHeight; }
        }

        /// <summary>
        /// The rows of small commands a group stacks.
        /// </summary>
        internal int MaxItemRows
        {
            get { return 3; }
        }

        /// <summary>
        /// Gets or sets whether tooltips are shown for the commands.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowToolTips
        {
            get { return showToolTips; }
            set { showToolTips = value; }
        }

        // The item that has the keyboard focus; it is drawn hot while it has it.
        internal LayoutItem GetFocusedItem()
        {
            return focusItem;
        }

        internal void SetFocusedItem(LayoutItem value)
        {
            if (focusItem == value)
                return;
            if (focusItem != null)
            {
                focusItem.Hot = false;
                focusItem.Invalidate();
            }
            focusItem = value;
            if (focusItem != null)
            {
                focusItem.Hot = true;
                focusItem.Invalidate();
            }
        }

        int ICommandHost.SmallItemHeight
        {
            get { return SmallItemHeight; }
        }

        Size ICommandHost.SmallImageSize
        {
            get { return imageSize; }
        }

        Size ICommandHost.LargeImageSize
        {
            get { return groupCaptionButtonSize; }
        }

        RibbonColors ICommandHost.ColorScheme
        {
            get { return ColorScheme; }
        }

        LayoutItem ICommandHost.FocusItem
        {
            get { return GetFocusedItem(); }
            set { this.SetFocusedItem(value); }
        }

        LayoutItem ICommandHost.MouseDownItem
        {
            get { return mouseDownItem; }
            set { mouseDownItem = value; }
        }

        // The element the keyboard moves to in the groups and the quick access bar: the ribbon's
        // focused item, drawn hot (GetFocusedItem() and SetFocusedItem(item)).
        LayoutItem ICommandHost.ActiveInputItem
        {
            get { return GetFocusedItem(); }
            set { SetFocusedItem(value); }
        }

        LayoutItem ICommandHost.SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; }
        }

        ImageList ICommandHost.GetImageList(CommandBase command)
        {
            return ImageList;
        }

        ImageList ICommandHost.GetLargeImageList(CommandBase command)
        {
            return LargeImageList;
        }

        int ICommandHost.MaxItemRows
        {
            get { return MaxItemRows; }
        }

        bool ICommandHost.IsInDesignMode
        {
            get { return DesignMode; }
        }

        Control ICommandHost.ParentControl
        {
            get { return this; }
        }

        PopupMenuWindow ICommandHost.ChildMenu
        {
            get { return childMenu; }
            set { this.ReplaceOpenMenu(value); }
        }

        CommandCollection ICommandHost.Commands
        {
            get { return quickAccessCommands; }
        }

        Form ICommandHost.ParentForm
        {
            get { return GetHookForm(); }
        }

        void ICommandHost.ShowQuickCustomizeMenu(CommandBase command)
        {
            ShowQuickCustomizeMenu(command);
        }

        /// <summary>
        /// Opens, at the mouse, the menu a right click on a command shows: add the command to or
        /// remove it from the quick access toolbar, move the toolbar below or above the ribbon,
        /// minimize the ribbon. Without a command only the last two entries are shown.
        /// </summary>
        internal void ShowQuickCustomizeMenu(CommandBase command)
        {
            if (DesignMode)
                return;
            if (customizeContextMenu != null)
            {
                customizeContextMenu.CommandClick -= new CommandEventHandler(ContextMenu_CommandClick);
                customizeContextMenu.Dispose();
            }
            customizedCommand = command;
            customizeContextMenu = new RibbonContextMenu();
            customizeContextMenu.VisualStyle = VisualStyle;
            if (command != null)
            {
                if (quickAccessCommands.Contains(command))
                    AddCustomizeMenuItem(CustomizeCommandButton.RemoveFromQuickAccessBar, RibbonBuiltInText.RemoveFromQA);
                else
                    AddCustomizeMenuItem(CustomizeCommandButton.AddToQuickAccessBar, RibbonBuiltInText.AddToQA);
                customizeContextMenu.Commands.Add(new SeparatorCommand());
            }
            AddCustomizeMenuItem(CustomizeCommandButton.QuickAccessBarPosition,
                quickAccessPosition == QuickAccessPosition.AboveRibbon ? RibbonBuiltInText.ShowBelowRibbon : RibbonBuiltInText.ShowAboveRibbon);
            customizeContextMenu.Commands.Add(new SeparatorCommand());
            ButtonCommand minimize = AddCustomizeMenuItem(CustomizeCommandButton.MinimizeRibbon, RibbonBuiltInText.MinimizeRibbon);
            minimize.Checked = Minimized;
            customizeContextMenu.CommandClick += new CommandEventHandler(ContextMenu_CommandClick);
            customizeContextMenu.Show(this);
        }

        private ButtonCommand AddCustomizeMenuItem(CustomizeCommandButton button, RibbonBuiltInText text)
        {
            ButtonCommand item = new ButtonCommand(button.ToString(), builtInTexts[text]);
            item.Tag = button;
            customizeContextMenu.Commands.Add(item);
            return item;
        }

        /// <summary>
        /// CustomizeCommandClick is raised first; its handler may cancel the entry's own action.
        /// </summary>
        private void ContextMenu_CommandClick(object sender, CommandEventArgs e)
        {
            if (!(e.Command.Tag is CustomizeCommandButton))
                return;
            CustomizeCommandButton button = (CustomizeCommandButton)e.Command.Tag;
            CustomizeCommandClickEventArgs args = new CustomizeCommandClickEventArgs(button);
            OnCustomizeCommandClick(args);
            if (!args.DoDefaultAction)
                return;
            switch (button)
            {
                case CustomizeCommandButton.AddToQuickAccessBar:
                    if (customizedCommand != null && !quickAccessCommands.Contains(customizedCommand))
                        quickAccessCommands.Add(customizedCommand);
                    break;
                case CustomizeCommandButton.RemoveFromQuickAccessBar:
                    if (customizedCommand != null && quickAccessCommands.Contains(customizedCommand))
                        quickAccessCommands.Remove(customizedCommand);
                    break;
                case CustomizeCommandButton.QuickAccessBarPosition:
                    QuickAccessPosition = quickAccessPosition == QuickAccessPosition.AboveRibbon ? QuickAccessPosition.BelowRibbon : QuickAccessPosition.AboveRibbon;
                    break;
                case CustomizeCommandButton.MinimizeRibbon:
                    Minimized = !Minimized;
                    break;
            }
        }

        Ribbon ICommandHost.Ribbon
        {
            get { return this; }
        }

        #endregion

        #region ITabContainer Members

        // A tab added to a ribbon with no selection becomes the selection when it is visible.
        void ITabContainer.TabAdded(RibbonTab tab)
        {
            tabStrip.InvalidateLayout();
            if (selectedTab == null)
                SelectFirstVisibleTab();
            InvalidateRibbonLayout();
        }

        // Removing the selected tab moves the selection to the first visible tab left.
        void ITabContainer.TabRemoved(RibbonTab tab)
        {
            tabStrip.InvalidateLayout();
            if (tab == selectedTab)
            {
                selectedTab.SetSelected(false);
                selectedTab = null;
                SelectFirstVisibleTab();
            }
            InvalidateRibbonLayout();
        }

        void ITabContainer.TabDisposed(RibbonTab tab)
        {
            if (tabCollection.Contains(tab))
                tabCollection.Remove(tab);
        }

        void ITabContainer.RemoveCore(RibbonTab tab)
        {
            tabCollection.RemoveCore(tab);
        }

        bool ITabContainer.IsEnabled
        {
            get { return Enabled; }
        }

        Ribbon ITabContainer.Ribbon
        {
            get { return this; }
        }

        #endregion
    }
}
