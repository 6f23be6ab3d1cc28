using System;
using System.Collections;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common;
using Janus.Windows.ButtonBar;

namespace Janus.Windows.ButtonBar
{
	public partial class ButtonBarLayoutCollection : System.Collections.CollectionBase, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport
	{
		#region Fields

        private ButtonBarLayout parentBar;
        private ButtonBar itemBar;

		#endregion

		#region IJanusXmlLayoutsSupport

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }

		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return true; }

		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
            this.Clear();

            int i = 0;
            Janus.Windows.Common.Layouts.PropertyValue propertyValue = info[ "Layout" + i ];
            while( propertyValue != null )
            {
                ButtonBarLayout layout = new ButtonBarLayout();
                propertyValue.DeserializeObject( layout );
                this.Add( layout );
                i++;
                propertyValue = info[ "Layout" + i ];
            }

            foreach( ButtonBarLayout layout in this)
            {
                if( layout.CurrentLayout )
                    Root.CurrentLayout = layout;
            }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
            int i = 0;
            foreach( ButtonBarLayout layout in this)
            {
                info.AddValue( "Layout" + i, layout );
                i++;
            }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return "Layout"; }

		}
		#endregion
		
		#region Constructor/s
		
		internal ButtonBarLayoutCollection( ButtonBar btnBar )
		{
		    this.itemBar = btnBar;
		}

		internal ButtonBarLayoutCollection(ButtonBarLayout parentLayout)
		{
            this.parentBar = parentLayout;
		}

		#endregion

		#region Properties

		internal ButtonBarLayout ParentLayout
		{
			get { return this.parentBar; }
		}

		internal ButtonBar Root
		{
			get 
		    {
                return parentBar == null ? itemBar : parentBar.ButtonBarInternal;
		    }
		}

		internal ButtonBar CollectionItemBar
		{
			get { return itemBar; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds a <see cref="ButtonBarLayout"/> object to the collection.
        /// </summary>
        public void Add( ButtonBarLayout layout )
		{
			this.List.Add( layout );
		}

        /// <summary>
        /// Adds an array of <see cref="ButtonBarLayout"/> objects to the end of the collection.
        /// </summary>
		public void AddRange( ButtonBarLayout[] layouts )
		{
            foreach( ButtonBarLayout layout in layouts )
                this.Add( layout );
		}

		protected override void OnInsert(int index, Object value)
		{
			if(value == null) throw new System.ArgumentNullException();
			if(value.GetType() != typeof(ButtonBarLayout))throw new ArgumentException();
			ButtonBarLayout layoutInstance = (ButtonBarLayout)value;
			if(layoutInstance.CollectionOwner != null) throw new System.InvalidOperationException();
            if (parentBar == null && !layoutInstance.StandAlone)
                throw new System.InvalidOperationException("Buttonbar item layouts must be StandAlone when they do not belong to another Buttonbar Layout item. Otherwise this operation cannot be handled correctly.");
		}

		protected override void OnInsertComplete(int index, Object value)
		{
			((ButtonBarLayout)value).CollectionOwner = this;
			((ButtonBarLayout)value).OnCollectionOwnerChanged();
		}

		/// <summary>
		/// Removes a <see cref="ButtonBarLayout"/> from the collection.
		/// </summary>
		/// <param name="layout">The layout instance to delete.</param>
		public void Remove(ButtonBarLayout layout)
		{
			this.List.Remove(layout);
		}


		protected override void OnRemoveComplete(int index, Object value)
		{
		    ButtonBar itemBar = Root;
            if( itemBar != null )
            {
                if( itemBar.CurrentLayout == (ButtonBarLayout)value )
                    itemBar.CurrentLayout = null;
            }
			((ButtonBarLayout)value).CollectionOwner = null;
		}
        
        /// <summary>
        /// Retrieves the ButtonBarLayoutItem that is current for the ButtonBar to which this collection belongs
        /// </summary>
        /// <returns>The layoutitem that is current for the bar.</returns>
        internal ButtonBarLayout GetCurrentLayout()
        {
            foreach( ButtonBarLayout layout in this )
            {
                ButtonBarLayout currentItemLayout = layout.GetCurrentLayout();
                if( currentItemLayout != null )
                    return currentItemLayout;
            }
            return null;
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        protected override void OnClear()
        {
            foreach( ButtonBarLayout btnLayout in this)
                btnLayout.CollectionOwner = null;
        }

        #endregion

        #region Indexers

		/// <summary>
		/// The index of the given layout instance in the collection.
		/// </summary>
		public int IndexOf(ButtonBarLayout layout)
		{
			return this.List.IndexOf(layout);
		}



        /// <summary>
        /// Returns the <see cref="ButtonBarLayout"/> from the collection with the given index.
		/// </summary>
		public ButtonBarLayout this[int index]
		{
			get 
			{
				return (ButtonBarLayout)this.List[index];
			}
        }


        /// <summary>
        /// Retrieves the <see cref="ButtonBarLayout"/> from the collection with the given Key identifier.
        /// </summary>
        public ButtonBarLayout this[string key]
        {
            get
            {
                foreach( ButtonBarLayout layout in this)
                {
                    if( String.Compare( layout.Key, key, true ) == 0 )
                        return layout;
                }
                throw new ArgumentOutOfRangeException();
            }
        }

        #endregion
        
        #region Contains

        /// <summary>
        /// Defines whether the current collection contains an instance of a given layout.
        /// </summary>
        public bool Contains(ButtonBarLayout layout)
        {
            return List.Contains( layout );
        }

        /// <summary>
        /// Determines whether the current collection contains a <see cref="ButtonBarLayout"/> with a given layout key reference.
        /// </summary>
        /// <returns>
        /// This method returns <b>true</b> if the collection contains the given identifier, otherwise <b>false</b>.
        /// </returns>
        public bool Contains(string layoutKey)
        {
            foreach( ButtonBarLayout layout in this)
            {
                if( String.Compare( layout.Key, layoutKey, true ) == 0 )
                    return true;
            }
            return false;
        }

		#endregion
	}
}
