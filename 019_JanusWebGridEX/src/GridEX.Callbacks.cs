// The grid's answers to the callbacks that its dispatcher (RaiseCallbackEvent) names: each reads the request's
// argument ("command" or "command:value"), changes the grid, and the dispatcher then renders the grid into the
// answer, or the handler writes the answer itself (the hierarchy and a parent row's child rows).
using System;
using System.IO;
using System.Text;
using System.Web.UI;
using System.Xml;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		/// <summary>
		/// The value part of a callback argument ("command:value"), or an empty string.
		/// </summary>
		private static string CallbackValue(string argument)
		{
			int index = argument.IndexOf(':');
			return index < 0 ? string.Empty : argument.Substring(index + 1);
		}

		/// <summary>
		/// The grid is drawn again: it is bound first when it has no rows yet (load on demand).
		/// </summary>
		private void ProcessDrawGridCallback(string argument)
		{
			this.EnsureDataBound();
		}

		/// <summary>
		/// The client hid columns of the root table ("ColumnsCollapsed:index,index..."): they are hidden here too.
		/// </summary>
		private void ProcessColumnsCollapsedCallback(string argument)
		{
			if (this.RootTable == null)
			{
				return;
			}
			foreach (string part in CallbackValue(argument).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int index;
				if (int.TryParse(part, out index) && index >= 0 && index < this.RootTable.Columns.Count)
				{
					this.RootTable.Columns[index].Visible = false;
				}
			}
		}

		/// <summary>
		/// The drop-down of the grid whose id the argument names ("command:id"), or null.
		/// </summary>
		private GridEXDropDown CallbackDropDown(string argument)
		{
			string id = CallbackValue(argument);
			int end = id.IndexOf(':');
			if (end >= 0)
			{
				id = id.Substring(0, end);
			}
			if (this._dropDownList != null)
			{
				foreach (GridEXDropDown dropDown in this._dropDownList)
				{
					if (dropDown.ID == id || dropDown.ClientID == id)
					{
						return dropDown;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A drop-down of the grid opens: it is bound, so that its rows are drawn with the grid.
		/// </summary>
		private void ProcessDropDownPopupCallback(string argument)
		{
			GridEXDropDown dropDown = this.CallbackDropDown(argument);
			if (dropDown != null)
			{
				dropDown.DataBind();
			}
		}

		/// <summary>
		/// The same, for a drop-down opened at one of its items.
		/// </summary>
		private void ProcessDropDownPopupContentByItem(string argument)
		{
			this.ProcessDropDownPopupCallback(argument);
		}

		/// <summary>
		/// The HTML of the drop-down that the callback's argument names, bound; empty when it names none.
		/// </summary>
		private string RenderDropDownPopupContent()
		{
			GridEXDropDown dropDown = this.CallbackDropDown(this.callbackArgument);
			if (dropDown == null)
			{
				return string.Empty;
			}
			dropDown.DataBind();
			StringWriter output = new StringWriter();
			dropDown.RenderControl(new HtmlTextWriter(output));
			return output.ToString();
		}

		/// <summary>
		/// The page of a grouped grid changes ("GroupPage:page").
		/// </summary>
		private void ProcessGroupPageCallback(string argument)
		{
			this.GoToPageFromArgument(argument);
		}

		/// <summary>
		/// The filter row's button: the values typed in the filter row filter the root table.
		/// </summary>
		private void ProcessFilterRowButtonClick()
		{
			GridEXRow filterRow = this.FilterRow;
			if (filterRow != null)
			{
				this.ApplyFilterRow(filterRow);
			}
		}

		/// <summary>
		/// The edited row's values (posted with the callback) are written to the data source.
		/// </summary>
		private void ProcessUpdateRowCallback(string argument)
		{
			this.UpdateData();
		}

		/// <summary>
		/// The edit of the row that the argument names ("CancelRow:row id") is cancelled.
		/// </summary>
		private void ProcessCancelRowCallback(string argument)
		{
			if (CallbackValue(argument).Length == 0)
			{
				return;
			}
			GridEXRow row = this.GetRowFromArgument(argument);
			if (row != null)
			{
				row.CancelEdit();
			}
		}

		/// <summary>
		/// The grid's tables as an XML document: each table with its key, its parent table's key and its number of
		/// child tables, in hierarchy order.
		/// </summary>
		private string GetHierarchyInfo()
		{
			XmlDocument document = new XmlDocument();
			XmlElement root = document.CreateElement("Hierarchy");
			document.AppendChild(root);
			if (this.RootTable != null)
			{
				this.AppendHierarchyInfo(root, this.RootTable);
			}
			return document.OuterXml;
		}

		private void AppendHierarchyInfo(XmlElement parent, GridEXTable table)
		{
			XmlElement element = parent.OwnerDocument.CreateElement("Table");
			element.SetAttribute("Key", table.Key);
			element.SetAttribute("ParentKey", table.ParentTable == null ? string.Empty : table.ParentTable.Key);
			element.SetAttribute("ChildTables", table.ChildTables.Count.ToString());
			parent.AppendChild(element);
			foreach (GridEXTable child in table.ChildTables)
			{
				this.AppendHierarchyInfo(element, child);
			}
		}

		/// <summary>
		/// The rows of the child tables under the row that the argument names ("GetChildRowsByParentRow:row id"),
		/// written as the grid writes its rows (each with its style class) once it is prepared as for a rendering;
		/// the parent row is expanded.
		/// Empty when the argument names no row.
		/// </summary>
		private string GetChildRowsByParentRow(string argument)
		{
			if (CallbackValue(argument).Length == 0)
			{
				return string.Empty;
			}
			GridEXRow parent = this.GetRowFromArgument(argument);
			if (parent == null)
			{
				return string.Empty;
			}
			parent.Expanded = true;
			// The tables are prepared for writing as before a rendering (the answer comes before the page's PreRender).
			this.PreRenderAll();
			StringWriter output = new StringWriter();
			HtmlTextWriter writer = new HtmlTextWriter(output);
			foreach (GridEXTable table in parent.Table.ChildTables)
			{
				foreach (GridEXRow child in parent.GetChildRows(table))
				{
					((IStyleClassOwner)child).SetStyleClass();
					child.RowControl.RenderControl(writer);
				}
			}
			return output.ToString();
		}
	}
}
