using System;
using System.ComponentModel;
using System.Drawing;
using Janus.Windows.Common;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// The style a grid, or the editors of its cells, draws with: the button appearance and colours that can be
    /// set, the visual style taken from the owner, and the drawing style of each area of the grid.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class ControlStyle : IRenderContext
    {
        private readonly object owner;
        private readonly DrawingStyle[] areaStyles = new DrawingStyle[10];
        private VisualStylerCache stylers;
        private ButtonAppearance buttonAppearance = ButtonAppearance.Regular;
        private Color controlTextColor = Color.Empty;
        private Color windowColor = Color.Empty;
        private Color windowTextColor = Color.Empty;

        internal ControlStyle(object owner)
        {
            this.owner = owner;
        }

        internal object Owner
        {
            get { return this.owner; }
        }

        [DefaultValue(ButtonAppearance.Regular)]
        [Description("Determines the appearance of the buttons.")]
        public ButtonAppearance ButtonAppearance
        {
            get { return this.buttonAppearance; }
            set
            {
                if (!Enum.IsDefined(typeof(ButtonAppearance), value))
                    throw new InvalidEnumArgumentException();
                if (this.buttonAppearance != value)
                {
                    this.buttonAppearance = value;
                    this.OnChanged();
                }
            }
        }

        [Description("The color of the text on buttons.")]
        public Color ControlTextColor
        {
            get { return this.controlTextColor.IsEmpty ? SystemColors.ControlText : this.controlTextColor; }
            set
            {
                this.controlTextColor = value;
                this.OnChanged();
            }
        }

        [Description("The background color of the editing areas.")]
        public Color WindowColor
        {
            get { return this.windowColor.IsEmpty ? SystemColors.Window : this.windowColor; }
            set
            {
                this.windowColor = value;
                this.OnChanged();
            }
        }

        [Description("The text color of the editing areas.")]
        public Color WindowTextColor
        {
            get { return this.windowTextColor.IsEmpty ? SystemColors.WindowText : this.windowTextColor; }
            set
            {
                this.windowTextColor = value;
                this.OnChanged();
            }
        }

        public bool ShouldSerializeControlTextColor()
        {
            return !this.controlTextColor.IsEmpty;
        }

        public bool ShouldSerializeWindowColor()
        {
            return !this.windowColor.IsEmpty;
        }

        public bool ShouldSerializeWindowTextColor()
        {
            return !this.windowTextColor.IsEmpty;
        }

        // Whether any property differs from its default, so that the style is saved.
        internal bool ShouldSerialize()
        {
            return this.buttonAppearance != ButtonAppearance.Regular || this.ShouldSerializeControlTextColor()
                || this.ShouldSerializeWindowColor() || this.ShouldSerializeWindowTextColor();
        }

        // Sets every property back to its default.
        public void Reset()
        {
            this.buttonAppearance = ButtonAppearance.Regular;
            this.controlTextColor = Color.Empty;
            this.windowColor = Color.Empty;
            this.windowTextColor = Color.Empty;
            this.OnChanged();
        }

        private GridEX Grid
        {
            get { return this.owner as GridEX; }
        }

        internal VisualStyle VisualStyle
        {
            get { return this.Grid != null ? this.Grid.VisualStyle : VisualStyle.Standard; }
        }

        internal Office2007ColorScheme Office2007ColorScheme
        {
            get { return this.Grid != null ? this.Grid.Office2007ColorScheme : Office2007ColorScheme.Default; }
        }

        // The base colour of the custom Office colour scheme.
        internal Color CustomVisualStyleColor
        {
            get { return this.Grid != null ? this.Grid.Office2007CustomColor : Color.Empty; }
        }

        internal bool CompatibleTextRendering
        {
            get { return this.owner is ScrollableBase && ((ScrollableBase)this.owner).UseCompatibleTextRendering; }
        }

        // The drawing style of an area, themed when the owner's ThemedAreas name the area.
        internal DrawingStyle GetStyle(GridStyleArea area)
        {
            DrawingStyle style = this.areaStyles[(int)area];
            if (style == null)
            {
                bool themed = false;
                ScrollableBase control = this.owner as ScrollableBase;
                if (control != null)
                {
                    ThemedArea flag = (ThemedArea)Enum.Parse(typeof(ThemedArea), area.ToString());
                    themed = (control.ThemedAreas & flag) != 0;
                }
                style = new DrawingStyle(this, themed);
                this.areaStyles[(int)area] = style;
            }
            return style;
        }

        // The drawing styles of the areas and the painters made from them.
        internal VisualStylerCache Stylers
        {
            get
            {
                if (this.stylers == null)
                    this.stylers = new VisualStylerCache(this);
                return this.stylers;
            }
        }

        // Drops the drawing styles and painters, which are made again from the current visual style.
        internal void RefreshStyles()
        {
            Array.Clear(this.areaStyles, 0, this.areaStyles.Length);
            if (this.borderPen != null)
            {
                this.borderPen.Dispose();
                this.borderPen = null;
            }
            if (this.stylers != null)
                this.stylers.Reset();
        }

        private void OnChanged()
        {
            this.RefreshStyles();
            if (this.owner is System.Windows.Forms.Control)
                ((System.Windows.Forms.Control)this.owner).Invalidate(true);
        }

        // The pens of a 3D border: light, light-light, dark and dark-dark.
        internal Pen GetPen()
        {
            return SystemPens.ControlLight;
        }

        internal Pen GetPen2()
        {
            return SystemPens.ControlLightLight;
        }

        internal Pen GetPen3()
        {
            return SystemPens.ControlDark;
        }

        internal Pen GetPen4()
        {
            return SystemPens.ControlDarkDark;
        }

        private Pen borderPen;

        // The pen of a flat border: the border colour of the style's theme, else the owner's flat border colour.
        internal Pen GetBorderPen()
        {
            if (this.borderPen == null)
            {
                DrawingStyle style = this.GetStyle(GridStyleArea.ControlBorder);
                Color color = SystemColors.WindowFrame;
                if (style.ColorTable != null)
                    color = style.ColorTable.GetColor(GridColors.ControlBorder);
                else if (this.owner is ScrollableBase)
                    color = ((ScrollableBase)this.owner).FlatBorderColor;
                this.borderPen = new Pen(color);
            }
            return this.borderPen;
        }

        // The render context of the painters the style makes: the owner's font, direction, image list and
        // print document.
        Font IRenderContext.DefaultFont
        {
            get { return this.owner is System.Windows.Forms.Control ? ((System.Windows.Forms.Control)this.owner).Font : System.Windows.Forms.Control.DefaultFont; }
        }

        bool IRenderContext.RightToLeft
        {
            get { return this.owner is System.Windows.Forms.Control && ((System.Windows.Forms.Control)this.owner).RightToLeft == System.Windows.Forms.RightToLeft.Yes; }
        }

        System.Windows.Forms.ImageList IRenderContext.GetImageList()
        {
            return this.Grid != null ? this.Grid.ImageList : null;
        }

        internal bool IsPrinting()
        {
            return this.owner is GridEXPrintDocument;
        }

        bool IRenderContext.IsPrinting()
        {
            return this.IsPrinting();
        }

        GridEXPrintDocument IRenderContext.PrintDocument
        {
            get { return this.owner as GridEXPrintDocument; }
        }

        // An arrow of the given width in the middle of rect, pointing down for direction 1 and up for -1.
        internal static void DrawArrow(Graphics g, int arrowWidth, Rectangle rect, int direction, Pen pen)
        {
            int width = Math.Min(arrowWidth, rect.Width) / 2;
            if (width % 2 == 0)
                width--;
            if (width < 3)
                width = 3;
            int height = (width + 1) / 2;
            int left = rect.Left + (rect.Width - width) / 2;
            int top = rect.Top + (rect.Height - height) / 2;
            Point[] points;
            if (direction > 0)
                points = new Point[] { new Point(left, top), new Point(left + width, top), new Point(left + width / 2, top + height) };
            else
                points = new Point[] { new Point(left, top + height), new Point(left + width, top + height), new Point(left + width / 2, top) };
            using (SolidBrush brush = new SolidBrush(pen.Color))
                g.FillPolygon(brush, points);
        }

        // The three dots of an ellipsis button, centred near the bottom of rect.
        internal static void DrawEllipsis(Graphics g, Rectangle rect, Brush brush)
        {
            int left = rect.Left + (rect.Width - 8) / 2;
            int top = rect.Bottom - (rect.Height - 2) / 2 - 1;
            for (int i = 0; i < 3; i++)
                g.FillRectangle(brush, left + i * 3, top, 2, 2);
        }
    }
}
