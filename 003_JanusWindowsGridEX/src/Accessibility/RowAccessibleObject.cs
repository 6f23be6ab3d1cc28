/*
 * Exposes one grid row to accessibility clients as a selectable object named after the row's place
 * in its collection. Its children are laid out in a fixed order: an optional JNSM entry, then one
 * cell slot plus one per column, then, once expanded, one entry per child table. Child objects are
 * built on first request and cached in fields, so repeated GetChild calls hand back the same
 * instances.
 */
using System;
using System.Windows.Forms;
using Janus.Data;

namespace Janus.Windows.GridEX.Accessibility
{
	internal class RowAccessibleObject : PRIREREL
	{
		private JNSM childTablesObject;

		private AccessibleObject[] cellObjects;

		public override string Name
		{
			get
			{
				if (base.b() == null)
				{
					return "";
				}
				if (base.b() is JanusNewDataRow)
				{
					return "newRow";
				}
				// Other rows are named by IndexOf in their ParentCollection; index 2 gives "Row2".
				return "Row" + base.b().ParentCollection.IndexOf(base.b());
			}
		}

		internal RowAccessibleObject(GridEX gridEXOwner, JanusRow dataRow) : base(gridEXOwner, dataRow)
		{
		}

		public override int GetChildCount()
		{
			// Example: 4 columns gives 5; with two child tables in UseChildTables mode, 6 for the
			// JNSM slot, and 8 once b().Expanded is true.
			int num = this.c().Columns.Count + 1;
			if (this.a().Hierarchical && this.c().HierarchicalMode == HierarchicalMode.UseChildTables && this.c().ChildTables.Count > 0)
			{
				num++;
				if (this.b().Expanded)
				{
					num += this.c().ChildTables.Count;
				}
			}
			return num;
		}

		public override AccessibleObject GetChild(int index)
		{
			if (this.a().Hierarchical && this.c().HierarchicalMode == HierarchicalMode.UseChildTables && this.c().ChildTables.Count > 0)
			{
				if (index == 0)
				{
					if (this.childTablesObject == null)
					{
						this.childTablesObject = new JNSM(this.b());
					}
					return this.childTablesObject;
				}
				// Skips the JNSM slot so cell indexes start at 0 in both layouts.
				index--;
			}
			// The cache grows when columns are added after the first call but never shrinks.
			if (this.cellObjects == null)
			{
				this.cellObjects = new AccessibleObject[this.c().Columns.Count + 1];
			}
			else if (this.cellObjects.Length < this.c().Columns.Count + 1)
			{
				Array.Resize(ref this.cellObjects, this.c().Columns.Count + 1);
			}
			if (index >= 0 && index < this.cellObjects.Length)
			{
				GridEXColumn columnInPosition = null;
				// Index 0 keeps a null column. Other indexes are display positions, remapped to
				// the column's Index plus one, so a cached cell stays with its column after
				// reordering.
				if (index > 0)
				{
					columnInPosition = this.c().Columns.GetColumnInPosition(index - 1);
					index = columnInPosition.Index + 1;
				}
				if (this.cellObjects[index] == null)
				{
					this.cellObjects[index] = new JNSEH(this.b(), columnInPosition);
				}
				return this.cellObjects[index];
			}
			// Indexes past the cells pick child tables; anything beyond them returns null.
			index -= this.cellObjects.Length;
			if (this.a().Hierarchical && this.b().Expanded && this.c().HierarchicalMode == HierarchicalMode.UseChildTables)
			{
				if (index >= 0 && index < this.c().ChildTables.Count)
				{
					return this.a().o(this.b().Rows[index]);
				}
				index -= this.c().ChildTables.Count;
			}
			return null;
		}

		public override AccessibleStates State
		{
			get
			{
				return AccessibleStates.Selectable;
			}
		}
	}
}
