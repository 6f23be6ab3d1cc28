/*
 * Describes one custom group row: its condition, caption, visibility, whether it shows when empty
 * and whether it gathers the rows no other group takes. The explicit IJanusCustomGroupRow members
 * forward to protected Base properties. Only the remaining-rows flag reaches out to the owning
 * collection, so that the collection tracks a single remaining-rows row. Rows compare by their
 * Index.
 */
namespace Janus.Data
{
	using System;
	using System.Drawing.Design;
	using Janus.Data.Internal;

	public class JanusCustomGroupRowBase : Janus.Data.JanusCollectionElement, IJanusCustomGroupRow, IComparable
	{
		protected JanusCustomGroupRowBase()
		{
			this.groupCaption = global::a.yb("");
		}

        /// <summary>
        /// Builds a detached row that is already flagged as the remaining-rows row and hidden when
        /// empty. It writes the field directly, so no collection is told; once the row is inserted,
        /// OnInsertComplete makes it the collection's remaining-rows row.
        /// </summary>
        internal static JanusCustomGroupRowBase CreateRemainingRowsRow(SettingsFactorySource source)
        {
            JanusCustomGroupRowBase result = new JanusCustomGroupRowBase();
            result.showRemainingRows = true;
            result.showWhenEmpty = false;
            return result;
        }

		protected JanusConditionBase BaseCondition
		{
			get
			{
				return this.condition;
			}
			set
			{
				if (value != this.condition)
				{
					this.condition = value;
				}
			}
		}

		protected string BaseGroupCaption
		{
			get
			{
				return this.groupCaption;
			}
			set
			{
				this.groupCaption = value;
			}
		}

		protected bool BaseShowWhenEmpty
		{
			get
			{
				return this.showWhenEmpty;
			}
			set
			{
				this.showWhenEmpty = value;
			}
		}

		protected bool BaseShowRemainingRows
		{
			get
			{
				return this.showRemainingRows;
			}
			// Acts only on a change. An owned row tells its collection first: true makes this row
			// the holder and clears the previous holder's flag, while false drops the holder and
			// clears its flag. The field is written last, so a detached row just flips its flag.
			// Example: with A as holder, setting B true leaves A false and B true.
			set
			{
				if (this.showRemainingRows != value)
				{
					JanusCustomGroupRowCollectionBase janusCustomGroupRowCollectionBase = this.GetOwnerCollection();
					if (janusCustomGroupRowCollectionBase != null)
					{
						if (value)
						{
							janusCustomGroupRowCollectionBase.SetRemainingRowsGroup(this);
						}
						else
						{
							janusCustomGroupRowCollectionBase.SetRemainingRowsGroup((JanusCustomGroupRowBase)null);
						}
					}
					this.showRemainingRows = value;
				}
			}
		}

		/// <summary>
		/// Null when the row is detached or its parent collection is of another type.
		/// </summary>
		private JanusCustomGroupRowCollectionBase GetOwnerCollection()
		{
			return base.GetParentCollection() as JanusCustomGroupRowCollectionBase;
		}

		#region IJanusCustomGroupRow Members

		IJanusCondition IJanusCustomGroupRow.Condition
		{
			get
			{
				return this.BaseCondition;
			}
			set
			{
				// Any IJanusCondition that is not a JanusConditionBase throws InvalidCastException
				// here.
				this.BaseCondition = (JanusConditionBase)value;
			}
		}

		string IJanusCustomGroupRow.GroupCaption
		{
			get
			{
				return this.BaseGroupCaption;
			}
			set
			{
				this.BaseGroupCaption = value;
			}
		}

		bool IJanusCustomGroupRow.ShowWhenEmpty
		{
			get
			{
				return this.BaseShowWhenEmpty;
			}
			set
			{
				this.BaseShowWhenEmpty = value;
			}
		}

		bool IJanusCustomGroupRow.ShowRemainingRows
		{
			get
			{
				return this.BaseShowRemainingRows;
			}
			set
			{
				this.BaseShowRemainingRows = value;
			}
		}

		bool IJanusCustomGroupRow.Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				this.visible = value;
			}
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// Orders rows by position in their collection. An argument that is not a row throws
		/// InvalidCastException, and null throws NullReferenceException.
		/// </summary>
		int IComparable.CompareTo(object o)
		{
			JanusCustomGroupRowBase janusCustomGroupRowBase = (JanusCustomGroupRowBase)o;
			return this.Index.CompareTo(janusCustomGroupRowBase.Index);
		}

		#endregion

		#region Private members

		private string groupCaption;
		private JanusConditionBase condition;
		private bool showWhenEmpty;
		/// <summary>
		/// Internal so the collection can set it directly without going back through the property
		/// setter. Rows start visible.
		/// </summary>
		internal bool showRemainingRows;
		private bool visible = true;

		#endregion
	}
}
