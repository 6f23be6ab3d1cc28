/*
 * Lets a developer arrange a grid table's column sets at design time. Button and up-down handlers
 * change the table directly, then call f() on uiGridEXColumnSetList and ProcessSize so the list
 * and the form height follow the change. Selecting an entry in the list fills the PropertyGrid,
 * and each property edit calls f() again. Deleting or clearing columns also calls k() on
 * uiColumnsData. Only the OK button writes ColumnSetHeaders; Cancel skips that, but every earlier
 * change is already on the table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Summary description for Janusc.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class Janusc : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private Janush uiGridEXColumnSetList;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.NumericUpDown uiColumnSetRowCount;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.NumericUpDown uiColumnSetHeaderLines;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.NumericUpDown uiHeaderLines;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox uiColumnSetStyle;
		private System.Windows.Forms.ComboBox uiColumnSetInheritState;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Button btDeleteItem;
		private System.Windows.Forms.Button btNew;
		private Janusaf uiColumnsData;
		private System.Windows.Forms.Button uiOkButton;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.PropertyGrid uiColumnSetEditor;
		/// <summary>
		/// Every handler reads and changes this table directly.
		/// </summary>
		private Janus.Windows.GridEX.GridEXTable table;
		private Janus.Windows.GridEX.GridEX grid;
		private InheritableBoolean designMode;

		private Janus.Windows.GridEX.InheritableBoolean selectedInheritState;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		private void btNew_Click(object sender, System.EventArgs e)
		{
			// The set is created on the table first, then passed to a() on the list, refreshed
			// with f() and sized with ProcessSize.
			GridEXColumnSet newColumnSet = table.ColumnSets.Add();
			uiGridEXColumnSetList.a(newColumnSet);
			this.uiGridEXColumnSetList.f();
			ProcessSize();
		}

		/// <summary>
		/// Makes the list as tall as ScrollableBase.a reports for its width, but never shorter than
		/// uiColumnsData, then puts panel1 4 pixels below it and the client bottom 30 pixels below
		/// panel1. Example: if a returns 120 and uiColumnsData is 200 high, the list becomes 200
		/// high and panel1.Top becomes the list's Bottom plus 4.
		/// </summary>
		private void ProcessSize()
		{
			Size scrollableSize = ((ScrollableBase)uiGridEXColumnSetList).a(new Size(uiGridEXColumnSetList.ClientSize.Width, uiGridEXColumnSetList.d()));

			if (scrollableSize.Height < uiColumnsData.Height)
			{
				uiGridEXColumnSetList.Height = uiColumnsData.Height;
			}
			else
			{
				uiGridEXColumnSetList.Height = scrollableSize.Height;
			}
			panel1.Top = uiGridEXColumnSetList.Bottom + 4;
			// Changing the client height raises OnResize, which runs ProcessSize again with the
			// new size.
			ClientSize = new Size(ClientSize.Width, panel1.Bottom + 30);
		}

		/// <summary>
		/// Keeps the layout in step whether the user or ProcessSize resizes the form.
		/// </summary>
		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			ProcessSize();
		}

		private void uiGridEXSample_SelectDataNode(object sender, System.EventArgs e)
		{

		}

		private void uiColumnsData_Reload(object sender, System.EventArgs e)
		{
			uiColumnsData.d();
			uiColumnsData.k();
		}

		/// <summary>
		/// Points the PropertyGrid at what e() returns. A column set is shown as it is, a column
		/// inside a new Janusd, and anything else clears the grid. label4 shows the index and key,
		/// for example ColumnSet[2] - 'Main'.
		/// </summary>
		private void uiGridEXColumnSetList_SelectionChanged(object sender, System.EventArgs e)
		{
			// This flag only decides whether the Delete button is enabled.
			bool enableEventHandlers = true;
			object selectedObject;

			if (uiGridEXColumnSetList.e() is GridEXColumnSet)
			{
				GridEXColumnSet columnSet = uiGridEXColumnSetList.e() as GridEXColumnSet;
				label4.Text = "ColumnSet[" + columnSet.Index + "] - \'" + columnSet.Key + "\'";
				selectedObject = columnSet;
			}
			else if (uiGridEXColumnSetList.e() is GridEXColumn)
			{
				GridEXColumn column = uiGridEXColumnSetList.e() as GridEXColumn;
				label4.Text = "Column[" + column.nu + "] - \'" + column.Key + "\'";
				selectedObject = new Janusd(column);
			}
			else
			{
				enableEventHandlers = false;
				label4.Text = "(none)";
				selectedObject = null;
			}

			uiColumnSetEditor.SelectedObject = selectedObject;
			btDeleteItem.Enabled = enableEventHandlers;
		}

		private void uiColumnSetEditor_PropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// Any property edit can change what the list draws, so f() runs after every edit.
			uiGridEXColumnSetList.f();
		}

		private void uiColumnSetRowCount_ValueChanged(object sender, System.EventArgs e)
		{
			// Value is a decimal, so the cast drops any fraction: 2.7 would become 2.
			int newRowCount = (int) uiColumnSetRowCount.Value;
			table.ColumnSetRowCount = newRowCount;
			uiGridEXColumnSetList.f();
			ProcessSize();
		}

		private void ClearColumnSets_Click(object sender, System.EventArgs e)
		{
			// a(null) is called both before and after f(). ProcessSize then lets the form shrink
			// back toward the height of uiColumnsData.
			table.ColumnSets.Clear();
			uiGridEXColumnSetList.a(null);
			uiGridEXColumnSetList.f();
			uiGridEXColumnSetList.a(null);
			ProcessSize();
		}

		private void uiColumnSetHeaderLines_ValueChanged(object sender, System.EventArgs e)
		{
			table.ColumnSetHeaderLines = (int) uiColumnSetHeaderLines.Value;
			uiGridEXColumnSetList.f();
			ProcessSize();
		}

		private void uiHeaderLines_ValueChanged(object sender, System.EventArgs e)
		{
			table.HeaderLines = (int) uiHeaderLines.Value;
			uiGridEXColumnSetList.f();
			ProcessSize();
		}

		private void btDeleteItem_Click(object sender, System.EventArgs e)
		{
			// Any exception goes to a message box with its full text rather than escaping the
			// handler.
			try
			{
				if (uiGridEXColumnSetList.e() is GridEXColumnSet)
				{
					table.ColumnSets.Remove(uiGridEXColumnSetList.e() as GridEXColumnSet);
				}
				else if (uiGridEXColumnSetList.e() is GridEXColumn)
				{
					GridEXColumn column = uiGridEXColumnSetList.e() as GridEXColumn;

					column.ax.Remove(column);
					// uiColumnsData gets k() only when a column was removed.
					uiColumnsData.k();
				}
				uiGridEXColumnSetList.f();
				ProcessSize();
				uiGridEXColumnSetList.a(null);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

		private void ClearColumns_Click(object sender, System.EventArgs e)
		{
			// Columns whose ax is null are skipped; the rest are handed to their own ax.Remove.
			foreach (GridEXColumn column in table.Columns)
			{
				if (column.ax != null)
				{
					column.ax.Remove(column);
				}
			}
			uiColumnsData.k();
			uiGridEXColumnSetList.f();
			ProcessSize();
			uiGridEXColumnSetList.a(null);
		}

		private void uiOkButton_Click(object sender, System.EventArgs e)
		{
			// This is the only place ColumnSetHeaders is written. The cast needs uiColumnSetStyle
			// to have a selected InheritableBoolean, because a null SelectedItem cannot be
			// unboxed.
			table.ColumnSetHeaders = (InheritableBoolean) uiColumnSetStyle.SelectedItem;
			Close();
		}

		private void btCancel_Click(object sender, System.EventArgs e)
		{
			// Closes without writing ColumnSetHeaders.
			Close();
		}

		private void uiColumnSetStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			selectedInheritState = (InheritableBoolean) uiColumnSetStyle.SelectedItem;
		}

		private void uiColumnSetInheritState_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			selectedInheritState = (InheritableBoolean) uiColumnSetInheritState.SelectedItem;
		}
	}
}
