/*
 * Adds a SuperTip property to controls and shows a formatted tooltip with header, body and footer
 * while the mouse is over a control that has one. Settings are kept in a hashtable keyed by
 * control. MouseEnter calls SurfaceToolTipBasedOnControl, which raises ToolTipPopUp and then
 * builds a JNSK from the settings, and MouseLeave hides it. Only one JNSK exists at a time, kept
 * in m_BaseToolTip together with the control it belongs to. A second mode watches a rectangle,
 * either through an owner control's MouseMove or through an application message filter (PRIREREL) that
 * calls CheckArea on each mouse move; ClearToolTipArea ends that mode, and the Show overloads end
 * it too before showing a tooltip on demand.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Janus.Windows.Common;

namespace Janus.Windows.Common { 

/// <summary>
/// JanusSuperTip -- extends the functionality of tooltips (shows formatted tooltips with HEADER, BODY, FOOTER)
/// </summary>
 [ProvideProperty("SuperTip", typeof (Component))]
    public class JanusSuperTip : Component, IExtenderProvider
{
	#region Class Data Members
	/// <summary>
	/// Key for this component's event list. Only its object identity matters, so one static
	/// instance serves all JanusSuperTip objects.
	/// </summary>
	private static readonly object EventToolTipPopUp = new object();
	/// <summary>
	/// Maps each Control to its SuperTipSettings. SetSuperTip keeps this table in step with the
	/// event hookups: a control is a key exactly while this component's MouseEnter and MouseLeave
	/// handlers are attached to it.
	/// </summary>
	private Hashtable m_controlRects;
	/// <summary>
	/// The tooltip now shown, or null. Every show hides the previous one before replacing it.
	/// </summary>
	private JNSK m_BaseToolTip;
	/// <summary>
	/// The control the current tooltip was shown for, used to ignore a repeated request for the
	/// same control. It is null for tooltips from Show or CheckArea and after any hide.
	/// </summary>
	private Control m_CurrentControl;
	private Font m_Font;
	private Font m_HeaderFont;
	private Font m_FooterFont;
	private int m_Width;
	private int m_AutoPopDelay;
	private int m_InitialDelay;
	private bool m_showAlways;
	private ImageList m_ImageList;
    private System.Drawing.Color m_BackColor;
    private System.Drawing.Color m_ForeColor;
    private System.Drawing.Color m_HeaderForeColor;
    private System.Drawing.Color m_FooterForeColor;
    private Office2007ColorScheme office2007ColorScheme;
    private Color office2007CustomColor;
    /// <summary>
    /// Rectangle watched in area mode, or Empty when there is none. With an owner it is tested
    /// against MouseMove coordinates, which are in the owner's client space; without one, CheckArea
    /// tests it against Cursor.Position, which is in screen space.
    /// </summary>
    private Rectangle _area = Rectangle.Empty;
    private Control _owner;
    /// <summary>
    /// Settings for area mode. getSettings also returns them for _owner in place of that control's
    /// SuperTip property.
    /// </summary>
    private SuperTipSettings _settings;
    private PRIREREL _mouseFilter;
    private bool _enabled = true;
    /// <summary>
    /// Set once CheckArea has shown the area tooltip, so later mouse moves inside the area do not
    /// rebuild it. ClearToolTipArea resets it.
    /// </summary>
    private bool _activated;
    private System.ComponentModel.IContainer components;
	#endregion
	#region Constructor
	public JanusSuperTip()
	{
		InitializeComponent();
		InitClassDataMembers();
	}

	public JanusSuperTip(IContainer container)
	{
		// Adding this component to the container makes the container dispose it when the container
		// itself is disposed.
		container.Add(this);
		InitializeComponent();
		InitClassDataMembers();
	}

	/// <summary>
	/// These defaults must match ShouldSerializeBackColor, ShouldSerializeForeColor and the Reset
	/// methods. Color.Empty for the header and footer colors means they follow ForeColor.
	/// </summary>
	private void InitClassDataMembers()
	{
        m_controlRects = new Hashtable();
		m_InitialDelay = 900;
		m_AutoPopDelay = 2000;
		m_BackColor = System.Drawing.SystemColors.Info;
		m_ForeColor = Color.FromArgb(76, 76, 76);
        m_HeaderForeColor = Color.Empty;
        m_FooterForeColor = Color.Empty;
        this.office2007ColorScheme = Office2007ColorScheme.Default;
        this.office2007CustomColor = Color.Empty;
        this.m_Width = 210;
	}
	#endregion

	#region Properties
	#region Style

    #region Office2007 Style

    [DefaultValue(210)]
    public int BodyWidth
    {
        get { return m_Width; }
        set
        {
            m_Width = value;
        }
    }

    #endregion

    /// <summary>
    /// The Show overloads that take no duration pass this value as the tooltip's lifetime.
    /// </summary>
    [DefaultValue(2000)]
    public int AutoPopDelay
    {
        get { return m_AutoPopDelay; }
        set { m_AutoPopDelay = value; }
    }

    [DefaultValue(900)]
    public int InitialDelay
    {
        get { return m_InitialDelay; }
        set { m_InitialDelay = value; }
    }

    [DefaultValue(false)]
    public bool ShowAlways
    {
        get { return m_showAlways; }
        set { m_showAlways = value; }
    }

    #endregion

    #region GetSuperTip / SetSuperTip
    /// <summary>
    /// Only controls receive the SuperTip property; the designer's other components are declined.
    /// </summary>
    bool IExtenderProvider.CanExtend(object target)
    {
        if (target is Control)
        {
            return true;
        }
        return false;
    }

    [DefaultValue(null)]
    [Editor(typeof(Janus.Windows.Common.Design.SuperTipSettingsEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(Janus.Windows.Common.Design.SuperTipSettingsConverter))]
	public SuperTipSettings GetSuperTip(Component component)
	{
		// Returns null both for controls without settings and for entries that are not
		// SuperTipSettings.
		if (m_controlRects.ContainsKey(component))
		{
            return m_controlRects[component] as SuperTipSettings;
		}
		return null;
	}

    public ImageList ImageList
    {
        get { return m_ImageList; }
        set { m_ImageList = value; }
    }

    /// <summary>
    /// Handles three cases. A null value removes the entry and detaches the handlers. New settings
    /// for a control already present replace its entry without subscribing again, so calling this
    /// twice still leaves one handler pair. A new control is added and subscribed. A component that
    /// is not a Control is ignored.
    /// </summary>
    public void SetSuperTip(Component component, SuperTipSettings value)
    {
        Control c = component as Control;
        if (c != null)
        {
            if (value == null)
            {
                if (m_controlRects.ContainsKey(component))
                {
                    // Removing with a new delegate works because delegates compare equal when
                    // their target and method match.
                    c.MouseEnter -= new EventHandler(this.c_MouseEnter);
                    c.MouseLeave -= new EventHandler(c_MouseLeave);
                    m_controlRects.Remove(component);
                }
            }
            else if (m_controlRects.ContainsKey(component))
            {
                m_controlRects[c] = value;
            }
            else
            {
                m_controlRects.Add(c, value);
                c.MouseEnter += new EventHandler(this.c_MouseEnter);
                c.MouseLeave += new EventHandler(this.c_MouseLeave);
            }
        }
    }

    private void c_MouseEnter(Object sender, EventArgs e)
    {
        // A sender that is not a Control becomes null, which hides the tooltip.
        SurfaceToolTipBasedOnControl(sender as Control);
    }

    private void c_MouseLeave(Object sender, EventArgs e)
    {
        HideToolTipImmediately();
    }
    #endregion

    #region Privates
    /// <summary>
    /// The area owner's area settings take precedence over any SuperTip property set on that same
    /// control.
    /// </summary>
    private SuperTipSettings getSettings(Control control)
    {
        if (control == _owner)
            return _settings;
        else
            return GetSuperTip(control);
    }
    #endregion

    #region Internals
    /// <summary>
    /// Returns at once when the component is disabled or when control is already the current one,
    /// so repeated MouseEnter or MouseMove calls on the same control keep the existing tooltip.
    /// Otherwise it hides the old tooltip, looks up settings and raises ToolTipPopUp. It then
    /// builds a JNSK from the possibly changed settings and positions it against the control.
    /// </summary>
    internal void SurfaceToolTipBasedOnControl(Control control)
    {
        if (!this._enabled)
            return;

        if (control == null)
        {
            HideToolTipImmediately();
            return;
        }
        if (control != m_CurrentControl)
        {
            HideToolTipImmediately();

            SuperTipSettings settings = getSettings(control);

            if (settings != null)
            {
                // Give the user a chance to change the SuperTipSettings
                ToolTipPopUpEventArgs args = new ToolTipPopUpEventArgs(control, settings);
                OnToolTipPopUp(args);
                // On cancel m_CurrentControl stays null, so the next enter on the same control
                // raises the event again.
                if (!args.Cancel)
                {
                    m_CurrentControl = control;
                    // Uses the settings taken from the event arguments, so any change a handler
                    // makes to that object shows up in the tooltip.
                    this.m_BaseToolTip = new JNSK(this, args.ToolTipSettings);
                    m_BaseToolTip.CalculateControlPos(control);
                }
                else
                {
                    m_CurrentControl = null;
                }
            }
        }
    }

    /// <summary>
    /// Hides only the tooltip. Unlike ClearToolTipArea, it leaves area mode in place.
    /// </summary>
    internal void HideToolTipImmediately()
    {
        if (m_BaseToolTip != null)
        {
            m_BaseToolTip.Hide();
            m_BaseToolTip = null;
        }
        m_CurrentControl = null;
    }

    /// <summary>
    /// When HeaderFont is set, that same instance is returned. Otherwise each call creates a new
    /// bold Font based on GetFont.
    /// </summary>
    internal Font GetHeaderFont()
    {
        if (m_HeaderFont != null)
        {
            return this.m_HeaderFont;
        }
        else
        {
            Font baseFont = GetFont();
            Font bold = new Font(baseFont, FontStyle.Bold);
            if (m_Font == null)
                baseFont.Dispose();
            return bold;
        }
    }
    /// <summary>
    /// Follows the same rule as GetHeaderFont, but uses FooterFont.
    /// </summary>
    internal Font GetFooterFont()
    {
        if (m_FooterFont != null)
        {
            return this.m_FooterFont;
        }
        else
        {
            Font baseFont = GetFont();
            Font bold = new Font(baseFont, FontStyle.Bold);
            if (m_Font == null)
                baseFont.Dispose();
            return bold;
        }
    }
    /// <summary>
    /// Without an explicit Font, this returns a clone of the current control's font. When no
    /// control is current, as with tooltips from Show or area mode, it clones Control.DefaultFont
    /// instead.
    /// </summary>
    internal Font GetFont()
    {
        if (m_Font == null)
        {
            return m_CurrentControl != null ? m_CurrentControl.Font.Clone() as Font : Control.DefaultFont.Clone() as Font;
        }
        else
        {
            return this.m_Font;
        }
    }
    #endregion

    #region Font    Changes
    /// <summary>
    /// The setter only stores the reference.
    /// </summary>
    [DefaultValue(null)]
    public Font Font
    {
        get
        {
            return this.m_Font;
        }
        set
        {
            if (this.m_Font != value)
            {
                this.m_Font = value;
            }
        }
    }

    [DefaultValue(null)]
    public Font HeaderFont
    {
        get
        {
            return this.m_HeaderFont;
        }
        set
        {
            if (this.m_HeaderFont != value)
            {
                this.m_HeaderFont = value;
            }
        }
    }
    


    [DefaultValue(null)]
    public Font FooterFont
    {
        get
        {
            return this.m_FooterFont;
        }
        set
        {
            if (this.m_FooterFont != value)
            {
                this.m_FooterFont = value;
            }
        }
    }
    #endregion

    #region Events
    public event ToolTipPopUpEventHandler ToolTipPopUp
    {
        add { base.Events.AddHandler(EventToolTipPopUp, value); }
        remove { base.Events.RemoveHandler(EventToolTipPopUp, value); }
    }

    /// <summary>
    /// Raised before every tooltip that SurfaceToolTipBasedOnControl or Show builds. CheckArea
    /// builds its tooltip without raising it.
    /// </summary>
    protected virtual void OnToolTipPopUp(ToolTipPopUpEventArgs e)
    {
        ToolTipPopUpEventHandler handler = base.Events[EventToolTipPopUp] as ToolTipPopUpEventHandler;
        if (handler != null)
        {
            handler(this, e);
        }
    }
    #endregion

    #region Color Properties
    public Color BackColor
    {
        get
        {
            return this.m_BackColor;
        }
        set
        {
            this.m_BackColor = value;
        }
    }

    /// <summary>
    /// The designer writes BackColor only when it differs from SystemColors.Info, the default set
    /// in InitClassDataMembers.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeBackColor()
    {
        return !m_BackColor.Equals(SystemColors.Info);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetBackColor()
    {
        BackColor = SystemColors.Info;
    }

    public System.Drawing.Color ForeColor
    {
        get
        {
            return this.m_ForeColor;
        }
        set
        {
            m_ForeColor = value;
        }
    }
    /// <summary>
    /// ForeColor is written only when it differs from the 76, 76, 76 gray default.
    /// </summary>
    public bool ShouldSerializeForeColor()
    {
        return !m_ForeColor.Equals(Color.FromArgb(76, 76, 76));
    }

    public void ResetForeColor()
    {
        ForeColor = Color.FromArgb(76, 76, 76);
    }


    /// <summary>
    /// Returns ForeColor while no header color is set: for example, with ForeColor red and
    /// HeaderForeColor never set, the header is red. ShouldSerializeHeaderForeColor checks the
    /// field, so the designer does not write this inherited value.
    /// </summary>
    public System.Drawing.Color HeaderForeColor
    {
        get
        {
            if (m_HeaderForeColor.IsEmpty)
                return ForeColor;
            else
                return m_HeaderForeColor;
        }
        set
        {
            m_HeaderForeColor = value;
        }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeHeaderForeColor()
    {
        return !m_HeaderForeColor.IsEmpty;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetHeaderForeColor()
    {
        m_HeaderForeColor = Color.Empty;
    }


    /// <summary>
    /// Falls back to ForeColor in the same way as HeaderForeColor.
    /// </summary>
    public System.Drawing.Color FooterForeColor
    {
        get
        {
            if (m_FooterForeColor.IsEmpty)
                return ForeColor;
            else
                return m_FooterForeColor;
        }
        set
        {
            m_FooterForeColor = value;
        }
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeFooterForeColor()
    {
        return !m_FooterForeColor.IsEmpty;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetFooterForeColor()
    {
        m_FooterForeColor = Color.Empty;
    }

    #endregion
    #region Style

    #region Office2007 Style
    [DefaultValue(Office2007ColorScheme.Default)]
    public Office2007ColorScheme Office2007ColorScheme
    {
        get { return office2007ColorScheme; }
        set
        {
            office2007ColorScheme = value;
        }
    }

    public Color Office2007CustomColor
    {
        get { return this.office2007CustomColor; }
        set
        {
            this.office2007CustomColor = value;
        }
    }

    public bool ShouldSerializeOffice2007CustomColor()
    {
        return !this.office2007CustomColor.IsEmpty;
    }

    public void ResetOffice2007CustomColor()
    {
        this.office2007CustomColor = Color.Empty;
    }

    #endregion
    #endregion

    #endregion

    #region Methods
    public void Show(SuperTipSettings settings)
    {
        this.Show(settings, Point.Empty, AutoPopDelay);
    }
    public void Show(SuperTipSettings settings, Point position)
    {
        this.Show(settings, position, AutoPopDelay);
    }
    /// <summary>
    /// The order matters. Any hover tooltip is hidden and area mode is ended before ToolTipPopUp is
    /// raised with a null control. A duration of zero or less calls SetAutoDestroy(true); a
    /// positive one, say 3000, calls SetAutoDestroy(false) and then SetAutoDestroyDelay(3000). The
    /// shorter overloads pass Point.Empty and AutoPopDelay.
    /// </summary>
    public void Show(SuperTipSettings settings, Point position, int duration)
    {
        if (settings == null)
        {
            // Null settings are rejected before any current tooltip is touched.
            throw new ArgumentNullException();
        }
        HideToolTipImmediately();
        ClearToolTipArea();
        ToolTipPopUpEventArgs e = new ToolTipPopUpEventArgs(null, settings);
        OnToolTipPopUp(e);
        if (!e.Cancel)
        {
            m_CurrentControl = null;
            this.m_BaseToolTip = new JNSK(this, e.ToolTipSettings);
            this.m_BaseToolTip.SetInitialDelay(InitialDelay);
            if (duration <= 0)
            {
                this.m_BaseToolTip.SetAutoDestroy(true);
            }
            else
            {
                this.m_BaseToolTip.SetAutoDestroy(false);
                this.m_BaseToolTip.SetAutoDestroyDelay(duration);
            }
            this.m_BaseToolTip.ShowImediate(null, position);
        }
    }

    public void Show(SuperTipSettings settings, Control tooltipOwner)
    {
        this.Show(settings, tooltipOwner, Point.Empty, AutoPopDelay);
    }
    public void Show(SuperTipSettings settings, Control tooltipOwner, Point position)
    {
        this.Show(settings, tooltipOwner, position, AutoPopDelay);
    }
    /// <summary>
    /// Takes the same steps as the ownerless Show, but also hands the owner to ShowImediate along
    /// with the position.
    /// </summary>
    public void Show(SuperTipSettings settings, Control tooltipOwner, Point position, int duration)
    {
        if (settings == null)
        {
            throw new ArgumentNullException();
        }
        HideToolTipImmediately();
        ClearToolTipArea();
        ToolTipPopUpEventArgs e = new ToolTipPopUpEventArgs(null, settings);
        OnToolTipPopUp(e);
        if (!e.Cancel)
        {
            m_CurrentControl = null;
            this.m_BaseToolTip = new JNSK(this, e.ToolTipSettings);
            this.m_BaseToolTip.SetInitialDelay(InitialDelay);
            if (duration <= 0)
            {
                this.m_BaseToolTip.SetAutoDestroy(true);
            }
            else
            {
                this.m_BaseToolTip.SetAutoDestroy(false);
                this.m_BaseToolTip.SetAutoDestroyDelay(duration);
            }
            this.m_BaseToolTip.ShowImediate(tooltipOwner, position);
        }
    }


    /// <summary>
    /// False when no tooltip object exists; otherwise the JNSK's own Active value decides.
    /// </summary>
    public bool Active
    {
        get
        {
            return m_BaseToolTip != null && m_BaseToolTip.Active;
        }
    }

    /// <summary>
    /// Unlike HideToolTipImmediately, this also ends area mode.
    /// </summary>
    public void HideActiveToolTip()
    {
        HideToolTipImmediately();
        ClearToolTipArea();
    }


    [DefaultValue(true)]
    public bool Enabled
    {
        get
        {
            return _enabled;
        }
        // Disabling hides the current tooltip and ends area mode. Enabling again restores neither,
        // so a tooltip area has to be set again.
        set
        {
            if (_enabled != value)
            {
                _enabled = value;
                if (!_enabled)
                {
                    HideActiveToolTip();
                }
            }
        }
    }

    #endregion

   
    /// <summary>
    /// Called by PRIREREL on each mouse move in the application. The first move inside the area, with
    /// settings present, shows the tooltip once. Any move outside, including one made before the
    /// cursor first enters, clears the area, the settings and the filter, so SetToolTipArea must be
    /// called again.
    /// </summary>
    internal void CheckArea ()
    {
        Point pos = Cursor.Position;
        if (_area.Contains(pos) && _settings !=null)
        {
            if (!_activated)
            {
                HideToolTipImmediately();
                m_CurrentControl = null;
                this.m_BaseToolTip = new JNSK(this, _settings);
                this.m_BaseToolTip.ShowImediate(new Point(0, 0));
                _activated = true;
            }
        }
        else
        {
            ClearToolTipArea();
        }        
    }

    /// <summary>
    /// Show a tooltip when the mouse is over your area
    /// </summary>
    public void SetToolTipArea(SuperTipSettings settings,Control owner, Rectangle toolTipArea)
    {
        // A call with the same owner and rectangle returns at once, so settings passed with it are
        // not applied.
        if (owner == _owner && toolTipArea == _area)
            return;

        if (_owner != null || _mouseFilter != null)
            ClearToolTipArea();
        _area = toolTipArea;
        _owner = owner;
        _settings = settings;
        // With an owner, the area is watched through that control's MouseMove. With none, a PRIREREL
        // filter is installed to see every mouse move on the application's message loop.
        if (owner != null)
        {
            owner.MouseMove += new MouseEventHandler(owner_MouseMove);

        }
        else
        {
            _mouseFilter = new PRIREREL(this);
        }
    }

    /// <summary>
    /// Clear your area : no longer show a tooltip
    /// </summary>
    public void ClearToolTipArea ()
    {
         // Resets all area state and also hides whatever tooltip is showing, hover tooltips
         // included. Hovering shows a tooltip again on the next MouseEnter.
         if (m_BaseToolTip != null)
         {
             m_BaseToolTip.Hide();
             m_BaseToolTip = null;
         }
         _activated = false;
         m_CurrentControl = null;
        _area = Rectangle.Empty;
        if (_owner !=null)
        {
            // Detaching before clearing _owner stops owner_MouseMove from being called for an
            // owner that no longer matches.
            _owner.MouseMove -= new MouseEventHandler(owner_MouseMove);
            _owner = null;
        }
        if (_mouseFilter !=null)
        {
            // Disposing the filter removes it from the application's filter list; without this,
            // CheckArea would keep running on every mouse move.
            _mouseFilter.Dispose();
            _mouseFilter = null;
        }
        _settings = null;

    }

    /// <summary>
    /// Inside the area the owner goes through the normal hover path, so Enabled, ToolTipPopUp and
    /// Cancel all apply, and the current-control check stops a rebuild on each move. The first move
    /// outside ends area mode.
    /// </summary>
    private void owner_MouseMove(object sender, MouseEventArgs e)
    {
        if (_area.Contains(e.X, e.Y))
        {
            SurfaceToolTipBasedOnControl(_owner);
        }
        else
        {
            ClearToolTipArea();
        }

    }


    #region Dispose / InitializeComponent
    /// <summary>
    /// Ends area mode and hides any tooltip, then detaches MouseEnter and MouseLeave from every
    /// registered control so those controls no longer hold a reference to this component. Only then
    /// is the table dropped.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
                components.Dispose();

            ClearToolTipArea();
            HideActiveToolTip();
            foreach (Control control in m_controlRects.Keys)
            {
                control.MouseEnter -= new EventHandler(this.c_MouseEnter);
                control.MouseLeave -= new EventHandler(c_MouseLeave);
            }
            m_controlRects.Clear();
            m_controlRects = null;
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
    }
    #endregion
}


/// <summary>
/// Passed to ToolTipPopUp handlers. AssociatedControl is null when the tooltip comes from Show.
/// </summary>
public class ToolTipPopUpEventArgs : EventArgs
{
	private Control m_control;
	private SuperTipSettings m_settings;
	private bool m_suppressToolTip;

    internal ToolTipPopUpEventArgs(Control control, SuperTipSettings settings)
	{
		m_control = control;
		m_settings = settings;
	}

	public Control AssociatedControl
	{
		get
		{
			return m_control;
		}
	}

	public SuperTipSettings ToolTipSettings
	{
		get
		{
			return m_settings;
		}
	}

	/// <summary>
	/// Setting Cancel to true stops the tooltip from being created.
	/// </summary>
	public bool Cancel
	{
		get
		{
			return m_suppressToolTip;
		}
        set
        {
            m_suppressToolTip = value;
        }
	}
}

    /// <summary>
    /// Application message filter used by area mode when there is no owner control. The constructor
    /// registers it and Dispose unregisters it; here Dispose is a plain method, not IDisposable.
    /// </summary>
    internal class PRIREREL : IMessageFilter 
    {
        private JanusSuperTip _owner;

        internal PRIREREL(JanusSuperTip owner)
        {
            _owner = owner;
            Application.AddMessageFilter(this);
        }
        internal void Dispose()
        {
            Application.RemoveMessageFilter(this);
            _owner = null;
        }

        #region IMessageFilter Members

        public bool PreFilterMessage(ref Message m)
        {

            const int WM_MOUSEMOVE = 0x0200;

            // The null check covers messages that arrive after Dispose has cleared _owner.
            if (m.Msg == WM_MOUSEMOVE && _owner !=null)
            {
                _owner.CheckArea();
            }
            // Returning false lets every message, mouse moves included, go on to its target
            // window.
            return false;
        }

        #endregion
    }

}
