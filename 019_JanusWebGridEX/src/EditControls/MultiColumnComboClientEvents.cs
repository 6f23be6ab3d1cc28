using System;
using System.ComponentModel;

namespace Janus.Web.GridEX.EditControls
{
    /// <summary>
    /// Defines the client events for the MultiColumnCombo edit control.
    /// </summary>
    public class MultiColumnComboClientEvents : ComboBaseClientEvents
    {
        #region Properties
        /// <summary>
        /// Gets or sets the javascript event fired after the value is changed in client side.
        /// </summary>
        [Description("Gets or sets the javascript event fired after the value is changed in client side.")]
        [DefaultValue("")]
        public string ValueChanged
        {
            get
            {
                String value = (String)this.ViewState["CCOMBO_EDIT_CLIENT_EVENT_ValueChanged"];
                return String.IsNullOrEmpty(value) ? String.Empty : value;
            }

            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.ViewState["CCOMBO_EDIT_CLIENT_EVENT_ValueChanged"] = null;
                }
                else
                {
                    this.ViewState["CCOMBO_EDIT_CLIENT_EVENT_ValueChanged"] = value;
                }
            }
        }
        #endregion
    }
}
