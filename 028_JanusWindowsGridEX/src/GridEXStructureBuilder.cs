/*
 * Builds GridEXTable columns and child tables from the item properties exposed by the grid's
 * CurrencyManager. CreateMainTable creates a new main table, RetrieveStructure rebuilds an
 * existing table's columns, RetrieveChildTables rebuilds its child tables, and AddChildTable
 * creates one child table for a list-valued property. IsListProperty decides the split: list
 * properties become child tables, and every other property becomes a column whose column type,
 * editor and format follow the property's type. When the source is a DataView or DataTable, the
 * matching ADO.NET table is found through child relations and passed to each new column's a
 * method.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	internal class GridEXStructureBuilder
	{
		private GridEX grid;

		/// <summary>
		/// Replaces the columns of table with ones built from the data source, and returns without
		/// changes when the table has no grid or the grid has no currency manager. The main table
		/// reads the currency manager's properties directly. Any other table needs an ITypedList
		/// source, and without one a message box is shown and the columns are left as they were.
		/// </summary>
		public void RetrieveStructure(GridEXTable table, bool includeChildTables)
		{
			if (table.GridEX == null)
			{
				return;
			}
			CurrencyManager internalCurrencyManager = table.GridEX.InternalCurrencyManager;
			if (internalCurrencyManager == null)
			{
				return;
			}
			DataTable dataTable = this.GetDataTable(internalCurrencyManager, table);
			if (table.IsMainTable)
			{
				table.Columns.Clear();
				PropertyDescriptorCollection itemProperties = internalCurrencyManager.GetItemProperties();
				foreach (PropertyDescriptor propertyDescriptor in itemProperties)
				{
					// List-valued properties are skipped here because they describe child tables,
					// not columns.
					if (!IsListProperty(propertyDescriptor))
					{
						GridEXColumn gridEXColumn = new GridEXColumn(propertyDescriptor);
						gridEXColumn.a(dataTable);
						// The property type picks the column setup: bool gets a checkbox, DateTime
						// a calendar combo with short-date "d" format, byte[], Image or Icon a
						// bound image that cannot be edited, sorted or grouped, and decimal a
						// currency "c" format aligned far.
						if (propertyDescriptor.PropertyType == typeof(bool))
						{
							gridEXColumn.ColumnType = ColumnType.CheckBox;
							gridEXColumn.EditType = EditType.CheckBox;
						}
						else if (propertyDescriptor.PropertyType == typeof(DateTime))
						{
							gridEXColumn.EditType = EditType.CalendarCombo;
							gridEXColumn.FormatString = "d";
							gridEXColumn.DefaultGroupFormatString = "d";
						}
						else if (propertyDescriptor.PropertyType == typeof(byte[]) || typeof(Image).IsAssignableFrom(propertyDescriptor.PropertyType) || propertyDescriptor.PropertyType == typeof(Icon))
						{
							gridEXColumn.ColumnType = ColumnType.BoundImage;
							gridEXColumn.EditType = EditType.NoEdit;
							gridEXColumn.AllowSort = false;
							gridEXColumn.AllowGroup = false;
						}
						else if (propertyDescriptor.PropertyType == typeof(decimal))
						{
							gridEXColumn.FormatString = "c";
							gridEXColumn.TextAlignment = TextAlignment.Far;
						}
						// This check runs after the type mapping, so it overrides any edit type
						// chosen above; a read-only bool column keeps its CheckBox column type but
						// gets NoEdit.
						if (propertyDescriptor.IsReadOnly)
						{
							gridEXColumn.EditType = EditType.NoEdit;
						}
						table.Columns.Add(gridEXColumn);
					}
				}
			}
			else
			{
				PropertyDescriptorCollection propertyDescriptorCollection = null;
				// Properties of a nested table can only be reached through ITypedList, which takes
				// the chain of list accessors leading down from the root.
				if (typeof(ITypedList).IsAssignableFrom(internalCurrencyManager.List.GetType()))
				{
					try
					{
						ITypedList typedList2 = (ITypedList)internalCurrencyManager.List;
						ArrayList arrayList = new ArrayList();
						GridEXTable rootTable = table.GridEX.RootTable;
						propertyDescriptorCollection = typedList2.GetItemProperties(new PropertyDescriptor[0]);
						// Starting from the root, each pass replaces rootTable with
						// rootTable.a(table), looks up that table's DataMember in the current
						// property collection, and asks for the properties under the accessor
						// chain built so far. The loop ends once rootTable is table, so after n
						// passes the chain holds n descriptors and the collection describes
						// table's items.
						while (rootTable != table)
						{
							rootTable = rootTable.a(table);
							arrayList.Add(propertyDescriptorCollection[rootTable.DataMember]);
							// The array has exactly arrayList.Count slots, one per accessor
							// gathered so far, because GetItemProperties takes an array rather
							// than the ArrayList.
							PropertyDescriptor[] array = new PropertyDescriptor[checked(arrayList.Count - 1 + 1)];
							int num = 0;
							int num2 = checked(arrayList.Count - 1);
							for (int i = num; i <= num2; i = checked(i + 1))
							{
								array[i] = arrayList[i] as PropertyDescriptor;
							}
							propertyDescriptorCollection = typedList2.GetItemProperties(array);
						}
					}
					catch
					{
						// Any exception during the walk ends the call here, before Columns.Clear
						// runs, so the table keeps its existing columns.
						MessageBox.Show("Unable to retrieve structure from table.", "Janus GridEX Control");
						return;
					}
				}
				else
				{
					MessageBox.Show("Unable to retrieve structure from table.", "Janus GridEX Control");
					return;
				}
				// Columns are cleared only once the properties were found, and the table's caption
				// and key are both set to its DataMember.
				table.Columns.Clear();
				table.Caption = table.DataMember;
				table.Key = table.DataMember;
				foreach (PropertyDescriptor propertyDescriptor2 in propertyDescriptorCollection)
				{
					if (!IsListProperty(propertyDescriptor2))
					{
						GridEXColumn gridEXColumn2 = new GridEXColumn(propertyDescriptor2);
						gridEXColumn2.a(dataTable);
						if (propertyDescriptor2.PropertyType == typeof(bool))
						{
							gridEXColumn2.ColumnType = ColumnType.CheckBox;
							gridEXColumn2.EditType = EditType.CheckBox;
						}
						else if (propertyDescriptor2.PropertyType == typeof(DateTime))
						{
							gridEXColumn2.EditType = EditType.CalendarCombo;
							gridEXColumn2.FormatString = "d";
							gridEXColumn2.DefaultGroupFormatString = "d";
						}
						else if (propertyDescriptor2.PropertyType == typeof(byte[]) || typeof(Image).IsAssignableFrom(propertyDescriptor2.PropertyType) || propertyDescriptor2.PropertyType == typeof(Icon))
						{
							gridEXColumn2.ColumnType = ColumnType.BoundImage;
							gridEXColumn2.EditType = EditType.NoEdit;
							gridEXColumn2.AllowSort = false;
							gridEXColumn2.AllowGroup = false;
						}
						else if (propertyDescriptor2.PropertyType == typeof(decimal))
						{
							gridEXColumn2.FormatString = "c";
							gridEXColumn2.TextAlignment = TextAlignment.Far;
						}
						if (propertyDescriptor2.IsReadOnly)
						{
							gridEXColumn2.EditType = EditType.NoEdit;
						}
						table.Columns.Add(gridEXColumn2);
					}
				}
			}
		}

		/// <summary>
		/// Finds the ADO.NET table behind a GridEXTable by recursing up ParentTable to the main
		/// table and then following the child relation named by each DataMember back down. It
		/// returns null when the source is neither a DataView nor a DataTable, when a table has no
		/// parent and is not the main table, or when a relation name is not found.
		/// </summary>
		private DataTable GetDataTable(CurrencyManager currencyManager, GridEXTable table)
		{
			if (table.IsMainTable)
			{
				return this.GetDataTable(currencyManager.List);
			}
			if (table.ParentTable != null)
			{
				DataTable parentDataTable = this.GetDataTable(currencyManager, table.ParentTable);
				return this.GetChildDataTable(parentDataTable, table.DataMember);
			}
			return null;
		}

		/// <summary>
		/// Rebuilds only the child tables of table and leaves its columns alone. For tables other
		/// than the main table it walks the same accessor chain as RetrieveStructure, and every
		/// AddChildTable call here passes recursive as false, so only direct children are created.
		/// </summary>
		public void RetrieveChildTables(GridEXTable table)
		{
			if (table.GridEX == null)
			{
				return;
			}
			CurrencyManager internalCurrencyManager = table.GridEX.InternalCurrencyManager;
			if (internalCurrencyManager == null)
			{
				return;
			}
			DataTable dataTable = this.GetDataTable(internalCurrencyManager, table);
			if (table.IsMainTable)
			{
				table.ChildTables.Clear();
				PropertyDescriptorCollection itemProperties = internalCurrencyManager.GetItemProperties();
				foreach (PropertyDescriptor propertyDescriptor in itemProperties)
				{
					// A list property is only added when the source is an ITypedList, because
					// AddChildTable casts the list to that interface.
					if (IsListProperty(propertyDescriptor) && typeof(ITypedList).IsAssignableFrom(internalCurrencyManager.List.GetType()))
					{
						this.AddChildTable(table, internalCurrencyManager, propertyDescriptor, false, dataTable);
					}
				}
			}
			else
			{
				PropertyDescriptorCollection propertyDescriptorCollection = null;
				if (typeof(ITypedList).IsAssignableFrom(internalCurrencyManager.List.GetType()))
				{
					try
					{
						ITypedList typedList2 = (ITypedList)internalCurrencyManager.List;
						ArrayList arrayList = new ArrayList();
						GridEXTable rootTable = table.GridEX.RootTable;
						propertyDescriptorCollection = typedList2.GetItemProperties(new PropertyDescriptor[0]);
						while (rootTable != table)
						{
							rootTable = rootTable.a(table);
							arrayList.Add(propertyDescriptorCollection[rootTable.DataMember]);
							PropertyDescriptor[] array = new PropertyDescriptor[checked(arrayList.Count - 1 + 1)];
							int num = 0;
							int num2 = checked(arrayList.Count - 1);
							for (int i = num; i <= num2; i = checked(i + 1))
							{
								array[i] = arrayList[i] as PropertyDescriptor;
							}
							propertyDescriptorCollection = typedList2.GetItemProperties(array);
						}
					}
					catch
					{
						// The message is shown and the call ends before ChildTables.Clear runs, so
						// existing child tables stay when the walk fails.
						MessageBox.Show("Unable to retrieve child tables.", "Janus GridEX Control");
						return;
					}
				}
				else
				{
					MessageBox.Show("Unable to retrieve child tables.", "Janus GridEX Control");
					return;
				}
				table.ChildTables.Clear();
				foreach (PropertyDescriptor propertyDescriptor2 in propertyDescriptorCollection)
				{
					if (IsListProperty(propertyDescriptor2))
					{
						this.AddChildTable(table, internalCurrencyManager, propertyDescriptor2, false, dataTable);
					}
				}
			}
		}

		/// <summary>
		/// A DataView yields its underlying Table and a DataTable is returned as is; any other
		/// list, such as a plain collection, gives null, so its columns receive no DataTable.
		/// </summary>
		private DataTable GetDataTable(IList list)
		{
			if (list is DataView)
			{
				return ((DataView)list).Table;
			}
			if (list is DataTable)
			{
				return (DataTable)list;
			}
			return null;
		}

		/// <summary>
		/// Returns null for a null parent or for a relation name that the parent's ChildRelations
		/// does not contain, so a failure anywhere up the chain carries down as null.
		/// </summary>
		private DataTable GetChildDataTable(DataTable parent, string relationName)
		{
			if (parent != null)
			{
				DataRelation dataRelation = parent.ChildRelations[relationName];
				if (dataRelation != null)
				{
					return dataRelation.ChildTable;
				}
			}
			return null;
		}

		/// <summary>
		/// Creates a main table owned by this builder's grid. With a null currency manager it
		/// returns the table with no columns and no caption set.
		/// </summary>
		public GridEXTable CreateMainTable(CurrencyManager currencyManager, bool includeChildTables)
		{
			GridEXTable gridEXTable = new GridEXTable();
			string caption = "";
			gridEXTable.IsMainTable = true;
			gridEXTable.Owner = this.grid;
			if (currencyManager == null)
			{
				return gridEXTable;
			}
			// The caption and key come from the ITypedList list name when the source provides one,
			// otherwise from the grid's DataMember.
			if (typeof(ITypedList).IsAssignableFrom(currencyManager.List.GetType()))
			{
				ITypedList typedList = (ITypedList)currencyManager.List;
				caption = typedList.GetListName(null);
			}
			else
			{
				caption = this.grid.DataMember;
			}
			DataTable dataTable = this.GetDataTable(currencyManager.List);
			gridEXTable.Caption = caption;
			gridEXTable.Key = caption;
			PropertyDescriptorCollection itemProperties = currencyManager.GetItemProperties();
			foreach (PropertyDescriptor propertyDescriptor in itemProperties)
			{
				if (!IsListProperty(propertyDescriptor))
				{
					GridEXColumn gridEXColumn = new GridEXColumn(propertyDescriptor);
					gridEXColumn.a(dataTable);
					if (propertyDescriptor.PropertyType == typeof(bool))
					{
						gridEXColumn.ColumnType = ColumnType.CheckBox;
						gridEXColumn.EditType = EditType.CheckBox;
					}
					else if (propertyDescriptor.PropertyType == typeof(DateTime))
					{
						gridEXColumn.EditType = EditType.CalendarCombo;
						gridEXColumn.FormatString = "d";
						gridEXColumn.DefaultGroupFormatString = "d";
					}
					else if (propertyDescriptor.PropertyType == typeof(byte[]) || typeof(Image).IsAssignableFrom(propertyDescriptor.PropertyType) || propertyDescriptor.PropertyType == typeof(Icon))
					{
						gridEXColumn.ColumnType = ColumnType.BoundImage;
						gridEXColumn.EditType = EditType.NoEdit;
						gridEXColumn.AllowSort = false;
						gridEXColumn.AllowGroup = false;
					}
					else if (propertyDescriptor.PropertyType == typeof(decimal))
					{
						gridEXColumn.FormatString = "c";
						gridEXColumn.TextAlignment = TextAlignment.Far;
					}
					if (propertyDescriptor.IsReadOnly)
					{
						gridEXColumn.EditType = EditType.NoEdit;
					}
					gridEXTable.Columns.Add(gridEXColumn);
				}
				else if (includeChildTables && typeof(ITypedList).IsAssignableFrom(currencyManager.List.GetType()))
				{
					this.AddChildTable(gridEXTable, currencyManager, propertyDescriptor, true, dataTable);
				}
			}
			return gridEXTable;
		}

		/// <summary>
		/// Adds a child table for listProperty under parentTable, and returns without adding
		/// anything when parentTable.a(listProperty.Name) is true. The child's properties come from
		/// the source's ITypedList with listProperty as the only accessor.
		/// </summary>
		public void AddChildTable(GridEXTable parentTable, CurrencyManager currencyManager, PropertyDescriptor listProperty, bool recursive, DataTable parentDataTable)
		{
			if (parentTable != null && parentTable.a(listProperty.Name))
			{
				return;
			}
			ITypedList typedList = (ITypedList)currencyManager.List;
			PropertyDescriptorCollection itemProperties = typedList.GetItemProperties(new PropertyDescriptor[1] { listProperty });
			GridEXTable gridEXTable = new GridEXTable(listProperty);
			gridEXTable.Owner = this.grid;
			// The child's DataTable is the target of the parent table's relation named like the
			// property, and is passed on as the parent table for any nested child tables.
			DataTable dataTable = this.GetChildDataTable(parentDataTable, listProperty.Name);
			// The new table is attached to its parent before its columns are filled, so recursive
			// calls below add grandchildren under a table already in the tree.
			parentTable.ChildTables.Add(gridEXTable);
			foreach (PropertyDescriptor propertyDescriptor in itemProperties)
			{
				if (!IsListProperty(propertyDescriptor))
				{
					GridEXColumn gridEXColumn = new GridEXColumn(propertyDescriptor);
					gridEXColumn.a(dataTable);
					if (propertyDescriptor.PropertyType == typeof(bool))
					{
						gridEXColumn.ColumnType = ColumnType.CheckBox;
						gridEXColumn.EditType = EditType.CheckBox;
					}
					else if (propertyDescriptor.PropertyType == typeof(DateTime))
					{
						gridEXColumn.EditType = EditType.CalendarCombo;
						gridEXColumn.FormatString = "d";
					}
					else if (propertyDescriptor.PropertyType == typeof(byte[]) || typeof(Image).IsAssignableFrom(propertyDescriptor.PropertyType) || propertyDescriptor.PropertyType == typeof(Icon))
					{
						gridEXColumn.ColumnType = ColumnType.BoundImage;
						gridEXColumn.EditType = EditType.NoEdit;
						gridEXColumn.AllowSort = false;
						gridEXColumn.AllowGroup = false;
					}
					else if (propertyDescriptor.PropertyType == typeof(decimal))
					{
						gridEXColumn.FormatString = "c";
						gridEXColumn.TextAlignment = TextAlignment.Far;
					}
					if (propertyDescriptor.IsReadOnly)
					{
						gridEXColumn.EditType = EditType.NoEdit;
					}
					gridEXTable.Columns.Add(gridEXColumn);
				}
				else if (recursive)
				{
					this.AddChildTable(gridEXTable, currencyManager, propertyDescriptor, recursive, dataTable);
				}
			}
		}

		/// <summary>
		/// A property counts as a list when its type implements IList or IListSource. byte[]
		/// implements IList as an array, so it is excluded and stays a column, which the builders
		/// map to a bound image; for example a DataTable property counts through IListSource, while
		/// a string property does not.
		/// </summary>
		internal static bool IsListProperty(PropertyDescriptor property)
		{
			if (typeof(IList).IsAssignableFrom(property.PropertyType) || typeof(IListSource).IsAssignableFrom(property.PropertyType))
			{
				return property.PropertyType != typeof(byte[]);
			}
			return false;
		}
	}
}
