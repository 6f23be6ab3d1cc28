using System;
using System.Security.Permissions;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.ComponentModel.Design;
namespace Janus.Windows.CalendarCombo
{
	/// <summary>
	/// Specifies the format of the date and time displayed in a CalendarCombo control.
	/// </summary>
	public enum DateFormat
	{ 
		///<summary>
		/// A long date format. For example the US long format would be 
		/// "Friday, June 18, 2003".
		///</summary> 
		Long = 0,
		///<summary>
		/// A short date format. Sample: In US it would be "6/18/2003".
		///</summary> 
		Short = 1,
		///<summary>
		/// A time format. Sample: In US it would be "5:45 PM".
		///</summary> 
		Time = 2,
		///<summary>
		/// A combined date and time format. Sample: In US it would be
		/// "6/18/2003 5:45 PM".
		///</summary> 
		DateTime = 3,
		///<summary>
		/// A custom format is used. The format is specified using the
		/// CustomFormat property.
		///</summary> 
		Custom = 4
			
	}
}
