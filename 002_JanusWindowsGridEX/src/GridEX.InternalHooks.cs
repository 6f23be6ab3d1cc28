/*
 * Internal hooks that other grid components call on the control: two methods forward template and
 * table updates to the manager once initialization is finished, and two wrap column-visibility
 * changes in event arguments and raise the public events, turning a handler's cancel flag into a
 * yes/no answer.
 */
#pragma warning disable 1591

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Janus.Jdo2008Library;
using Janus.Windows.Common;
using Janus.Windows.Common.ErrorProvider;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common.Printing;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Export;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.Printing;
using Janus.Windows.UI;
using UI = Janus.Windows.UI;
namespace Janus.Windows.GridEX
{
    [ToolboxItem(true)]
    [DefaultProperty("DataSource")]
    [DefaultEvent("FormattingRow")]
    [Designer(typeof(Janus.Windows.GridEX.Design.GridEXDesigner))]
    [LicenseProvider(typeof(GridEXLicenseProvider))]
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl, ITextBoxOwner
	{
        /// <summary>
        /// While initializing is set or no manager exists, the request is dropped, not queued, so a
        /// change made during setup is applied only if something calls this again afterwards.
        /// </summary>
        internal void UpdateTemplate()
        {
            if (!this.initializing && this.manager != null) this.manager.UpdateTemplate();
        }

        /// <summary>
        /// Returns true when the change may go ahead. The args start with Cancel false, so with no
        /// handler, or with handlers that leave Cancel alone, the result is true; a handler that
        /// sets e.Cancel = true makes it return false.
        /// </summary>
        internal bool OnColumnVisibleChanging(GridEXColumn column)
        {
            ColumnActionCancelEventArgs e = new ColumnActionCancelEventArgs(column, false);
            this.OnColumnVisibleChanging(e);
            return !e.Cancel;
        }

        /// <summary>
        /// Raised after the change has happened, so it carries no cancel flag and returns nothing.
        /// </summary>
        internal void OnColumnVisibleChanged(GridEXColumn column)
        {
            ColumnActionEventArgs e = new ColumnActionEventArgs(column);
            this.OnColumnVisibleChanged(e);
        }

        /// <summary>
        /// Uses the same guard as UpdateTemplate but forwards to the manager's table update.
        /// </summary>
        internal void UpdateTable()
        {
            if (!this.initializing && this.manager != null) this.manager.UpdateTable();
        }
    }
}
#pragma warning restore 1591
