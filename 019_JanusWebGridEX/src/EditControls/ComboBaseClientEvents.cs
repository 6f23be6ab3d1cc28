using System;
using System.ComponentModel;

namespace Janus.Web.GridEX.EditControls
{
    /// <summary>
    /// Defines the client events for the combo box edit controls.
    /// </summary>
    public class ComboBaseClientEvents : EditBaseClientEvents
    {
        /// <summary>
        /// Hide the Blur event for documentation purpose.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)]
        public new string Blur
        {
            get
            {
                return base.Blur;
            }
            set
            {
                base.Blur = value;
            }
        }

        /// <summary>
        /// Hide the Focus event for documentation purpose.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)]
        public new string Focus
        {
            get
            {
                return base.Focus;
            }
            set
            {
                base.Focus = value;
            }
        }

        /// <summary>
        /// Hide the KeyDown event for documentation purpose.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new string KeyDown
        {
            get
            {
                return base.KeyDown;
            }
            set
            {
                base.KeyDown = value;
            }
        }

        /// <summary>
        /// Hide the KeyPress event for documentation purpose.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)]
        public new string KeyPress
        {
            get
            {
                return base.KeyPress;
            }
            set
            {
                base.KeyPress = value;
            }
        }

        #region Properties
        /// <summary>
        /// Gets or sets the javascript event fired when the drop down list is closed.
        /// </summary>
        [Description("Gets or sets the javascript event fired when the drop down list is closed.")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string Closed
        {
            get
            {
                String value = (String)this.ViewState["COMBO_BASE_EDIT_CLIENT_EVENT_Closed"];
                return String.IsNullOrEmpty(value) ? String.Empty : value;
            }

            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.ViewState["COMBO_BASE_EDIT_CLIENT_EVENT_Closed"] = null;
                }
                else
                {
                    this.ViewState["COMBO_BASE_EDIT_CLIENT_EVENT_Closed"] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the javascript event fired when the drop down list is about to be displayed.
        /// </summary>
        [Description("Gets or sets the javascript event fired when the drop down list is about to be displayed.")]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        public string DroppingDown
        {
            get
            {
                String value = (String)this.ViewState["COMBO_BASE_EDIT_CLIENT_EVENT_DroppingDown"];
                return String.IsNullOrEmpty(value) ? String.Empty : value;
            }

            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    this.ViewState["COMBO_BASE_EDIT_CLIENT_EVENT_DroppingDown"] = null;
                }
                else
                {
                    this.ViewState["COMBO_BASE_EDIT_CLIENT_EVENT_DroppingDown"] = value;
                }
            }
        }
        #endregion
    }
}
