using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Resources;

namespace Janus.Web.GridEX.Design
{
    public interface IGridEXStoredFilterDesigner
    {
        GridEXStoredFilterCollection StoredFilters { get; set; }
    }

    public interface IGridEXFilterConditionDesigner
    {
        GridEXFilterConditionCollection ParentConditions { get; set; }

		[EditorBrowsable( EditorBrowsableState.Never )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        bool IsBaseConditionEmpty { get; }

		[EditorBrowsable( EditorBrowsableState.Never )]
        string GetLeftFilterText(GridEXFilterCondition childCondition, ref bool found);
    }

    public interface IGridEXColumnSetCollectionDesigner
    {
        void ResetArray(ArrayList newCollection);
    }

    public interface IGridEXColumnSetDesigner
    {
        GridEXColumnSetCollection ColumnSets { get; set; }

        void AddCore(GridEXColumn column);
        void ResetObject();

        void SetColumnCount(int columnCount);

        void SetWidth(int width);
        void SetWidth(Unit width);
    }

    /// <summary>
    /// Lets to interact with the GridEX object inside a designer environment.
    /// </summary>
    public interface IGridEXTableDesigner
    {
        /// <summary>
        /// Retrieves GridEX structure based on the datasource value and if <paramref name="retrieveChildTables"/> is true, the child tables will be
        /// also retrieved.
        /// </summary>
        /// <param name="retrieveChildTables"></param>
        void RetrieveStructure(bool retrieveChildTables);

        /// <summary>
        /// Retrieves fields based on the DataSource and DataMember properties.
        /// </summary>
        void RetrieveFields();

		/// <summary>
		/// Let the designer to set the column set row count
		/// </summary>
		/// <param name="columnSetRowCount"></param>
		void SetColumnSetRowCount( int columnSetRowCount );

        /// <summary>
        /// Gets the list of properties for the given table.
        /// </summary>
        /// <param name="includeFields">true when the property must be included.</param>
        /// <param name="includeChildLists">true when the child lists must be included.</param>
        /// <returns></returns>
        PropertyDescriptor[] GetFields( bool includeFields, bool includeChildLists );
    }

    public interface IGridEXColumnDesigner
    {
		/// <summary>
		/// Let the designer to set the column set column
		/// </summary>
		/// <param name="columnSetColumn"></param>
		void SetColumnSetColumn( int columnSetColumn );

		/// <summary>
		/// Let the designer to set the column set row
		/// </summary>
		/// <param name="columnSetRow"></param>
		void SetColumnSetRow( int columnSetRow );

        /// <summary>
        /// Sets ColSpan parameter to the <see cref="GridEXColumn"/> using code generation.
        /// </summary>
        /// <param name="colSpan"></param>
        void SetColSpan(int colSpan);

        /// <summary>
        /// Sets RowSpan parameter to the <see cref="GridEXColumn"/> using code generation.
        /// </summary>
        /// <param name="rowSpan"></param>
        void SetRowSpan(int rowSpan);

        /// <summary>
        /// Sets Width parameter to the <see cref="GridEXColumn"/> using code generation.
        /// </summary>
        /// <param name="width"></param>
        void SetWidth(Unit width);

        /// <summary>
        /// Sets Width parameter to the <see cref="GridEXColumn"/> using code generation.
        /// </summary>
        /// <param name="width"></param>
        void SetWidth(int width);

        void SetColumns(GridEXColumnCollection columns);
    }
}
