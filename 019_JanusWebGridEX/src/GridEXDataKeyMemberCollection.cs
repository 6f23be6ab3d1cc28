using System;
using System.Collections.Generic;
using System.Collections;
using System.Web.UI;
using System.ComponentModel;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// Represents a collection of <see cref="GridEXDataKeyMember"/> objects.
    /// </summary>
    public class GridEXDataKeyMemberCollection : CollectionBase, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, IStateManager
    {
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        GridEXTable table;
        bool isTracking;
        bool isModified;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridEXDataKeyMemberCollection"/> class.
        /// </summary>
        /// <param name="table">The table the member collection belongs to.</param>
        public GridEXDataKeyMemberCollection(GridEXTable table )
        {
            this.table = table;
        }

        /// <summary>
        /// Adds a <see cref="GridEXDataKeyMember"/> object to the collection
        /// specifying the <paramref name="dataKey"/> name to use.     
        /// </summary>
        /// <param name="dataKey">The name of the column to use as a key.</param>
        public void Add(string dataKey)
        {
            this.Add(new GridEXDataKeyMember(dataKey));
        }

        /// <summary>
        /// Adds a <see cref="GridEXDataKeyMember"/> object to the collection.
        /// </summary>
        /// <param name="dataKey">A GridEXDataKeyMember object to add.</param>
        public void Add(GridEXDataKeyMember dataKey)
        {
            base.List.Add(dataKey);            
            if(isTracking)
                this.isModified=true;
        }

        /// <summary>
        /// Adds a whole collection of strings.
        /// </summary>
        /// <param name="dataKeys">A collection of strings to add to the collection.</param>
        public void AddRange(string[] dataKeys)
        {
            if(dataKeys==null)
                throw new ArgumentNullException();
            foreach(string key in dataKeys)
            {
                this.Add(key);
            }
        }

        /// <summary>
        /// Returns the index of the <see cref="GridEXDataKeyMember"/> object that specifies the data key member specified by 
        /// the <paramref name="dataKey"/> property.
        /// </summary>
        /// <param name="dataKey">The name of the column to use as a key.</param>
        /// <returns>The index of the <see cref="GridEXDataKeyMember"/>.</returns>
        public int IndexOf(string dataKey)
        {
            for(int i=0;i<this.Count;i++)
            {
                if(string.Compare(((GridEXDataKeyMember) base.List[i]).Key,dataKey,true)==0)
                    return i;
            }
            throw new ArgumentOutOfRangeException();
        }

        #region Private Members

        private GridEXDataKeyMember this[int index,bool noindexargs]
        {
            get
            {
                if(index <= 0 || index>=this.Count)
                    throw new ArgumentOutOfRangeException();
             
                return (GridEXDataKeyMember) base.InnerList[index];
            }
        }


        #endregion

        #region Overridden methods

        /// <summary>
        /// Raises the ClearComplete event.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete ();
            if(table!=null)
            {
                // Update the cache
                table.ApplyCompositeDataKeyMembers();
            }
        }


        /// <summary>
        /// Performs additional custom processes after inserting a new element in the <see cref="CollectionBase"/> instance. 
        /// </summary>
        /// <param name="index">The zero-based <see cref="Int32"/> index at which the element must be inserted.</param>
        /// <param name="value">The <see cref="Object"/> to insert.</param>
        protected override void OnInsertComplete(int index,object value)
        {
            base.OnInsertComplete (index, value);
            if(table!=null)
            {
                // Update the cache
                table.ApplyCompositeDataKeyMembers();
            }
        }

        /// <summary>
        /// Performs additional custom processes after removing an element from the <see cref="CollectionBase"/> instance.
        /// </summary>
        /// <param name="index">The zero-based <see cref="Int32"/> index at which the element can be found.</param>
        /// <param name="value">The value of the element to remove from index.</param>
        protected override void OnRemoveComplete(int index,object value)
        {
            base.OnRemoveComplete (index,value);
            if(table!=null)
            {
                // Update the cache
                table.ApplyCompositeDataKeyMembers();
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets the GridEXDataKeyMember at the specified index.
        /// </summary>
        public GridEXDataKeyMember this[int index]
        {
            get
            {
                if(index<0 || index>=this.Count)
                    throw new ArgumentOutOfRangeException();
                return (GridEXDataKeyMember) base.InnerList[index];
            }
        }
        /// <summary>
        /// Returns the GridEXTable for which the collection was defined.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridEXTable Table
        {
            get
            {
                return table;
            }
        }
        #endregion

        #region IStateManager Members

        object IStateManager.SaveViewState()
        {
            if(this.Count==0)
                return null;
            if(this.isModified)
            {
                string[] sKeys=new string[this.Count];
                for(int i=0;i<this.Count;i++)
                {
                    sKeys[i]=((GridEXDataKeyMember) this.List[i]).Key;
                }
                for(int i=0;i<sKeys.Length;i++)
                {
                    if(sKeys[i]!=null && sKeys[i].Length>0)
                        return sKeys;
                }
            }
            return null;
        }
        internal void SetDirty()
        {
            if(this.Count>0)
                isModified=true;
        }
        void IStateManager.LoadViewState(object savedState)
        {
            if(savedState==null)
                return;
            if(savedState is string[])
            {
                this.Clear();
                this.AddRange((string[]) savedState);
            }
        }

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return this.isTracking;
            }
        }

        void IStateManager.TrackViewState()
        {
            this.isTracking=true;
        }

        #endregion

        #region IJanusXmlLayoutsSupport Members

        bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return true;
            }
        }

        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }

        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
        {
            for(int i=0;i<this.Count;i++)
            {
                writer.AddValue("Key" + i.ToString(),this[i].Key);   
            }
        }

        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader info)
        {
            int i=0;
            Janus.Windows.Common.Layouts.PropertyValue pKey=null;
            do
            {
                pKey=info["Key"+i.ToString()];
                if(pKey!=null)
                {
                    this.Add((string) pKey.GetValue(typeof(string)));
                    i++;
                }
            }while(pKey!=null);
        }
        #endregion
    }
}
