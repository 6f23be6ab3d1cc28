using System;
using System.Collections;

namespace Janus.Data
{
    /// <summary>Represents a collection of fields.</summary>
	public class JanusFieldCollectionBase : JanusCollectionBase, IJanusFieldCollection, IEnumerable
	{
		#region Internal methods
		
		internal static JanusFieldCollectionBase Create( JanusTableBase table )
		{
			JanusFieldCollectionBase janusFieldCollectionBase = new JanusFieldCollectionBase();
			janusFieldCollectionBase.owner = table;
			return janusFieldCollectionBase;
		}

		private JanusFieldCollectionBase() : base( null )
		{
		}
		
		#endregion
		
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the JanusFieldCollectionBase class.
		/// </summary>
		/// <param name="table">The Table that owns the collection.</param>
	 	protected JanusFieldCollectionBase( JanusTableBase table ) : base( table )
		{
		}
	
		#endregion

		#region Protected properties
		
		/// <summary>
		/// Gets a reference to the Table that owns the collection.
		/// </summary>
		protected JanusTableBase BaseTable
		{
			get
			{
				return ( JanusTableBase )this.owner;
			}
		}
		#endregion

		#region Protected methods
		
		/// <summary>
		/// Inserts a Field into the collection at a specified index.
		/// </summary>
		/// <param name="index">Index to insert the field.</param>
		/// <param name="field">The field to insert.</param>
	 	protected void BaseInsert( int index, JanusFieldBase field )
		{
			List.Insert( index, field );
		}

		/// <summary>
		/// Adds a Field to the end of the collection.
		/// </summary>
		/// <param name="field">The field to add.</param>
		/// <returns>The index of the added field.</returns>
		protected int BaseAdd( JanusFieldBase field )
		{
			return List.Add( field );
		}
		
		/// <summary>
		/// Returns the Field at the specified index.
		/// </summary>
		/// <param name="index">The index of the field to return.</param>
		/// <returns>The field at the index.</returns>
		protected JanusFieldBase BaseGet( int index )
		{
			return ( JanusFieldBase )List[index];
		}
	
		/// <summary>
		/// Returns the index of the Field with a specified key.
		/// </summary>
		/// <param name="key">The Key of the Field.</param>
		/// <returns>The index of the field, or -1 if it is not found.</returns>
		protected int BaseIndexOf( string key )
		{
			if( key == null || key.Length == 0 )
			{
				return -1;
			}
			
			for( int i = 0; i < this.Count; i++ )
			{
				IJanusField field = this.BaseGet( i );
				
				if( string.Compare( field.Key, key, true, System.Globalization.CultureInfo.InvariantCulture ) == 0 )
				{
					return i;
				}
			}
			
			return -1;
		}

		/// <summary>
		/// Returns the index of one Field.
		/// </summary>
		/// <param name="field">The Field to locate.</param>
		/// <returns>The index of the field, or -1 if it is not found.</returns>
		protected int BaseIndexOf( JanusFieldBase field )
		{
			return List.IndexOf( field );
		}

		/// <summary>
		/// Determines whether the collection contains a field with the specified key.
		/// </summary>
		/// <param name="key">The Key of the Field.</param>
		/// <returns>True if the field is found.</returns>
		protected bool BaseContains( string key )
		{
			return this.BaseIndexOf( key ) != -1;
		}

		/// <summary>
		/// Determines whether the collection contains one field.
		/// </summary>
		/// <param name="field">The Field to locate.</param>
		/// <returns>True if the field is found.</returns>
		protected bool BaseContains( JanusFieldBase field )
		{
			return List.Contains( field );
		}
		
		/// <summary>
		/// Returns the Field with the specified key.
		/// </summary>
		/// <param name="key">The Key of the Field.</param>
		/// <returns>The field, or null if it is not found.</returns>
		protected JanusFieldBase BaseGet( string key )
		{
			int index = this.BaseIndexOf( key );
			
			if( index == -1 )
			{
				return null;
			}

			return this.BaseGet( index );
		}
		
		/// <summary>
		/// Removes a Field from the collection.
		/// </summary>
		/// <param name="field">The Field to remove.</param>
		protected void BaseRemove( JanusFieldBase field )
		{
			List.Remove( field );
		}
		
		/// <summary>
		/// Removes the field with the specified key.
		/// </summary>
		/// <param name="key">The Key of the field.</param>
		protected void BaseRemove( string key )
		{
			List.Remove( this.BaseGet( key ) );
		}

		/// <summary>
		/// Removes the item at the specified index.
		/// </summary>
		/// <param name="index">The index of the Field to remove.</param>
		protected void BaseRemoveAt( int index )
		{
			List.RemoveAt( index );
		}
		
		#endregion

		#region Overriden methods
	
		/// <summary>
		/// Called after the collection is cleared.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			
			BaseTable.suspendCollectionEvents = true;
			
			BaseTable.NotifyFieldRemoved( null );
			
			BaseTable.suspendCollectionEvents = false;
		}

		/// <summary>
		/// Called after a field is inserted into the collection.
		/// </summary>
		/// <param name="index">The index of the field.</param>
		/// <param name="value">The field value.</param>
		protected override void OnInsertComplete( int index, object value )
		{
			base.OnInsertComplete( index, value );

			BaseTable.NotifyFieldAdded( ( JanusFieldBase )value );
		}

		/// <summary>
		/// Called after a field is removed from the collection.
		/// </summary>
		/// <param name="index">The index of the field.</param>
		/// <param name="value">The field value.</param>
		protected override void OnRemoveComplete( int index, object value )
		{
			base.OnRemoveComplete( index, value );

			BaseTable.NotifyFieldRemoved( ( JanusFieldBase )value );
		}
		
		#endregion
		
		#region Interface implementations

		int IJanusFieldCollection.Add( IJanusField field )
		{
			return BaseAdd( ( JanusFieldBase ) field);
		}

		IJanusField IJanusFieldCollection.this[ int index ]
		{
			get
			{
				return ( IJanusField ) List[ index ];
			}
		}
		
		IJanusField IJanusFieldCollection.this[ string key ]
		{
			get
			{
				return this.BaseGet( key );
			}
		}

		IJanusTable IJanusFieldCollection.Table
		{
			get
			{
				return this.BaseTable;
			}
		}

		void IJanusFieldCollection.Insert( int index, IJanusField field )
		{
			this.BaseInsert( index, ( JanusFieldBase )field );
		}

		void IJanusFieldCollection.RemoveAt( int index )
		{
			this.BaseRemoveAt( index );
		}

		void IJanusFieldCollection.Remove( IJanusField field )
		{
			this.BaseRemove( ( JanusFieldBase )field );
		}

		void IJanusFieldCollection.Remove( string key )
		{
			this.BaseRemove( key );
		}
		#endregion
	}
}
