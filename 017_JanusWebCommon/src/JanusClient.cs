/*
 * Gives server controls helpers that put stylesheets and script references into a page, check
 * whether the requesting browser can handle CSS and client script, and build resource folder paths
 * and short JavaScript fragments. The Register methods first try to add elements to the page's
 * server-side head and, if there is no head or adding fails, fall back to a block registered
 * through ClientScript, so the markup is still emitted. The browser checks all read the request's
 * HttpBrowserCapabilities, and SupportsUpLevelScripts combines them. The folder path methods use
 * an explicit folder if one is given, otherwise the "path" attribute of the
 * Janus.Web.Framework/ColorScheme configuration section.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;

namespace Janus.Web.Common
{
    public class JanusClient
    {
        /// <summary>
        /// Returns the first HtmlGenericControl directly inside the head whose ID matches id with a
        /// case-sensitive compare, or null; it does not search nested controls.
        /// RegisterCSSDefinition uses it so a repeated call reuses the same style element.
        /// </summary>
        internal static HtmlGenericControl GetHeadChildControl(HtmlHead head, string id)
        {
            for (int i = 0; i < head.Controls.Count; i++)
            {
                Control control = head.Controls[i];
                if ((control is HtmlGenericControl) &&
                    (string.Compare(control.ID, id) == 0))
                {
                    return (control as HtmlGenericControl);
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing when css is null or empty. When id is empty it defaults to "FlatStyle_"
        /// plus the control's UniqueID, so each control gets its own style element unless callers
        /// share an id.
        /// </summary>
        public static void RegisterCSSDefinition(WebControl control,
            string css, string id)
        {
            if (string.IsNullOrEmpty(css))
                return;

            if (string.IsNullOrEmpty(id))
                id = "FlatStyle_" + control.UniqueID;

            // Stays false when the page has no server-side head or when any step inside the try
            // throws, and either case sends the CSS through the script block fallback below.
            bool registered = false;
            if(control.Page.Header != null)
            {
                try
                {
                    HtmlGenericControl head = GetHeadChildControl(
                        control.Page.Header, id);

                    // A second call with the same id reaches this point with the existing element,
                    // and its InnerHtml is replaced rather than a second style tag added.
                    if(head == null)
                    {
                        head = new HtmlGenericControl("style");
                        if (!string.IsNullOrEmpty(id))
                            head.ID = id;
                        head.Attributes["type"] = "text/css";

                        control.Page.Header.Controls.Add(head);
                    }
                    head.InnerHtml = css;
                    registered = true;
                }
                catch { registered = false; }
            }

            // The block is keyed by the control's type and "Header_" plus its ClientID;
            // ClientScript emits only one block per type and key, so later calls for the same
            // control in that request do not add more. The final false means the style markup is
            // emitted as written, without script tags around it.
            if (!registered)
            {
                string styleStr = string.Format(@"
                    <style type='text/css'>
                        {0}
                    </style>",
                    css);

                // register styles as control styles
                control.Page.ClientScript.RegisterClientScriptBlock(
                    control.GetType(), string.Format("Header_{0}",
                    control.ClientID), styleStr, false);
            }
        }

        /// <summary>
        /// Adds at most one stylesheet link per URL: if the head already holds an HtmlLink whose
        /// Href equals url (case-insensitive), the method returns without adding anything.
        /// </summary>
        public static void RegisterColorSchemeFile(WebControl control, string url)
        {
            bool registered = false;
            if (control.Page.Header != null)
            {
                // search in header links
                HtmlLink link;
                foreach (Control item in control.Page.Header.Controls)
                {
                    if (item is HtmlLink)
                    {
                        link = (HtmlLink)item;
                        if (string.Compare(link.Href, url, true) == 0)
                            return;
                    }
                }

                link = new HtmlLink();
                link.Href = url;
                link.Attributes["type"] = "text/css";
                link.Attributes["rel"] = "stylesheet";
                try
                {
                    // If adding to the head throws, registered stays false and the link is emitted
                    // as a script block keyed by "ColorScheme_" plus the control's ClientID.
                    control.Page.Header.Controls.Add(link);
                    registered = true;
                }
                catch { registered = false; }
            }

            if (!registered)
            {
                string styleStr = string.Format(@"
                    <link href='{0}' type='text/css' rel='stylesheet'/>",
                    url);

                // register styles as control styles
                control.Page.ClientScript.RegisterClientScriptBlock(
                    control.GetType(), string.Format("ColorScheme_{0}",
                    control.ClientID), styleStr, false);
            }
        }

        /// <summary>
        /// Writes one script tag per entry, in array order, into a single block; a null or empty
        /// array registers nothing. The key type is typeof(string), so the block is keyed by
        /// identifier alone and two controls that pass the same identifier register it only once
        /// per page.
        /// </summary>
        public static void RegisterScripts(WebControl control, string[] scripts,
            string identifier)
        {
            if (scripts == null || scripts.Length == 0)
                return;

            StringBuilder referenceScript = new StringBuilder();
            for (int i = 0; i < scripts.Length; i++)
            {
                referenceScript.AppendFormat(@"
                    <script type='text/javascript' src='{0}'></script>
                    ", scripts[i]);
            }

            // This overload does not add script tags, so the script elements built above are
            // emitted unchanged.
            control.Page.ClientScript.RegisterClientScriptBlock(
                typeof(string), identifier, referenceScript.ToString());
        }

        /// <summary>
        /// Produces the same block as RegisterScripts, with the empty-array check written as a
        /// guard around the work instead of an early return.
        /// </summary>
        public static void RegisterScriptsEx(WebControl control, string[] scripts,
            string identifier)
        {
            if (scripts != null && scripts.Length > 0)
            {
                StringBuilder referenceScript = new StringBuilder();
                for (int i = 0; i < scripts.Length; i++)
                {
                    referenceScript.AppendFormat(@"
                    <script type='text/javascript' src='{0}'></script>
                    ", scripts[i]);
                }

                control.Page.ClientScript.RegisterClientScriptBlock(
                    typeof(string), identifier, referenceScript.ToString());
            }
        }

        /// <summary>
        /// False at design time, for browsers whose tag writer is Html32TextWriter or a subclass,
        /// and when reading the request throws (for example when the control has no page);
        /// otherwise true.
        /// </summary>
        public static bool SupportsCss(WebControl control)
        {
            try
            {
                if (control.Site != null && control.Site.DesignMode)
                    return false;

                if (typeof(Html32TextWriter).IsAssignableFrom(
                    control.Page.Request.Browser.TagWriter))
                    return false;

                return true;
            }
            catch { return false; }
        }

        public static bool SupportsScripts(WebControl control)
        {
            try
            {
                // Design time and a control with no page both count as no script support.
                if ((control.Site != null && control.Site.DesignMode) ||
                    control.Page == null)
                    return false;

                // Any ECMAScript major version of 1 or more counts as support, so a browser
                // reporting 0.0 is rejected.
                return (control.Page.Request.Browser.EcmaScriptVersion.Major >= 1);
            }
            catch { return false; }
        }

        /// <summary>
        /// True only when SupportsScripts passes and at least one browser check matches. Because
        /// SupportsScripts is false at design time, this is false there even though SupportsIE50
        /// returns true in design mode.
        /// </summary>
        public static bool SupportsUpLevelScripts(WebControl control)
        {
            if (SupportsScripts(control))
            {
                if (SupportsIE50Up(control) ||
                    SupportsMozilla(control) || SupportsSafari(control) ||
                    SupportsOpera(control) || SupportsChrome(control))
                    return true;
            }
            return false;
        }

        public static bool SupportsIE50Up(WebControl control)
        {
            return SupportsIE50(control) || SupportsIE11(control);
        }

        public static bool SupportsIE11(WebControl control)
        {
            if (control.Site != null && control.Site.DesignMode)
                return false;

            try
            {
                HttpBrowserCapabilities browserCaps = control.Page.Request.Browser;
                string userAgent = control.Page.Request.UserAgent;

                // Any browser reported as "IE" passes, whatever its version.
                bool support = (string.Compare(browserCaps.Browser, "IE", true) == 0);
                // When the capabilities report "Unknown", the user agent is upper-cased and
                // searched for "RV:11.0". A null user agent throws here and the catch returns
                // false.
                if(!support && (string.Compare(browserCaps.Browser, "Unknown", true) == 0))
                    support = userAgent.ToUpper().Contains("RV:11.0".ToUpper());

                return support;
            }
            catch
            {
                return false;
            }
        }

        public static bool SupportsIE50(WebControl control)
        {
            // Unlike the other browser checks, design mode returns true here.
            if (control.Site != null && control.Site.DesignMode)
                return true;

            try
            {
                HttpBrowserCapabilities browserCaps = control.Page.Request.Browser;
                if (string.Compare(browserCaps.Browser, "IE", true) == 0)
                    return (browserCaps.MajorVersion >= 5 &&
                        browserCaps.MinorVersion >= 0);
            }
            catch { return false; }
            return false;
        }

        public static bool SupportsIE80(WebControl control)
        {
            if (control.Site != null && control.Site.DesignMode)
                return false;

            try
            {
                HttpBrowserCapabilities browserCaps = control.Page.Request.Browser;
                if (string.Compare(browserCaps.Browser, "IE", true) == 0)
                    return (browserCaps.MajorVersion >= 8 &&
                        browserCaps.MinorVersion >= 0);
            }
            catch
            {
                return false;
            }
            return false;
        }

        public static bool SupportsMozilla(WebControl control)
        {
            if (control.Site != null && control.Site.DesignMode)
                return false;

            try
            {
                HttpBrowserCapabilities browserCaps = control.Page.Request.Browser;
                // Matches a browser named "Mozilla" or "Firefox" (case-insensitive) or one whose
                // list of browser definitions contains "Gecko".
                if (string.Compare(browserCaps.Browser, "Mozilla", true) == 0 ||
                    string.Compare(browserCaps.Browser, "Firefox", true) == 0 ||
                    browserCaps.Browsers.Contains("Gecko"))
                {
                    // Passes with CSS support plus ECMAScript 1.2 or higher in minor version, or
                    // with any ECMAScript major of 3 or more. For example, CSS with ECMAScript 1.5
                    // passes, 1.1 fails, and 3.0 passes even without CSS.
                    return (
                        (browserCaps.SupportsCss &&
                         browserCaps.EcmaScriptVersion.Major >= 1 &&
                         browserCaps.EcmaScriptVersion.Minor >= 2)
                        ||
                        (browserCaps.EcmaScriptVersion.Major >= 3 &&
                        browserCaps.EcmaScriptVersion.Minor >= 0));
                }
            }
            catch { return false; }
            return false;
        }

        public static bool SupportsChrome(WebControl control)
        {
            if (control.Site != null && control.Site.DesignMode)
                return false;

            try
            {
                HttpBrowserCapabilities browserCaps = control.Page.Request.Browser;
                // The match is a case-sensitive substring test on the browser name, so "Chrome"
                // anywhere in it returns true with no version check.
                if (browserCaps.Browser.Contains("Chrome"))
                {
                    return true;
                }
            }
            catch { return false; }
            return false;
        }

        public static bool SupportsOpera(WebControl control)
        {
            if (control.Site != null && control.Site.DesignMode)
                return false;

            try
            {
                HttpBrowserCapabilities browserCaps = control.Page.Request.Browser;
                if (string.Compare(browserCaps.Browser, "Opera", true) == 0)
                {
                    // True only when the version string starts with the character "9", so "9.64"
                    // passes and "10.0" fails.
                    if (browserCaps.Version.IndexOf("9") == 0)
                    {
                        return true;
                    }
                }
            }
            catch { return false; }
            return false;
        }

        public static bool SupportsSafari(WebControl control)
        {
            if (control.Site != null && control.Site.DesignMode)
                return false;

            try
            {
                HttpBrowserCapabilities browserCaps = control.Page.Request.Browser;
                if (string.Compare(browserCaps.Browser, "Safari", true) == 0)
                {
                    // Safari by name passes only when its version string contains "3.1.1"
                    // anywhere.
                    if (browserCaps.Version.IndexOf("3.1.1") >= 0)
                    {
                        return true;
                    }
                }
                else
                {
                    // For browsers not named Safari, a name containing "AppleWebKit", or an
                    // "Unknown" browser with major version 5 or more, is treated as Safari.
                    if (browserCaps.Browser.IndexOf("AppleWebKit") >= 0)
                    {
                        return true;
                    }

                    if (string.Compare(browserCaps.Browser, "Unknown", true) == 0)
                    {
                        if (browserCaps.MajorVersion >= 5 &&
                            browserCaps.MinorVersion >= 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch { return false; }
            return false;
        }

        /// <summary>
        /// Expects a non-null folderPath, since its Length is read first. A non-empty folderPath
        /// gets a trailing slash and, when a control is given, is resolved relative to that
        /// control, e.g. "Themes" becomes "Themes/" before resolving; a resolve failure keeps the
        /// unresolved path.
        /// </summary>
        public static string GetColorSchemeFolderPath(object control,
            HttpContext context, string folderPath)
        {
            string path = null;


            if(folderPath.Length > 0)
            {
                path = folderPath;
                if (path.LastIndexOf("/") != path.Length - 1)
                    path += "/";

                if(control != null)
                {
                    try { path = ((WebControl)control).ResolveClientUrl(path); } 
                    catch {}
                }
            }
            else
            {
                // With an empty folderPath the configured path is used; with no context and the
                // control in design mode, a path is built from the control's assembly name
                // instead, e.g. assembly "A.B" gives "/A_B/ColorScheme/".
                if(context != null)
                {
                    IDictionary section = 
                        (IDictionary)context.GetSection("Janus.Web.Framework/ColorScheme");
                    if(section != null)
                    {
                        path = (string)section["path"];
                    }
                }
                else if (((WebControl)control).Site != null && ((WebControl)control).Site.DesignMode)
                {
                    System.Reflection.AssemblyName currentAssemblyName =
                        control.GetType().Assembly.GetName();

                    string modifiedName = currentAssemblyName.Name.Replace('.', '_');

                    path = string.Format("/{0}/ColorScheme/", modifiedName);
                }

                // A missing section, a missing "path" attribute, or no context outside design mode
                // all leave path null and end in this exception.
                if (path == null)
                    throw new HttpException(
                        control.GetType().FullName + " control could not retrieve resource " +
                        "path since it is not defined in application configuration section " +
                        "for Janus framework which is specified by a " +
                        "\"Janus.Web.Framework/ColorScheme\" path attribute.");

                // A configured path holding "{0}" is formatted with the assembly name (dots turned
                // into underscores) as {0} and "ColorScheme" as {1}, so "/{0}/{1}/" with assembly
                // "A.B" becomes "/A_B/ColorScheme/".
                if(path.IndexOf("{0}") >= 0)
                {
                    // replace namespace with param
                    System.Reflection.AssemblyName currentAssemblyName =
                        control.GetType().Assembly.GetName();

                    string modifiedName = currentAssemblyName.Name.Replace('.', '_');

                    path = string.Format(path, modifiedName, "ColorScheme");
                }
            }
            
            return path;
        }

        /// <summary>
        /// Handles a non-empty folderPath the same way as GetColorSchemeFolderPath, and reads the
        /// same Janus.Web.Framework/ColorScheme configuration section when folderPath is empty,
        /// without the design-mode branch.
        /// </summary>
        public static string GetScriptsFolderPath(object control, 
            HttpContext context, string folderPath)
        {
            string path = null;

            if (folderPath.Length > 0)
            {
                path = folderPath;
                if (path.LastIndexOf("/") != path.Length - 1)
                    path += "/";

                if (control != null)
                {
                    try { path = ((WebControl)control).ResolveClientUrl(path); }
                    catch { }
                }
            }
            else
            {

                if (context != null)
                {
                    IDictionary section =
                        (IDictionary)context.GetSection("Janus.Web.Framework/ColorScheme");
                    if (section != null)
                    {
                        path = (string)section["path"];
                    }
                }
                if (path == null)
                    throw new HttpException(
                        control.GetType().FullName + " control could not retrieve resource " +
                        "path since it is not defined in application configuration section " +
                        "for Janus framework which is specified by a " +
                        "\"Janus.Web.Framework/ColorScheme\" path attribute.");

                if (path.IndexOf("{0}") >= 0)
                {
                    // replace namespace with param
                    System.Reflection.AssemblyName currentAssemblyName =
                        control.GetType().Assembly.GetName();

                    string modifiedName = currentAssemblyName.Name.Replace('.', '_');
                    string modifiedVersion = currentAssemblyName.Version.ToString().
                        Replace('.', '_');

                    path = string.Format(path, modifiedName, modifiedVersion);
                }
                else
                    path = string.Empty;
            }

            return path;
        }

        /// <summary>
        /// Builds comma-separated 'name':'handler' pairs with no enclosing braces, e.g.
        /// "'click':'onClick','load':'onLoad'", in the StateBag's key order. Entries whose value is
        /// null or empty are skipped, and each stored value must be a string for the cast to
        /// succeed.
        /// </summary>
        public static string GetClientEventsArray(StateBag events)
        {
            StringBuilder jsArray = new StringBuilder();
            string eventHandler = string.Empty;

            foreach(string e in events.Keys)
            {
                eventHandler = (string)events[e];
                if (eventHandler != null && eventHandler.Length > 0)
                {
                    // The comma is written only before the second and later pairs, so skipped
                    // entries never leave a stray separator.
                    if (jsArray.Length > 0)
                        jsArray.Append(",");
                    jsArray.AppendFormat("'{0}':'{1}'", e, eventHandler);
                }
            }
            
            return jsArray.ToString();
        }

        /// <summary>
        /// Produces a call expression such as "handler(a,b)" from "handler" and {"a","b"}; a null
        /// or empty argument array gives "handler()". Arguments are joined as given, without
        /// quoting.
        /// </summary>
        public static string GetClientEvent(string eventName, string[] eventArguments)
        {
            if (eventArguments == null)
                eventArguments = new string[0];

            string clientEvent = string.Format("{0}({1})", eventName,
                eventArguments.Length == 0 ? string.Empty :
                string.Join(",", eventArguments));

            return clientEvent;
        }

    }

    /// <summary>
    /// Carries a callback's event name and data; both are set only in the constructor and exposed
    /// read-only, and the data is typed as object although the constructor accepts a string.
    /// </summary>
    public class CustomCallBackEventArgs : EventArgs
    {
        private string _eventName;
        private object _eventData;

        public CustomCallBackEventArgs(string eventName, string eventData)
        {
            _eventName = eventName;
            _eventData = eventData;
        }

        public string EventName
        {
            get { return _eventName; }
        }

        public object EventData
        {
            get { return _eventData; }
        }
    }
}
