namespace Janus.Windows.CalendarCombo
{
	// The notice box that the licence check shows (CalendarLicenseProvider: new JNSF().a(message)): the message
	// panel of 022's AboutDialog, shown modally until the user closes it, then disposed.
	internal class JNSF : AboutDialog
	{
		internal void a(string message)
		{
			ShowMessage(message);
			this.Dispose();
		}
	}
}
