// A page of the groups designer form: it edits the ButtonBar it is given, commits its changes
// before the form switches away, and asks the form to show the design tab.
using System;

namespace Janus.Windows.ButtonBar.Design
{
	internal interface IDesignerPage
	{
		ButtonBar ButtonBar { get; set; }

		bool CommitChanges();

		event EventHandler SelectTab;
	}
}
