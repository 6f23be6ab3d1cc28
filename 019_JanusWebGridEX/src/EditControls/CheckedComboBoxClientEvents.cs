using System;
using System.ComponentModel;

namespace Janus.Web.GridEX.EditControls
{
    /// <summary>
    /// Defines the client events for the CheckedCombobox edit control.
    /// </summary>
    public class CheckedComboBoxClientEvents : ComboBaseClientEvents
    {
        #region Properties
        /// <summary>
        /// Gets or sets the javascript event fired after the Cancel button is pressend in client side.
        /// </summary>
        [Description("Gets or sets the javascript event fired after the Cancel button is pressend in client side.")]
        [DefaultValue("")]
        public string CancelButtonClick
        {
            get
            {
                String value = (String)this.ViewState["CCOMBO_EDIT_CLIENT_EVENT_CancelButtonClick"];
                return String.IsNullOrEmpty(value) ? String.Empty : value;
            }

            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.ViewState["CCOMBO_EDIT_CLIENT_EVENT_CancelButtonClick"] = null;
                }
                else
                {
                    this.ViewState["CCOMBO_EDIT_CLIENT_EVENT_CancelButtonClick"] = value;
                }
            }
        }


        /// <summary>
        /// Gets or sets the javascript event fired after the checked values are changed in client side.
        /// </summary>
        [Description("Gets or sets the javascript event fired after the checked values are changed in client side.")]
        [DefaultValue("")]
        public string CheckedValuesChanged
        {
            get
            {
                String value = (String)this.ViewState["CCOMBO_EDIT_CLIENT_EVENT_CheckedValuesChanged"];
                return String.IsNullOrEmpty(value) ? String.Empty : value;
            }

            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.ViewState["CCOMBO_EDIT_CLIENT_EVENT_CheckedValuesChanged"] = null;
                }
                else
                {
                    this.ViewState["CCOMBO_EDIT_CLIENT_EVENT_CheckedValuesChanged"] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the javascript event fired after the OK button is pressed in client side.
        /// </summary>
        [Description("Gets or sets the javascript event fired after the OK button is pressed in client side.")]
        [DefaultValue("")]
        public string OKButtonClick
        {
            get
            {
                String value = (String)this.ViewState["CCOMBO_EDIT_CLIENT_EVENT_OKButtonClick"];
                return String.IsNullOrEmpty(value) ? String.Empty : value;
            }

            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.ViewState["CCOMBO_EDIT_CLIENT_EVENT_OKButtonClick"] = null;
                }
                else
                {
                    this.ViewState["CCOMBO_EDIT_CLIENT_EVENT_OKButtonClick"] = value;
                }
            }
        }
        #endregion
    }
}
