using System;
using System.Data;
using System.Collections.Generic;

using System.Reflection;

namespace Janus.Data
{
	#region JanusRowCache
	/// <summary>
	/// Base class for storing the state of the <see cref="JanusRow" />s in the cache.
	/// </summary>
	/// <remarks>
	/// Use this class if you want to implement custom behaviour for storing the grid state 
	/// when working with a <see cref="DataTable" /> in <b>Unbound Mode</b>.
	/// </remarks>
	[DefaultMemberAttribute("Item")]
	public class JanusRowCache
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="JanusRowCache" /> class.
		/// </summary>
		public JanusRowCache()
		{
			saveFieldValue = true;
		}

		#endregion

		#region Internal Members

		internal object[] fieldValues;
		internal object[] Data;
		private bool saveFieldValue;
		private object[] rowKey;
		internal List<JanusRowCache> ChildRows;
		internal List<JanusRowCache> multipleCache;

		/// <summary>
		/// Gets or sets whether the field values are stored in the cache.
		/// </summary>
		protected bool SaveFieldValues
		{
			get { return saveFieldValue; }
			set { saveFieldValue = value; }
		}

		internal void CheckToAdd(IJanusTable dataTable, SelfReferencingNode row, int index)
		{
			ChangeCache(5);
			DataRow(row.GetListObject());
			Count(row.ChildRows.Count);
			if (row.GetListObject() == null)
				ItemArray(-2);
			else
			{
				SelfReferencingNode multi = row.GetListObject() as SelfReferencingNode;
				if (multi == null)
					ItemArray(-1);
				else
					ItemArray(multi.DataIndex);
			}
			Item(index);
		}

		internal object DataRow()
		{
			object result = null;

			if (Data != null)
				result = Data[3];
			return result;
		}

		internal void DataRow(object value)
		{
			if (Data != null)
				Data[3] = value;
		}

		internal object Count()
		{
			object result = null;
			if (Data != null)
				result = Data[4];
			return result;
		}

		internal void Count(object value)
		{
			if (Data != null)
				Data[4] = value;
		}

		internal int ItemArray()
		{
			int result = -1;
			if (Data != null)
				result = (int)Data[5];
			return result;
		}

		internal void ItemArray(int value)
		{
			if (Data != null)
				Data[5] = value;
		}

		internal int Item()
		{
			int result = -1;
			if (Data != null)
				result = (int)Data[6];
			return result;
		}

		internal void Item(int value)
		{
			if (Data != null)
				Data[6] = value;
		}

		internal void Set(JanusRow row)
		{
			SaveRowSettings(row);
		}

		internal void SetCache(List<JanusRowCache> child)
		{
			if (RowType == 0)
			{
				int index = Value();
				if (index >= 0 && index < child.Count)
				{
					JanusRowCache cache = child[index];
					if (cache.RowType == 5)
					{
						cache.FieldValues = FieldValues;
						FieldValues = null;
						cache.rowKey = rowKey;
						rowKey = null;
					}
				}
			}
		}

		internal void SaveRowSettings(bool b)
		{
			saveFieldValue = b;
		}
		#endregion

		#region Virtual Methods

		/// <summary>
		/// Overridable. Saves the row's state in the <see cref="JanusRowCache" />.
		/// </summary>
		/// <param name="row"></param>
		protected virtual void SaveRowSettings(JanusRow row)
		{
			bool saveFlags = true;

			if (row is DataHolderRow)
			{
				ChangeCache(0);
				DataHolderRow dhr = row as DataHolderRow;
				if (saveFieldValue)
				{
					FieldValues = new object[row.Table.Fields.Count];
					for (int i = 0; i < row.Table.Fields.Count; i++)
					{
						if (!dhr.Table.Fields[i].MultipleValues)
							FieldValues[i] = dhr.GetValue((JanusFieldBase)dhr.Table.Fields[i]);
					}
				}

				SelfReferencingNode multi = dhr.DataRow as SelfReferencingNode;
				if (multi != null)
					Value(multi.DataIndex);
				else
					Value(-1);

				Checked(row.IsCheckedCore);
				rowKey = dhr.DataRowKeys;
				saveFlags = false;
			}
			else if (row is TableListHolderRow)
			{
				ChangeCache(1);
				saveFlags = false;
			}
			else if (row is JanusTableRow)
			{
				ChangeCache(2);
				JanusTableRow tr = (JanusTableRow)row;
				if (saveFieldValue && tr.ParentRow != null)
					Value(tr.ParentRow.CacheIndex);
				else
				{
					if (row.Table.IsAuxiliaryTable)
						Value(-32768 - row.Table.OwnerField.Index);
					else
					{
						if (row.Table.HierarchicalMode != HierarchicalMode.UseChildTables)
							Value(int.MinValue);
						else
							Value(-row.Table.Index - 1);
					}
				}
			}
			else if (row is JanusDataRow)
			{
				ChangeCache(3);
				JanusDataRow dr = row as JanusDataRow;
				Value(dr.DataHolder.CacheIndex);
				rowKey = dr.DataRowKeys;
			}
			else if (row is JanusGroupRow)
			{
				ChangeCache(4);
				JanusGroupRow gr = row as JanusGroupRow;
				if (gr.GroupValue is JanusCustomGroupRowBase)
				{
					FieldValues = new object[1];
					FieldValues[0] = ((JanusCustomGroupRowBase)gr.GroupValue).Index;
				}
				else if (saveFieldValue)
				{
					FieldValues = new object[3];
					FieldValues[0] = gr.GroupValue;
					FieldValues[2] = gr.GroupText;
				}
				else
				{
					FieldValues = new object[1];
					FieldValues[0] = gr.GroupValue;
				}
			}

			if (row.ParentRow != null)
				Parent(row.ParentRow.CacheIndex);
			else
				Parent(-1);

			if (saveFlags)
			{
				Checked(row.IsCheckedCore);
				Expanded(row.Expanded);
				Visible(row.Visible);
			}
		}

		internal object GetFieldValue(int i)
		{
			object result = null;
			if (FieldValues != null)
			{
				result = FieldValues[i];
			}
			return result;
		}
		
		internal void SetFieldValue(int i, object value)
		{
			if (FieldValues != null)
			{
				FieldValues[i] = value;
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the cache type of the <see cref="JanusRowCache" />.
		/// </summary>
		public int RowType
		{
			get
			{
				if (Data != null)
					return (int)Data[0];
				return -1;
			}
		}

		internal void ChangeCache(int value)
		{
			if (value == RowType)
				return;

			// Max size for the array.
			int length = 0;
			switch (value)
			{
				case 0: // DataRow
					length = 6;
					break;
				case 2: // TableHolder
				case 3: // Data Row
					length = 6;
					break;
				case 4: // GroupRow
					length = 5;
					break;
				case 5:
					length = 6;
					break;
				case 1: // List
					length = 2;
					break;
			}

			Data = new object[length + 1];
			Data[0] = value;
		}

		internal int Value()
		{
			if (Data != null)
				return (int)Data[6];
			return -1;
		}

		internal void Value(int value)
		{
			if (Data != null)
				Data[6] = value;
		}

		internal bool Visible()
		{
			return Data == null || (bool)Data[5];
		}

		internal void Visible(bool value)
		{
			if (Data != null)
				Data[5] = value;
		}

		internal bool Checked()
		{
			return Data == null || (bool)Data[3];
		}

		internal void Checked(bool value)
		{
			if (Data != null)
				Data[3] = value;
		}

		internal bool Expanded()
		{
			return Data == null || (bool)Data[4];
		}

		internal void Expanded(bool value)
		{
			if (Data != null)
				Data[4] = value;
		}

		internal int Parent()
		{
			if (Data != null)
				return (int)Data[2];
			return -1;
		}

		internal void Parent(int value)
		{
			if (Data != null)
				Data[2] = value;
		}

		internal int Guid()
		{
			if (Data != null)
				return (int)Data[1];
			return -1;
		}

		internal void Guid(int value)
		{
			if (Data != null)
				Data[1] = value;
		}

		/// <summary>
		/// Gets or sets the internal representation of the Field values.
		/// </summary>
		/// <value>The field values.</value>
		public object[] FieldValues
		{
			get { return fieldValues; }
			set { fieldValues = value; }
		}

		/// <summary>
		/// Gets or sets the internal representation of the row state.
		/// </summary>
		/// <value>The row settings.</value>
		public object[] RowSettings
		{
			get { return Data; }
			set { Data = value; }
		}

		/// <summary>
		/// Gets or sets the data row keys.
		/// </summary>
		/// <value>The data row keys.</value>
		public object[] DataRowKeys
		{
			get { return rowKey; }
			set { rowKey = value; }
		}
		#endregion

		#region Members the data source manager and the self-referencing manager call
		internal bool SaveFieldValuesInCacheRow
		{
			get { return saveFieldValue; }
			set { saveFieldValue = value; }
		}

		// Depth of the row in the saved tree: 0 for the rows of the root.
		internal int Level;

		internal void CountNode(List<JanusRowCache> rows)
		{
			Level = 0;
			if (Data != null && Parent() >= 0 && Parent() < rows.Count && rows[Parent()] != this)
				Level = rows[Parent()].Level + 1;
		}

		// Self-referencing node: the data row it stands for, its id and parent id, and its place in the sorted order.
		internal int Managed;
		internal int DataRowIndex;
		internal object IDIndex;
		internal object ParentIDIndex;
		internal int IndexOrder = -1;
		internal int ParentIndexOrder = -1;

		internal void SetIndexOrderPosition(JanusTableBase table, SelfReferencingNode node, int position)
		{
			IndexOrder = position;
			IDIndex = node.GetID();
			ParentIDIndex = node.GetParentID();
			SelfReferencingNode parent = node.ParentNode as SelfReferencingNode;
			ParentIndexOrder = parent == null ? -1 : parent.DataIndex;
		}
		#endregion
	}
	#endregion
}
