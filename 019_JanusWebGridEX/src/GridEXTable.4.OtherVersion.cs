using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security;
using System.Runtime.CompilerServices;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	public partial class GridEXTable
	{
		internal string ResolveTotalImage()
		{
			if (GridEX.HasVisualStyleVersion || GridEX.HasDownLevelVisualStyle)
			{
				if (!GridEX.IsCustom)
				{
					return GridEX.a().a(global::a.asl("ᓜᓞᓖᒗᓐᓒᓏ"));
				}
			}
			string str = TotalImage;

			if (str.Length == 0)
			{
				if (ParentTable != null)
				{
					return ParentTable.ResolveTotalImage();
				}
				return GridEX.l();
			}
			return str;
		}

		internal GridEXFormatStyle ResolveHeaderFormatStyle()
		{
			if (ParentTable == null)
			{
				GridEXFormatStyle jql = new GridEXFormatStyle(GridEX, GridEX.HeaderFormatStyle);
				jql.b(GridEX.ControlStyle);
				jql.MergeWith(HeaderFormatStyle);
				return jql;
			}

			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveHeaderFormatStyle());
			jqm.MergeWith(HeaderFormatStyle);
			return jqm;
		}

		internal GridEXFormatStyle ResolveGroupByBoxInfoFormatStyle()
		{
			if (ParentTable == null)
			{
				GridEXFormatStyle jql = new GridEXFormatStyle(GridEX, GridEX.GroupByBoxInfoFormatStyle);
				jql.b(GridEX.ControlStyle);
				jql.MergeWith(GroupByBoxInfoFormatStyle);
				return jql;
			}

			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveGroupByBoxInfoFormatStyle());
			jqm.MergeWith(GroupByBoxInfoFormatStyle);
			return jqm;
		}

		internal GridEXFormatStyle ResolveGroupRowFormatStyle()
		{
			if (ParentTable == null)
			{
				GridEXFormatStyle jql = new GridEXFormatStyle(GridEX, GridEX.GroupRowFormatStyle);
				jql.b(GridEX.ControlStyle);
				jql.MergeWith(GroupRowFormatStyle);
				return jql;
			}

			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveGroupRowFormatStyle());
			jqm.MergeWith(GroupRowFormatStyle);
			return jqm;
		}

		internal GridEXFormatStyle ResolveGroupIndentFormatStyle()
		{
			if (ParentTable == null)
			{
				GridEXFormatStyle jql = new GridEXFormatStyle(GridEX, GridEX.GroupIndentFormatStyle);
				jql.b(GridEX.ControlStyle);
				jql.MergeWith(GroupIndentFormatStyle);
				return jql;
			}

			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveGroupIndentFormatStyle());
			jqm.MergeWith(GroupIndentFormatStyle);
			return jqm;
		}

		internal GridEXFormatStyle ResolveGroupRowIndentJunctionFormatStyle()
		{
			if (ParentTable == null)
			{
				GridEXFormatStyle jql = new GridEXFormatStyle(GridEX, GridEX.GroupRowIndentJunctionFormatStyle);
				jql.b(GridEX.ControlStyle);
				jql.MergeWith(GroupRowIndentJunctionFormatStyle);
				return jql;
			}
			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveGroupRowIndentJunctionFormatStyle());
			jqm.MergeWith(GroupRowIndentJunctionFormatStyle);
			return jqm;
		}

		internal GridEXFormatStyle ResolveGroupTotalRowFormatStyle()
		{
			if (ParentTable == null)
			{
				GridEXFormatStyle jql = new GridEXFormatStyle(GridEX, GridEX.GroupTotalRowFormatStyle);
				jql.b(GridEX.ControlStyle);
				jql.MergeWith(GroupTotalRowFormatStyle);
				return jql;
			}
			GridEXFormatStyle jqm = new GridEXFormatStyle(GridEX, ParentTable.ResolveGroupTotalRowFormatStyle());
			jqm.MergeWith(GroupTotalRowFormatStyle);
			return jqm;
		}
	}
}
