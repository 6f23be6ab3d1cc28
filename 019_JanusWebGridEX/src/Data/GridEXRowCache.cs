using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using Janus.Data;

using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Internal;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.StyleLayout;

#if EMBEDDER
#endif

namespace Janus.Web.GridEX.Data
{
	#region GridEXRowCache

	internal class GridEXRowCache : JanusRowCache, IStateManager
	{
		private GridEXTable table;
		private bool isTrackingViewState;
		internal bool marked;

        //**********************************************************************/
		internal GridEXRowCache()
		{
		}

        //**********************************************************************/
		internal GridEXRowCache(GridEXTable table) : this()      
		{
			this.table = table;
			FieldValues = new object[table.Columns.Count];
		}

        //**********************************************************************/
		internal GridEXRowCache(object item, GridEXTable table) : this()
		{
			this.table = table;
			object[] fieldValues = null ;
                                         
			if (typeof(DataRow).IsAssignableFrom(item.GetType()))
			{
				DataRow row = (DataRow)item;
				fieldValues = new object[table.Columns.Count];
				for (int i = 0; i < table.Columns.Count; i++) 
				{
					GridEXColumn column = table.Columns[i];
					object v = null;
					try 
					{
						v = row[column.DataMember];
					} 
					catch {}
					fieldValues[i] = v;
				}
			}
			else
			{
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(item);
				fieldValues = new object[table.Columns.Count];
				for (int i = 0; i < table.Columns.Count; i++) 
				{
					GridEXColumn column = table.Columns[i];
					object v = null;
					try
					{
						PropertyDescriptor prop = props.Find(column.DataMember, true);
						if (prop != null)
						{
							v = prop.GetValue(item);
						}
					} 
					catch (Exception ex) 
					{
						throw ex;
					}
					fieldValues[i] = v;
				}
			}
            if (fieldValues == null)
            {
                fieldValues = new object[0];
            }
			this.FieldValues = new object[fieldValues.Length];
            Array.Copy(fieldValues, (object[])FieldValues, fieldValues.Length);
		}

        //**********************************************************************/
        internal string GetClientData(int rindex)
		{
			System.Text.StringBuilder returnValue = new System.Text.StringBuilder();
			returnValue.AppendFormat("<gr k={0}>", rindex);
			for (int i = 0 ; i < table.Columns.Count ; i++)
			{
				GridEXColumn column = table.Columns[i];
				if ((column.Visible || table.GridEX.SendHiddenColumnsToClient))   
				{
					if (returnValue.Length > 0)
						returnValue.Append(" ");
					returnValue.AppendFormat("<{0}:{1}>", i, table.GridEX.GetHiddenColumnJson(column, ((object[])FieldValues).GetValue(i)));
				}
			}

			return returnValue.ToString();
		}
		#region IStateManager Members

		 bool System.Web.UI.IStateManager.IsTrackingViewState
		{
			get
			{
				return this.isTrackingViewState;
			}
		}

		 void System.Web.UI.IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
		}

		 void System.Web.UI.IStateManager.LoadViewState(object state)
		{
			if (state == null)
			{
				return;
			}
			Triplet triplet = (Triplet)state;
            if (triplet.First != null)
            {
                DataRowKeys = (object[])triplet.First;
            }
            if (triplet.Second != null)
            {
                FieldValues = (object[])triplet.Second;
            }
            if (triplet.Third != null)
            {
                RowSettings = (object[])triplet.Third;
            }
			object obj = this.RowSettings;
		}

		 object System.Web.UI.IStateManager.SaveViewState()
		{
			Triplet triplet = new Triplet();
            if ((object[])this.DataRowKeys != null)
            {
                triplet.First = (object[])this.DataRowKeys;
            }
            if ((object[])this.FieldValues != null)
            {
                triplet.Second = (object[])this.FieldValues;
            }
            if ((object[])this.RowSettings != null)
            {
                triplet.Third = (object[])this.RowSettings;
            }
			if (triplet.First == null & triplet.Second == null & triplet.Third == null)
			{
				return null;
			}
			return triplet;
		}
		#endregion
    }
	#endregion
}
