/*
 * Holds a table's ordered list of format conditions and picks the first one that matches a row. It
 * writes the conditions to layouts and reads them back, and it saves and restores them in view
 * state across postbacks. Each condition's FormatConditions points back to the owning collection,
 * so a condition can belong to only one list. Once tracking starts, adding gives the condition an
 * ID and starts its tracking. Removing or clearing sets the dirty flag, and a dirty list saves
 * every item instead of only the changed ones.
 */
using System;
using System.Web.UI;
using System.ComponentModel;
using System.Collections;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	public class GridEXFormatConditionCollection : CollectionBase, IJanusXmlLayoutsSupport, IStateManager
	{
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		#region State Management Fields
		internal GridEXTable	_table;
		/// <summary>
		/// Once set, conditions added from then on track their own changes, and removes or clears
		/// mark the list dirty.
		/// </summary>
		private	bool			_isTracking;
		/// <summary>
		/// True after a remove or clear while tracking. Positions saved for a changed item would
		/// then be out of step, so the next save writes the whole list.
		/// </summary>
		private bool			_isDirty;
		#endregion

		#region Constructors
		internal GridEXFormatConditionCollection(GridEXTable table)
		{
			_table = table;
		}
		#endregion

		#region Collection Methods
		public GridEXFormatCondition this[int index]
		{
			get
			{
				if (index < 0 || index >= List.Count)
					throw new System.ArgumentOutOfRangeException();

				return (GridEXFormatCondition)List[index];
			}
		}

		/// <summary>
		/// Matches Key without regard to case and returns the first hit. When nothing matches it
		/// throws ArgumentOutOfRangeException rather than returning null.
		/// </summary>
		public GridEXFormatCondition this[string key]
		{
			get
			{
				foreach (GridEXFormatCondition condition in List)
					if (string.Compare(condition.Key, key, true) == 0)
						return condition;

				throw new System.ArgumentOutOfRangeException();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public GridEXTable Table
		{
			get
			{
				return _table;
			}
		}

		internal GridEX GridEX
		{
			get
			{
				return Table.GridEX;
			}
		}

		public void Add(GridEXFormatCondition condition)
		{
			if (condition == null)
				throw new System.ArgumentNullException();

			// A condition whose FormatConditions is set already belongs to a list and is rejected.
			if (condition.FormatConditions != null)		// if its in use
				throw new InvalidOperationException();

			List.Add(condition);
			
			// When tracking, an untracked condition gets its ID before tracking starts, so later
			// changes to it reach view state.
			if (_isTracking)
			{
				if (!((IStateManager)condition).IsTrackingViewState)
					condition.EnsureID();

				((IStateManager)condition).TrackViewState();
			}

			condition.FormatConditions = this;
		}

		/// <summary>
		/// Null entries are skipped. Items go straight into the inner list without the tracking
		/// steps that Add takes.
		/// </summary>
		public void AddRange(GridEXFormatCondition[] conditions)
		{
			for (int i = 0; i < conditions.Length; i++)
			{
				if (conditions[i] != null)
				{
					InnerList.Add(conditions[i]);
					conditions[i].FormatConditions = this;
				}
			}
		}

		public int IndexOf(GridEXFormatCondition condition)
		{
			return InnerList.IndexOf(condition);
		}

		public void Remove(GridEXFormatCondition condition)
		{
			if (condition == null)
				throw new System.ArgumentNullException();
			
			List.Remove(condition);
			condition.FormatConditions = null;

			if (_isTracking)
				_isDirty = true;
		}

		public void RemoveAt(int index)
		{
			GridEXFormatCondition condition = this[index];
			Remove(condition);
		}		
		#endregion

		/// <summary>
		/// List order sets priority. With conditions A and B both matching, A is returned. Returns
		/// null when none match.
		/// </summary>
		internal GridEXFormatCondition GetByRow(GridEXRow row)
		{
			foreach (GridEXFormatCondition condition in List)
				if (condition.EvaluateRow(row))
					return condition;

			return null;
		}

		#region Implementation of IJanusXmlLayoutsSupport
		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return true;
			}
		}

		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Writes keys formatcondition0, formatcondition1 and so on in list order, and Deserialize
		/// expects this numbering.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			int i = 0;

			foreach (GridEXFormatCondition condition in this)
			{
				writer.AddValue("formatcondition" + i, condition);
				i++;
			}
		}

		/// <summary>
		/// Reads numbered keys from 0 and stops at the first gap. If key 2 is missing, a saved key
		/// 3 is never read.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			Clear();
			int formatconditionIndex = 0;
			PropertyValue prop = null;

			do
			{
				prop = info["formatcondition" + formatconditionIndex];

				if (prop != null)
				{
					GridEXFormatCondition condition = new GridEXFormatCondition();
					// The table link is set only while the condition is being read, then cleared
					// again.
					condition.m_table = Table;
					if (_isTracking)
						((IStateManager)condition).TrackViewState();

					prop.DeserializeObject(condition);
					condition.m_table = null;

					InnerList.Add(condition);
					condition.FormatConditions = this;
					
					formatconditionIndex++;
				}
			}
			while (prop != null);
		}
		#endregion

		#region Implementation of IStateManager
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return _isTracking;
			}
		}

		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState == null)
				return;

			// A plain array is a full save made while dirty. It replaces the whole list, and each
			// condition comes back through Add.
			if (savedState is object[])
			{
				Clear();
				// these items were saved without the ChangedTracking, so all dirty 
				object[] states = (object[])savedState;
				
				for(int i = 0; i < states.Length; i++)
				{
					GridEXFormatCondition condition = new GridEXFormatCondition();
					condition.m_table = Table;
					((IStateManager)condition).LoadViewState(states[i]);
					condition.m_table = null;

					Add(condition);
				}
				return;
			}
			
			// A Pair holds the positions and states of the changed items only. For example,
			// indexes [1] with one state restores item 1. A position at or past Count, such as 3
			// when Count is 3, appends a new condition.
			ArrayList indexes = (ArrayList)((Pair)savedState).First;
			ArrayList dirtyItems = (ArrayList)((Pair)savedState).Second;
			int eindex = 0;
							
			for(int i = 0; i < dirtyItems.Count; i++)
			{
				eindex = (int)indexes[i];
				
				if (eindex < Count)
				{
					((IStateManager)this[eindex]).LoadViewState(dirtyItems[i]);
				}
				else
				{
					GridEXFormatCondition condition = new GridEXFormatCondition();
					condition.m_table = Table;
					((IStateManager)condition).LoadViewState(dirtyItems[i]);
					condition.m_table = null;

					Add(condition);
				}
			}
		}

		internal void EnsureFormatConditionsIDs()
		{
			for (int i = 0; i < List.Count; i++)  //NOT FOREACH!
			{
				GridEXFormatCondition condition = (GridEXFormatCondition)List[i];
				condition.EnsureID();
			}
		}

		/// <summary>
		/// Returns null for an empty list that was not cleared or when no condition has state to save.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			if (Count == 0)
				return _isDirty ? new object[0] : null;

			// After a remove or clear, positions would no longer match, so every item's state is
			// written in order.
			if (_isDirty)
			{
				object[] eStates = new object[Count];

				for(int i = 0; i < Count; i++)
				{
					eStates[i] = ((IStateManager)(List[i])).SaveViewState();
				}
				
				for(int i = 0; i < eStates.Length; i++)
				{
					if (eStates[i] != null)
						return eStates;
				}
			}
			else
			{
				// Otherwise only items with state are recorded with their positions. For example,
				// for three items where only item 2 changed, the result is Pair([2], [state]).
				ArrayList indexes = new ArrayList();
				ArrayList dirtyItems = new ArrayList();
				object state = null;

				for(int i = 0; i < Count; i++)
				{
					state = ((IStateManager)(this[i])).SaveViewState();
					if (state != null)
					{
						indexes.Add(i);
						dirtyItems.Add(state);
					}
				}

				for(int i = 0; i < dirtyItems.Count; i++)
				{
					if (dirtyItems[i] != null)
						return new Pair(indexes, dirtyItems);
				}
			}
			
			return null;
		}

		/// <summary>
		/// Also starts tracking on every condition already in the list.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			_isTracking = true;

			for (int i = 0; i < Count; i++)
			{
				GridEXFormatCondition condition = ((GridEXFormatCondition)(InnerList[i]));
				((IStateManager)condition).TrackViewState();
			}
		}
		#endregion

		#region Overrides
		protected override void OnClear()
		{
			base.OnClear ();

			// Detaches each condition before the items are dropped, so each one can be added to a
			// list again.
			foreach (GridEXFormatCondition condition in this)
				condition.FormatConditions = null;
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete ();

			if (_isTracking)
				_isDirty = true;
		}
		#endregion
	}
}
