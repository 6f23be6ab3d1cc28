/*
 * Models one piece of a grid's painted layout, such as a cell, header, row part or in-cell button,
 * as a rectangle tagged with a Janusax kind and linked to a column, group, column set and layout.
 * Nearly every property switches on kind to decide what to draw: text, value, image, image index,
 * StringFormat, and whether a horizontal or vertical gridline belongs to the element.
 * CreateSubElements cuts buttons off the right edge of the element's bounds and stores them as
 * child elements. GetTextBounds then subtracts those buttons and the gridline pixels to find the
 * text area. ClearReferences drops the links to the layout, column, column set, group and State.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using System.Drawing.Design;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.Internal
{
	internal class GridElement
	{
		/// <summary>
		/// The value nearly every member switches on; CreateSubElements also overwrites it on each
		/// button it creates.
		/// </summary>
		internal Janusax kind;

		/// <summary>
		/// Buttons made by CreateSubElements, stored from right to left at descending indexes; null
		/// until then. GetDropDownButton searches it, and GetTextBounds subtracts the buttons'
		/// widths from the text area.
		/// </summary>
		internal GridElement[] subElements;

		/// <summary>
		/// Set only by CreateButton, for ButtonCell buttons; Text, GetImageIndex and GetImage then
		/// use the owner's values.
		/// </summary>
		internal GridElement owner;

		/// <summary>
		/// Value stored by the ButtonStyle setter; the getter ignores it for kind ad elements that
		/// have a column.
		/// </summary>
		ButtonStyle buttonStyle = ButtonStyle.Ellipsis;

		/// <summary>
		/// Becomes true the first time CachedSize is assigned; nothing in this class sets it back
		/// to false.
		/// </summary>
		bool hasCachedSize;

		Size cachedSize;

		/// <summary>
		/// Passed with isPressed to the checkbox painter in DrawCheckBox.
		/// </summary>
		internal bool isHot;

		internal bool isPressed;

		internal int layoutIndex;

		/// <summary>
		/// Copied into each button by CreateButton, so buttons take the element's enabled state at
		/// creation time.
		/// </summary>
		internal bool isEnabled = true;

		internal GridEXGroup group;

		/// <summary>
		/// Source for Table and for the row data read by Value, Text and CellImage;
		/// GetDisplayBounds also maps bounds through it.
		/// </summary>
		internal Janusaw layout;

        /// <summary>
        /// lineFlags gates gridlines for some kinds: the Janusn.e bit for horizontal lines and the
        /// Janusn.d bit for vertical ones.
        /// </summary>
        internal Janusn lineFlags, secondaryLineFlags;
        
        internal GridEXColumn column;

		/// <summary>
		/// Rectangle that CreateSubElements splits into buttons; GetDisplayBounds passes it through
		/// layout.a when it is non-empty.
		/// </summary>
		internal Rectangle bounds;

		/// <summary>
		/// GetTextBounds subtracts a sub-element's width only when this flag is set.
		/// </summary>
		internal bool isVisible;

		internal bool allowDraw = true;

		internal Image image;

		/// <summary>
		/// The four margins are set by SetMargins and inset the text area in GetTextBounds. On kind
		/// m, a rightMargin of -1 also suppresses the vertical gridline.
		/// </summary>
		internal int leftMargin;

		internal int topMargin;

		internal int rightMargin;

		internal int bottomMargin;

		Janusa8 state;

		/// <summary>
		/// For kinds a, b, f, g and y, HasHorizontalLine returns false unless showBottomLine is
		/// set.
		/// </summary>
		internal bool showTopLine, showBottomLine;

		/// <summary>
		/// Read only for kind q, in Format, Text and GetImageIndex.
		/// </summary>
		internal GridEXColumnSet columnSet;

		#region Constructor

		/// <summary>
		/// Bounds start empty, so GetDisplayBounds returns them unmapped until a real rectangle is
		/// assigned.
		/// </summary>
		internal GridElement(Janusax type, Janusaw override1, GridEXColumn column)
			: this(type, override1, column, Rectangle.Empty)
		{
		}

        internal GridElement(Janusax type, Janusaw override1, GridEXColumn column, Rectangle bounds)
		{
			kind = type;
			layout = override1;
			this.column = column;
			this.bounds = bounds;
		}
		#endregion

		#region Members

		/// <summary>
		/// A kind ad element with a column reports the column's ButtonStyle. Any other element
		/// reports the stored field.
		/// </summary>
		internal ButtonStyle ButtonStyle
		{
			get
			{
                if (column != null && this.kind == Janusax.ad)
                {
                    return column.ButtonStyle;
                }
                else
                {
                    return this.buttonStyle;
                }
			}
			set { this.buttonStyle = value; }
		}

		/// <summary>
		/// Returns the first sub-element of kind ae, which is the kind CreateSubElements gives the
		/// drop-down arrow. Returns null when there is no such button or no sub-elements.
		/// </summary>
		internal GridElement GetDropDownButton()
		{
                if (subElements != null)
                {
                    foreach (GridElement buton in subElements)
                    {
                        if (buton.kind == Janusax.ae)
                        {
                            return buton;
                        }
                    }
                }

				return null;
		}

		#region Add subcomponents (buttons to column pointer)

		/// <summary>
		/// Decides from the column which parts apply: a button, a drop-down arrow, a spin control,
		/// or several of these. It counts the array slots they need and fills the array from the
		/// last index downward. Each CreateButton call narrows the working rectangle from its right
		/// edge, so the first part created sits rightmost and takes the highest slot.
		/// </summary>
		internal void CreateSubElements(Janusae styleHandler, bool recreate, Graphics graphics, Font font)
		{
			ButtonStyle style = ButtonStyle.Ellipsis;
			Image image = null;
			string text = string.Empty;
			bool hasButton = false;
			bool hasDropDown = false;
			bool hasSpin = false;


            // For kinds a and t, the column's button settings and EditType decide which parts
            // appear.
            if (this.kind == Janusax.a || this.kind == Janusax.t)
            {
                hasButton = this.column.ButtonStyle != ButtonStyle.NoButton;
                image = this.column.ButtonImage;
                text = this.column.ButtonText;
                style = this.column.ButtonStyle;
                switch (this.column.EditType)
                {
                    case EditType.CalendarDropDown:
                    case EditType.CalendarCombo:
                    case EditType.Combo:
                    case EditType.DropDownList:
                    case EditType.MultiColumnCombo:
                    case EditType.MultiColumnDropDown:
                        hasDropDown = true;
                        break;
                    case EditType.IntegerUpDown:
                    case EditType.IntegerUpDownCombo:
                    case EditType.ValueListUpDown:
                    case EditType.ValueListUpDownCombo:
                        hasSpin = true;
                        break;
                }
                // ButtonCell counts as a button (it is not NoButton) but removes the drop-down and
                // spin parts, so the cell button is the only part left.
                if (this.column.ButtonStyle == ButtonStyle.ButtonCell)
                {
                    hasDropDown = false;
                    hasSpin = false;
                }
            }
            else if (this.kind == Janusax.y)
            {

                // For kind y, the column's FilterEditType is turned into an EditType. Any value
                // not listed keeps NoEdit, so no drop-down or spin part is added.
                FilterEditType filterEditType = this.column.FilterEditType;
                EditType editType = EditType.NoEdit;
                switch (filterEditType)
                {

                    case FilterEditType.SameAsEditType:
                        editType = this.column.EditType;
                        break;
                    case FilterEditType.TextBox:
                        editType = EditType.TextBox;
                        break;
                    case FilterEditType.Combo:
                        editType = EditType.Combo;
                        break;
                    case FilterEditType.DropDownList:
                        editType = EditType.DropDownList;
                        break;
                }
                hasButton = true;
                // A column that acts as a selector gets no image button, drop-down or spin part in
                // this row.
                if (this.column.ActAsSelector)
                {
                    hasButton = false;
                    editType = EditType.NoEdit;
                }
                style = ButtonStyle.Image;
                image = Janusu.a("ImageRemoveFilter.bmp", Color.Magenta);


                switch (editType)
                {
                    case EditType.CalendarDropDown:
                    case EditType.CalendarCombo:
                    case EditType.Combo:
                    case EditType.DropDownList:
                    case EditType.MultiColumnCombo:
                    case EditType.MultiColumnDropDown:
                        hasDropDown = true;
                        break;
                    case EditType.IntegerUpDown:
                    case EditType.IntegerUpDownCombo:
                    case EditType.ValueListUpDown:
                    case EditType.ValueListUpDownCombo:
                        hasSpin = true;
                        break;
                }
            }

            #region Count the subcomponenets.
            // A spin control takes three slots: its container and its two halves. For example, a
            // button plus a spin control gives 4 slots: button 3, container 2, upper half 1, lower
            // half 0.
            int sub_count = 0;
			if (hasButton)
				sub_count++;
			if (hasDropDown)
				sub_count++;
			if (hasSpin)
				sub_count += 3;

			// Returns without assigning, so subElements keeps whatever it held before.
			if (sub_count == 0)
				return;
			#endregion

			subElements = new GridElement[sub_count];

			// From here on sub_count is the next free index, counting down.
			sub_count--;

			// Starts from the element's bounds, one pixel narrower when a vertical gridline is
			// drawn, so buttons stop short of that pixel column.
			Rectangle rectangle = this.bounds;
			if (this.HasVerticalLine)
				rectangle.Width = rectangle.Width - 1;


			if (hasButton)
			{
				GridElement button = CreateButton(ref rectangle, styleHandler, style, image, text, font, graphics);
                // The filter-row button gets kind ai; every other button keeps kind ad, which is
                // also what CreateButton assigns.
                if (this.kind == Janusax.y)
                {
                    button.kind = Janusax.ai;
                }
                else
                {
                    button.kind = Janusax.ad;
                }
                subElements[sub_count] = button;
				sub_count--;
			}
			if (hasDropDown)
			{
				// Sized from what the main button left over, so the arrow sits directly to its
				// left.
				GridElement button = CreateButton(ref rectangle, styleHandler, ButtonStyle.DownArrow, null, "", font, graphics);
				// add the dropdown button to the subcomponents.
                button.kind = Janusax.ae;
				subElements[sub_count] = button;
				sub_count--;
			}
			if (hasSpin)
			{
				// The spin container is carved like a plain button. The Ellipsis style only picks
				// the default width (scroll-bar width, or 13 under Office2003).
				GridElement spinButton = CreateButton(ref rectangle, styleHandler, ButtonStyle.Ellipsis, null, "", font, graphics);

                spinButton.kind = Janusax.ah;
                
				subElements[sub_count] = spinButton;
				sub_count--;
				// The upper half gets the floor of half the height, and the lower half runs from
				// there to the container's bottom. An odd height gives the extra pixel to the
				// lower half: height 17 gives 8 above and 9 below.
				Rectangle rectangle2 = spinButton.bounds;
				rectangle2.Height = rectangle2.Height / 2;
                GridElement button = new GridElement(Janusax.af, this.layout, this.column, rectangle2);
				subElements[sub_count] = button;
				sub_count--;
				rectangle2 = Rectangle.FromLTRB(spinButton.bounds.X, rectangle2.Bottom, spinButton.bounds.Right, spinButton.bounds.Bottom);
				button = new GridElement(Janusax.ag, this.layout, this.column, rectangle2);
				subElements[sub_count] = button;
				sub_count--;
			}
		}

		/// <param name="rect">the element's rectangle, also used to return the remaining rectangle.</param>
		/// <param name="styleHandler">visual style handler</param>
		/// <param name="style">button style</param>
		/// <param name="image">subcomponent image</param>
		/// <param name="text">subcomponent text</param>
		/// <param name="font">form font</param>
		/// <param name="graphics">graphics object in case a button text is measured</param>
		GridElement CreateButton(
			ref Rectangle rect,
			Janusae styleHandler,
			ButtonStyle style,
			Image image,
			string text,
			Font font,
			Graphics graphics)
		{

			// Width rules, where only the first matching branch applies: ButtonCell spans the
			// width minus 2, Image uses the image width plus 4, TextButton uses the measured text
			// width plus 6, and Office2003 uses 13. Anything else keeps the vertical scroll-bar
			// width, including Image with a null image or TextButton with empty text under other
			// styles.
			int num = SystemInformation.VerticalScrollBarWidth;
			if (style == ButtonStyle.ButtonCell)
				num = rect.Width - 2;
			else if (style == ButtonStyle.Image && image != null)
				num = image.Width + 4;
			else if (style == ButtonStyle.TextButton && text.Length > 0 && graphics != null && font != null)
			{

				// The text is measured centered and on one line, so the width matches a single
				// unwrapped line.
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				sf.FormatFlags |= StringFormatFlags.NoWrap;
				num = (int)graphics.MeasureString(text, font, 0, sf).Width;
				sf.Dispose();
				num += 6;
			}
            else if (styleHandler.adw == VisualStyle.Office2003)
            {
                num = 13;
            }
			int wd = rect.Width;

			// Clamped so the button never reaches past the left edge of what is left of rect.
			if (num > wd)
				num = wd;

			// Placed against the right edge and inset one pixel on the right, top and bottom. For
			// example, rect (0,0,100,20) with num 17 gives a button at (82,1,17,18).
			Rectangle rectangle = new Rectangle(
				rect.Right - num - 1,
				rect.Y + 1,
				num,
				rect.Height - 2);

			// Another pixel comes off the height when this element draws a horizontal gridline.
			if (HasHorizontalLine)
				rectangle.Height -= 1;

			// The caller's rectangle shrinks by num only, not by the extra pixel. The next button
			// therefore ends exactly where this one starts: after the example, rect is 83 wide and
			// the next button's right edge is 82.
			rect.Width -= num;
            GridElement button = new GridElement(Janusax.ad, layout, column, rectangle);
            
			button.isEnabled = this.isEnabled;
            if (style == ButtonStyle.ButtonCell)
            //store the element that only contains this cell button.
            {
                // Only ButtonCell buttons get an owner, which sends their text and image lookups
                // to the element they fill.
                button.owner = this;
            }
            
            return button;
		}
		#endregion
		#endregion

		#region Size

		internal bool HasCachedSize
		{
			get { return hasCachedSize; }
		}

        internal Size CachedSize
		{
			get { return this.cachedSize; }
			set
			{
				cachedSize = value;
				hasCachedSize = true;
			}
		}

		#region Display Area

		/// <summary>
		/// Each read builds a new kind v element with no layout or column, so two reads never
		/// return the same instance.
		/// </summary>
		internal static GridElement DisplayArea
		{
			get { return new GridElement(Janusax.v, null, null); }
		}
        #endregion

        internal bool IsHeaderButton
        {
            get
            {
                switch (kind)
                {
                    case Janusax.d:
                    case Janusax.e:
                    case Janusax.q:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Shows checked when Janusc.a holds for CheckBoxTrueValue and Value, and indeterminate
        /// when it holds for CheckBoxNullValue; otherwise unchecked. Without useBounds, a 13×13 box
        /// is placed one pixel in from the left and centered vertically. For example, a rect at top
        /// 0 with height 20 gives a box top of 3, using integer division. Returns whatever
        /// Janusa2.b returns.
        /// </summary>
        internal bool DrawCheckBox(Graphics graphics, Rectangle rect, bool useBounds)
        {
            bool isChecked = false;
            bool isIndeterminate = false;
            if (Janusc.a(column.CheckBoxTrueValue, Value))
            {
                isChecked = true;
            }
            else if (Janusc.a(column.CheckBoxNullValue, Value))
            {
                isIndeterminate = true;
            }
            if (!useBounds)
            {
                int width = 13;
                int height = 13;
                rect = new Rectangle(rect.Left + 1, rect.Top + (rect.Height - height) / 2, width, height);
            }
            return Janusa2.b(graphics, rect, isHot, isPressed, isIndeterminate, isChecked);
        }

        /// <summary>
        /// Buttons return true whatever the handler says. The other kinds depend on handler.ad():
        /// its b flag or an Office2003 style, with cells of kinds a and t also needing a CheckBox
        /// or Link column.
        /// </summary>
        internal bool IsHotTrackable(Janusak handler)
        {
            if (IsButton)
            {
                return true;
            }
            switch (kind)
            {
                case Janusax.a:
                case Janusax.t:
                    if (handler.ad().b || handler.ad().adw == VisualStyle.Office2003)
                    {
                        if (column != null && (column.ColumnType == ColumnType.CheckBox || column.ColumnType == ColumnType.Link))
                        {
                            return true;
                        }
                    }
                    return false;
                case Janusax.d:
                case Janusax.e:
                case Janusax.k:
                case Janusax.q:
                    return handler.ad().b || handler.ad().adw == VisualStyle.Office2003;
                case Janusax.ab:
                    return handler.ad().b;
                case Janusax.u:
                    return true;
            }
            return false;
        }

        public Janusa8 State
        {
            get { return state; }
            set
            {
                if (state != value)
                {
                    state = value;
                }
            }
        }

        internal void SetMargins(int left, int top, int right, int bottom)
        {
            leftMargin = left;
            topMargin = top;
            rightMargin = right;
            bottomMargin = bottom;
        }

        /// <summary>
        /// Copies all four margins from the given column, which may differ from this element's own
        /// column.
        /// </summary>
        internal void SetMargins(GridEXColumn marginColumn)
        {
            leftMargin = marginColumn.LeftMargin;
            topMargin = marginColumn.TopMargin;
            rightMargin = marginColumn.RightMargin;
            bottomMargin = marginColumn.BottomMargin;
        }

        #region Spin and drop-down buttons
        /// <summary>
        /// Covers the drop-down arrow and the two spin halves, but not the spin container (ah) or
        /// the plain buttons.
        /// </summary>
        internal bool IsSpinOrDropDownButton
        {
            get
            {
                switch (kind)
                {
                    case Janusax.ae:
                    case Janusax.af:
                    case Janusax.ag:
                        return true;
                    default:
                        return false;
                }
            }
        }
        #endregion
        #endregion

        #region Id

        /// <summary>
        /// Exactly the six kinds CreateSubElements assigns to the buttons it creates: ad, ae, af,
        /// ag, ah and ai.
        /// </summary>
        internal bool IsButton
		{
            get
            {
                switch (this.kind)
                {
                    case Janusax.ad:
                    case Janusax.ae:
                    case Janusax.af:
                    case Janusax.ag:
                    case Janusax.ah:
                    case Janusax.ai:
                        return true;

                    default :
                        return false;
                }
            }
		}
		#endregion

        #region Format style and text

        /// <summary>
        /// Cell kinds use column.d, kinds d and e use column.c, and kind q uses the column set.
        /// When the needed owner is null, these fall through to Janusu.b(format), which is also the
        /// result for kinds not listed.
        /// </summary>
        internal StringFormat Format(GridEXFormatStyle format)
        {
            StringFormat stringAlign;
            switch (kind)
            {
                case Janusax.a:
                case Janusax.f:
                case Janusax.h:
                case Janusax.t:
                    // IT CAN BE NULL!!!!!!
                    if (column != null)
                        return column.d(format);
                    break;
                case Janusax.d:
                case Janusax.e:
                    if (column != null)
                        return column.c(format);
                    break;
                case Janusax.s:
                    // Word-wrapped and bound-image columns move header text to the top instead of
                    // the column's own vertical alignment.
                    stringAlign = column.a(format, column.HeaderAlignment);
                    if (column.WordWrap || column.ColumnType == ColumnType.BoundImage)
                        stringAlign.LineAlignment = StringAlignment.Near;
                    return stringAlign;
                case Janusax.q:
                    if (columnSet != null)
                        return columnSet.a(format);
                    break;
                case Janusax.aa:
                    stringAlign = Janusu.b(format);
                    // The XOR clears NoWrap only because the check above confirms the flag is set,
                    // so wrapping is turned on.
                    if ((stringAlign.FormatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap)
                    {
                        stringAlign.FormatFlags ^= StringFormatFlags.NoWrap;
                    }
                    stringAlign.Alignment = StringAlignment.Near;
                    stringAlign.LineAlignment = StringAlignment.Center;
                    return stringAlign;
                case Janusax.b:
                    stringAlign = Janusu.b(format);
                    // This kind keeps trailing spaces in measurement, aligns to the top and allows
                    // wrapping.
                    stringAlign.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                    stringAlign.LineAlignment = StringAlignment.Near;
                    if ((stringAlign.FormatFlags & StringFormatFlags.NoWrap) != 0)
                    {
                        stringAlign.FormatFlags ^= StringFormatFlags.NoWrap;
                    }
                    return stringAlign;
                case Janusax.z:
                    stringAlign = Janusu.b(format);
                    return stringAlign;
            }
            return Janusu.b(format);
        }

        internal Rectangle GetDisplayBounds()
        {
            // An empty rectangle or a missing layout returns bounds as they are; otherwise
            // layout.a maps them.
            if (bounds.IsEmpty == false && layout != null)
            {
                return layout.a(bounds);
            }
            return bounds;
        }

        /// <summary>
        /// Gives exactly the GetTextBounds result for the same arguments.
        /// </summary>
        internal Rectangle GetContentBounds(Rectangle rect, bool rightToLeft)
        {
            return GetTextBounds(rect, rightToLeft);
        }

        /// <summary>
        /// Removes the gridline pixels from rect. Width drops by one; in right-to-left the left
        /// edge also moves right by one, so the right edge stays put. Height drops by one for a
        /// horizontal line.
        /// </summary>
        internal Rectangle ExcludeGridLines(Rectangle rect, bool rightToLeft)
        {
            if (HasVerticalLine)
            {
                if (rightToLeft)
                    rect.X++;
                rect.Width--;
            }
            if (HasHorizontalLine)
                rect.Height--;

            return rect;
        }

        /// <summary>
        /// Rectangle in which text can be drawn
        /// </summary>
        internal Rectangle GetTextBounds(Rectangle rect, bool rightToLeft)
        {
            // Kind g shrinks by one pixel on every side. Cell kinds a, t and y remove gridline
            // pixels, inset by one, and reduce each non-zero margin by one to make up for that
            // inset. They then widen the right margin by the visible button widths, leaving out
            // the spin halves because the container already covers them. For example, rect
            // (0,0,100,20) with margins of 2 and one visible 17-wide button gives (2,2,79,16).
            Rectangle result;

            if (kind == Janusax.g)
            {
                result = Rectangle.Inflate(rect, -1, -1);
            }
            else
            {

                int num = leftMargin;
                int num2 = topMargin;
                int num3 = rightMargin;
                int num4 = bottomMargin;

                if (kind == Janusax.a 
                    || kind == Janusax.t 
                    || kind == Janusax.y)
                {

                    if (HasVerticalLine)
                    {
                        if (rightToLeft)
                            rect.X++;
                        rect.Width--;
                    }
                    if (HasHorizontalLine)
                        rect.Height--;

                    rect.Inflate(-1, -1);

                    if (num != 0)
                        num--;
                    if (num2 != 0)
                        num2--;
                    if (num3 != 0)
                        num3--;
                    if (num4 != 0)
                        num4--;

                    if (subElements != null)
                    {
                        int num5 = 0;
                        foreach (GridElement buton in this.subElements)
                        {
                            if (buton.isVisible && buton.kind != Janusax.af && buton.kind != Janusax.ag)
                            {
                                num5 += buton.bounds.Width;
                            }
                        }
                        num3 += num5;
                    }
                }
                // In right-to-left the right-hand margin, buttons included, is applied on the left
                // side instead.
                if (rightToLeft)
                {
                    result = new Rectangle(
                        rect.X + num3,
                        rect.Y + num2,
                        rect.Width - (num + num3),
                        rect.Height - (num2 + num4));
                }
                else
                {
                    result = new Rectangle(
                        rect.X + num,
                        rect.Y + num2,
                        rect.Width - (num + num3),
                        rect.Height - (num2 + num4));
                }
            }
            // A negative width or height, for example from margins wider than the element, gives
            // Rectangle.Empty.
            if (result.Width < 0 || result.Height < 0)
            {
                return Rectangle.Empty;
            }
            return result;
        }


        /// <summary>
        /// Cell kinds return the cell value from layout.a() for column.pu, and kind b returns
        /// PreviewRowText. For kind e this applies only on a selector column with a header
        /// selector: the result comes from State.q().k(), or from the row manager when State is
        /// null, and is false when no grid is reachable. Everything else gives null.
        /// </summary>
        internal object Value
        {
            get
            {
                switch (kind)
                {
                    case Janusax.a:
                    case Janusax.f:
                    case Janusax.h:
                    case Janusax.t:
                    case Janusax.y:
                    case Janusax.ab:

                        if (this.layout.a() != null && column != null)
                        {
                            return layout.a().Cells[column.pu].Value;
                        }
                        break;
                    case Janusax.b:

                        if (this.layout.a() != null)
                        {
                            return layout.a().PreviewRowText;
                        }
                        break;
                    case Janusax.e:
                        if (column != null && column.ActAsSelector && column.UseHeaderSelector)
                        {
                            if (this.layout != null && layout.a() != null && layout.a().GridEX != null)
                            {
                                GridEX grid1 = layout.a().GridEX;
                                if (this.State == null)
                                {
                                    return grid1.RowManager.aii.m((GridEXTable)null).k();
                                }
                                return this.State.q().k();
                            }
                            return false;
                        }
                        break;
                }
                return null;
            }
        }

        /// <summary>
        /// The owner is asked first. Header kinds use the column's or column set's
        /// HeaderImageIndex, and kinds z and aa use the table's ImageIndex. Otherwise the cell's
        /// index is used, with -1 for a filter row that has no DataRow, or when no row or column is
        /// available.
        /// </summary>
        public int GetImageIndex()
        {
                if (owner != null)
                    return owner.GetImageIndex();


                if (kind == Janusax.e || kind == Janusax.s || kind == Janusax.d)
                    return column.HeaderImageIndex;

                if (kind == Janusax.q)
                    return columnSet.HeaderImageIndex;
                if (kind == Janusax.z || kind == Janusax.aa)
                    return Table.ImageIndex;

                if (layout.a() != null)
                {
                    if (layout.a().RowType == RowType.Filter && layout.a().DataRow == null)
                        return -1;

                    if (column != null)
                        return layout.a().Cells[column.pu].ImageIndex;
                }
                return -1;
        }

        internal string Text
        {
            get
            {
                // A ButtonCell button with non-empty ButtonText returns it before asking the
                // owner, so only an empty ButtonText falls back to the owner's text.
                if (kind == Janusax.ad 
                    && column != null 
                    && column.ButtonStyle == ButtonStyle.ButtonCell 
                    && column.ButtonText.Length > 0)
                {
                    return column.ButtonText;
                }
                if (owner != null)
                {
                    return owner.Text;
                }

                switch (kind)
                {
                    case Janusax.ad:

                        if (column != null)
                            return column.ButtonText;

                        break;
                    case Janusax.g:
                    
                            return layout.a().GroupCaption;
                        
                    
                    case Janusax.z:
                    case Janusax.aa:
                        return Table.Caption;

                    case Janusax.r:
                        if (layout.a() != null)
                            return layout.a().CardCaptionText;
                        break;

                    case Janusax.a:
                    case Janusax.f:
                    case Janusax.h:
                    case Janusax.t:
                    case Janusax.y:
                        // In a Janusao layout whose i is Janusap.j, cell kinds show no text.
                        if (this.layout is Janusao)
                        {
                            Janusao rowLayout = (Janusao)layout;
                            if (rowLayout.i == Janusap.j)
                            {
                                break;
                            }

                        }
                        if (layout.a() != null && column != null)
                        {
                            return layout.a().Cells[column.pu].Text;
                        }
                        break;
                    case Janusax.b:
                        if (layout.a() != null)
                        {

                            return layout.a().PreviewRowText;
                        }
                        break;
                    case Janusax.d:

                        if (group != null)
                            return group.HeaderCaption;
                        break;
                    case Janusax.e:
                    case Janusax.s:

                        if (column != null)
                        {
                            // A selector column's header with a header selector shows no caption,
                            // leaving the space to the value Value returns for kind e.
                            if (column.ActAsSelector && column.UseHeaderSelector)
                            {
                                return "";
                            }
                            return column.Caption;
                        }

                        break;
                    case Janusax.q:
                    
                        if (columnSet != null)
                            return columnSet.Caption;

                        break;
                    case Janusax.c:
                        if (layout != null)
                        {

                            // do not translate it here, translate it in the callers
                            return layout.a().GridEX.BuiltInTexts[GridEXBuiltInText.GroupByBoxInfo];
                        }
                        break;
                }
                return "";
            }
        }

        /// <summary>
        /// Image to be drawn, might be null
        /// </summary>
        private Image CellImage
        {
            // Cell kinds read the cell's Image for column.pu, kind e uses the column's
            // HeaderImage, and kind r returns the image field.
            get
            {
                switch (kind)
                {
                    case Janusax.a:
                    case Janusax.f:
                    case Janusax.h:
                    case Janusax.t:
                    case Janusax.y:

                        if (layout.a() != null && column != null)
                        {
                            return layout.a().Cells[column.pu].Image;
                        };
                        break;

                    case Janusax.e:
                        return column.HeaderImage;

                    case Janusax.r:
                        return image;
                }

                return null;
            }
        }
        #endregion


        #region Outline

        /// <summary>
        /// Checks if a line is drawn on top of the element.
        /// </summary>
        internal bool DrawsTopBorder
        {
            // Only elements of a Janusao layout with agb set and a bounds Y of 0 can draw a top
            // border. Which kinds then draw it is fixed per kind, with kinds g, h and k following
            // the table's horizontal gridline setting.
            get
            {
                if (layout is Janusao)
                {
                    Janusao rowLayout = (Janusao)this.layout;
                    if (rowLayout.agb && bounds.Y == 0)
                    {
                        switch (kind)
                        {

                            case Janusax.f:
                            case Janusax.j:
                            case Janusax.y:
                            case Janusax.c:
                            case Janusax.d:
                            case Janusax.b:

                                return false;

                            case Janusax.g:
                            case Janusax.h:
                            case Janusax.k:

                                return Table.RealGridLines == GridLines.Both || Table.RealGridLines == GridLines.Horizontal;

                            case Janusax.a:
                            case Janusax.x:

                                return HasHorizontalLine;

                            case Janusax.e:
                            case Janusax.i:
                            case Janusax.p:
                            case Janusax.q:
                            case Janusax.w:
                            case Janusax.z:

                                return true;


                        }
                    }
                }

                return false;
            }
        }
        
        #endregion

        #region Lines


        /// <summary>
        /// Checks if the element is covering a horizontal gridline.
        /// </summary>
        internal bool HasHorizontalLine
        {
            // Kinds h, j, l, x and ak need the Janusn.e flag, and kinds a, b, f, g and y need
            // showBottomLine. Under RowOutline only an element whose display bottom equals
            // rowLayout.b()'s bottom gets the line; otherwise it follows Both or Horizontal. Kind
            // k draws it only while layout.a() is collapsed.
            get
            {
                switch (kind)
                {
                    case Janusax.h:
                    case Janusax.j:
                    case Janusax.l:
                    case Janusax.x:
                    case Janusax.ak:

                        if ((this.lineFlags & Janusn.e) == 0)
                        {
                            return false;
                        }
                        Janusao rowLayout2;
                        if (this.Table.RealGridLines == GridLines.RowOutline)
                        {
                            if (this.layout is Janusao)
                            {
                                rowLayout2 = (Janusao)this.layout;
                                if (GetDisplayBounds().Bottom == rowLayout2.b().Bottom)
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        return this.Table.RealGridLines == GridLines.Both
                            || this.Table.RealGridLines == GridLines.Horizontal;

                    case Janusax.a:
                    case Janusax.b:
                    case Janusax.f:
                    case Janusax.g:
                    case Janusax.y:

                        if (!this.showBottomLine)
                        {
                            return false;
                        }
                        Janusao rowLayout;
                        if (this.Table.RealGridLines == GridLines.RowOutline)
                        {
                            if (this.layout is Janusao)
                            {
                                rowLayout = (Janusao)this.layout;
                                if (GetDisplayBounds().Bottom == rowLayout.b().Bottom)
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        return Table.RealGridLines == GridLines.Both || Table.RealGridLines == GridLines.Horizontal;

                    case Janusax.k:
                    
                        return !layout.a().Expanded && (Table.RealGridLines == GridLines.Both || Table.RealGridLines == GridLines.Horizontal || Table.RealGridLines == GridLines.RowOutline);

                    case Janusax.c:
                    case Janusax.d:
                    case Janusax.e:
                    case Janusax.i:
                        // those don't have lines.
                        return false;

                }
                // Default
                return false;
            }
        }

        /// <summary>
        /// Checks if the element is covering a vertical gridline.
        /// </summary>
        internal bool HasVerticalLine
        {
            // Follows the same pattern as HasHorizontalLine but with the Janusn.d flag and right
            // edges. Under RowOutline, kinds b and j always get the line. Kind m gets it under any
            // of Both, Vertical or RowOutline unless its rightMargin is -1.
            get
            {
                switch (this.kind)
                {
                    case Janusax.h:
                    case Janusax.l:
                    case Janusax.x:

                        if ((this.lineFlags & Janusn.d) == 0)
                        {
                            return false;
                        }
                        Janusao rowLayout;
                        if (this.Table.RealGridLines == GridLines.RowOutline)
                        {
                            if (this.layout is Janusao)
                            {
                                rowLayout = (Janusao)this.layout;
                                if (this.GetDisplayBounds().Right == rowLayout.b().Right)
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        return this.Table.RealGridLines == GridLines.Both || this.Table.RealGridLines == GridLines.Vertical;

                    case Janusax.a:
                    case Janusax.b:
                    case Janusax.f:
                    case Janusax.g:
                    case Janusax.j:
                    case Janusax.y:
                        Janusao rowLayout2;
                        if (this.Table.RealGridLines == GridLines.RowOutline)
                        {
                            if (this.kind == Janusax.b || this.kind == Janusax.j)
                            {
                                return true;
                            }
                            if (this.layout is Janusao)
                            {
                                rowLayout2 = (Janusao)this.layout;
                                if (this.GetDisplayBounds().Right == rowLayout2.b().Right)
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        return this.Table.RealGridLines == GridLines.Both
                                || this.Table.RealGridLines == GridLines.Vertical;

                    case Janusax.m:

                        if (rightMargin == -1)
                        {
                            return false;
                        }
                        return this.Table.RealGridLines == GridLines.Both
                               || this.Table.RealGridLines == GridLines.Vertical
                               || this.Table.RealGridLines == GridLines.RowOutline;
                }
                // Default
                return false;
            }
        }
        #endregion


        /// <summary>
        /// Only kinds d, e and q count as header buttons in IsHeaderButton; this property also
        /// includes i, o, p, w and z.
        /// </summary>
        internal bool IsHeaderElement
        {
            get
            {

                switch (kind)
                {
                    case Janusax.d:
                    case Janusax.e:
                    case Janusax.i:
                    case Janusax.o:
                    case Janusax.p:
                    case Janusax.q:
                    case Janusax.w:
                    case Janusax.z:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// This includes kind s, which Format and GetImageIndex handle with the column's header
        /// alignment and header image index.
        /// </summary>
        internal bool IsCellElement
        {
            get
            {

                switch (kind)
                {
                    case Janusax.a:
                    case Janusax.f:
                    case Janusax.h:
                    case Janusax.s:
                    case Janusax.t:
                    case Janusax.y:
                    case Janusax.ab:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The owner is asked first. A BoundImage column with no cell image falls back to the
        /// column's ButtonImage, and the result may still be null.
        /// </summary>
        internal Image GetImage(ImageList imagelist)
        {
            if (owner != null)
            {
                return owner.GetImage(imagelist);
            }

            Image image = CellImage;

            if (image == null 
                && column != null 
                && column.ColumnType == ColumnType.BoundImage)
            {
                image = column.ButtonImage;
            }

            return image;
        }

        internal GridEXTable Table
        {
            // Requires layout, so it cannot be used after ClearReferences. The gridline properties
            // depend on it through RealGridLines.
            get { return layout.a(); }
        }

        /// <summary>
        /// Kind i is unsortable in Janusao layouts whose i is Janusap.j or Janusap.b, and kinds a
        /// and x only for Janusap.j. Kind l is sortable only when its group belongs to this
        /// element's Table. Kinds not listed return false.
        /// </summary>
        internal bool IsSortable
        {
            get
            {
                switch (kind)
                {
                    case Janusax.i:
                        if (layout is Janusao)
                        {
                            if (((Janusao)layout).i == Janusap.j || ((Janusao)layout).i == Janusap.b)
                            {
                                return false;
                            }
                        }
                        return true;

                    case Janusax.a:
                    case Janusax.x:
                        if (layout is Janusao && ((Janusao)layout).i == Janusap.j)
                        {
                            return false;
                        }
                        return true;

                    case Janusax.b:
                    case Janusax.f:
                    case Janusax.g:
                    case Janusax.h:
                    case Janusax.j:
                    case Janusax.k:
                    case Janusax.r:
                    case Janusax.s:
                    case Janusax.t:
                    case Janusax.u:
                    case Janusax.y:
                    case Janusax.ad:
                    case Janusax.ae:
                    case Janusax.af:
                    case Janusax.ag:
                        return true;

                    case Janusax.l:
                        if (group != null && group.Table == this.Table)
                        {
                            return true;
                        }
                        break;
                }
                return false;
            }
        }

        /// <summary>
        /// Resets the references to avoid memory leak.
        /// </summary>
        public void ClearReferences()
        {
            // Only these five links are dropped, with State cleared through its property. Anything
            // that reads through layout or column is unusable afterwards.
            this.group = null;
            this.column = null;
            this.columnSet = null;
            this.State = null;
            this.layout = null;
        }
    }
}
