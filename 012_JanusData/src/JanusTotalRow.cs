/*
 * Summary row attached to a group or table row. It takes its table and parent from that row and
 * reports a group only under a group row. Under a group whose totals are Visible, it follows that
 * group row's visibility; otherwise base visibility applies.
 */
namespace Janus.Data
{
	public class JanusTotalRow : JanusRow
	{
		private JanusRow parentRow;

		internal JanusTotalRow(JanusRow parentRow)
		{
			this.parentRow = parentRow;
		}

		public override JanusTableBase Table
		{
			get
			{
				return parentRow.Table;
			}
		}

		public override JanusRow ParentRow
		{
			get
			{
				return parentRow;
			}
		}

		public override JanusGroupBase Group
		{
			get
			{
				if (parentRow is JanusGroupRow)
				{
					return parentRow.Group;
				}
				return null;
			}
		}

		public override bool IsRowVisible()
		{
			JanusGroupRow groupRow = parentRow as JanusGroupRow;
			if (groupRow != null)
			{
				JanusGroupBase group = groupRow.Group;
				if (group != null && group.TotalVisibility == GroupTotalVisibility.Visible)
				{
					return groupRow.IsRowVisible();
				}
			}
			return base.IsRowVisible();
		}	
	}
}
