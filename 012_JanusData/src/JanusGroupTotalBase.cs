namespace Janus.Data
{
	/// <summary>
	/// Represents a total value displayed below a Table object group.
	/// </summary>
	public class JanusGroupTotalBase : JanusCollectionElement, IJanusGroupTotal, IConditionOwner
	{
		private JanusFieldBase field;
		private AggregateFunction aggregateFunction;
		private string key;
		private JanusConditionBase condition;

		/// <summary>
		/// Initializes a new instance of the <see cref="Janus.Data.JanusGroupTotalBase"/> class.
		/// </summary>
		public JanusGroupTotalBase()
		{
			this.key = "";
			this.aggregateFunction = AggregateFunction.None;
		}

		/// <summary>
		/// Gets or sets the condition used in this instance.
		/// </summary>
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
					// Change the condition
					this.condition = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the field used in this instance.
		/// </summary>
		protected JanusFieldBase BaseField
		{
			get
			{
				return this.field;
			}

			set
			{
				this.field = value;
			}
		}

		/// <summary>
		/// Gets or sets the aggregation method used in this instance.
		/// </summary>
		protected AggregateFunction BaseAggregateFunction
		{
			get
			{
				return this.aggregateFunction;
			}

			set
			{
				this.aggregateFunction = value;				
			}
		}

		/// <summary>
		/// Gets the JanusTable object that owns this JanusGroupTotal instance.
		/// </summary>
		protected JanusTableBase BaseTable
		{
			get
			{
				return (JanusTableBase) this.CollectionOwner;
			}
		}

		/// <summary>
		/// Gets the key value for this JanusGroupTotal instance.
		/// </summary>
		protected string BaseKey
		{
			get
			{
				return this.key;
			}

			set
			{
				this.key = value;
			}
		}

		AggregateFunction IJanusGroupTotal.AggregateFunction
		{
			get
			{
				return this.BaseAggregateFunction;
			}

			set
			{
				this.BaseAggregateFunction = value;
			}
		}

		IJanusField IJanusGroupTotal.Field
		{
			get
			{
				return this.BaseField;
			}

			set
			{
				this.BaseField = (JanusFieldBase) value;
			}
		}

		IJanusCondition IJanusGroupTotal.Condition
		{
			get
			{
				return this.BaseCondition;
			}

			set
			{
				this.BaseCondition = (JanusConditionBase) value;
			}
		}

		IJanusTable IJanusGroupTotal.Table
		{
			get
			{
				return this.BaseTable;
			}
		}

		string IJanusGroupTotal.Key
		{
			get
			{
				return this.BaseKey;
			}

			set
			{
				this.BaseKey = value;
			}
		}

		IJanusTable IConditionOwner.Table
		{
			get
			{
				return this.BaseTable;
			}
		}
	}
}
