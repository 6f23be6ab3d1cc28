/*
 * Holds the client-side JavaScript handler strings for an edit box's blur, focus, key-down,
 * key-press, load and value-changed events, each kept under its own key in the view state
 * inherited from BaseClientEvents. Every property reads a missing or empty entry back as an empty
 * string and writes null instead of an empty string, so callers see an unset handler and a cleared
 * one the same way.
 */
using System.ComponentModel;

namespace Janus.Web.GridEX.EditControls
{
    public class EditBaseClientEvents : BaseClientEvents
    {
        public EditBaseClientEvents()
            : base()
        {
        }

        /// <summary>
        /// The Blur handler script, keyed "Blur" in view state; the attributes let the parent's
        /// designer and property grid treat it as a nested property whose default is the empty
        /// string.
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("Gets or sets the javascript event fired after the edit box lost the focus in client side.")]
        [DefaultValue("")]
        public string Blur
        {
            get
            {
                // The cast assumes only strings are stored under this key; null and "" both fall
                // through to the empty-string result.
                string str = (string)ViewState["Blur"];
                if (!string.IsNullOrEmpty(str))
                    return str;
                return string.Empty;
            }
            set
            {
                // An empty string is written as null, so assigning "" gives the same later read as
                // never assigning at all.
                if (string.IsNullOrEmpty(value))
                    ViewState["Blur"] = null;
                else
                    ViewState["Blur"] = value;
            }
        }

        [NotifyParentProperty(true)]
        [Description("Gets or sets the javascript event fired after the edit box gets the focus in client side")]
        [DefaultValue("")]
        public string Focus
        {
            get
            {
                // Same read rule as Blur, under the "Focus" key.
                string str = (string)ViewState["Focus"];
                if (!string.IsNullOrEmpty(str))
                    return str;
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    ViewState["Focus"] = null;
                else
                    ViewState["Focus"] = value;
            }
        }

        /// <summary>
        /// KeyDown, KeyPress, Load and ValueChanged below repeat the Blur pattern exactly, each
        /// under a view-state key equal to its property name.
        /// </summary>
        [Description("Gets or sets the javascript event fired after a KeyDown event is raised in the edit box object.")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string KeyDown
        {
            get
            {
                string str = (string)ViewState["KeyDown"];
                if (!string.IsNullOrEmpty(str))
                    return str;
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    ViewState["KeyDown"] = null;
                else
                    ViewState["KeyDown"] = value;
            }
        }

        [Description("Gets or sets the javascript event fired after a KeyPress event is raised in the edit box object. ")]
        [DefaultValue("")]
        [NotifyParentProperty(true)]
        public string KeyPress
        {
            get
            {
                string str = (string)ViewState["KeyPress"];
                if (!string.IsNullOrEmpty(str))
                    return str;
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    ViewState["KeyPress"] = null;
                else
                    ViewState["KeyPress"] = value;
            }
        }

        /// <summary>
        /// The Load handler script; its description ties it to the moment the edit box has finished
        /// loading on the client.
        /// </summary>
        [NotifyParentProperty(true)]
        [Description("Gets or sets the javascript event fired after the edit box is completely loaded in client side.")]
        [DefaultValue("")]
        public string Load
        {
            get
            {
                string str = (string)ViewState["Load"];
                if (!string.IsNullOrEmpty(str))
                    return str;
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    ViewState["Load"] = null;
                else
                    ViewState["Load"] = value;
            }
        }

        [DefaultValue("")]
        [Description("Gets or sets the javascript event fired after a value is changed in client side.")]
        [NotifyParentProperty(true)]
        public string ValueChanged
        {
            get
            {
                string str = (string)ViewState["ValueChanged"];
                if (!string.IsNullOrEmpty(str))
                    return str;
                return string.Empty;
            }
            set
            {
                // Nonempty scripts are stored as given, with no check of their content.
                if (string.IsNullOrEmpty(value))
                    ViewState["ValueChanged"] = null;
                else
                    ViewState["ValueChanged"] = value;
            }
        }
    }
}
