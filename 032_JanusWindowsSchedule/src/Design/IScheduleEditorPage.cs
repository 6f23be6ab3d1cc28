// The editor page that a tab of the schedule designer dialog (JNSN) shows.
using System;

namespace Janus.Windows.Schedule.Design
{
	internal interface IScheduleEditorPage
	{
		/// <summary>
		/// The schedule the page edits.
		/// </summary>
		Schedule Schedule { set; }

		/// <summary>
		/// Saves the page's edits; false keeps the dialog open.
		/// </summary>
		bool CommitChanges();

		/// <summary>
		/// Raised when the page asks the dialog to go back to its first tab.
		/// </summary>
		event EventHandler SelectTab;
	}
}
