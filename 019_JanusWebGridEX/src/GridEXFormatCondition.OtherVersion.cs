/*
 * Holds one highlighting rule for a grid table. A row matches either through an attached filter
 * condition or through the base comparison of a column against one or two values, and matching
 * rows get the rule's format style, optionally limited to one target column. Settings that differ
 * from their defaults are mirrored into a private StateBag so they survive postbacks, while the
 * format style and filter condition save their own state beside it in a three-slot array. Saved
 * layouts write only non-default settings and refer to columns by index. Indexes and string values
 * that arrive before the columns are known are parked in fields until ResolveLayoutReferences maps
 * them onto the table's columns and converts them with the column type.
 */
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
    /// <summary>
    /// Defines a style highlighting condition that can be applied in a GridEX control.
    /// </summary>
    public class GridEXFormatCondition : JanusConditionBase, JNSA, IJanusValidate, IConditionOwner, IJanusXmlLayoutsSupport, IStateManager
    {
        /// <summary>
        /// Passes the cleanup down to the state bag, the format style and the filter condition, but
        /// only to those already created.
        /// </summary>
        internal void DiscardUnusedObject()
        {
            if (this.viewState != null)
                JNSAW.DiscardUnusedState(this.viewState);
            if (this.formatStyle != null)
                this.formatStyle.DiscardUnusedObject();
            if (m_filterCondition != null)
                m_filterCondition.DiscardUnusedObject();
        }
	}
}
