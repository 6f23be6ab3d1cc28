/*
 * Holds the custom group rows of one custom group and tracks which of them is the remaining-rows
 * row. Flag changes arrive through SetRemainingRowsGroup, called from a row's setter, which writes
 * the rows' flags directly. List changes arrive through the insert, remove and clear hooks, which
 * either hand the role to a flagged newcomer or rescan the list. The explicit
 * IJanusCustomGroupRowCollection members forward to protected Base methods and cast each row to
 * JanusCustomGroupRowBase.
 */
namespace Janus.Data
{
	using System;
	using System.Collections;
	using System.Drawing.Design;

	public class JanusCustomGroupRowCollectionBase : JanusCollectionBase, IJanusCustomGroupRowCollection, IEnumerable
	{
        internal static JanusCustomGroupRowCollectionBase Create(JanusCustomGroupBase parent)
        {
            JanusCustomGroupRowCollectionBase result = new JanusCustomGroupRowCollectionBase(parent);
            return result;
        }

		protected JanusCustomGroupRowCollectionBase(JanusCustomGroupBase parent) : base(parent) {}

		protected JanusCustomGroupRowBase BaseGet(int index)
		{
			return (JanusCustomGroupRowBase)this.List[index];
		}

		protected int BaseAdd(JanusCustomGroupRowBase customGroupRow)
		{
			return this.List.Add(customGroupRow);
		}

		protected void BaseInsert(int index, JanusCustomGroupRowBase customGroupRow)
		{
			this.List.Insert(index, customGroupRow);
		}

		protected void BaseRemove(JanusCustomGroupRowBase customGroupRow)
		{
			this.List.Remove(customGroupRow);
		}

		protected void BaseRemoveAt(int index)
		{
			this.List.RemoveAt(index);
		}

		protected int BaseIndexOf(JanusCustomGroupRowBase customGroupRow)
		{
			return this.List.IndexOf(customGroupRow);
		}

		protected bool BaseContains(JanusCustomGroupRowBase customGroupRow)
		{
			return this.List.Contains(customGroupRow);
		}

		#region Remaining rows group

        internal JanusCustomGroupRowBase GetRemainingRowsGroup()
        {
            return this.remainingRowsGroup;
        }

        /// <summary>
        /// Hands the role to group, or to no row when group is null: the old holder's flag is
        /// cleared and the new one's is set. It writes the fields, not the properties, so the rows'
        /// setters do not call back here. Passing the current holder changes nothing.
        /// </summary>
        internal void SetRemainingRowsGroup(JanusCustomGroupRowBase group)
        {
            if (this.remainingRowsGroup != group)
            {
                if (this.remainingRowsGroup != null)
                {
                    this.remainingRowsGroup.showRemainingRows = false;
                }
                this.remainingRowsGroup = group;
                if (this.remainingRowsGroup != null)
                {
                    this.remainingRowsGroup.showRemainingRows = true;
                }
            }
        }

		/// <summary>
		/// Scans in list order and takes the first flagged row, or null when there is none or the
		/// list is empty. Any later flagged rows keep their flags but are not tracked.
		/// </summary>
		private void UpdateRemainingRowsGroup()
		{
			foreach (JanusCustomGroupRowBase group in this)
			{
				if (group.showRemainingRows)
				{
					this.remainingRowsGroup = group;
					return;
				}
			}
			this.remainingRowsGroup = null;
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			// After a clear the scan finds no rows, so the holder becomes null.
			this.UpdateRemainingRowsGroup();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			JanusCustomGroupRowBase inserted = value as JanusCustomGroupRowBase;
			// A flagged newcomer takes over and clears the previous holder's flag; otherwise the
			// list is rescanned.
			if (inserted != null && inserted.showRemainingRows)
			{
				this.SetRemainingRowsGroup(inserted);
				return;
			}
			this.UpdateRemainingRowsGroup();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			// Only the collection's reference is recomputed, and the removed row keeps its own
			// flag. Example: removing holder B from [A, B, C] leaves no flagged row, so the holder
			// becomes null.
			this.UpdateRemainingRowsGroup();
		}

		#endregion

		/// <summary>
		/// The current remaining-rows row, or null. The hooks above and SetRemainingRowsGroup keep
		/// it in step.
		/// </summary>
		private JanusCustomGroupRowBase remainingRowsGroup;

		#region IJanusCustomGroupRowCollection Members

		IJanusCustomGroupRow IJanusCustomGroupRowCollection.this[int index]
		{
			get
			{
				return this.BaseGet(index);
			}
		}

		int IJanusCustomGroupRowCollection.Count
		{
			get
			{
				return this.Count;
			}
		}

		/// <summary>
		/// An IJanusCustomGroupRow that does not derive from JanusCustomGroupRowBase throws
		/// InvalidCastException, and the same holds for Remove and Insert.
		/// </summary>
		int IJanusCustomGroupRowCollection.Add(IJanusCustomGroupRow customGroupRow)
		{
			return this.BaseAdd((JanusCustomGroupRowBase)customGroupRow);
		}

		void IJanusCustomGroupRowCollection.Remove(IJanusCustomGroupRow customGroupRow)
		{
			this.BaseRemove((JanusCustomGroupRowBase)customGroupRow);
		}

		void IJanusCustomGroupRowCollection.RemoveAt(int index)
		{
			this.BaseRemoveAt(index);
		}

		void IJanusCustomGroupRowCollection.Insert(int index, IJanusCustomGroupRow customGroupRow)
		{
			this.BaseInsert(index, (JanusCustomGroupRowBase)customGroupRow);
		}

		#endregion
	}
}
