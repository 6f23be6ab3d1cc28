/*
 * Shows one page of a tab control and paints its background according to the owning tab's visual
 * style and format styles. A page joins a tab through PageCollectionInternal, which stores the
 * collection and re-points any format styles already created at that collection's tab. Caption,
 * icon, image and visibility changes go through RefreshControl, so the owning tab redraws itself
 * only when the page is attached. The page follows the tab's selection and binding context. It
 * reads and writes its settings through the XML layout reader and writer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using Janus.Windows.UI;
using Janus.Windows.UI.Design;
using Janus.Windows.UI.Internal;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Tab
{
/// <summary>
/// Represents a Tab Page in a <see cref="UITab"/> control.
/// </summary>
[ToolboxItem(false), Designer(typeof(JanusTabPageDesigner))]
public class UITabPage : ScrollableControl, IJanusXmlLayoutsSupport
{
	#region Serialize / Deserialize

    /// <summary>
    /// The page's Key identifies it in a saved layout, so pages left with the default empty key
    /// share the same identifier.
    /// </summary>
    string IJanusXmlLayoutsSupport.Identifier
    {
        get { return this.key; }
    }
    bool IJanusXmlLayoutsSupport.IsCollection
    {
        get { return false; }
    }
    string IJanusXmlLayoutsSupport.CollectionElementName
    {
        get { return null; }
    }
    void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
    {
        // Each property read falls back to the same default that Serialize compares against, so a
        // value omitted on save comes back as its default on load.
        allowClose = (bool) JanusLayoutReader.GetPropertyValue(reader, "AllowClose", typeof(bool), true);
        icon = (Icon) JanusLayoutReader.GetPropertyValue(reader, "Icon", typeof(Icon), null);
        image = (Image) JanusLayoutReader.GetPropertyValue(reader, "Image", typeof(Image), null);
        imageIndex = (int) JanusLayoutReader.GetPropertyValue(reader, "ImageIndex", typeof(int), -1);
        key = (string) JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), "");
        panelFormatStyle = (UIFormatStyle) JanusLayoutReader.GetPropertyValue(reader, "PanelFormatStyle", typeof(UIFormatStyle), null);
        // A loaded format style has no owning tab yet, so it is linked here when the page already
        // belongs to a collection. Otherwise PageCollectionInternal links it when the page is
        // added.
        if (panelFormatStyle != null && this.tabPageCollection != null)
        {
            this.panelFormatStyle.owner = this.tabPageCollection.tabControl;
        }
        // Clearing the field makes the StateStyles getter build a fresh object owned by the
        // current tab, so styles from an earlier layout are not merged with the loaded ones.
        this.stateStyles = null;
        PropertyValue styles = reader["StateStyles"];
        if (styles != null) styles.DeserializeObject(this.StateStyles);
        this.tabVisible = (bool) JanusLayoutReader.GetPropertyValue(reader, "TabVisible", typeof(bool), true);
        // Assigning through Text raises OnTextChanged, which asks the owning tab to refresh.
        this.Text = (string) JanusLayoutReader.GetPropertyValue(reader, "Text", typeof(string), "");
        toolTipText = (string)JanusLayoutReader.GetPropertyValue(reader, "ToolTipText", typeof(string), "");
    }
    /// <summary>
    /// Only values that differ from their defaults are written, keeping the layout small. For
    /// example, a page with just a caption writes only Text, and Name when it is set.
    /// </summary>
    void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
    {
        if (this.allowClose != true)
        {
            info.AddValue("AllowClose", this.allowClose);
        }
        if (icon != null)
        {
            info.AddValue("Icon", icon);
        }
        if (image != null)
        {
            info.AddValue("Image", image);
        }
        if (imageIndex != -1)
        {
            info.AddValue("ImageIndex", imageIndex);
        }
        if (this.key.Length > 0)
        {
            info.AddValue("Key", key);
        }
        if (this.panelFormatStyle != null && !this.panelFormatStyle.IsDefault)
        {
            info.AddValue("PanelFormatStyle", panelFormatStyle);
        }
        if (this.stateStyles != null && this.stateStyles.ShouldSerialize())
        {
            info.AddValue("StateStyles", this.stateStyles);
        }
        if (this.tabVisible != true)
        {
            info.AddValue("TabVisible", this.tabVisible);
        }
        if (this.Text.Length > 0)
        {
            info.AddValue("Text", this.Text);
        }
        if (this.toolTipText.Length > 0)
        {
            info.AddValue("ToolTipText", toolTipText);
        }
        if (this.Name.Length > 0)
        {
            info.AddValue("Name", this.Name);
        }
    }
	#endregion
	#region Fields

	/// <summary>
	/// Cached bitmap passed by reference to DrawingHelper.PaintRoundedRectangle in the themed paint path.
	/// It is released on resize, visibility change and dispose so it is rebuilt at the current
	/// size.
	/// </summary>
	private Bitmap buffer;
    private System.ComponentModel.Container components = null;
	/// <summary>
	/// Set only through PageCollectionInternal. While it is null the page is detached: TabControl
	/// returns null and RefreshControl does nothing.
	/// </summary>
	private UITabPageCollection tabPageCollection = null;

	private bool allowClose = true;
	private string toolTipText = "";
	private string key = "";
    /// <summary>
    /// Position in the parent collection as seen through Index. It stays -1 until a page collection
    /// assigns it.
    /// </summary>
    internal int index = -1;
	private Icon icon = null;
    /// <summary>
    /// Selection flag used only while the page has no tab. Once attached, Selected reads the tab's
    /// SelectedTab instead.
    /// </summary>
    internal bool selected = false;
    // True until the page's tab is measured again after its image, text or the strip changed.
    internal bool imageIsDirty = true;
	private Image image = null;
	private int imageIndex = -1;
	private UIStateStyles stateStyles = null;
	private bool tabVisible = true;
    private UIFormatStyle panelFormatStyle = null;

    internal bool firstPaintOnParent = true;

	/// <summary>
	/// Empty until SetImageSize is called; exposed internally through ImageSize.
	/// </summary>
	private Size imageSize = Size.Empty;

	#endregion

	#region Constructors

	public UITabPage() : this("",-1)
	{
	}
	public UITabPage(string text) : this(text,-1)
	{
	}
	public UITabPage(string text, int imageIndex)
	{
		// Creates the components container before anything else, so Dispose has it to release.
		InitializeComponent();

		// To avoid flickering
		SetStyle(ControlStyles.DoubleBuffer, true);
		// ResizeRedraw is needed because the background gradient or rounded frame depends on the
		// full client size, not just the newly exposed area.
		SetStyle(ControlStyles.ResizeRedraw, true);
		SetStyle(ControlStyles.UserPaint, true);

		Text = text;
		TabStop = false;
		// Set through the property, but because the field already starts at -1, passing -1 leaves
		// it unchanged and triggers no refresh. A new page has no collection yet, so
		// RefreshControl would do nothing in any case.
		ImageIndex = imageIndex;
	}

	#endregion

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
            if (components != null) components.Dispose();
        // The paint buffer is released whether or not disposing is true.
        this.DisposeBuffer();
        if (this.tabPageCollection != null)
        {
            // The page removes itself from its collection only while its form is still shown and
            // not itself being disposed, so a form closing does not rebuild the tab's page list
            // one page at a time.
            Form form = this.FindForm();
            if (form != null && !form.Disposing && form.Visible)
            {
                this.tabPageCollection.Remove(this);
            }
        }
        base.Dispose(disposing);
    }

	protected override void WndProc(ref Message m)
	{
        // For these three window messages the page and all its children are invalidated and
        // repainted at once, before default processing, so the painted background keeps up with
        // the scrolled content.
        if (m.Msg == 0x114 || m.Msg == 0x115 || m.Msg == 0x20A)
        {
            Invalidate(true);
            Update();
        }
		base.WndProc(ref m);
	}

	#region Public Members

	/// <summary>
	/// Gets or sets if the Tab Page will dock to a specific area of the control that contains it.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public new DockStyle Dock
	{
		get { return base.Dock; }
		// Assignments are ignored, so docking cannot be changed through this property and the base
		// value is kept.
		set { }
	}

	/// <summary>
	/// Gets or sets a value indicating whether the <see cref="UITabPage"/> and its child controls are displayed.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public new bool Visible
	{
		get
		{
			return base.Visible;
		}
		set
		{
			base.Visible = value;
		}
	}

	/// <summary>
	/// Gets or sets a value indicating whether the <see cref="UITabPage"/> should be one of the controls that allows focus.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(false)]
	public new bool TabStop
	{
		get 
		{
			return base.TabStop;
		}
		set
		{
			base.TabStop = value;
		}
	}
	/// <summary>
	/// Specifies whether the user can close the tab page using the close button of the <see cref="UITab"/> control.
	/// </summary>
	[DefaultValue(true)]
	[Description("Specifies whether the user can close the tab page using the close button of the UITab control")]
	public bool AllowClose
	{
		get
		{
			return allowClose;
		}
		set
		{
			if (allowClose != value)
			{
				allowClose = value;

				// Update only if is the selected tab
				if (this.selected && this.tabPageCollection != null && this.tabPageCollection.tabControl.ShowCloseButton)
					this.tabPageCollection.tabControl.Refresh();
			}
		}
	}
	/// <summary>
	/// Gets or sets the background color of the control.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never),	DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new Color BackColor
	{
		get
		{
            // Any color that is not fully opaque is resolved through GetBackColor. For example,
            // Transparent on a page whose parent is White returns White, while a half-transparent
            // color returns SystemColors.Control.
            if (base.BackColor.A != 255)            
                return this.GetBackColor();
                
           return base.BackColor;
		}
		set
		{
			base.BackColor = value;
		}
	}
	/// <summary>
	/// Gets or sets the foreground color of the control.
	/// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public new Color ForeColor
	{
		get 
		{
			return base.ForeColor;
		}
		set
		{
			base.ForeColor = value;
		}
	}
	/// <summary>
	/// Gets or sets the background image displayed in the control.
	/// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public new Image BackgroundImage
	{
		get
		{
			return base.BackgroundImage;
		}
		set
		{
			base.BackgroundImage = value;
		}
	}

	/// <summary>
	/// Gets or sets the text associated with this control that is displayed as a tooltip.
	/// </summary>
	[DefaultValue(""), Localizable(true), Description("The text of the ToolTip for the tab page.")]
	public string ToolTipText
	{
		get		{ return toolTipText;	}
		set		{ toolTipText = value;	}
	}

	/// <summary>
	/// Gets or sets the Key that identifies the control.
	/// </summary>
	[DefaultValue(""), Description ("Represents the key used to identify an object in a collection")]
	public string Key
	{
		get { return key; }
		set { key = value; }
	}
	
	#endregion

	#region Private Members

	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
	}

	#endregion

	#region Properties

	/// <summary>
	/// Gets the index of the Tab Page within its parent collection.
	/// </summary>
	[Browsable(false)]
	public int Index
	{
		get { return index; }
	}

	/// <summary>
	/// Gets or sets the <see cref="System.Drawing.Icon"/> displayed in the control tab.
	/// </summary>
	[Localizable(true), DefaultValue(null), Description("Represents the Icon displayed on this tab.")]
	public Icon Icon
	{
		get
		{
			return icon;
		}
		set
		{
			if (this.icon != value)
			{
				this.icon = value;
				this.RefreshControl();
			}
		}
	}

	/// <summary>
    /// Gets or sets a value indicating whether the tab page is the currently selected in the parent <see cref="UITab"/> control.
	/// </summary>
	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(false)]
	public bool Selected
	{
		get
		{
			if (TabControl != null)
			{
				// Once attached, the tab's SelectedTab is the only source of truth and the local
				// selected field is ignored.
				if (this.Equals(TabControl.SelectedTab))
					return true;
				else
					return false;
			}
			else
				return selected;	
		}
		set
		{
			// Comparing against the computed Selected value, not the field, avoids calling into
			// the tab when nothing would change.
			if (Selected != value)
			{
				if (TabControl != null)
				{
					TabControl.SelectedTab = this;
				}
				else
					selected = value;
			}	
		}
	}
	/// <summary>
	/// Gets or sets the <see cref="System.Drawing.Image"/> displayed in the control tab.
	/// </summary>
	[Localizable(true), DefaultValue(null), Description("Represents the Image displayed on this tab."), Editor(typeof(ImageEditor),typeof(UITypeEditor))]
	public Image Image
	{
		get
		{
			return image;
		}
		set
		{
			if (this.image != value)
			{
				image = value;
				this.RefreshControl();
			}		
		}
	}
	/// <summary>
	/// Represents the image list index value of the image displayed on this tab.
	/// </summary>
	[Localizable(true), DefaultValue(-1), Description ("Represents the image list index value of the image displayed on this tab"),
	TypeConverter(typeof(Janus.Windows.UI.Design.ImageIndexConverter)), Editor(typeof(SmallImageIndexEditor), typeof(UITypeEditor))]
	public int ImageIndex
	{
		get
		{
			return imageIndex;
		}
		set
		{
			if (imageIndex != value)
			{
				imageIndex = value;
				this.RefreshControl();
			}
		}
	}

	/// <summary>
	/// Besides storing the collection, this keeps the owner of already-created StateStyles and
	/// PanelFormatStyle in step with the tab. Styles created later get the owner from their lazy
	/// getters instead.
	/// </summary>
	// The designer's page collection editor (Janusf) reads and clears the page's collection and index
	// under these names while it re-adds the pages.
	internal UITabPageCollection pu
	{
		get { return PageCollectionInternal; }
		set { PageCollectionInternal = value; }
	}

	internal int e
	{
		get { return index; }
		set { index = value; }
	}

	internal UITabPageCollection PageCollectionInternal
	{
		get
		{
			return tabPageCollection;
		}
		set
		{
            tabPageCollection = value;			
            if (stateStyles != null)
            {
                if (tabPageCollection != null)
                {
                    stateStyles._owner = tabPageCollection.tabControl;
                }
                else
                {
                    stateStyles._owner = null;
                }
            }
			if (panelFormatStyle != null)
			{
				if (tabPageCollection != null)
					panelFormatStyle.owner = tabPageCollection.tabControl;
				else
					panelFormatStyle.owner = null;
            }		
		}
	}
	/// <summary>
	/// Represents the object that holds the format styles used to draw the control's page in the TabControl.
	/// </summary>
	[Description("Represents the object that holds the format styles used to draw the control's page in the TabControl."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
	public UIStateStyles StateStyles
	{
		get
		{
			// Created on first access with the current TabControl, which may still be null.
			// PageCollectionInternal fixes the owner when the page is attached.
			if (stateStyles == null)
				stateStyles = new UIStateStyles(this.TabControl);
			return stateStyles;
		}
	}

	/// <summary>
	/// Indicates whether the tab page should be displayed in the Tab control.
	/// </summary>
	[DefaultValue(true), Localizable(true),	Description("Indicates whether the tab page should be displayed in the Tab control.")]
	public bool TabVisible
	{
		get
		{
			return tabVisible;			
		}
		set
		{
			if (this.tabVisible != value)
			{
				tabVisible = value;
				// Hiding the selected page first selects the nearest visible tab. If that did not move the
				// selection elsewhere, the selection is cleared so a hidden page is never left
				// selected.
				if (!tabVisible)
				{
					if (Selected && TabControl != null)
					{
						TabControl.SelectNearestVisibleTab(Index);
						if (Selected)
							TabControl.SelectedTab = null;
					}

				}
                this.RefreshControl();
			}			
		}
	}

    /// <summary>
    /// Represents the format style properties used to draw the background of this control.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Represents the format style properties used to draw the background of this control.")]
    public UIFormatStyle PanelFormatStyle
    {
        get
        {
            // Created lazily like StateStyles. The owner may be null until the page joins a tab.
            if (panelFormatStyle == null)
                panelFormatStyle = new UIFormatStyle(this.TabControl);
            return panelFormatStyle;
        }
    }

	/// <summary>
	/// Gets the <see cref="UITab"/> that this <see cref="UITabPage"/> belongs to.
	/// </summary>
	[Browsable(false)]
	public UITab TabControl
	{
		get
		{
			if (tabPageCollection != null)
				return tabPageCollection.tabControl;
			else
				return null;
		}
	}

	/// <summary>
	/// Gets the <see cref="System.Drawing.Size"/> of an <see cref="UIImageList"/>.
	/// </summary>
	internal Size ImageSize
	{
		get { return imageSize;	}
	}

	/// <summary>
	/// Sets the <see cref="ImageSize"/> property.
	/// </summary>
	/// <param name="value">The new value to be setted.</param>
	/// <summary>
	/// Measures the page's tab in its tab control, which keeps the deepest tab as its strip depth.
	/// </summary>
	internal void MeasureTab(Graphics g)
	{
		if (this.TabControl != null)
			this.TabControl.MeasureTab(g, this);
	}

	internal void SetImageSize(Size value)
	{
		imageSize = value;
	}
    internal void RefreshControl()
    {
        // Does nothing for a detached page. Otherwise the whole owning tab refreshes, because
        // caption, image and enabled state are drawn on the tab strip.
        if (this.tabPageCollection != null) 
            this.TabControl.Refresh();
    }

    #endregion

    #region Overrides

    protected override void OnEnabledChanged(EventArgs e)
	{
		base.OnEnabledChanged (e);
        RefreshControl();
	}
	protected override void OnBindingContextChanged(EventArgs e)
	{
		base.OnBindingContextChanged (e);
		if (this.TabControl != null)
		{
			// The page always takes the owning tab's binding context, so data-bound controls on
			// every page share the tab's currency managers.
			base.BindingContext = TabControl.BindingContext;
		}
	}
	protected override void OnControlAdded(ControlEventArgs e)
	{
		base.OnControlAdded (e);
		if ((e.Control != null))
		{
			// Each added child is given the page's binding context, which is the tab's once
			// attached. This keeps children bound through the same context.
			e.Control.BindingContext = this.BindingContext;
		}
	}
	protected override void OnTextChanged(EventArgs e)
	{
		base.OnTextChanged (e);
        RefreshControl();
	}
	protected override void OnFontChanged(EventArgs e)
	{
		base.OnFontChanged (e);
        RefreshControl();
	}

    #region Transparent Support

    private Color GetBackColor()
    {
        Color color = base.BackColor;
        if (color == Color.Transparent)
        {
            // Walks up the parents and returns the first back color that is not Transparent.
            for (Control control = this.Parent; control != null; control = control.Parent)
            {
                color = control.BackColor;
                if (color != Color.Transparent)
                {
                    return color;
                }
            }
        }
        // Reached when the color is not exactly Transparent, for example partly transparent, or
        // when no ancestor in the chain has a solid color.
        return SystemColors.Control;
    }

    #endregion
       
    protected override void OnPaintBackground(PaintEventArgs e)
    {
    	if (TabControl != null)
    	{
    		base.OnPaintBackground (e);
    
    		// Themes apply only when the tab allows them and a Windows XP theme is active.
    		bool useThemes = (TabControl.UseThemes && Janus.Windows.UI.Internal.ThemeSupport.d());
    
    		if (TabControl.VisualStyle == TabVisualStyle.Office2003)
    		{
    			// The tab-wide panel style is copied and combined with this page's own style, so
    			// the tab's shared style object is never modified by painting.
    			UIFormatStyle tmpStyle = new UIFormatStyle(TabControl.PanelFormatStyle);
                tmpStyle = tmpStyle.UpdateFormatStyle(this.panelFormatStyle);
    			Color backColor = tmpStyle.BackColor;
    			Color backColorGradient = tmpStyle.BackColorGradient;
    			BackgroundGradientMode gradientMode = tmpStyle.BackgroundGradientMode;
    			
    			// An empty back color falls back to the inherited back color.
    			if (backColor.IsEmpty)
    			{
    				backColor = this.GetBackColor();
    			}
    
    			// For transparency and gradient
    			if (backColorGradient != backColor && gradientMode == BackgroundGradientMode.Empty)
    			{
    				 switch (TabControl.TabStripAlignment)
    				{
    					case TabStripAlignment.Top:
    						// Top and Left keep the original color as the start and a 0.35 blend
    						// with the window color as the end. Bottom and Right swap the two,
    						// mirroring the gradient for strips on the opposite side.
    						backColorGradient = DrawingHelper.Blend(backColor, SystemColors.Window, 0.35f);
    						gradientMode = BackgroundGradientMode.Vertical;
    						break;
    					case TabStripAlignment.Bottom:
    						backColorGradient = backColor;
    						backColor = DrawingHelper.Blend(backColor, SystemColors.Window, 0.35f);
    						gradientMode = BackgroundGradientMode.Vertical;
    						break;
    					case TabStripAlignment.Left:
    						backColorGradient = DrawingHelper.Blend(backColor, SystemColors.Window, 0.35f);
    						gradientMode = BackgroundGradientMode.Horizontal;
    						break;
    					case TabStripAlignment.Right:
    						backColorGradient = backColor;
    						backColor = DrawingHelper.Blend(backColor, SystemColors.Window, 0.35f);
    						gradientMode = BackgroundGradientMode.Horizontal;
    						break;
    				}
    			}
    			
    			tmpStyle.BackColorGradient = backColorGradient;
    			tmpStyle.BackgroundGradientMode = gradientMode;
    			tmpStyle.BackColor = backColor;
    			
    			DrawingHelper.PaintRectangle(e.Graphics, tmpStyle, e.ClipRectangle, this.ClientRectangle);
    			// The temporary style is freed once painting is done, here and in the plain path
    			// below.
    			tmpStyle.Dispose();
    		}
    		else if (useThemes)
    		{
    			// The theme's tab pane (part 9) fills the page.
    			Image pane = null;
    			UIHelper.DrawThemedTabPane(e.Graphics, ref pane, this.ClientRectangle, e.ClipRectangle, TabControl.TabStripAlignment, 9);
    			if (pane != null)
    				pane.Dispose();
    		}
    		else
    		{
                UIFormatStyle format = new UIFormatStyle(TabControl.PanelFormatStyle);
                format = format.UpdateFormatStyle(this.panelFormatStyle);

    			// Without a tab, and in this plain path without a set color, the page shows its
    			// inherited back color.
    			if (format.BackColor.IsEmpty) format.BackColor = this.GetBackColor();
    
    			DrawingHelper.PaintRectangle(e.Graphics, format, e.ClipRectangle, this.ClientRectangle);
    			
    			format.Dispose();
    		}
    	}
    	else
    	{
    		base.OnPaintBackground (e);
    	}
    }

	protected override void OnResize(EventArgs e)
	{
		base.OnResize (e);
		// Only a selected page is showing, so only then does the tab's frame and the page's
		// content need a repaint.
		if (Selected)
		{
			if (TabControl != null)
				TabControl.Invalidate();
			Invalidate(true);
		}

		// The cached buffer was built for the old size and must be recreated on the next themed
		// paint.
		this.DisposeBuffer();
	}
    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);

        // Releases the buffer while the page is hidden, so a hidden page holds no cached bitmap.
        DisposeBuffer();
    }

    /// <summary>
    /// Safe to call repeatedly: the field is set to null after disposal, so a later call does
    /// nothing.
    /// </summary>
    private void DisposeBuffer()
    {
        if (this.buffer != null)
        {
            this.buffer.Dispose();
            this.buffer = null;
        }
    }

	#endregion
}
}
