using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Security;
using System.Security.Permissions;

using Janus.Windows.Ribbon.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using System.Configuration;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Janus.Windows.Ribbon
{	
	/// <summary>
	/// A Ribbon container control.
	/// </summary>
    public partial class Ribbon : Control, JNSA, JNSB, IMessageFilter, JNSC, JNSD, IJanusXmlLayoutsSupport, ISupportInitialize, IPersistComponentSettings, IVisualStyleManagerListener
	{
        #region Overridden Properties

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        [Browsable(false), DefaultValue(DockStyle.Top), EditorBrowsable(EditorBrowsableState.Never)]
        public override DockStyle Dock
        {
            get { return base.Dock; }
            set { base.Dock = value; }
        }

        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                if (base.Site != value)
                {
                    if (base.Site != null)
                    {
                        IComponentChangeService oldChangeService = (IComponentChangeService)base.Site.GetService(typeof(IComponentChangeService));
                        if (oldChangeService != null)
                        {
                            oldChangeService.ComponentRename -= new ComponentRenameEventHandler(OnComponentRename);
                        }
                    }
                    base.Site = value;
                    if (value != null)
                    {
                        IComponentChangeService newChangeService = (IComponentChangeService)value.GetService(typeof(IComponentChangeService));
                        if (newChangeService != null)
                        {
                            newChangeService.ComponentRename += new ComponentRenameEventHandler(OnComponentRename);
                        }
                    }
                }
            }
        }

        #endregion // Overridden Properties

        #region Internal Properties

        /// <summary>
        /// Indicates wheter the GLASS effect is enabled on the Form that this instance is attached.
        /// </summary>
        internal bool GlassEffectEnabled
        {
            get { return hy; }
            set
            {
                if (ex != null && GetDesignerHost() != null)
                {
                    value = false;
                }
                if (hy != value && !hz)
                {
                    hy = value;
                    RefreshFrame();
                }
            }
        }

        #endregion // Internal Properties

        #region Public Properties

        /// <summary>
        /// Indicates whether a ToolTip is shown when the mouse passes over a command.
        /// </summary>
        [Description("Indicates whether a ToolTip is shown when the mouse passes over a command.")]
		[DefaultValue(true)]
		public bool ShowToolTips
		{
			get { return fq; }
			set { fq = value; }
		}

        /// <summary>
        /// Represents the Text of the Form.
        /// </summary>
        [Localizable(true), Description("Represents the Text of the Form.")]
        public string DocumentName
        {
            get
            {
                if (ik.Length == 0 && fx != null)
                    return fx.Text;
                return ik;
            }
            set 
            {
                if (value == null)
                    throw new ArgumentNullException("DocumentName");

                if (ik != value)
                {
                    ik = value;
                    if (fy != null)
                    {
                        if (gz != null)
                        {
                            gz.Invalidate();    
                        }
                        fy.InvalidateTitleBar();
                        fy.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Indicates wheter the Maximized state of the Form that this instance is attached
        /// is changed when double clicking the title bar. Default value is true.
        /// </summary>
        [DefaultValue(true)]
        public bool MinimizeOnDoubleClick
        {
            get { return jg; }
            set { jg = value; }
        }

        /// <summary>
        /// Represents the name of the application that will be displayed in the title bar of Form.
        /// </summary>
        [Localizable(true), Description("Represents the name of the application that will be displayed in the title bar of Form."), DefaultValue("")]
        public string ApplicationName
        {
            get { return il; }
            set 
            {
                if (value == null)
                    throw new ArgumentNullException("ApplicationName");

                if (il != value)
                {
                    il = value;
                    if (fy != null)
                    {
                        if (gz != null)
                        {
                            gz.Invalidate();
                        }
                        fy.InvalidateTitleBar();
                        fy.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Represents the Font used to draw the text in the title bar of the Form.
        /// </summary>
        [Description("Represents the Font used to draw the text in the title bar of the Form.")]
        [DefaultValue(null)]
        public Font TitleBarFont
        {
            get { return im; }
            set 
            {
                if (im != value)
                {
                    im = value;
                    if (gz != null)
                    {
                        gz.titleBarTextCache = null;
                    }
                    if (fy != null)
                    {
                        fy.InvalidateTitleBar();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Specifies whether the Ribbon can paint its contents in the Title bar of the Form.
        /// </summary>
        [Description("Specifies whether the Ribbon can paint its contents in the Title bar of the Form.")]
        [DefaultValue(true)]
        public bool HandlesTitleBar
        {
            get { return ij; }
            set
            {
                if (ij != value)
                {
                    ij = value;

                    if (value == false)
                    {
                        if (fy != null)
                        {
                            if (fx != null && fx.IsHandleCreated)
                            {
                                JNSCN.KillTimer(ParentForm.Handle, "CLOCK_OVER");    
                            }
                            
                            fy.Dispose();
                            fy = null;
                        }
                        DestroyTabObjects();
                        EnsureLayoutAndObjects();

                        Rectangle newBounds = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, hq);
                        gz.SetBounds(newBounds);

                        if (fx != null)
                        {
                            // see if you can dynamically change the borders of the form to accourd for when you have
                            // removed the ribbon control. If you don't do this you will have a caption bar, but no controls etc.
                            fx.Width -= 1;
                            fx.Width += 1;
                            if (!fx.IsDisposed && !fx.Disposing)
                            {
                                try
                                {
                                    if (Environment.OSVersion.Version.Major >= 6)
                                    {
                                        JNSCN.SetWindowPos(fx.Handle, IntPtr.Zero, 0, 0, 0, 0, 51u);
                                        fx.ResumeLayout();
                                    }
                                }
                                catch
                                {
                                }
                                JNSCN.SendMessage(fx.Handle, IntPtr.Zero, IntPtr.Zero, 1025);

                                Invalidate();
                            }
                        }
                    }
                    else
                    {
                        DisableControlHandle(true);
                        DestroyTabObjects();

                        try
                        {
                            if (Environment.OSVersion.Version.Major >= 6 && fx != null)
                            {
                                JNSCN.SetWindowPos(fx.Handle, IntPtr.Zero, 0, 0, 0, 0, 51u);
                                fx.ResumeLayout();
                            }
                        }
                        catch
                        {
                        }
                    }

                    if (!ij && ParentForm != null)
                    {
                        ParentForm.Invalidate(true);
                        ParentForm.Update();
                    }

                    RefreshFrame();
                    LayoutControls();
                }
            }
        }

        /// <summary>
        /// Specifies whether a bar at the top of the Ribbon is added to display the ContextualTabs
        /// </summary>
        [Description("Specifies whether a bar at the top of the Ribbon is added to display the ContextualTabs")]
        [DefaultValue(true)]
        public bool ShowCaptionBar
        {
            get { return hs; }
            set 
            {
                if (hs != value)
                {
                    hs = value;
                    OnShowCaptionBarChanged();
                    DestroyTabObjects();
                    RefreshFrame();
                }
            }
        }

        /// <summary>
        /// Specifies whether the ControlBox's button should be displayed.
        /// </summary>
        [DefaultValue(true), Description("Specifies whether the ControlBox's button should be displayed.")]
        public bool ShowControlBoxButton
        {
            get { return ht; }
            set
            {
                if (ht != value)
                {
                    ht = value;

                    if (gz != null)
                    {
                        gz.Invalidate();
                    }

                    LayoutControls();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies whether the Ribbon is used, which is the case when the caption bar is shown.
        /// </summary>
        internal bool Used
        {
            get
            {
                if (hs)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Specifies the number of small commands that can be placed vertically in the ribbon.
        /// </summary>
        [DefaultValue(3), Description("Specifies the number of small commands that can be placed vertically in the ribbon.")]
        public int ItemRows
        {
            get { return fg; }
            set
            {
                if (fg != value)
                {
                    if (value < 1)
                    {
                        throw new ArgumentException("The ItemRows property must be higher than 0");
                    }
                    fg = value;
                    DestroyTabObjects();
                }
            }
        }

        /// <summary>
        /// Represents the width of the supertip for the commands
        /// </summary>
        [DefaultValue(210), Description("Represents the width of the supertip for the commands")]
        public int SuperTipWidth
        {
            get { return gb; }
            set { gb = value; }
        }

        /// <summary>
        /// Returns the collection that contains all the commands placed in the Quick Access Toolbar.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
        public CommandCollection QuickAccessCommands
        {
            get { return ey; }
        }

        /// <summary>
        /// Specifies whether the glass effect for the Form's caption is enabled when the 
        /// application is running under Windows Vista.
        /// By default this property is set to true.
        /// </summary>
        [Description("Specifies whether the glass effect for the Form's caption is enabled when the application is running under Windows Vista.")]
        [DefaultValue(true)]
        public bool EnableGlassEffect
        {
            get { return jh; }
            set 
            {
                if (jh != value)
                {
                    if ((fy != null) && (!this.DesignMode))
                    {
                        throw new InvalidOperationException("The VistaStyle property should be set only at design time or before the parent form has been created.");
                    }

                    jh = value;

                    if (fy != null)
                    {
                        if (fx != null && fx.IsHandleCreated)
                        {
                            JNSCN.KillTimer(ParentForm.Handle, "CLOCK_OVER");
                        }

                        fy.Dispose();
                        fy = null;
                    }
                    if (fx != null)
                    {
                        DisableControlHandle(true);
                    }
                    if (gz != null)
                    {
                        gz.Invalidate();
                    }
                    DestroyTabObjects();
                    RefreshFrame();
                    OnVistaStyleChanged();
                }
            }
        }

        /// <summary>
        /// The ImageList to use when displaying commands as large icons.
        /// </summary>
        [Description("The ImageList to use when displaying commands as large icons."), DefaultValue(null)]
        public ImageList LargeImageList
        {
            get { return fk; }
            set
            {
                if (fk != value)
                {
                    fk = value;
                }
            }
        }

        /// <summary>
        /// Specifies whether the text rendering should be compatible with previous release of Windows Forms.
        /// </summary>
        [Description("Specifies whether the text rendering should be compatible with previous release of Windows Forms.")]
        public bool UseCompatibleTextRendering
        {
            get
            {
                if (!fh.HasValue)
                {
                    return VisualStyleManager.DefaultUseCompatibleTextRendering;
                }
                return fh.Value;
            }
            set
            {
                if (fh != value)
                {
                    fh = value;
                    DestroyTabObjects();
                    RefreshFrame();
                }
            }
        }

        /// <summary>
        /// Specifies the minimum width of the tab pages.
        /// </summary>
        [DefaultValue(34), Description("Specifies the minimum width of the tab pages.")]
        public int TabMinWidth
        {
            get { return fr; }
            set
            {
                if (fr != value)
                {
                    fr = value;
                }
            }
        }

        /// <summary>
        /// Specifies the offset of the first tab.
        /// </summary>
        [DefaultValue(48)]
        public int FirstTabOffset
        {
            get { return ji; }
            set
            {
                if (ji != value)
                {
                    ji = value;
                    RefreshFrame();
                    InvalidateRibbon();
                    UpdateTabsLayout(false);
                    LayoutControls();
                }
            }
        }

        /// <summary>
        /// Specifies the height of the tab strip.
        /// </summary>
        [DefaultValue(-1), Description("Specifies the height of the tab strip")]
        public int TabStripHeight
        {
            get { return iv; }
            set
            {
                if (iv != value)
                {
                    iv = value;
                    DestroyTabObjects();
                    RefreshFrame();
                    InvalidateRibbon();
                    UpdateTabsLayout(false);
                    LayoutControls();
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected tab.
        /// </summary>
        [DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public RibbonTab SelectedTab
        {
            get { return fs; }
            set
            {
                if (fs != value)
                {
                    if (value == null && HasVisibleTabs)
                    {
                        throw new ArgumentNullException();
                    }

                    TabCancelEventArgs cancelArgs = new TabCancelEventArgs(fs, value);
                    OnChangingSelectedTab(cancelArgs);
                    if (cancelArgs.Cancel && fs != null && value != null)
                    {
                        return;
                    }

                    RibbonTab previousTab = fs;
                    if (fs == null || value == null)
                    {
                        if (fs != null)
                        {
                            fs.SetSelected(false);
                        }
                        fs = value;
                        if (fb.Count > 0 || fb.Count == 0 && fs != null)
                        {
                            DestroyTabObjects();
                        }
                    }

                    if (fs != null)
                    {
                        fs.SetSelected(false);
                    }

                    TabEventArgs changedArgs = new TabEventArgs(previousTab, value);
                    fs = value;
                    Invalidate(true);
                    UpdateTabsLayout(false);

                    if (fm != null)
                    {
                        if (fs != null)
                        {
                            if (fs.GetOwner() is RibbonContextualTab)
                            {
                                ((RibbonContextualTab)fs.GetOwner()).Active = true;
                            }
                            fs.SetSelected(true);
                            fm.SetSelectedIndex(fs.layoutIndex);
                        }
                        else
                        {
                            fm.SetSelectedIndex(0);
                        }
                        fm.UpdateLayout();
                    }

                    InvalidateRibbon();
                    Update();
                    Invalidate(true);
                    OnSelectedTabChanged(changedArgs);
                }
            }
        }

        /// <summary>
        /// Gets whether at least one tab or one tab of a visible contextual tab is visible.
        /// </summary>
        internal bool HasVisibleTabs
        {
            get
            {
                foreach (RibbonTab tab in Tabs)
                {
                    if (tab.Visible)
                        return true;
                }
                foreach (RibbonContextualTab contextualTab in GetActiveContextualTabs())
                {
                    if (contextualTab.Visible)
                    {
                        foreach (RibbonTab tab in contextualTab.Tabs)
                        {
                            if (tab.Visible)
                                return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Indicates whether the shortcut of the command is displayed in menus.
        /// </summary>
        [Localizable(true), DefaultValue(false)]
        public bool ShowShortcutInMenus
        {
            get { return ge; }
            set { ge = value; }
        }

        /// <summary>
        /// Indicates whether the shortcut of the command is displayed on its tooltip.
        /// </summary>
        [DefaultValue(false), Localizable(true), Description("Indicates whether the shortcut of the command is displayed on its tooltip")]
        public bool ShowShortcutInToolTips
        {
            get { return gd; }
            set { gd = value; }
        }

        /// <summary>
        /// Indicates whether the quick customize menu is shown.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowQuickCustomizeMenu
        {
            get { return iw; }
            set { iw = value; }
        }

        /// <summary>
        /// Returns the collection that contains the commands displayed in the customize list of the Quick Access Toolbar in the Ribbon.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
        public CommandCollection QuickAccessCustomizeList
        {
            get { return ez; }
        }

        /// <summary>
        /// Gets the Control Box Menu.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
        public ControlBoxMenu ControlBoxMenu
        {
            get { return fa; }
        }

        /// <summary>
        /// Gets or Sets the Icon displayed in the Control Box Menu.
        /// </summary>
        [DefaultValue(null)]
        public Icon ControlBoxIcon
        {
            get { return iz; }
            set
            {

                if (iz != value)
                {
                    iz = value;

                    if (gz != null)
                    {
                        gz.Invalidate();
                    }

                    LayoutControls();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns the ContextMenu icon. 
        /// If it is not null you get the contextMenuIcon, if it is null you get the Form icons.
        /// </summary>
        /// <returns></returns>
        internal Icon GetContextMenuIcon()
        {
            if (iz != null)
            {
                return iz;
            }
            if (ParentForm != null)
            {
                return ParentForm.Icon;
            }
            return null;
        }

        /// <summary>
        /// Returns the collection of contextual tabs in the Ribbon.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonContextualTabCollection ContextualTabs
        {
            get { return fc; }
        }

        /// <summary>
        /// Returns a list of the active contextual tabs.
        /// </summary>
        /// <returns></returns>
        internal List<RibbonContextualTab> GetActiveContextualTabs()
        {
            return fd;
        }

        /// <summary>
        /// Returns the tabs in the Ribbon.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonTabCollection Tabs
        {
            get { return fb; }
        }

        /// <summary>
        /// Determines the size that images will have when rendering a command in small icons view.
        /// </summary>
        [Localizable(true)]
        [Description("Determines the size that images will have when drawing a command in small icons view.")]
        public Size SmallImageSize
        {
            get { return fe; }
            set
            {
                if (fe != value)
                {
                    fe = value;
                    DestroyTabObjects();
                    InvalidateRibbon();
                }
            }
        }

        /// <summary>
        /// Determines the size that images will have when rendering a command in large icons view.
        /// </summary>
        [Localizable(true)]
        [Description("Determines the size that images will have when drawing a command in large icons view.")]        
        public Size LargeImageSize
        {
            get { return ff; }
            set
            {
                if (ff != value)
                {
                    ff = value;
                    InvalidateRibbon();
                }
            }
        }

        /// <summary>
        /// The ImageList to use when displaying commands as small icons.
        /// </summary>
        [Localizable(true)]
        [Description("The ImageList to use when displaying commands as small icons."), DefaultValue(null)]
        public ImageList ImageList
        {
            get { return fj; }
            set
            {
                if (fj != value)
                {
                    fj = value;
                    if (gf != null && gf.ImageList == null)
                        gf.ImageList = fj;
                    InvalidateRibbon();
                }
            }
        }

        /// <summary>
        /// Indicates whether the Ribbon is displaying the main area with commands or only the tab area.
        /// </summary>
        [Description("Specifies whether the Ribbon should display its full contents or only the tab strip.")]
        [DefaultValue(false)]
        public bool Minimized
        {
            get { return hm; }
            set
            {
                if (hm != value)
                {
                    hm = value;
                    DestroyTabObjects();
                    RefreshFrame();
                    OnMinimizedChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Indicates the position of the QuickAccessToolbar in the Ribbon.
        /// </summary>
        [Description("Specifies the location of the quick access bar in the Ribbon.")]
        [DefaultValue(QuickAccessPosition.AboveRibbon)]
        public QuickAccessPosition QuickAccessPosition
        {
            get { return hk; }
            set
            {
                if (hk != value)
                {
                    hk = value;
                    fn = null;
                    DestroyTabObjects();
                    if (gz != null)
                    {
                        gz.Invalidate();
                        gz.ComputeBackgroundBounds();
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns the focused command.
        /// </summary>        
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CommandBase FocusedCommand
        {
            get
            {
                if (fz != null && fz.FocusItem != null)
                {
                    return fz.FocusItem.GetItem();
                }
                if (fm != null && fm.ControlBoxMenu != null && ((JNSK)fm.ControlBoxMenu).Menu != null)
                {
                    JNSI topLevelMenu = ((JNSK)fm.ControlBoxMenu).Menu;
                    while (topLevelMenu is JNSK)
                    {
                        JNSK topLevelMenuAsPopup = topLevelMenu as JNSK;
                        if (topLevelMenuAsPopup.Menu != null)
                        {
                            topLevelMenu = topLevelMenuAsPopup.Menu;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (topLevelMenu != null)
                    {
                        return topLevelMenu.GetItem();
                    }
                    else
                    {
                        return null;
                    }
                }
                if (fn != null && fn.FocusItem != null)
                {
                    return fn.FocusItem.GetItem();
                }
                if (gg != null)
                {
                    return gg.GetItem();
                }
                return null;
            }
        }
        
        internal bool hasTabs()
        {
            if (hr && jh && HandlesTitleBar && !DesignMode)
            {
                if ((ParentForm == null) || (!ParentForm.IsMdiChild))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Gets whether the non client portion of the form is painted by the Ribbon.
        /// This means that the margins of the form are removed and the control portion is move in
        /// this area.
        /// </summary>
        [Description("Indicates whether the Ribbon can paint its content inside the Form margins.")]
        [DefaultValue(true)]
        internal bool PaintNonClientArea
        {
            get
            {
                return hv;
            }
            set
            {
                if (hv != value)
                    hv = value;
            }
        }        

        /// <summary>
        /// Gets whether there is no title bar container or the container is valid.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal bool HasLayout
        {
            get { return fy == null || fy.IsValid(); }
        }

        /// <summary>
        /// Gets the parent Form.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal Form ParentForm
        {
            get { return fx; }
        }

        /// <summary>
        /// Sets the parent Form.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal void UpdateFormData(Form parent)
        {
            if (fx != parent)
            {
                if (fx != null)
                {
                    foreach (Control ctrl in fx.Controls)
                    {
                        if (ctrl is MdiClient)
                        {
                            JNSX.UnHookMdiDragScroll((MdiClient)ctrl); 
                        }
                    }

                    SecurityPermission removePermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                    removePermission.Assert();
                    try
                    {
                        try
                        {
                            Application.RemoveMessageFilter(this);
                        }
                        catch
                        {
                        }
                    }
                    finally
                    {
                        CodeAccessPermission.RevertAssert();
                    }

                    fx.MdiChildActivate -= ParentFormMdiChildActivate;
                    fx.ControlAdded -= FormControlAdded;
                    fx.ControlRemoved -= FormControlRemoved;
                    fx.Activated -= FormActivated;
                    fx.Deactivate -= FormDeactivate;
                    fx.HandleCreated -= FormHandleCreated;
                    fx.HandleDestroyed -= FormHandleDestroyed;
                    fx.Resize -= FormResize;
                    gz.SetFormHandle(IntPtr.Zero);
                }

                if (fy != null)
                {
                    if (fx != null && fx.IsHandleCreated)
                    {
                        JNSCN.KillTimer(ParentForm.Handle, "CLOCK_OVER");
                    }

                    fy.Dispose();
                    fy = null;

                    if (fx != null)
                    {
                        if (!fx.Disposing || fx.IsDisposed)
                            fx.Region = null;
                    }
                }

                fx = parent;
                PaintNonClientArea = (ParentForm == Parent && Parent != null);

                if (fx != null)
                {
                    RefreshAppearanceFlag(true);

                    SecurityPermission addPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                    addPermission.Assert();
                    try
                    {
                        Application.AddMessageFilter(this);
                    }
                    finally
                    {
                        CodeAccessPermission.RevertAssert();
                    }

                    if (PaintNonClientArea)
                    {
                        if (!DesignMode)
                        {
                            foreach (Control ctrl in fx.Controls)
                            {
                                if (ctrl is MdiClient)
                                {
                                    JNSX.HookMdiDragScroll((MdiClient)ctrl);
                                    break;
                                }
                            }
                        }

                        DisableControlHandle(true);

                        fx.MdiChildActivate += ParentFormMdiChildActivate;
                        fx.ControlAdded += FormControlAdded;
                        fx.ControlRemoved += FormControlRemoved;
                        fx.Activated += FormActivated;
                        fx.Deactivate += FormDeactivate;
                        fx.HandleCreated += FormHandleCreated;
                        fx.HandleDestroyed += FormHandleDestroyed;
                        fx.Resize += FormResize;

                        if (fy is JNSDN)
                        {
                            RecreateHandle();
                        }
                    }
                }

                DestroyTabObjects();
                RefreshFrame();
                OnVistaStyleChanged();
            }
        }
        
        /// <summary>
        /// Gets whether the parent form is maximized.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal bool IsParentFormMaximized
        {
            get { return (ParentForm != null && PaintNonClientArea && ParentForm.WindowState == FormWindowState.Maximized); }
        }

        /// <summary>
        /// Indicates whether the current Office2007ColorScheme is dark.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal bool IsDarkScheme
        {
            get
            {
                Office2007ColorScheme colorScheme = hw;
                if (colorScheme == Office2007ColorScheme.Default)
                    colorScheme = JNSBH.GetOffice2007SchemeFromVisualStyle(VisualStyleManager.DefaultOffice2007ColorScheme);
                if (colorScheme == Office2007ColorScheme.Black)
                    return true;
                if (colorScheme == Office2007ColorScheme.Custom)
                {
                    Color office2007CustomColor = hx;
                    if (office2007CustomColor.IsEmpty)
                        office2007CustomColor = VisualStyleManager.DefaultOffice2007CustomColor;
                    if (office2007CustomColor.GetBrightness() <= 0.25f)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Indicates whether the control is in design mode.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        internal bool InDesignMode
        {
            get { return DesignMode; }
        }

        /// <summary>
        /// Gets the deferral amount needed in order to display the custom frame.
        /// </summary>
        internal Size FormDeferralAmount
        {
            get
            {
                if (Parent != ParentForm)
                {
                    return Size.Empty;
                }
                return hu;
            }
            set
            {
                hu = value;
            }
        }

        #region Color Scheme

        /// <summary>
        /// Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.
        /// </summary>
        [Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
        public Color Office2007CustomColor
        {
            get { return hx; }
            set
            {
                if (hx != value)
                {
                    hx = value;
                    OnStylePropertyChanged();
                }                
            }
        }

        /// <summary>
        /// Specifies the color scheme used when VisualStyle of the control is Office2007.
        /// </summary>
        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007."), DefaultValue(Office2007ColorScheme.Default)]
        public Office2007ColorScheme Office2007ColorScheme
        {
            get { return hw; }
            set
            {
                if (hw != value)
                {
                    hw = value;
                    OnStylePropertyChanged();
                }                
            }
        }

        #endregion // Color Scheme

        /// <summary>
        /// Gets the bounds stored for the context menu.
        /// </summary>
        internal Rectangle ContextMenuBounds 
        {             
            get { return fw;}
        }

        /// <summary>
        /// Gets the width of the Form for which the RibbonLayout is calculated.
        /// </summary>
        internal int GetAvailableWidth()
        {
            if (gr <= 0)
            {
                // -2 for the LEFT/RIGHT borders
                return ClientRectangle.Width - 2;
            }
            else
            {
                return gr;
            }
        }       

        /// <summary>
        /// Indicates whether the mouse is over the System Bar
        /// </summary>
        [Browsable(false), Category("Style"), DefaultValue(false)]
        internal bool ControlBoxMouseOver
        {
            get { return hn; }
            set 
            {
                if (hn != value)
                {
                    hn = value;
                    Invalidate();
                }
            }
        }

        [Browsable(false)]
        internal int hashCodeTab
        {
            get { return ga; }
            set { ga = value; }
        }

        [Browsable(false)]
        internal int storedStripValue
        {
            get { return fu; }
        }

        /// <summary>
        /// Stores the Caption associated with the Form.
        /// </summary>
        [Browsable(false)]
        internal object TextCaption
        {
            get { return gp; }
            set { gp = value; }
        }
    
        /// <summary>
        /// Stores the item that the mouse is over.
        /// </summary>
        [Browsable(false)]
        internal JNSI OverCommand
        {
            get { return gh; }
            set
            {
                if (gh != value)
                {
                    if (gh != null)
                    {
                        gh.Pushed = false;
                    }
                    gh = value;
                    if (gh != null)
                    {
                        gh.Pushed = true;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Stores the item that currently has the focus.
        /// </summary>        
        [Browsable(false)]
        internal JNSI targetRibbonContainer
        {
            get { return gg; }
            set 
            {
                if (gg != value)
                {
                    if (gg != null)
                    {
                        gg.ResetState();
                        gg.Hot = false;
                        if (gg.GetItem() is JNSF)
                        {
                            ((JNSF)gg.GetItem()).InvokeMouseLeave();
                        }
                    }

                    if (value != null)
                    {
                        if (value.GetItem() is JNSF)
                        {
                            ((JNSF)value.GetItem()).InvokeMouseEnter();
                        }

                        if (!value.Focusable)
                        {
                            value = null;
                        }
                    }

                    gg = value;
                    if (gg != null)
                    {
                        gg.Hot = true;
                    }

                    SetFocusTo(gg);
                }
            }
        }

        /// <summary>
        /// Gets the number of items in the tab area layout.
        /// </summary>
        [Browsable(false)]
        internal int LayoutItemCount
        {
            get
            {
                if (fm != null)
                {
                    return fm.Items.Count;
                }
                return 0;
            }
        }

        #region Public Methods

        /// <summary>
        /// Unmerges this Ribbon from another Ribbon
        /// </summary>
        public void UnmergeRibbon()
        {
            MergeRibbonInternal(null);
        }

        /// <summary>
        /// Merges another ribbon into this one.
        /// </summary>
        /// <param name="mergedRibbon"></param>
        public void MergeRibbon(Ribbon mergedRibbon)
        {
            MergeRibbonInternal(mergedRibbon);
            kg = false;
        }

        /// <summary>
        /// Gets the tab at the specified position
        /// </summary>
        /// <param name="x">The X position where the tab needs to be looked for </param>
        /// <param name="y">The Y position where the tab needs to be looked for</param>
        /// <returns>The requested tab</returns>
        public RibbonTab GetTabAt(int x, int y)
        {
            if (fl != null)
            {
                JNSCA tab = fl.GetTabAt(x, y);
                if (tab != null)
                {
                    return tab.GetTab();
                }
            }            
            return null;
        }

        /// <summary>
        /// Gets the tab at the specified position
        /// </summary>
        /// <param name="pt">The position where the tab needs to be looked for</param>
        /// <returns>The requested tab</returns>
        public RibbonTab GetTabAt(Point pt)
        {
            return GetTabAt(pt.X, pt.Y);
        }

        /// <summary>
        /// Gets a tab at the current position
        /// </summary>
        /// <returns>The requested tab</returns>
        public RibbonTab GetTabAt()
        {
            Point pt = this.PointToClient(Cursor.Position);
            return GetTabAt(pt.X, pt.Y);
        }

        /// <summary>
        /// Gets the command at a position.
        /// </summary>
        /// <param name="pt">the position.</param>
        /// <returns>The requested command</returns>
        public CommandBase GetCommandAt(Point pt)
        {
            if (fm != null)
            {
                return fm.GetCommandAt(pt.X, pt.Y);
            }
            return null;
        }

        /// <summary>
        /// Gets the command at the current position
        /// </summary>
        /// <returns>The requested command</returns>
        public CommandBase GetCommandAt()
        {
            return GetCommandAt(this.PointToClient(Cursor.Position));
        }
   
        /// <summary>
        /// Gets the command from position
        /// </summary>
        /// <param name="x">The X position where the command needs to be looked for </param>
        /// <param name="y">The Y position where the command needs to be looked for</param>
        /// <returns>The requested command at the (x,y) position</returns>
        public CommandBase GetCommandAt(int x, int y)
        {
            if (fm != null)
            {
                return fm.GetCommandAt(x, y);
            }
            return null;
        }

        /// <summary>
        /// Returns all the commands that are added to this Ribbon
        /// </summary>
        /// <returns>All the commands that are added to this Ribbon</returns>
        public CommandCollection GetAllCommands()
        {
            System.Collections.Hashtable commands = new System.Collections.Hashtable();
            
            AddItemsToTable(QuickAccessCommands, commands);
            AddItemsToTable(QuickAccessCustomizeList, commands);

            AddItemsToTable(this.ControlBoxMenu.LeftCommands, commands);
            AddItemsToTable(this.ControlBoxMenu.RightCommands, commands);
            AddItemsToTable(this.ControlBoxMenu.BottomCommands, commands);

            foreach (RibbonTab tab in fb)
            {
                AddItemsToTable(tab.Groups, commands);
            }

            if (fb.deleted != null)
            {
                foreach (RibbonTab tab in fb.deleted)
                {
                    AddItemsToTable(tab.Groups, commands);
                }
            }
            foreach (RibbonContextualTab contTab in fc)
            {
                foreach (RibbonTab tab in contTab.Tabs)
                {
                    AddItemsToTable(tab.Groups, commands);
                }
            }

            CommandCollection commandsCollection = new CommandCollection(null, false);
            foreach (CommandBase command in commands.Values)
            {
                commandsCollection.Add(command);
            }
            return commandsCollection;
        }

        private void AddItemsToTable(CommandCollection collection, System.Collections.Hashtable commands)
        {            
            foreach (CommandBase command in collection)
            {
                if (!commands.ContainsKey(command))
                {
                    commands.Add(command, command);
                    if (command is DropDownCommand)
                    {
                        AddItemsToTable(((DropDownCommand)command).Commands, commands);    
                    }
                    if (command is Gallery)
                    {
                        AddItemsToTable(((Gallery)command).GalleryItems, commands);                        
                    }
                    if (command is CommandBox)
                    {
                        AddItemsToTable(((CommandBox)command).Commands, commands);
                    }

                    if (command is ButtonGroup)
                    {
                        AddItemsToTable(((ButtonGroup)command).Commands, commands);
                    }
                }
            }
        }

        private void AddItemsToTable(GalleryItemCollection collection, System.Collections.Hashtable commands)
        {            
            foreach (CommandBase command in collection)
            {
                if (!commands.ContainsKey(command))
                {
                    commands.Add(command, command);
                }
            }
        }

        private void AddItemsToTable(RibbonGroupCollection collection, System.Collections.Hashtable commands)
        {            
            foreach (RibbonGroup group in collection)
            {
                if (!commands.ContainsKey(group))
                {
                    commands.Add(group, group);
                    AddItemsToTable(group.Commands, commands);
                }
            }
        }        

        #endregion
        #endregion
	}
}
