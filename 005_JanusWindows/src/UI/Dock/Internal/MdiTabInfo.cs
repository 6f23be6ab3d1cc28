 /*
  * Holds the layout and visual state of one tab in an MDI tab strip. The state covers position,
  * measured size, hover, drag and drop flags, and the shadow width and skew used to draw a slanted
  * edge. Height and GetSize measure the tab's text and icon on a Graphics, and both also store
  * shadowSize and skew, which TabArea and Skew later read. Call one of them before relying on
  * those properties. TabColor and SelectedTabColor turn the flags into an Office2003TabColor, and
  * IsOnArrowButton hit-tests a point against the tab's shape.
  */
 using System;
using System.Drawing;

namespace Janus.Windows.UI.Dock.Internal
{
    internal class MdiTabInfo
    {
        /// <summary>
        /// The child tab this info describes; Text, IconSize, HasIcon and the IsActive check all
        /// read through it.
        /// </summary>
        private UIMdiChildTab m_Form;
        private LayoutOffice2003Theme theme;
        /// <summary>
        /// Width kept free on the left for the slanted shadow, written by Height and GetSize and
        /// subtracted in TabArea; 0 when no shadow is measured.
        /// </summary>
        private int shadowSize;
        private Point tabLocation;
        internal bool isHot;
        /// <summary>
        /// Backs both IsSelected and the IsActive setter.
        /// </summary>
        private bool isPlaceholder;
        private MdiTabType tabType;
        private bool isOver;
        internal bool isDragOrigin;
        internal bool isDropTarget;
        private Size tabSize;
        /// <summary>
        /// Offset for the slanted edge, set only when a shadow is measured; a no-shadow measurement
        /// leaves the previous value in place.
        /// </summary>
        private int skew;

        public bool IsSelected
        {
            get { return this.isPlaceholder; }
        }

        public bool IsActive
        {
            get
            {

                // For a window tab the flag alone is not enough: the tab reads as active only
                // while its form is also the MDI parent's active child.
                if (this.isPlaceholder && this.tabType == MdiTabType.Window)
                    return this.m_Form.Form == this.m_Form.Form.MdiParent.ActiveMdiChild;

                return this.isPlaceholder;
            }
            set
            {
                this.isPlaceholder = value;
            }
        }

        public UIMdiChildTab MdiTab
        {
            get { return this.m_Form; }
        }

        public Point Location
        {
            get { return this.tabLocation; }
            set { this.tabLocation = value; }
        }

        public string Text
        {
            get
            {
                if (this.tabType == MdiTabType.Window)
                {
                    return this.m_Form.Text;
                }

                return "";
            }
        }

        public LayoutOffice2003Theme Theme
        {
            get
            {
                return this.theme;
            }
            set
            {
                this.theme = value;
            }
        }

        public bool IsOver
        {
            get
            {
                return this.isOver;
            }
            set
            {
                this.isOver = value;
            }
        }

        /// <summary>
        /// Priority is drag origin, then drop target, then active and hot state; an active, hot tab
        /// that is also the drop target returns ActiveHot from the drop-target branch.
        /// </summary>
        public Office2003TabColor TabColor
        {
            get
            {
                if (this.isDragOrigin)
                    return Office2003TabColor.Pressed;

                if (this.isDropTarget)
                    return Office2003TabColor.ActiveHot;

                if (IsActive)
                {
                    if (this.isHot)
                        return Office2003TabColor.ActiveHot;

                    return Office2003TabColor.Active;
                }

                if (this.isHot)
                    return Office2003TabColor.Hot;

                return Office2003TabColor.Inactive;
            }
        }

        /// <summary>
        /// Same order as TabColor, but it tests the stored flag instead of IsActive, so a selected
        /// window tab gets Active or ActiveHot even when its form is not the active MDI child.
        /// </summary>
        public Office2003TabColor SelectedTabColor
        {
            get
            {
                if (this.isDragOrigin)
                    return Office2003TabColor.Pressed;

                if (this.isDropTarget)
                    return Office2003TabColor.ActiveHot;

                if (this.isPlaceholder)
                {
                    if (this.isHot)
                        return Office2003TabColor.ActiveHot;

                    return Office2003TabColor.Active;
                }

                if (this.isHot)
                    return Office2003TabColor.Hot;

                return Office2003TabColor.Inactive;
            }
        }

        /// <summary>
        /// Height is max(text height, icon height) + 6, plus 2 with a shadow. Example: text
        /// measured 13.4 high gives 14, no icon, so 20; with a shadow shadowSize = 20, the result
        /// is 22 and skew = -(20*3/4)+2 = -13.
        /// </summary>
        public int Height(Graphics graph, bool showShadow, UIFormatStyle formatStyle, Font font, int addOn, LayoutOffice2003Theme theme)
        {
            if (this.tabType != MdiTabType.Window)
                return 16;

            this.theme = theme;

            Font textFont = formatStyle.GetTextFont(font);
            Size size = Size.Empty;

            string text = Text;

            // An empty title is measured as "W", so an untitled tab still gets one line of height.
            if (text == null || text.Length == 0)
                text = "W";

            // GetSize builds the same StringFormat, so both methods measure the same box; the
            // Vista theme measures vertical text.
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.FormatFlags =
                StringFormatFlags.NoWrap | StringFormatFlags.MeasureTrailingSpaces;
            if (theme == LayoutOffice2003Theme.Vista)
                sf.FormatFlags |= StringFormatFlags.DirectionVertical;

            // A layout width of 0 puts no width limit on the text, and NoWrap keeps it on one
            // line.
            SizeF sizeF = graph.MeasureString(text, textFont, 0, sf);
            sf.Dispose();

            // Adding 1 after truncating covers the dropped fraction of a pixel.
            size = new Size((int)sizeF.Width + 1, (int)sizeF.Height + 1);


            Size iconSize = Size.Empty;
            if (HasIcon())
            {
                iconSize = IconSize;
            }

            int calcHeight = size.Height;

            if (calcHeight < iconSize.Height)
                calcHeight = iconSize.Height;

            calcHeight += 6;

            if (showShadow)
            {
                this.shadowSize = calcHeight;
                calcHeight += 2;
                this.skew = -((calcHeight - 2) * 3/ 4) + 2;
            }
            else
                this.shadowSize = 0;

            return calcHeight;
        }

        /// <summary>
        /// Width is icon width + 4, + 4 more if there is an icon, + text width + 4, + shadowSize
        /// with a shadow. Example: 16x16 icon and 50x14 text give 78 wide and 22 high; with a
        /// shadow and height -1 the height is 24, shadowSize 22, skew -14 and the size 100x24.
        /// </summary>
        public Size GetSize(Graphics graph, bool showShadow, UIFormatStyle formatStyle, Font font, int addOn, LayoutOffice2003Theme theme, int height)
        {
            if (this.tabType != MdiTabType.Window)
                return new Size(16,16);

            this.theme = theme;

            Font textFont = formatStyle.GetTextFont(font);

            string text = Text;

            if (text == null || text.Length == 0)
                text = "W";

            Size size = Size.Empty;
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.FormatFlags =
                StringFormatFlags.NoWrap | StringFormatFlags.MeasureTrailingSpaces;
            if (theme == LayoutOffice2003Theme.Vista)
                sf.FormatFlags |= StringFormatFlags.DirectionVertical;

            SizeF sizeF = graph.MeasureString(text, textFont, 0, sf);
            sf.Dispose();

            size = new Size((int)sizeF.Width + 1, (int)sizeF.Height + 1);

            Size iconSize = Size.Empty;
            if (HasIcon())
            {
                iconSize = IconSize;
            }

            Size retval;

            int width = 0;
            width += iconSize.Width + 4;

            if (iconSize.Width > 0)
                width += 4;

            width += size.Width;
            if (size.Width > 0)
                width += 4;

            int calcHeight = size.Height;

            if (calcHeight < iconSize.Height)
                calcHeight = iconSize.Height;

            calcHeight += 6;

            // Pass -1 to use the measured height; any other value is used as given and also drives
            // shadowSize and skew.
            if (height == -1)
            {
                if (showShadow)
                    height = calcHeight + 2;
                else
                    height = calcHeight;
            }

            if (showShadow)
            {
                this.shadowSize = height - 2;
                this.skew = -(this.shadowSize * 3 / 4) + 2;
                width += this.shadowSize;
            }
            else
                this.shadowSize = 0;

            retval = new Size(width, height);

            return retval;
        }

        private bool HasIcon()
        {
            // Only window tabs can have an icon, and only when the form's icon is not empty.
            return this.tabType == MdiTabType.Window && !this.m_Form.Icon.IsEmpty;
        }


        public Size Size
        {

            get
            {
                return this.tabSize;
            }
            set
            {
                Size newSize = value;

                this.tabSize = newSize;
            }
        }

        public Rectangle Bounds
        {
            get { return new Rectangle(this.tabLocation, this.tabSize); }
        }

        /// <summary>
        /// The tab's bounds minus the shadow strip on the left.
        /// </summary>
        public Rectangle TabArea
        {
            get
            {
                Rectangle r = new Rectangle(
                    tabLocation.X + this.shadowSize,
                    tabLocation.Y,
                    tabSize.Width - this.shadowSize,
                    tabSize.Height);

                return r;
            }
        }

        public int Skew
        {
            get { return this.skew; }
        }

        public Size IconSize
        {
            get
            {
                return m_Form.GetIconSize();
            }
        }

        public MdiTabType MdiTabType
        {
            get
            {
                return tabType;
            }
        }

        public bool IsOnArrowButton(bool showArrow, int mouseX, int mouseY)
        {
            return PointIsInImageButton(this.Bounds, showArrow, mouseX, mouseY);
        }
        public bool IsOnArrowButton(Rectangle outerTabArea, bool showArrow, int mouseX,
            int mouseY)
        {
            return PointIsInImageButton(outerTabArea, showArrow, mouseX, mouseY);
        }

        /// <summary>
        /// With the button shown, a point counts only if it is inside the tab and not in the
        /// top-left triangle of the square at the left edge. Example: for a tab of 20 high at (0,0)
        /// the square is 17x17 at y 3, so (5,5) is outside (5+2 is not over 17) and (15,15) is
        /// inside.
        /// </summary>
        private static bool PointIsInImageButton(Rectangle outerTabArea, bool showImageButton, int mouseX,int mouseY)
        {
            if (outerTabArea.IsEmpty)
                return false;

            if (showImageButton)
            {
                if (!outerTabArea.Contains(mouseX, mouseY))
                    return false;

                // Points whose y coordinate is under 3 are rejected.
                if (mouseY < 3)
                    return false;

                Rectangle buttonRect = outerTabArea;
                buttonRect.Y += 3;
                buttonRect.Height -= 3;

                // The button is a square as wide as it is tall, at the left of the tab.
                buttonRect.Width = buttonRect.Height;

                if (buttonRect.Contains(mouseX, mouseY))
                {
                    mouseX -= buttonRect.X;
                    mouseY -= buttonRect.Y;

                    if ((mouseX + mouseY) > buttonRect.Width)
                        return true;
                    else
                        return false;

                }
                else
                    return true;
            }
            else
                return outerTabArea.Contains(mouseX, mouseY);
        }
    }
}
