/*
 * Contract for a designer page bound to a GridEX that commits or unloads edits and raises
 * SelectTab and DataChanged.
 */
using System;

namespace Janus.Windows.GridEX.Design.Designer
{
    internal interface JNSCC
    {
        GridEX GridEX { get; set; }

        bool CommitChanges();

        event EventHandler SelectTab;

        event EventHandler DataChanged;

        void Unload();
    }
}
