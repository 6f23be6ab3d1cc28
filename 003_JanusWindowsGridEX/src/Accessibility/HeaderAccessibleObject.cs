/*
 * Exposes one grid header cell to accessibility clients: a column header when a column is
 * supplied, and a row header when the column is null. Role, name, value, state and default action
 * all branch on that null check. The default action toggles sort direction on the column's group
 * or sort key, or makes the column the table's only sort key. Bounds, Parent and Select find the
 * owning grid through the column or, for row headers, through the row's table.
 */
namespace Janus.Windows.GridEX.Accessibility
{
    using System.Drawing;
    using System.Windows.Forms;
    using Janus.Data;

    internal class HeaderAccessibleObject : AccessibleObject, JNSEG
    {
        /// <summary>
        /// Null when this object stands for a row header.
        /// </summary>
        private GridEXColumn column;
        /// <summary>
        /// Used to reach the grid and the accessible parent, and is the only route to the grid when
        /// there is no column.
        /// </summary>
        private JanusRow row;

        internal HeaderAccessibleObject(JanusRow parentRow, GridEXColumn col)
        {
            this.column = col;
            this.row = parentRow;
        }
        
        public override string DefaultAction
        {
            get
            {
                // Only columns of a grid with AutomaticSort describe an action; row headers and
                // other grids get the base text.
                if ((this.column != null) && this.column.GridEX.AutomaticSort)
                {
                    // The text differs for Ascending versus any other current SortOrder, matching
                    // the flip DoDefaultAction performs.
                    if (this.column.SortOrder == Janus.Windows.GridEX.SortOrder.Ascending)
                    {
                        return global::a.cli("ᒼᓘᓛᓝᒉᒭᓎᓜᓌᓎᓗᓍᓒᓗᓐ");
                    }
                    return global::a.cli("ᒼᓘᓛᓝᒉᒪᓜᓌᓎᓗᓍᓒᓗᓐ");
                }
                return base.DefaultAction;
            }
        }

        public override void DoDefaultAction()
        {
            if ((this.column != null) && this.column.GridEX.AutomaticSort)
            {
                // Grouping is checked before sorting, so a grouped column only flips its group
                // order and leaves the table's SortKeys alone.
                if (this.column.IsGrouped)
                {
                    // Any order other than Ascending becomes Ascending, so repeated calls
                    // alternate between the two.
                    if (this.column.Group.SortOrder == Janus.Windows.GridEX.SortOrder.Ascending)
                    {
                        this.column.Group.SortOrder = Janus.Windows.GridEX.SortOrder.Descending;
                    }
                    else
                    {
                        this.column.Group.SortOrder = Janus.Windows.GridEX.SortOrder.Ascending;
                    }
                    return;
                }
                if (this.column.IsSorted)
                {
                    if (this.column.SortKey.SortOrder == Janus.Windows.GridEX.SortOrder.Ascending)
                    {
                        this.column.SortKey.SortOrder = Janus.Windows.GridEX.SortOrder.Descending;
                    }
                    else
                    {
                        this.column.SortKey.SortOrder = Janus.Windows.GridEX.SortOrder.Ascending;
                    }
                    return;
                }
                // Clearing first makes this column the only sort key: a table sorted by two other
                // columns ends up sorted by this one alone.
                this.column.Table.SortKeys.Clear();
                this.column.Table.SortKeys.Add(this.column);
            }
        }

        GridEXColumn JNSEG.Column
        {
            get
            {
                return this.column;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                GridEX gridEX;
                // Row headers have no column, so the grid comes from the row's table cast to
                // GridEXTable.
                if (this.column != null)
                {
                    gridEX = this.column.GridEX;
                }
                else
                {
                    gridEX = ((GridEXTable) this.row.Table).GridEX;
                }
                if (gridEX != null)
                {
                    // The as-cast yields null when the parent is some other type, and that null is
                    // passed on unchanged.
                    JNSL parent = this.Parent as JNSL;
                    return gridEX.a(parent, this.column, false);
                }
                // Without a grid, the base bounds are reported.
                return base.Bounds;
            }
        }

        public override string Name
        {
            get
            {
                // A row header and a column with a null or empty caption each get their own fixed
                // name; otherwise the caption is used.
                if (this.column == null)
                {
                    return global::a.cli("ᒻᓘᓠᒉᒱᓎᓊᓍᓎᓛ");
                }
                if (!string.IsNullOrEmpty(this.column.Caption))
                {
                    return this.column.Caption;
                }
                return global::a.cli("ᒬᓘᓕᓞᓖᓗᒉᒱᓎᓊᓍᓎᓛ");
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                GridEX gridEX;
                if (this.column != null)
                {
                    gridEX = this.column.GridEX;
                }
                else
                {
                    gridEX = ((GridEXTable) this.row.Table).GridEX;
                }
                if (gridEX != null)
                {
                    // The parent is looked up from the grid by this header's row, so every header
                    // of one row shares it.
                    return gridEX.n(this.row);
                }
                return null;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                if (this.column == null)
                {
                    return AccessibleRole.RowHeader;
                }
                return AccessibleRole.ColumnHeader;
            }
        }

        public override void Select(AccessibleSelection flags)
        {
            // Only a None selection on a column header does work here; other flags and row headers
            // go straight to the base call.
            if ((flags == AccessibleSelection.None) && (this.column != null))
            {
                GridEX gridEX = this.column.GridEX;
                if (gridEX != null)
                {
                    // Root-table columns are handed to the grid directly, without walking the
                    // accessible parents.
                    if (this.column.Table == gridEX.RootTable)
                    {
                        gridEX.c(this.column);
                        return;
                    }
                    JNSL parent = this.Parent as JNSL;
                    if (parent != null)
                    {
                        JNSK tableObject = parent.Parent as JNSK;
                        if (tableObject != null)
                        {
                            PRIREREL item = null;
                            // With exactly one child, the table object's own parent is selected;
                            // otherwise its second child is, before the column is handed to the
                            // grid.
                            if (tableObject.GetChildCount() == 1)
                            {
                                item = tableObject.Parent as PRIREREL;
                            }
                            else
                            {
                                item = tableObject.GetChild(1) as PRIREREL;
                            }
                            if (item != null)
                            {
                                item.Select(AccessibleSelection.None);
                            }
                        }
                        // Reached only when the parent is a JNSL, so a missing parent skips the
                        // grid call entirely.
                        gridEX.c(this.column);
                    }
                }
            }
            // Runs for every call except the root-table path, which returns early.
            base.Select(flags);
        }

        public override AccessibleStates State
        {
            get
            {
                GridEX gridEX;
                // Column headers are Selectable when visible, else Invisible.
                if (this.column != null)
                {
                    if (this.column.Visible)
                    {
                        return AccessibleStates.Selectable;
                    }
                    return AccessibleStates.Invisible;
                }
                gridEX = ((GridEXTable) this.row.Table).GridEX;
                if (gridEX == null)
                {
                    return AccessibleStates.Invisible;
                }
                // In table view a row header shows only if the table displays row headers; any
                // other view reports no special state.
                if (gridEX.View == Janus.Windows.GridEX.View.TableView)
                {
                    if (((GridEXTable) this.row.Table).ShouldDisplayRowHeaders)
                    {
                        return AccessibleStates.None;
                    }
                    return AccessibleStates.Invisible;
                }
                return AccessibleStates.None;
            }
        }

        public override string Value
        {
            get
            {
                if (this.column != null)
                {
                    // Unlike Name, this returns the caption as is, even when it is empty.
                    return this.column.Caption;
                }
                return base.Value;
            }
        }
    }
}
