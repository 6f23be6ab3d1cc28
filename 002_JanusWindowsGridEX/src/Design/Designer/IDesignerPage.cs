/*
 * Contract for a designer page bound to a GridEX: commit, unload, data-change and tab-selection
 * events.
 */
using System;

namespace Janus.Windows.GridEX.Design.Designer
{
	internal interface IDesignerPage
	{
		#region Functions

		bool CommitChanges();

		event EventHandler SelectTab;

		event EventHandler DataChanged;

		void Unload();

		#endregion

		#region Properties

		GridEX GridEX { get; set; }

		#endregion
	}
}
