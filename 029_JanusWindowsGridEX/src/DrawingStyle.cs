using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// How one area of a grid is drawn: its visual style, whether it follows the Windows theme, and for the
    /// Office and VS2010 styles the control renderer and the colour table of the style's colour scheme.
    /// </summary>
    internal class DrawingStyle
    {
        private readonly ControlStyle owner;
        private readonly bool useThemes;
        private ThemeColors colorTable;
        private bool colorTableDone;

        internal DrawingStyle(ControlStyle owner, bool useThemes)
        {
            this.owner = owner;
            this.useThemes = useThemes;
        }

        internal VisualStyle VisualStyle
        {
            get { return this.owner != null ? this.owner.VisualStyle : VisualStyle.Standard; }
        }

        // Whether the area is drawn with the Windows theme: the standard style with the area themed and
        // visual styles available.
        internal bool IsThemed
        {
            get { return this.useThemes && this.VisualStyle == VisualStyle.Standard && Application.RenderWithVisualStyles; }
        }

        // Whether the area is drawn with the colours of an Office or VS2010 style.
        internal bool IsOfficeStyle
        {
            get
            {
                VisualStyle style = this.VisualStyle;
                return style == VisualStyle.Office2007 || style == VisualStyle.Office2010 || style == VisualStyle.VS2010;
            }
        }

        // Whether the area is drawn by a theme, the Windows one or an Office or VS2010 style, rather than in
        // the classic way; its colours are then in ColorTable.
        internal bool UseThemes
        {
            get { return this.IsThemed || this.IsOfficeStyle; }
        }

        // Whether text is drawn with GDI+ (Graphics.DrawString) instead of GDI (TextRenderer).
        internal bool CompatibleTextRendering
        {
            get { return this.owner != null && this.owner.CompatibleTextRendering; }
        }

        // The Office renderer of the style's colour scheme; null for the other styles.
        internal Office2007ControlRenderer GetOffice2007Renderer()
        {
            switch (this.VisualStyle)
            {
                case VisualStyle.Office2007:
                    return Office2007SchemeInformation.GetControlRenderer(this.owner.Office2007ColorScheme, this.owner.CustomVisualStyleColor);
                case VisualStyle.Office2010:
                    return Office2010SchemeInformation.GetControlRenderer(this.owner.Office2007ColorScheme, this.owner.CustomVisualStyleColor);
            }
            return null;
        }

        // The colours of the theme the area is drawn by; the system colours when it is drawn in the classic way.
        internal ThemeColors ColorTable
        {
            get
            {
                if (!this.colorTableDone)
                {
                    VisualStyleControlRenderer renderer = this.GetOffice2007Renderer();
                    if (renderer == null && this.VisualStyle == VisualStyle.VS2010)
                        renderer = new VS2010ControlRenderer();
                    if (renderer != null)
                        this.colorTable = new ThemeColors(renderer);
                    else
                        this.colorTable = new ThemeColors();
                    this.colorTableDone = true;
                }
                return this.colorTable;
            }
        }
    }
}
