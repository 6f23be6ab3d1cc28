using System.Security.Permissions;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.ComponentModel.Design;
namespace Janus.Windows.CalendarCombo
{
	/// <summary>
	/// Specifies the border style for a CalendarCombo control.
	/// </summary>
	public enum BorderStyle
	{
		/// <summary>
		/// The control has a Flat border style.
		/// </summary>
		Flat							= 0,
		/// <summary>
		/// The control has a Raised border style.
		/// </summary>
		Raised							= 1,
		/// <summary>
		/// The control has a RaisedLight3D border style.
		/// </summary>
		RaisedLight3D					= 2,
		/// <summary>
		/// The control has a Sunken border style.
		/// </summary>
		Sunken							= 3,
		/// <summary>
		/// The control has a SunkenLight3D border style.
		/// </summary>
		SunkenLight3D					= 4,
		/// <summary>
		/// The control has no border.
		/// </summary>
		None							= 5
	}
}
