namespace Janus.Windows.GridEX {
    /// <summary>
    /// Represents a collection of <see cref="GridEXFilterCondition"/> objects.
    /// </summary>
	
    public class GridEXFilterConditionCollection : Janus.Data.JanusConditionCollectionBase, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport {
        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier {
            get { return null; }
        }
        bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection {
            get { return true; }
        }
        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName {
            get { return "FilterConditions"; }
        }
        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader info) {
            int i = 0;
            Janus.Windows.Common.Layouts.PropertyValue pv = info["FilterConditions" + i];
            while (pv != null) {
                Janus.Windows.GridEX.GridEXFilterCondition gridExFilterCondition = new GridEXFilterCondition();
                gridExFilterCondition.GridEX = OwnerCondition.GridEX;
                pv.DeserializeObject(gridExFilterCondition);
                base.BaseAdd(gridExFilterCondition);
                i++;
                pv = info["FilterConditions" + i];
            }
        }

        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter info) {
            int i = 0;
            foreach (Janus.Windows.GridEX.GridEXFilterCondition gridExFilterCondition in this) {
                info.AddValue("FilterConditions" + i, gridExFilterCondition);
                i++;
            }
        }
        /// <summary>
        /// Creates a new instance of the <see cref="GridEXFilterConditionCollection" /> class.
        /// </summary>
        /// <param name="owner">The owner of the collection</param>
        internal GridEXFilterConditionCollection(GridEXFilterCondition owner) : base(owner) { }
        /// <summary>
        /// Returns the <see cref="GridEXFilterCondition"/> at the specified index.
        /// </summary>
        public new GridEXFilterCondition this[int index] { get { return (GridEXFilterCondition)base.BaseGet(index); } }
        /// <summary>
        /// Returns the index of an object of this collection in the collection.
        /// </summary>
        public int IndexOf(Janus.Windows.GridEX.GridEXFilterCondition condition) {
            return ((System.Collections.IList)this).IndexOf((object)condition);
        }
        /// <summary>
        /// The owner of the collection.
        /// </summary>
        internal new GridEXFilterCondition Owner { get { return (GridEXFilterCondition)owner; } set { this.owner = value; } }
        /// <summary>
        /// The condition that owns the collection.
        /// </summary>
        internal GridEXFilterCondition OwnerCondition { get { return Owner; } }
    }
}
