/*
 * Supplies the drop-down used at design time to choose a GridEXTable's filter condition. EditValue
 * fills a ListBox through fillListControl and shows it with the editor service. It then turns the
 * chosen row into a result: null, a stored filter, or a condition built in
 * FilterConditionEditorForm. The editor service is kept in a field so that the MouseUp handler can
 * close the drop-down after a click.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Janus.Web.GridEX;


namespace Janus.Web.GridEX.Designer.Design
{
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class TableFilterConditionEditor : UITypeEditor
	{
		public TableFilterConditionEditor() 
		{
		}

		/// <summary>
		/// Set by EditValue and read by ListControlMouseUp, so the click handler can reach the
		/// drop-down that is open.
		/// </summary>
		IWindowsFormsEditorService wfEditorService;

		void fillListControl( GridEXTable table, IFilterCondition defFC, ListBox lb ) 
		{
            // The first two rows are fixed. Row 0 carries a null value, and row 1 carries a marker
            // object that EditValue recognises by its index, never by its value.
            lb.Items.Add( new ComboItem( null, "(none)" ) );
            lb.Items.Add( new ComboItem( new object(), "-- edit simple filter condition --" ) );

			// The current condition is preselected. A condition that is not a simple one, not null
			// and not a stored filter leaves nothing selected.
			if( table.FilterCondition is GridEXFilterCondition ) 
			{
			    lb.SelectedIndex = 1;
			}
			else if( table.FilterCondition == null )
			{
				lb.SelectedIndex = 0;
			}

			foreach( GridEXStoredFilter filter in table.StoredFilters )
			{
				// Stored filters follow from row 2, each labelled with its position in
				// StoredFilters; for example, the first filter with key "Active" shows as "[0] Key
				// = Active".
				lb.Items.Add( new ComboItem( filter, "[" + table.StoredFilters.IndexOf( filter ) + "] Key = " + filter.Key + "" ) );
				if( table.FilterCondition == filter )
				{
					lb.SelectedIndex = lb.Items.Count - 1;
				}
			}
            lb.BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if( context != null && context.Instance != null && provider != null )
			{
				wfEditorService = (IWindowsFormsEditorService)	provider.GetService( typeof( IWindowsFormsEditorService ) );
			
				if( wfEditorService != null )
				{
					GridEXTable table = (GridEXTable)context.Instance;

					ListBox lb = new ListBox();
					lb.MouseUp += new MouseEventHandler( this.ListControlMouseUp );
					fillListControl( table, table.FilterCondition, lb );
        		
                
					// Blocks until the drop-down closes, so the selection read below is the user's
					// final choice.
					wfEditorService.DropDownControl(lb);
					if( lb.SelectedIndex == 1 ) 
					{
						PRIREREL editorForm	= new PRIREREL();
                        editorForm.Text = "Simple GridEX Filter Condition Editor";
						editorForm.a( table );

						if( table.FilterCondition is GridEXFilterCondition )
						{
							// A clone is edited so that cancelling the dialog leaves the table's
							// own condition untouched.
							editorForm.a( ((GridEXFilterCondition)(table.FilterCondition)).Clone() );
						}
						else
						{
							editorForm.a( new GridEXFilterCondition() );
						}

						if( wfEditorService.ShowDialog( editorForm ) == DialogResult.OK )
						{
							value = editorForm.a();
						}
					}
					else
					{
						// Row 0 yields null, and a stored-filter row yields that
						// GridEXStoredFilter.
						value = ((ComboItem)lb.SelectedItem).Value;
					}
				}    	
				
			}

			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if( context != null && context.Instance != null )
			{
				return UITypeEditorEditStyle.DropDown;
			}

			return base.GetEditStyle( context );
		}

		private void ListControlMouseUp( object sender, MouseEventArgs e )
		{
			if( wfEditorService != null )
			{
				wfEditorService.CloseDropDown();
			}
		}
		
	}
}
