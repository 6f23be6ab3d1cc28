/*
 * Computes, hit-tests and paints a ribbon's title bar: the form icon or control-box button, a
 * quick access toolbar placed above the ribbon, contextual tab group headers, the document and
 * application caption text, and the caption buttons taken from the ribbon's nonClientAreaHandler.
 * The Bounds and FrameSize setters and the invalidation methods only set layoutDirty. Paint then
 * runs ComputeLayout before drawing, so geometry is rebuilt lazily on the next paint.
 * ComputeLayout places items in a fixed order: icon or control box, then the toolbar (shrunk until
 * it fits), then contextual groups, then the caption text split. The mouse handlers hit-test
 * against the rectangles from the last layout and return true when the title bar consumed the
 * event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.StatusBar;
using System.Drawing.Design;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Holds the layout results (iconBounds, the name rectangles, the contextual group items) and
    /// the hot and pushed button state between paints. It reads almost everything else from the
    /// owning ribbon.
    /// </summary>
    class RibbonTitleBar
    {
        /// <summary>
        /// Owning ribbon. Some members null-check it, but layout, mouse-down, mouse-up and painting
        /// dereference it directly, so a title bar is only usable with a non-null ribbon.
        /// </summary>
        private Ribbon ribbon;

        private Rectangle bounds;

        /// <summary>
        /// Recomputed by ComputeLayout: it becomes RibbonUtilities.SystemFrameBorderSize when
        /// formHandle is non-zero, otherwise Size.Empty.
        /// </summary>
        private Size frameSize = Size.Empty;

        /// <summary>
        /// Cache filled by the CaptionFont getter and emptied by ResetFont, so font changes take
        /// effect only after a reset.
        /// </summary>
        internal Font captionFont;

        /// <summary>
        /// Non-empty only while SendSystemMessage's synchronous SendMessage call is running. It is
        /// reset to Point.Empty afterwards.
        /// </summary>
        private Point menuPoint = Point.Empty;

        /// <summary>
        /// True only for the duration of SendSystemMessage's SendMessage call. Code reached from
        /// handling that message can therefore tell the send came from here.
        /// </summary>
        internal bool showingSystemMenu;
        /// <summary>
        /// Both dirty flags start true, so the first Paint builds the contextual group list and
        /// computes layout. A zero formHandle makes Paint take the solid-fill path until FormHandle
        /// is assigned.
        /// </summary>
        public RibbonTitleBar(Ribbon ribbon)
        {
            this.ribbon = ribbon;
            this.contextualTabsDirty = true;
            this.layoutDirty = true;
            this.formHandle = IntPtr.Zero;
            this.frameSize = Size.Empty;
        }
        /// <summary>
        /// After disposal the field is null, so the next CaptionFont read rebuilds the font from
        /// the current TitleBarFont and system caption size.
        /// </summary>
        public void ResetFont()
        {
            if (captionFont != null)
            {
                captionFont.Dispose();
                captionFont = null;
            }
        }
        /// <summary>
        /// The caption buttons are owned by the ribbon's nonClientAreaHandler. Without a handler
        /// this and the Minimize, Help and Maximize lookups return null, which is why layout and
        /// painting null-check every use.
        /// </summary>
        private ButtonArea CloseButton
        {
            get
            {
                if (this.ribbon.nonClientAreaHandler != null)
                {
                    return this.ribbon.nonClientAreaHandler.closeButton;
                }
                return null;
            }
        }
        private ButtonArea MinimizeButton
        {
            get
            {
                if (this.ribbon.nonClientAreaHandler != null)
                {
                    return this.ribbon.nonClientAreaHandler.minimizeButton;
                }
                return null;
            }
        }
        private ButtonArea HelpButton
        {
            get
            {
                if (this.ribbon.nonClientAreaHandler != null)
                {
                    return this.ribbon.nonClientAreaHandler.helpButton;
                }
                return null;
            }
        }
        private ButtonArea MaximizeButton
        {
            get
            {
                if (this.ribbon.nonClientAreaHandler != null)
                {
                    return this.ribbon.nonClientAreaHandler.maximizeButton;
                }
                return null;
            }
        }
        private VisualStyle CurrentVisualStyle
        {
            get
            {
                if (this.ribbon != null)
                {
                    return this.ribbon.VisualStyle;
                }
                return CurrentVisualStyle;
            }
        }



        /// <summary>
        /// Copy of bounds taken by the Bounds setter. ComputeLayout measures every rectangle from
        /// it rather than from bounds.
        /// </summary>
        private Rectangle layoutBounds;

        /// <summary>
        /// A non-zero handle switches on the frame-aware paths: frameSize takes the system border
        /// size, Paint draws the icon and caption text, and Invalidate and Redraw route through the
        /// ribbon. Setting it does not mark layout dirty, so the change reaches frameSize only on
        /// the next ComputeLayout.
        /// </summary>
        public IntPtr FormHandle
        {
            get
            {
                return this.formHandle;
            }
            set
            {
                this.formHandle = value;
            }
        }

        /// <summary>
        /// Only a different rectangle copies into layoutBounds and marks layout dirty; assigning
        /// the same value keeps the cached layout.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return this.bounds;
            }
            set
            {
                if (this.bounds != value)
                {
                    this.bounds = value;
                    this.layoutBounds = this.bounds;
                    this.layoutDirty = true;
                }
            }
        }

        /// <summary>
        /// Reads controlBoxButton without a null check, so it is meaningful only after
        /// ComputeLayout has assigned a control box item, which happens only in ControlBoxButton
        /// mode with the ribbon visible and not merged.
        /// </summary>
        public Rectangle ControlBoxBounds
        {
            get
            {
                return this.controlBoxButton.areaBounds;
            }
        }
        /// <summary>
        /// Clamps the frame height to at most 4. For example, a frame height of 8 gives 4, 3 gives
        /// 3, and an empty frame gives 0.
        /// </summary>
        public int TopBorderHeight
        {
            get
            {
                int height = this.FrameSize.Height;
                if (height > 4)
                {
                    height = 4;
                }
                return height;
            }
        }

        /// <summary>
        /// Only a real change marks layout dirty. ComputeLayout itself writes the field directly,
        /// so its own update does not re-dirty the layout.
        /// </summary>
        public Size FrameSize
        {
            get
            {
                return this.frameSize;
            }
            set
            {
                if (this.frameSize != value)
                {
                    this.frameSize = value;
                    this.layoutDirty = true;
                }
            }
        }

        /// <summary>
        /// Empty unless the ribbon has a hook form. The literal "Separator" is appended only when
        /// both the document name and the application name are non-empty, so DocumentText followed
        /// by ApplicationText equals CaptionText.
        /// </summary>
        public string DocumentText
        {
            get
            {
                string text = "";
                if (this.ribbon != null && this.ribbon.GetHookForm() != null)
                {
                    text = this.ribbon.DocumentName;
                    if (text.Length > 0 && this.ribbon.ApplicationName.Length > 0)
                    {
                        text += "Separator";
                    }
                }
                return text;
            }
        }
        /// <summary>
        /// Empty when there is no ribbon or hook form, so the application text is never measured or
        /// drawn outside a form.
        /// </summary>
        public string ApplicationText
        {
            get
            {
                string text = "";
                if (this.ribbon != null && this.ribbon.GetHookForm() != null)
                {
                    text = this.ribbon.ApplicationName;
                }
                return text;
            }
        }
        /// <summary>
        /// Same concatenation that ComputeLayout and Paint build from DocumentText plus
        /// ApplicationText. Paint uses its length to decide whether to draw any caption text at
        /// all.
        /// </summary>
        public string CaptionText
        {
            get
            {
                string text = "";
                if (this.ribbon != null && this.ribbon.GetHookForm() != null)
                {
                    text = this.ribbon.DocumentName;
                    if (text.Length > 0 && this.ribbon.ApplicationName.Length > 0)
                    {
                        text += "Separator";
                    }
                    text += this.ribbon.ApplicationName;
                }
                return text;
            }
        }

        /// <summary>
        /// Returns the ribbon's bes object, which every background and caption button painter in
        /// this class reads its colours from.
        /// </summary>
        public RibbonColors ColorScheme
        {
            get
            {
                if (this.ribbon != null)
                {
                    return this.ribbon.bes;
                }
                return null;
            }
        }
        /// <summary>
        /// Within this class hotButton and pushedButton are only ever assigned the control box item
        /// or null. The caption-button pair below is set through the internal properties.
        /// </summary>
        private ButtonArea hotButton;

        private ButtonArea pushedButton;

        private ButtonArea pressedCaptionButton;

        private ButtonArea hotCaptionButton;

        /// <summary>
        /// Clears Hot on the previous button before marking the new one, so at most one button is
        /// hot through this property. The title bar is invalidated only when the value actually
        /// changes.
        /// </summary>
        public ButtonArea HotButton
        {
            get
            {
                return this.hotButton;
            }
            set
            {
                if (this.hotButton != value)
                {
                    if (this.hotButton != null)
                    {
                        this.hotButton.Hot = false;
                    }
                    this.hotButton = value;
                    if (this.hotButton != null)
                    {
                        this.hotButton.Hot = true;
                    }
                    this.Invalidate(true);
                }
            }
        }
        /// <summary>
        /// Same hand-over as HotButton but for the Pushed flag. HandleMouseUp sets it to null on
        /// every release, so no button stays pushed after a click.
        /// </summary>
        public ButtonArea PushedButton
        {
            get
            {
                return this.pushedButton;
            }
            set
            {
                if (this.pushedButton != value)
                {
                    if (this.pushedButton != null)
                    {
                        this.pushedButton.Pushed = false;
                    }
                    this.pushedButton = value;
                    if (this.pushedButton != null)
                    {
                        this.pushedButton.Pushed = true;
                    }
                    this.Invalidate(true);
                }
            }
        }
        /// <summary>
        /// Pressing a caption button first clears HotCaptionButton, so a button is never drawn hot
        /// and pressed at once. Clearing the pressed button does not restore any hot state.
        /// </summary>
        internal ButtonArea PressedCaptionButton
        {
            get
            {
                return this.pressedCaptionButton;
            }
            set
            {
                if (this.pressedCaptionButton != value)
                {
                    if (this.pressedCaptionButton != null)
                    {
                        this.pressedCaptionButton.Pushed = false;
                    }
                    this.pressedCaptionButton = value;
                    if (this.pressedCaptionButton != null)
                    {
                        this.HotCaptionButton = null;
                        this.pressedCaptionButton.Pushed = true;
                    }
                    this.Invalidate(true);
                }
            }
        }
        /// <summary>
        /// Hand-over of the Hot flag for frame caption buttons. It invalidates on change, so
        /// setting it from PressedCaptionButton adds a second invalidation.
        /// </summary>
        internal ButtonArea HotCaptionButton
        {
            get
            {
                return this.hotCaptionButton;
            }
            set
            {
                if (this.hotCaptionButton != value)
                {
                    if (this.hotCaptionButton != null)
                    {
                        this.hotCaptionButton.Hot = false;
                    }
                    this.hotCaptionButton = value;
                    if (this.hotCaptionButton != null)
                    {
                        this.hotCaptionButton.Hot = true;
                    }
                    this.Invalidate(true);
                }
            }
        }
        /// <summary>
        /// One ContextualTabGroupItem per active contextual tab, rebuilt by CreateContextualTabs.
        /// ComputeLayout enumerates it without a null check, relying on contextualTabsDirty being
        /// true until the first build.
        /// </summary>
        internal IList<ContextualTabGroupItem> contextualTabs;

        private bool contextualTabsDirty;

        internal bool layoutDirty;

        /// <summary>
        /// Always replaces the list, so every group's previous layout state (areaBounds, isShown,
        /// tabsSpan) is discarded. The list stays empty when the ribbon is hidden or merged, which
        /// hides all group headers.
        /// </summary>
        public void CreateContextualTabs()
        {
            this.contextualTabs = new List<ContextualTabGroupItem>();
            if (this.ribbon.Visible && !this.ribbon.IsMerged())
            {
                foreach (RibbonContextualTab current in this.ribbon.activeContextualTabs)
                {
                    this.contextualTabs.Add(new ContextualTabGroupItem(current, this.ribbon));
                }
            }
            this.contextualTabsDirty = false;
        }
        /// <summary>
        /// Marks both the group list and the layout stale but does not repaint. InvalidateLayout is
        /// the variant that also calls Redraw.
        /// </summary>
        internal void InvalidateContextualTabs()
        {
            this.contextualTabsDirty = true;
            this.layoutDirty = true;
        }
        internal void InvalidateLayout()
        {
            this.layoutDirty = true;
            Redraw();
        }
        private IntPtr formHandle;

        /// <summary>
        /// With a TitleBarFont, the result uses that font's family and style at the system caption
        /// font's size. For example, a 12pt bold title font with a 9pt system caption font gives
        /// 9pt bold. The result is cached until ResetFont.
        /// </summary>
        public Font CaptionFont
        {
            get
            {
                if (this.captionFont != null)
                {
                    return this.captionFont;
                }
                if (this.ribbon.TitleBarFont != null)
                {
                    using (Font systemFont = SystemFonts.CaptionFont)
                    {
                        this.captionFont = new Font(this.ribbon.TitleBarFont.FontFamily, systemFont.Size, this.ribbon.TitleBarFont.Style);
                    }
                    return this.captionFont;
                }
                this.captionFont = SystemFonts.CaptionFont;
                return this.captionFont;
            }
        }
        /// <summary>
        /// The control box is tested first: it clears the toolbar's hover item and becomes
        /// HotButton. The icon consumes the move without changing HotButton. Anywhere else,
        /// HotButton is cleared and the move is forwarded to the quick access toolbar, whose answer
        /// is returned.
        /// </summary>
        public bool HandleMouseMove(Point point)
        {
            if (this.controlBoxButton != null && this.controlBoxButton.areaBounds.Contains(point))
            {
                if (this.quickAccessToolbar != null)
                {
                    ((QuickAccessToolbar)this.quickAccessToolbar).SetItemUnderMouse((LayoutItem)null);
                }
                this.HotButton = (ButtonArea)this.controlBoxButton;
                return true;
            }
            if (this.iconBounds.Contains(point))
            {
                return true;
            }
            this.HotButton = null;
            return this.quickAccessToolbar != null && this.quickAccessToolbar.FormMouseMove(point);
        }
        /// <summary>
        /// The two fields are set before and restored after the call; because SendMessage is
        /// synchronous, they are set exactly while the hook form processes the message.
        /// </summary>
        private void SendSystemMessage(Point point, int message, IntPtr wParam)
        {
            this.showingSystemMenu = true;
            this.menuPoint = point;
            Win32NativeMethods.SendMessage(this.ribbon.GetHookForm().Handle, message, wParam, IntPtr.Zero);
            this.showingSystemMenu = false;
            this.menuPoint = Point.Empty;

        }
        private LayoutItem controlBoxButton;

        /// <summary>
        /// Created by ComputeLayout when the toolbar is positioned above the ribbon, and set to
        /// null otherwise. Mouse handlers forward to it only when it exists.
        /// </summary>
        private TitleBarQuickAccessToolbar quickAccessToolbar;

        /// <summary>
        /// Set by ComputeLayout; it is Rectangle.Empty whenever a control box item is shown, so
        /// icon hit tests then never match.
        /// </summary>
        internal Rectangle iconBounds;
        /// <summary>
        /// Hides any super tip first. A right press on the icon is consumed only when the control
        /// box mode is not ControlBoxButton. The control box always consumes it, and anything else
        /// goes to the toolbar as a right-button press.
        /// </summary>
        public bool HandleRightButtonDown(Point point)
        {
            if (this.ribbon != null)
            {
                this.ribbon.ShowSuperTip(null);
            }
            if (this.iconBounds.Contains(point))
            {
                return this.ribbon != null && this.ribbon.GetEffectiveControlBoxMode() != ControlBoxMode.ControlBoxButton;
            }
            if (this.controlBoxButton != null && this.controlBoxButton.areaBounds.Contains(point))
            {
                return true;
            }
            return this.quickAccessToolbar != null && ((QuickAccessToolbar)this.quickAccessToolbar).FormMouseDown(point, MouseButtons.Right);
        }
        /// <summary>
        /// A double-click on the control box closes the hook form only when
        /// ControlBoxDoubleClickAction is CloseForm and not in design mode, but it is consumed
        /// either way. The icon test uses bounds grown by 1 pixel per side, so a 16x16 icon at
        /// (5,6) accepts hits in (4,5) 18x18.
        /// </summary>
        public bool HandleDoubleClick(Point point)
        {
            if (this.controlBoxButton != null && this.controlBoxButton.areaBounds.Contains(point))
            {
                if (!this.ribbon.IsInDesignMode && this.ribbon.ControlBoxDoubleClickAction == ControlBoxDoubleClickAction.CloseForm && this.ribbon.GetHookForm() != null)
                {
                    this.ribbon.GetHookForm().Close();
                }
                return true;
            }
            Rectangle iconArea = this.iconBounds;
            iconArea.Inflate(1, 1);
            return iconArea.Contains(point) && this.ribbon != null && this.ribbon.GetEffectiveControlBoxMode() != ControlBoxMode.ControlBoxButton;
        }
        /// <summary>
        /// Mirror of the right-button rule: the icon consumes a left press only in ControlBoxButton
        /// mode. The control box becomes pushed and toggles its menu. Presses on contextual group
        /// headers are consumed here so HandleMouseUp can select a tab on release.
        /// </summary>
        public bool HandleMouseDown(Point point)
        {
            if (this.ribbon != null)
            {
                this.ribbon.ShowSuperTip(null);
            }
            if (this.iconBounds.Contains(point))
            {
                return this.ribbon != null && this.ribbon.GetEffectiveControlBoxMode() == ControlBoxMode.ControlBoxButton;
            }
            if (this.controlBoxButton != null && this.controlBoxButton.areaBounds.Contains(point))
            {
                this.PushedButton = (ButtonArea)this.controlBoxButton;
                this.ribbon.ToggleControlBoxMenu();
                return true;
            }
            if (this.quickAccessToolbar != null && ((QuickAccessToolbar)this.quickAccessToolbar).FormMouseDown(point, MouseButtons.Left))
            {
                return true;
            }
            if (this.contextualTabs != null)
            {
                using (IEnumerator<ContextualTabGroupItem> enumerator = this.contextualTabs.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ContextualTabGroupItem current = enumerator.Current;
                        if (current.areaBounds.Contains(point))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// PushedButton is cleared before any test, so a release anywhere ends the pushed look. A
        /// right release on the control box opens the quick customize menu. A release the toolbar
        /// handles also clears the ribbon's MouseDownItem.
        /// </summary>
        public bool HandleMouseUp(Point point, MouseButtons button)
        {
            this.PushedButton = null;
            if (this.ribbon == null)
            {
                return false;
            }
            if (button == MouseButtons.Right && this.controlBoxButton != null && this.controlBoxButton.areaBounds.Contains(point))
            {
                this.ribbon.ShowQuickCustomizeMenu(null);
                return true;
            }
            if (this.quickAccessToolbar != null && this.quickAccessToolbar.FormMouseUp(point, button))
            {
                ((ICommandHost)this.ribbon).MouseDownItem = null;
                return true;
            }
            if (button == MouseButtons.Left)
            {
                if (this.contextualTabs != null)
                {
                    using (IEnumerator<ContextualTabGroupItem> enumerator = this.contextualTabs.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            ContextualTabGroupItem current = enumerator.Current;
                            if (current.areaBounds.Contains(point))
                            {
                                // Selects the first tab of the group that is both visible and
                                // enabled. A group with no such tab falls through to later groups
                                // and then to the control box test, instead of consuming the
                                // click.
                                foreach (RibbonTab tab in current.ContextualTab.Tabs)
                                {
                                    if (tab.Visible && tab.Enabled)
                                    {
                                        this.ribbon.SelectedTab = tab;
                                        // A minimized ribbon needs its popup shown, or the newly
                                        // selected tab would not appear.
                                        if (this.ribbon.Minimized)
                                        {
                                            this.ribbon.tabStrip.ShowMinimizedPopup();
                                        }
                                        if (this.ribbon.IsInDesignMode)
                                        {
                                            this.ribbon.SelectComponentInDesigner((Component)current.ContextualTab);
                                        }
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                if (this.controlBoxButton != null && this.controlBoxButton.areaBounds.Contains(point))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Written by the last step of ComputeLayout, together with documentNameBounds. Paint draws
        /// the two caption strings into these rectangles.
        /// </summary>
        private Rectangle applicationNameBounds;

        private Rectangle documentNameBounds;
        /// <summary>
        /// Caption button hot and pressed states are always cleared. A hot control box is kept only
        /// while the cursor, converted to ribbon client coordinates, still lies inside the ribbon's
        /// bga rectangle. The toolbar's hover item is always reset.
        /// </summary>
        public void ClearButtonStates()
        {
            this.HotCaptionButton = null;
            this.PressedCaptionButton = null;
            if (this.HotButton == this.controlBoxButton)
            {
                Rectangle buttonArea = this.ribbon.bga;
                if (!buttonArea.Contains(this.ribbon.PointToClient(Cursor.Position)))
                {
                    this.HotButton = null;
                }
            }
            else
            {
                this.HotButton = null;
            }
            if (this.quickAccessToolbar != null)
            {
                ((QuickAccessToolbar)this.quickAccessToolbar).SetItemUnderMouse((LayoutItem)null);
            }
        }
        /// <summary>
        /// Rebuilds groups if needed, then places the control box or icon, then the quick access
        /// toolbar from left to right, then the contextual group headers. Whatever width remains is
        /// divided between the document and application text. Each stage narrows availableWidth and
        /// moves left forward for the next one.
        /// </summary>
        public void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer)
        {
            if (this.contextualTabsDirty)
            {
                CreateContextualTabs();
            }
            // The control box item is created once and reused while the mode is ControlBoxButton
            // and the ribbon is visible and not merged. Otherwise it is dropped, which turns off
            // every control-box path below and in the mouse handlers.
            if (this.ribbon.Visible && this.ribbon.GetEffectiveControlBoxMode() == ControlBoxMode.ControlBoxButton && !this.ribbon.IsMerged())
            {
                if (this.ribbon.controlBoxButton == null)
                {
                    this.ribbon.controlBoxButton = new ControlBoxButtonItem(this.ribbon);
                }
            }
            else
            {
                this.ribbon.controlBoxButton = null;
            }
            this.controlBoxButton = this.ribbon.controlBoxButton;
            // Cleared before the geometry is computed, so the narrow-caption early return at the
            // end still leaves the layout marked as current.
            this.layoutDirty = false;
            // Vertical shift shared by the control box, toolbar and caption area. In the
            // client-area branch a maximized form adds 4 before placing bga and removes 2
            // afterwards, so those later items sit 2 pixels lower.
            int topOffset = 0;
            // Above the strip only where the frame handler (nonClientAreaHandler) paints the caption in the form's frame;
            // a caption strip in the ribbon's client area holds the button.
            if (!this.ribbon.IsFrameOnGlass() && this.ribbon.nonClientAreaHandler != null)
            {
                // Places the rectangle relative to the strip's height. With Y 0, height 30 and a
                // top border of 4, the top is 0 + 4 - 30 + 4 = -22.
                this.ribbon.bga = new Rectangle(4, this.layoutBounds.Y + TopBorderHeight - this.layoutBounds.Height + 4, this.ribbon.GetApplicationButtonSize().Width, this.ribbon.GetApplicationButtonSize().Height);
            }
            else
            {
                if (this.ribbon.IsFormMaximized())
                {
                    topOffset += 4;
                }
                int iconLeft = 4;
                Size systemSize = RibbonUtilities.SystemFrameBorderSize;
                if (!systemSize.IsEmpty)
                {
                    // The top is offset by the system frame height capped at 8. For example, a
                    // frame height of 4 on a maximized form gives Y + 4 + 4.
                    this.ribbon.bga = new Rectangle(this.layoutBounds.X + iconLeft, this.layoutBounds.Y + Math.Min(8, RibbonUtilities.SystemFrameBorderSize.Height) + topOffset, this.ribbon.GetApplicationButtonSize().Width, this.ribbon.GetApplicationButtonSize().Height);
                }
                else
                {
                    // With no system frame size reported, a fixed 4-pixel inset is used.
                    this.ribbon.bga = new Rectangle(this.layoutBounds.X + iconLeft, this.layoutBounds.Y + 4, this.ribbon.GetApplicationButtonSize().Width, this.ribbon.GetApplicationButtonSize().Height);
                }
                if (this.ribbon.IsFormMaximized())
                {
                    topOffset -= 2;
                }
            }
            // Written straight to the field rather than through FrameSize, so the layout computed
            // here is not marked dirty again.
            if (this.formHandle == IntPtr.Zero)
            {
                this.frameSize = Size.Empty;
            }
            else
            {
                this.frameSize = RibbonUtilities.SystemFrameBorderSize;
            }
            Size iconSize = this.ribbon.GetApplicationButtonSize();
            int iconWidth = iconSize.Width;
            // Starting indent is 4 in ControlBoxButton mode and 1 otherwise, and it grows by the
            // frame width under composition. For example, a frame width of 8 with a control box
            // gives 12.
            int leftOffset = (this.ribbon.GetEffectiveControlBoxMode() == ControlBoxMode.ControlBoxButton) ? 4 : 1;
            if (this.ribbon.IsCompositionEnabled)
            {
                leftOffset += this.frameSize.Width;
            }
            if (this.controlBoxButton != null)
            {
                // A maximized form puts the control box 10 pixels below the top instead of 8,
                // before adding topOffset.
                if (this.ribbon.IsFormMaximized())
                {
                    this.controlBoxButton.areaBounds = new Rectangle(this.layoutBounds.X + leftOffset, this.layoutBounds.Y + 10 + topOffset, this.ribbon.GetApplicationButtonSize().Width, this.ribbon.GetApplicationButtonSize().Height);
                }
                else
                {
                    this.controlBoxButton.areaBounds = new Rectangle(this.layoutBounds.X + leftOffset, this.layoutBounds.Y + 8 + topOffset, this.ribbon.GetApplicationButtonSize().Width, this.ribbon.GetApplicationButtonSize().Height);
                }
                this.iconBounds = Rectangle.Empty;
            }
            else
            {
                // Centres the icon within the height minus 4, then moves it down 2. For a 30-pixel
                // strip and a 16-pixel icon this gives (30 - 4 - 16) / 2 + 2 = 7.
                int iconTop = this.layoutBounds.Y + (this.layoutBounds.Height - 4 - this.ribbon.GetApplicationButtonSize().Height) / 2 + 2;
                if (this.ribbon.IsCompositionEnabled)
                {
                    if (this.ribbon.IsFormMaximized())
                    {
                        iconTop += 4;
                    }
                    else
                    {
                        iconTop += 2;
                    }
                }
                // On Windows version 6.2.9200 or later, with the ribbon docked top on a form,
                // handling the title bar and with the frame on glass, the icon moves 6 pixels
                // right. Text after it then shifts 3 more.
                Version windows8Version = new Version(6, 2, 9200, 0);
                bool onWindows8 = false;
                if (Environment.OSVersion.Platform == System.PlatformID.Win32NT && (Environment.OSVersion.Version >= windows8Version && this.ribbon != null && (this.ribbon.Dock == System.Windows.Forms.DockStyle.Top && this.ribbon.IsOnForm()) && this.ribbon.HandlesTitleBar && this.ribbon.IsFrameOnGlass()))
                {
                    leftOffset += 6;
                    onWindows8 = true;
                }
                this.iconBounds = new Rectangle(this.layoutBounds.X + leftOffset, iconTop, this.ribbon.GetApplicationButtonSize().Width, this.ribbon.GetApplicationButtonSize().Height);
                // In ControlBoxButton mode with no control box item and no quick access commands,
                // the icon's reserved width becomes the strip height minus 8.
                if (this.ribbon.GetEffectiveControlBoxMode() == ControlBoxMode.ControlBoxButton && this.ribbon.QuickAccessCommands.Count == 0)
                {
                    iconWidth = this.layoutBounds.Height - 8;
                }
                if (onWindows8)
                {
                    leftOffset += 3;
                }
            }
            // Starts from the strip width less the icon and a 12-pixel margin, then subtracts each
            // existing caption button's width. For example, 800 - 16 - 12 - 3 x 30 = 682.
            int availableWidth = this.layoutBounds.Width - iconWidth - 12;
            int left = this.layoutBounds.X + iconWidth;
            // Text start skips the icon plus leftOffset and a gap of 6 for a control box or 4
            // otherwise. For example, X 0, icon 16 and leftOffset 12 with a control box give left
            // = 34.
            if (this.ribbon.GetEffectiveControlBoxMode() == ControlBoxMode.ControlBoxButton)
            {
                left += leftOffset + 6;
            }
            else
            {
                left += leftOffset + 4;
            }
            if (MinimizeButton != null)
            {
                availableWidth -= MinimizeButton.areaBounds.Width;
            }
            if (MaximizeButton != null)
            {
                availableWidth -= MaximizeButton.areaBounds.Width;
            }
            if (CloseButton != null)
            {
                availableWidth -= CloseButton.areaBounds.Width;
            }
            if (HelpButton != null)
            {
                availableWidth -= HelpButton.areaBounds.Width;
            }
            // Remembered so the contextual-group pass can recompute left from the toolbar's start
            // after shrinking it again.
            int quickAccessLeft = left;
            if (this.ribbon.Visible && !this.ribbon.IsMerged() && this.ribbon.QuickAccessPosition == QuickAccessPosition.AboveRibbon)
            {
                // The toolbar is created once and registered as the ribbon's quickAccessBar. When
                // it is not shown above the ribbon, the field is set back to null.
                if (this.quickAccessToolbar == null)
                {
                    this.quickAccessToolbar = new TitleBarQuickAccessToolbar(this.ribbon, this);
                    this.ribbon.quickAccessBar = this.quickAccessToolbar;
                }
                // The toolbar sits just below the frame border when there is one, otherwise 1
                // pixel from the top, plus topOffset in both cases.
                if (this.frameSize.Height > 0)
                {
                    this.quickAccessToolbar.ComputeLayout(g, left, this.layoutBounds.Y + this.frameSize.Height + topOffset);
                }
                else
                {
                    this.quickAccessToolbar.ComputeLayout(g, left, this.layoutBounds.Y + 1 + topOffset);
                }
                // Reserves the toolbar width plus a 20-pixel gap and keeps calling Shrink while
                // under 30 pixels would remain. For example, 300 available with a 260-pixel
                // toolbar leaves 20, so it shrinks; at 200 wide it leaves 80 and stops. A toolbar
                // shrunk to zero width reserves only 10.
                if (this.quickAccessToolbar.bounds.Width > 0)
                {
                    int remaining = availableWidth - (this.quickAccessToolbar.bounds.Width + 20);
                    while (remaining < 30)
                    {
                        // QuickAccessToolbar.AnyPopupOpen answers whether an item (or the customize button) is
                        // still shown, that is, whether Shrink has anything left to hide.
                        if (!this.quickAccessToolbar.AnyPopupOpen())
                        {
                            break;
                        }
                        this.quickAccessToolbar.Shrink(g);
                        if (this.quickAccessToolbar.bounds.Width > 0)
                        {
                            remaining = availableWidth - (this.quickAccessToolbar.bounds.Width + 20);
                        }
                        else
                        {
                            remaining = availableWidth - 10;
                        }
                    }
                    // The caption area begins after the toolbar and its gap. A toolbar that starts
                    // with zero width leaves left and availableWidth unchanged.
                    availableWidth = remaining;
                    if (this.quickAccessToolbar.bounds.Width > 0)
                    {
                        left += this.quickAccessToolbar.bounds.Width + 20;
                    }
                    else
                    {
                        left += 10;
                    }
                }
            }
            else
            {
                this.quickAccessToolbar = null;
            }
            Rectangle captionArea = new Rectangle(left, this.layoutBounds.Y + topOffset, availableWidth, this.layoutBounds.Height);
            // -1 marks that no group has been shown yet. After the loop, tabsLeft and tabsRight
            // span all shown group headers.
            int tabsLeft = -1;
            int tabsRight = -1;
            using (IEnumerator<ContextualTabGroupItem> enumerator = this.contextualTabs.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ContextualTabGroupItem current = enumerator.Current;
                    Rectangle tabBounds = this.ribbon.GetContextualTabBounds(g, current.ContextualTab);
                    // A group whose tabs have no bounds is hidden; its areaBounds is not reset
                    // here.
                    if (tabBounds.IsEmpty)
                    {
                        current.isShown = false;
                    }
                    else
                    {
                        // The group starts left of the caption start, so it collides with the
                        // toolbar or icon. With a visible toolbar, the toolbar is shrunk against
                        // the group's X using the same 30-pixel rule. captionArea keeps the left
                        // value computed before this pass.
                        if (tabBounds.X < left)
                        {
                            if (this.quickAccessToolbar != null && this.quickAccessToolbar.bounds.Width > 0)
                            {
                                int remaining = tabBounds.X - (this.quickAccessToolbar.bounds.Width + 20);
                                while (remaining < 30)
                                {
                                    if (!this.quickAccessToolbar.AnyPopupOpen())
                                    {
                                        break;
                                    }
                                    this.quickAccessToolbar.Shrink(g);
                                    if (this.quickAccessToolbar.bounds.Width > 0)
                                    {
                                        remaining = tabBounds.X - (this.quickAccessToolbar.bounds.Width + 20);
                                    }
                                    else
                                    {
                                        remaining = tabBounds.X - 10;
                                    }
                                }
                                availableWidth = remaining;
                                if (this.quickAccessToolbar.bounds.Width > 0)
                                {
                                    left = quickAccessLeft + this.quickAccessToolbar.bounds.Width + 20;
                                }
                                else
                                {
                                    left = quickAccessLeft + 10;
                                }
                            }
                            else
                            {
                                // With no toolbar to shrink, the header is clipped to start 10
                                // pixels before left and its left edge is flagged hidden. For
                                // example, left 50 and a group at X 30 with width 100 become X 40
                                // with width 90, keeping its right edge at 130.
                                int overlap = left - tabBounds.X - 10;
                                tabBounds.X = left - 10;
                                tabBounds.Width -= overlap;
                                current.leftEdgeShown = false;
                            }
                        }
                        else
                        {
                            current.leftEdgeShown = true;
                        }
                        // Under composition with a control box in the Office2007 style, headers
                        // move right by the frame width.
                        if (this.ribbon.IsCompositionEnabled && this.ribbon.GetEffectiveControlBoxMode() == ControlBoxMode.ControlBoxButton && this.ribbon.VisualStyle == VisualStyle.Office2007)
                        {
                            tabBounds.Offset(this.frameSize.Width, 0);
                        }
                        // tabsSpan keeps the bounds before right-side clipping, while areaBounds
                        // is laid out from the clipped rectangle.
                        current.tabsSpan = tabBounds;
                        if (tabBounds.Right > captionArea.Right)
                        {
                            tabBounds.Width = captionArea.Right - tabBounds.X;
                        }
                        // A header squeezed to zero or negative width past the caption area's
                        // right edge is hidden and loses its hit area, so mouse handlers ignore
                        // it.
                        if (tabBounds.Width <= 0)
                        {
                            current.areaBounds = Rectangle.Empty;
                            current.isShown = false;
                        }
                        else
                        {
                            current.isShown = true;
                            if (tabsLeft == -1 || tabBounds.X < tabsLeft)
                            {
                                tabsLeft = tabBounds.X;
                            }
                            if (tabsRight == -1 || tabBounds.Right > tabsRight)
                            {
                                tabsRight = tabBounds.Right;
                            }
                            // Each shown header spans the full strip height, from
                            // layoutBounds.Top, regardless of topOffset.
                            current.ComputeLayout(g, textRenderer, tabBounds.Left, this.layoutBounds.Top, tabBounds.Width, this.layoutBounds.Height);
                        }
                    }
                }
            }
            Rectangle textArea = Rectangle.Empty;
            textRenderer.Alignment = StringAlignment.Center;
            // With groups shown, the text goes right of the groups when half of what precedes the
            // text's right-aligned start still lies past tabsRight. Otherwise it goes left of the
            // groups if that is wide enough, else right of them if wider than the text, else left
            // anyway. For example, Right 700 and text 200 give 250, so groups ending at 240 put
            // the text from 240.
            if (tabsLeft != -1)
            {
                string text = this.DocumentText + ApplicationText;
                int captionWidth = (int)textRenderer.MeasureText(g, text, CaptionFont, 0, 0).Width;
                Rectangle leftArea = new Rectangle(captionArea.Left, captionArea.Top, tabsLeft - captionArea.Left, this.layoutBounds.Height);
                if ((captionArea.Right - captionWidth) / 2 > tabsRight)
                {
                    textArea = new Rectangle(tabsRight, captionArea.Top, captionArea.Right - tabsRight, captionArea.Height);
                }
                else if (leftArea.Width < captionWidth)
                {
                    // Unlike the other choices, this right-hand area starts below the frame border
                    // and is shortened by the frame height.
                    Rectangle rightArea = new Rectangle(tabsRight, this.layoutBounds.Top + this.frameSize.Height, captionArea.Right - tabsRight, this.layoutBounds.Height - this.frameSize.Height);
                    if (rightArea.Width > captionWidth)
                    {
                        textArea = rightArea;
                    }
                    else
                    {
                        textArea = leftArea;
                    }
                }
                else
                {
                    textArea = leftArea;
                }
            }
            else
            {
                // Without shown groups, the whole caption area holds the text.
                textArea = new Rectangle(captionArea.Left, captionArea.Top, captionArea.Width, captionArea.Height);
            }
            if (!textArea.IsEmpty)
            {
                int documentWidth = (int)textRenderer.MeasureText(g, DocumentText, CaptionFont, 0, 0).Width;
                int applicationWidth = 0;
                if (ApplicationText.Length > 0)
                {
                    applicationWidth = (int)textRenderer.MeasureText(g, ApplicationText, CaptionFont, 0, 0).Width;
                }
                // When both texts do not fit, the width of the literal "Placeholder" becomes the
                // application text's minimum. For example, area 200, document 150 and minimum 60
                // leave 50, which is 60 or less, so the application gets 60 and the document 140.
                // This path returns without centring.
                if (documentWidth + applicationWidth > textArea.Width)
                {
                    int minimumWidth = (int)textRenderer.MeasureText(g, "Placeholder", CaptionFont, 0, 0).Width;
                    applicationWidth = minimumWidth;
                    if (textArea.Width - documentWidth <= minimumWidth)
                    {
                        applicationWidth = minimumWidth;
                        documentWidth = textArea.Width - applicationWidth;
                    }
                    else
                    {
                        applicationWidth = textArea.Width - documentWidth;
                    }
                    this.documentNameBounds = new Rectangle(textArea.X, textArea.Y, documentWidth, textArea.Height);
                    this.applicationNameBounds = new Rectangle(this.documentNameBounds.Right, textArea.Y, applicationWidth, textArea.Height);
                    return;
                }
                // Text that fits is centred when the ribbon is visible and not merged. For
                // example, area X 100 and width 400 with widths 120 and 80 put the document at 100
                // + 100 = 200. Otherwise the text is left-aligned.
                if (this.ribbon.Visible && !this.ribbon.IsMerged())
                {
                    this.documentNameBounds = new Rectangle(textArea.X + (textArea.Width - documentWidth - applicationWidth) / 2, textArea.Y, documentWidth, textArea.Height);
                }
                else
                {
                    this.documentNameBounds = new Rectangle(textArea.X, textArea.Y, documentWidth, textArea.Height);
                }
                this.applicationNameBounds = new Rectangle(this.documentNameBounds.Right, textArea.Y, applicationWidth, textArea.Height);
            }
        }
        /// <summary>
        /// Fills all but the top row with a vertical two-colour gradient, then draws the top row
        /// and the row below it in two scheme colours. The second line overwrites the gradient's
        /// first row.
        /// </summary>
        private void PaintActiveBackgroundFlat(Graphics g, Rectangle area)
        {
            Color aB = ColorScheme.aB;
            Rectangle fillArea = new Rectangle(area.X, area.Y + 1, area.Width, area.Height - 1);
            Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(fillArea, this.ColorScheme.cU, this.ColorScheme.cV, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            g.FillRectangle(brush, fillArea);
            brush.Dispose();
            Pen pen = new Pen(aB);
            g.DrawLine(pen, area.X, area.Y, area.Right - 1, area.Y);
            pen.Dispose();
            pen = new Pen(this.ColorScheme.aC);
            g.DrawLine(pen, area.X, area.Y + 1, area.Right - 1, area.Y + 1);
            pen.Dispose();
        }
        /// <summary>
        /// Inactive counterpart of the flat painter, using the scheme's inactive colours in the
        /// same three steps.
        /// </summary>
        private void PaintInactiveBackgroundFlat(Graphics g, Rectangle area)
        {
            Color aF = ColorScheme.aF;
            Rectangle fillArea = new Rectangle(area.X, area.Y + 1, area.Width, area.Height - 1);
            Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(fillArea, this.ColorScheme.da, this.ColorScheme.db, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            g.FillRectangle(brush, fillArea);
            brush.Dispose();
            Pen pen = new Pen(aF);
            g.DrawLine(pen, area.X, area.Y, area.Right - 1, area.Y);
            pen.Dispose();
            pen = new Pen(this.ColorScheme.aG);
            g.DrawLine(pen, area.X, area.Y + 1, area.Right - 1, area.Y + 1);
            pen.Dispose();
        }
        /// <summary>
        /// Office2010 uses the flat painter. Otherwise the area is whitened, and a gradient
        /// skipping the top and bottom rows is drawn. Repeated blend positions make abrupt colour
        /// steps: for a 29-pixel area the fill is 27 high, so steps fall 3 and 8 pixels below its
        /// top. The bottom and top rows are then drawn as lines.
        /// </summary>
        private void PaintActiveBackground(Graphics g, Rectangle area)
        {
            if (CurrentVisualStyle == VisualStyle.Office2010)
            {
                this.PaintActiveBackgroundFlat(g, area);
                return;
            }
            g.FillRectangle(Brushes.White, area);
            Color aB = ColorScheme.aB;
            Color cT = ColorScheme.cT;
            Rectangle rectangle = new Rectangle(area.X, area.Y + 1, area.Width, area.Height - 2);
            Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, Color.Empty, Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            System.Drawing.Drawing2D.ColorBlend colorBlend = new System.Drawing.Drawing2D.ColorBlend();
            colorBlend.Colors = new Color[]
			{
				ColorScheme.cU,
				ColorScheme.cV,
				ColorScheme.cW,
				ColorScheme.cX,
				ColorScheme.cY,
				ColorScheme.cZ
			};
            colorBlend.Positions = new float[]
			{
				0f,
				0.111111112f,
				0.111111112f,
				0.296296299f,
				0.296296299f,
				1f
			};
            ((System.Drawing.Drawing2D.LinearGradientBrush)brush).InterpolationColors = colorBlend;
            g.FillRectangle(brush, rectangle);
            brush.Dispose();
            Pen pen = new Pen(cT);
            g.DrawLine(pen, area.X, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
            pen.Dispose();
            pen = new Pen(aB);
            g.DrawLine(pen, area.X, area.Y, area.Right - 1, area.Y);
            pen.Dispose();
        }
        /// <summary>
        /// Same construction as the active painter with four colours and a single abrupt step. For
        /// a 29-pixel area it falls 8 pixels below the fill's top.
        /// </summary>
        private void PaintInactiveBackground(Graphics g, Rectangle area)
        {
            if (CurrentVisualStyle == VisualStyle.Office2010)
            {
                PaintInactiveBackgroundFlat(g, area);
                return;
            }
            g.FillRectangle(Brushes.White, area);
            Color aF = ColorScheme.aF;
            Color dd = ColorScheme.dd;
            Rectangle rectangle = new Rectangle(area.X, area.Y + 1, area.Width, area.Height - 2);
            Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, Color.Empty, Color.Empty, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            System.Drawing.Drawing2D.ColorBlend colorBlend = new System.Drawing.Drawing2D.ColorBlend();
            colorBlend.Colors = new Color[]
			{
				ColorScheme.da,
				ColorScheme.db,
				ColorScheme.dc,
				ColorScheme.dd
			};
            colorBlend.Positions = new float[]
			{
				0f,
				0.296296299f,
				0.296296299f,
				1f
			};
            ((System.Drawing.Drawing2D.LinearGradientBrush)brush).InterpolationColors = colorBlend;
            g.FillRectangle(brush, rectangle);
            brush.Dispose();
            Pen pen = new Pen(dd);
            g.DrawLine(pen, area.X, area.Bottom - 1, area.Right - 1, area.Bottom - 1);
            pen.Dispose();
            pen = new Pen(aF);
            g.DrawLine(pen, area.X, area.Y, area.Right - 1, area.Y);
            pen.Dispose();
        }
        /// <summary>
        /// The fill flag only suppresses the gradient. The bottom border line and all shown caption
        /// buttons are drawn in every case, chosen by whether the ribbon's caption is active.
        /// </summary>
        private void PaintBackground(Graphics g, Rectangle area, bool fill)
        {
            Rectangle rectangle = area;
            if (ribbon.IsCaptionActive())
            {
                if (fill)
                {
                    this.PaintActiveBackground(g, rectangle);
                }
            }
            else
            {
                if (fill)
                {
                    this.PaintInactiveBackground(g, rectangle);
                }
            }
            using (Pen pen = new Pen(ColorScheme.az))
            {
                g.DrawLine(pen, area.X, area.Bottom - 1, area.Right, area.Bottom - 1);
            }
            this.PaintCaptionButtons(g, null);
        }
        /// <summary>
        /// Builds the renderer with the same rule as Paint, turning compatible text off for a
        /// maximized, composited form. Headers drawn from here match the ones Paint draws.
        /// </summary>
        internal void PaintContextualTabs(Graphics g)
        {
            if (this.ribbon != null)
            {
                bool compatibleText = true;
                if (this.ribbon.IsCompositionEnabled && this.ribbon.IsOnForm() && this.ribbon.IsFormMaximized())
                {
                    compatibleText = false;
                }
                RibbonTextRenderer textRenderer = new RibbonTextRenderer(compatibleText);
                textRenderer.NoPadding = true;
                this.PaintContextualTabs(g, textRenderer);
            }
        }
        /// <summary>
        /// Paints only groups marked shown by the last layout, with white text and no clip
        /// rectangle. It does not recompute layout.
        /// </summary>
        private void PaintContextualTabs(Graphics g, RibbonTextRenderer textRenderer)
        {
            if (this.contextualTabs != null)
            {
                using (IEnumerator<ContextualTabGroupItem> enumerator = this.contextualTabs.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ContextualTabGroupItem current = enumerator.Current;
                        if (current.isShown)
                        {
                            current.Paint(g, textRenderer, this.ribbon.bes, this.ribbon.Font, Color.White, Rectangle.Empty);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Draws nothing when either dimension is zero. A zero handle or borderless hook form gets
        /// a solid caption-colour fill. Otherwise drawing is clipped to Bounds, and the gradient
        /// background is painted only without composition. Layout is recomputed when dirty, before
        /// anything that depends on it is drawn.
        /// </summary>
        public void Paint(Graphics g, bool active, bool paintContextualTabs)
        {
            Region clipRegion = null;
            Region oldClip = null;
            Rectangle area = this.Bounds;
            if (area.Width != 0 && this.Bounds.Height != 0)
            {
                if (this.formHandle == IntPtr.Zero || (this.ribbon.GetHookForm() != null && this.ribbon.GetHookForm().FormBorderStyle == FormBorderStyle.None))
                {
                    Brush brush = new SolidBrush(this.ribbon.GetCaptionBackColor());
                    try
                    {
                        g.FillRectangle(brush, this.Bounds);
                    }
                    finally
                    {
                        if (brush != null)
                        {
                            brush.Dispose();
                        }
                    }
                }
                else
                {
                    oldClip = g.Clip;
                    clipRegion = new Region(this.Bounds);
                    g.Clip = clipRegion;
                    if (!this.ribbon.IsCompositionEnabled)
                    {
                        this.PaintBackground(g, this.Bounds, true);
                    }
                }
                bool compatibleText = true;
                if (this.ribbon.IsCompositionEnabled && this.ribbon.IsOnForm() && this.ribbon.IsFormMaximized())
                {
                    compatibleText = false;
                }
                RibbonTextRenderer textRenderer = new RibbonTextRenderer(compatibleText);
                textRenderer.NoPadding = true;
                if (this.layoutDirty)
                {
                    this.ComputeLayout(g, textRenderer);
                }
                if (this.ribbon.Visible && !this.ribbon.IsMerged())
                {
                    if (this.controlBoxButton != null)
                    {
                        if (this.ribbon != null)
                        {
                            // Invalidates the ribbon around bga grown by 6 pixels per side, so a
                            // 16x16 rectangle becomes 28x28, before the control box is painted.
                            Rectangle buttonArea = this.ribbon.bga;
                            buttonArea.Inflate(6, 6);
                            this.ribbon.Invalidate(buttonArea);
                        }
                        this.controlBoxButton.Paint(g, textRenderer, this.ribbon.bes, this.ribbon.Font, this.ribbon.ForeColorDark, Rectangle.Empty);
                    }
                    if (this.quickAccessToolbar != null)
                    {
                        this.quickAccessToolbar.OnPaint(g, this.ribbon.bes, Rectangle.Empty);
                    }
                    if (paintContextualTabs)
                    {
                        this.PaintContextualTabs(g, textRenderer);
                    }
                }
                if (this.formHandle != IntPtr.Zero)
                {
                    // The form icon is drawn only in the Office2010 style or when the ribbon is
                    // hidden or merged. It needs a non-empty iconBounds and a hook form with
                    // ShowIcon set.
                    if (this.CurrentVisualStyle == VisualStyle.Office2010 || !this.ribbon.Visible || this.ribbon.IsMerged())
                    {
                        if (!this.iconBounds.IsEmpty)
                        {
                            Rectangle iconArea = this.iconBounds;
                            if (this.ribbon.GetHookForm() != null && this.ribbon.GetHookForm().ShowIcon)
                            {
                                RibbonUtilities.DrawImage(g, this.ribbon.GetFormIcon(), iconArea, true, SystemColors.Window, this.ribbon.IsCompositionEnabled && this.ribbon.IsOnForm());
                            }
                        }
                    }
                    if (this.CaptionText.Length > 0)
                    {
                        Color documentColor = this.ribbon.bes.dI;
                        Color applicationColor = this.ribbon.bes.dK;
                        // Active captions use one pair of scheme colours and inactive captions
                        // another. These colours apply only to the non-composited text path below.
                        if (!active)
                        {
                            documentColor = this.ribbon.bes.dJ;
                            applicationColor = this.ribbon.bes.dL;
                        }
                        if (this.ribbon.IsCompositionEnabled && this.ribbon.IsOnForm())
                        {
                            // On a composited form, both strings are drawn as one glowing text
                            // across the combined document and application rectangles. A single
                            // string uses its own rectangle.
                            if (this.DocumentText.Length > 0 && this.ApplicationText.Length > 0)
                            {
                                Rectangle textBounds = this.documentNameBounds;
                                textBounds.Width += this.applicationNameBounds.Width;
                                string text = this.DocumentText + this.ApplicationText;
                                RibbonUtilities.DrawTextGlow(g, text, this.CaptionFont, textBounds, 10, this.ribbon.IsFormMaximized());
                            }
                            else
                            {
                                if (this.DocumentText.Length > 0)
                                {
                                    Rectangle documentBounds = this.documentNameBounds;
                                    string documentText = this.DocumentText;
                                    RibbonUtilities.DrawTextGlow(g, documentText, this.CaptionFont, documentBounds, 10, this.ribbon.IsFormMaximized());
                                }
                                if (this.ApplicationText.Length > 0)
                                {
                                    Rectangle applicationBounds = this.applicationNameBounds;
                                    RibbonUtilities.DrawTextGlow(g, this.ApplicationText, this.CaptionFont, applicationBounds, 10, this.ribbon.IsFormMaximized());
                                }
                            }
                        }
                        else
                        {
                            // Without composition, each non-empty string with a positive-width
                            // rectangle is drawn near-aligned, vertically centred and trimmed with
                            // an ellipsis, each with its own brush.
                            textRenderer.Alignment = StringAlignment.Near;
                            textRenderer.LineAlignment = StringAlignment.Center;
                            textRenderer.Trimming = StringTrimming.EllipsisCharacter;
                            if (this.DocumentText.Length > 0 && this.documentNameBounds.Width > 0)
                            {
                                Brush documentBrush = new SolidBrush(documentColor);
                                try
                                {
                                    textRenderer.DrawText(g, this.DocumentText, this.documentNameBounds, this.CaptionFont, documentBrush);
                                }
                                finally
                                {
                                    if (documentBrush != null)
                                    {
                                        documentBrush.Dispose();
                                    }
                                }
                            }
                            if (this.ApplicationText.Length > 0 && this.applicationNameBounds.Width > 0)
                            {
                                Brush applicationBrush = new SolidBrush(applicationColor);
                                try
                                {
                                    textRenderer.DrawText(g, this.ApplicationText, this.applicationNameBounds, this.CaptionFont, applicationBrush);
                                }
                                finally
                                {
                                    if (applicationBrush != null)
                                    {
                                        applicationBrush.Dispose();
                                    }
                                }
                            }
                        }
                    }
                }
                // Only the clipped path created clipRegion, so the original clip is restored and
                // the region disposed only there.
                if (clipRegion != null)
                {
                    g.Clip = oldClip;
                    clipRegion.Dispose();
                }
            }
        }
        /// <summary>
        /// With a form handle and composition, invalidation goes through the ribbon's
        /// InvalidateTitleBar with the redraw flag. Otherwise it invalidates the title bar's Bounds
        /// on the ribbon, and redraw has no effect.
        /// </summary>
        internal void Invalidate(bool redraw)
        {
            if (this.formHandle != IntPtr.Zero && this.ribbon != null && this.ribbon.IsCompositionEnabled)
            {
                this.ribbon.InvalidateTitleBar(redraw);
                return;
            }
            this.ribbon.Invalidate(this.Bounds);
        }
        /// <summary>
        /// With a form handle it calls the ribbon's U; otherwise it invalidates Bounds like
        /// Invalidate.
        /// </summary>
        internal void Redraw()
        {
            if (this.formHandle != IntPtr.Zero)
            {
                this.ribbon.U();
                return;
            }
            this.ribbon.Invalidate(this.Bounds);
        }
        /// <summary>
        /// Invalidates the whole ribbon, then paints the button right away on a graphics object
        /// created for the ribbon, which the using block disposes.
        /// </summary>
        internal void RepaintCaptionButton(ButtonArea button)
        {
            if (this.ribbon != null)
            {
                this.ribbon.Invalidate();
                using (Graphics graphics = this.ribbon.CreateGraphics())
                {
                    this.PaintCaptionButtons(graphics, button);
                }
            }
        }
        /// <summary>
        /// A null button paints every shown caption button in the order close, maximize, minimize,
        /// help. A specific button repaints only that one, if it is shown.
        /// </summary>
        internal void PaintCaptionButtons(Graphics g, ButtonArea button)
        {
            if (button == null || button == this.CloseButton)
            {
                if (this.CloseButton != null && this.CloseButton.isShown)
                {
                    PaintCloseButton(g);
                }
            }
            if (button == null || button == MaximizeButton)
            {
                if (MaximizeButton != null && MaximizeButton.isShown)
                {
                    PaintMaximizeButton(g);
                }
            }
            if (button == null || button == MinimizeButton)
            {
                if (MinimizeButton != null && MinimizeButton.isShown)
                {
                    PaintMinimizeButton(g);
                }
            }
            if (button == null || button == HelpButton)
            {
                if (HelpButton != null && HelpButton.isShown)
                {
                    PaintHelpButton(g);
                }
            }
        }
        /// <summary>
        /// Zero-size buttons are skipped. When the ribbon is not merged, the bounds shift left by
        /// the system frame width. Office2007 and other styles call different RibbonFormPainter
        /// pairs, passing hot and pushed state, and caption activity to the second call.
        /// </summary>
        private void PaintHelpButton(Graphics g)
        {
            if (HelpButton.areaBounds.Width <= 0 || HelpButton.areaBounds.Height <= 0)
            {
                return;
            }
            Rectangle buttonBounds = HelpButton.areaBounds;
            if (!ribbon.IsMerged())
            {
                buttonBounds.Offset(-RibbonUtilities.SystemFrameBorderSize.Width, 0);
            }
            if (CurrentVisualStyle == VisualStyle.Office2007)
            {
                RibbonFormPainter.c(g, buttonBounds, ColorScheme, HelpButton.Hot, HelpButton.Pushed);
                RibbonFormPainter.c(g, buttonBounds, ColorScheme, this.ribbon.IsCaptionActive(), HelpButton.Hot, HelpButton.Pushed);
                return;
            }
            RibbonFormPainter.b(g, buttonBounds, ColorScheme, HelpButton.Hot, HelpButton.Pushed);
            RibbonFormPainter.d(g, buttonBounds, ColorScheme, this.ribbon.IsCaptionActive(), HelpButton.Hot, HelpButton.Pushed);
        }
        /// <summary>
        /// Same skip and shift as the help button. The second painter call depends on whether the
        /// hook form is maximized, and only the non-maximized call receives the button's clickable
        /// flag.
        /// </summary>
        private void PaintMaximizeButton(Graphics g)
        {
            if (MaximizeButton.areaBounds.Width <= 0 || MaximizeButton.areaBounds.Height <= 0)
            {
                return;
            }
            Rectangle buttonBounds = MaximizeButton.areaBounds;
            if (!ribbon.IsMerged())
            {
                buttonBounds.Offset(-RibbonUtilities.SystemFrameBorderSize.Width, 0);
            }
            if (CurrentVisualStyle == VisualStyle.Office2007)
            {
                RibbonFormPainter.c(g, buttonBounds, ColorScheme, MaximizeButton.Hot, MaximizeButton.Pushed);
                if (this.ribbon.GetHookForm().WindowState == FormWindowState.Maximized)
                {
                    RibbonFormPainter.b(g, buttonBounds, ColorScheme, this.ribbon.IsCaptionActive(), MaximizeButton.Hot, MaximizeButton.Pushed);
                    return;
                }
                RibbonFormPainter.d(g, buttonBounds, ColorScheme, this.ribbon.IsCaptionActive(), MaximizeButton.Hot, MaximizeButton.Pushed, MaximizeButton.clickable);
                return;
            }
            RibbonFormPainter.b(g, buttonBounds, ColorScheme, MaximizeButton.Hot, MaximizeButton.Pushed);
            if (this.ribbon.GetHookForm().WindowState == FormWindowState.Maximized)
            {
                RibbonFormPainter.a(g, buttonBounds, ColorScheme, this.ribbon.IsCaptionActive(), MaximizeButton.Hot, MaximizeButton.Pushed);
                return;
            }
            RibbonFormPainter.c(g, buttonBounds, ColorScheme, this.ribbon.IsCaptionActive(), MaximizeButton.Hot, MaximizeButton.Pushed, MaximizeButton.clickable);
        }
        /// <summary>
        /// Same skip and shift rule. Both style paths pass caption activity and the clickable flag
        /// to the second painter call.
        /// </summary>
        private void PaintMinimizeButton(Graphics g)
        {
            if (MinimizeButton.areaBounds.Width <= 0 || MinimizeButton.areaBounds.Height <= 0)
            {
                return;
            }
            Rectangle buttonBounds = MinimizeButton.areaBounds;
            if (!ribbon.IsMerged())
            {
                buttonBounds.Offset(-RibbonUtilities.SystemFrameBorderSize.Width, 0);
            }
            if (CurrentVisualStyle == VisualStyle.Office2007)
            {
                RibbonFormPainter.c(g, buttonBounds, ColorScheme, MinimizeButton.Hot, MinimizeButton.Pushed);
                RibbonFormPainter.b(g, buttonBounds, ColorScheme, this.ribbon.IsCaptionActive(), MinimizeButton.Hot, MinimizeButton.Pushed, MinimizeButton.clickable);
                return;
            }
            RibbonFormPainter.b(g, buttonBounds, ColorScheme, MinimizeButton.Hot, MinimizeButton.Pushed);
            RibbonFormPainter.a(g, buttonBounds, ColorScheme, this.ribbon.IsCaptionActive(), MinimizeButton.Hot, MinimizeButton.Pushed, MinimizeButton.clickable);
        }
        /// <summary>
        /// Same skip and shift rule. The Office2007 path makes two painter calls, while other
        /// styles use a single call with caption activity and the hot and pushed state.
        /// </summary>
        private void PaintCloseButton(Graphics g)
        {
            if (this.CloseButton.areaBounds.Width <= 0 || this.CloseButton.areaBounds.Height <= 0)
            {
                return;
            }
            Rectangle buttonBounds = this.CloseButton.areaBounds;
            if (!ribbon.IsMerged())
            {
                buttonBounds.Offset(-RibbonUtilities.SystemFrameBorderSize.Width, 0);
            }
            if (CurrentVisualStyle == VisualStyle.Office2007)
            {
                RibbonFormPainter.c(g, buttonBounds, ColorScheme, this.CloseButton.Hot, this.CloseButton.Pushed);
                RibbonFormPainter.f(g, buttonBounds, ColorScheme, this.ribbon.IsCaptionActive(), this.CloseButton.Hot, this.CloseButton.Pushed);
                return;
            }
            RibbonFormPainter.e(g, buttonBounds, ColorScheme, this.ribbon.IsCaptionActive(), this.CloseButton.Hot, this.CloseButton.Pushed);
        }
    }
}
