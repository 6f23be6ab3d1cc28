using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.Common;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;
using Microsoft.Win32;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		private string RowHeadersCss()
		{
			var result = this.RowHeaders == InheritableBoolean.True;
			
			if (!result && this.RootTable != null)
				foreach (GridEXTable t in this.Tables)
					if (t.f() == InheritableBoolean.True)
					{
						result = true;
						break;
					}
			
			if (!result)
				return "null";

			return string.Format("var sp=document.getElementById('{0}_RowHeaders');sp.style.backgroundColor='{1}';sp.style.color='{2}';", this.d(), this.f(), this.e());
		}

		/// <summary>
		/// Returns the JavaScript commands that describe the row headers of group rows and of rows whose children are loaded.
		/// </summary>
		/// <returns>The JavaScript commands that describe the row headers of group rows and of rows whose children are loaded.</returns>
		private string MarkExpandedGroupRowHeadersRequired()
		{
			var regFunction = false;
			
			for (var i = 0; i < this.Tables.Count && !regFunction; i++)
				if (this.Tables[i].e())
					regFunction = true;

			if (regFunction)
			{
				var result = new StringBuilder();
				var rows = !this.IsPagingAllowed() ? this.GetShownRows() : this.GetDataRowsInPage();
				
				foreach (var row in rows)
				{
					if (row is JanusGroupRow)
					{
						if (row.Table is GridEXTable)
						{
							var t = (row.Table as GridEXTable);
							
							if (t.e() && t.f())
							{
								if (result.Length > 0)
									result.Append("|");

								result.AppendFormat("gn('{0}','{1}',{2},{3});", string.Format("{0}_{1}", this.ClientID, (row.Tag as RowPositionTag).rowPosition), t.e(), this.a(row, row.Table).Length, this.c(row, row.Table).Length);
							}
						}
					}
					else if (row is JanusDataRow && row.Table is GridEXTable)
					{
						var t = (row.Table as GridEXTable);

						if (row.ChildrenLoaded)
						{
							if (t.HierarchicalMode == HierarchicalMode.UseChildTables)
							{
								foreach (GridEXTable childTable in t.ChildTables)
								{
									if (childTable.e())
									{
										if (result.Length > 0)
											result.Append("|");

										result.AppendFormat("gn('{0}','{1}',{2},{3});", string.Format("{0}_{1}", this.ClientID, (row.Tag as RowPositionTag).rowPosition), childTable.e(), this.a(row, childTable).Length, this.c(row, childTable).Length);
									}
								}
							}
							else if (t.e())
							{
								if (result.Length > 0)
									result.Append("|");

								result.AppendFormat("gn('{0}','{1}',{2},{3});", string.Format("{0}_{1}", this.ClientID, (row.Tag as RowPositionTag).rowPosition), t.e(), this.a(row, row.Table).Length, this.c(row, row.Table).Length);
							}
						}
					}
				}

				return result.ToString();
			}

			return string.Empty;
		}

		private void RegisterStartupCommands()
		{
			if (this.IsDesignMode())
				return;

			if (this.ahr == null)
				this.ahr = new StringBuilder();
			this.ahr.Remove(0, this.ahr.Length);

			this.RegisterGridEXClientDefinition();

			if (this.IsAjaxCallback())
				JanusCommon.RegisterAJAXClientScriptBlockEx(this.e(), this, typeof(GridEX), $"{this.ClientID}_initScript", $"{this.ClientID}_initScript();", this.a(this.ahr.ToString(), string.Empty));
			else
				this.Page.ClientScript.RegisterClientScriptBlock(typeof(GridEX), $"{this.ClientID}_initScript", $"<script language=\"javascript\" type=\"text/javascript\">{this.ahr}</script>");

			this.RegisterStartupScript();
		}

		private string BuiltInRowsJs()
		{
			if ((this.AllowPaging == AllowPaging.Custom && (this.ajs == null || this.ajs.Count == 0)) || (this.AllowPaging != AllowPaging.Custom && (this.ago == null || this.ago.Count == 0)))
				return string.Empty;

			var builder = new StringBuilder();
			if (this.ago != null)
			{
				for (var i = 0; i < this.ago.Count; i++)
					if (this.ago[i] != null)
					{
						var row = this.ago[i] as JanusDataRow;
						var gridExRow = this.b(row);
						var builder2 = string.Format("{0},{1},32,0|,0,0,0|0,0,0,0{2}", i, gridExRow.Table.e(), gridExRow.bfz());
						if (i > 0)
							builder.Append("|");
						builder.Append(builder2);
					}
			}
			else if (this.ajs != null)
			{
				for (var i = 0; i < this.ajs.Count; i++)
					if (this.ajs[i] != null)
					{
						var insertedRow = this.ajs[i] as JNSBE;
						var builder3 = string.Format("{0},{1},32,0|,0,0,0|0,0,0,0{2}", i, this.RootTable.e(), insertedRow.a(i));
						if (i > 0)
							builder.Append("|");
						builder.Append(builder3);
					}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Returns the JavaScript that represents all available conditions for the filter row search feature.
		/// </summary>
		/// <returns>The JavaScript that represents all available conditions for the filter row search feature.</returns>
		private string BuiltInFilterRowConditions()
		{
			if (this.RootTable == null)
				return "null";

			var flag = false;
			
			foreach (GridEXColumn column in this.RootTable.Columns)
				if (column.Visible)
					if (column.FilterEditType != FilterEditType.NoEdit)
					{
						if (column.aum() == FilterRowButtonStyle.ConditionOperatorDropDown)
						{
							flag = true;
							break;
						}
					}

			if (flag)
			{
				var result = new StringBuilder();
				var objArray3 = new object[] { -1, this.BuiltInTexts[GridEXBuiltInText.FilterRowConditionClear], this.bbf("FilterRowConditionClear"), 1, this.BuiltInTexts[GridEXBuiltInText.FilterRowConditionEqual], this.bbf("FilterRowConditionEqual"), 2, this.BuiltInTexts[GridEXBuiltInText.FilterRowConditionNotEqual], this.bbf("FilterRowConditionNotEqual"), 11, this.BuiltInTexts[GridEXBuiltInText.FilterRowConditionBeginsWith], this.bbf("FilterRowConditionBeginsWith"), 12, this.BuiltInTexts[GridEXBuiltInText.FilterRowConditionEndsWith], this.bbf("FilterRowConditionEndsWith"), 9, this.BuiltInTexts[GridEXBuiltInText.FilterRowConditionContains], this.bbf("FilterRowConditionContains"), 3, this.BuiltInTexts[GridEXBuiltInText.FilterRowConditionGreaterThan], this.bbf("FilterRowConditionGreaterThan"), 5, this.BuiltInTexts[GridEXBuiltInText.FilterRowConditionGreaterThanOrEqual], this.bbf("FilterRowConditionGreaterThanOrEqual"), 4, this.BuiltInTexts[GridEXBuiltInText.FilterRowConditionLessThan], this.bbf("FilterRowConditionLessThan"), 6, this.BuiltInTexts[GridEXBuiltInText.FilterRowConditionLessThanOrEqual], this.bbf("FilterRowConditionLessThanOrEqual"), 15, this.BuiltInTexts[GridEXBuiltInText.FilterRowConditionIsEmpty], string.Empty, 0x10, this.BuiltInTexts[GridEXBuiltInText.FilterRowConditionNotIsEmpty], string.Empty };
				
				for (var i = 0; i < objArray3.Length; i += 3)
				{
					result.AppendFormat("{{v:{0},t:'{1}',img:'{2}'}}", objArray3[i], objArray3[i + 1], objArray3[i + 2]);
					
					if (result.Length > 0)
						result.Append(",");
				}
				
				return $"new Array({result})";
			}

			return "null";
		}
	}
}
