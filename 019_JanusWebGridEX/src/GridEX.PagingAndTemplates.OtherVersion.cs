using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		private string ban(string e)
		{
			string source = e;
			const string physicalKey = ":";
			string[] aticPhysical = source.Split(physicalKey.ToCharArray()) ;
			int v = Int32.Parse(aticPhysical[1]);
            if (v-1 >= g())
                return string.Empty;
			ArrayList list = bas(v);
			GridEXRow[] rows = new GridEXRow[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				rows[i] = b(list[i] as Janus.Data.JanusRow);
			}
			return a(rows);
		}

		private object bbe(GridEXRow row)
		{
			GridEXRow p = bbd(row);
			if (p == null)
			{						
				object dataSource = a(DataSource, DataMember);
				if (dataSource == null || !(dataSource is IEnumerable)) throw new NullReferenceException(global::a.asl("ᒲᓗᓟᓊᓕᓒᓍᒉᒬᓑᓒᓕᓍᒉᒭᓊᓝᓊᒼᓘᓞᓛᓌᓎ"));
				if (row.Table.DataKeyMember.Length == 0 && row.Table.CompositeDataKeyMembers.Count == 0)
				{
					int i = 0;
					dataSource = (dataSource as IEnumerable).GetEnumerator();
					while ((dataSource as IEnumerator).MoveNext() && i != row.RowIndex)
						i++;
					return (dataSource as IEnumerator).Current;
				}
				else
					return a(row, dataSource);
			}
			else
			{
				object parent = bbe(p);
				if (parent == null) return null;										
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(parent);
				PropertyDescriptor pd = props.Find(row.Table.DataMember, false);
				if (pd != null)
				{
					object dataSource = pd.GetValue(parent);
					if (dataSource != null && dataSource is IEnumerable)						
					{
						if (row.Table.DataKeyMember.Length == 0 && row.Table.CompositeDataKeyMembers.Count == 0)
						{
							int i = 0;
							dataSource = (dataSource as IEnumerable).GetEnumerator();
							while ((dataSource as IEnumerator).MoveNext() && i != row.RowIndex)
								i++;
							return (dataSource as IEnumerator).Current;
						}
						else
							return a(row, dataSource);
					}
				}
			}
			return null;		
		}		

		private void bcb(GridEXTable table)
		{
			if (this._selectedItems != null)
			{
				GridEXRow row = null;
				foreach (GridEXSelectedItem item in SelectedItems)
				{                                                     
					row = item.GetRow();
					if (row.Table == table)
					{						
						if (row.Selected == false)
							row.i(true);
					}
				}
			}
		}

		private bool bao(string part)
		{
			return C().ToUpper().IndexOf(part.ToUpper()) >= 0;
		}

		/// <summary>
		/// Get the rows in a complete group
		/// </summary>
		internal Janus.Data.JanusRow[] bbv(GridEXGroup group)
		{
			if (ags != null)
			{
				foreach (Pair cached in ags)
				{
					if (cached.First as GridEXGroup == group)
						return cached.Second as Janus.Data.JanusRow[];
				}
			}
			if (ags == null)
				ags = new ArrayList();
			if (y())
			{
				ArrayList attaux = new ArrayList();
				foreach (Janus.Data.JanusRow r in GetDataRowsInPage())
				{					
					if (r is Janus.Data.JanusGroupRow && r.Group == group)
					{
						attaux.Add(r);
					}
				}
				Pair p = new Pair();
				p.First = group;
				p.Second = attaux.ToArray(typeof(Janus.Data.JanusRow)) as Janus.Data.JanusRow[];
				return p.Second as Janus.Data.JanusRow[];
			}
			else
			{
				Janus.Data.JanusRow[] array = group.Table.a(group);
				Pair p = new Pair();
				p.First = group;
				p.Second = array;
				return array;
			}
		}					
	}
}
