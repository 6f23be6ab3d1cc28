/*
 * Gives screen readers an object for a button drawn inside a grid cell, such as a drop-down or
 * spin button. The object holds the row, the column and the button kind. Bounds and Parent ask the
 * owning grid, reached through the row's table, for the button's rectangle and for the enclosing
 * cell object. Role turns the button kind into an accessibility role. The default action moves the
 * grid to the row and, when a column is known, starts editing that cell.
 */
namespace Janus.Windows.GridEX.Accessibility
{
    using Janus.Windows.GridEX.Internal;
    using System.Drawing;
    using System.Windows.Forms;

    internal class GridEXButtonAccObj : AccessibleObject
    {
        // Fields
        private GridEXColumn column;
        /// <summary>
        /// Selects which part of the cell layout Bounds measures and which role Role reports.
        /// </summary>
        private LayoutItemType layoutItemType;
        private Janus.Data.JanusRow parentRow;

        // Methods
        internal GridEXButtonAccObj(Janus.Data.JanusRow parentRow, GridEXColumn col, LayoutItemType buttonType)
        {
            this.column = col;
            this.parentRow = parentRow;
            this.layoutItemType = buttonType;
        }

        public override void DoDefaultAction()
        {
            // Total rows get no action: nothing is moved, focused or edited.
            if (!(this.parentRow is Janus.Data.JanusTotalRow))
            {
                if (this.column != null)
                {
                    // The grid is moved to the row and column and focused before EditMode is
                    // switched on, so editing opens in this cell.
                    GridEX gridEX = this.column.GridEX;
                    GridEXRow row = gridEX.GetRow(this.parentRow);
                    gridEX.MoveTo(row);
                    gridEX.CurrentColumn = this.column;
                    gridEX.Focus();
                    this.column.GridEX.EditMode = EditMode.EditOn;
                }
                else if (base.State != AccessibleStates.Invisible)
                {
                    // Without a column the action only selects the row, and it is skipped when
                    // State equals Invisible exactly.
                    GridEX grid2 = ((GridEXTable) this.parentRow.Table).GridEX;
                    grid2.MoveTo(grid2.GetRow(this.parentRow));
                }
            }
        }

        // Properties
        public override Rectangle Bounds
        {
            get
            {
                GridEX gridEX = ((GridEXTable) this.parentRow.Table).GridEX;
                if (gridEX != null)
                {
                    // The row's accessible object from GetItemObject and the button kind locate
                    // the button within the cell; the as-cast passes null when that object is not
                    // a GridEXBaseAccObj.
                    Rectangle cellLayoutBounds = gridEX.GetCellLayoutBounds(gridEX.GetItemObject(this.parentRow) as GridEXBaseAccObj, this.column, false, this.layoutItemType);
                    return cellLayoutBounds;
                }
                return base.Bounds;
            }
        }

        public override string DefaultAction
        {
            get
            {
                return global::a.cli("ᒹᓛᓎᓜᓜ");
            }
        }

        public override string Description
        {
            get
            {
                return (((this.column != null) ? this.column.Caption : null) + global::a.cli("ᒉᒫᓞᓝᓝᓘᓗ"));
            }
        }

        public override string Name
        {
            get
            {
                return "Cell Button";
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                try
                {
                    // Any exception from the table cast or the cell lookup makes Parent return
                    // null instead of propagating.
                    AccessibleObject cellInfo = ((GridEXTable) this.parentRow.Table).GridEX.GetCellInfo(this.parentRow, this.column);
                    return cellInfo;
                }
                catch
                {
                    return null;
                }
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                if (this.layoutItemType == LayoutItemType.CellDropDownButton)
                {
                    return AccessibleRole.ButtonDropDown;
                }
                if ((this.layoutItemType == LayoutItemType.CellUpButton) || (this.layoutItemType == LayoutItemType.CellDownButton))
                {
                    return AccessibleRole.SpinButton;
                }
                return AccessibleRole.PushButton;
            }
        }
    }
}
