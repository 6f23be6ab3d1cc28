/*
 * Models one button in a tab strip: either a tab for an MDI child (TabButtonType.MdiChildTab) or a
 * fixed 16-pixel button of another type, such as Close. MeasureHeight and MeasureSize compute its
 * size from the tab's text, image and optional close button, and as a side effect store
 * orientation, slantWidth and slantOffset. The owner stores the chosen position and size through
 * Location and ButtonSize. Bounds, ContentBounds and HitTest work from those stored values, so
 * measuring has to happen before ContentBounds or SlantOffset are read. State and CheckedState
 * fold the isDisabled, isPressed, isHot and selection flags into one ButtonState.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Janus.Windows.Common;

namespace Janus.Windows.UI.Dock.Internal
{
	internal class JNSBZ
	{
		private bool showText = true;
		internal bool isDisabled = false;
		internal bool isPressed = false;

		private UIMdiChildTab mdiTab;
		private ItemOrientation orientation;
		/// <summary>
		/// Width taken by the slanted left edge; set by the measure methods, and 0 when gplus is
		/// false.
		/// </summary>
		private int slantWidth;

		private Point location;
		private Size buttonSize;
		private int slantOffset;
		internal bool isHot;
        private TabButtonType buttonType;
        private bool useCompatibleTextRendering;
        private bool closeButtonOnTab;
        /// <summary>
        /// Created lazily by MeasureSize the first time a close button is measured onto the tab;
        /// otherwise it stays null.
        /// </summary>
        private JNSBZ closeButton;
        private bool selected;

        private bool visible = true;
		internal JNSBZ(TabButtonType buttonType, UIMdiChildTab mdiChild, bool useCompatibleTextRendering, bool closeButtonOnTab)
		{
            this.buttonType = buttonType;
			this.mdiTab = mdiChild;
			this.orientation = ItemOrientation.Horizontal;
            this.location = Point.Empty;
            this.useCompatibleTextRendering = useCompatibleTextRendering;
            this.showText = true;
            this.closeButtonOnTab = closeButtonOnTab;
		}

		internal bool Selected
		{
			get { return this.selected; }
			set { this.selected = value; }
		}

		/// <summary>
		/// For an MDI child tab, being selected counts only while its form is the parent's
		/// ActiveMdiChild; any other button type just reports selected.
		/// </summary>
		internal bool IsCurrent
		{
			get
			{
	            if(this.selected && this.buttonType == TabButtonType.MdiChildTab)
	            {
	                return this.mdiTab.Form == this.mdiTab.Form.MdiParent.ActiveMdiChild;
	            }
	            return this.selected;
			}
		}

		internal UIMdiChildTab MdiTab
		{
			get { return this.mdiTab; }
		}

		internal Point Location
		{
			get { return this.location; }
			set { this.location = value; }
		}

		internal string Text
		{
			get
			{
	            if (this.buttonType == TabButtonType.MdiChildTab)
	                return this.mdiTab.Text;

	            return "";
			}
		}

		internal ItemOrientation Orientation
		{
			get { return this.orientation; }
			set { this.orientation = value; }
		}

		internal bool Visible
		{
			get { return this.visible; }
			set { this.visible = value; }
		} 
        
		internal bool ShowText
		{
			get { return this.showText; }
			set { this.showText = value; }
		}


        /// <summary>
        /// Checks run in priority order: disabled, then pressed, then current, then hot. A current
        /// button that is also hot reports Pressed, and a button that is only current reports
        /// Selected.
        /// </summary>
        internal ButtonState State
        {
            get
            {
                if (this.isDisabled)
                    return ButtonState.Disabled;

                if (this.isPressed)
                    return ButtonState.Pressed;

                if (this.IsCurrent)
                {
                    if (this.isHot)
                        return ButtonState.Pressed;

                    return ButtonState.Selected;
                }

                if (this.isHot)
                    return ButtonState.Hot;

                return ButtonState.Normal;
            }
        }

        /// <summary>
        /// Same order as State, but it tests the raw selected flag instead of IsCurrent, so a
        /// selected tab whose form is not active still counts as checked.
        /// </summary>
        internal ButtonState CheckedState
        {
            get
            {
                if (this.isDisabled)
                    return ButtonState.Disabled;

                if (this.isPressed)
                    return ButtonState.Pressed;

                if (this.selected)
                {
                    if (this.isHot)
                        return ButtonState.Pressed;
                    
                    return ButtonState.Selected;
                }

                if (this.isHot)
                    return ButtonState.Hot;

                return ButtonState.Normal;
            }
        }

        /// <summary>
        /// Buttons that are not tabs are always 16 high. For a tab, the height is the larger of
        /// text height + 1 and image height, plus 6. An empty text is measured as the placeholder
        /// "Tab", so an untitled tab is not shorter than a named one. With gplus and a font height
        /// of 15 and no image, the height is 22, slantWidth becomes 22, the result is 24, and
        /// slantOffset = -(22 × 3 / 4) + 5 = -11 using integer division.
        /// </summary>
        internal int MeasureHeight(Graphics graphics, bool gplus, UIFormatStyle style, Font font, int defheight, ItemOrientation orientation)
		{
            if (this.buttonType != TabButtonType.MdiChildTab)
                return 16;


			this.orientation = orientation;
            Font font2 = style.czp(font);
			Size size = Size.Empty;
			string text = this.Text;
			if (text == null || text.Length == 0)
			{
				text = "Tab";
			}
            SizeF ef1;

            TextFormat saw = new TextFormat(!this.useCompatibleTextRendering);
			saw.b(StringAlignment.Center);
			saw.a(false);
			if (orientation == ItemOrientation.Vertical)
			{
				saw.d(true);
			}
			ef1 = saw.a(graphics, text, font2, 0);
			size = new Size((int) ef1.Width + 1, font2.Height + 1);
			saw.cyt();
			Size size2 = Size.Empty;
			if (this.HasImage)
			{
				size2 = this.ImageSize;
			}

            int height = size.Height;
			if (height < size2.Height)
			{
				height = size2.Height;
			}
			height += 6;

			if (gplus)
			{
				this.slantWidth = height;
				height += 2;
				
                this.slantOffset = -((height - 2) * 3 / 4) + 5;
			}
			else
			{
				this.slantWidth = 0;
			}
			return height;
		}

		/// <summary>
		/// Width is image + 4, plus 4 more when there is an image, plus 18 for a close button, plus
		/// the text width (at least 15), plus 4 when there is text. A 16×16 image, text 40.3 wide
		/// and font height 13 give 69. The height is 22, and stringHeight == -1 becomes 24 with
		/// gplus. slantWidth is then 22 and slantOffset is -11, giving a size of (91, 24), with the
		/// same slant as MeasureHeight.
		/// </summary>
		internal Size MeasureSize(Graphics graphics, bool gplus, UIFormatStyle style, Font font, int defheight, ItemOrientation orientation, int stringHeight, bool onescroll)
		{
			if (this.buttonType != TabButtonType.MdiChildTab)
				return new Size(16, 16);

			this.orientation = orientation;
			Font font2 = style.czp(font);
			bool flag = this.showText;

			string text = this.Text;
			if (text == null || text.Length == 0)
			{
				text = "Tab";
			}

			Size size = Size.Empty;
			if (flag)
			{
				TextFormat saw = new TextFormat(!this.useCompatibleTextRendering);
				saw.b(StringAlignment.Center);
				saw.a(false);
				if (orientation == ItemOrientation.Vertical)
				{
					saw.d(true);
				}
			    SizeF ef1 = saw.a(graphics, text, font2, 0);
				size = new Size((int) ef1.Width + 1, font2.Height + 1);
				saw.cyt();
				if (size.Width < 0xf)
				{
					size.Width = 0xf;
				}
			}
			Size size2 = Size.Empty;
			if (this.HasImage)
			{
				size2 = this.ImageSize;
			}

            Size size1;
            int x = 0;
            x += size2.Width + 4;
			if (size2.Width > 0)
			{
				x += 4;
			}
            // The close button is counted only when closeButtonOnTab and onescroll are both true.
            if (this.closeButtonOnTab)
            {
                if (onescroll)
                {
                    x += 18;
                    if (this.closeButton == null)
                    {
                        this.closeButton = new JNSBZ(TabButtonType.Close, this.mdiTab, this.useCompatibleTextRendering, false);
                    }
                }
            }

            x += size.Width;
			if (size.Width > 0)
			{
				x += 4;
			}

            int height = size.Height;
			if (height < size2.Height)
			{
				height = size2.Height;
			}
			height += 6;
			if (stringHeight == -1)
			{
				if (gplus)
				{
					stringHeight = height + 2;
				}
				else
				{
					stringHeight = height;
				}
			}

			if (gplus)
			{
				this.slantWidth = stringHeight - 2;
				this.slantOffset = -((this.slantWidth) * 3 / 4) + 5;
				x += this.slantWidth;
			}
			else
			{
				this.slantWidth = 0;
			}
		    size1 = new Size(x, stringHeight);
			return size1;
		}

		private bool HasImage
		{
			get
			{
	            return buttonType == TabButtonType.MdiChildTab && 
	                    !this.mdiTab.cym().a();
			}
		}

		internal Size ButtonSize
        {
            get { return this.buttonSize; }
            set { this.buttonSize = value; }
        }


        internal Rectangle Bounds
        {
            get { return new Rectangle(this.location, this.buttonSize); }
        }

        /// <summary>
        /// Bounds with the slanted strip cut off the left side. For example, location (10, 0), size
        /// (91, 24) and slantWidth 22 give (32, 0, 69, 24).
        /// </summary>
        internal Rectangle ContentBounds
        {
            get
            {
                Rectangle rectangle = new Rectangle(this.location.X + this.slantWidth, this.location.Y, this.buttonSize.Width - this.slantWidth, this.buttonSize.Height);
                return rectangle;
            }
        }

		internal int SlantOffset
		{
			get { return this.slantOffset; }
		}

        internal Size ImageSize
        {
            get { return this.mdiTab.cyl(); }
        }

        internal TabButtonType ButtonType
        {
            get { return this.buttonType; }
        }

        internal bool HitTest(bool fromEnd, int x, int y)
		{
            return HitTest(this.Bounds, fromEnd, x, y);
		}

        /// <summary>
        /// An empty rectangle never hits. With fromEnd, the top 3 pixels miss, and inside a square
        /// of side Height - 3 at the left bottom, only points with local x + y &gt; side hit. That
        /// cuts a triangle off the upper left, along the slant. For rect (0, 0, 80, 24), the square
        /// is 21 wide at Y = 3. Point (5, 8) becomes local (5, 5) with a sum of 10 and misses;
        /// point (15, 20) gives 32 and hits; point (50, 10) lies outside the square and hits.
        /// </summary>
        internal bool HitTest(Rectangle rect, bool fromEnd, int x, int y)
        {
            if (rect.IsEmpty)
            {
                return false;
            }

            if (fromEnd)
            {
                if (!rect.Contains(x, y))
                {
                    return false;
                }
                               
                if (y < rect.Y + 3)
                {
                    return false;
                }

                Rectangle bnd = rect;
                bnd.Y += 3;
                bnd.Height -= 3;
                bnd.Width = bnd.Height;

                if (bnd.Contains(x, y))
                {
                    x -= bnd.X;
                    y -= bnd.Y;
                    if (x + y > bnd.Width)
                    {
                        return true;
                    }  

                    return false;
                }

                return true;
            }

            return rect.Contains(x, y);
        }
	}
}
