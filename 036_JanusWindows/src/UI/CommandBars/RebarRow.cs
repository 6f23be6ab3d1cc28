/*
 * Lays out the command bars docked in one row of a rebar, working on X and widths when horizontal
 * and on Y and heights otherwise. The row keeps its Bounds and barsLength, the summed full lengths
 * of its visible bars, and from those decides whether it is full, the range of starts a bar may
 * take, how much a bar may grow, and how bars shrink or grow when SetBounds changes the row's
 * size. When the bars' minimum lengths no longer fit, the last bar is pushed into a chained next
 * row created on demand, and bars are pulled back once room returns. Bar Resize and VisibleChanged
 * events, hooked in OnBarAdded and unhooked in OnBarRemoved, lead back into AdjustBar and the
 * rewrapping. The flags movingBars, layoutEnabled, pushEnabled and arranging hold off those
 * handlers while the row itself moves or resizes bars.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// The row is the owner handed to the bar collection it creates, and the explicit IRebarOwner
    /// members below answer that role; only UpdateBarsLength writes barsLength, so code that
    /// changes bar sizes calls it before reading IsFull.
    /// </summary>
    internal class RebarRow : IRebarOwner
    {
        /// <summary>
        /// Row this one overflows from; set only when PushLastBarToNextRow creates this row, and
        /// null for rows the rebar keeps in its n() list, which is why OnBarRemoved takes only
        /// parentless empty rows out of that list.
        /// </summary>
        RebarRow parentRow;
        UIRebar rebar;
        UICommandBarCollection commandBars;
        /// <summary>
        /// Next row in the overflow chain, placed one row thickness further along the cross axis;
        /// SetBounds hands shifted bounds down to it and TotalThickness adds its thickness.
        /// </summary>
        RebarRow nextRow;
        /// <summary>
        /// Summed LengthMax of visible bars, written only by UpdateBarsLength; IsFull, SetBounds
        /// and GetFittingLength read it as it stands, so it reflects bar lengths only as of the
        /// last refresh.
        /// </summary>
        int barsLength;
        int rowIndex;
        /// <summary>
        /// -1 means no index is recorded; OnBarRemoved records the first removed bar's RowIndex
        /// while bars remain, and later removals leave it alone until it is set back to -1.
        /// </summary>
        int savedRowIndex = -1;
        /// <summary>
        /// Chooses the axis of every computation in the row; the constructor overwrites this
        /// default with rebar.jk.
        /// </summary>
        bool horizontal = true;
        /// <summary>
        /// A public field rather than a property, so AdjustBar can assign Bounds.Height or
        /// Bounds.Width in place and ayc can hand out a reference; such writes skip SetBounds and
        /// its pass to the next row.
        /// </summary>
        public Rectangle Bounds = Rectangle.Empty;
        /// <summary>
        /// Raised while bars move between rows: OnBarResize then skips AdjustBar, and OnBarRemoved
        /// skips the parent rewrap, rebar.u() and UpdateRowWrapping.
        /// </summary>
        bool movingBars;
        /// <summary>
        /// Guards ArrangeBars against re-entry while it moves bars; ConstrainLocation also passes
        /// locations through unchanged while it is set.
        /// </summary>
        bool arranging;
        /// <summary>
        /// Row-local customizing state, ORed with the command manager's state in IsCustomizing and
        /// read or written through ayd.
        /// </summary>
        internal bool customizing;
        /// <summary>
        /// Cleared while the row resizes or pushes bars itself; LayoutEnabled then reads false, so
        /// AdjustBar returns at once and BarsFillRow reports true.
        /// </summary>
        bool layoutEnabled = true;
        /// <summary>
        /// Cleared by ResetBarPositions while it places bars one after another, so the Push methods
        /// return without touching neighbours.
        /// </summary>
        bool pushEnabled = true;

        /// <summary>
        /// rowOwner becomes parentRow; an overflow row receives the pushing row here together with
        /// that row's index, so a chain built by pushing starts out sharing one rowIndex.
        /// </summary>
        internal RebarRow(UIRebar rebar, int rowIndex, RebarRow rowOwner)
        {
            this.rebar = rebar;
            this.horizontal = rebar.jk;
            this.commandBars = new UICommandBarCollection(this);
            this.rowIndex = rowIndex;
            this.parentRow = rowOwner;
        }

        internal bool HasParentRow
        {
            get
            {
                return !(this.parentRow == null);
            }
        }

        public UICommandBarCollection CommandBars
        {
            get
            {
                return this.commandBars;
            }
        }

        /// <summary>
        /// Lowest start a bar may take on a horizontal row. Bars that precede it count toward the
        /// result: on a row that is not full they count at LengthMax, so the bar must clear them at
        /// full length; on a full row a u() bar gets 0, predecessors count at MinimumLength because
        /// they may be squeezed, and the result is raised to Bounds.Right minus the followers'
        /// LengthMax and the bar's own. Example: Right 300, predecessor minimums 40+30 = 70,
        /// followers 100, bar 120: 300-100-120 = 80 beats 70, so 80.
        /// </summary>
        internal int GetMinimumLeft(UICommandBar bar)
        {
            int result = 0;
            if (!this.IsFull)
            {
                foreach (UICommandBar other in this.commandBars)
                {
                    if (other.Visible && other != bar)
                    {
                        // A bar precedes this one if its ai().X is smaller; ties fall to
                        // Location.X and then to g(). GetMinimumTop uses the same test on Y, while
                        // GetMaximumLeft and GetMaximumTop compare Location the other way.
                        if (other.ai().X < bar.ai().X || (other.ai().X == bar.ai().X && (other.Location.X < bar.Location.X || (other.Location.X == bar.Location.X && other.g() < bar.g()))))
                        {
                            result += other.LengthMax;
                        }
                    }
                }
            }
            else
            {
                if (bar.u())
                {
                    return 0;
                }
                result = 0;
                int followingLength = 0;
                foreach (UICommandBar other in this.commandBars)
                {
                    if (other.Visible && other != bar)
                    {
                        if (other.ai().X < bar.ai().X || (other.ai().X == bar.ai().X && (other.Location.X < bar.Location.X || (other.Location.X == bar.Location.X && other.g() < bar.g()))))
                        {
                            result += other.MinimumLength;
                        }
                        else
                        {
                            followingLength += other.LengthMax;
                        }
                    }
                }
                // Room the followers need at full length, measured back from the row's far edge
                // together with the bar's own LengthMax; the larger of this and the squeezed
                // predecessors wins.
                int fromRight = this.Bounds.Right - followingLength - bar.LengthMax;
                if (fromRight > result)
                {
                    return fromRight;
                }
            }
            return result;
        }

        /// <summary>
        /// Vertical counterpart of GetMinimumLeft on Y, Location.Y and Bounds.Bottom, with the same
        /// precedence test and full-row rule. Example: Bottom 200, predecessor minimums 50,
        /// followers 60, bar 100: 200-60-100 = 40 is below 50, so the result is 50.
        /// </summary>
        internal int GetMinimumTop(UICommandBar bar)
        {
            int result = 0;
            if (!this.IsFull)
            {
                foreach (UICommandBar other in this.commandBars)
                {
                    if (other.Visible && other != bar)
                    {
                        if (other.ai().Y < bar.ai().Y || (other.ai().Y == bar.ai().Y && (other.Location.Y < bar.Location.Y || (other.Location.Y == bar.Location.Y && other.g() < bar.g()))))
                        {
                            result += other.LengthMax;
                        }
                    }
                }
            }
            else
            {
                if (bar.u())
                {
                    return 0;
                }
                result = 0;
                int followingLength = 0;
                foreach (UICommandBar other in this.commandBars)
                {
                    if (other.Visible && other != bar)
                    {
                        if (other.ai().Y < bar.ai().Y || (other.ai().Y == bar.ai().Y && (other.Location.Y < bar.Location.Y || (other.Location.Y == bar.Location.Y && other.g() < bar.g()))))
                        {
                            result += other.MinimumLength;
                        }
                        else
                        {
                            followingLength += other.LengthMax;
                        }
                    }
                }
                int fromBottom = this.Bounds.Bottom - followingLength - bar.LengthMax;
                if (fromBottom > result)
                {
                    return fromBottom;
                }
            }
            return result;
        }

        internal bool AnyBarIsActive()
        {
            foreach (UICommandBar bar in this.CommandBars)
            {
                if (bar.@as())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Acts only on full rows. First, each bar that is not u() and whose LengthMax exceeds the
        /// row's length gets ar(), and the other bars get abj copied from Wrappable. Then, with two
        /// or more bars, each bar that is not fully shown triggers ar() on every bar in the row,
        /// while fully shown bars get abj copied from Wrappable in the order they are visited.
        /// </summary>
        internal void UpdateWrapping()
        {
            if (!this.IsFull)
            {
                return;
            }
            int length = this.Bounds.Width;
            if (!this.horizontal)
            {
                length = this.Bounds.Height;
            }
            foreach (UICommandBar bar in this.CommandBars)
            {
                if (!bar.u() && bar.LengthMax > length)
                {
                    bar.ar();
                }
                else
                {
                    bar.abj = bar.Wrappable;
                }
            }
            if (this.commandBars.Count <= 1)
            {
                return;
            }
            foreach (UICommandBar bar in this.commandBars)
            {
                if (!bar.IsFullShown)
                {
                    foreach (UICommandBar other in this.commandBars)
                    {
                        other.ar();
                    }
                }
                else
                {
                    bar.abj = bar.Wrappable;
                }
            }
        }

        /// <summary>
        /// Handles at most one bar per call and returns true as soon as it has. On a full row, the
        /// first bar that is not u() and is longer than the row gets a(InheritableBoolean.True) and
        /// Z(); failing that, with two or more bars, the first bar not fully shown gets aat set,
        /// its RowIndex assigned back to itself and f(true). Returns false when the row is not full
        /// or no bar qualifies.
        /// </summary>
        internal bool WrapOverflowingBar()
        {
            if (!this.IsFull)
            {
                return false;
            }
            int length = this.Bounds.Width;
            if (!this.horizontal)
            {
                length = this.Bounds.Height;
            }
            foreach (UICommandBar bar in this.CommandBars)
            {
                if (!bar.u() && bar.LengthMax > length)
                {
                    bar.a(InheritableBoolean.True);
                    bar.Z();
                    return true;
                }
            }
            if (this.commandBars.Count > 1)
            {
                foreach (UICommandBar bar in this.commandBars)
                {
                    if (!bar.IsFullShown)
                    {
                        bar.aat = true;
                        bar.RowIndex = bar.RowIndex;
                        bar.f(true);
                        return true;
                    }
                }
            }
            return false;
        }

        public RebarRow NextRow
        {
            get
            {
                return this.nextRow;
            }
            set
            {
                this.nextRow = value;
            }
        }

        /// <summary>
        /// Full when the first bar reports u(), or when barsLength reaches the row's length on its
        /// axis. Example: horizontal, Width 400, visible LengthMax 150 + 260 = 410, so full; at 390
        /// it is not. An empty row counts as full only when its length is 0, since barsLength is
        /// then 0 after a refresh.
        /// </summary>
        internal bool IsFull
        {
            get
            {
                return (this.commandBars.Count > 0 && this.commandBars[0].u()) || (this.horizontal && this.barsLength >= this.Bounds.Width) || (!this.horizontal && this.barsLength >= this.Bounds.Height);
            }
        }

        /// <summary>
        /// Hidden bars add nothing; run this after bars are shown, hidden, added, removed or
        /// resized and before IsFull or the fitting logic reads the total.
        /// </summary>
        internal void UpdateBarsLength()
        {
            this.barsLength = 0;
            foreach (UICommandBar bar in this.commandBars)
            {
                if (bar.Visible)
                {
                    this.barsLength += bar.LengthMax;
                }
            }
        }

        /// <summary>
        /// Highest start a bar may take on a vertical row, never below 0. Not full: Bounds.Bottom
        /// minus the bar's LengthMax and the LengthMax of each visible bar after it, one whose
        /// ai().Y is not smaller and whose Location.Y is larger. Full: predecessors at LengthMax
        /// set the start, the bar's minimum plus the followers' minimums set the room behind it,
        /// and the start is pulled back when their sum passes Bounds.Bottom. Example: Bottom 300,
        /// predecessors 200, bar minimum 30, followers 90: 200+120 = 320 &gt; 300, so 300-120 =
        /// 180.
        /// </summary>
        internal int GetMaximumTop(UICommandBar bar)
        {
            int result = 0;
            if (!this.IsFull)
            {
                result = this.Bounds.Bottom - bar.LengthMax;
                foreach (UICommandBar other in this.commandBars)
                {
                    if (other.Visible && other != bar)
                    {
                        if (other.ai().Y >= bar.ai().Y && other.Location.Y > bar.Location.Y)
                        {
                            result -= other.LengthMax;
                        }
                    }
                }
            }
            else
            {
                // Counting starts with the bar's own MinimumLength, so the clamp below keeps room
                // for the bar as well as for the bars after it.
                int followingLength = bar.MinimumLength;
                foreach (UICommandBar other in this.commandBars)
                {
                    if (other.Visible && other != bar)
                    {
                        if (other.ai().Y < bar.ai().Y || (other.ai().Y == bar.ai().Y && (other.Location.Y > bar.Location.Y || (other.Location.Y == bar.Location.Y && other.g() < bar.g()))))
                        {
                            result += other.LengthMax;
                        }
                        else
                        {
                            followingLength += other.MinimumLength;
                        }
                    }
                }
                if (result + followingLength > this.Bounds.Bottom)
                {
                    result = this.Bounds.Bottom - followingLength;
                }
            }
            // A negative result, as when the bars at full length exceed the row, falls back to 0.
            if (result < 0)
            {
                return 0;
            }
            return result;
        }

        /// <summary>
        /// Horizontal counterpart of GetMaximumTop on X, Location.X and Bounds.Right. Example, row
        /// not full: Right 500, bar LengthMax 150, one later bar of 120: 500-150-120 = 230.
        /// </summary>
        internal int GetMaximumLeft(UICommandBar bar)
        {
            int result = 0;
            if (!this.IsFull)
            {
                result = this.Bounds.Right - bar.LengthMax;
                foreach (UICommandBar other in this.commandBars)
                {
                    if (other.Visible && other != bar)
                    {
                        if (other.ai().X >= bar.ai().X && other.Location.X > bar.Location.X)
                        {
                            result -= other.LengthMax;
                        }
                    }
                }
            }
            else
            {
                int followingLength = bar.MinimumLength;
                foreach (UICommandBar other in this.commandBars)
                {
                    if (other.Visible && other != bar)
                    {
                        if (other.ai().X < bar.ai().X || (other.ai().X == bar.ai().X && (other.Location.X > bar.Location.X || (other.Location.X == bar.Location.X && other.g() < bar.g()))))
                        {
                            result += other.LengthMax;
                        }
                        else
                        {
                            followingLength += other.MinimumLength;
                        }
                    }
                }
                // Squeezed followers must still end by Bounds.Right, so the start moves back far
                // enough for that.
                if (result + followingLength > this.Bounds.Right)
                {
                    result = this.Bounds.Right - followingLength;
                }
            }
            if (result < 0)
            {
                return 0;
            }
            return result;
        }

        /// <summary>
        /// Overflow rows are created with their parent's index; the setter only stores the value
        /// and moves no bar.
        /// </summary>
        public int RowIndex
        {
            get
            {
                return this.rowIndex;
            }
            set
            {
                this.rowIndex = value;
            }
        }

        public int SavedRowIndex
        {
            get
            {
                return this.savedRowIndex;
            }
            set
            {
                this.savedRowIndex = value;
            }
        }

        /// <summary>
        /// Setting this changes only the axis later calls use; no bar is moved or resized here.
        /// </summary>
        public bool Horizontal
        {
            get
            {
                return this.horizontal;
            }
            set
            {
                this.horizontal = value;
            }
        }

        /// <summary>
        /// True when any bar, hidden or not, has a non-null aca; false for an empty row.
        /// </summary>
        public bool HasLinkedBar
        {
            get
            {
                foreach (UICommandBar bar in this.commandBars)
                {
                    if (bar.aca != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Thickness of this row plus every row chained after it, summed recursively: heights when
        /// horizontal, widths otherwise, each row using its own orientation. Example: a 26-high row
        /// with one 26-high overflow row gives 52.
        /// </summary>
        public int TotalThickness
        {
            get
            {
                if (this.horizontal)
                {
                    if (this.nextRow != null)
                    {
                        return this.Bounds.Height + this.nextRow.TotalThickness;
                    }
                    return this.Bounds.Height;
                }
                else
                {
                    if (this.nextRow != null)
                    {
                        return this.Bounds.Width + this.nextRow.TotalThickness;
                    }
                    return this.Bounds.Width;
                }
            }
        }

        /// <summary>
        /// Largest abb among visible bars whose K() is null; 0 when no bar qualifies.
        /// </summary>
        public int MaxBarExtent
        {
            get
            {
                int result = 0;
                foreach (UICommandBar bar in this.CommandBars)
                {
                    if (bar.Visible && bar.K() == null && bar.abb > result)
                    {
                        result = bar.abb;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Sum of visible bars' MinimumLength, the least length the row must offer before
        /// UpdateRowWrapping pushes a bar out.
        /// </summary>
        int GetMinimumLength()
        {
            int result = 0;
            foreach (UICommandBar bar in this.commandBars)
            {
                if (bar.Visible)
                {
                    result += bar.MinimumLength;
                }
            }
            return result;
        }

        /// <summary>
        /// GetMinimumLength plus the MinimumLength of the next row's last bar in collection order,
        /// the bar PullBarFromNextRow would take; that bar counts whether visible or not, and an
        /// empty or missing next row adds nothing.
        /// </summary>
        int GetMinimumLengthWithNextBar()
        {
            int result = 0;
            foreach (UICommandBar bar in this.commandBars)
            {
                if (bar.Visible)
                {
                    result += bar.MinimumLength;
                }
            }
            if (this.nextRow != null && this.nextRow.CommandBars.Count > 0)
            {
                result += this.nextRow.CommandBars[this.nextRow.CommandBars.Count - 1].MinimumLength;
            }
            return result;
        }

        /// <summary>
        /// Moves the next row's last bar in collection order onto this row, raising the next row's
        /// movingBars around the removal so its handlers skip their re-layout. An empty next row is
        /// unlinked instead: an overflow row is replaced by its own next row, any other link is
        /// dropped, and rebar.u() runs; no bar moves in that case.
        /// </summary>
        void PullBarFromNextRow()
        {
            if (this.nextRow != null)
            {
                if (this.nextRow.CommandBars.Count > 0)
                {
                    UICommandBar bar = this.nextRow.CommandBars[this.nextRow.CommandBars.Count - 1];
                    this.nextRow.movingBars = true;
                    this.nextRow.CommandBars.Remove(bar);
                    this.nextRow.movingBars = false;
                    // Location is taken from ai() before the add, so the bar enters this row at
                    // its ai() point rather than where it sat in the row it left.
                    bar.Location = bar.ai();
                    this.CommandBars.Add(bar);
                    return;
                }
                if (this.nextRow.HasParentRow)
                {
                    this.nextRow = this.nextRow.nextRow;
                }
                else
                {
                    this.nextRow = null;
                }
                this.rebar.u();
            }
        }

        /// <summary>
        /// Moves the last bar in the order from commandBars.a(horizontal, false) into the next row,
        /// creating that row when missing. It needs at least one bar; both callers reach it only
        /// when visible minimum lengths exceed the row, which implies one. movingBars covers the
        /// removal, the add and rebar.u() so this row's handlers stay quiet; the bar then gets e(0)
        /// or d(0), and both rows rewrap, which can push again and cascade down the chain.
        /// </summary>
        void PushLastBarToNextRow()
        {
            this.movingBars = true;
            ArrayList sortedBars = this.commandBars.a(this.horizontal, false);
            UICommandBar lastBar = (UICommandBar)sortedBars[sortedBars.Count - 1];
            this.commandBars.Remove(lastBar);
            if (this.nextRow == null)
            {
                // The new row gets this row's index and this row as parent, and the same size
                // shifted past this row: below it when horizontal, to its right otherwise.
                this.nextRow = new RebarRow(this.rebar, this.rowIndex, this);
                if (this.horizontal)
                {
                    this.nextRow.Bounds = new Rectangle(this.Bounds.X, this.Bounds.Bottom, this.Bounds.Width, this.Bounds.Height);
                }
                else
                {
                    this.nextRow.Bounds = new Rectangle(this.Bounds.Right, this.Bounds.Y, this.Bounds.Width, this.Bounds.Height);
                }
                this.nextRow.CommandBars.Add(lastBar);
            }
            else
            {
                this.nextRow.CommandBars.Add(lastBar);
            }
            this.rebar.u();
            this.movingBars = false;
            if (this.horizontal)
            {
                lastBar.e(0);
            }
            else
            {
                lastBar.d(0);
            }
            this.UpdateRowWrapping();
            if (this.nextRow != null)
            {
                this.nextRow.UpdateRowWrapping();
            }
        }

        /// <summary>
        /// Rewraps only while the row has positive size and a command manager whose f() is false.
        /// Horizontal: if Width exceeds the minimum lengths plus the next row's last bar, that bar
        /// is pulled in and the check repeats; if Width is below the minimum lengths, the last bar
        /// is pushed out, and the push rewraps on its own. Example: Width 300, minimums 120+100,
        /// next row's last bar 60: 280 &lt; 300, so pull; then 280 plus a next minimum of 50 is
        /// 330, and 300 is neither above 330 nor below 280, so it stops.
        /// </summary>
        public void UpdateRowWrapping()
        {
            if (this.Bounds.Width > 0 && this.Bounds.Height > 0 && this.rebar.CommandManager != null && !this.rebar.CommandManager.f())
            {
                int lengthWithNextBar = this.GetMinimumLengthWithNextBar();
                int minimumLength = this.GetMinimumLength();
                if (this.horizontal)
                {
                    if (this.Bounds.Width > lengthWithNextBar)
                    {
                        if (this.nextRow != null)
                        {
                            this.PullBarFromNextRow();
                            // Each pass either moves a bar in or unlinks an empty next row, so the
                            // recursion ends when the chain runs out or the next bar no longer
                            // fits.
                            this.UpdateRowWrapping();
                        }
                    }
                    else
                    {
                        if (this.Bounds.Width < minimumLength)
                        {
                            this.PushLastBarToNextRow();
                        }
                    }
                }
                else
                {
                    if (this.Bounds.Height > lengthWithNextBar)
                    {
                        if (this.nextRow != null)
                        {
                            this.PullBarFromNextRow();
                            this.UpdateRowWrapping();
                        }
                    }
                    else
                    {
                        if (this.Bounds.Height < minimumLength)
                        {
                            this.PushLastBarToNextRow();
                        }
                    }
                }
            }
            // X() runs on every bar, hidden ones too, even when the guard above skipped the
            // rewrap.
            foreach (UICommandBar bar in this.CommandBars)
            {
                bar.X();
            }
        }

        /// <summary>
        /// Spreads a change of delta in row length across the bars this row owns (L() == this),
        /// with layoutEnabled cleared so the Width changes do not re-enter AdjustBar through
        /// OnBarResize. Shrinking walks from the first bar, clamping each at MinimumLength and
        /// carrying the rest on; growing walks from the last bar, touching only bars not fully
        /// shown and clamping at LengthMax. A remainder left after the last bar is dropped, and a
        /// full row is then repacked by ArrangeBars.
        /// </summary>
        void ResizeBarsHorizontally(int delta)
        {
            this.layoutEnabled = false;
            int newWidth = 0;
            ArrayList sortedBars = this.commandBars.a(this.horizontal, false);
            if (delta < 0)
            {
                foreach (UICommandBar bar in sortedBars)
                {
                    if (bar.Visible)
                    {
                        if (bar.L() == this)
                        {
                            newWidth = bar.Width + delta;
                            if (newWidth < bar.MinimumLength)
                            {
                                // delta is negative; adding what this bar gave up leaves what the
                                // next bar must absorb. Example: delta -50, width 100, minimum 80:
                                // the bar drops to 80 and delta becomes -30; a next bar of width
                                // 90 whose minimum allows it drops to 60 and the loop stops.
                                delta += bar.Width - bar.MinimumLength;
                                bar.Width = bar.MinimumLength;
                            }
                            else
                            {
                                bar.Width = newWidth;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                for (int index = sortedBars.Count - 1; index >= 0; index--)
                {
                    UICommandBar bar = (UICommandBar)sortedBars[index];
                    if (bar.Visible)
                    {
                        if (bar.L() == this)
                        {
                            if (!bar.IsFullShown)
                            {
                                newWidth = bar.Width + delta;
                                if (newWidth > bar.LengthMax)
                                {
                                    // Mirror of the shrink carry: what this bar gained is taken
                                    // off delta. Example: delta 40, width 70, LengthMax 90: the
                                    // bar reaches 90 and 20 remains for the bar before it.
                                    delta -= bar.LengthMax - bar.Width;
                                    bar.Width = bar.LengthMax;
                                }
                                else
                                {
                                    bar.Width = newWidth;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (this.IsFull)
            {
                this.ArrangeBars();
            }
            this.layoutEnabled = true;
        }

        /// <summary>
        /// Same spreading as ResizeBarsHorizontally, on heights, for vertical rows.
        /// </summary>
        void ResizeBarsVertically(int delta)
        {
            this.layoutEnabled = false;
            int newHeight = 0;
            ArrayList sortedBars = this.commandBars.a(this.horizontal, false);
            if (delta < 0)
            {
                foreach (UICommandBar bar in sortedBars)
                {
                    if (bar.Visible && bar.L() == this)
                    {
                        newHeight = bar.Height + delta;
                        if (newHeight < bar.MinimumLength)
                        {
                            delta += bar.Height - bar.MinimumLength;
                            bar.Height = bar.MinimumLength;
                        }
                        else
                        {
                            bar.Height = newHeight;
                            break;
                        }
                    }
                }
            }
            else
            {
                for (int index = sortedBars.Count - 1; index >= 0; index--)
                {
                    UICommandBar bar = (UICommandBar)sortedBars[index];
                    if (bar.Visible && bar.L() == this && !bar.IsFullShown)
                    {
                        newHeight = bar.Height + delta;
                        if (newHeight > bar.LengthMax)
                        {
                            delta -= bar.LengthMax - bar.Height;
                            bar.Height = bar.LengthMax;
                        }
                        else
                        {
                            bar.Height = newHeight;
                            break;
                        }
                    }
                }
            }
            if (this.IsFull)
            {
                this.ArrangeBars();
            }
            this.layoutEnabled = true;
        }

        /// <summary>
        /// Packs visible bars end to end from 0 in the order from commandBars.a(horizontal, false),
        /// calling e or d only for a bar whose Left or Top differs from the running position, then
        /// carrying on from that bar's Right or Bottom. Acts only when BarsFillRow holds, the row
        /// has nonzero size and no packing is already running; BarsFillRow reports true when layout
        /// is disabled, so packing still runs then. Example: if the first visible bar's Right is
        /// 120, the next visible bar is compared with 120, hidden bars leaving no gap.
        /// </summary>
        public void ArrangeBars()
        {
            if (!this.BarsFillRow())
            {
                return;
            }
            ArrayList sortedBars = this.commandBars.a(this.horizontal, false);
            int position = 0;
            if (this.Bounds.Width == 0 || this.Bounds.Height == 0)
            {
                return;
            }
            if (this.arranging)
            {
                return;
            }
            // Set only for the loop, so a nested call into ArrangeBars returns at once and
            // ConstrainLocation passes locations through meanwhile.
            this.arranging = true;
            foreach (UICommandBar bar in sortedBars)
            {
                if (bar.Visible)
                {
                    // Bars with yd set get f(true) before their position is checked.
                    if (bar.yd)
                    {
                        bar.f(true);
                    }
                    if (this.horizontal)
                    {
                        if (bar.Left != position)
                        {
                            bar.e(position);
                        }
                        position = bar.Right;
                    }
                    else
                    {
                        if (bar.Top != position)
                        {
                            bar.d(position);
                        }
                        position = bar.Bottom;
                    }
                }
            }
            this.arranging = false;
        }

        /// <summary>
        /// Keeps a fully shown bar from starting before the end of the last visible bar ahead of it
        /// in the a() order by raising the proposed X or Y to that end; it never lowers it, and a
        /// first bar is held at 0 or above. Example: the preceding bar's Right is 150; a proposed X
        /// of 100 becomes 150, one of 170 stays. The location passes through unchanged when bars do
        /// not fill the row, the bar is not fully shown, the row has zero size, ArrangeBars is
        /// running, or the bar is not in the row.
        /// </summary>
        public Point ConstrainLocation(Point location, UICommandBar movedBar)
        {
            if (!this.BarsFillRow())
            {
                return location;
            }
            if (!movedBar.IsFullShown)
            {
                return location;
            }
            ArrayList sortedBars = this.commandBars.a(this.horizontal, false);
            int position = 0;
            if (this.Bounds.Width == 0 || this.Bounds.Height == 0)
            {
                return location;
            }
            if (this.arranging)
            {
                return location;
            }
            foreach (UICommandBar bar in sortedBars)
            {
                if (bar == movedBar)
                {
                    if (this.horizontal)
                    {
                        if (position > location.X)
                        {
                            location.X = position;
                            break;
                        }
                        break;
                    }
                    else
                    {
                        if (position > location.Y)
                        {
                            location.Y = position;
                            break;
                        }
                        break;
                    }
                }
                else
                {
                    if (bar.Visible)
                    {
                        if (this.horizontal)
                        {
                            position = bar.Right;
                        }
                        else
                        {
                            position = bar.Bottom;
                        }
                    }
                }
            }
            return location;
        }

        /// <summary>
        /// Non-forced form: unchanged bounds leave the row and its chain as they are.
        /// </summary>
        public void SetBounds(Rectangle bounds)
        {
            this.SetBounds(bounds, false);
        }

        /// <summary>
        /// Applies new bounds and lets the bars follow. Nothing happens when rebar.jx is null, when
        /// jx.z() is a minimized form, or when the bounds are unchanged and force is false. The
        /// next row receives the same rectangle shifted by this row's thickness, which recurses
        /// down the chain; this row's bars are then aligned, resized by the change in length, and
        /// rewrapped.
        /// </summary>
        public void SetBounds(Rectangle bounds, bool force)
        {
            if (this.rebar.jx == null)
            {
                return;
            }
            if (this.rebar.jx.z() != null && this.rebar.jx.z().WindowState == FormWindowState.Minimized)
            {
                return;
            }
            if (bounds != this.Bounds || force)
            {
                Rectangle oldBounds = this.Bounds;
                this.Bounds = bounds;
                if (this.nextRow != null)
                {
                    Rectangle nextBounds = bounds;
                    if (this.horizontal)
                    {
                        nextBounds.Y += this.Bounds.Height;
                    }
                    else
                    {
                        nextBounds.X += this.Bounds.Width;
                    }
                    this.nextRow.SetBounds(nextBounds);
                }
                // Change in usable length. When a row that had slack past barsLength shrinks, only
                // the cut into the bars counts. Example: old width 500, barsLength 400, new width
                // 350: delta is 350-400 = -50, not -150, so bars give up 50. Growing uses the
                // plain difference.
                int delta = 0;
                if (this.horizontal)
                {
                    if (bounds.Width < oldBounds.Width)
                    {
                        if (oldBounds.Width > this.barsLength)
                        {
                            delta = bounds.Width - this.barsLength;
                        }
                        else
                        {
                            delta = bounds.Width - oldBounds.Width;
                        }
                    }
                    else
                    {
                        delta = bounds.Width - oldBounds.Width;
                    }
                }
                else
                {
                    if (bounds.Height < oldBounds.Height)
                    {
                        if (oldBounds.Height > this.barsLength)
                        {
                            delta = bounds.Height - this.barsLength;
                        }
                        else
                        {
                            delta = bounds.Height - oldBounds.Height;
                        }
                    }
                    else
                    {
                        delta = bounds.Height - oldBounds.Height;
                    }
                }
                // u() bars take the whole row rectangle; other bars are brought to the row's
                // cross-axis start, Top when horizontal and Left otherwise.
                foreach (UICommandBar bar in this.commandBars)
                {
                    if (bar.u())
                    {
                        bar.Bounds = bounds;
                    }
                    else
                    {
                        if (this.horizontal)
                        {
                            bar.Top = this.Bounds.Top;
                        }
                        else
                        {
                            bar.Left = this.Bounds.Left;
                        }
                    }
                }
                // barsLength is refreshed before IsFull is read; a full row then spreads delta
                // over its bars, and any other row goes to RefreshLayout with whether it grew.
                if (delta != 0)
                {
                    this.UpdateBarsLength();
                    if (this.IsFull)
                    {
                        if (this.horizontal)
                        {
                            this.ResizeBarsHorizontally(delta);
                        }
                        else
                        {
                            this.ResizeBarsVertically(delta);
                        }
                    }
                    else
                    {
                        this.RefreshLayout(delta > 0);
                    }
                }
                // Rewrapping happens only inside the changed-bounds branch, so an unchanged,
                // unforced call leaves the chain as it is.
                this.UpdateRowWrapping();
            }
        }

        /// <summary>
        /// Runs when a bar is shown or hidden. A shown bar with LengthMax 0 gets f(true), otherwise
        /// Z(); then the total is refreshed, rebar.u() runs, and a shown bar's neighbours are
        /// pushed with delta 0. With delta 0 the Push methods take the non-negative branch, where
        /// the only move is shifting a bar that overlaps the shown one. A full row is then repacked
        /// and the row rewrapped, which may pull or push bars across rows.
        /// </summary>
        void OnBarVisibleChanged(object sender, System.EventArgs e)
        {
            UICommandBar bar = (UICommandBar)sender;
            if (bar.Visible)
            {
                if (bar.LengthMax == 0)
                {
                    bar.f(true);
                }
                else
                {
                    bar.Z();
                }
            }
            this.UpdateBarsLength();
            this.RefreshLayout(true);
            this.rebar.u();
            if (bar.Visible)
            {
                if (this.Horizontal)
                {
                    this.PushBarsHorizontally(bar, 0);
                }
                else
                {
                    this.PushBarsVertically(bar, 0);
                }
            }
            if (this.IsFull)
            {
                this.ArrangeBars();
            }
            this.UpdateRowWrapping();
        }

        /// <summary>
        /// True while the command manager customizes or the row's own customizing flag is set; a
        /// missing rebar or manager counts as not customizing on that side.
        /// </summary>
        internal bool IsCustomizing
        {
            get
            {
                return (this.rebar != null && this.rebar.CommandManager != null && this.rebar.CommandManager.IsCustomizing) || this.customizing;
            }
        }

        /// <summary>
        /// The getter also needs rebar.k() when a rebar exists; the setter writes only the local
        /// flag, so setting true can still leave the getter false.
        /// </summary>
        internal bool LayoutEnabled
        {
            get
            {
                return this.layoutEnabled && (this.rebar == null || this.rebar.k());
            }
            set
            {
                this.layoutEnabled = value;
            }
        }

        /// <summary>
        /// Bar size changes re-run AdjustBar except while bars move between rows.
        /// </summary>
        void OnBarResize(object sender, System.EventArgs e)
        {
            if (!this.movingBars)
            {
                this.AdjustBar(sender as UICommandBar);
            }
        }

        /// <summary>
        /// Reacts to one bar's size change when layout is enabled and the row holds bars.
        /// Horizontal: the row takes the bar's Height when it is the only bar, and with two or more
        /// bars it only thickens to a taller bar, telling the rebar through a(this). If
        /// GetFittingLength exceeds the bar's Width the bar is widened and the method returns; a
        /// Resize from that, if raised, comes back through OnBarResize. Otherwise, unless
        /// customizing or the row has no width, a full row either calls e for an overhanging bar or
        /// repacks all bars, and a row that is not full calls e(bar.Left).
        /// </summary>
        internal void AdjustBar(UICommandBar bar)
        {
            if (!this.LayoutEnabled)
            {
                return;
            }
            if (this.commandBars.Count == 0)
            {
                return;
            }
            this.UpdateBarsLength();
            if (this.horizontal)
            {
                if (this.commandBars.Count == 1 || this.Bounds.Height < bar.Height)
                {
                    this.Bounds.Height = bar.Height;
                    this.rebar.a(this);
                }
                int fittingWidth = this.GetFittingLength(bar);
                if (fittingWidth > bar.Width)
                {
                    bar.Width = fittingWidth;
                    return;
                }
                if (!this.IsCustomizing && this.Bounds.Width > 0)
                {
                    if (this.IsFull)
                    {
                        // Example: Right 400, Left 330, Width 100: 430 passes 400, so e(300) is
                        // called.
                        if (bar.Left + bar.Width > this.Bounds.Right)
                        {
                            bar.e(this.Bounds.Right - bar.Width);
                        }
                        else
                        {
                            this.ArrangeBars();
                        }
                    }
                    else
                    {
                        bar.e(bar.Left);
                    }
                }
            }
            else
            {
                // Vertical branch: widths set the row's thickness and heights its length.
                if (this.commandBars.Count == 1 || this.Bounds.Width < bar.Width)
                {
                    this.Bounds.Width = bar.Width;
                    this.rebar.a(this);
                }
                int fittingHeight = this.GetFittingLength(bar);
                if (fittingHeight > bar.Height)
                {
                    bar.Height = fittingHeight;
                    return;
                }
                if (!this.IsCustomizing && this.Bounds.Height > 0)
                {
                    if (this.IsFull)
                    {
                        if (bar.Top + bar.Height > this.Bounds.Bottom)
                        {
                            bar.d(this.Bounds.Bottom - bar.Height);
                        }
                        else
                        {
                            // This return skips the UpdateRowWrapping at the end, which the
                            // horizontal branch reaches after ArrangeBars.
                            this.ArrangeBars();
                            return;
                        }
                    }
                    else
                    {
                        bar.d(bar.Top);
                    }
                }
            }
            this.UpdateRowWrapping();
        }

        /// <summary>
        /// Compares the visible bars' current sizes, not LengthMax, with the row's length; IsFull
        /// compares full lengths. Example: widths 200 + 150 in a 400 row give false even if their
        /// LengthMax sum passes 400. With layout disabled it reports true, which lets ArrangeBars
        /// and ConstrainLocation act and stops the Push methods from sliding or growing bars that
        /// do not overlap.
        /// </summary>
        internal bool BarsFillRow()
        {
            if (!this.LayoutEnabled)
            {
                return true;
            }
            if (this.horizontal)
            {
                int totalWidth = 0;
                foreach (UICommandBar bar in this.commandBars)
                {
                    if (bar.Visible)
                    {
                        totalWidth += bar.Width;
                    }
                }
                return totalWidth >= this.Bounds.Width;
            }
            int totalHeight = 0;
            foreach (UICommandBar bar in this.commandBars)
            {
                if (bar.Visible)
                {
                    totalHeight += bar.Height;
                }
            }
            return totalHeight >= this.Bounds.Height;
        }

        /// <summary>
        /// Farthest end a bar may reach along the row. Not full: the row's length. Full: the
        /// nearest start of a visible later bar, one whose ai() coordinate is not smaller and whose
        /// start lies past the bar's, caps the limit, but the result is raised to the row length
        /// minus those later bars' current sizes. Example: Width 400, bar at 0, later bars at 250
        /// (width 100) and 350 (width 50): limit 250 and 400-150 = 250, so 250; with one later bar
        /// at 200 of width 100, limit 200 but 400-100 = 300, so 300.
        /// </summary>
        internal int GetBarLimit(UICommandBar bar)
        {
            if (this.horizontal)
            {
                int limit = this.Bounds.Width;
                if (!this.IsFull)
                {
                    return limit;
                }
                int followingWidth = 0;
                foreach (UICommandBar other in this.commandBars)
                {
                    if (other.Visible && bar != other)
                    {
                        if (other.ai().X >= bar.ai().X)
                        {
                            if (other.Left < limit && bar.Left < other.Left)
                            {
                                limit = other.Left;
                            }
                            followingWidth += other.Width;
                        }
                    }
                }
                if (this.Bounds.Width - followingWidth > limit)
                {
                    return this.Bounds.Width - followingWidth;
                }
                return limit;
            }
            else
            {
                int limit = this.Bounds.Height;
                if (!this.IsFull)
                {
                    return limit;
                }
                int followingHeight = 0;
                foreach (UICommandBar other in this.commandBars)
                {
                    if (other.Visible && bar != other)
                    {
                        if (other.ai().Y >= bar.ai().Y)
                        {
                            if (other.Top < limit && bar.Top < other.Top)
                            {
                                limit = other.Top;
                            }
                            followingHeight += other.Height;
                        }
                    }
                }
                if (this.Bounds.Height - followingHeight > limit)
                {
                    return this.Bounds.Height - followingHeight;
                }
                return limit;
            }
        }

        /// <summary>
        /// Starts from the bar's MinimumLength and changes it only when barsLength reaches the
        /// row's length. If every other visible bar is fully shown and barsLength equals that
        /// length exactly, the bar gets what those bars leave, when above its minimum; otherwise it
        /// gets the row length minus the others' LengthMax, when above its minimum. Example: Width
        /// 400, others' LengthMax 150+100 with one not fully shown, minimum 40: 400-250 = 150. A
        /// row that is not full gives the minimum, so AdjustBar widens only a bar narrower than
        /// that.
        /// </summary>
        internal int GetFittingLength(UICommandBar bar)
        {
            int minimumLength = bar.MinimumLength;
            if (this.horizontal)
            {
                int freeWidth = this.Bounds.Width;
                bool othersFullShown = true;
                int othersLength = 0;
                foreach (UICommandBar other in this.commandBars)
                {
                    if (other.Visible && bar != other)
                    {
                        if (!other.IsFullShown)
                        {
                            othersFullShown = false;
                        }
                        else
                        {
                            freeWidth -= other.Width;
                        }
                        othersLength += other.LengthMax;
                    }
                }
                if (this.barsLength >= this.Bounds.Width)
                {
                    if (othersFullShown && this.barsLength == this.Bounds.Width)
                    {
                        if (freeWidth > minimumLength)
                        {
                            return freeWidth;
                        }
                    }
                    else
                    {
                        if (this.Bounds.Width - othersLength > minimumLength)
                        {
                            return this.Bounds.Width - othersLength;
                        }
                    }
                }
            }
            else
            {
                int freeHeight = this.Bounds.Height;
                bool othersFullShown = true;
                int othersLength = 0;
                foreach (UICommandBar other in this.commandBars)
                {
                    if (other.Visible && bar != other)
                    {
                        if (!other.IsFullShown)
                        {
                            othersFullShown = false;
                        }
                        else
                        {
                            freeHeight -= other.Height;
                        }
                        othersLength += other.LengthMax;
                    }
                }
                if (this.barsLength >= this.Bounds.Height)
                {
                    if (othersFullShown && this.barsLength == this.Bounds.Height)
                    {
                        if (freeHeight > minimumLength)
                        {
                            return freeHeight;
                        }
                    }
                    else
                    {
                        if (this.Bounds.Height - othersLength > minimumLength)
                        {
                            return this.Bounds.Height - othersLength;
                        }
                    }
                }
            }
            return minimumLength;
        }

        /// <summary>
        /// A u() bar shares no row, and no bar joins a row whose first bar reports u(); an empty
        /// row accepts any bar that is not u().
        /// </summary>
        internal bool CanShareRow(UICommandBar bar)
        {
            return !bar.u() && (this.commandBars.Count <= 0 || !this.commandBars[0].u());
        }

        /// <summary>
        /// Full row: with pushing disabled, visible bars get Z(), then all bars, hidden ones
        /// included, receive e or d with a running start that grows by each bar's Width or Height.
        /// Example: widths 100 and 60 give 0 and 100, and a third bar gets 160. Otherwise visible
        /// bars get f(true) and every bar gets e(ai().X) or d(ai().Y); pushEnabled stays on in that
        /// branch.
        /// </summary>
        internal void ResetBarPositions()
        {
            if (this.IsFull)
            {
                this.pushEnabled = false;
                ArrayList sortedBars = this.commandBars.a(this.horizontal, false);
                int position = 0;
                foreach (UICommandBar bar in sortedBars)
                {
                    if (bar.Visible)
                    {
                        bar.Z();
                    }
                }
                foreach (UICommandBar bar in sortedBars)
                {
                    if (this.horizontal)
                    {
                        bar.e(position);
                        position += bar.Width;
                    }
                    else
                    {
                        bar.d(position);
                        position += bar.Height;
                    }
                }
                this.pushEnabled = true;
                return;
            }
            ArrayList bars = this.commandBars.a(this.horizontal, false);
            foreach (UICommandBar bar in bars)
            {
                if (bar.Visible)
                {
                    bar.f(true);
                }
            }
            if (this.horizontal)
            {
                foreach (UICommandBar bar in bars)
                {
                    bar.e(bar.ai().X);
                }
                return;
            }
            foreach (UICommandBar bar in bars)
            {
                bar.d(bar.ai().Y);
            }
        }

        /// <summary>
        /// Moves the neighbours of a bar whose width or place changed by delta. movedBar.aay is
        /// cleared for the pass and set again on every exit, and bars with aay cleared are skipped,
        /// so a recursive push from a grown bar does not act on a bar an outer call is handling.
        /// Only visible bars owned by this row are considered, in the a() order. The first bar that
        /// overlaps movedBar is resolved and the method returns; bars with no overlap may slide or
        /// grow only while bars do not fill the row.
        /// </summary>
        internal void PushBarsHorizontally(UICommandBar movedBar, int delta)
        {
            if (!this.pushEnabled)
            {
                return;
            }
            movedBar.aay = false;
            ArrayList sortedBars = this.commandBars.a(this.horizontal, false);
            foreach (UICommandBar bar in sortedBars)
            {
                if (bar.Visible && bar.L() == this && bar.aay && bar != movedBar)
                {
                    if (delta < 0)
                    {
                        // With layout disabled, an overlapping bar goes just before movedBar when
                        // its ai().X is not past movedBar's and movedBar is not at 0, else just
                        // past movedBar's Right. Example: movedBar spanning 100 to 220 with ai().X
                        // 100, and a bar of width 80 with ai().X 50: e(20).
                        Rectangle overlap = Rectangle.Intersect(bar.Bounds, movedBar.Bounds);
                        if (overlap.Width > 0 && overlap.Height > 0)
                        {
                            this.layoutEnabled = false;
                            if (bar.ai().X <= movedBar.ai().X && movedBar.Left > 0)
                            {
                                bar.e(movedBar.Left - bar.Width);
                            }
                            else
                            {
                                bar.e(movedBar.Right);
                            }
                            this.layoutEnabled = true;
                            if (this.IsFull)
                            {
                                this.ArrangeBars();
                            }
                            movedBar.aay = true;
                            return;
                        }
                        else
                        {
                            if (!this.BarsFillRow())
                            {
                                // The bar sits past its ai().X: shift it back by delta but not
                                // before ai().X, and not into movedBar when movedBar's ai().X
                                // comes first. Example: Location.X 200, ai().X 180, delta -30: 170
                                // is raised to 180.
                                if (bar.ai().X < bar.Location.X)
                                {
                                    int left = bar.Location.X + delta;
                                    if (left < bar.ai().X)
                                    {
                                        left = bar.ai().X;
                                    }
                                    if (left < movedBar.Right)
                                    {
                                        if (movedBar.ai().X < bar.ai().X)
                                        {
                                            left = movedBar.Right;
                                        }
                                    }
                                    this.layoutEnabled = false;
                                    bar.e(left);
                                    this.layoutEnabled = true;
                                }
                                else
                                {
                                    // Otherwise a bar not fully shown grows by -delta, up to
                                    // LengthMax; its own neighbours are pushed by the growth, and
                                    // delta moves toward 0 by the same amount. Example: delta -30,
                                    // width 50, LengthMax 70: growth 20, delta -10.
                                    if (!bar.IsFullShown)
                                    {
                                        int newWidth = bar.Width - delta;
                                        if (newWidth > bar.LengthMax)
                                        {
                                            newWidth = bar.LengthMax;
                                        }
                                        if (bar.Width < newWidth)
                                        {
                                            int growth = newWidth - bar.Width;
                                            bar.Width = newWidth;
                                            this.PushBarsHorizontally(bar, growth);
                                            delta += growth;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Rectangle overlap = Rectangle.Intersect(bar.Bounds, movedBar.Bounds);
                        if (overlap.Width > 0 && overlap.Height > 0)
                        {
                            this.layoutEnabled = false;
                            if (bar.ai().X <= movedBar.ai().X && movedBar.Left > 0)
                            {
                                bar.e(movedBar.Left - bar.Width);
                            }
                            else
                            {
                                bar.e(movedBar.Right);
                            }
                            this.layoutEnabled = true;
                            if (this.IsFull)
                            {
                                this.ArrangeBars();
                            }
                            movedBar.aay = true;
                            return;
                        }
                        else
                        {
                            // A delta of 0, as sent from OnBarVisibleChanged, stops here, so only
                            // overlaps are resolved then.
                            if (!this.BarsFillRow() && delta > 0)
                            {
                                // The bar sits before its ai().X: a fully shown bar shifts on by
                                // delta, no further than ai().X, while one not fully shown grows
                                // instead. Example: Location.X 100, ai().X 120, delta 50: 150 is
                                // cut to 120.
                                if (bar.ai().X > bar.Location.X)
                                {
                                    if (bar.IsFullShown)
                                    {
                                        int left = bar.Location.X + delta;
                                        if (left > bar.ai().X)
                                        {
                                            left = bar.ai().X;
                                        }
                                        this.layoutEnabled = false;
                                        bar.e(left);
                                        this.layoutEnabled = true;
                                    }
                                    else
                                    {
                                        int newWidth = bar.Width + delta;
                                        if (newWidth > bar.LengthMax)
                                        {
                                            newWidth = bar.LengthMax;
                                        }
                                        if (bar.Width < newWidth)
                                        {
                                            int growth = newWidth - bar.Width;
                                            bar.Width = newWidth;
                                            this.PushBarsHorizontally(bar, growth);
                                            delta -= growth;
                                        }
                                    }
                                }
                                else
                                {
                                    // A bar at or past its ai().X can only grow, capped at
                                    // LengthMax, and what it grew is taken off delta before later
                                    // bars are visited.
                                    if (!bar.IsFullShown)
                                    {
                                        int newWidth = bar.Width + delta;
                                        if (newWidth > bar.LengthMax)
                                        {
                                            newWidth = bar.LengthMax;
                                        }
                                        if (bar.Width < newWidth)
                                        {
                                            int growth = newWidth - bar.Width;
                                            bar.Width = newWidth;
                                            this.PushBarsHorizontally(bar, growth);
                                            delta -= growth;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Restored as on the overlap return, so later calls can treat the moved bar as a
            // neighbour again.
            movedBar.aay = true;
        }

        /// <summary>
        /// Same pushing on Y, heights and Bottom for vertical rows, with the same aay guard and
        /// first-overlap return.
        /// </summary>
        internal void PushBarsVertically(UICommandBar movedBar, int delta)
        {
            if (!this.pushEnabled)
            {
                return;
            }
            movedBar.aay = false;
            ArrayList sortedBars = this.commandBars.a(this.horizontal, false);
            foreach (UICommandBar bar in sortedBars)
            {
                if (bar.Visible && bar.L() == this && bar.aay && bar != movedBar)
                {
                    if (delta < 0)
                    {
                        Rectangle overlap = Rectangle.Intersect(bar.Bounds, movedBar.Bounds);
                        if (overlap.Width > 0 && overlap.Height > 0)
                        {
                            this.layoutEnabled = false;
                            if (bar.ai().Y <= movedBar.ai().Y && movedBar.Top > 0)
                            {
                                bar.d(movedBar.Top - bar.Height);
                            }
                            else
                            {
                                bar.d(movedBar.Bottom);
                            }
                            this.layoutEnabled = true;
                            if (this.IsFull)
                            {
                                this.ArrangeBars();
                            }
                            movedBar.aay = true;
                            return;
                        }
                        else
                        {
                            if (!this.BarsFillRow())
                            {
                                if (bar.ai().Y < bar.Location.Y)
                                {
                                    int top = bar.Location.Y + delta;
                                    if (top < bar.ai().Y)
                                    {
                                        top = bar.ai().Y;
                                    }
                                    if (top < movedBar.Bottom)
                                    {
                                        if (movedBar.ai().Y < bar.ai().Y)
                                        {
                                            top = movedBar.Bottom;
                                        }
                                    }
                                    this.layoutEnabled = false;
                                    bar.d(top);
                                    this.layoutEnabled = true;
                                }
                                else
                                {
                                    if (!bar.IsFullShown)
                                    {
                                        int newHeight = bar.Height - delta;
                                        if (newHeight > bar.LengthMax)
                                        {
                                            newHeight = bar.LengthMax;
                                        }
                                        if (bar.Height < newHeight)
                                        {
                                            int growth = newHeight - bar.Height;
                                            bar.Height = newHeight;
                                            this.PushBarsVertically(bar, growth);
                                            delta += growth;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Rectangle overlap = Rectangle.Intersect(bar.Bounds, movedBar.Bounds);
                        if (overlap.Width > 0 && overlap.Height > 0)
                        {
                            this.layoutEnabled = false;
                            if (bar.ai().Y <= movedBar.ai().Y && movedBar.Top > 0)
                            {
                                bar.d(movedBar.Top - bar.Height);
                            }
                            else
                            {
                                bar.d(movedBar.Bottom);
                            }
                            this.layoutEnabled = true;
                            if (this.IsFull)
                            {
                                this.ArrangeBars();
                            }
                            movedBar.aay = true;
                            return;
                        }
                        else
                        {
                            if (!this.BarsFillRow() && delta > 0)
                            {
                                if (bar.ai().Y > bar.Location.Y)
                                {
                                    if (bar.IsFullShown)
                                    {
                                        int top = bar.Location.Y + delta;
                                        if (top > bar.ai().Y)
                                        {
                                            top = bar.ai().Y;
                                        }
                                        this.layoutEnabled = false;
                                        bar.d(top);
                                        this.layoutEnabled = true;
                                    }
                                    else
                                    {
                                        int newHeight = bar.Height + delta;
                                        if (newHeight > bar.LengthMax)
                                        {
                                            newHeight = bar.LengthMax;
                                        }
                                        if (bar.Height < newHeight)
                                        {
                                            int growth = newHeight - bar.Height;
                                            bar.Height = newHeight;
                                            this.PushBarsVertically(bar, growth);
                                            delta -= growth;
                                        }
                                    }
                                }
                                else
                                {
                                    if (!bar.IsFullShown)
                                    {
                                        int newHeight = bar.Height + delta;
                                        if (newHeight > bar.LengthMax)
                                        {
                                            newHeight = bar.LengthMax;
                                        }
                                        if (bar.Height < newHeight)
                                        {
                                            int growth = newHeight - bar.Height;
                                            bar.Height = newHeight;
                                            this.PushBarsVertically(bar, growth);
                                            delta -= growth;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            movedBar.aay = true;
        }

        /// <summary>
        /// Counts as initializing when there is no rebar or rebar.jh is set.
        /// </summary>
        bool IRebarOwner.IsInitializing
        {
            get
            {
                return this.rebar == null || this.rebar.jh;
            }
        }

        /// <summary>
        /// Takes in a bar added to the row; aaz is raised for the add and cleared at the end of the
        /// normal path. If the row has size but is shorter than the minimum lengths, a bar at 0
        /// that GetMinimumLeft or GetMinimumTop places further along is first moved one past the
        /// ai() coordinate of the last other bar, then the last bar is pushed out; if that pushed
        /// out the new bar, the row refreshes, repacks if full and returns without hooking its
        /// events. Otherwise the bar is aligned, hooked, moved past the last bar when needed, and
        /// stepped past matching bars.
        /// </summary>
        void IRebarOwner.OnBarAdded(UICommandBar commandBar)
        {
            commandBar.aaz = true;
            commandBar.a(this);
            if (commandBar.yd)
            {
                commandBar.f(true);
            }
            if (this.horizontal)
            {
                int minimumLength = this.GetMinimumLength();
                if (this.Bounds.Width > 0 && this.Bounds.Width < minimumLength)
                {
                    int minimumLeft = this.GetMinimumLeft(commandBar);
                    if (commandBar.Location.X == 0 && minimumLeft > 0)
                    {
                        ArrayList sortedBars = this.commandBars.a(this.horizontal, false);
                        if (sortedBars.Count > 0)
                        {
                            UICommandBar lastBar = (UICommandBar)sortedBars[sortedBars.Count - 1];
                            // When the new bar is itself last in the order, the bar before it
                            // serves as the reference, so the step lands past another bar.
                            if (lastBar == commandBar && sortedBars.Count > 1)
                            {
                                lastBar = (UICommandBar)sortedBars[sortedBars.Count - 2];
                            }
                            // Example: the reference bar's ai().X is 240, so the new bar gets c
                            // with X 241, keeping its own ai().Y, and then e(241).
                            int left = lastBar.ai().X + 1;
                            commandBar.c(new Point(left, commandBar.ai().Y));
                            commandBar.e(left);
                        }
                    }
                    this.PushLastBarToNextRow();
                    if (!this.CommandBars.Contains(commandBar))
                    {
                        this.UpdateBarsLength();
                        if (this.IsFull)
                        {
                            this.ArrangeBars();
                        }
                        return;
                    }
                }
                commandBar.Top = this.Bounds.Top;
                // rebar.u() runs for the first bar or for one thicker than the row.
                if (this.commandBars.Count == 1 || this.Bounds.Height < commandBar.Height)
                {
                    this.rebar.u();
                }
            }
            else
            {
                int minimumLength = this.GetMinimumLength();
                if (this.Bounds.Height > 0 && this.Bounds.Height < minimumLength)
                {
                    int minimumTop = this.GetMinimumTop(commandBar);
                    if (commandBar.Location.Y == 0 && minimumTop > 0)
                    {
                        ArrayList sortedBars = this.commandBars.a(this.horizontal, false);
                        if (sortedBars.Count > 0)
                        {
                            UICommandBar lastBar = (UICommandBar)sortedBars[sortedBars.Count - 1];
                            if (lastBar == commandBar && sortedBars.Count > 1)
                            {
                                lastBar = (UICommandBar)sortedBars[sortedBars.Count - 2];
                            }
                            int top = lastBar.ai().Y + 1;
                            commandBar.c(new Point(commandBar.ai().X, top));
                            commandBar.d(top);
                        }
                    }
                    this.PushLastBarToNextRow();
                    if (!this.CommandBars.Contains(commandBar))
                    {
                        this.UpdateBarsLength();
                        if (this.IsFull)
                        {
                            this.ArrangeBars();
                        }
                        return;
                    }
                }
                commandBar.Left = this.Bounds.Left;
                if (this.commandBars.Count == 1 || this.Bounds.Width < commandBar.Width)
                {
                    this.rebar.u();
                }
            }
            // The bar gets a(this) again here, after the overflow step, for a bar that stayed in
            // this row.
            commandBar.a(this);
            // Handlers are hooked only on this path, so a bar pushed out above gets none from this
            // row.
            commandBar.Resize += new System.EventHandler(this.OnBarResize);
            commandBar.VisibleChanged += new System.EventHandler(this.OnBarVisibleChanged);
            this.UpdateBarsLength();
            if (this.commandBars.Count > 1)
            {
                if (this.horizontal)
                {
                    int minimumLeft = this.GetMinimumLeft(commandBar);
                    if (commandBar.Location.X == 0 && minimumLeft > 0)
                    {
                        ArrayList sortedBars = this.commandBars.a(this.horizontal, false);
                        if (sortedBars.Count > 0)
                        {
                            UICommandBar lastBar = (UICommandBar)sortedBars[sortedBars.Count - 1];
                            if (lastBar == commandBar && sortedBars.Count > 1)
                            {
                                lastBar = (UICommandBar)sortedBars[sortedBars.Count - 2];
                            }
                            int left = lastBar.ai().X + 1;
                            commandBar.c(new Point(left, commandBar.ai().Y));
                            commandBar.e(left);
                        }
                    }
                }
                else
                {
                    int minimumTop = this.GetMinimumTop(commandBar);
                    if (commandBar.Location.Y == 0 && minimumTop > 0)
                    {
                        ArrayList sortedBars = this.commandBars.a(this.horizontal, false);
                        if (sortedBars.Count > 0)
                        {
                            UICommandBar lastBar = (UICommandBar)sortedBars[sortedBars.Count - 1];
                            if (lastBar == commandBar && sortedBars.Count > 1)
                            {
                                lastBar = (UICommandBar)sortedBars[sortedBars.Count - 2];
                            }
                            int top = lastBar.ai().Y + 1;
                            commandBar.c(new Point(commandBar.ai().X, top));
                            commandBar.d(top);
                        }
                    }
                }
            }
            // With rebar.jx present and jx.A() null, a bar still at 0 steps past every other bar
            // at its current start whose RowIndex equals the new bar's storedRowIndex; each match
            // moves the start to that bar's Right, so matches chain. Example: matches at 0 with
            // Right 120, then at 120 with Right 200, visited in that order, leave the bar at 200.
            // An empty ai() is then seeded with the Location.
            if (this.rebar != null && this.rebar.jx != null && this.rebar.jx.A() == null)
            {
                if (this.horizontal)
                {
                    if (commandBar.Location.X == 0)
                    {
                        Point location = commandBar.Location;
                        foreach (UICommandBar other in this.CommandBars)
                        {
                            if (other != commandBar && other.Location.X == location.X && other.RowIndex == commandBar.storedRowIndex)
                            {
                                if (other.yd)
                                {
                                    other.f(true);
                                }
                                location = new Point(other.Right, location.Y);
                            }
                        }
                        commandBar.Location = location;
                    }
                }
                else
                {
                    if (commandBar.Location.Y == 0)
                    {
                        Point location = commandBar.Location;
                        foreach (UICommandBar other in this.CommandBars)
                        {
                            if (other != commandBar && other.Location.Y == location.Y && other.RowIndex == commandBar.storedRowIndex)
                            {
                                if (other.yd)
                                {
                                    other.f(true);
                                }
                                location = new Point(location.X, other.Bottom);
                            }
                        }
                        commandBar.Location = location;
                    }
                }
                if (commandBar.ai().IsEmpty)
                {
                    commandBar.c(commandBar.Location);
                }
            }
            if (this.IsFull)
            {
                this.ArrangeBars();
            }
            commandBar.Z();
            commandBar.aaz = false;
            this.UpdateRowWrapping();
        }

        /// <summary>
        /// Lets go of a bar leaving the row. The first removal while bars remain records that bar's
        /// RowIndex in SavedRowIndex. The bar is detached with a(null) and its handlers unhooked;
        /// C# delegate equality matches a new delegate on the same target and method, so this
        /// removes those OnBarAdded added. An emptied top-level row leaves the rebar's n() list,
        /// while an emptied overflow row asks its parent to rewrap, which may unlink it.
        /// </summary>
        void IRebarOwner.OnBarRemoved(UICommandBar commandBar)
        {
            if (this.savedRowIndex == -1 && this.commandBars.Count > 0)
            {
                this.SavedRowIndex = commandBar.RowIndex;
            }
            commandBar.a((RebarRow)null);
            commandBar.Resize -= new System.EventHandler(this.OnBarResize);
            commandBar.VisibleChanged -= new System.EventHandler(this.OnBarVisibleChanged);
            this.UpdateBarsLength();
            if (this.commandBars.Count == 0)
            {
                if (!this.HasParentRow)
                {
                    this.rebar.n().Remove(this);
                }
                else
                {
                    // During a move the parent is left alone, since the code moving bars rewraps
                    // the rows on its own afterward.
                    if (!this.movingBars)
                    {
                        this.parentRow.UpdateRowWrapping();
                    }
                }
            }
            else
            {
                this.RefreshLayout(true);
            }
            // Outside a move, rebar.u() runs and this row rewraps, which may pull bars in from the
            // next row.
            if (!this.movingBars)
            {
                this.rebar.u();
                this.UpdateRowWrapping();
            }
        }

        /// <summary>
        /// barsLength is refreshed before rebar.u() and the rewrap run.
        /// </summary>
        void IRebarOwner.Invalidate()
        {
            this.UpdateBarsLength();
            this.rebar.u();
            this.UpdateRowWrapping();
        }

        internal void RefreshLayout(bool grow)
        {
        }

        /// <summary>
        /// Unlike IsInitializing, this reads rebar without a null check, so the row needs a rebar
        /// when it is called.
        /// </summary>
        UICommandManager IRebarOwner.GetCommandManagerOwner()
        {
            return this.rebar.CommandManager;
        }

        // The rebar (UIRebar) reaches the row under these names: its bars, its thickness with the rows
        // wrapped below it, its index and the index asked for when it was dragged, the thickness its
        // bars need, and its orientation.
        internal UICommandBarCollection GetBars() { return this.commandBars; }
        internal int GetExtent() { return this.TotalThickness; }
        internal int GetIndex() { return this.rowIndex; }
        /// <summary>
        /// Sets only this row's index; rows chained after it keep theirs.
        /// </summary>
        internal void SetIndex(int index) { this.rowIndex = index; }
        internal int GetRequestedIndex() { return this.savedRowIndex; }
        /// <summary>
        /// Setting -1 lets OnBarRemoved record the next removed bar's row index again.
        /// </summary>
        internal void SetRequestedIndex(int index) { this.savedRowIndex = index; }
        internal int MeasureExtent() { return this.MaxBarExtent; }
        internal void SetHorizontal(bool value) { this.horizontal = value; }
        internal void RestoreBars() { this.ResetBarPositions(); }
        /// <summary>
        /// True after one bar was handled, false when nothing in this row was left to handle.
        /// </summary>
        internal bool ArrangeLines() { return this.WrapOverflowingBar(); }

        // The command bar (UICommandBar) reaches the row under these names: its bounds and bars, the
        // lowest and highest place a bar may take on it, the end a bar may reach and the length that
        // fits it, and the push of the bars that follow a moved bar.
        internal ref Rectangle ayc { get { return ref this.Bounds; } }
        internal UICommandBarCollection a() { return this.commandBars; }
        /// <summary>
        /// Returns the bar collection, the same one a() and GetBars() return.
        /// </summary>
        internal UICommandBarCollection Rows { get { return this.commandBars; } }
        internal bool cyx(UICommandBar bar) { return this.commandBars.Contains(bar); }
        internal int a(UICommandBar bar) { return this.GetMinimumLeft(bar); }
        internal int b(UICommandBar bar) { return this.GetMinimumTop(bar); }
        internal int c(UICommandBar bar) { return this.GetMaximumTop(bar); }
        internal int d(UICommandBar bar) { return this.GetMaximumLeft(bar); }
        internal int e(UICommandBar bar) { return this.GetBarLimit(bar); }
        internal int f(UICommandBar bar) { return this.GetFittingLength(bar); }
        // A bar may reach the row's end only while the bars fill the row (f); a bar may grow while the row lays
        // its bars out (h); a bar keeps its place while the row moves its bars (i).
        internal bool f() { return this.BarsFillRow(); }
        internal bool h() { return this.LayoutEnabled; }
        internal bool i() { return this.movingBars; }
        internal void a(UICommandBar bar, int delta) { this.PushBarsHorizontally(bar, delta); }
        internal void b(UICommandBar bar, int delta) { this.PushBarsVertically(bar, delta); }
        internal void cyz() { this.UpdateBarsLength(); }
        // The row's thickness: the thickest visible docked bar's (a bar reads it as its own under am()).
        internal int d() { return this.MaxBarExtent; }
        /// <summary>
        /// Reads and writes the row-local customizing flag that IsCustomizing ORs with the command
        /// manager's state.
        /// </summary>
        internal bool ayd { get { return this.customizing; } set { this.customizing = value; } }

        /// <summary>
        /// false does nothing; true refreshes barsLength before ArrangeBars, which still acts only
        /// when bars fill the row.
        /// </summary>
        internal void SetNeedsArrange(bool value)
        {
            if (value)
            {
                this.UpdateBarsLength();
                this.ArrangeBars();
            }
        }
    }
}
