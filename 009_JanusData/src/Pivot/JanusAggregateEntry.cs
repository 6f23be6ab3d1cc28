/*
 * Pairs a field with the aggregate function to compute over it; both are set once in the
 * constructor and exposed read-only.
 */
namespace Janus.Data.Pivot
{
    public class JanusAggregateEntry : JanusCollectionElement
    {
        AggregateFunction aggregateFunction;
        JanusFieldBase field;
       
        public JanusAggregateEntry(JanusFieldBase field, AggregateFunction aggregateFunction)
        {
            // Neither argument is checked, so a null field is stored as given.
            this.aggregateFunction = aggregateFunction;
            this.field = field;
        }

        public JanusFieldBase Field
        {
            get
            {
                return field;
            }
        }

        public AggregateFunction AggregateFunction
        {
            get
            {
                return this.aggregateFunction;
            }
        }
    }

}
