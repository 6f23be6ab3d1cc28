// A named filter condition kept in a table's StoredFilters: GridEXStoredFilterCollection (markup, view state and
// layouts), GridEXTable (applying the default one, resolving columns after load) and TableFilterConverter.
using System;
using System.ComponentModel;
using System.Web.UI;
using Janus.Data;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	[ParseChildren(true)]
	[PersistChildren(false)]
	public class GridEXStoredFilter : JanusStoredFilterBase, IFilterCondition, Design.IGridEXStoredFilterDesigner, IJanusXmlLayoutsSupport, IStateManager
	{
		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		private GridEXStoredFilterCollection storedFilters;
		private bool isDefault;
		private bool tracking;

		public GridEXStoredFilter()
		{
		}

		/// <summary>
		/// The key that identifies the stored filter in its collection.
		/// </summary>
		[DefaultValue("")]
		public string Key
		{
			get { return this.BaseKey; }
			set { this.BaseKey = value; }
		}

		[DefaultValue("")]
		public string Description
		{
			get { return this.BaseDescription; }
			set { this.BaseDescription = value; }
		}

		/// <summary>
		/// Whether the table applies this filter when its stored filters are loaded.
		/// </summary>
		[DefaultValue(false)]
		public bool Default
		{
			get { return this.isDefault; }
			set { this.isDefault = value; }
		}

		/// <summary>
		/// The condition the filter applies.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DefaultValue(null)]
		public GridEXFilterCondition FilterCondition
		{
			get { return (GridEXFilterCondition)this.BaseFilterCondition; }
			set { this.BaseFilterCondition = value; }
		}

		[Browsable(false)]
		public GridEXTable Table
		{
			get { return this.storedFilters != null ? this.storedFilters.Table : null; }
		}

		internal bool IsDefault()
		{
			return this.isDefault;
		}

		/// <summary>
		/// Marks the filter as the one applied to its table, or not.
		/// </summary>
		internal void SetCurrent(bool current)
		{
			this.BaseIsCurrent = current;
		}

		internal void ResolveColumns()
		{
			if (this.FilterCondition != null && this.Table != null)
			{
				this.FilterCondition.ResolveColumns(this.Table);
			}
		}

		internal void TrackState()
		{
			this.tracking = true;
		}

		GridEXStoredFilterCollection Design.IGridEXStoredFilterDesigner.StoredFilters
		{
			get { return this.storedFilters; }
			set { this.storedFilters = value; }
		}

		#region IJanusXmlLayoutsSupport

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return this.Key; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			writer.AddValue("Key", this.Key);
			if (!string.IsNullOrEmpty(this.Description))
			{
				writer.AddValue("Description", this.Description);
			}
			if (this.isDefault)
			{
				writer.AddValue("Default", true);
			}
			if (this.FilterCondition != null)
			{
				writer.AddValue("FilterCondition", this.FilterCondition);
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			this.Key = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), string.Empty);
			this.Description = (string)JanusLayoutReader.GetPropertyValue(reader, "Description", typeof(string), string.Empty);
			this.isDefault = (bool)JanusLayoutReader.GetPropertyValue(reader, "Default", typeof(bool), false);
			PropertyValue condition = reader["FilterCondition"];
			if (condition != null)
			{
				GridEXFilterCondition filterCondition = new GridEXFilterCondition();
				condition.DeserializeObject(filterCondition);
				this.FilterCondition = filterCondition;
			}
		}

		#endregion

		#region IStateManager

		bool IStateManager.IsTrackingViewState
		{
			get { return this.tracking; }
		}

		void IStateManager.TrackViewState()
		{
			this.tracking = true;
			if (this.FilterCondition != null)
			{
				((IStateManager)this.FilterCondition).TrackViewState();
			}
		}

		object IStateManager.SaveViewState()
		{
			object condition = this.FilterCondition != null ? ((IStateManager)this.FilterCondition).SaveViewState() : null;
			return new object[] { this.Key, this.Description, this.isDefault, condition, this.FilterCondition != null };
		}

		void IStateManager.LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null)
			{
				return;
			}
			this.Key = (string)state[0];
			this.Description = (string)state[1];
			this.isDefault = (bool)state[2];
			if ((bool)state[4])
			{
				if (this.FilterCondition == null)
				{
					this.FilterCondition = new GridEXFilterCondition();
				}
				((IStateManager)this.FilterCondition).LoadViewState(state[3]);
			}
		}

		#endregion
	}
}
