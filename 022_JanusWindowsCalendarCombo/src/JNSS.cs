/*
 * Subclasses Calendar without adding members; CalendarCombo.CreateCalendar returns a JNSS whenever
 * the unmanaged code permission demand succeeds.
 */
using System.Security.Permissions;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Windows.Forms;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.ComponentModel.Design;
namespace Janus.Windows.CalendarCombo
{
	internal class JNSS : Janus.Windows.CalendarCombo.Calendar
	{
	
	}
}
