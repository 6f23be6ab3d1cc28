/*
 * Provides the panel that hosts child controls inside an explorer bar group or item, and paints
 * its background and watermark itself. A container is tied to either a group or an item through
 * its internal constructors. An item container reaches its group through the item. On resize it
 * writes its height back into the owning group or item and asks the bar to relayout. On paint it
 * lets the bar apply a format style, offers an owner-draw hook, then draws a plain or themed
 * background and the group's watermark. Disposal detaches it from its group and returns focus to
 * the bar.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Janus.Windows.ExplorerBar.Design;
using System.Drawing.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ExplorerBar
{
    /// <summary>
    /// Container control used by ExplorerBarGroup control.
    /// </summary>
    [ ToolboxItem(false) ]
    [ Serializable ]
    [ Designer( typeof( ContainerDesigner ) ) ]
    public class ExplorerBarContainerControl : Panel
    {
        /// <summary>
        /// Holds the components created in InitializeComponent; Dispose releases them when
        /// disposing is true.
        /// </summary>
        IContainer components = null;
        /// <summary>
        /// Owning bar, set by the internal constructors and cleared in Dispose; while it is null,
        /// resize propagation and all custom painting are skipped.
        /// </summary>
        internal ExplorerBar explorerBar;
        /// <summary>
        /// The internal constructors set exactly one of the group and item fields; the public
        /// constructor leaves both null.
        /// </summary>
        internal ExplorerBarGroup explorerBarGroup;
        internal ExplorerBarItem explorerBarItem;
        /// <summary>
        /// Format style read and changed in place during OnPaint. Both painting branches use it
        /// without a null check, so it must be assigned through the internal property before a
        /// group or item container paints.
        /// </summary>
        private ExplorerBarFormatStyle explorerBarFormatStyle;
        /// <summary>
        /// When false, OnResize stops pushing the height into the group or item and no longer
        /// relayouts the bar.
        /// </summary>
        internal bool paintWatermark = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExplorerBarContainerControl"/> control.
        /// </summary>
        public ExplorerBarContainerControl()
        {
            this.InitializeComponent();
            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer makes the control draw
            // everything in OnPaint into a buffer. ResizeRedraw repaints the whole client area on
            // every size change, not only the newly exposed strip.
            SetStyle( ControlStyles.ContainerControl, true );
            SetStyle( ControlStyles.ResizeRedraw, true );
            SetStyle( ControlStyles.UserPaint, true );
            SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
            SetStyle( ControlStyles.AllPaintingInWmPaint, true );
        }

        /// <summary>
        /// Creates a container for a group; Group then returns this group directly.
        /// </summary>
        internal ExplorerBarContainerControl( ExplorerBar owner, ExplorerBarGroup group )
            : this()
        {
            this.explorerBar = owner;
            this.explorerBarGroup = group;
        }

        /// <summary>
        /// Creates a container for an item; Group is taken from the item rather than stored here.
        /// </summary>
        internal ExplorerBarContainerControl( ExplorerBar owner, ExplorerBarItem item )
            : this()
        {
            this.explorerBar = owner;
            this.explorerBarItem = item;
        }

        /// <summary>
        /// Gets the ExplorerBar control that owns this container.
        /// </summary>
        [ Browsable( false ) ]
        public ExplorerBar ExplorerBar
        {
            get
            {
                return this.explorerBar;
            }
        }

        /// <summary>
        /// Returns the color to paint items with. A BackColor equal to the bar's own is treated as
        /// not customised, so the bar's Items-area color for this container's group is used
        /// instead. Any other BackColor, or a missing bar, returns BackColor itself.
        /// </summary>
        internal Color ItemsBackColor()
        {
            if ( this.ExplorerBar != null && this.BackColor == this.ExplorerBar.BackColor )
                return this.ExplorerBar.GetAreaBackColor( ExplorerArea.Items, this.Group );
            return this.BackColor;
        }

        /// <summary>
        /// Gets the Group object that owns this container.
        /// </summary>
        [ Browsable( false ) ]
        public ExplorerBarGroup Group
        {
            get
            {
                // When an item is set, its group wins; the stored group field is used only when no
                // item is set.
                if ( this.explorerBarItem != null )
                    return this.explorerBarItem.Group;
                return this.explorerBarGroup;
            }
        }

        /// <summary>
        /// Gets the Item owning this container.
        /// </summary>
        [ Browsable( false ) ]
        public ExplorerBarItem Item
        {
            get
            {
                return this.explorerBarItem;
            }
        }
        
        /// <summary>
        /// This member overrides <see cref="Control.OnResize"/>.
        /// </summary>
        protected override void OnResize( EventArgs e )
        {
            base.OnResize( e );
            // Height feeds back into layout only for a visible, expanded group, or for a visible
            // item whose group is expanded; hidden or collapsed owners keep their stored height.
            if ( this.paintWatermark && this.explorerBar != null )
            {
                if ( this.explorerBarGroup != null && this.explorerBarGroup.expanded && this.explorerBarGroup.Visible )
                {
                    // The last visible group records one pixel more than the panel, so a 120-pixel
                    // panel stores 121; every other group stores the height unchanged.
                    if ( !explorerBar.IsLastVisibleGroup( explorerBarGroup ) )
                        this.explorerBarGroup.ContainerHeight = this.Height;
                    else
                        this.explorerBarGroup.ContainerHeight = this.Height + 1;

                    // Relayout runs after the height is stored, so the bar positions its groups
                    // with the new value.
                    this.explorerBar.Relayout();
                }
                else if ( this.explorerBarItem != null && this.explorerBarItem.Visible
                    && this.explorerBarItem.Group != null && this.explorerBarItem.Group.expanded )
                {
                    this.explorerBarItem.ContainerHeight = this.Height;
                    this.explorerBar.Relayout();
                }
            }
            // Children are invalidated on every resize, even when no relayout took place.
            this.Invalidate( true );
        }
        
        /// <summary>
        /// This member overrides <see cref="Control.OnPaintBackground"/>.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnPaintBackground( PaintEventArgs e )
        {
        }

        /// <summary>
        /// OnPaint fills this style's empty back color and theme style in place, then disposes it
        /// at the end of the paint.
        /// </summary>
        internal ExplorerBarFormatStyle ExplorerBarFormatStyle
        {
            get
            {
                return this.explorerBarFormatStyle;
            }
            set
            {
                this.explorerBarFormatStyle = value;
            }
        }

        /// <summary>
        /// This member overrides <see cref="Control.OnPaint"/>.
        /// </summary>
        protected override void OnPaint( PaintEventArgs e )
        {
            // Becomes true when an owner-draw handler reports Handled, which suppresses the
            // default background and the watermark.
            bool customizedPaint = false;
            
            // A container without a bar, or with neither a group nor an item, gets only base
            // painting.
            if ( this.explorerBar != null && ( this.Group != null || this.Item != null ) )
            {
                // The first container to paint performs the bar's one-time AdjustSize with a real
                // Graphics, and the flag stops later paints from repeating it.
                if ( !this.explorerBar.isOutlookBarInitialized )
                {
                    this.explorerBar.isOutlookBarInitialized = true;
                    this.explorerBar.AdjustSize( e.Graphics );
                }
                // The bar applies its format style for this group or item before any branch below
                // reads explorerBarFormatStyle.
                this.explorerBar.ApplyContainerFormatStyle( this, this.Group, this.Item );

                if ( this.explorerBarGroup != null )
                {
                    // Owner drawing is offered over the group's inner bounds; a handler that sets
                    // Handled replaces both the background and the watermark.
                    if ( this.explorerBar.IsExplorerBarElementOwnerDrawn( OwnerDrawnArea.Item ) )
                    {
                        DrawExplorerBarAreaEventArgs args = new DrawExplorerBarAreaEventArgs( 
                            e.Graphics, 
                            this.explorerBar, 
                            ExplorerBarArea.Items,
                            this.explorerBarGroup.InnerBoundsRect, this.explorerBarGroup );
                        this.explorerBar.OnDrawExplorerBarArea( args );
                        customizedPaint = args.Handled;
                    }
                    if ( !customizedPaint )
                    {
                        bool enabled = this.explorerBar.Enabled && this.explorerBarGroup.Enabled;
                        // useTheming is computed before an Empty style is replaced below, so an
                        // Empty style counts as themed here.
                        bool useTheming = this.explorerBar.ThemedAreas.HasFlag( ThemedArea.Items ) && ( this.explorerBarFormatStyle.BackgroundThemeStyle != BackgroundThemeStyle.None );
                        if ( this.explorerBarFormatStyle.BackgroundThemeStyle == BackgroundThemeStyle.Empty )
                            this.explorerBarFormatStyle.BackgroundThemeStyle = this.explorerBar.BackgroundThemeStyle;

                        // There are three cases. A themed VS2005 Items area draws the generic
                        // control background. An unthemed area draws a solid brush from the format
                        // style. Otherwise the format style's own theme style is drawn.
                        if ( useTheming && this.explorerBar.GetAreaVisualStyle( ExplorerArea.Items ) == VisualStyle.VS2005 )
                        {
                            this.explorerBar.DrawThemedBackground( e.Graphics, BackgroundThemeStyle.ControlBackground, this.ClientRectangle, this.ClientRectangle, ExplorerArea.Items, false, false, false, false );                            
                        }
                        else if (!useTheming)
                        {
                            // The unthemed fill is forced opaque, and an empty back color is taken
                            // from ItemsBackColor so the brush always has a color.
                            this.explorerBarFormatStyle.BackColorAlphaMode = AlphaMode.Opaque;
                            Color backColor = this.explorerBarFormatStyle.BackColor;
                            if (backColor.IsEmpty)
                                this.explorerBarFormatStyle.BackColor = this.ItemsBackColor();

                            this.explorerBar.DrawGroupBackground( e.Graphics, this.explorerBarGroup, this.ClientRectangle, this.explorerBarFormatStyle.GetCachedBackBrush( this.ClientRectangle ), e.ClipRectangle);
                        }                         
                        else
                        {
                            this.explorerBar.DrawThemedBackground(e.Graphics, this.explorerBarFormatStyle.BackgroundThemeStyle, this.ClientRectangle, this.ClientRectangle, ExplorerArea.Items, false, false, enabled, false); 
                        }
                        // The watermark is drawn last so it sits over whichever background was
                        // painted.
                        this.explorerBarGroup.WatermarkImage.PaintImage( e.Graphics, this.ClientRectangle );
                    }
                }
                else if ( this.explorerBarItem != null )
                {
                    if ( this.explorerBar.IsExplorerBarElementOwnerDrawn( OwnerDrawnArea.Item ) )
                    {
                        DrawExplorerBarAreaEventArgs args = new DrawExplorerBarAreaEventArgs( e.Graphics, this.explorerBar, ExplorerBarArea.Items, Item.Bounds, Group  );
                        this.explorerBar.OnDrawExplorerBarArea( args );
                        customizedPaint = args.Handled;
                    }
                    if ( !customizedPaint )
                    {
                        bool enabled = this.explorerBar.Enabled && this.explorerBarItem.Enabled && this.Group.Enabled;
                        // Starts from the group's inner rectangle and shifts it into this item
                        // container's coordinates. With a group inner Y of 30 and an item Y of 80,
                        // the rectangle starts at Y -50. Background and watermark are therefore
                        // placed relative to the group's area rather than the item's. X is pinned
                        // at -1.
                        Rectangle clientRect = this.Group.InnerBoundsRect;
                        clientRect.Y -= this.explorerBarItem.Bounds.Y;
                        clientRect.X = -1;

                        if (this.explorerBarFormatStyle.BackgroundThemeStyle == BackgroundThemeStyle.Empty)
                            this.explorerBarFormatStyle.BackgroundThemeStyle = this.explorerBar.BackgroundThemeStyle;
                        // The area is unthemed when the Items area is not themed or the style is
                        // None; it then gets the same opaque solid fill as a group, over the
                        // shifted rectangle.
                        if (!this.explorerBar.ThemedAreas.HasFlag( ThemedArea.Items) || this.explorerBarFormatStyle.BackgroundThemeStyle == BackgroundThemeStyle.None)
                        {
                            this.explorerBarFormatStyle.BackColorAlphaMode = AlphaMode.Opaque;
                            if (this.explorerBarFormatStyle.BackColor.IsEmpty)
                                this.explorerBarFormatStyle.BackColor = this.ItemsBackColor();

                            this.explorerBar.DrawGroupBackground( e.Graphics, this.Group, clientRect, this.explorerBarFormatStyle.GetCachedBackBrush( clientRect ), e.ClipRectangle);
                        }
                        else
                        {
                            // Under a VS2005 Items area, the Items theme style is swapped for
                            // ControlBackground before drawing.
                            if (explorerBarFormatStyle.BackgroundThemeStyle == BackgroundThemeStyle.Items && this.explorerBar.GetAreaVisualStyle( ExplorerArea.Items ) == VisualStyle.VS2005)
                                explorerBarFormatStyle.BackgroundThemeStyle = BackgroundThemeStyle.ControlBackground;
                            this.explorerBar.DrawThemedBackground(e.Graphics, this.explorerBarFormatStyle.BackgroundThemeStyle, clientRect, this.ClientRectangle, ExplorerArea.Items, false, false, enabled, false); 
                        }
                        this.Group.WatermarkImage.PaintImage( e.Graphics, clientRect );
                    }
                }
                // The format style is disposed at the end of every paint that reaches this block.
                if ( this.explorerBarFormatStyle != null )
                {
                    this.explorerBarFormatStyle.Dispose();
                }
                // The bar-wide normalColors is released with un and cleared once this container
                // has painted.
                if ( this.explorerBar.normalColors != null )
                {
                    this.explorerBar.normalColors.un();
                    this.explorerBar.normalColors = null;
                }
            }
            
            // Base painting runs in every case and raises the Paint event after the custom
            // drawing.
            base.OnPaint( e );
        }
        
        /// <summary>
        /// This member overrides <see cref="Control.Dispose"/>.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only a group still flagged as having a container is detached. Its control reference
            // and flag are cleared, and the bar updates and repaints synchronously before the
            // group reference is dropped.
            if ( this.explorerBarGroup != null && this.explorerBarGroup.Container == true )
            {
                this.explorerBarGroup.ContainerControl = null;
                this.explorerBarGroup.Container = false;
                this.explorerBar.UpdateContainerControl( this.explorerBarGroup );
                this.explorerBar.Update();
                this.explorerBarGroup = null;
            }
            // Focus inside this container is moved to the bar before the panel goes away.
            if ( this.ContainsFocus && this.explorerBar != null )
                this.explorerBar.Focus();
            
            // Clearing the bar reference makes any later resize or paint on this instance skip the
            // bar-specific work.
            this.explorerBar = null;
            if ( disposing && components != null )
                components.Dispose();
            
            base.Dispose( disposing );
        }

        /// <summary>
        /// Creates the components container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
