using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	public partial class GridEXTable
	{

		internal void RethinkFormatStyles()
		{
			if (this.alternatingRowFormatStyleValue != null && this.alternatingRowFormatStyleValue.IsEmpty())
				this.alternatingRowFormatStyleValue = null;
			if (this.groupByBoxInfoFormatStyleValue != null && this.groupByBoxInfoFormatStyleValue.IsEmpty())
				this.groupByBoxInfoFormatStyleValue = null;
			if (this.rowFormatStyleValue != null && this.rowFormatStyleValue.IsEmpty())
				this.rowFormatStyleValue = null;
			if (this.headerFormatStyleValue != null && this.headerFormatStyleValue.IsEmpty())
				this.headerFormatStyleValue = null;
			if (this.rowHeaderFormatStyleValue != null && this.rowHeaderFormatStyleValue.IsEmpty())
				this.rowHeaderFormatStyleValue = null;
			if (this.groupFormatStyle != null && this.groupFormatStyle.IsEmpty())
				this.groupFormatStyle = null;
			if (this.totalRowFormatStyleValue != null && this.totalRowFormatStyleValue.IsEmpty())
				this.totalRowFormatStyleValue = null;
			if (this.groupTotalRowFormatStyleValue != null && this.groupTotalRowFormatStyleValue.IsEmpty())
				this.groupTotalRowFormatStyleValue = null;

			foreach (GridEXColumn col in this.Columns)
				col.RethinkFormatStyle();
			foreach (GridEXColumnSet colSet in this.columnSetsValue)
				colSet.RethinkFormatStyle();
			foreach (GridEXFormatCondition formatCondition in this.formatConditions)
				formatCondition.SilverCheck();
			foreach (GridEXTable childTable in this.ChildTables)
				childTable.RethinkFormatStyles();
		}


		internal GridEXFormatStyle GetGroupFormatStyle(bool totalRow)
		{
			if (totalRow)
			{
				GridEXFormatStyle f = new GridEXFormatStyle((IFormatStyleOwner)null, PredefinedStyle.GroupRowFormatStyle);

				if (gridEXValue != null)
				{
					f = f.Combine(gridEXValue.DefaultAlphaLevel, gridEXValue.UseBlendColors, gridEXValue.UseAlphaLevels, gridEXValue.BlendColor);
					f = f.Combine(gridEXValue.GroupRowFormatStyle, false, false);
				}

				if (this.groupFormatStyle != null)
					f = f.Merge(this.groupFormatStyle);

				return f;
			}
			else
			{
				if (gridEXValue != null)
					return gridEXValue.GetDefaultFormatStyle(this);
				return this.groupFormatStyle;
			}
		}
	}
}
