/*
 * Lets a page refresh selected controls through ASP.NET client callbacks instead of a full
 * postback. During pre-render on up-level browsers it registers two embedded script files and a
 * startup script that builds a client CallbackManager from this control's client ID, unique ID,
 * form ID, callback instances and client events. On a callback, RaiseCallbackEvent stores the
 * argument and GetCallbackResult turns it into an XML "response". That response holds the rendered
 * markup of the instance's controls, plus script blocks and messages read through reflection from
 * ClientScriptManager and Page. The stored argument is the only state the two callback methods
 * share, so they must run in that order.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Diagnostics;
using System.Collections;
using System.Web.Util;
using System.IO;
using System.Configuration.Provider;
using System.Web.Configuration;
using System.Web.UI.HtmlControls;
using System.Collections.Specialized;

using Janus.Web.Common;
using Janus.Web.UI.Dock;
using Janus.Web.UI.Design;
using Janus.Web.UI.Internal;

namespace Janus.Web.UI.Callback
{
    /// <summary>
	/// UI Callback Manager Control
    /// <br />
    /// The UICallbackManager control allows you to update the content of other controls independently, without making a post to the server.
    /// </summary>
    [ControlBuilder(typeof(UICallbackManagerBuilder))]
	[ToolboxBitmap(typeof(Bitmap), "UICallbackManager.bmp")]
    [Designer(typeof(UICallbackManagerDesigner)), LicenseProvider(typeof(UIBarsLicenseProvider))]
    [ToolboxData("<{0}:uiCallbackManager runat=server></{0}:uiCallbackManager>")]
    public class UICallbackManager : WebControl, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler
    {
        #region Private Fields

			/// <summary>
			/// Read only by GetLicenseDetails.
			/// </summary>
			private UIBarsLicenseProvider.UIBarsLicense _License = null;
			/// <summary>
			/// Created on first access of ClientEvents.
			/// </summary>
			private UICallbackClientEvents _ClientEvents = null;
			/// <summary>
			/// Created on first access of CallbackInstances, with this control passed as owner.
			/// </summary>
			private UICallbackInstanceCollection _CallbackInstances = null;
            /// <summary>
            /// Caches the result of the parent form lookup made by _HtmlForm.
            /// </summary>
            private Control _ParentForm = null;
            /// <summary>
            /// Composite format template filled by _ClientScript: {0} is ClientID, {1} the instance
            /// array, {2} the body of the client events object, {3} the loading image URL and {4}
            /// the loading text. Doubled braces come out as single literal braces. The global
            /// helper functions forward to the {0}_CallbackEvents object; callback dispatches and
            /// returns false when a CallbackManager exists in the page, otherwise it returns true.
            /// </summary>
            private string _CallbackClientScriptBlock = @"var {0}_CallbackInstances = {1};
var {0}_CallbackEvents = new function() {{ {2} }};
var {0}_CallbackLoadingImage = '';
generateLoadingImage(""{0}"", '{3}', '{4}');

function {0}_LoadingImageHTML() {{ return ('<table border=""0"" cellspacing=""0"" cellpadding=""0""><tr><td align=""center""><table border=""0"" cellspacing=""0"" cellpadding=""0"">' + {0}_CallbackLoadingImage + '</table></td></tr></table>'); }}
function {0}_CreateCallbackInstance(id, ctlID, ctrlID, type, url, loadingHTML, reRegister, content, isUc) {{ return new function() {{ this.ID = id; this.CtlID = ctlID; this.CtrID = ctrlID; var s_type = type; var i_type = (type == 'html') ? 0 : 1; var s_url = url; var s_lhtm = loadingHTML; var b_rreg = reRegister; var b_iuc = isUc; var s_lcon = content; this.getControlInstanceType = function() {{ return s_type; }}; this.getControlInstanceTypeAsInteger = function() {{ return i_type; }}; this.getControlInstanceURL = function() {{ return s_url; }}; this.getControlInstanceContent = function() {{ return s_lcon; }}; }}; }}
function getServerMessage() {{ return {0}_CallbackEvents.ServerMessage();}}; function serverProcess(args) {{ {0}_CallbackEvents.ServerProcessX(args);}}; function clientComplete() {{ {0}_CallbackEvents.ClientComplete();}}; function clientAbort() {{ {0}_CallbackEvents.ClientAbort();}}; function clientTimeout(disp) {{ {0}_CallbackEvents.ClientTimeout(disp);}}; function exceptionHandling(message) {{ {0}_CallbackEvents.ExceptionHandling(message);}}; function getClientNotifier() {{ return {0}_CallbackEvents.ClientNotifier;}}; function callback(control, instance, args) {{ if(typeof CallbackManager !== 'undefined' && CallbackManager != null) {{ {0}_CallbackEvents.Callback(control, instance, args); return(false);}} else {{return(true);}} }};";
			/// <summary>
			/// Holds the raw callback argument from RaiseCallbackEvent until GetCallbackResult
			/// reads it.
			/// </summary>
			private string _Result = string.Empty;
        #endregion

            /// <summary>
            /// Dereferences _License directly, so the license must be set before this is called.
            /// </summary>
            internal UIBarsLicenseProvider.TrialInfo GetLicenseDetails()
            {
                return (_License.TrialLicense);
            }

        #region Properties

            [PersistenceMode(PersistenceMode.InnerProperty), DefaultValue((string)null), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Gets a UICallbackClientEvents object to set up client events."), TypeConverter(typeof(ExpandableObjectConverter))]
            public UICallbackClientEvents ClientEvents
            {
                get
                {
                    if (_ClientEvents == null)
                    {
                        _ClientEvents = new UICallbackClientEvents();
                        // When created after view state tracking has begun, the new object must
                        // start tracking too, or its later changes would not be saved.
                        if (IsTrackingViewState)
                            ((IStateManager)_ClientEvents).TrackViewState();
                    }
                    return (_ClientEvents);
                }
            }

			[Description("Gets or sets the text used when the content of a control instance is being load."), DefaultValue("Loading ...")]
			public string CallBackLoadingText
			{
				get
				{
					// An empty stored value is treated like a missing one. For example, setting ""
					// stores "", but the getter still returns "Loading ...".
					string data = (string)ViewState["CallBackLoadingText"];
					if (!string.IsNullOrEmpty(data))
						return(data);
					return("Loading ...");
				}
				set
				{
					// The comparison ignores case, so setting "loading ..." removes the entry, and
					// reads then return the exact default "Loading ...". Only values that differ
					// from the default take up view state.
					if (string.Compare(value, "Loading ...", true) == 0)
						ViewState["CallBackLoadingText"] = null;
					else
						ViewState["CallBackLoadingText"] = value;
				}
			}

            [Description("Gets or sets a value containing the image to use as the callback loading indicator."), DefaultValue("jsloading.gif"), Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
			public string CallBackLoadingImage
			{
                get
				{
					// Same pattern as CallBackLoadingText: a missing or empty entry yields the
					// default file name.
					string data = (string)ViewState["CallBackLoadingImage"];
					if (!string.IsNullOrEmpty(data))
						return(data);
					return("jsloading.gif");
				}
				set
				{
					// Setting "JSLoading.GIF" also clears the entry, so the getter returns the
					// lowercase "jsloading.gif" that _ClientLoadingImage maps to the embedded
					// resource.
					if (string.Compare(value, "jsloading.gif", true) == 0)
						ViewState["CallBackLoadingImage"] = null;
					else
						ViewState["CallBackLoadingImage"] = value;
				}
			}

            [Description("Gets an object representing the collection of the UICallbackInstance objects contained in this class."), PersistenceMode(PersistenceMode.InnerProperty), DefaultValue((string)null), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public UICallbackInstanceCollection CallbackInstances
            {
                get
                {
                    if (_CallbackInstances == null)
                    {
                        // The collection gets this control as its owner.
                        _CallbackInstances = new UICallbackInstanceCollection(this);
                        if (IsTrackingViewState)
                            ((IStateManager)_CallbackInstances).TrackViewState();
                    }
                    return (_CallbackInstances);
                }
            }
        #endregion
		#region Private Internal Properties

            private string _CallbackInstanceClientScriptToRun
            {
                get
                {
                    // Joins each instance's client script with commas and no leading comma, then
                    // wraps the whole in brackets. Three instances give "[a,b,c]" and an empty
                    // collection gives "[]". The client array keeps CallbackInstances order, and
                    // that order is what the server index in a callback argument refers to.
                    StringBuilder str = new StringBuilder();
                    for (int i = 0; i < CallbackInstances.Count; i++)
                    {
                        UICallbackInstance inst = CallbackInstances[i];
                        if (i > 0)
                            str.Append(",");
                        str.Append(inst.ToClientScript());
                    }
                    return (string.Format("[{0}]", str.ToString()));
                }
            }

            private HtmlForm _HtmlForm
            {
                get
                {
                    // Only a non-null lookup result is cached, so a control without a parent form
                    // repeats the search on each access.
                    if (_ParentForm == null)
                        _ParentForm = JanusCommon.GetParentForm(this);
                    // The cast yields null when the found parent control is not an HtmlForm.
                    return (_ParentForm as HtmlForm);
                }
            }

            private string _FormName
            {
                get
                {
                    // Without a form this is the empty string, and it is embedded as is in the
                    // client CallbackManager descriptor.
                    if (_HtmlForm != null)
                        return(_HtmlForm.ClientID);
                    return(string.Empty);
                }
            }

            internal string _ClientScript
            {
                get
                {
                    // Fills _CallbackClientScriptBlock in its placeholder order: client ID,
                    // instance array, client event definition, loading image URL, then loading
                    // text.
                    string data = string.Format(_CallbackClientScriptBlock, ClientID, _CallbackInstanceClientScriptToRun, ((IJanusClient)ClientEvents).ClientDefinition, _ClientLoadingImage, CallBackLoadingText);
                    return (data);
                }
            }

            internal string _ClientLoadingImage
            {
                get
                {
                    // Only the default name is resolved to an embedded web resource URL. Any other
                    // value is emitted exactly as written.
                    if (string.Compare(CallBackLoadingImage, "jsloading.gif", true) == 0)
                        return (_GetUrlImageResource(CallBackLoadingImage));
                    return (CallBackLoadingImage);
                }
            }

			/// <summary>
			/// Indicates whether the specified request supports up-level rendering
			/// </summary>
			/// <returns>true if the request supports up-level rendering otherwise false.</returns>
			internal bool _Level
			{
			    get
				{
			        // OnPreRender uses this to decide whether to register any of the control's
			        // client script.
			        return (JanusClient.SupportsUpLevelScripts(this));
			    }
			}

			/// <summary>
			/// Indicates whether the specified request supports client-side scripting
			/// </summary>
			/// <returns>true if the request supports client-side scripting otherwise false.</returns>
			internal bool _Script
			{
			    get
				{
			        // Gates only the include of the two embedded script files.
			        return (JanusClient.SupportsScripts(this));
			    }
			}
		#endregion

        #region Protected Method

            protected override void AddParsedSubObject(object obj)
            {
                // The base class still handles the parsed object. Parsed UICallbackInstance items
                // are also added to CallbackInstances in markup order, and that order fixes the
                // index used in callback arguments.
                base.AddParsedSubObject(obj);

                if (obj is UICallbackInstance)
                    CallbackInstances.Add(obj as UICallbackInstance);
            }

            /// <summary>
            /// Writes nothing. The control and its child controls produce no markup, and all client
            /// output comes from the scripts registered in OnPreRender.
            /// </summary>
            public override void RenderControl(HtmlTextWriter writer)
            {
            }
            #endregion
        #region Private Methods

            /// <summary>
            /// Gets a URL for a resource file that is contained in a compiled assembly
            /// </summary>
            /// <param name="value">Name of the resource file.</param>
            /// <returns>URL to JavaScript resource</returns>
            internal string _GetScriptResource(string value)
            {
                // Builds names such as
                // "Janus.Web.UI.Resources.CallbackManager.js.CallbackManager_Object".
                // GetWebResourceUrl needs a matching embedded resource declared as a web resource
                // in this assembly.
                return (this.Page.ClientScript.GetWebResourceUrl(typeof(UICallbackManager), string.Format("Janus.Web.UI.Resources.CallbackManager.js.{0}", value)));
            }

            /// <summary>
            /// Gets a URL for a resource file that is contained in a compiled assembly
            /// </summary>
            /// <param name="value">Name of the resource file.</param>
            /// <returns>URL to image resource</returns>
            internal string _GetUrlImageResource(string value)
            {
                return (this.Page.ClientScript.GetWebResourceUrl(typeof(UICallbackManager), string.Format("Janus.Web.UI.Resources.CallbackManager.UrlImages.{0}", value)));
            }

            /// <summary>
            /// Registers the client-side script blocks used by a callback manager control.
            /// </summary>
            private void _RegisterClientScriptBlock()
            {
                if (_Script)
                {
                    StringBuilder builder = new StringBuilder();

                    // The script files are emitted in this order, object file first.
                    string[] scripts = new string[] { _GetScriptResource("CallbackManager_Object"), _GetScriptResource("CallbackManager_Ajax") };
                    for (int i = 0; i < scripts.Length; i++)
                        builder.AppendFormat("<script language=\"JavaScript\" type=\"text/javascript\" src=\"{0}\"></script>{1}", scripts[i], Environment.NewLine);

                    // The key is fixed per control type, and the page ignores a second
                    // registration with the same type and key. Several managers on one page
                    // therefore share a single include of the files.
                    this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "Janus_UICallbackManager_Files", builder.ToString());
                }
            }

            private string _ControlDefinition
            {
                get
                {
                    StringBuilder builder = new StringBuilder();
                    // Here {0} and {3} are both ClientID. The first argument is a
                    // semicolon-separated descriptor, for example
                    // "M1_CallbackManager;M1;ctl00$M1;form1;Callback;" for ClientID "M1". The
                    // trailing {6} appends _ClientScript, which declares the M1_CallbackEvents and
                    // M1_CallbackInstances names used in this constructor call.
                    builder.AppendFormat(@"
                                         var {0}_CallbackManager = new CallbackManager(""{3}_CallbackManager;{0};{1};{2};Callback;"", {3}_CallbackEvents, {3}_CallbackInstances, ""{0}"", true, ""{1}"", ""{2}"");
                                         {4}.RegisterControlDefinition({0}_CallbackManager);
                                         {0}_CallbackManager.ID=""{0}_CallbackManager"";
                                         {0}_CallbackManager.LoadingImage = ""{5}"";
                                         function InitializeControlEvents() {{ {3}.Initialize(); }}
                                         {6}
                                         ", ClientID, UniqueID, _FormName, ClientID, ((IJanusClient)ClientEvents).ClientDefinition, _CallbackInstanceClientScriptToRun, _ClientScript);
                    return (builder.ToString());
                }
            }

            private void _RegisterClientScriptManager()
            {
                #region Register Control Scripts

                string str = _ControlDefinition;

                StringBuilder builder = new StringBuilder();
                // Wraps the definition in a single inline script element.
                builder.AppendFormat(@"<script language=""JavaScript"" type=""text/javascript"">{0}</script>", str);

                #endregion
                // The key includes ClientID, so each manager on the page gets its own startup
                // block, unlike the shared file include.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), string.Format("Janus_UICallbackManager_{0}", this.ClientID), builder.ToString());
            }

            protected override void OnPreRender(EventArgs e)
            {
                // Down-level browsers get no script from this control. The postback and callback
                // registration below still runs.
                if (_Level)
                {
                    _RegisterClientScriptBlock();
                    _RegisterClientScriptManager();
                }

                #region Support for "__doPostBack" and "__doCallback" events

                // The returned reference is discarded. The call is made so that the page emits its
                // postback support script.
                this.Page.ClientScript.GetPostBackEventReference(this, string.Empty);
                // Called for the same reason, so that the page emits the client callback script
                // needed to reach ICallbackEventHandler.
                this.Page.ClientScript.GetCallbackEventReference(this, string.Empty, string.Empty, string.Empty);
                // Ensures LoadPostData is called on every postback, even when no form field
                // carries this control's name.
                this.Page.RegisterRequiresPostBack(this);

                // Makes this control the page's postback event target. The page keeps only one
                // such control, so a later registration replaces this one.
                this.Page.RegisterRequiresRaiseEvent(this);

                #endregion

                // The base PreRender event is raised after all registration has been done.
                base.OnPreRender(e);
            }
		#endregion

		#region Implemented Methods

            #region IPostBackDataHandler Members

                protected virtual bool LoadPostData(string postDataKey, NameValueCollection values)
                {
                    // Returning false means the page never calls RaisePostDataChangedEvent for
                    // this control. A subclass must return true to get that call.
                    return (false);
                }

                bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection values)
                {
                    // The explicit interface member forwards to the protected virtual so
                    // subclasses can override the behavior.
                    return (LoadPostData(postDataKey, values));
                }

                protected virtual void RaisePostDataChangedEvent()
                {
                }

                void IPostBackDataHandler.RaisePostDataChangedEvent()
                {
                    RaisePostDataChangedEvent();
                }
            #endregion

            #region IPostBackEventHandler Members

                /// <summary>
                /// No-op hook that subclasses can override. The page reaches it through the
                /// RegisterRequiresRaiseEvent call in OnPreRender.
                /// </summary>
                protected virtual void RaisePostBackEvent(string eventArgument)
                {
                }

                void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
                {
                    RaisePostBackEvent(eventArgument);
                }
            #endregion

            #region ICallbackEventHandler Members

                #region Private Methods

                    /// <summary>
                    /// Produces "&lt;name&gt;&lt;error&gt;&lt;![CDATA[stack
                    /// trace]]&gt;&lt;/error&gt;&lt;/name&gt;" with no XML declaration. Only the
                    /// stack trace is sent, not the exception message.
                    /// </summary>
                    private string _ErrorToXml(Exception ex, string name)
                    {
                        XmlDocument doc = new XmlDocument();

                        XmlNode rootnode = doc.CreateNode(XmlNodeType.Element, name, string.Empty);
                        doc.AppendChild(rootnode);

                        XmlNode errornode = doc.CreateNode(XmlNodeType.Element, "error", string.Empty);
                        rootnode.AppendChild(errornode);

                        XmlNode cdatanode = doc.CreateNode(XmlNodeType.CDATA, string.Empty, string.Empty);
                        cdatanode.Value = ex.StackTrace;
                        errornode.AppendChild(cdatanode);

                        StringWriter writer = new StringWriter();
                        XmlTextWriter textWriter = new XmlTextWriter(writer);
                        doc.WriteTo(textWriter);

                        return (writer.ToString());
                    }

                    /// <summary>
                    /// Error responses use the same "response" root element as successful ones.
                    /// </summary>
                    private string _ErrorToXml(Exception ex)
                    {
                        return (_ErrorToXml(ex, "response"));
                    }

                    /// <summary>
                    /// Requires doc to already have a document element, because the
                    /// "controlcontent" node is appended to it. Each control becomes
                    /// "&lt;control&gt;&lt;id&gt;ClientID&lt;/id&gt;&lt;uniqueId&gt;UniqueID&lt;/uniqueId&gt;&lt;![CDATA[markup]]&gt;&lt;/control&gt;",
                    /// in list order.
                    /// </summary>
                    private void AppendUpdatedControlMarkup(XmlDocument doc, ArrayList items)
                    {
                        XmlNode rootnode = doc.CreateNode(XmlNodeType.Element, "controlcontent", string.Empty);
                        doc.DocumentElement.AppendChild(rootnode);

                        foreach (Control c in items)
                        {
                            try
                            {
                                StringBuilder sbuilder = new StringBuilder();
                                StringWriter swriter = new StringWriter(sbuilder);
                                HtmlTextWriter mywriter = new HtmlTextWriter(swriter);
                                // Rendering happens before any node is created. If a control
                                // throws while rendering, it is skipped entirely and the remaining
                                // controls are still processed.
                                c.RenderControl(mywriter);
                                string html = sbuilder.ToString();

                                XmlNode childnode = doc.CreateNode(XmlNodeType.Element, "control", string.Empty);
                                rootnode.AppendChild(childnode);

                                XmlNode idnode = doc.CreateNode(XmlNodeType.Element, "id", string.Empty);
                                XmlNode cata = doc.CreateNode(XmlNodeType.Text, string.Empty, string.Empty);
                                cata.Value = c.ClientID;
                                idnode.AppendChild(cata);
                                childnode.AppendChild(idnode);

                                XmlNode uidnode = doc.CreateNode(XmlNodeType.Element, "uniqueId", string.Empty);
                                XmlNode cata2 = doc.CreateNode(XmlNodeType.Text, string.Empty, string.Empty);
                                cata2.Value = c.UniqueID;
                                uidnode.AppendChild(cata2);
                                childnode.AppendChild(uidnode);

                                XmlNode htmlnode = doc.CreateNode(XmlNodeType.CDATA, string.Empty, string.Empty);
                                htmlnode.Value = html;
                                childnode.AppendChild(htmlnode);
                            }
                            catch
                            {
                            }
                        }
                    }

                    /// <summary>
                    /// Searches depth-first. At each control it tries FindControl within that
                    /// control's naming scope, then recurses into the control's children. The first
                    /// match in tree order wins, so with duplicate IDs in separate naming
                    /// containers the earliest one is returned. Returns null when nothing matches,
                    /// after walking the whole tree.
                    /// </summary>
                    private Control FindChildContl(ControlCollection c, string name)
                    {
                        foreach (Control co in c)
                        {
                            Control d1 = co.FindControl(name);
                            if (d1 != null)
                            {
                                return(d1);
                            }
                            else
                            {
                                Control d2 = FindChildContl(co.Controls, name);
                                if (d2 != null)
                                {
                                    return (d2);
                                }
                            }
                        }
                        return (null);
                    }

                    private string _BuildCallbackResult(string eventArgument)
                    {
                        string result = string.Empty;
                        // For "ControlCallback:2" this gives ["ControlCallback", "2"] and index 2.
                        // Extra parts, as in "ControlCallback:2:x", are ignored. Split does not
                        // return null, so only the length test can fail, and then the result is an
                        // empty string.
                        string[] args = eventArgument.Split(':');
                        if ((args == null) || (args.Length < 2))
                            return (result);

                        ArrayList arrList = new ArrayList();

                        // A non-numeric index throws here. The exception reaches
                        // _GetCallbackResult, which turns it into error XML.
                        int index = int.Parse(args[1]);
                        UICallbackInstance inst = CallbackInstances[index];
                        // The instance's own control is included only when UpdateContentOnCallback
                        // is set.
                        if (inst.UpdateContentOnCallback)
                        {
                            // Page.FindControl only searches the page's own naming scope, so
                            // controls inside naming containers fall back to the recursive search.
                            System.Web.UI.Control contl = this.Page.FindControl(inst.ControlID);
                            if (contl == null)
                                contl = FindChildContl(this.Page.Controls, inst.ControlID);
                            if (contl != null)
                                arrList.Add(contl);
                        }

                        foreach (UICallbackUpdatableControl con in inst.UpdatableControls)
                        {
                            System.Web.UI.Control contl = this.Page.FindControl(con.ControlID);
                            if (contl == null)
                                contl = FindChildContl(this.Page.Controls, con.ControlID);
                            // Duplicates are removed by reference, so a control listed both as the
                            // main control and as an updatable one is rendered once.
                            if ((contl != null) && (!arrList.Contains(contl)))
                                arrList.Add(contl);
                        }

                        XmlDocument doc = new XmlDocument();

                        XmlNode rootnode = doc.CreateNode(XmlNodeType.Element, "response", string.Empty);
                        doc.AppendChild(rootnode);

                        // Controls are rendered before scripts are collected, so scripts
                        // registered during rendering appear in the later sections.
                        AppendUpdatedControlMarkup(doc, arrList);

                        _RegisterClientStartupScriptString(doc, this);

                        string clientMessage = Janus.Web.UI.Callback.UICallbackManager._GetClientMessage(this);

                        // Builds the server message from the client message.
                        string serverMessage = Janus.Web.UI.Callback.UICallbackManager._GetClientMessage(clientMessage, this);
                        // The "message" element is always added, even when the client message is
                        // empty. "serverMessage" is added only when non-empty.
                        XmlNode test2 = doc.CreateNode(XmlNodeType.Element, "message", string.Empty);
                        rootnode.AppendChild(test2);

                        XmlNode test3 = doc.CreateNode(XmlNodeType.CDATA, string.Empty, string.Empty);
                        test3.Value = clientMessage;
                        test2.AppendChild(test3);

                        if (!string.IsNullOrEmpty(serverMessage))
                        {
                            XmlNode test4 = doc.CreateNode(XmlNodeType.Element, "serverMessage", string.Empty);
                            rootnode.AppendChild(test4);

                            XmlNode test5 = doc.CreateNode(XmlNodeType.CDATA, string.Empty, string.Empty);
                            test5.Value = serverMessage;
                            test4.AppendChild(test5);
                        }

                        StringWriterWithEncoding writer = new StringWriterWithEncoding(System.Text.Encoding.UTF8);
                        XmlTextWriter textWriter = new XmlTextWriter(writer);
                        doc.WriteTo(textWriter);

                        result = writer.ToString();
                        return (result);
                    }

                    private string _GetCallbackResult(string cc)
                    {
                        string result = string.Empty;
                        try
                        {
                            // Only arguments containing "ControlCallback:" anywhere produce a
                            // response; others return an empty string. A null argument throws
                            // inside the try and comes back as error XML.
                            if (cc.IndexOf("ControlCallback:") >= 0)
                            {
                                result = _BuildCallbackResult(cc);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure while building the response, such as a bad index,
                            // becomes an error document under a "response" root.
                            result = _ErrorToXml(ex);
                        }
                        return (result);
                    }
                #endregion

                void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
                {
                    // ASP.NET calls this before GetCallbackResult; the argument is kept and
                    // processed only when the result is requested.
                    _Result = eventArgument;
                }

                string ICallbackEventHandler.GetCallbackResult()
                {
                    return (_GetCallbackResult(_Result));
                }
            #endregion
		#endregion

        #region Static Methods

        internal static void _GetScriptContent(Page page, MethodInfo miGetScriptContent, ArrayList bLExternalScripts, ArrayList bLStartupScripts)
        {
            // Forwards to JanusCommon with the reflected method and both output lists.
            JanusCommon.SetScriptContentEx(page, miGetScriptContent, bLExternalScripts, bLStartupScripts);
        }

        /// <summary>
        /// Appends script sections to the document's root, collected through non-public
        /// ClientScriptManager members found by name. A member that is not found skips its section.
        /// Everything runs in one try with an empty catch, so any failure stops the remaining
        /// sections silently. Nodes already appended stay in the document.
        /// </summary>
        internal static void _RegisterClientStartupScriptString(XmlDocument xmlDoc, Control control)
        {
            try
            {
                Page page = control.Page;
                XmlNode rootNode = xmlDoc.DocumentElement;

                MethodInfo methodInfo = typeof(ClientScriptManager).GetMethod("GetClientOnSubmitStatementsHtml", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                if (methodInfo != null)
                {
                    StringBuilder scriptBuilder = new StringBuilder();
                    StringWriter writer = new StringWriter(scriptBuilder);
                    HtmlTextWriter textWriter = new HtmlTextWriter(writer);
                    // The reflected method is invoked with one HtmlTextWriter argument. A
                    // different parameter list makes Invoke throw, which ends the whole method
                    // through the outer catch.
                    methodInfo.Invoke(page.ClientScript, new object[] { textWriter });

                    string str = scriptBuilder.ToString();
                    // Matches script elements case-insensitively. Group 1 is the id attribute
                    // value, if present, with quotes optional; group 2 is the body, matched
                    // lazily. For '<script id="a" type="text/javascript">f();</script>', group 1
                    // is "a" and group 2 is "f();". Without an id, group 1 is the empty string.
                    Regex regex = new Regex(@"<SCRIPT\b(?:[^>]*?\bid\s*=\s*[""']?([^""'\s>]*))?[^>]*>([\s\S]*?)<\/SCRIPT\s*>", RegexOptions.IgnoreCase);

                    // The "clientOnSubmit" element is created only when at least one script
                    // element matches.
                    if (regex.IsMatch(str))
                    {
                        XmlNode clientOnSubmit = xmlDoc.CreateNode(XmlNodeType.Element, "clientOnSubmit", string.Empty);
                        rootNode.AppendChild(clientOnSubmit);

                        MatchCollection matches = regex.Matches(str);
                        for (int i = 0; i < matches.Count; i++)
                        {
                            Match match = matches[i];

                            XmlNode inputInNode = xmlDoc.CreateNode(XmlNodeType.Element, "item", string.Empty);
                            clientOnSubmit.AppendChild(inputInNode);

                            XmlNode key = xmlDoc.CreateNode(XmlNodeType.Element, "id", string.Empty);
                            XmlNode keyData = xmlDoc.CreateNode(XmlNodeType.Text, string.Empty, string.Empty);
                            // The id goes into a text node, while the code goes into CDATA so that
                            // script characters such as "<" stay unescaped.
                            keyData.Value = match.Groups[1].Value;
                            key.AppendChild(keyData);
                            inputInNode.AppendChild(key);

                            XmlNode value = xmlDoc.CreateNode(XmlNodeType.Element, "code", string.Empty);
                            XmlNode valueData = xmlDoc.CreateNode(XmlNodeType.CDATA, string.Empty, string.Empty);
                            valueData.Value = match.Groups[2].Value;
                            value.AppendChild(valueData);
                            inputInNode.AppendChild(value);
                        }
                    }
                }

                // Same capture and parse as above, written as "inputIn" items under
                // "clientPBEScripts".
                methodInfo = typeof(ClientScriptManager).GetMethod("GetPostBackEventReference", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                if (methodInfo != null)
                {
                    StringBuilder scriptBuilder = new StringBuilder();
                    StringWriter writer = new StringWriter(scriptBuilder);
                    HtmlTextWriter textWriter = new HtmlTextWriter(writer);
                    methodInfo.Invoke(page.ClientScript, new object[] { textWriter });

                    string str = scriptBuilder.ToString();
                    Regex regex = new Regex(@"<SCRIPT\b(?:[^>]*?\bid\s*=\s*[""']?([^""'\s>]*))?[^>]*>([\s\S]*?)<\/SCRIPT\s*>", RegexOptions.IgnoreCase);
                    if (regex.IsMatch(str))
                    {
                        XmlNode pbeReference = xmlDoc.CreateNode(XmlNodeType.Element, "clientPBEScripts", string.Empty);
                        rootNode.AppendChild(pbeReference);

                        MatchCollection matches = regex.Matches(str);
                        for (int i = 0; i < matches.Count; i++)
                        {
                            Match match = matches[i];

                            XmlNode inputInNode = xmlDoc.CreateNode(XmlNodeType.Element, "inputIn", string.Empty);
                            pbeReference.AppendChild(inputInNode);

                            XmlNode key = xmlDoc.CreateNode(XmlNodeType.Element, "id", string.Empty);
                            XmlNode keyData = xmlDoc.CreateNode(XmlNodeType.Text, string.Empty, string.Empty);
                            keyData.Value = match.Groups[1].Value;
                            key.AppendChild(keyData);
                            inputInNode.AppendChild(key);

                            XmlNode value = xmlDoc.CreateNode(XmlNodeType.Element, "code", string.Empty);
                            XmlNode valueData = xmlDoc.CreateNode(XmlNodeType.CDATA, string.Empty, string.Empty);
                            valueData.Value = match.Groups[2].Value;
                            value.AppendChild(valueData);
                            inputInNode.AppendChild(value);
                        }
                    }
                }

                // Both reflected calls fill these same two lists, so the results of the first call
                // come before those of the second.
                ArrayList externalScripts = new ArrayList();
                ArrayList startupScripts = new ArrayList();


                methodInfo = typeof(ClientScriptManager).GetMethod("GetRegisteredClientScriptBlocks", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                if (methodInfo != null)
                {
                    UICallbackManager._GetScriptContent(page, methodInfo, externalScripts, startupScripts);
                }

                methodInfo = typeof(ClientScriptManager).GetMethod("GetRegisteredStartupScriptBlocks", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                if (methodInfo != null)
                {
                    UICallbackManager._GetScriptContent(page, methodInfo, externalScripts, startupScripts);
                }

                // Startup scripts are written as text nodes and therefore XML-escaped, while
                // external includes below use CDATA.
                if (startupScripts.Count > 0)
                {
                    XmlNode clientStartup = xmlDoc.CreateNode(XmlNodeType.Element, "clientStartup", string.Empty);
                    rootNode.AppendChild(clientStartup);
                    for (int i = 0; i < startupScripts.Count; i++)
                    {
                        string startupScript = startupScripts[i] as string;

                        XmlNode inputInNode = xmlDoc.CreateNode(XmlNodeType.Element, "script", string.Empty);
                        XmlNode keyData = xmlDoc.CreateNode(XmlNodeType.Text, string.Empty, string.Empty);
                        keyData.Value = startupScript;
                        inputInNode.AppendChild(keyData);

                        clientStartup.AppendChild(inputInNode);
                    }
                }

                if (externalScripts.Count > 0)
                {
                    XmlNode clientInclude = xmlDoc.CreateNode(XmlNodeType.Element, "clientInclude", string.Empty);
                    rootNode.AppendChild(clientInclude);
                    for (int i = 0; i < externalScripts.Count; i++)
                    {
                        string externalScript = externalScripts[i] as string;

                        XmlNode inputInNode = xmlDoc.CreateNode(XmlNodeType.Element, "script", string.Empty);
                        XmlNode valueData = xmlDoc.CreateNode(XmlNodeType.CDATA, string.Empty, string.Empty);
                        valueData.Value = externalScript;
                        inputInNode.AppendChild(valueData);

                        clientInclude.AppendChild(inputInNode);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Works only when Page has a public RecoveredErrorWebEvent property whose value is
        /// non-null; otherwise the result is an empty string. It takes the event's _recoveredItems
        /// list, or else a list deserialized from the "__WEBERREVTRACKER" request value, or else a
        /// new empty list. It puts an ErrorTitleInfo built from str at position 0, then serializes
        /// the list with the page's state formatter. Any exception, such as a missing member, also
        /// yields an empty string.
        /// </summary>
        internal static string _GetClientMessage(string str, Control control)
        {
            String result = string.Empty;
            try
            {
                Page page = control.Page;
                PropertyInfo propertyInfo = typeof(Page).GetProperty("RecoveredErrorWebEvent", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                if (propertyInfo != null)
                {
                    object recoveredErrorWebEvent = propertyInfo.GetValue(page, null);
                    if (recoveredErrorWebEvent != null)
                    {
                        PropertyInfo propertyInfo2 = typeof(Page).GetProperty("PageStatePersister", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                        // The persister is read only to reach its state formatter. The same
                        // formatter both deserializes the request value and serializes the result.
                        PageStatePersister pageStatePersister = propertyInfo2.GetValue(page, null) as PageStatePersister;
                        PropertyInfo propertyInfo3 = typeof(PageStatePersister).GetProperty("StateFormatter", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                        IStateFormatter stateFormatter = propertyInfo3.GetValue(pageStatePersister, null) as IStateFormatter;
                        FieldInfo fieldInfo = recoveredErrorWebEvent.GetType().GetField("_recoveredItems", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                        if (fieldInfo != null)
                        {
                            ArrayList myList = fieldInfo.GetValue(recoveredErrorWebEvent) as ArrayList;

                            if (myList == null)
                            {
                                string requestAsString = page.Request["__WEBERREVTRACKER"];
                                if (!string.IsNullOrEmpty(requestAsString))
                                {
                                    myList = stateFormatter.Deserialize(requestAsString) as ArrayList;
                                }
                            }

                            if (myList == null)
                                myList = new ArrayList();

                            // WorkItem is used only to locate the assembly that holds the nested
                            // ErrorTitleInfo type.
                            Type tpe = typeof(WorkItem).Assembly.GetType("System.Web.Util.RecoverableErrorWebEvent+ErrorTitleInfo");
                            myList.Insert(0, tpe.GetMethod("Create", BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { str }));

                            result = stateFormatter.Serialize(myList);
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Invokes the non-public OnBeforeSaveMaintainedState on the page, then reads
        /// _maintainScrollPositionOnPostBackResult as a string. Returns an empty string when the
        /// method is missing or anything throws, and null when the value is not a string.
        /// </summary>
        internal static string _GetClientMessage(Control control)
        {
            string result = string.Empty;
            try
            {
                Page objPage = control.Page;
                MethodInfo methodInfo = typeof(Page).GetMethod("OnBeforeSaveMaintainedState", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                if (methodInfo != null)
                {
                    methodInfo.Invoke(objPage, null);
                    PropertyInfo propertyInfo = typeof(Page).GetProperty("_maintainScrollPositionOnPostBackResult", BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                    result = propertyInfo.GetValue(objPage, null) as string;
                }
            }
            catch
            {
            }
            return result;
        }

        #endregion

	}
}
