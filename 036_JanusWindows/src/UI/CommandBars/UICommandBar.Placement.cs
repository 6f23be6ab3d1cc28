/*
 * Sizes and places a command bar, its rows in a toolbar area, and the rectangles of its commands.
 * Setting Location or RowIndex sends the bar into SetLocationX or SetLocationY, which clamp the
 * move against bounds taken from CurrentRow and report the change back to CurrentRow. LayoutCommands gets the
 * resolved state styles and runs a measuring pass on a temporary Graphics; CalculateCommandBounds
 * and CalculateCommandBounds2 measure each command, and CalculateButtonBounds or
 * CalculateButtonBounds2 turn image and text sizes into rectangles. Several members share state:
 * storedRowIndex holds the stored row index, origin holds the origin, and the Prev properties written by
 * DelFromRebar are read back by RemoveFromRebar. Command style, format style and popup settings
 * are each resolved by layering the command, the bar and the manager.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.Internal;
using System.Collections.Generic;
namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// Represents a command bar control.
    /// <remarks>
    /// The <see cref="UICommandBar"/> control is used to display a set of Janus.Windows.UI.CommandBars.UICommand objects, 
    /// and can be displayed inside a Janus.Windows.UI.CommandBars.UIRebar control.
    /// </remarks>
    /// </summary>
    public partial class UICommandBar : System.Windows.Forms.Control, ICommandOwner, ICommandDropTarget, IFormatStyleOwner, IPopupMenuOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ISupportVisualStyles
    {
        #region Location
        /// <summary>
        /// Hides Control.Location so that a move of a bar held by CurrentRow goes through the clamping of
        /// SetLocationX or SetLocationY and does not set the raw position.
        /// </summary>
        public new Point Location
        {
            get
            {
                return base.Location;
            }
            set
            {

                if (base.Location != value)
                {
                    // With CurrentRow present and a() false, only one axis of the new point is applied, X
                    // when isHorizontal is true and Y otherwise, so the other coordinate of value is
                    // ignored.
                    if (CurrentRow != null && !this.a())
                    {
                        if (isHorizontal)
                        {
                            SetLocationX(value.X);
                        }
                        else
                        {
                            SetLocationY(value.Y);
                        }
                        // The origin is read back from Location after the clamped move, so it
                        // records where the bar really ended up and not the point that was asked
                        // for.
                        Origin = Location;

                    }
                    else
                    {
                        base.Location = value;
                        // A floating bar moves freely, but its Origin keeps the last docked
                        // position.
                        if (dockStyle != BarsDockStyle.Floating)
                        {
                            Origin = Location;
                        }
                    }
                }

            }
        }
        #endregion
        #region RebarControl
        [Description("Indicates the relative row position of the toolbar when it is merged.")]
        [DefaultValue(-1)]
        public int MergeRowOrder
        {
            get { return aan; }
            set { aan = value; }
        }

        /// <summary>
        /// PrevLocation, PrevRowIndex, PrevDockStyle and PrevWindowLocation are plain stores.
        /// DelFromRebar fills PrevDockStyle, PrevWindowLocation and PrevRowIndex, and
        /// RemoveFromRebar reads them to restore the bar.
        /// </summary>
        internal Point PrevLocation
        {
            get { return aao; }
            set { aao = value; }
        }
        internal int PrevRowIndex
        {
            get { return aap; }
            set { aap = value; }
        }
        internal BarsDockStyle PrevDockStyle
        {
            get { return aaq; }
            set { aaq = value; }
        }
        internal Point PrevWindowLocation
        {
            get { return aar; }
            set { aar = value; }
        }
        /// <summary>
        /// Adds the bar, through b(this), to the CommandManager rebar that matches PrevDockStyle.
        /// Any other dock style, such as Floating, falls through the switch and adds nothing.
        /// </summary>
        internal void AddToRebar()
        {
            switch (PrevDockStyle)
            {
                case BarsDockStyle.Top:
                    CommandManager.TopRebar.b(this);
                    break;
                case BarsDockStyle.Left:
                    CommandManager.LeftRebar.b(this);
                    break;
                case BarsDockStyle.Right:
                    CommandManager.RightRebar.b(this);
                    break;
                case BarsDockStyle.Bottom:
                    CommandManager.BottomRebar.b(this);
                    break;
            }
        }
        /// <summary>
        /// Records the current dock style, location and row so that RemoveFromRebar can undo the
        /// change later. When yb is true nothing is recorded.
        /// </summary>
        internal void DelFromRebar()
        {
            // A PrevRowIndex other than -1 means an earlier record is still pending, so the bar is
            // first put back with AddToRebar before the new state overwrites it.
            if (!yb)
            {
                if (PrevRowIndex != -1)
                    AddToRebar();

                this.PrevDockStyle = DockStyle;
                this.PrevWindowLocation = Location;
                // The row index stored here is whatever ParentRebar.b returns for this bar and the
                // contents of CurrentRow.a(), so the call must run while CurrentRow still returns the bar's
                // current row.
                this.PrevRowIndex = ParentRebar.b(this, CurrentRow.a());

            }
        }
        /// <summary>
        /// Restores the dock style, row and window location saved by DelFromRebar, then clears the
        /// saved state. aas stays true from the start until the location has been restored.
        /// </summary>
        internal void RemoveFromRebar()
        {
            aas = true;
            DockStyle = PrevDockStyle;
            if (zr != null)
            {
                // DockStyle is restored first, so the row insertion and the Location setter below
                // run under the old dock style.
                ParentRebar.a(CurrentRow, PrevRowIndex, this);
                Location = this.PrevWindowLocation;
                aas = false;
                // AddToRebar reads PrevDockStyle, so it has to run before the reset below sets
                // that value to Top.
                AddToRebar();
                // Setting PrevRowIndex back to -1 makes a later DelFromRebar skip its AddToRebar
                // step.
                PrevRowIndex = -1;
                this.PrevDockStyle = BarsDockStyle.Top;
                this.PrevWindowLocation = Point.Empty;
            }
        }
        /// <summary>
        /// Moves the bar to a row by index without the extra checks of the RowIndex setter. Indexes
        /// below zero and above the row count are clamped, and an index equal to the row count
        /// makes a new row through ParentRebar.a(this).
        /// </summary>
        internal void SetRowIndex(int rowIndex)
        {
            if (ParentRebar != null)
            {
                // The allowed range is 0 to Count inclusive. For example, with 3 rows an index of
                // 7 becomes 3, which is one past the last row.
                if (rowIndex > ParentRebar.n().Count)
                    rowIndex = ParentRebar.n().Count;
                if (rowIndex < 0)
                    rowIndex = 0;
                storedRowIndex = rowIndex;
                // If the target row exists and cyx reports that it does not hold this bar,
                // ParentRebar.a(CurrentRow, rowIndex) handles the move and the method stops without re-applying
                // the origin.
                if (ParentRebar.n().Count > rowIndex)
                {
                    RebarRow row = (RebarRow)ParentRebar.n()[rowIndex];
                    if (!row.cyx(this))
                    {
                        ParentRebar.a(CurrentRow, rowIndex);
                        return;
                    }
                }
                // The bar leaves its current row before it joins the target. A bar that is already
                // in the target row is taken out and added back to the same row.
                if (CurrentRow != null)
                    CurrentRow.a().Remove(this);
                if (rowIndex >= ParentRebar.n().Count)
                {
                    ParentRebar.a(this);
                }
                else
                {

                    RebarRow newRow = (RebarRow)zr.n()[rowIndex];
                    newRow.a().Add(this);
                }
            }
            // Only a bar that shares its row with other bars gets its position re-applied from
            // Origin, along X when isHorizontal is true and along Y otherwise.
            if (CurrentRow != null &&
                CurrentRow.a().Count > 1)
            {
                if (isHorizontal)
                {
                    SetLocationX(Origin.X);
                    return;
                }
                SetLocationY(Origin.Y);
            }
        }
        internal int RowPosition
        {
            get { return aau; }
            set { aau = value; }
        }
        [DefaultValue(-1)]
        [Description("Specifies the index value of the row that contains the control in UIRebar.")]
        [Localizable(true)]
        public int RowIndex
        {
            // When CurrentRow returns a row, the getter gives that row's index in ParentRebar.n(); otherwise it
            // gives the stored storedRowIndex. After a move the two can differ until the bar is placed in a
            // row.
            get
            {
                if (CurrentRow != null)
                    return ParentRebar.n().IndexOf(CurrentRow);
                else
                    return storedRowIndex;
            }
            set
            {
                // The setter runs when the value changes, or once more when aat is set. aat is
                // cleared at once, so the forced run happens a single time.
                if (RowIndex != value || aat)
                {
                    aat = false;
                    // A negative value is clamped to 0 here, and the value is clamped to the row
                    // count further down.
                    if (value < 0)
                        value = 0;
                    // If dockedRow reports through cyx that it holds this bar, the bar is removed from
                    // dockedRow's collection before any row work starts.
                    if (dockedRow != null && dockedRow.cyx(this))
                        dockedRow.a().Remove(this);

                    storedRowIndex = value;
                    // While yl is true, only the index is stored and no row is changed. The else
                    // branch at the end also stores the value in that state when it is unchanged.
                    if (yl)
                        return;

                    if (ParentRebar != null)
                    {
                        if (storedRowIndex > ParentRebar.n().Count)
                            storedRowIndex = ParentRebar.n().Count;

                        // removeFirst starts out true only when the bar is alone in its current
                        // row, so leaving that row empties it.
                        bool removeFirst = CurrentRow != null && !(CurrentRow.a().Count > 1);
                        if (removeFirst)
                        {
                            if (ParentRebar.n().Count > storedRowIndex)
                            {

                                RebarRow row = (RebarRow)ParentRebar.n()[storedRowIndex];
                                if (!row.cyx(this))
                                {
                                    // A lone bar moving to a higher row that does not already hold
                                    // it is handed to ParentRebar.a(CurrentRow, storedRowIndex), and the setter returns.
                                    // Moving to a lower or equal index clears removeFirst, so the
                                    // bar is appended through ParentRebar.a(this) below.
                                    if (storedRowIndex > RowIndex)
                                    {
                                        ParentRebar.a(CurrentRow, storedRowIndex);
                                        return;
                                    }
                                    else
                                        removeFirst = false;
                                }
                            }
                            // For a lone bar, CurrentRow.a().Count is at most 1, so any storedRowIndex above zero
                            // that reaches this point is lowered by one. For example, 2 becomes 1.
                            if (storedRowIndex > 0 && CurrentRow != null && CurrentRow.a().Count <= storedRowIndex)
                                storedRowIndex--;
                        }
                        if (CurrentRow != null)
                            CurrentRow.a().Remove(this);
                        // The bar goes into a new row through ParentRebar.a(this) when removeFirst is
                        // false or when no rows remain. Otherwise it is added to row storedRowIndex, or also
                        // to a new row if storedRowIndex is past the end.
                        if (!removeFirst || ParentRebar.n().Count == 0)
                        {
                            ParentRebar.a(this);
                        }
                        else
                        {
                            // After the decrement storedRowIndex can still equal the row count, and that case
                            // also goes through ParentRebar.a(this).
                            if (storedRowIndex >= ParentRebar.n().Count)
                            {
                                ParentRebar.a(this);
                                return;
                            }
                            RebarRow newRow = (RebarRow)zr.n()[storedRowIndex];
                            try
                            {
                                newRow.a().Add(this);
                            }
                            catch { }
                        }
                    }

                    // Once the bar is in a row, an empty Origin is seeded from the current
                    // Location. Then, unless j() is true, the origin's coordinate is re-applied
                    // along X when isHorizontal is true and along Y otherwise.
                    if (CurrentRow != null)
                    {
                        Point pt = Origin;

                        if (pt.IsEmpty)
                        {
                            SetOrigin(Location);
                        }

                        if (!j())
                        {
                            if (isHorizontal)
                            {
                                SetLocationX(Origin.X);
                                return;
                            }

                            SetLocationY(Origin.Y);
                            return;
                        }
                    }

                }
                else if (yl)
                    storedRowIndex = value;
            }
        }
        #endregion

        #region UI Layout Positions
        /// <summary>
        /// Stores a new origin. Before doing so, it moves other bars that have the same storedRowIndex and
        /// exactly the same origin coordinate by one pixel, so no two bars in the row share an
        /// origin.
        /// </summary>
        internal void SetOrigin(Point value)
        {
            // Nothing changes when the value is unchanged, when CommandManager.IsCustomizing is true, or
            // when zr.j() is true.
            if (value == origin || (CommandManager != null && CommandManager.IsCustomizing))
                return;
            if (zr != null && zr.j())
                return;
            if (CurrentRow != null && CurrentRow.a().Count > 1)
            {

                // The horizontal case, when isHorizontal is true, compares X. Moving to a smaller X pushes
                // a bar at that X one pixel to the right. For example, if this bar moves from 50
                // to 0 and another bar sits at 0, the other bar becomes 1.
                if (isHorizontal)
                {
                    if (value.X < origin.X)
                    {
                        foreach (UICommandBar bar in CurrentRow.a())
                        {
                            if (bar != this && bar.storedRowIndex == this.storedRowIndex && bar.Origin.X == value.X)
                                bar.origin = new Point(bar.Origin.X + 1, bar.Origin.Y);
                        }
                    }
                    else
                    {
                        // Moving to a larger or equal X pulls a bar at that X one pixel to the
                        // left. For example, if this bar moves from 10 to 30, a bar at 30 becomes
                        // 29.
                        foreach (UICommandBar bar in CurrentRow.a())
                        {
                            if (bar != this && bar.storedRowIndex == this.storedRowIndex && bar.Origin.X == value.X)
                            {
                                // A colliding bar at X 0 cannot shift left, so this bar is instead
                                // moved to that bar's right edge through Location. The method
                                // returns and does not store value.
                                if (bar.Origin.X == 0)
                                {
                                    this.Location = new Point(bar.Right, value.Y);
                                    return;
                                }
                                else
                                    bar.origin = new Point(bar.Origin.X - 1, bar.Origin.Y);
                            }
                        }
                    }
                }
                else
                {
                    // The vertical case works the same way on Y.
                    if (value.Y < origin.Y)
                    {
                        foreach (UICommandBar bar in CurrentRow.a())
                        {
                            if (bar != this && bar.storedRowIndex == this.storedRowIndex && bar.Origin.Y == value.Y)
                                bar.origin = new Point(bar.Origin.X, bar.Origin.Y + 1);
                        }
                    }
                    else
                    {
                        foreach (UICommandBar bar in CurrentRow.a())
                        {
                            if (bar != this && bar.storedRowIndex == this.storedRowIndex && bar.Origin.Y == value.Y)
                            {
                                // A colliding bar at Y 0 makes this bar move to value.Y + 1
                                // through Location, and the method returns without storing value.
                                if (bar.Origin.Y == 0)
                                {
                                    this.Location = new Point(value.X, value.Y + 1);
                                    return;
                                }
                                else
                                    bar.origin = new Point(bar.Origin.X, bar.Origin.Y - 1);
                            }
                        }
                    }

                }
            }
			
            // This line is reached only when no collision caused an early return, and it is the
            // only place origin is written for this bar.
            this.origin = value;
        }
        /// <summary>
        /// The setter passes through SetOrigin only on a change. Code inside this class that writes
        /// origin directly skips the collision handling.
        /// </summary>
        internal Point Origin
        {
            get
            {
                return origin;
            }
            set
            {
                if (origin != value)
                    SetOrigin(value);
            }
        }
        /// <summary>
        /// True when the stored origin differs from the live Location on the axis chosen by isHorizontal, X
        /// when isHorizontal is true and Y otherwise.
        /// </summary>
        internal bool OriginChanged
        {
            get
            {
                if (isHorizontal)
                    return origin.X != Location.X;
                else
                    return origin.Y != Location.Y;
            }
        }

        /// <summary>
        /// Gives the smallest length the bar may be given along its layout axis, Width when isHorizontal is
        /// true and Height otherwise. It is the lower bound used by SetLocationX and SetLocationY.
        /// </summary>
        internal int MinimumLength
        {
            get
            {
                // When K() is not null, the result is aax with a floor of 24.
                if (K() != null)
                {
                    if (24 > aax)
                        return 24;
                    else
                        return aax;
                }
                int size = 0;
                // When u() is true and CurrentRow is not null, the length is the full extent of CurrentRow.ayc
                // on the axis, or 26 when that extent is zero.
                if (u() && CurrentRow != null)
                {
                    if (isHorizontal)
                    {
                        size = CurrentRow.ayc.Width;
                    }
                    else
                        size = CurrentRow.ayc.Height;

                    if (size == 0)
                    {
                        return 26;
                    }
                    else
                    {
                        return size;
                    }

                }

                // Otherwise the length is added up from parts: the extent of grip.Bounds, the extent
                // of the first item in ye (or 26 when ye is null or empty), a chevron allowance,
                // and 2.
                if (grip != null)
                {
                    if (isHorizontal)
                    {
                        size += grip.Bounds.Width;
                    }
                    else
                        size += grip.Bounds.Height;

                }
                if (ye != null && ye.Count > 0)
                {
                    ControlItem tempRect = ye.a(0);
                    if (isHorizontal)
                    {
                        size += tempRect.Bounds.Width;
                    }
                    else
                        size += tempRect.Bounds.Height;
                }
                else
                    size += 26;
                // The extra 17 or 13 is added only when chevronItem is present or ye holds more than one
                // item. It is 17 when t() is true and w() is false.
                if (chevronItem != null || (ye != null && ye.Count > 1))
                {
                    if (t() && !w())
                        size += 17;
                    else
                        size += 13;
                }
                // Worked example, horizontal: grip width 10, first ye item width 23 and three
                // items, t() true and w() false, gives 10 + 23 + 17 + 2 = 52.
                size += 2;
                // The summed length never exceeds the extent of CurrentRow.ayc. With ayc 40 wide, the 52
                // above becomes 40.
                if (CurrentRow != null)
                {
                    if (isHorizontal)
                    {
                        if (CurrentRow.ayc.Width < size)
                            return CurrentRow.ayc.Width;
                    }
                    else if (CurrentRow.ayc.Height < size)
                        return CurrentRow.ayc.Height;
                }
                return size;
            }
        }

        /// <summary>
        /// Moves the bar horizontally within its row. The target X is clamped between CurrentRow.a(this)
        /// and CurrentRow.d(this), the width is adjusted to fit between MinimumLength and LengthMax, and
        /// the applied shift is reported to CurrentRow.a(this, newWidth).
        /// </summary>
        internal void SetLocationX(int locationX)
        {
            if (CurrentRow == null || this.a() || CurrentRow.ayc.Width <= 0)
                return;
			
            // When CommandManager.LoadingLayout is true, the X is applied as given, with no clamping and no
            // width change.
            if (CommandManager != null && CommandManager.LoadingLayout)
            {
                base.Location = new Point(locationX, Location.Y);
                return;
            }
            // A negative X cuts the width by the overflow. For example, Width 100 at Location.X 10
            // moved to -30 gives 100 + (10 - 30) = 80, which is then clamped to the range from
            // MinimumLength to LengthMax.
            if (locationX < 0)
            {
                int w = Width + (Location.X + locationX);

                if (w > LengthMax)
                    w = LengthMax;

                if (w < MinimumLength)
                    w = MinimumLength;

                this.Width = w;
                // A bar already at X 0 only shrinks, since it cannot move further left.
                if (Location.X == 0)
                    return;
            }

            // The upper bound CurrentRow.d(this) is used only when it is not below the lower bound
            // CurrentRow.a(this), so the lower bound wins when the two cross.
            int left = CurrentRow.a(this);
            if (locationX < left)
                locationX = left;
            else
            {
                int right = CurrentRow.d(this);
                if (locationX > right && right >= left)
                    locationX = right;
            }
            // Despite its name, newWidth holds the horizontal shift. For example, a move from 120
            // to 100 gives -20. When aaz is true the shift is reported as 0.
            int newWidth = locationX - Location.X;
            if (aaz)
                newWidth = 0;
            // A move to the left grows the bar by the size of the shift, when abi is false and
            // CurrentRow.h() is true. For example, Width 80 and a shift of -15 give 95, capped at aba,
            // which backs LengthMax. The new width is applied only if the right edge stays within
            // CurrentRow.ayc.Right.
            if (newWidth < 0)
            {
                int newRelWidth = 0;
                if (!abi && CurrentRow.h())
                {
                    newRelWidth = Width - newWidth;
                    if (newRelWidth > LengthMax)
                        newRelWidth = aba;
                    if (newRelWidth < MinimumLength)
                        newRelWidth = MinimumLength;
                    if (locationX + newRelWidth <= CurrentRow.ayc.Right && Width != newRelWidth)
                    {
                        this.Width = newRelWidth;
                        if (CurrentRow != null)
                            CurrentRow.cyz();
                    }
                }
            }
            // If the bar would run past CurrentRow.e(this), its width becomes the larger of CurrentRow.f(this)
            // and the space that is left. For example, with e = 300 and X = 250, the width becomes
            // 50 unless f gives more, with MinimumLength as a floor.
            int availWidth = CurrentRow.e(this);
            if (locationX + Width > availWidth)
            {
                int newAbsWidth = 0;
                if (CurrentRow.f(this) > availWidth - locationX)
                    newAbsWidth = CurrentRow.f(this);
                else
                    newAbsWidth = availWidth - locationX;
                if (newAbsWidth < MinimumLength)
                    newAbsWidth = MinimumLength;
                if (Width != newAbsWidth)
                {
                    Width = newAbsWidth;
                    if (CurrentRow != null)
                        CurrentRow.cyz();
                }
            }
            // The width is settled before the position is set, and CurrentRow.cyz() has already run after
            // each width change, so the final position is applied to a bar of its final size.
            base.Location = new Point(locationX, Location.Y);
			
            // CurrentRow receives the shift, not the new X.
            CurrentRow.a(this, newWidth);
        }

        /// <summary>
        /// The same as SetLocationX along Y and Height, with bounds from CurrentRow.b(this) and
        /// CurrentRow.c(this) and the bottom limit from CurrentRow.ayc.Bottom.
        /// </summary>
        internal void SetLocationY(int locationY)
        {
            if (CurrentRow == null || this.a() || CurrentRow.ayc.Height <= 0)
                return;

            if (CommandManager != null && CommandManager.LoadingLayout)
            {
                base.Location = new Point(Location.X, locationY);
                return;
            }
            if (locationY < 0)
            {
                int h = Height + (Location.Y + locationY);
                if (h > LengthMax)
                    h = LengthMax;

                if (h < MinimumLength)
                    h = MinimumLength;
                this.Height = h;
                if (Location.Y == 0)
                    return;
            }

            // The upper bound CurrentRow.c(this) is used only when it is not below the lower bound
            // CurrentRow.b(this), so the lower bound wins when the two cross.
            int left = CurrentRow.b(this);
            if (locationY < left)
                locationY = left;
            else
            {
                int right = CurrentRow.c(this);
                if (locationY > right && right >= left)
                    locationY = right;
            }
            // newHeight holds the vertical shift and is reported to CurrentRow.b(this, newHeight) at the
            // end. It is 0 when aaz is true.
            int newHeight = locationY - Location.Y;
            if (aaz)
                newHeight = 0;
            if (newHeight < 0)
            {
                int newRelHeight = 0;
                if (!abi && CurrentRow.h())
                {
                    newRelHeight = Height - newHeight;
                    if (newRelHeight > LengthMax)
                        newRelHeight = aba;
                    if (newRelHeight < MinimumLength)
                        newRelHeight = MinimumLength;
                    if (locationY + newRelHeight <= CurrentRow.ayc.Bottom && Height != newRelHeight)
                    {
                        Height = newRelHeight;
                        if (CurrentRow != null)
                            CurrentRow.cyz();
                    }
                }
            }
            int availHeight = CurrentRow.e(this);
            if (locationY + Height > availHeight)
            {
                int newAbsHeight = 0;
                if (CurrentRow.f(this) > availHeight - locationY)
                    newAbsHeight = CurrentRow.f(this);
                else
                    newAbsHeight = availHeight - locationY;
                if (newAbsHeight < MinimumLength)
                    newAbsHeight = MinimumLength;
                if (Height != newAbsHeight)
                {
                    Height = newAbsHeight;
                    if (CurrentRow != null)
                        CurrentRow.cyz();
                }
            }

            base.Location = new Point(Location.X, locationY);
            CurrentRow.b(this, newHeight);
        }
        /// <summary>
        /// Upper bound on the bar's length, used by the negative-position and grow branches of
        /// SetLocationX and SetLocationY. A change calls CurrentRow.cyz() when dockedRow is not null.
        /// </summary>
        internal int LengthMax
        {
            get
            {
                return aba;
            }
            set
            {
                if (aba != value)
                {
                    aba = value;
                    if (dockedRow != null)
                        CurrentRow.cyz();
                }
            }
        }
        #endregion

        #region Align Commands
        /// <summary>
        /// Centres each item across the bar's height and moves its inner rectangles by the same
        /// offset. It works over a copied list, so changes to items during the pass do not affect
        /// which items are visited.
        /// </summary>
        internal static void VerticallyAlignItemsInRow(int barHeight, ICollection items, TextAlign alignText)
        {
            List<CommandItem> itemList = new List<CommandItem>();
            foreach (CommandItem item in items)
            {
                itemList.Add(item);
            }
            foreach (CommandItem item in itemList)
            {
                // An item whose cdo.ag() is true is stretched to barHeight - 2 before centring,
                // which leaves it a 1-pixel offset.
                if (item.Command != null && item.Command.ag())
                    item.Bounds.Height = barHeight - 2;
                // Integer division rounds the offset down. For example, barHeight 26 and item
                // height 21 give (26 - 21) / 2 = 2.
                int deltaY = ((barHeight - item.Bounds.Height) / 2);
                item.Bounds.Y += deltaY;
                //Align Standard controls
                if (item.HostsControl)
                {
                    // For an item with HostsControl set, the hosted control is placed 2 pixels from the
                    // item's right edge and centred vertically in it. deltaY then takes the
                    // control's absolute top, and that value is what the later rectangles are
                    // shifted by.
                    System.Windows.Forms.Control control = item.Command.Control;
                    int deltaX = item.Bounds.X + (item.Bounds.Width - control.Width - 2);
                    int deltaYControl = item.Bounds.Y + (item.Bounds.Height - control.Height) / 2;
                    Rectangle controlBounds = new Rectangle(deltaX, deltaYControl, control.Width, control.Height);
                    control.Bounds = controlBounds;
                    deltaY = deltaYControl;
                }
                // Empty rectangles are left alone, so an item without a split part, image or text
                // keeps a zero rectangle for it.
                Size tempSize = item.TextBoxRectangle.Size;
                if (!tempSize.IsEmpty)
                    item.TextBoxRectangle.Y += deltaY;

                Size imageSize = item.ImageBounds.Size;
                if (!imageSize.IsEmpty)
                    item.ImageBounds.Y += deltaY;
                //Align texts
                if (!item.TextBounds.Size.IsEmpty)
                    item.TextBounds.Y += deltaY;
            }

        }
        /// <summary>
        /// The horizontal counterpart of VerticallyAlignItemsInRow, used for bars that stack along
        /// Y. It centres each item across barWidth and stretches ag() items to barWidth - 2; hosted
        /// controls are not moved.
        /// </summary>
        private void HorizontallyAlignItemsInRow(int barWidth, ICollection items, TextAlign alignText)
        {
            foreach (CommandItem item in items)
            {
                if (item.Command != null && item.Command.ag())
                    item.Bounds.Width = barWidth - 2;
                // For example, barWidth 26 and item width 23 give an offset of (26 - 23) / 2 = 1.
                int deltaX = ((barWidth - item.Bounds.Width) / 2);
                item.Bounds.X += deltaX;
                Size tempSize = item.TextBoxRectangle.Size;
                if (!tempSize.IsEmpty)
                    item.TextBoxRectangle.X += deltaX;

                Size imageSize = item.ImageBounds.Size;
                if (!imageSize.IsEmpty)
                    item.ImageBounds.X += deltaX;
                //Align texts
                if (!item.TextBounds.Size.IsEmpty)
                    item.TextBounds.X += deltaX;
            }
        }
        #endregion

        #region UICommand Location Calculations

        /// <summary>
        /// Builds the item rectangle cdl and the image and text rectangles cdi and cdj from the
        /// measured sizes, for layout along Y. A non-empty image gets 4 pixels of padding each way,
        /// and the cell gets 2 more.
        /// </summary>
        private void CalculateButtonBounds(Internal.CommandItem rowItem, int startX, int startY, Size imageSize, Size textSize)
        {
            UICommand command = rowItem.Command;
            TextImageRelation textImageRelation = command.L();

            // DefaultValue is resolved from InheritedTextAlign: Underneath means the image is above the text, and
            // anything else means the image is before the text.
            if (textImageRelation == TextImageRelation.Default)
            {
                if (InheritedTextAlign == Janus.Windows.UI.CommandBars.TextAlign.Underneath)
                    textImageRelation = TextImageRelation.ImageAboveText;
                else
                    textImageRelation = TextImageRelation.ImageBeforeText;
            }
            if (!imageSize.IsEmpty)
                imageSize = new Size(imageSize.Width + 4, imageSize.Height + 4);

            // Each dimension of the cell is the larger of the padded image and the text, plus 2.
            // For example, a 16x16 image becomes 20x20, and with text of 40x15 the cell is 42 by
            // 22.
            int itemWidth = imageSize.Width;
            int itemHeight = imageSize.Height;
            if (textSize.Height > itemHeight)
                itemHeight = textSize.Height;
            if (textSize.Width > itemWidth)
                itemWidth = textSize.Width;
            itemWidth += 2;
            itemHeight += 2;
            // Overlay gives all three rectangles the full cell. The other cases split the cell by
            // the image and text sizes, either stacked or side by side, and stacked cells take
            // image height plus text height.
            switch (textImageRelation)
            {
                case TextImageRelation.Overlay:
                    rowItem.Bounds = new Rectangle(startX, startY, itemWidth, itemHeight);
                    rowItem.ImageBounds = new Rectangle(startX, startY, itemWidth, itemHeight);
                    rowItem.TextBounds = new Rectangle(startX, startY, itemWidth, itemHeight);
                    break;
                case TextImageRelation.ImageAboveText:
                    rowItem.TextBounds = new Rectangle(startX, startY + imageSize.Height, itemWidth, textSize.Height);
                    rowItem.ImageBounds = new Rectangle(startX, startY, itemWidth, imageSize.Height);
                    rowItem.Bounds = new Rectangle(startX, startY, itemWidth, imageSize.Height + textSize.Height);
                    break;
                // With the example sizes, cdi is 42x20 at startY, cdj starts 2 pixels inside the
                // image at startY + 18, and cdl is 42 by 35.
                case TextImageRelation.ImageBeforeText:
                    rowItem.ImageBounds = new Rectangle(startX, startY, itemWidth, imageSize.Height);
                    if (!imageSize.IsEmpty)
                        rowItem.TextBounds = new Rectangle(startX, startY + imageSize.Height - 2, itemWidth, textSize.Height);
                    else
                        rowItem.TextBounds = new Rectangle(startX, startY, itemWidth, textSize.Height);
                    rowItem.Bounds = new Rectangle(startX, startY, itemWidth, imageSize.Height + textSize.Height);
                    break;
                case TextImageRelation.TextAboveImage:
                    rowItem.TextBounds = new Rectangle(startX, startY, textSize.Width, itemHeight);
                    rowItem.ImageBounds = new Rectangle(startX + textSize.Width, startY, imageSize.Width, itemHeight);
                    rowItem.Bounds = new Rectangle(startX, startY, imageSize.Width + textSize.Width, itemHeight);
                    break;
                case TextImageRelation.TextBeforeImage:
                    rowItem.TextBounds = new Rectangle(startX, startY, itemWidth, textSize.Height);
                    rowItem.ImageBounds = new Rectangle(startX, startY + textSize.Height, itemWidth, imageSize.Height);
                    rowItem.Bounds = new Rectangle(startX, startY, itemWidth, imageSize.Height + textSize.Height);
                    break;
            }
            // The image size without the padding is passed on to a(rowItem, command.N(), ...), and
            // only when there is an image.
            if (!imageSize.IsEmpty)
                this.a(rowItem, command.N(), new Size(imageSize.Width - 4, imageSize.Height - 4));

        }

        /// <summary>
        /// The counterpart of CalculateButtonBounds for layout along X. The image padding is 7 by 4
        /// and the cell padding is 3 by 2, and ImageBeforeText places the text to the right of the
        /// image, not below it.
        /// </summary>
        private void CalculateButtonBounds2(Internal.CommandItem rowItem, int startX, int startY, Size imageSize, Size textSize)
        {
            UICommand command = rowItem.Command;
            TextImageRelation textImageRelation = command.L();

            if (textImageRelation == TextImageRelation.Default)
            {
                if (InheritedTextAlign == Janus.Windows.UI.CommandBars.TextAlign.Underneath)
                    textImageRelation = TextImageRelation.ImageAboveText;
                else
                    textImageRelation = TextImageRelation.ImageBeforeText;
            }
            // For example, a 16x16 image becomes 23x20. With text of 40x19 the cell is 43 by 22,
            // and ImageBeforeText gives cdi 23x22, cdj 40 wide starting at x + 21, and cdl 63 by
            // 22.
            if (!imageSize.IsEmpty)
            {
                imageSize = new Size(imageSize.Width + 7, imageSize.Height + 4);
            }
            int itemWidth = imageSize.Width;
            int itemHeight = imageSize.Height;
            if (textSize.Height > itemHeight)
                itemHeight = textSize.Height;
            if (textSize.Width > itemWidth)
                itemWidth = textSize.Width;
            itemWidth += 3;
            itemHeight += 2;
            switch (textImageRelation)
            {
                case TextImageRelation.Overlay:
                    rowItem.Bounds = new Rectangle(startX, startY, itemWidth, itemHeight);
                    rowItem.ImageBounds = new Rectangle(startX, startY, itemWidth, itemHeight);
                    rowItem.TextBounds = new Rectangle(startX, startY, itemWidth, itemHeight);
                    break;
                case TextImageRelation.ImageAboveText:
                    rowItem.TextBounds = new Rectangle(startX, startY + imageSize.Height, itemWidth, textSize.Height);
                    rowItem.ImageBounds = new Rectangle(startX, startY, itemWidth, imageSize.Height);
                    rowItem.Bounds = new Rectangle(startX, startY, itemWidth, imageSize.Height + textSize.Height);
                    break;
                case TextImageRelation.ImageBeforeText:
                    rowItem.ImageBounds = new Rectangle(startX, startY, imageSize.Width, itemHeight);
                    if (!imageSize.IsEmpty)
                        rowItem.TextBounds = new Rectangle(startX + imageSize.Width - 2, startY, textSize.Width, itemHeight);
                    else
                        rowItem.TextBounds = new Rectangle(startX, startY, textSize.Width, itemHeight);
                    rowItem.Bounds = new Rectangle(startX, startY, imageSize.Width + textSize.Width, itemHeight);
                    break;
                case TextImageRelation.TextAboveImage:
                    rowItem.TextBounds = new Rectangle(startX, startY, itemWidth, textSize.Height);
                    rowItem.ImageBounds = new Rectangle(startX, startY + textSize.Height, itemWidth, imageSize.Height);
                    rowItem.Bounds = new Rectangle(startX, startY, itemWidth, imageSize.Height + textSize.Height);
                    break;
                case TextImageRelation.TextBeforeImage:
                    rowItem.TextBounds = new Rectangle(startX, startY, textSize.Width, itemHeight);
                    rowItem.ImageBounds = new Rectangle(startX + textSize.Width, startY, imageSize.Width, itemHeight);
                    rowItem.Bounds = new Rectangle(startX, startY, imageSize.Width + textSize.Width, itemHeight);
                    break;
            }
            if (!imageSize.IsEmpty)
                this.a(rowItem, command.N(), new Size(imageSize.Width - 7, imageSize.Height - 4));


        }
        /// <summary>
        /// Runs the full overload with Near alignment. startX is passed for both ref arguments, so
        /// the caller's horizAlignStart is the start on either path.
        /// </summary>
        internal Size CalculateCommandBounds(Graphics g, Internal.CommandItem item, int horizAlignStart, int vertAlignStart, TextFormat textSize, UIFormatStyle formatStyle)
        {
            int startX = horizAlignStart;
            return CalculateCommandBounds(g, item, ref startX, ref startX, vertAlignStart, CommandAlignment.Near, textSize, formatStyle);
        }
        /// <summary>
        /// Measures one command for layout along Y. It fills the item's rectangles, returns the
        /// cell size, and moves the running start: forward by the item's height for Near alignment,
        /// or backward for Far.
        /// </summary>
        internal Size CalculateCommandBounds(Graphics g, Internal.CommandItem item, ref int startX, ref int startY, int maxSize, CommandAlignment align, TextFormat textSize, UIFormatStyle formatStyle)
        {
            UICommand command = item.Command;
            CommandStyle commandStyle = GetStyle(command);
            // With Near alignment the cell starts at startX; with Far it starts at startY.
            bool isForward = align == CommandAlignment.Near;
            int vertAlignStart = startX;
            if (!isForward)
                vertAlignStart = startY;
            // When command.ag() is true, b(false) is called on the item and the item becomes a
            // 0-wide, 6-high cell, with no measuring and no minimum size.
            if (command.ag())
            {
                item.b(false);
                item.Bounds = new Rectangle(maxSize, vertAlignStart, 0, 6);
            }
            else
            {
                //Get text
                Size imageSize = Size.Empty;
                Size stringSize = Size.Empty;
                // Image size is measured only when the resolved style is not Text. When p() is
                // null, the image from GetCommandImage(command) is stored in cdh, and the size is measured only
                // if that image exists.
                if (commandStyle != CommandStyle.Text)
                {
                    if (command.p() != null)
                    {
                        imageSize = GetImageSize(C(), command);
                    }
                    else
                    {
                        Image Image = GetCommandImage(command);
                        if (Image != null)
                        {
                            item.cdh = Image;
                            imageSize = GetImageSize(C(), command);
                        }
                    }
                }
                // Text is measured only when the style is not Image and o() is not empty. On a
                // Menu bar, text-only items get 6 pixels more height, and every measured text gets
                // 1 more height and 4 more width.
                if (commandStyle != CommandStyle.Image && command.o().Length > 0)
                {
                    Font textFont = formatStyle.czp(Font);
                    stringSize = textSize.a(g, command.o(), textFont, 0).ToSize();
                    if (commandBarType == Janus.Windows.UI.CommandBars.CommandBarType.Menu)
                    {
                        if (commandStyle == CommandStyle.Text || (imageSize.IsEmpty && commandStyle == CommandStyle.TextImage))
                            stringSize.Height += 6;
                    }
                    //Fixed issue of Text being hidden in commands with 
                    //ImageAlignment = ImageToLeft when CommandStyle is 
                    //FormattingImage on 2K systems
                    stringSize.Height += 1;
                    stringSize.Width += 4;
                }
                // maxSize is used as the cell's X, which puts all cells of a vertical bar in the
                // same column.
                CalculateButtonBounds(item, maxSize, vertAlignStart, imageSize, stringSize);
            }
            int itemWidth = item.Bounds.Width;
            int itemHeight = item.Bounds.Height;
            // Every cell except those with ag() true is at least 20 by 20, or 20 by 19 when t() is
            // true and w() is false.
            if (!command.ag())
            {
                int minWidth = 20;
                int minHeight = 20;
                if (t() && !w())
                    minHeight = 19;
                if (itemWidth < minWidth)
                    itemWidth = minWidth;
                if (itemHeight < minHeight)
                    itemHeight = minHeight;
            }
            // A split-button parent on a CommandBar-type bar gets a drop-down part cds added after
            // the cell: 14 pixels wide when yx is true and w() is false, otherwise 11, and the
            // width grows by the same amount.
            if (command.IsParent && commandBarType == Janus.Windows.UI.CommandBars.CommandBarType.ToolBar && command.GetDropDownButtonStyle() == DropDownButtonStyle.SplitButton)
            {
                if (yx && !w())
                {
                    item.TextBoxRectangle = new Rectangle(maxSize + itemWidth, vertAlignStart, 14, itemHeight);
                    itemWidth += 14;
                }
                else
                {
                    item.TextBoxRectangle = new Rectangle(maxSize + itemWidth, vertAlignStart, 11, itemHeight);
                    itemWidth += 11;
                }
            }
            // When command.Size is not empty, it replaces the computed width and height,
            // including any split-button width.
            Size commandSize = command.Size;
            if (!commandSize.IsEmpty)
            {
                Size size = command.Size;
                itemWidth = size.Width;
                itemHeight = command.Size.Height;
            }
            item.Bounds = new Rectangle(item.Bounds.X, item.Bounds.Y, itemWidth, itemHeight);
            // Near alignment advances startX by the item's height.
            if (isForward)
                startX = startX + itemHeight;
            else
            {
                // Far alignment builds from the end. For example, with startY 200 and height 22,
                // startY becomes 178 and every non-empty rectangle moves up 22, so the item ends
                // at the old start.
                startY = startY - itemHeight;
                item.Bounds.Y -= itemHeight;
                if (!item.TextBounds.IsEmpty)
                    item.TextBounds.Y -= itemHeight;
                if (!item.ImageBounds.IsEmpty)
                    item.ImageBounds.Y -= itemHeight;
                if (!item.TextBoxRectangle.IsEmpty)
                    item.TextBoxRectangle.Y -= itemHeight;
            }
            return new Size(itemWidth, itemHeight);
        }


        /// <summary>
        /// Runs CalculateCommandBounds2 with Near alignment, starting at horizAlignStart on either
        /// path.
        /// </summary>
        internal Size CalculateCommandBounds2(Graphics g, Internal.CommandItem item, int horizAlignStart, int vertAlignStart, TextFormat textSize, UIFormatStyle formatStyle)
        {
            int startX = horizAlignStart;
            return this.CalculateCommandBounds2(g, item, ref startX, ref startX, vertAlignStart, CommandAlignment.Near, textSize, formatStyle);
        }

        /// <summary>
        /// Measures one command for layout along X. It works like CalculateCommandBounds with width
        /// and height swapped, uses a minimum of 19 by 19, and also sizes a hosted control.
        /// </summary>
        internal Size CalculateCommandBounds2(Graphics g, Internal.CommandItem item, ref int startX, ref int startY, int maxSize, CommandAlignment align, TextFormat textSize, UIFormatStyle formatStyle)
        {
            UICommand command = item.Command;
            CommandStyle commandStyle = GetStyle(command);
            bool isForward = align == CommandAlignment.Near;
            int horizAlignStart = startX;
            if (!isForward)
                horizAlignStart = startY;
            if (command.ag())
            {
                item.b(false);
                item.Bounds = new Rectangle(horizAlignStart, maxSize, 6, 0);
            }
            else
            {
                //Get text
                Size imageSize = Size.Empty;
                Size stringSize = Size.Empty;
                // For a command that hosts a control, image and text are measured only when it shows its text
                // in containers, so by default the cell holds just the control.
                if (!command.Y() || command.RuntimeShowTextInContainers)
                {
                    if (commandStyle != CommandStyle.Text)
                    {
                        if (command.p() != null)
                        {
                            imageSize = GetImageSize(C(), command);
                        }
                        else
                        {
                            Image Image = GetCommandImage(command);
                            if (Image != null)
                            {
                                item.cdh = Image;
                                imageSize = GetImageSize(C(), command);
                            }
                        }
                    }
                    if (commandStyle != CommandStyle.Image && command.o().Length > 0)
                    {
                        Font textFont = formatStyle.czp(Font);
                        stringSize = textSize.a(g, command.o(), textFont, 0).ToSize();
                        if (commandBarType == Janus.Windows.UI.CommandBars.CommandBarType.Menu)
                        {
                            if (commandStyle == CommandStyle.Text || (imageSize.IsEmpty && commandStyle == CommandStyle.TextImage))
                                stringSize.Width += 5;
                        }
                        //Fixed issue of Text being hidden in commands with 
                        //ImageAlignment = ImageToLeft when CommandStyle is 
                        //FormattingImage on 2K systems
                        stringSize.Width += 4;
                        stringSize.Height += 4;
                    }
                    this.CalculateButtonBounds2(item, horizAlignStart, maxSize, imageSize, stringSize);
                }
            }

            int itemWidth = item.Bounds.Width;
            int itemHeight = item.Bounds.Height;
            // A command whose Y() is true is marked with HostsControl = true, which tells
            // VerticallyAlignItemsInRow to position its control. The control's width is added to
            // the cell, plus 2 when no image or text took any width.
            if (command.Y())
            {
                item.HostsControl = true;
                this.a(g, command.Control);
                if (itemWidth == 0)
                    itemWidth += command.Control.Width + 2;
                else
                    itemWidth += command.Control.Width;

                // The cell is at least the control's height plus 2. For example, a 21-high control
                // makes a 23-high cell even if the text needs less.
                int controlHeight = command.Control.Height + 2;
                if (controlHeight > itemHeight)
                    itemHeight = controlHeight;
                item.Bounds = new Rectangle(horizAlignStart, maxSize, itemWidth, itemHeight);
            }
            if (!command.ag())
            {
                int minWidth = 19;
                int minHeight = 19;
                if (t() && !w())
                    minHeight = 19;
                if (itemWidth < minWidth)
                    itemWidth = minWidth;
                if (itemHeight < minHeight)
                    itemHeight = minHeight;
            }
            if (command.IsParent && commandBarType == Janus.Windows.UI.CommandBars.CommandBarType.ToolBar && command.GetDropDownButtonStyle() == DropDownButtonStyle.SplitButton)
            {
                if (yx && !w())
                {
                    item.TextBoxRectangle = new Rectangle(horizAlignStart + itemWidth, maxSize, 14, itemHeight);
                    itemWidth += 14;
                }
                else
                {
                    item.TextBoxRectangle = new Rectangle(horizAlignStart + itemWidth, maxSize, 11, itemHeight);
                    itemWidth += 11;
                }
            }
            Size commandSize = command.Size;
            if (!commandSize.IsEmpty)
            {
                Size size = command.Size;
                itemWidth = size.Width;
                itemHeight = command.Size.Height;
            }
            item.Bounds = new Rectangle(item.Bounds.X, item.Bounds.Y, itemWidth, itemHeight);
            // Near alignment advances startX by the width. Far alignment lowers startY by the
            // width and moves every non-empty rectangle left by the same amount.
            if (isForward)
                startX = startX + itemWidth;
            else
            {
                startY = startY - itemWidth;
                item.Bounds.X -= itemWidth;
                if (!item.TextBounds.IsEmpty)
                    item.TextBounds.X -= itemWidth;
                if (!item.ImageBounds.IsEmpty)
                    item.ImageBounds.X -= itemWidth;
                if (!item.TextBoxRectangle.IsEmpty)
                    item.TextBoxRectangle.X -= itemWidth;
            }
            return new Size(itemWidth, itemHeight);
        }

        /// <summary>
        /// Builds a format style by copying stateStyles.FormatStyle and merging at most one
        /// state-specific style through a(). The first matching test wins, and a disabled bar
        /// always uses the disabled style.
        /// </summary>
        internal UIFormatStyle GetFormatStyle(UIStateStyles stateStyles, bool hottrack, bool pressed, bool isSelected, bool isPopup)
        {
            if (!Enabled)
                isSelected = false;
            UIFormatStyle formatStyle = new UIFormatStyle(stateStyles.FormatStyle);
            // The order of the tests matters: a pressed and hot item in a popup gets
            // PressedFormatStyle, while a pressed item outside a popup gets SelectedFormatStyle
            // even when it is also hot.
            if (!isSelected)
                formatStyle = formatStyle.a(stateStyles.DisabledFormatStyle);
            else if (pressed && hottrack && isPopup)
                formatStyle = formatStyle.a(stateStyles.PressedFormatStyle);
            else if (pressed)
                formatStyle = formatStyle.a(stateStyles.SelectedFormatStyle);
            else if (hottrack)
                formatStyle = formatStyle.a(stateStyles.HotFormatStyle);

            // An empty ForeColor left after the merge falls back to l().
            if (formatStyle.ForeColor.IsEmpty)
                formatStyle.ForeColor = l();

            return formatStyle;
        }
        #endregion

        #region Resolve Inheritance
        /// <summary>
        /// Resolves the command style in order, taking the first value that is not Inherit: the
        /// command's isHorizontal, the bar's zy, then commandManager.CommandsStyle. If all three are Inherit, Menu bars
        /// use Text and other bars use TextImage.
        /// </summary>
        private CommandStyle GetStyle(UICommand cmd)
        {
            if (cmd.RuntimeCommandStyle != CommandStyle.Default)
                return cmd.RuntimeCommandStyle;

            if (zy != CommandStyle.Default)
                return zy;

            if (commandManager.CommandsStyle != CommandStyle.Default)
                return commandManager.CommandsStyle;

            if (this.commandBarType == Janus.Windows.UI.CommandBars.CommandBarType.Menu)
                return CommandStyle.Text;
            else
                return CommandStyle.TextImage;
        }
        #endregion
        #region Context Menu Support

        /// <summary>
        /// Layers popup settings: the manager's settings for InheritsVisualStyle (or a new UIPopupSettings when
        /// there is no manager), then this bar's PopupSettings and CommandsStateStyles, then the
        /// command's ad() and StateStyles. Later layers are merged over earlier ones through a().
        /// </summary>
        internal UIPopupSettings GetPopupSettings(UICommand cmd)
        {
            UIPopupSettings popupSettings = null;

            if (CommandManager != null)
                popupSettings = CommandManager.a(InheritsVisualStyle);
            else
                popupSettings = new UIPopupSettings();

            popupSettings = popupSettings.Combine(this.PopupSettings, this.CommandsStateStyles);
            popupSettings = popupSettings.Combine(cmd.RuntimePopupSettings, cmd.StateStyles);

            if (popupSettings.StateStyles.FormatStyle.ForeColor.IsEmpty)
                popupSettings.StateStyles.FormatStyle.ForeColor = l();
            return popupSettings;
        }
        /// <summary>
        /// Without a CommandManager, the result is a copy of this bar's CommandsStateStyles.
        /// Otherwise the manager's styles for InheritsVisualStyle are merged with this bar's CommandsStateStyles.
        /// </summary>
        internal UIStateStyles GetStateStyles()
        {
            if (CommandManager == null)
                return new UIStateStyles(CommandsStateStyles);
            UIStateStyles stateStyles = CommandManager.b(InheritsVisualStyle);

            stateStyles = stateStyles.a(this.CommandsStateStyles);

            // Only Menu bars get the colour override. A Default scheme is first resolved through
            // JNSCB.a from VisualStyleManager.DefaultOffice2007ColorScheme.
            if (this.commandBarType == Janus.Windows.UI.CommandBars.CommandBarType.Menu)
            {
                Office2007ColorScheme color2007 = InheritsOffice2007ColorScheme;
                if (color2007 == Office2007ColorScheme.Default)
                    color2007 = JNSCB.a(Janus.Windows.Common.VisualStyleManager.DefaultOffice2007ColorScheme);
                // With the Black scheme under the Office2007 style, normal text becomes white, and
                // hot, selected and pressed text becomes black. These set colours replace any
                // colours merged above.
                if (color2007 == Office2007ColorScheme.Black && InheritsVisualStyle == Janus.Windows.UI.VisualStyle.Office2007)
                {
                    stateStyles.FormatStyle.ForeColor = Color.White;
                    stateStyles.HotFormatStyle.ForeColor = Color.Black;
                    stateStyles.SelectedFormatStyle.ForeColor = Color.Black;
                    stateStyles.PressedFormatStyle.ForeColor = Color.Black;
                }
            }

            return stateStyles;
        }
        #endregion

        #region Layout Commands
        /// <summary>
        /// Runs LayoutCommands without forcing flat buttons.
        /// </summary>
        internal void Layout()
        {
            LayoutCommands(false);
        }
        /// <summary>
        /// Performs the commands layout.
        /// </summary>
        internal void LayoutCommands(bool forceFlatButtons)
        {
            // Returns without any layout until the window handle exists and commandManager is set, so calls
            // made earlier have no effect and layout has to be run again later.
            if (!IsHandleCreated || commandManager == null)
                return;

            Graphics g = CreateGraphics();
            TextFormat textSize = av();
            UIStateStyles stateStyles = GetStateStyles();

            // The measuring pass b(...) gets the Graphics and the textSize object from av().
            // textSize.cyt() is called after it, and the Graphics is disposed at the end.
            b(g, textSize, stateStyles, forceFlatButtons);
            textSize.cyt();

            g.Dispose();
            g = null;
        }
        #endregion
    }

}
