/*
 * Holds a totals row under a parent row. It takes its table from the parent, and its group only
 * when the parent is a group row.
 */
namespace Janus.Web.Data
{
    public class JanusTotalRow : JanusRow
    {
        JanusRow parentRow;

        internal JanusTotalRow(JanusRow parentRow) {
            this.parentRow = parentRow;
        }

        public override JanusTableBase Table {
            get { return this.parentRow.Table; }
        }

        public override JanusRow ParentRow {
            get { return this.parentRow; }
        }

        public override JanusGroupBase Group {
            get {
                if (parentRow is JanusGroupRow) {
                    return parentRow.Group;
                }
                return null;
            }
        }

        public override bool IsRowVisible() {
            var groupRow = parentRow as JanusGroupRow;
            // When the table's zu() is GroupTotals.Always, a total under a group row is visible
            // exactly when that group row is. Otherwise the base rule applies.
            if (groupRow != null && Table != null && Table.zu() == GroupTotals.Always) {
                return groupRow.IsRowVisible();
            }
            return base.IsRowVisible();
        }
    }
}
