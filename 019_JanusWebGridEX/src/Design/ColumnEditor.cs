/*
 * Supplies the drop-down list a designer uses to pick a grid column for a property. EditValue
 * finds the table from the object being edited and decides whether a null choice and child-table
 * columns belong in the list. GenerateLists then fills a ListBox through AddColumnsToList, which
 * walks the table and, when allowed, its child tables recursively. The editor service shows the
 * list, and a mouse-up closes it. The chosen item's wrapped object becomes the new value.
 */
namespace Janus.Web.GridEX.Design {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms.Design;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Security.Permissions;
    using Janus.Web.GridEX;

    /// <summary>
    /// Pairs a list label with the column it stands for; a null Object marks the "no column" entry
    /// or a child-table header.
    /// </summary>
    internal class EditorListItem {
        private object obj;
        private string label;
        internal EditorListItem(object obj, string name) {
            this.obj = obj;
            this.label = name;
        }
        public object Object {
            get { return this.obj; }
            set { this.obj = value; }
        }
        public string Label {
            get { return this.label; }
            set { this.label = value; }
        }
        public override string ToString() {
            return this.Label;
        }
    }

	[EditorBrowsable(EditorBrowsableState.Advanced)]	
	public class ColumnEditor: UITypeEditor {
		IWindowsFormsEditorService edSvc;
		/// <summary>
		/// Set in EditValue before the list is built and read by every recursive AddColumnsToList
		/// call, so it has to be reset for each edit.
		/// </summary>
		bool childTablesAdded = false;

        public ColumnEditor()
            : base() {
        }

		/// <summary>
		/// Adds the table's columns, each indented by four spaces per nesting level, then recurses
		/// into child tables with indent + 1 when childTablesAdded is set.
		/// </summary>
		private void AddColumnsToList(ArrayList list, GridEXTable t, bool isChildTable, int indent) {
			string ind = new string(' ', indent * 4);

			// A child table gets a header item two spaces shallower than its columns; at indent 1
			// that is 2 spaces against 4. Its Object is null, so picking the header sets the value
			// to null.
			if (isChildTable)
				list.Add(new EditorListItem(null, new string(' ', indent * 4 - 2) + JNSA.e7 + t.Key + JNSA.d10));

			foreach (GridEXColumn c in t.Columns) {
				list.Add(new EditorListItem(c, ind + JNSA.d6 + c.Index + JNSA.d7 + c.Key + JNSA.d8));
			}
			
			if (childTablesAdded)
				foreach (GridEXTable childTable in t.ChildTables) {
					this.AddColumnsToList (list, childTable, true, indent + 1);
				}			
		}

		private void GenerateLists(GridEXTable table, GridEXColumn currentColumn, ListBox listBox, bool addNullLabel) {
			int selectedIndex = -1;
			// The null entry is added first, so it is at index 0 whenever it exists.
			if (addNullLabel)
				listBox.Items.Add(new EditorListItem(null, JNSA.d5()));

			if (table != null) {
				ArrayList cl = new ArrayList();
				this.AddColumnsToList(cl, table, false, 0);

				for (int i = 0; i < cl.Count; ++i) {
					EditorListItem item = (EditorListItem)cl[i];
					listBox.Items.Add (item);
					// The current column is matched by reference, so only the same GridEXColumn
					// instance is preselected.
					if (item.Object == currentColumn)
						selectedIndex = listBox.Items.Count - 1;
				}
			}

			// With no match, the null entry is selected if present; otherwise nothing is selected.
			if (selectedIndex == -1) {
				if (addNullLabel)
					listBox.SelectedIndex = 0;
			} else {
				listBox.SelectedIndex = selectedIndex;
			}
			
			listBox.BorderStyle = BorderStyle.None;
		}
		
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value) {
			if (context != null && context.Instance != null && provider != null) {
				this.edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (this.edSvc != null) {
                    bool addNullLabel = false;
                    GridEXTable table = null;
                    // Cleared here so a GridEXGroup edit does not leave child tables switched on
                    // for later edits of other owners.
                    this.childTablesAdded = false;

					if (context.Instance is GridEX) {
						addNullLabel = true;
						table = ((GridEX)context.Instance).RootTable;
					} else if (context.Instance is GridEXFormatCondition) {
						// For a format condition, the null choice is offered only for the property
						// named JNSA.e9.
						if (context.PropertyDescriptor.Name == JNSA.e9)
							addNullLabel = true;
						table = ((GridEXFormatCondition)context.Instance).Table;
                    } else if (context.Instance is GridEXGroup) {
						table = ((GridEXGroup)context.Instance).GetTable();
						// Child-table columns are listed when the table's AllowChildTableGroups is
						// True, or when it is Default and the GridEX allows child table groups.
						if (table.AllowChildTableGroups == InheritableBoolean.Default &&
							table.GridEX.AllowChildTableGroups)
							this.childTablesAdded = true;
						else if (table.AllowChildTableGroups == InheritableBoolean.True)
							this.childTablesAdded = true;
					} else if (context.Instance is GridEXSortKey) {
						table = ((GridEXSortKey)context.Instance).SortKeys.Table;
					} else if (context.Instance is GridEXGroupHeaderTotal) {
						table = ((GridEXGroupHeaderTotal)context.Instance).Table;
					} else if (context.Instance is GridEXSelfReferencingSettings) {
						table = ((GridEXSelfReferencingSettings)context.Instance).Table;
                    } else {
						// Owners of any other type get the value back unchanged, with no list
						// shown.
						return value;
					}

					ListBox list = new ListBox();
					list.MouseUp += new MouseEventHandler (this.OnMouseUp);
					this.GenerateLists (table, (GridEXColumn)value, list, addNullLabel);
					this.edSvc.DropDownControl (list);

                    // Returning null with nothing selected means closing the drop-down without a
                    // choice clears the value.
                    if (list.SelectedIndex == -1) {
                        value = null;
                    } else {
                        value = ((EditorListItem)list.SelectedItem).Object;
                    }
				}
			}
			return value;
		}

		/// <summary>
		/// The drop-down style is offered only when there is an instance to edit; otherwise the
		/// base style applies.
		/// </summary>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) {
			if (context != null && context.Instance != null) {
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle (context);
		}
		/// <summary>
		/// Closes the drop-down on mouse-up so one click both selects and commits a column.
		/// </summary>
		private void OnMouseUp(object src, MouseEventArgs ev) {
			if (this.edSvc != null)
				this.edSvc.CloseDropDown();
		}
	}
}
