/*
 * Represents one named dock-panel layout inside a tree of layouts. Key, Description and
 * LayoutString live in a lazily created StateBag, so they survive postbacks through the
 * IStateManager members, while the owning collection links the layout to its parent and to the
 * panel manager. A child layout normally stores only an incremental LayoutString, and
 * JanusLayoutMerger rebuilds the full layout by merging it onto the parent's merged result,
 * recursively up to the root. Update captures the manager's live layout into this object and
 * IsDirty compares the two. Layouts reach and leave XML through JanusLayoutWriter and
 * JanusLayoutReader together with the IJanusXmlLayoutsSupport members, and page markup adds
 * children through AddParsedSubObject.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Xml;

using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Web.UI.Design;
using Janus.Web.UI.Internal;

namespace Janus.Web.UI.Dock
{
	[ 
	ParseChildren( false ),
	PersistChildren( true ),
	ControlBuilderAttribute( typeof( UIPanelLayoutBuilder ) )
	]
	public class UIPanelLayout : ICloneable, IJanusLayout, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager
	{
		private JanusLayoutReferenceCollection LayoutReferencesField = new JanusLayoutReferenceCollection( );
		private UIPanelLayoutCollection childLayoutsField ;
		/// <summary>
		/// Remembered so that a StateBag created after TrackViewState still starts tracking; see
		/// ViewState.
		/// </summary>
		private bool isTrackingViewStateField ;
		private StateBag viewStateField ;
		internal bool isCurrentLayoutField ;
		/// <summary>
		/// Stored current flag, used when no manager is reachable. It is written and read by the
		/// XML members, set by PanelManager and searched by FindCurrentLayout.
		/// </summary>
		internal bool iscurrentlayoutfield ;
		private UIPanelLayoutCollection layoutCollectionField ;
		internal UIPanelManager panelManagerField ;
		/// <summary>
		/// Makes IsDirty return true at once; Update clears it.
		/// </summary>
		private bool m_isDirty ;

		public UIPanelLayout( )
		{
			childLayoutsField = new UIPanelLayoutCollection( this ) ;
		}

		#region Properties

		[ 
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		Browsable( false ),
		PersistenceMode( PersistenceMode.InnerProperty )
		]
		public UIPanelLayoutCollection ChildLayouts
		{
			get
			{
				return childLayoutsField ;
			}
		}

		public string Description
		{
			get
			{
				string s = ( string ) ViewState[ "Description"] ;
				if ( s != null ) return s ;
				return String.Empty ;
			}
			set
			{
				// Empty input is stored as null, so an empty and an unset value both read back as
				// String.Empty and the getter never returns null; Key and LayoutString follow the
				// same rule.
				if ( value == null || value.Length == 0 )
					ViewState[ "Description"] = null ;
				else
					ViewState[ "Description"] = value ;
			}
		}

		public string Key
		{
			get
			{
				string s = ( string ) ViewState[ "Key"] ;
				if ( s != null ) return s ;
				return String.Empty ;
			}
			set
			{
				if ( value == null || value.Length == 0 )
					ViewState[ "Key"] = null ;
				else
					ViewState[ "Key"] = value ;
			}
		}

		[ 
		Browsable( false ),
		DefaultValue("")
		]
		public string LayoutString
		{
			get
			{
				string s = ( string ) ViewState[ "LayoutString"] ;
				if ( s != null ) return s ;
				return String.Empty ;
			}
			set
			{
				if ( value == null || value.Length == 0 )
					ViewState[ "LayoutString"] = null ;
				else
					ViewState[ "LayoutString"] = value ;
			}
		}

		[ 
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		Browsable( false ),
		EditorBrowsable( EditorBrowsableState.Never ),
		]
		public JanusLayoutReferenceCollection LayoutReferences
		{
			get
			{
				return LayoutReferencesField ;
			}
		}

		[ 
		Browsable( false ),
		DefaultValue( false ),
		EditorBrowsable( EditorBrowsableState.Never ),
		]
		public bool CurrentLayout
		{
			get
			{
				return IsCurrentLayout ;
			}
			set
			{
				isCurrentLayoutField = value ;
				IsCurrentLayout = value ;
			}
		}

		[ 
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		Browsable( false ),
		DefaultValue(false)
		]
		public bool IsCurrentLayout
		{
			get
			{
				// With a manager reachable through the collection, the answer is a reference
				// comparison against its CurrentLayout. A detached layout, such as one just read
				// from XML, falls back to the stored flag.
				if ( GetManager( ) != null )
					if ( GetManager( ).CurrentLayout == this )
						return true ;
					else
						return false ;
				else
					return iscurrentlayoutfield ;
			}
			set
			{
				// Inside a collection the choice is pushed to the manager, where setting false
				// clears its CurrentLayout; outside one, only the stored flag changes.
				if ( layoutCollectionField != null )
					if ( value )
						layoutCollectionField.GetLayoutsManager( ).CurrentLayout = this ;
					else
						layoutCollectionField.GetLayoutsManager( ).CurrentLayout = null ;
				else
					iscurrentlayoutfield = value ;
			}
		}
		
		[ 
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		Browsable( false )
		]
		public UIPanelLayout ParentLayout
		{
			get
			{
				if ( layoutCollectionField != null )
					return layoutCollectionField.ParentLayout ;
				else
					return null ;
			}
		}

		[ 
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		Description( "Gets a value that determines whether the layout is a stand alone layout or if it is a child of another layout." ),
		Browsable( false )
		]
		public bool StandAlone
		{
			get
			{
				// A layout counts as stand-alone when its LayoutString is empty or holds a
				// complete layout; only a non-empty incremental string marks it as depending on
				// its parent.
				if ( LayoutString != "" )
					if ( JanusLayoutMerger.IsIncrementalLayout( LayoutString ) )
						return false ;
				return true ;
			}
		}

		internal string FullKeyPath
		{
			get
			{
				// Root key A gives "/A"; its child B gives "//A/B", because the parent's path
				// already begins with a slash. GetLayout matches fullKey against exactly this
				// form, ignoring case.
				if ( this.ParentLayout == null )
					return String.Format( "/{0}", this.Key ) ;
				else
					return String.Format( "/{0}/{1}", this.ParentLayout.FullKeyPath, this.Key ) ;
			}
		}

		[ 
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		Browsable( false ),
		EditorBrowsable( EditorBrowsableState.Never )
		]
		public UIPanelLayoutCollection LayoutCollection
		{
			get
			{
				return layoutCollectionField ;
			}
			set
			{
				layoutCollectionField = value ;
			}
		}

		internal UIPanelManager PanelManager
		{
			get
			{
				return panelManagerField ;
			}
			set
			{
				// Only a real change acts: attaching a manager sets the stored current flag, and
				// detaching clears it. Assigning the same manager again leaves the flag alone.
				if ( panelManagerField != value )
				{
					if ( value == null )
						this.iscurrentlayoutfield = false ;

					panelManagerField = value ;

					if ( panelManagerField != null )
						this.iscurrentlayoutfield = true ;
				}
			}
		}

		[ 
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		Browsable( false ),
		EditorBrowsable( EditorBrowsableState.Never )
		]
		public string DataMember
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		[ 
		EditorBrowsable( EditorBrowsableState.Never ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		Browsable( false )
		]
		public object DataSource
		{
			get
			{
				return null ;
			}
			set
			{
			}
		}

		#endregion

		// member methods
		[ 
		EditorBrowsable( EditorBrowsableState.Never ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		Browsable( false )
		]
		public void SetDataBinding( object dataSource, string dataMember )
		{
		}

		internal UIPanelManager GetManager( )
		{
			// Found through the owning collection rather than through the PanelManager field that
			// IsDirty and Update use; a layout outside any collection has none.
			if ( LayoutCollection != null )
				return LayoutCollection.GetLayoutsManager( ) ;
			else
				return null ;
		}

		internal void SetLayoutReference( )
		{
			// Root layouts are left as they are. A child whose LayoutString is empty or complete
			// is rewritten in place as an increment against the parent's merged layout, with this
			// layout passed as both target and source; an already incremental string is kept.
			if ( ParentLayout != null )
				if ( LayoutString == "" || !JanusLayoutMerger.IsIncrementalLayout( LayoutString ) )
				{
					JanusLayoutMerger jl = new JanusLayoutMerger( ) ;
					jl.CreateIncrementalLayout( this, ParentLayout.GetMergedLayout( ), this ) ;
				}
		}

		internal bool HasUpdate( )
		{
			// A complete layout always counts as having an update. An incremental one defers to
			// its parent chain, and an incremental layout with no parent reports false.
			if ( JanusLayoutMerger.IsIncrementalLayout( LayoutString ) )
				if ( ParentLayout == null )
					return false ;
				else
					return ParentLayout.HasUpdate( ) ;
			else
				return true ;
		}

		internal UIPanelLayout FindCurrentLayout( )
		{
			// Depth-first, pre-order search on the stored flag: this layout wins over its
			// children, and the first child subtree with a match ends the search.
			if ( iscurrentlayoutfield )
				return this ;

			foreach ( UIPanelLayout childLayout in ChildLayouts )
			{
				UIPanelLayout current = childLayout.FindCurrentLayout( ) ;
				if ( current != null )
					return current ;
			}

			return null ;
		}

		/// <summary>
		/// Gets the Xml string for this layout.
		/// </summary>
		/// <returns>The xml string.</returns>
		public string GetXmlString( )
		{
			// The element name UIPanelLayout is the one the From* readers require.
			PropertyValue pv = new PropertyValue( "UIPanelLayout", this ) ;
			pv.LayoutType = "Janus.Web.UI.Dock.UIPanelLayout" ;
			JanusLayoutWriter w = new JanusLayoutWriter( pv, false ) ;
			return w.ToString( ) ;
		}

		/// <summary>
		/// Gets a value indicating whether this is a dirty layout.
		/// </summary>
		public bool IsDirty( )
		{
			// Without a PanelManager a layout is never dirty. Otherwise a pending m_isDirty wins;
			// if it is not set, the manager's live layout is compared by LayoutString with this
			// layout merged onto its parents, so a child is judged against the full result, not
			// its increment.
			if ( PanelManager != null )
				if ( m_isDirty )
					return true ;
				else
				{
					UIPanelLayout current = PanelManager.GetLayout( ) ;
					bool flag = !current.LayoutEquals( GetMergedLayout( ) ) ;
					return flag ;
				}

			return false ;
		}

		/// <summary>
		/// Updates the layout to the manager.
		/// </summary>
		public void Update( )
		{
			// Does nothing without a PanelManager. A root stores the manager's full LayoutString;
			// a child stores only the difference between the manager's layout and its parent's
			// merged layout, which keeps it incremental. Both paths clear the pending dirty flag.
			if ( PanelManager != null )
				if ( ParentLayout == null )
				{
					UIPanelLayout current = this.PanelManager.GetLayout( ) ;
					this.LayoutString = current.LayoutString ;
					m_isDirty = false ;
				}
				else
				{
					JanusLayoutMerger jl = new JanusLayoutMerger( ) ;
					UIPanelLayout current = this.PanelManager.GetLayout( ) ;
					jl.CreateIncrementalLayout( this, ParentLayout.GetMergedLayout( ), current ) ;
					m_isDirty = false ;
				}

		}

		/// <summary>
		/// Saves the layout to the specified stream.
		/// </summary>
		/// <param name="stream">A Stream to contain the layout data.</param>
		public void Save( Stream stream )
		{
			PropertyValue pv = new PropertyValue( "UIPanelLayout", this );
			pv.LayoutType = "Janus.Web.UI.Dock.UIPanelLayout";
			// Same element name and layout type as GetXmlString, but the writer is built with true
			// and fills the stream directly.
			JanusLayoutWriter jlw = new JanusLayoutWriter( pv, true );
			jlw.FillStream( stream );
		}

		/// <summary>
		/// Saves the layout to the specified XmlWriter.
		/// </summary>
		/// <param name="xmlWriter">The XmlWriter in which to save the layout.</param>
		public void Save( XmlWriter xmlWriter )
		{
			PropertyValue pv = new PropertyValue( "UIPanelLayout", this ) ;
			pv.LayoutType = "Janus.Web.UI.Dock.UIPanelLayout" ;
			JanusLayoutWriter jlw = new JanusLayoutWriter( pv, false ) ;
			// WriteRaw inserts the writer's text without escaping, so that text must already be
			// well-formed for the target document.
			xmlWriter.WriteRaw( jlw.ToString( ) ) ;
		}

		private bool LayoutEquals( UIPanelLayout layout )
		{
			// Compares LayoutString only; Key, Description and children play no part.
			if ( LayoutString != layout.LayoutString )
				return false ;

			return true ;
		}

		/// <summary>
		/// Gets the layout merged with its parent layouts.
		/// </summary>
		/// <returns>The merged layout</returns>
		internal UIPanelLayout GetMergedLayout( )
		{
			// Example: for root R, child C and grandchild G, G merges onto the result of merging C
			// onto R. Each level yields a new UIPanelLayout outside any collection, and the root
			// returns itself, not a copy.
			if ( ParentLayout == null )
				return this ;

			JanusLayoutMerger jl = new JanusLayoutMerger( ) ;
			UIPanelLayout parent = ParentLayout.GetMergedLayout( ) ;
			UIPanelLayout merged = new UIPanelLayout( ) ;
			jl.MergeLayouts( merged, parent, this ) ;
			return merged ;
		}

		internal void FixupAfterDeserialization( )
		{
			try
			{
				// Decoding turns an HTML-encoded LayoutString from markup back into XML; any
				// failure is swallowed and leaves the string as it was.
				LayoutString = HttpUtility.HtmlDecode( LayoutString );
			}
			catch
			{
			}
		}

		internal UIPanelLayout GetLayout( string fullKey )
		{
			// Case-insensitive match on the full path (see FullKeyPath). Otherwise the search is
			// handed to the child collection, and a layout without children returns null.
			if ( String.Compare( this.FullKeyPath, fullKey, true ) == 0 )
				return this ;

			if ( childLayoutsField != null && childLayoutsField.Count > 0 )
				return childLayoutsField.FindLayout( fullKey ) ;

			return null ;
		}

		private void Initialize( Stream stream )
		{
			JanusLayoutReader reader = JanusLayoutReader.FromStream( stream ) ;
			PropertyValue v = reader[ "UIPanelLayout"] ;
			// Input without a UIPanelLayout element is rejected before anything in this layout
			// changes.
			if ( v == null )
				throw new ArgumentException( "The XML layout provided is not valid." ) ;

			// Deserializes straight into this instance, which is why FromStream builds the layout
			// first.
			reader.DeserializeObject( "UIPanelLayout", this ) ;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="UIPanelLayout"/> class using a binary stream.
		/// </summary>
		/// <param name="stream">The stream from which to create the layout.</param>
		/// <returns>Returns a new instance of the <see cref="UIPanelLayout"/> class.</returns>
		public static UIPanelLayout FromStream( Stream stream )
		{
			UIPanelLayout layout = new UIPanelLayout( ) ;
			layout.Initialize( stream ) ;
			return layout ;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="UIPanelLayout"/> class using an Xml string.
		/// </summary>
		/// <param name="xmlString">The string from which to create the layout.</param>
		/// <returns>Returns a new instance of the <see cref="UIPanelLayout"/> class.</returns>
		public static UIPanelLayout FromXMLString( string xmlString )
		{
			UIPanelLayout layout = new UIPanelLayout( ) ;
			JanusLayoutReader reader = JanusLayoutReader.FromString( xmlString ) ;
			PropertyValue v = reader[ "UIPanelLayout"] ;
			if ( v == null )
				throw ( new ArgumentException( "The XML layout provided is not valid." ) ) ;

			// The new layout belongs to no collection or manager, so IsCurrentLayout reports the
			// CurrentLayout value read from XML.
			v.DeserializeObject( layout ) ;
			return layout ;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="UIPanelLayout"/> class using an XmlReader.
		/// </summary>
		/// <param name="xmlReader">The reader from which to create the layout.</param>
		/// <returns>Returns a new instance of the <see cref="UIPanelLayout"/> class.</returns>
		public static UIPanelLayout FromXMLReader( XmlReader xmlReader )
		{
			UIPanelLayout layout = new UIPanelLayout( ) ;
			XmlDocument doc = new XmlDocument( ) ;
			// The whole reader is loaded into an XmlDocument so JanusLayoutReader can search it
			// from the document node.
			doc.Load( xmlReader ) ;
			JanusLayoutReader reader = JanusLayoutReader.FromParentNode( doc ) ;
			PropertyValue v = reader[ "UIPanelLayout"] ;
			if ( v == null )
				throw ( new ArgumentException( "The XML layout provided is not valid." ) ) ;

			v.DeserializeObject( layout ) ;
			return layout ;
		}

		#region ICloneable Members

		/// <summary>
		/// Clones the current layout.
		/// </summary>
		/// <returns>Returns a clone of the current layout.</returns>
		public object Clone( )
		{
			// Copies only Key, Description and LayoutString. Children, the current flag and the
			// collection or manager links are not carried over.
			UIPanelLayout newLayout = new UIPanelLayout( ) ;
			newLayout.Key = this.Key ;
			newLayout.Description = this.Description ;
			newLayout.LayoutString = this.LayoutString ;
			return newLayout ;
		}

		/// <summary>
		/// Clones the current layout.
		/// </summary>
		/// <param name="includeChildren">A value indicating whether to include all child layouts into the clone.</param>
		/// <returns>Returns a clone of the current layout.</returns>
		public UIPanelLayout CloneLayout( bool includeChildren )
		{
			UIPanelLayout newLayout = ( UIPanelLayout ) this.Clone( ) ;
			// With includeChildren, each child is cloned recursively and added to the copy's own
			// collection, so the copy tree shares no layout objects with the original.
			if ( includeChildren )
				foreach ( UIPanelLayout childLayout in this.ChildLayouts )
					newLayout.ChildLayouts.Add( childLayout.CloneLayout( includeChildren ) ) ;

			return newLayout ;
		}

		IJanusLayout IJanusLayout.Clone( )
		{
			return ( IJanusLayout ) this.Clone( ) ;
		}

		#endregion
		#region IJanusLayout Members

		IJanusControl IJanusLayout.Owner
		{
			get
			{
				// The manager reached through the collection, or null for a detached layout.
				return GetManager( ) ;
			}
		}

		object Janus.Windows.Common.IJanusLayout.Owner
		{
			get
			{
				return GetManager( ) ;
			}
		}

		string Janus.Windows.Common.IJanusLayout.DesignTimeName
		{
			get
			{
				return Key ;
			}
		}

		#endregion
		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return Key ;
			}
		}

		// Written through the Windows layout classes: no element name is set for collections.
		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Absent elements fall back to empty strings and false, which mirrors Serialize: it omits
		/// empty values and a false CurrentLayout.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			// deserialize properties
			Description = ( string ) JanusLayoutReader.GetPropertyValue( reader , "Description" , typeof( string) , string.Empty ) ;
			Key = ( string ) JanusLayoutReader.GetPropertyValue( reader , "Key" , typeof( string) , string.Empty ) ;
			// LayoutString travels as a RawXML value, and its XML text is taken out here.
			LayoutString = ( ( RawXML ) JanusLayoutReader.GetPropertyValue( reader , "LayoutString" , typeof( RawXML ) , new RawXML( "" ) ) ).XML ;
			// Only the stored flag is set, so reading XML into a layout inside a managed
			// collection does not change the manager's current layout.
			iscurrentlayoutfield = ( bool ) JanusLayoutReader.GetPropertyValue( reader , "CurrentLayout" , typeof( bool) , false ) ;
			// deserialize children
			PropertyValue pv = reader[ "ChildLayouts"] ;
			if ( pv != null )
				pv.DeserializeObject( ChildLayouts ) ;
		}

		void IJanusXmlLayoutsSupport.Serialize( JanusLayoutWriter writer )
		{
			// serialize properties
			if ( Description != "" )
				writer.AddValue( "Description" , Description ) ;
			if ( Key != "" )
				writer.AddValue( "Key" , Key ) ;
			if ( LayoutString != "" )
			{
				PropertyValue pv = new PropertyValue( "LayoutString" , new RawXML( LayoutString ) ) ;
				writer.AddValue( pv ) ;
			}
			// Writes the stored flag, not the manager-derived IsCurrentLayout.
			if ( iscurrentlayoutfield )
				writer.AddValue( "CurrentLayout" , iscurrentlayoutfield ) ;

			// serialize children
			if ( childLayoutsField != null && childLayoutsField.Count > 0 )
				writer.AddValue( "ChildLayouts",   ChildLayouts ) ;
		}

		#endregion
		#region IParserAccessor Members

		void IParserAccessor.AddParsedSubObject(object obj)
		{
			// Parsed objects that are not UIPanelLayout instances are ignored.
			if ( obj is UIPanelLayout )
			{
				UIPanelLayout uipl = ( UIPanelLayout ) obj ;
				uipl.FixupAfterDeserialization( ) ;
				this.ChildLayouts.Add( uipl ) ;
			}
		}

		#endregion
		#region IStateManager Members

		internal void SetDirty( )
		{
			// Nothing to mark when the StateBag was never created.
			if ( viewStateField != null )
				Utility.MarkDirty( viewStateField ) ;
		}

		protected StateBag ViewState
		{
			get
			{
				// Created on first use; if tracking began earlier, the new bag starts tracking at
				// once so later changes are saved.
				if ( viewStateField == null )
				{
					viewStateField = new StateBag( ) ;
					if ( isTrackingViewStateField )
						( ( IStateManager ) viewStateField ).TrackViewState( ) ;
				}
				return viewStateField ;
			}
		}

		void IStateManager.TrackViewState( )
		{
			// The flag is set before ViewState is touched, so a bag created by this call starts
			// tracking too.
			isTrackingViewStateField = true ;
			( ( IStateManager ) ViewState ).TrackViewState( ) ;
		}

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return isTrackingViewStateField ;
			}
		}

		void IStateManager.LoadViewState( object state )
		{
			( ( IStateManager ) ViewState ).LoadViewState( state ) ;
		}

		object IStateManager.SaveViewState( )
		{
			// Creates the bag if needed; Key, Description and LayoutString are all it holds.
			return ( ( IStateManager ) ViewState ).SaveViewState( ) ;
		}

		#endregion
	}
}
