using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEXColumn
	{
		/// <summary>
		/// The slots of the column's saved view state: its own state bag, then its three styles and its value list.
		/// </summary>
		private enum VS
		{
			Base,
			HeaderStyle,
			CellStyle,
			ImageStyle,
			ValueList
		}

		// Fields that the parts set and read under these names.
		private bool js;
		private StateBag jt;
		private ITemplate ke;
		private GridEXDropDown _dropDown;
		// The key of the drop-down that the page names for the column (UseDropDown); the table gives the column that
		// drop-down once the grid holds it (GridEXTable.AddDropDown).
		internal string useDropDown = string.Empty;
		// The value list items that the column's markup gives, and the markup's values as text (default value,
		// empty-string value and its type, check box values), which the table converts to the column's type once
		// it parses the column (GridEXTable.ParsedObjects.cs).
		internal ArrayList parsedValueListItems;
		private int loadedColumnSetWidth = -1;
		internal int kt = -1;
		private int ju;
		private int jv;
		private int kr = -1;
		internal string useDefaultValue;
		internal string useEmptyStringValue;
		internal string useTypeEmptyStringValue;
		internal string useCheckBoxTrueValue;
		internal string useCheckBoxFalseValue;
		private bool ki;
		internal bool ku;
		internal bool kv;
		private Unit kk = Unit.Empty;

		/// <summary>
		/// Stores the position directly, without the moves of the other columns that the Position setter does
		/// (the column collection calls it while it shifts its columns itself).
		/// </summary>
		internal void SetPosition(int position)
		{
			this.ViewState["ColIndex"] = position;
		}

		/// <summary>
		/// The collection that holds the column, or null.
		/// </summary>
		internal JanusCollectionBase Container
		{
			get { return this.BaseParentCollection; }
		}

		/// <summary>
		/// The raw value of the column in the row, or null when the row has no value for it.
		/// </summary>
		internal object SafeGetValue(GridEXRow row)
		{
			try
			{
				return this.GetValue(row);
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Sets the column's width from a width in pixels that an older layout holds (-1 for none).
		/// </summary>
		internal void SetWidthInPixels(int width)
		{
			if (width != -1)
			{
				this.Width = System.Web.UI.WebControls.Unit.Pixel(width);
			}
		}

		/// <summary>
		/// The width in pixels the column takes in the table: its own width, with the given width the first column
		/// takes in addition (-1 for none) and the expandable preview rows' 18-pixel button column.
		/// </summary>
		internal int GetWidthInTable(int extraWidth, bool expandablePreview)
		{
			int width = GridEXHelper.GetUnitValue(this.Width);
			if (extraWidth != -1)
			{
				width += extraWidth;
			}
			if (expandablePreview)
			{
				width += 18;
			}
			return width;
		}

		/// <summary>
		/// The column's name in the grid's client names and style classes: its table's key and its index.
		/// </summary>
		internal string GetClientName()
		{
			return this.Table.GetClientKey() + "_" + this.Index.ToString();
		}

		/// <summary>
		/// The client id of the column's editor and of the elements its cells' values travel in.
		/// </summary>
		internal string EditControlID
		{
			get { return this.GridEX.ClientID + "_" + this.GetClientName(); }
		}

		/// <summary>
		/// The client script that posts a header command back to the grid: the header's click sorts by the column
		/// ("GridEX_PopupMenu"), its group image groups by it ("Group"), its selector checks or unchecks all the
		/// records ("SelectUnselectAllRows").
		/// </summary>
		private string GetHeaderPostBackScript(string action)
		{
			string argument;
			if (action == "Group")
			{
				argument = string.Format("{0}:1:{1}:{2}", global::a.asl("ᒰᓛᓘᓞᓙᓜᒬᓑᓊᓗᓐᓒᓗᓐ"), this.Table.GetClientKey(), this.Key);
			}
			else if (action == "SelectUnselectAllRows")
			{
				CheckedChangeAction change = this.Table.AreAllPageRecordsChecked() ? CheckedChangeAction.HeaderUncheck : CheckedChangeAction.HeaderCheck;
				argument = string.Format("{0}:{1}", global::a.asl("ᒻᓘᓠᒬᓑᓎᓌᓔᓎᓍᒬᓑᓊᓗᓐᓎᓍ"), (int)change);
			}
			else
			{
				argument = string.Format("{0}:{1}:{2}", global::a.asl("ᒬᓘᓕᓞᓖᓗᒱᓎᓊᓍᓎᓛᒬᓕᓒᓌᓔ"), this.Table.GetClientKey(), this.Key);
			}
			return this.GridEX.Page.ClientScript.GetPostBackEventReference(this.GridEX, argument);
		}

		/// <summary>
		/// Forgets the column's cached width, visible index and order.
		/// </summary>
		internal void CleanCaches()
		{
			this.width = -1;
			this.visibleIndex = -1;
			this.columnOrder = -1;
		}

		/// <summary>
		/// Marks the settings the column holds in its state as changed, so that it saves them all: a column set up
		/// before it was added to a tracking table (its type, button text ...) keeps them over postbacks.
		/// </summary>
		internal void SetDirty()
		{
			GridEXHelper.SetBagDirty(this.ViewState);
		}
	}
}
