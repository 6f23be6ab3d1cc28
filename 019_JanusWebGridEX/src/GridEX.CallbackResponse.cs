/*
 * Builds the XML reply that the grid sends back for a client callback. The grid is pre-rendered
 * and rendered into an in-memory string. The markup, extra HTML and script text each go into a
 * CDATA section under one root element. CSS is added only when it has changed, and a state nonce
 * and validation value are added only on request. UpdateCallbackControls then sees the finished
 * document before it is serialized. Error replies use the same shape with one element holding the
 * exception's stack trace, and the file also declares the grid's static resource names and
 * identity keys.
 */
using System;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Drawing.Design;
using System.Resources;
using System.Xml;
using System.IO;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Security.Cryptography;
using Janus.Web.GridEX.Design;
using Janus.Data;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
namespace Janus.Web.GridEX
{
    public partial class GridEX : DataBoundControl, IGridEXOwner, IJanusXmlLayoutsSupport, IJanusControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler
    {
        /// <summary>
        /// The includeState flag controls whether the state and validation elements appear. The
        /// validation string is first set from bde(state) before rendering, then replaced by
        /// this.a(state, false) after rendering, and only that later value is written.
        /// </summary>
        internal String GetCallbackResponse(string argument, bool includeState)
        {
            string state = string.Empty;
            string validation = string.Empty;
            PreRenderAll();
            if (includeState)
            {
                // A fresh nonce is taken only when state is requested; otherwise state and
                // validation stay empty strings and neither element is emitted.
                state = GetNewEventNonce();
                validation = bde(state);
            }
            // Rendering goes to a StringBuilder instead of the response so the markup can be
            // embedded as text in the XML below.
            StringBuilder html = new StringBuilder();
            StringWriter stringWriter = new StringWriter(html);
            HtmlTextWriter htmlWriter = new HtmlTextWriter(stringWriter);
            RenderControl(htmlWriter);
            if (includeState)
            {
                validation = this.a(state, false);
            }
            Z();
            XmlDocument document = new XmlDocument();
            XmlNode root = document.CreateNode(XmlNodeType.Element, global::a.asl("ᒰᒻᒲᒭᒮᓁ"), global::a.asl(""));
            document.AppendChild(root);
            // The CSS element is written only when IsCallBackCSSDefinitionChanged reports a change
            // for the trimmed text, and that text is then stored in CallBackCSSDefinition.
            string css = ahy.ToString().Trim();
            if (IsCallBackCSSDefinitionChanged(css))
            {
                XmlNode cssNode = document.CreateNode(XmlNodeType.Element, global::a.asl("ᒬᒼᒼ"), global::a.asl(""));
                root.AppendChild(cssNode);
                // CDATA lets the text hold markup characters without escaping. When XmlTextWriter
                // writes the document, text containing "]]>" makes it throw.
                XmlNode cssData = document.CreateNode(XmlNodeType.CDATA, global::a.asl(""), global::a.asl(""));
                cssData.Value = css;
                cssNode.AppendChild(cssData);
                this.CallBackCSSDefinition = css;
            }
            XmlNode htmlNode = document.CreateNode(XmlNodeType.Element, global::a.asl("ᒱᒽᒶᒵ"), global::a.asl(""));
            root.AppendChild(htmlNode);

            XmlNode htmlData = document.CreateNode(XmlNodeType.CDATA, global::a.asl(""), global::a.asl(""));
            htmlData.Value = html.ToString();
            htmlNode.AppendChild(htmlData);

            // This element is always added, even when RegisterExtraHTML returns an empty string,
            // so the reply always carries it.
            XmlNode extraHtmlNode = document.CreateNode(XmlNodeType.Element, global::a.asl("ᒮᒱᒽᒶᒵ"), global::a.asl(""));
            root.AppendChild(extraHtmlNode);   
            XmlNode extraHtmlData = document.CreateNode(XmlNodeType.CDATA, global::a.asl(""), global::a.asl(""));
            extraHtmlData.Value = RegisterExtraHTML();
            extraHtmlNode.AppendChild(extraHtmlData);

            XmlNode scriptNode = document.CreateNode(XmlNodeType.Element, global::a.asl("ᒼᒬᒻᒲᒹᒽ"), global::a.asl(""));
            root.AppendChild(scriptNode);
            XmlNode scriptData = document.CreateNode(XmlNodeType.CDATA, global::a.asl(""), global::a.asl(""));
            scriptData.Value = ahr.ToString();
            scriptNode.AppendChild(scriptData);
            // With state requested, the state element is always written, but the validation
            // element is skipped when its value is null or empty.
            if (includeState)
            {
                XmlNode stateNode = document.CreateNode(XmlNodeType.Element, global::a.asl("ᒼᒽᒪᒽᒮ"), global::a.asl(""));
                root.AppendChild(stateNode);
                XmlNode stateData = document.CreateNode(XmlNodeType.CDATA, global::a.asl(""), global::a.asl(""));
                stateData.Value = state;
                stateNode.AppendChild(stateData);
                if (!string.IsNullOrEmpty(validation))
                {
                    XmlNode validationNode = document.CreateNode(XmlNodeType.Element, global::a.asl("ᒿᒪᒵᒲᒭᒪᒽᒲᒸᒷ"), global::a.asl(""));
                    root.AppendChild(validationNode);
                    XmlNode validationData = document.CreateNode(XmlNodeType.CDATA, global::a.asl(""), global::a.asl(""));
                    validationData.Value = validation;
                    validationNode.AppendChild(validationData);
                }
            }

            // The document is handed over only after all standard elements exist, so anything
            // UpdateCallbackControls appends lands after them and is serialized too.
            this.UpdateCallbackControls(document);
            // No XML declaration node was created, so the serialized text starts directly with the
            // root element.
            StringWriter output = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(output);
            document.WriteTo(xmlWriter);
            return output.ToString();
        }
        /// <summary>
        /// The caller chooses the root element name. Only the exception's stack trace is written,
        /// not its message or type.
        /// </summary>
        string GetErrorXml(Exception exception, string rootName)
        {
            XmlDocument document = new XmlDocument();
            XmlNode root = document.CreateNode(XmlNodeType.Element, rootName, global::a.asl(""));
            document.AppendChild(root);
            XmlNode errorNode = document.CreateNode(XmlNodeType.Element, global::a.asl("ᒮᒻᒻᒸᒻ"), global::a.asl(""));
            root.AppendChild(errorNode);
            XmlNode errorData = document.CreateNode(XmlNodeType.CDATA, global::a.asl(""), global::a.asl(""));
            errorData.Value = exception.StackTrace;
            errorNode.AppendChild(errorData);
            StringWriter output = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(output);
            document.WriteTo(xmlWriter);
            return output.ToString();
        }

        /// <summary>
        /// Passes the same encoded root name that GetCallbackResponse uses for its root element.
        /// </summary>
        String GetErrorXml(Exception exception)
        {
            return this.GetErrorXml(exception, global::a.asl("ᒰᒻᒲᒭᒮᓁ"));
        }

        /// <summary>
        /// The pending layout is applied only after base.OnLoad has run, and only while
        /// IsCurrentLayoutKeyPending is set.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (this.IsCurrentLayoutKeyPending)
            {
                this.SetCurrentLayout();
            }
        }
        /// <summary>
        /// Declared static readonly rather than const, so callers in other assemblies read the
        /// value at run time instead of copying it in at compile time.
        /// </summary>
        public static readonly int emptyCurrentRow = -4;
        /// <summary>
        /// The three resource names are produced by asl when the type is initialized, not stored as
        /// literal text.
        /// </summary>
        internal static readonly string ClientScriptResource1 = global::a.asl("ᓓᓜᒭᓛᓘᓙᒭᓘᓠᓗᒗᓐᓒᓏ");
        internal static readonly string ClientScriptResource2 = global::a.asl("ᒭᓛᓘᓙᒭᓘᓠᓗᒫᓀᒗᓐᓒᓏ");
        internal static readonly string ClientScriptResource3 = global::a.asl("ᒭᒭᒫᓞᓝᓝᓘᓗᒱᓘᓝᒗᓐᓒᓏ");
        #region Fields Of Action Indicators
        /// <summary>
        /// Each key is a distinct object, equal only to itself under reference comparison, so the
        /// 41 keys can never collide with one another.
        /// </summary>
        static readonly object ActionKey1 = new object();
        static readonly object ActionKey2 = new object();
        static readonly object ActionKey3 = new object();
        static readonly object ActionKey4 = new object();
        static readonly object ActionKey5 = new object();
        static readonly object ActionKey6 = new object();
        static readonly object ActionKey7 = new object();
        static readonly object ActionKey8 = new object();
        static readonly object ActionKey9 = new object();
        static readonly object ActionKey10 = new object();
        static readonly object ActionKey11 = new object();
        static readonly object ActionKey12 = new object();
        static readonly object ActionKey13 = new object();
        static readonly object ActionKey14 = new object();
        static readonly object ActionKey15 = new object();
        static readonly object ActionKey16 = new object();
        static readonly object ActionKey17 = new object();
        static readonly object ActionKey18 = new object();
        static readonly object ActionKey19 = new object();
        static readonly object ActionKey20 = new object();
        static readonly object ActionKey21 = new object();
        static readonly object ActionKey22 = new object();
        static readonly object ActionKey23 = new object();
        static readonly object ActionKey24 = new object();
        static readonly object ActionKey25 = new object();
        static readonly object ActionKey26 = new object();
        static readonly object ActionKey27 = new object();
        static readonly object ActionKey28 = new object();
        static readonly object ActionKey29 = new object();
        static readonly object ActionKey30 = new object();
        static readonly object ActionKey31 = new object();
        static readonly object ActionKey32 = new object();
        static readonly object ActionKey33 = new object();
        static readonly object ActionKey34 = new object();
        static readonly object ActionKey35 = new object();
        static readonly object ActionKey36 = new object();
        static readonly object ActionKey37 = new object();
        static readonly object ActionKey38 = new object();
        static readonly object ActionKey39 = new object();
        static readonly object ActionKey40 = new object();
        static readonly object ActionKey41 = new object();
        #endregion

        #region Events
        /// <summary>
        /// The seven event keys follow the same identity-only pattern and are private, so only code
        /// in this class can look anything up by them.
        /// </summary>
        private static readonly object EventKey1 = new object();
        private static readonly object EventKey2 = new object();
        private static readonly object EventKey3 = new object();
        private static readonly object EventKey4 = new object();
        private static readonly object EventKey5 = new object();
        private static readonly object EventKey6 = new object();
        private static readonly object EventKey7 = new object();
        #endregion
    }
}
