/*
 * Provides an abstract base for data-bound web edit controls. It keeps appearance settings in view
 * state with defaults stored as null, and validates a license when constructed. Pre-rendering
 * follows a fixed sequence that registers CSS, client scripts, definitions, hidden fields and
 * postback hooks through empty virtual methods that derived controls fill in. RenderControl runs
 * OnPreRender itself when the page lifecycle has not, and preRenderDone links the two. The
 * explicit postback interface members forward to protected virtuals, and the AJAX callback flag
 * and script manager are looked up lazily and cached in object fields.
 */
using System;
using System.Web;
using System.Text;
using System.Drawing.Design;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using Janus.Web.GridEX;
using Janus.Web.GridEX.EditControls;
using Janus.Web.GridEX.EditControls.Design;
using Janus.Web.GridEX.Internal;
using Janus.Web.GridEX.EditControls.Internal;
using Janus.Web.Common;
using System.Timers;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX.EditControls
{
    public abstract class EditBaseBound : DataBoundControl, IPostBackDataHandler, IPostBackEventHandler, JNSF
    {
        /// <summary>
        /// Boxed bool cached after the first lookup; null means not yet resolved, and it stays null
        /// in design mode because the lookup is skipped there.
        /// </summary>
        private object isAjaxCallback = null;
        /// <summary>
        /// Cached result of JanusCommon.GetScriptManager; a null result is not cached, so the
        /// lookup repeats on each access until it returns an object.
        /// </summary>
        private object scriptManager = null;
        private System.Timers.Timer licenseTimer;
        /// <summary>
        /// Set by ValidateLicense during construction; OnPreRender passes it to JNSBQ.a and the
        /// timer handler reads its LicData.
        /// </summary>
        internal JNSAU license;
        /// <summary>
        /// Set at the end of OnPreRender so RenderControl runs the pre-render work itself only when
        /// it has not happened yet.
        /// </summary>
        private bool preRenderDone = false;
        /// <summary>
        /// Per-instance key for LicenseManager.LockContext and UnlockContext, so only this call can
        /// unlock the context it locked.
        /// </summary>
        private object licenseLock = new object();
        /// <summary>
        /// Computed in OnPreRender from InvalidEditControlCopy and the license; an empty value
        /// means no client script is registered.
        /// </summary>
        private string invalidCopyMessage = string.Empty;
        /// <summary>
        /// ValidateLicense is virtual, so a derived override runs here before the derived
        /// constructor body.
        /// </summary>
        public EditBaseBound()
        {
            ValidateLicense();
        }

        /// <summary>
        /// Empty by default; derived controls override it to supply their own value.
        /// </summary>
        protected internal virtual string AJAXScriptID
        {
            get
            {
                return string.Empty;
            }
        }

        [ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ Browsable(false)]
        [ Obsolete("Default schemes are not longer retrieved from a virtual path instead they are retrieved from the embedded resources of the control")]
        public string ColorSchemeFolderPath
        {
            get
            {
                // A missing entry reads as an empty string, and the setter stores null for null or
                // empty input, so both cases look the same.
                string v = (string)ViewState["ColorSchemeFolderPath"];
                if (v != null)
                    return v;
                else
                    return string.Empty;
            }
            set
            {
                if (value == null || value.Length == 0)
                    ViewState["ColorSchemeFolderPath"] = null;
                else
                    ViewState["ColorSchemeFolderPath"] = value;
            }
        }
        [ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ Browsable(false)]
        [ Obsolete("Default images are not longer retrieved from a virtual path instead they are retrieved from the embedded resources of the control")]
        public string ImagesFolderPath
        {
            get
            {
                string v = (string)ViewState["ImagesFolderPath"];
                // A missing or empty entry falls back to the default virtual path, so this getter
                // never returns empty.
                if (v == null || v.Length == 0)
                    return "~/Janus.Web.GridEX.v2/Janus.Web.GridEX/images";
                else
                    return v;
            }
            set
            {
                // The comparison ignores case, so any casing of the default path is stored as null
                // and view state stays free of the default.
                if (String.Compare(value, "~/Janus.Web.GridEX.v2/Janus.Web.GridEX/images", true) == 0)
                    ViewState["ImagesFolderPath"] = null;
                else
                    ViewState["ImagesFolderPath"] = value;
            }
        }
        /// <summary>
        /// Resolves an embedded image under the EditControls images resource namespace; the
        /// resource is looked up against EditBaseBound's assembly, not the derived type's.
        /// </summary>
        internal string GetImageUrl(string name)
        {
            return Page.ClientScript.GetWebResourceUrl(typeof(EditBaseBound), String.Format("Janus.Web.GridEX.v3.EditControls.Resources.images.{0}", name));
        }

        [ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ Browsable(false)]
        [ Obsolete("Default scripts are not longer retrieved from a virtual path instead they are retrieved from the embedded resources of the control")]
        public string ScriptsFolderPath
        {
            get
            {
                string v = (string)ViewState["ScriptsFolderPath"];
                if (v != null)
                    return v;
                else
                    return string.Empty;
            }
            set
            {
                if (value == null || value.Length == 0)
                    ViewState["ScriptsFolderPath"] = null;
                else
                    ViewState["ScriptsFolderPath"] = value;
            }
        }

        /// <summary>
        /// Same scheme as GetImageUrl, but for embedded script resources.
        /// </summary>
        protected string GetScriptFileUrlEx(string scriptName)
        {
            return Page.ClientScript.GetWebResourceUrl(typeof(EditBaseBound), String.Format("Janus.Web.GridEX.v3.EditControls.Resources.scripts.{0}", scriptName));
        }

        [ DefaultValue(TextAlignment.Left)]
        [ Description("Gets or sets a value specifying how the text is aligned in the object.")]
        public Janus.Web.GridEX.TextAlignment TextAlignment
        {
            get
            {
                object v = ViewState["TextAlignment"];
                if (v != null)
                    return (Janus.Web.GridEX.TextAlignment)v;
                else
                    return Janus.Web.GridEX.TextAlignment.Left;
            }
            set
            {
                // Rejects integers cast to the enum that match no defined member, even before
                // comparing with the current value.
                if (!Enum.IsDefined(typeof(Janus.Web.GridEX.TextAlignment), value))
                    throw new InvalidEnumArgumentException();

                // Only changes are written, and Left is stored as null; ReadOnly and RightToLeft
                // follow the same default-as-null pattern.
                if (value != TextAlignment)
                    if (value == Janus.Web.GridEX.TextAlignment.Left)
                        ViewState["TextAlignment"] = null;
                    else
                        ViewState["TextAlignment"] = value;
            }
        }

        protected string GetTextAlignment()
        {
            // Lower-cases the enum name, for example Left becomes "left".
            return TextAlignment.ToString().ToLower();
        }

        [ DefaultValue(false)]
        [ Description("Indicates whether text in the edit box is read only.")]
        public bool ReadOnly
        {
            get
            {
                object v = ViewState["ReadOnly"];
                if (v != null) return (bool)v;
                return false;
            }
            set
            {
                if (value != ReadOnly)
                    if (!value)
                        ViewState["ReadOnly"] = null;
                    else
                        ViewState["ReadOnly"] = value;
            }
        }

        [ DefaultValue(false)]
        [ Description("Gets or sets a value indicating whether the control elements are aligned to support locales using right-to-left fonts.")]
        public bool RightToLeft
        {
            get
            {
                object v = ViewState["RightToLeft"];
                if (v != null) return (bool)v;
                return false;
            }
            set
            {
                if (RightToLeft != value)
                    if (!value)
                        ViewState["RightToLeft"] = null;
                    else
                        ViewState["RightToLeft"] = value;
            }
        }

        [ DefaultValue(VisualStyle.Office2003Blue)]
        [ Description("Gets or sets a value specifying after which appearance style the control will be formatted.")]
        public VisualStyle VisualStyle
        {
            get
            {
                object v = ViewState["VisualStyle"];
                if (v != null) return (VisualStyle)v;
                return VisualStyle.Office2003Blue;
            }
            set
            {
                if (value != VisualStyle)
                {
                    // Unlike TextAlignment, the enum check runs only when the value differs from
                    // the current one.
                    if (!Enum.IsDefined(typeof(VisualStyle), value))
                        throw new InvalidEnumArgumentException();

                    if (value == VisualStyle.Office2003Blue)
                        ViewState["VisualStyle"] = null;
                    else
                        ViewState["VisualStyle"] = value;

                    // Runs only on an actual change, letting derived controls drop scheme data
                    // prepared for the previous style.
                    ResetColorScheme();
                }
            }
        }

        protected bool IsInDesignMode
        {
            get
            {
                // With a site, the designer's flag decides; without one, a missing HttpContext is
                // taken as design time.
                if (Site != null)
                    return Site.DesignMode;

                return Context == null;
            }
        }

        protected bool UsesColorScheme
        {
            get
            {
                // Together with UsesDesignColorScheme this splits non-Standard styles by design
                // mode, so at most one of the two is true.
                if (IsInDesignMode) return false;
                return (VisualStyle != VisualStyle.Standard);
            }
        }

        protected bool UsesCustomScheme
        {
            get
            {
                return (VisualStyle == VisualStyle.Custom);
            }
        }

        protected bool UsesDesignColorScheme
        {
            get
            {
                if (!IsInDesignMode) return false;
                return (VisualStyle != VisualStyle.Standard);
            }
        }

        protected virtual string InvalidEditControlCopy
        {
            get
            {
                return string.Empty;
            }
        }

        protected internal bool IsAJAXCallback
        {
            get
            {
                // Outside design mode only; in design mode the field stays null and the property
                // reports false.
                if (isAjaxCallback == null && !IsInDesignMode)
                    isAjaxCallback = JanusCommon.IsAJAXCallback(this);

                if (isAjaxCallback == null)
                    return false;

                return (bool)isAjaxCallback;
            }
        }

        protected internal object AjaxScriptManager
        {
            get
            {
                if (scriptManager == null)
                    scriptManager = JanusCommon.GetScriptManager(this);

                return scriptManager;
            }
        }

        protected internal string StripNewLineCharacters(string value, string replace)
        {
            // Encoding comes first so the replacement text itself, such as "<br>", is inserted
            // unencoded.
            value = Page.Server.HtmlEncode(value);

            // CR LF pairs are replaced before lone CR and LF, so "a\r\nb" with "<br>" becomes
            // "a<br>b" rather than two breaks.
            string cr = new string(new char[] { '\r', '\n' });
            value = value.Replace(cr, replace);

            cr = new string(new char[] { '\r' });
            value = value.Replace(cr, replace);

            cr = new string(new char[] { '\n' });
            value = value.Replace(cr, replace);
            return value;
        }

        private JNSAV GetLicenseDetails()
        {
            return license.LicData;
        }

        /// <summary>
        /// Passes the license data's design-time flag to JNSCF.a, then disables, disposes and
        /// clears the timer so the handler does its work once.
        /// </summary>
        private void OnLicenseTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            new JNSCF().a(license.LicData.DesignTime);
            licenseTimer.Enabled = false;
            licenseTimer.Dispose();
            licenseTimer = null;
        }

        /// <summary>
        /// The default licensed type is EditBase; derived controls can call the overload with their
        /// own type.
        /// </summary>
        protected virtual void ValidateLicense()
        {
            ValidateLicense(typeof(EditBase));
        }

        protected virtual void ValidateLicense(Type editType)
        {
            // At runtime the current license context is swapped for a JNSAY instance and locked
            // while Validate runs, inside a lock on the LicenseManager type so concurrent controls
            // do not interleave the swap.
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
            {
                LicenseContext q;
                lock (typeof(LicenseManager))
                {
                    q = LicenseManager.CurrentContext;
                    try
                    {
                        LicenseManager.CurrentContext = new JNSAY();
                        LicenseManager.LockContext(licenseLock);
                        license = (JNSAU)LicenseManager.Validate(editType, this);
                    }
                    catch
                    {
                        // If validation throws, a license is requested from JNSBR for the type; if
                        // that is not a JNSAU, a new JNSAU is built with flags true and false.
                        license = new JNSBR().azi(editType) as JNSAU;
                        if (license == null)
                            license = new JNSAU(new JNSBR(), editType, true, false);
                    }

                    finally
                    {
                        // Unlocking must precede restoring the saved context, because
                        // LicenseManager rejects setting CurrentContext while the context is
                        // locked.
                        LicenseManager.UnlockContext(licenseLock);
                        LicenseManager.CurrentContext = q;
                    }
                }
            }
            else
            {
                // Outside runtime the current context is used as is, and any exception propagates
                // out of the constructor.
                license = (JNSAU)LicenseManager.Validate(editType, this);
            }
        }

        /// <summary>
        /// These Register hooks do nothing here; OnPreRender calls them in a fixed order for
        /// derived controls to override.
        /// </summary>
        protected virtual void RegisterEditControlColorScheme()
        {
        }

        protected virtual void RegisterEditControlScripts()
        {
        }

        protected virtual void RegisterEditControlDefinition()
        {
        }

        protected virtual void RegisterEditControlHiddenFields()
        {
        }

        protected virtual void RegisterEditControlCSSDefinition()
        {
        }

        public override void RenderControl(HtmlTextWriter writer)
        {
            // Covers rendering that bypasses the normal page lifecycle, so registrations still
            // happen before output.
            if (!preRenderDone)
                OnPreRender(EventArgs.Empty);

            base.RenderControl(writer);
        }

        private void RegisterInvalidCopyScript(string st)
        {
            // Nothing is registered during a page callback or when the message is empty.
            if (Page.IsCallback)
                return;

            if (string.IsNullOrEmpty(st))
                return;

            StringBuilder yu = new StringBuilder();

            // Inserts the message into a script template produced by x.h.
            yu.AppendFormat(x.h(2, 6582, 6601, 6598, 6590,
                6589, 6599, 6586, 6601, 6586, 6594, 6602, 6601, 6590, 6586, 6598, 6601, 6590, 6590, 6587, 6582, 6578, 6595,
                6590, 6582, 6600, 6590, 6594, 6582, 6601, 6590, 6582, 6590, 6590, 6594, 6590, 6600, 6602, 6595, 6591, 6590, 6582,
                6586, 6586, 6591, 6599, 6593, 6586, 6582, 6603, 6586, 6598, 6601, 6590, 6590, 6582, 6595, 6587, 6582, 6590, 6590), st);

            // ClientScriptManager ignores a repeated type and key pair, so at most one such block
            // is emitted per control type per page.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), x.h(10, 6605, 6612, 6616, 6619, 6616, 6622, 6614, 6621, 6622, 6606,
                6596, 6610, 6606, 6621, 6626), yu.ToString());
        }

        protected override void OnPreRender(EventArgs args)
        {
            // Data binding happens first so later registrations see bound data.
            EnsureDataBound();

            invalidCopyMessage = JNSBQ.a(this, InvalidEditControlCopy, license);

            if (Visible && JanusClient.SupportsCss(this))
            {
                // Color scheme registration needs CSS support, visibility and a built-in
                // non-Standard style; CSS definitions need only visibility and CSS support.
                if (UsesColorScheme && !UsesCustomScheme)
                    RegisterEditControlColorScheme();

                RegisterEditControlCSSDefinition();
            }

            // The returned reference is discarded; the call is made for its side effect of
            // registering callback support for the page.
            if (typeof(ICallbackEventHandler).IsAssignableFrom(GetType()))
                Page.ClientScript.GetCallbackEventReference(this, string.Empty, string.Empty, string.Empty);

            RegisterInvalidCopyScript(invalidCopyMessage);

            // Likewise discarded; the call makes the page emit its postback script.
            Page.ClientScript.GetPostBackEventReference(this, string.Empty);

            // Makes the page call LoadPostData on postback even when no form field matches this
            // control's UniqueID.
            Page.RegisterRequiresPostBack(this);

            // Makes this control the target of RaisePostBackEvent on postback.
            Page.RegisterRequiresRaiseEvent(this);

            base.OnPreRender(args);

            // Script, definition and hidden-field hooks run after base.OnPreRender and only when
            // the control is visible and the client supports scripts.
            if (Visible && JanusClient.SupportsScripts(this))
            {
                RegisterEditControlScripts();

                RegisterEditControlDefinition();

                RegisterEditControlHiddenFields();
            }

            preRenderDone = true;
        }

        protected virtual void ResetColorScheme()
        {
        }

        WebControl JNSF.Control
        {
            get { return this; }
        }

        /// <summary>
        /// Returning false means RaisePostDataChangedEvent is not requested.
        /// </summary>
        protected virtual bool LoadPostData(string postDataKey, NameValueCollection collection)
        {
            return false;
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection collection)
        {
            bool ret;
            ret = LoadPostData(postDataKey, collection);
            // Registers again after the derived handler runs; the handler's result is returned
            // unchanged.
            Page.RegisterRequiresPostBack(this);
            return ret;
        }

        protected virtual void RaisePostDataChangedEvent()
        {
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            // The explicit interface members forward to protected virtuals so derived classes can
            // override the behavior.
            RaisePostDataChangedEvent();
        }

        protected virtual void RaisePostBackEvent(string eventArgument)
        {
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            RaisePostBackEvent(eventArgument);
        }
    }
}
