/*
 * Defines two page-navigator panels and a property-filter builder. The previous-block panel keeps
 * three image names, a link text and a tooltip in ViewState. A value equal to its built-in
 * default, ignoring case, is stored as null, so the getter falls back to that default. The panel
 * renders a cell with an image link only when the navigator's current page block is past the
 * first. Layout serialization writes only values that differ from their defaults, and
 * deserialization restores them through the same setters. The empty panel renders a bare cell, and
 * JNSAB maps two template property names to types that depend on whether it runs in the designer.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Drawing.Design;
using System.ComponentModel;
using Janus.Web.GridEX.Design;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX {
    /// <summary>
    /// Defines a GridEXPageNavigatorPreviousBlockPanel for the GridEX PageNavigator control.
    /// </summary>
    public class GridEXPageNavigatorPreviousBlockPanel : GridEXPageNavigatorPanel {
        /// <summary>
        /// Initializes a new GridEXPageNavigatorPreviousBlockPanel instance class.
        /// </summary>
        public GridEXPageNavigatorPreviousBlockPanel() : base() {
            // Only this panel sets Align; the empty panel below keeps the inherited alignment and
            // only sets its panel kind.
            this.Align = "left";
            this.panelValue = PageNavigatorPanel.PreviousBlock;
        }
        
        /// <summary>
        /// Gets or sets a value containing the image to use in the previous block link.
        /// </summary>
        [Editor(typeof(GridEXImageUrlEditor), typeof(UITypeEditor))]
        [DefaultValue("jsPreviousPageBlockBlue.gif")]
        [Description("Gets or sets a value containing the image to use in the previous block link.")]
        public string PreviousBlockImage {
            get {
                // The cast accepts null, and an empty string counts as unset too, so assigning ""
                // makes the getter return the default name.
                string val = (string)(ViewState["PreviousBlockImage"]);
                if (!String.IsNullOrEmpty(val)) {
                    return val;
                }
                return "jsPreviousPageBlockBlue.gif";
            }

            set {
                // The comparison ignores case, so assigning "JSPREVIOUSPAGEBLOCKBLUE.GIF" stores
                // null and the getter then returns "jsPreviousPageBlockBlue.gif". ViewState
                // therefore never holds a value equal to the default.
                if (string.Compare("jsPreviousPageBlockBlue.gif", value, true) == 0) {
                    ViewState["PreviousBlockImage"] = null;
                }
                else {
                    ViewState["PreviousBlockImage"] = value;
                }
            }
        }

        /// <summary>
        /// The default image name is served as an embedded web resource of the owner control, and
        /// any other value is treated as an application path. For example, "~/img/prev.gif" goes
        /// through TryResolveClientUrl.
        /// </summary>
        private string GetPreviousBlockImageUrl() {
            if (String.Compare(this.PreviousBlockImage, "jsPreviousPageBlockBlue.gif", true) == 0) {
                return this.OwnerControl.GetWebResourceUrl(this.PreviousBlockImage);
            }
            return this.OwnerControl.TryResolveClientUrl(this.PreviousBlockImage);
        }
        
        /// <summary>
        /// Gets or sets a value containing the image to use in the previous block link when the 
        /// mouse is over it.
        /// </summary>
        [Description("Gets or sets a value containing the image to use in the previous block link when the mouse is over it.")]
        [Editor(typeof(GridEXImageUrlEditor), typeof(UITypeEditor))]
        [DefaultValue("jsPreviousPageBlockHot.gif")]
        public string PreviousBlockHotImage {
            get {
                // Same fallback rule as PreviousBlockImage: null or empty in ViewState yields the
                // hot default.
                string val = (string)(ViewState["PreviousBlockHotImage"]);
                if (!String.IsNullOrEmpty(val)) {
                    return val;
                }
                return "jsPreviousPageBlockHot.gif";
            }

            set {
                // Clears the entry for any casing of the default, so the getter returns the exact
                // default spelling.
                if (string.Compare(value, "jsPreviousPageBlockHot.gif", true) == 0) {
                    ViewState["PreviousBlockHotImage"] = null;
                }
                else {
                    ViewState["PreviousBlockHotImage"] = value;
                }
            }
        }

        private string GetPreviousBlockHotImageUrl() {
            // The default hot image comes from the embedded resources, and a custom one is
            // resolved as a client URL.
            if (String.Compare(this.PreviousBlockHotImage, "jsPreviousPageBlockHot.gif", true) == 0) {
                return this.OwnerControl.GetWebResourceUrl(this.PreviousBlockHotImage);
            }
            return this.OwnerControl.TryResolveClientUrl(this.PreviousBlockHotImage);
        }
        
        /// <summary>
        /// Gets or sets a value containing the image to use in the previous block link when the 
        /// mouse is pressed over it.
        /// </summary>
        [Description("Gets or sets a value containing the image to use in the previous block link when the mouse is pressed over it.")]
        [Editor(typeof(GridEXImageUrlEditor), typeof(UITypeEditor))]
        [DefaultValue("jsPreviousPageBlockPressed.gif")]
        public string PreviousBlockPressedImage {
            get {
                // Same fallback rule: null or empty in ViewState yields the pressed default.
                string val = (string)(ViewState["PreviousBlockPressedImage"]);
                if (!String.IsNullOrEmpty(val)) {
                    return val;
                }
                return "jsPreviousPageBlockPressed.gif";
            }

            set {
                if (string.Compare(value, "jsPreviousPageBlockPressed.gif", true) == 0) {
                    ViewState["PreviousBlockPressedImage"] = null;
                }
                else {
                    ViewState["PreviousBlockPressedImage"] = value;
                }
            }
        }

        private string GetPreviousBlockPressedImageUrl() {
            // The default pressed image is an embedded resource, and other names are resolved
            // against the application.
            if (String.Compare("jsPreviousPageBlockPressed.gif", this.PreviousBlockPressedImage, true) == 0) {
                return this.OwnerControl.GetWebResourceUrl(this.PreviousBlockPressedImage);
            }
            return this.OwnerControl.TryResolveClientUrl(this.PreviousBlockPressedImage);
        }
        
        /// <summary>
        /// Gets or sets a value containing the text to use in the previous block link.
        /// </summary>
        [Localizable(true)]
        [DefaultValue("Previous Block")]
        [Description("Gets or sets a value containing the text to use in the previous block link.")]
        public string PreviousBlockText {
            get {
                // The text cannot be blanked with "" because that reads back as "Previous Block".
                // Assigning a single space is stored instead, and Render then writes no text.
                string val = (string)(ViewState["PreviousBlockText"]);
                if (!String.IsNullOrEmpty(val)) {
                    return val;
                }
                return "Previous Block";
            }

            set {
                // Any casing of "Previous Block" is stored as null, so the displayed text keeps
                // the default spelling.
                if (string.Compare("Previous Block", value, true) == 0) {
                    ViewState["PreviousBlockText"] = null;
                }
                else {
                    ViewState["PreviousBlockText"] = value;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets a value containing the tooltip to use in the previous block link.
        /// </summary>
        [Localizable(true)]
        [DefaultValue("Show Previous Block")]
        [Description("Gets or sets a value containing the tooltip to use in the previous block link.")]
        public string PreviousBlockToolTip {
            get {
                // Null or empty falls back to "Show Previous Block", so the link always has a
                // non-empty title.
                string val = (string)(ViewState["PreviousBlockToolTip"]);
                if (!String.IsNullOrEmpty(val)) {
                    return val;
                }
                return "Show Previous Block";
            }

            set {
                // Matching the default tooltip, ignoring case, clears the entry rather than
                // storing a copy of it.
                if (string.Compare("Show Previous Block", value, true) == 0) {
                    ViewState["PreviousBlockToolTip"] = null;
                }
                else {
                    ViewState["PreviousBlockToolTip"] = value;
                }
            }
        }

        /// <summary>
        /// Builds a call to StubFor1 or StubFor0, depending on the flag, passing the element, an
        /// empty string and the three image URLs. For example, active true gives "StubFor1(this,
        /// '', 'a.gif', 'b.gif', 'c.gif');" when the normal, hot and pressed URLs are a.gif, b.gif
        /// and c.gif.
        /// </summary>
        private string GetImageSwapScript(bool active) {
            string jsValue = "StubFor{0}(this, '', '{1}', '{2}', '{3}');";
            return string.Format(jsValue, active ? 1 : 0, this.GetPreviousBlockImageUrl(), this.GetPreviousBlockHotImageUrl(), this.GetPreviousBlockPressedImageUrl());
        }
        /// <summary>
        /// Shorter variant that passes only the pressed image URL. Render wires it to mouseover (1)
        /// and mouseout (0).
        /// </summary>
        private string GetPressedImageScript(bool active) {
            return string.Format("StubFor{0}(this, '{1}');", (active ? 1 : 0), this.GetPreviousBlockPressedImageUrl());
        }
        
        /// <summary>
        /// Renders the navigation bar texts.
        /// </summary>
        /// <param name="output">The HtmlTextWriter output.</param>
        /// <param name="style">The GridEXFormatStyle instance.</param>
        protected override void Render(HtmlTextWriter output, GridEXFormatStyle style) {
            // When CurrentPageBlock is 1 or less, nothing is written at all, not even an empty
            // cell. The panel then takes no column on the first block.
            if (this.PageNavigatorSettings.CurrentPageBlock > 1) {
                // Panel attributes must be added before the Td begins, because HtmlTextWriter
                // attaches pending attributes to the next tag that is opened.
                this.AddAttributesToRender(output);
                output.RenderBeginTag(HtmlTextWriterTag.Td);
                // Rich clients get a clickable link with a pointer cursor and script handlers:
                // mousedown and mouseup call the swap script, mouseover and mouseout call the
                // pressed script. Down-level clients put the event reference in href instead.
                if (!this.OwnerControl.DownLevel) {
                    output.AddStyleAttribute("cursor", "pointer");
                    output.AddAttribute(HtmlTextWriterAttribute.Onclick, this
                        .GetEventReference("PreviousBlockToolTip"));
                    output.AddAttribute("onmousedown", this.GetImageSwapScript(true));
                    output.AddAttribute("onmouseup", this.GetImageSwapScript(false));
                    output.AddAttribute("onmouseover", this.GetPressedImageScript(true));
                    output.AddAttribute("onmouseout", this.GetPressedImageScript(false));
                } else {
                    output.AddAttribute(HtmlTextWriterAttribute.Href, this
                        .GetEventReference("PreviousBlockToolTip"));
                }
                // The title and all attributes added since the Td opened belong to this A tag, so
                // it carries the tooltip and the handlers.
                output.AddAttribute(HtmlTextWriterAttribute.Title, this.PreviousBlockToolTip);
                output.RenderBeginTag(HtmlTextWriterTag.A);
                // These attributes go to the Img tag, which is closed at once so that the image
                // sits inside the link.
                output.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
                output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                output.AddAttribute(HtmlTextWriterAttribute.Src, this.GetPreviousBlockImageUrl());
                output.RenderBeginTag(HtmlTextWriterTag.Img);
                output.RenderEndTag();
                // The text follows the image inside the link unless it is empty or a single space.
                // That lets a single-space value show the image alone.
                if ((this.PreviousBlockText.Length > 0) && (String.Compare(this.PreviousBlockText, " ", true) != 0)) {
                    output.Write(this.PreviousBlockText);
                }
                // Closes the link, writes a separating space inside the cell, then closes the
                // cell.
                output.RenderEndTag();
                output.Write(" ");
                output.RenderEndTag();
            }
        }

        /// <summary>
        /// Serializes the object state only.
        /// </summary>
        /// <param name="writer">The JanusLayoutWriter writer.</param>
        protected override void SerializePanel(JanusLayoutWriter writer) {
            // The base panel state is written first; then each property is added only when it
            // differs from its default. Because the setters never keep a default, each check
            // amounts to whether a custom value was assigned.
            base.SerializePanel(writer);
            if (!String.Equals(this.PreviousBlockHotImage, "jsPreviousPageBlockHot.gif", StringComparison.CurrentCultureIgnoreCase)) {
                writer.AddValue("PreviousBlockHotImage", this.PreviousBlockHotImage);
            }
            if (!String.Equals(this.PreviousBlockImage, "jsPreviousPageBlockBlue.gif", StringComparison.CurrentCultureIgnoreCase)) {
                writer.AddValue("PreviousBlockImage", this.PreviousBlockImage);
            }
            if (!String.Equals(this.PreviousBlockPressedImage, "jsPreviousPageBlockPressed.gif", StringComparison.CurrentCultureIgnoreCase)) {
                writer.AddValue("PreviousBlockPressedImage", this.PreviousBlockPressedImage);
            }
            if (!String.Equals(this.PreviousBlockText, "Previous Block", StringComparison.CurrentCultureIgnoreCase)) {
                writer.AddValue("PreviousBlockText", this.PreviousBlockText);
            }
            if (!String.Equals(this.PreviousBlockToolTip, "Show Previous Block", StringComparison.CurrentCultureIgnoreCase)) {
                writer.AddValue("PreviousBlockToolTip", this.PreviousBlockToolTip);
            }
        }

        /// <summary>
        /// Deserializes the object state only.
        /// </summary>
        /// <param name="reader">The JanusLayoutReader reader.</param>
        protected override void DeserializePanel(JanusLayoutReader reader) {
            base.DeserializePanel(reader);
            // Each read falls back to the default when the key is absent. The value goes through
            // the setter, so a default clears the ViewState entry rather than storing it.
            this.PreviousBlockHotImage = (string)JanusLayoutReader.GetPropertyValue(reader, "PreviousBlockHotImage", typeof(string), "jsPreviousPageBlockHot.gif");
            this.PreviousBlockImage = (string)JanusLayoutReader.GetPropertyValue(reader, "PreviousBlockImage", typeof(string), "jsPreviousPageBlockBlue.gif");
            this.PreviousBlockPressedImage = (string)JanusLayoutReader.GetPropertyValue(reader, "PreviousBlockPressedImage", typeof(string), "jsPreviousPageBlockPressed.gif");
            this.PreviousBlockText = (string)JanusLayoutReader.GetPropertyValue(reader, "PreviousBlockText", typeof(string), "Previous Block");
            this.PreviousBlockToolTip = (string)JanusLayoutReader.GetPropertyValue(reader, "PreviousBlockToolTip", typeof(string), "Show Previous Block");
        }
    }

    /// <summary>
    /// Defines a GridEXPageNavigatorEmptyPanel for the GridEX PageNavigator control.
    /// </summary>
    public class GridEXPageNavigatorEmptyPanel : GridEXPageNavigatorPanel {
        /// <summary>
        /// Initializes a new GridEXPageNavigatorEmptyPanel instance class.
        /// </summary>
        public GridEXPageNavigatorEmptyPanel() : base() {
            // Marks the panel kind as Empty; the panel carries no state of its own beyond the base
            // class.
            this.panelValue = PageNavigatorPanel.Empty;
        }

        /// <summary>
        /// Renders the navigation bar texts.
        /// </summary>
        /// <param name="output">The HtmlTextWriter output.</param>
        /// <param name="style">The GridEXFormatStyle instance.</param>
        protected override void Render(HtmlTextWriter output, GridEXFormatStyle style) {
            // Renders an empty cell with the panel's attributes on every call, unlike the
            // previous-block panel, which depends on the page block.
            this.AddAttributesToRender(output);
            output.RenderBeginTag(HtmlTextWriterTag.Td);
            output.RenderEndTag();
        }
    }
}

namespace Janus.Web.GridEX.Design {

    /// <summary>
    /// Populates the inherited filteredProperties collection that FilteredPropertiesBuilder works
    /// with, keyed by property name.
    /// </summary>
    internal class JNSAB : FilteredPropertiesBuilder {
        public JNSAB() {
        }
        
        /// <summary>
        /// Each name maps to DesignTimeTemplateContent when InDesigner is true and to
        /// GridEXClientSideTemplate otherwise. Both entries are added on every call, so the two
        /// names always get the same branch.
        /// </summary>
        protected override void FillFilteredProperties() {
            if (InDesigner) {
                filteredProperties.Add("PreviousBlockTextTemplate", typeof(DesignTimeTemplateContent));
            }
            else {
                filteredProperties.Add("PreviousBlockTextTemplate", typeof(GridEXClientSideTemplate));
            }

            if (InDesigner) {
                filteredProperties.Add("PreviousBlockToolTipTemplate", typeof(DesignTimeTemplateContent));
            }
            else {
                filteredProperties.Add("PreviousBlockToolTipTemplate", typeof(GridEXClientSideTemplate));
            }
        }
    }
}
