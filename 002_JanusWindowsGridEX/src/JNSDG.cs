/*
 * Builds and rebuilds the table and column layout of a GridEX from the property descriptors of its
 * bound list. CreateTable makes a new root table and, when asked, calls CreateChildTable
 * recursively for each list-valued property. CreateChildTableSchema and LoadLevels refresh the
 * columns or the child tables of an existing root or nested table. For nested tables, the
 * descriptor path from the root is rebuilt and passed to ITypedList.GetItemProperties, while
 * GetParentTable follows DataRelations to find the DataTable each column is tied to. Every column
 * gets the same type-based defaults for editor, format and alignment.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	internal class JNSDG
	{
        /// <summary>
        /// The grid whose data source and data member drive every lookup; tables created here are
        /// attached to it.
        /// </summary>
        private GridEX owner;

        internal JNSDG(GridEX owner)
		{
            this.owner = owner;
        }

		public void CreateChildTableSchema(GridEXTable tbl, bool addChildren)
		{
            // Nothing is built for a table that has no grid, or whose grid has no currency
            // manager.
            if (tbl.GridEX == null) return;
            CurrencyManager cm = tbl.GridEX.GetCurrencyManager();
            if (cm == null)
                return;
            // This may be null when the list is neither a DataView nor a DataTable, or when a
            // relation along the way is missing; the columns then get a null base table.
            DataTable parentTable = GetParentTable(cm, tbl);
			if (tbl.IsRoot)
			{
				tbl.Columns.Clear();
				if (typeof(ITypedList).IsAssignableFrom(cm.List.GetType()))
				{
					ITypedList itl = (ITypedList) cm.List;
				}
				PropertyDescriptorCollection pdc = cm.GetItemProperties();
				foreach (PropertyDescriptor pd in pdc)
				{
					// List-valued properties become child tables, not columns, so they are skipped
					// here.
					if (IsChildTableColumn(pd)) continue;
					GridEXColumn col = new GridEXColumn(pd);
					col.SetBaseTable(parentTable);
					// Type defaults: bool shows as a check box; DateTime uses a calendar combo
					// with short date format d; byte arrays, images and icons show as images that
					// cannot be edited, sorted or grouped; decimal uses fixed-point format f with
					// far alignment.
					if (pd.PropertyType == typeof(bool))
					{
						col.ColumnType = ColumnType.CheckBox;
						col.EditType = EditType.CheckBox;
					}
					else if (pd.PropertyType == typeof(DateTime))
					{
						col.EditType = EditType.CalendarCombo;
                        col.FormatString = "d";
                        col.DefaultGroupFormatString = "d";
					}
					else if (pd.PropertyType == typeof(byte[]) || typeof(System.Drawing.Image).IsAssignableFrom(pd.PropertyType) || pd.PropertyType == typeof(Icon))
					{
						col.ColumnType = ColumnType.BoundImage;
						col.EditType = EditType.NoEdit;
						col.AllowSort = false;
						col.AllowGroup = false;
					}
					else if (pd.PropertyType == typeof(decimal))
					{
						col.FormatString = "f";
						col.TextAlignment = TextAlignment.Far;
					}
					// A read-only property overrides any editor chosen above.
					if (pd.IsReadOnly)
						col.EditType = EditType.NoEdit;
					tbl.Columns.Add(col);
				}
			}
			else
			{
				PropertyDescriptorCollection pdc = null;
				if (typeof(ITypedList).IsAssignableFrom(cm.List.GetType()))
				{
					try
					{
						ITypedList itl = (ITypedList) cm.List;
                        ArrayList propsPath = new ArrayList();

                        // The descriptor path is rebuilt from the root down. At each step
                        // GetChildTable gives the next table, its DataMember is looked up by name
                        // among the current level's properties, and the longer path yields the
                        // next level's properties. Example: for root, Orders, Details the path
                        // grows to [Orders], then [Orders, Details], and the loop stops once
                        // currentTable is tbl.
                        GridEXTable currentTable = tbl.GridEX.RootTable;
                        pdc = itl.GetItemProperties(new PropertyDescriptor[0]);
                        while (currentTable != tbl)
                        {
                            currentTable = currentTable.GetChildTable(tbl);
                            propsPath.Add(pdc[currentTable.DataMember]);
                            PropertyDescriptor[] props = new PropertyDescriptor[propsPath.Count];
                            for (int i = 0; i < propsPath.Count; i++)
                                props[i] = propsPath[i] as PropertyDescriptor;
                            pdc = itl.GetItemProperties(props);
                        }
                    }
					catch
					{
						// On failure the user is told, and the method returns before the columns
						// are cleared, so the table keeps its old columns.
						MessageBox.Show("Error while exploring the relation's child columns." +
							" Columns might not have the correct binding", GridEX.ERROR_TITLE);
						return;
					}
				}
				else
				{
					// Without an ITypedList there is no way to reach a nested level's properties.
					MessageBox.Show("Error while exploring the relation's child columns." +
						" Columns might not have the correct binding", GridEX.ERROR_TITLE);
					return;
				}
				tbl.Columns.Clear();
				// A child table's caption and key are both reset to its DataMember.
				tbl.Caption = tbl.DataMember;
				tbl.Key = tbl.DataMember;
				foreach (PropertyDescriptor pd in pdc)
				{
					if (IsChildTableColumn(pd)) continue;
					GridEXColumn col = new GridEXColumn(pd);
					col.SetBaseTable(parentTable);
					if (pd.PropertyType == typeof(bool))
					{
						col.ColumnType = ColumnType.CheckBox;
						col.EditType = EditType.CheckBox;
					}
					else if (pd.PropertyType == typeof(DateTime))
					{
						col.EditType = EditType.CalendarCombo;
                        col.FormatString = "d";
                        col.DefaultGroupFormatString = "d";
                    }
					else if (pd.PropertyType == typeof(byte[]) || typeof(System.Drawing.Image).IsAssignableFrom(pd.PropertyType) || pd.PropertyType == typeof(Icon))
					{
						col.ColumnType = ColumnType.BoundImage;
						col.EditType = EditType.NoEdit;
						col.AllowSort = false;
						col.AllowGroup = false;
					}
					else if (pd.PropertyType == typeof(decimal))
					{
						col.FormatString = "f";
						col.TextAlignment = TextAlignment.Far;
					}
					if (pd.IsReadOnly)
						col.EditType = EditType.NoEdit;
					tbl.Columns.Add(col);
				}

			}
        }

        private DataTable GetParentTable(CurrencyManager cm, GridEXTable tbl)
        {
            // Root tables use the DataTable behind a DataView or DataTable list. Nested tables
            // follow, recursively from the parent, the relation named by their DataMember, and get
            // null at any break in that chain.
            if (tbl.IsRoot)
                return GetTableFromDataSource(cm.List);

            if (tbl.ParentTable != null)
            {
                DataTable pTable = GetParentTable(cm, tbl.ParentTable);
                return GetChildTable(pTable, tbl.DataMember);
            }
            return null;
        }

        public void LoadLevels(GridEXTable tbl)
        {
            if (tbl.GridEX == null)
                return;
            CurrencyManager cm = tbl.GridEX.GetCurrencyManager();
            if (cm == null)
                return;
            DataTable parentTable = GetParentTable(cm, tbl);
            if (tbl.IsRoot)
            {
                // Root child tables are rebuilt from scratch out of the list-valued properties.
                tbl.ChildTables.Clear();
                if (typeof(ITypedList).IsAssignableFrom(cm.List.GetType()))
                {
                    ITypedList itl = (ITypedList) cm.List;
                }
                PropertyDescriptorCollection pdc = cm.GetItemProperties();
                foreach (PropertyDescriptor pd in pdc)
                {
                    if (!IsChildTableColumn(pd)) continue;
                    if (typeof(ITypedList).IsAssignableFrom(cm.List.GetType()))
                    {
                        PropertyDescriptor[] props = null;
                        // When the data source is itself an ITypedList, the path to the bound data
                        // member is passed as a prefix, because CreateChildTable then resolves
                        // properties against the data source rather than the bound list.
                        if (owner.DataSource as ITypedList != null)
                            props = GetItemPropertiesDataSource((ITypedList)owner.DataSource, owner.DataMember);
                        CreateChildTable(tbl, cm, props, pd, false, parentTable);
                    }
                }
            }
            else
            {
                // This is the same root-down path walk as in CreateChildTableSchema; propsPath
                // ends as the full path to tbl and is reused below as the prefix for each child.
                ArrayList propsPath = new ArrayList();
                PropertyDescriptorCollection pdc = null;
                if (typeof(ITypedList).IsAssignableFrom(cm.List.GetType()))
                {
                    try
                    {
                        ITypedList itl = (ITypedList) cm.List;

                        GridEXTable currentTable = tbl.GridEX.RootTable;
                        pdc = itl.GetItemProperties(new PropertyDescriptor[0]);
                        while (currentTable != tbl)
                        {
                            currentTable = currentTable.GetChildTable(tbl);
                            propsPath.Add(pdc[currentTable.DataMember]);
                            PropertyDescriptor[] props = new PropertyDescriptor[propsPath.Count];
                            for (int i = 0; i < propsPath.Count; i++)
                                props[i] = propsPath[i] as PropertyDescriptor;
                            pdc = itl.GetItemProperties(props);
                        }
                    }
                    catch
                    {
                        MessageBox.Show("Error while exploring the relation's child tables." +
                            " Child table might not have the correct binding", GridEX.ERROR_TITLE);
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("Error while exploring the relation's child tables." +
                        " Child table might not have the correct binding", GridEX.ERROR_TITLE);
                    return;
                }
                // Child tables are cleared only after the walk succeeds, so a failure leaves the
                // existing ones in place.
                tbl.ChildTables.Clear();
                foreach (PropertyDescriptor pd in pdc)
                {
                    if (IsChildTableColumn(pd))
                    {
                        PropertyDescriptor[] props = new PropertyDescriptor[propsPath.Count];
                        for (int i = 0; i < propsPath.Count; i++)
                            props[i] = (PropertyDescriptor) propsPath[i];
                        CreateChildTable(tbl, cm, props, pd, false, parentTable);
                    }
                }
            }
        }
        
        // Creates columns based on the data source (it will explore both tables)
		public GridEXTable CreateTable(CurrencyManager cm, bool addChildren)
		{
			GridEXTable tbl = new GridEXTable();
			string tableName = "";
            // The root is tied to the grid before the null check, so an unbound grid still gets an
            // empty, attached root.
            tbl.SetRoot(true);
            tbl.SetGridEX(owner);
			if (cm == null)
				return tbl;
			// Caption and key come from the typed list's name, or else from the grid's DataMember.
			if (cm.List != null && typeof(ITypedList).IsAssignableFrom(cm.List.GetType()))
			{
				ITypedList itl = (ITypedList) cm.List;
				tableName = itl.GetListName(null);
			}
			else
				tableName = owner.DataMember;

			DataTable baseTable = GetTableFromDataSource(cm.List);
			tbl.Caption = tableName;
			tbl.Key = tableName;
			PropertyDescriptorCollection pdc = cm.GetItemProperties();
			foreach (PropertyDescriptor pd in pdc)
			{
				if (!IsChildTableColumn(pd))
				{
                    GridEXColumn col = new GridEXColumn(pd);                    
                    col.SetBaseTable(baseTable);
					if (pd.PropertyType == typeof(bool))
					{
						col.ColumnType = ColumnType.CheckBox;
						col.EditType = EditType.CheckBox;
					}
					else if (pd.PropertyType == typeof(DateTime))
					{
						col.EditType = EditType.CalendarCombo;
                        col.FormatString = "d";
                        col.DefaultGroupFormatString = "d";
					}
					else if (pd.PropertyType == typeof(byte[]) || typeof(System.Drawing.Image).IsAssignableFrom(pd.PropertyType)  || pd.PropertyType == typeof(Icon))
					{
						col.ColumnType = ColumnType.BoundImage;
						col.EditType = EditType.NoEdit;
						col.AllowSort = false;
						col.AllowGroup = false;
					}
					else if (pd.PropertyType == typeof(decimal))
					{
						col.FormatString = "f";
						col.TextAlignment = TextAlignment.Far;
					}
					if (pd.IsReadOnly)
						col.EditType = EditType.NoEdit;
					tbl.Columns.Add(col);
				}
				else if (addChildren && typeof(ITypedList).IsAssignableFrom(cm.List.GetType()))
				{
					PropertyDescriptor[] props = null;
                    if (owner.DataSource as ITypedList != null)
                        props = GetItemPropertiesDataSource((ITypedList)owner.DataSource, owner.DataMember);
					CreateChildTable(tbl, cm, props, pd, addChildren, baseTable);
				}
			}
			return tbl;
		}
        
		private PropertyDescriptor[] GetItemPropertiesDataSource(ITypedList itl, string dataMember)
		{
            // A null or empty data member means the data source itself is bound, so there is no
            // path prefix.
            if (dataMember == null || dataMember.Length == 0)
                return null;

			PropertyDescriptor[] result;
			try
			{
                // Each dot-separated segment is found, ignoring case, among the properties of the
                // path so far. Example: Customers.Orders finds Customers at the top, then Orders
                // among the properties of Customers, giving [Customers, Orders]. A missing segment
                // leaves a null entry, and the next segment is searched at the same level.
                string[] relations = dataMember.Split('.');
				PropertyDescriptor[] pds = new PropertyDescriptor[relations.Length];
				PropertyDescriptorCollection pdsc = itl.GetItemProperties(null);
				for (int i = 0; i < relations.Length; i++)
				{
                    pds[i] = pdsc.Find(relations[i], true);
                    if (pds[i] != null)
                    {
                        PropertyDescriptor[] pda = new PropertyDescriptor[i + 1];
                        for (int j = 0; j < pda.Length; j++)
                            pda[j] = pds[j];
                        pdsc = itl.GetItemProperties(pda);
                    }
				}
				result = pds;
			}
			catch
			{
				// Any exception gives null, which means no prefix.
				result = null;
			}
			return result;
		}

        /// <summary>
        /// Creates a child table on the hierarchical structure
        /// </summary>
        /// <param name="tbl">Parent table</param>
        /// <param name="cm">CurrencyManager of root level</param>
        /// <param name="pds">Path of the Property Descriptors on which to look for the child table</param>
        /// <param name="pd">Property Descriptor of the child table</param>
        /// <param name="addChildren">Specifies whether the child table should be created or not</param>
        public void CreateChildTable(GridEXTable tbl, CurrencyManager cm, PropertyDescriptor[] pds, PropertyDescriptor pd, bool addChildren, DataTable parentTable)
		{
            // A relation already present under this name is not added again.
            if (tbl != null &&  tbl.ContainsRelation(pd.Name))
                return;
			ITypedList itl = null;
            // The path passed in is resolved against the grid's DataSource when that is an
            // ITypedList, and otherwise against the bound list.
            if (owner.DataSource is ITypedList)
			    itl = (ITypedList)owner.DataSource;
            else
			    itl = (ITypedList)cm.List;
			// The child's full path is pds followed by pd: with no pds it is just [pd], and with
			// two entries in pds it has three.
			int pdsLength = 1;
            if (pds != null)
                pdsLength += pds.Length;
			PropertyDescriptor[] relationDescriptor = new PropertyDescriptor[pdsLength];
            if (pds != null)
                for (int i = 0; i < pds.Length; i++)
                    relationDescriptor[i] = pds[i];
            relationDescriptor[relationDescriptor.Length - 1] = pd;
            PropertyDescriptorCollection tPropDesCollection = itl.GetItemProperties(relationDescriptor);
            GridEXTable table = new GridEXTable(pd);
            table.SetGridEX(owner);            
            DataTable table2 = GetChildTable(parentTable, pd.Name);
			// The new table is attached to its parent before its columns are filled.
			tbl.ChildTables.Add(table);
			foreach (PropertyDescriptor pdc in tPropDesCollection)
			{
				if (!IsChildTableColumn(pdc))
				{
                    GridEXColumn col = new GridEXColumn(pdc);
                    col.SetBaseTable(table2);
					if (pdc.PropertyType == typeof(bool))
					{
						col.ColumnType = ColumnType.CheckBox;
						col.EditType = EditType.CheckBox;
					}
					else if (pdc.PropertyType == typeof(DateTime))
					{
						col.EditType = EditType.CalendarCombo;
						// Child DateTime columns set only the display format here, not a group
						// format.
						col.FormatString = "d";
					}
					else if (pdc.PropertyType == typeof(byte[]) || typeof(System.Drawing.Image).IsAssignableFrom(pdc.PropertyType) || pdc.PropertyType == typeof(Icon))
					{
						col.ColumnType = ColumnType.BoundImage;
						col.EditType = EditType.NoEdit;
						col.AllowSort = false;
						col.AllowGroup = false;
					}
					else if (pdc.PropertyType == typeof(decimal))
					{
						col.FormatString = "f";
						col.TextAlignment = TextAlignment.Far;
					}
					if (pdc.IsReadOnly)
						col.EditType = EditType.NoEdit;
					table.Columns.Add(col);
				}
				else if (addChildren)
					CreateChildTable(table, cm, relationDescriptor, pdc, addChildren, table2);
			}
		}
		
        // Derives the base table from the data source
		private DataTable GetTableFromDataSource(IList list)
		{
			// Only DataView and DataTable lists map to a DataTable; any other list gives null.
			if (list is DataView)
				return ((DataView) list).Table;
			else if (list is DataTable)
				return (DataTable) list;
			return null;
		}

        // Derives the base table of a given column
        private DataTable GetChildTable(DataTable parentTable, string name)
        {
            if (parentTable != null)
            {
                // Relations are matched by name, and the string indexer of DataRelationCollection
                // gives null when none matches.
                DataRelation dr = parentTable.ChildRelations[name];
                if (dr != null)
                    return dr.ChildTable;
            }
            return null;
        }

		internal static bool IsChildTableColumn(PropertyDescriptor pd)
		{
			// Arrays implement IList, so byte arrays are excluded here; they then stay image
			// columns instead of becoming child tables.
			return ((typeof(IList).IsAssignableFrom(pd.PropertyType)
				|| typeof(IListSource).IsAssignableFrom(pd.PropertyType))
				&& pd.PropertyType != typeof(byte[]));
		}
	}
}
