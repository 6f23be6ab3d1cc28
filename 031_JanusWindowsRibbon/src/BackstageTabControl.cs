/*
 * A self-painted container control tied to a backstage tab; both constructors apply the same
 * painting styles.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Kept out of the toolbox; design-time behavior comes from a separately named designer.
    /// </summary>
    [ToolboxItem(false), Designer("Janus.Windows.Ribbon.Design.BackstageTabControlDesigner, Janus.Windows.Ribbon.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
    public class BackstageTabControl : ContainerControl
    {
        internal BackstageTab a;

        public BackstageTabControl()
        {
            // Double-buffered user painting without background erase limits flicker; ResizeRedraw
            // repaints on resize.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.ContainerControl, true);
        }

        internal BackstageTabControl(BackstageTab tab)
        {
            // Stays null when the public constructor is used.
            this.a = tab;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.ContainerControl, true);
        }
    }
}
