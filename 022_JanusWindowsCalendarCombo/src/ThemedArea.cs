using System;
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
	#region ThemedArea
	/// <summary>
	/// Specifies which part of the CalendarCombo control will be drawn using the Windows XP Visual Styles.
	/// </summary>
	[Flags]	
	public enum ThemedArea
	{
		/// <summary>
		/// None of the CalendarCombo´s part will be drawn Windows XP Visual Styles.
		/// </summary>
		None = 0,
		/// <summary>
		/// The CalendarCombo´s internal mini-calendar buttons will be drawn using the Windows XP Visual Styles.
		/// </summary>
		CalendarButtons = 1,
		/// <summary>
		/// The CalendarCombo´s internal mini-calendar control will be drawn using the Windows XP Visual Styles.
		/// </summary>
		DropDownCalendar = 2,
		/// <summary>
		/// The CalendarCombo´s drop down button will be drawn using the Windows XP Visual Styles.
		/// </summary>
		DropDownButton = 4,
		/// <summary>
		/// The CalendarCombo´s spin buttons will be drawn using the Windows XP Visual Styles.
		/// </summary>
		SpinButtons = 8,
		/// <summary>
		/// The CalendarCombo´s border will be drawn using the Windows XP Visual Styles.
		/// </summary>
		Border = 0x10,
		/// <summary>
		/// The CalendarCombo´s check box will be drawn using the Windows XP Visual Styles.
		/// </summary>
		CheckBox = 0x20,
		/// <summary>
		/// Every part of the CalendarCombo control will be drawn using the Windows XP Visual Styles.
		/// </summary>
		All = CalendarButtons | DropDownCalendar | DropDownButton | SpinButtons | Border | CheckBox,
	}
	#endregion
}
