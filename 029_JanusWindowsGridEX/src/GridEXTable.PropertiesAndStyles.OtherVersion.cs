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
			if (this.alt != null && this.alt.IsEmpty())
				this.alt = null;
			if (this.alo != null && this.alo.IsEmpty())
				this.alo = null;
			if (this.alp != null && this.alp.IsEmpty())
				this.alp = null;
			if (this.alr != null && this.alr.IsEmpty())
				this.alr = null;
			if (this.alq != null && this.alq.IsEmpty())
				this.alq = null;
			if (this.alu != null && this.alu.IsEmpty())
				this.alu = null;
			if (this.alw != null && this.alw.IsEmpty())
				this.alw = null;
			if (this.alv != null && this.alv.IsEmpty())
				this.alv = null;

			foreach (GridEXColumn col in this.Columns)
				col.RethinkFormatStyle();
			foreach (GridEXColumnSet colSet in this.ajy)
				colSet.RethinkFormatStyle();
			foreach (GridEXFormatCondition formatCondition in this.akt)
				formatCondition.SilverCheck();
			foreach (GridEXTable childTable in this.ChildTables)
				childTable.RethinkFormatStyles();
		}


		internal GridEXFormatStyle GetGroupFormatStyle(bool totalRow)
		{
			if (totalRow)
			{
				GridEXFormatStyle f = new GridEXFormatStyle((IFormatStyleOwner)null, PredefinedStyle.GroupRowFormatStyle);

				if (ajx != null)
				{
					f = f.Combine(ajx.DefaultAlphaLevel, ajx.UseBlendColors, ajx.UseAlphaLevels, ajx.BlendColor);
					f = f.Combine(ajx.GroupRowFormatStyle, false, false);
				}

				if (this.alu != null)
					f = f.Merge(this.alu);

				return f;
			}
			else
			{
				if (ajx != null)
					return ajx.GetDefaultFormatStyle(this);
				return this.alu;
			}
		}
	}
}
