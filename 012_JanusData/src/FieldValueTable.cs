/*
 * Sparse map from field objects to values. The Hashtable is created on the first non-null
 * assignment, so a table that never stored a value reports IsEmpty and reads null for every field.
 */
using System.Collections;

namespace Janus.Data
{
	internal class FieldValueTable
	{
		#region Fields
		private Hashtable _fields;
		#endregion

		#region Ctors
		internal FieldValueTable()
		{}
		#endregion

		#region Properties
		internal bool IsEmpty
		{ get { return _fields == null || _fields.Count == 0; } }
        
        internal object this[JanusFieldBase column]
		{
			get 
			{
				if (_fields == null) return null;
				return _fields[column];
			}
			set
			{
				// Setting null before the table exists stores nothing; once it exists, null is
				// kept as a value and still counts toward Count.
				if (_fields == null)
				{
					if (value != null)
					{
						_fields = new Hashtable();
						_fields.Add(column, value);
					}
				}
                else if(_fields.ContainsKey(column)) _fields[column] = value;
				else _fields.Add(column,value);
			}
		}
		#endregion

		#region Methods
		internal void Remove(JanusFieldBase column)
		{
			if (_fields != null)
			{
				if (_fields.ContainsKey(column))
					_fields.Remove(column);
			}
		}
		#endregion
	}
}
