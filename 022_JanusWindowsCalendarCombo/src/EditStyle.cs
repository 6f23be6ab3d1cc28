using System.Security.Permissions;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Win32;
using System.ComponentModel.Design;
namespace Janus.Windows.CalendarCombo
{
	#region EditStyle
	/// <summary>
	/// Specifies the edition style for a CalendarCombo control.
	/// </summary>
	public enum EditStyle
	{
		/// <summary>
		/// The control has a Masked edition style.
		/// </summary>
		Masked							= 0,
		/// <summary>
		/// The control has a Free edition style.
		/// </summary>
		Free							= 1
	}
	#endregion
}
