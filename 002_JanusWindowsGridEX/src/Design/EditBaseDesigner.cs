using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// <see cref="ControlDesigner"/> object for  <see cref="Janus.Windows.GridEX.EditControls.EditBase"/>.
	/// </summary>
	public class EditBaseDesigner : ControlDesigner
	{
		//---------------------------------------------------------------------------------
		
		#region Constructor

		/// <summary>
		/// Creates the designer object for the control.
		/// </summary>
		public EditBaseDesigner()
		{
		}
		//---------------------------------------------------------------------------------

		#endregion  

    
	}
}
