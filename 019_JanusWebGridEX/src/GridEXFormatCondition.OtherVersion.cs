using System;
using System.Web.UI;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.ComponentModel;

using System.Web.UI.WebControls;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Data;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
    public class GridEXFormatCondition : JanusConditionBase, IGridEXOwner, IJanusValidate, IConditionOwner, IJanusXmlLayoutsSupport, IStateManager
    {
        /// <summary>
        /// Passes the cleanup down to the state bag, the format style and the filter condition, but
        /// only to those already created.
        /// </summary>
        internal void DiscardUnusedObject()
        {
            if (this.viewState != null)
                GridEXHelper.DiscardUnusedState(this.viewState);
            if (this.formatStyle != null)
                this.formatStyle.DiscardUnusedObject();
            if (m_filterCondition != null)
                m_filterCondition.DiscardUnusedObject();
        }
	}
}
