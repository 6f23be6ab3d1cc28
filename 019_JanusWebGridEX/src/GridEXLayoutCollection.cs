/*
 * Holds an ordered set of grid layouts, owned either by the grid or by a parent layout. The XML
 * path stores each layout under the Layout constant plus its position and reads them back in that
 * numbered order. View state saves only layouts that have state, by index, but after a removal
 * while tracking it saves every layout in order. Insert and remove hooks attach and detach
 * layouts, start their tracking, and clear the grid's current layout when that layout leaves.
 */
namespace Janus.Web.GridEX
{
    using System;
    using System.Collections;
    using System.Web.UI;
	using Janus.Web.Common;
	using Janus.Windows.Common.Layouts;

    [
    ParseChildren(false),
    PersistChildren(false)
    ]
    public class GridEXLayoutCollection : CollectionBase, IJanusXmlLayoutsSupport, IStateManager
    {
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        private GridEX m_gridex = null;
        private GridEXLayout m_parentLayout = null;
    
        /// <summary>
        /// Set by TrackViewState; layouts inserted after that start tracking in OnInsertComplete.
        /// </summary>
        private bool m_isTrackingViewState = false;
        /// <summary>
        /// Set when a layout is removed while tracking, so SaveViewState writes the full array;
        /// saved indexes would no longer match positions.
        /// </summary>
        private bool m_remove = false;

        internal GridEXLayoutCollection(GridEX gridex)
        {
            m_gridex = gridex;
        }
        internal GridEXLayoutCollection( GridEXLayout parentLayout )
        {
            m_parentLayout = parentLayout;
        }

        #region IJanusXmlLayoutsSupport implementation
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
		void IJanusXmlLayoutsSupport.Deserialize( JanusLayoutReader info )
		{
			// Reads the Layout constant followed by 0, 1 and so on until the first missing key.
			// With keys 0, 1 and 3 present, only two layouts load.
			this.Clear();
			int i = 0;
			PropertyValue layout = null;
			do
			{
				layout = info[ Janus.Web.GridEX.Layouts.Layout + i.ToString() ];
				if ( layout != null )
				{
					GridEXLayout item = new GridEXLayout();
					layout.DeserializeObject( item );
					this.Add( item );
					i++;
				}
			} while ( layout != null );
		}
		void IJanusXmlLayoutsSupport.Serialize( JanusLayoutWriter writer )
		{
			int index = 0;
			// Numbers layouts from 0 without gaps, so Deserialize reads all of them back.
			foreach ( GridEXLayout layout in this )
			{
				writer.AddValue( Janus.Web.GridEX.Layouts.Layout + index.ToString(), layout );
				index++;
			}
		}
		#endregion

		#region IStateManager

	    bool IStateManager.IsTrackingViewState 
		{ 
			get {return this.m_isTrackingViewState;}
		} 

	    void IStateManager.TrackViewState() 
		{
			this.m_isTrackingViewState = true; 

            foreach( GridEXLayout layout in this )
            {
                ((IStateManager)layout).TrackViewState();
            }
		}
    
		void IStateManager.LoadViewState(object savedState) 
		{
			// An object array is the full snapshot written after a removal, so the collection is
			// rebuilt with one layout per entry.
			if ( savedState is object[] )
			{
				this.Clear();
				foreach (object st in (object[]) savedState )
				{
					GridEXLayout l = new GridEXLayout();
					// Added before loading so that OnInsertComplete has already attached and
					// initialised it.
					this.Add( l );
                    ((IStateManager)l).LoadViewState( st );
				}
			}
            else if (savedState is Pair)
            {
                // The sparse form: First holds positions and Second holds the matching states, in
                // the same order.
                ArrayList indexes = (ArrayList)(((System.Web.UI.Pair)(savedState)).First);
                ArrayList vss = (ArrayList)(((System.Web.UI.Pair)(savedState)).Second);

                for (int i = 0; i < indexes.Count; i++)
                {
                    int index = (int)indexes[i];
                    // A position past the current count appends a new layout at the end, not at
                    // that exact index.
                    if ( index < this.Count )
                    {
                        ((IStateManager)this.InnerList[ index ]).LoadViewState( vss[ i ] );
                    }
                    else
                    {
                        GridEXLayout l = new GridEXLayout();
                        this.Add( l );
                        ((IStateManager)l).LoadViewState( vss[i ] );
                    }
                }
            }
		}

        object IStateManager.SaveViewState() 
        {
            // Every layout is written in order with all its values; the array is returned even if
            // the collection is empty.
            if ( this.m_remove )
            {
                object[] states = new object[ this.Count ];

                for( int i = 0; i < this.Count; i++ )
                {
                    GridEXLayout l = (GridEXLayout)this.InnerList[ i ];
                    // Every value is saved, since LoadViewState makes each layout anew.
                    l.OnChanging();
                    states[ i ] = ((IStateManager)l).SaveViewState() ;
                }
                return states;
            }

            // For example, three layouts where only the second has state give Pair([1], [state]).
            ArrayList indexes = new ArrayList();
            ArrayList vss = new ArrayList();
        
            object layoutState = null;
            for (int i = 0; i < this.Count; i++)
            {
                layoutState = ((IStateManager)this.InnerList[i]).SaveViewState();
                if (layoutState != null)
                {
                    indexes.Add( i );
                    vss.Add( layoutState );
                }
            }
            // vss holds only non-null states, so this returns the Pair whenever any layout had
            // state.
            for( int i = 0; i < vss.Count; i++ )
                if ( vss[ i ] != null )
                    return new Pair(indexes, vss);

            return null;
        }

		#endregion

		#region Public interface
        public GridEXLayout this[ int index]
        {
            get
            {
                if ( index < 0 || index >= this.Count )
                    throw new ArgumentOutOfRangeException();
                return (GridEXLayout)InnerList[index];
            }
        }
        public GridEXLayout this[string key]
        {
            get
            {
                // Keys match case-insensitively. An unknown key throws instead of returning null,
                // so call Contains first.
                foreach( GridEXLayout layout in this.List )
                    if ( String.Compare( layout.Key, key, true ) == 0 )
                        return layout;
                throw new ArgumentOutOfRangeException();
            }
        }
        internal GridEXLayout ParentLayout
        {
            get {return this.m_parentLayout;}
        }
    
		public void Add( GridEXLayout layout )
		{
			this.List.Add( layout );
		}
		public bool Contains( string layoutKey )
		{
            foreach (GridEXLayout layout in this)
            {
                if (String.Compare( layout.Key, layoutKey, true ) == 0)
                    return true;
            }
            return false;
		}
		public int IndexOf( GridEXLayout layout )
		{
			return this.InnerList.IndexOf( layout );
		}
		public void Remove( GridEXLayout layout )
		{
			this.List.Remove( layout );
		}
        /// <summary>
        /// A nested collection takes its grid from its parent layout.
        /// </summary>
        internal GridEX GridEX
        {
            get
            {
                if ( m_parentLayout == null )
                    return m_gridex;
                return m_parentLayout.GridInstance;
            }
        }

        internal GridEXLayout FindLayout( string layoutKey )
        {
            foreach( GridEXLayout layout in this )
            {
                // Asks each layout's own FindLayout in turn, and the first hit wins.
                GridEXLayout l = layout.FindLayout( layoutKey );
                if ( l != null )
                    return l;
            }

            return null;
        }
		#endregion

		#region Overrides for events
		protected override void OnClear()
		{
			for( int i = this.Count - 1; i >= 0; i-- )
				this.OnRemoveComplete( i, this.InnerList[ i ] );
		}
		protected override void OnInsert( int index, object value )
		{
			if ( value == null )
				throw new ArgumentNullException();
			// The check compares exact types, so subclasses of GridEXLayout are rejected.
			if ( value.GetType() != typeof( GridEXLayout ) )
				throw new InvalidCastException();
			GridEXLayout layout = (GridEXLayout)value;
			// A layout belongs to one collection at a time; OnRemoveComplete clears the link so
			// the layout can be added again.
			if ( layout.LayoutCollection != null )
				throw new InvalidOperationException();
            // Only the top-level collection, which has no parent layout, rejects layouts that are
            // not stand-alone.
            if (this.m_parentLayout  == null && !layout.StandAlone)
                throw new InvalidOperationException("You cannot add non stand alone sub layouts directly to layouts already applied to the Janus GridEx control. Call the Clone() method for layout first and then add the returned result.");
		}
        protected override void OnInsertComplete( int index, object value)
		{
			GridEXLayout layout = (GridEXLayout)value;
			layout.LayoutCollection = this;
            layout.CreateIncrementalLayout();
			// If the collection is tracking, a layout that was not yet tracking first gets
			// OnChanging, then starts tracking.
			if ( this.m_isTrackingViewState )
			{
                if ( !((IStateManager)layout).IsTrackingViewState)
                    layout.OnChanging();
                ((IStateManager)layout).TrackViewState();
			}
		}
        protected override void OnRemoveComplete(int index, object value)
        {
            GridEX gridex = this.GridEX;
            // Clears the current layout when it is the one leaving, so the grid does not keep
            // pointing at it.
            if ( gridex != null && gridex.CurrentLayout == (GridEXLayout)value )
            {
                gridex.CurrentLayout = null;
            }
			((GridEXLayout)value).LayoutCollection = null;
            if ( this.m_isTrackingViewState )
                this.m_remove = true;
        }
		#endregion
    }
}
