/*
 * Dialog that edits a GridEXFilterCondition through filterEdit. Assigning Table passes table.a(),
 * or null, to the editor. OK calls r() on the current condition when there is one and then closes;
 * Cancel closes without that call.
 */
namespace Janus.Windows.GridEX.Design
{
	using System;
	using System.Windows.Forms;
	using Janus.Windows.GridEX.EditControls;

	internal class FilterConditionForm : Form
	{
		private Janusc filterEdit;
		private Button buttonOK;
		private Button buttonCancel;
		private Janusk table;
		private System.ComponentModel.Container components = null;

		#region public properties

		public GridEXFilterCondition FilterCondition
		{
			// Each read goes to filterEdit again rather than to a stored copy.
			get
			{
				return filterEdit.b();
			}
			set
			{
				filterEdit.a( value );
			}
		}

		internal Janusk Table
		{
			get
			{
				return table;
			}
			set
			{
				table = value;
				if( table != null )
				{
					filterEdit.a( table.a() );
				}
				else
				{
					filterEdit.a( (GridEXTable)null );
				}
			}
		}
		#endregion

		#region protected methods

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region eventhandling
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (this.FilterCondition != null)
			{
				this.FilterCondition.r();
			}
			this.Close ();
		}
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close ();
		}
		#endregion

	}
}
