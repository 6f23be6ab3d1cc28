using System;
using System.ComponentModel;
using System.Web.UI;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// Provides the panel of the PageNavigator that lets the user choose the page size from a drop-down list.
    /// </summary>
    public class GridEXPageNavigatorPageSizeSelectorDropDownPanel : GridEXPageNavigatorPanel
    {
        public GridEXPageNavigatorPageSizeSelectorDropDownPanel() : base()
        {
            this.Align = "center";
            this.panelValue = PageNavigatorPanel.PageSizeSelectorDropDown;
        }

        /// <summary>
        /// Gets or sets the page sizes offered in the list, separated by commas.
        /// </summary>
        [Description("Gets or sets the page sizes offered in the list, separated by commas.")]
        [DefaultValue("10,20,50,100")]
        public string PageSizes
        {
            get
            {
                string val = (string)this.ViewState["PageSizes"];
                if (!string.IsNullOrEmpty(val))
                    return val;
                return "10,20,50,100";
            }
            set
            {
                if (string.Compare(value, "10,20,50,100", true) == 0)
                    this.ViewState["PageSizes"] = null;
                else
                    this.ViewState["PageSizes"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value containing the text to display before the page size list.
        /// </summary>
        [Description("Gets or sets a value containing the text to display before the page size list.")]
        [DefaultValue("Page size")]
        [Localizable(true)]
        public string PageSizeSelectorText
        {
            get
            {
                string val = (string)this.ViewState["PageSizeSelectorText"];
                if (!string.IsNullOrEmpty(val))
                    return val;
                return "Page size";
            }
            set
            {
                if (string.Compare(value, "Page size", true) == 0)
                    this.ViewState["PageSizeSelectorText"] = null;
                else
                    this.ViewState["PageSizeSelectorText"] = value;
            }
        }

        protected override void Render(HtmlTextWriter output, GridEXFormatStyle style)
        {
            this.AddAttributesToRender(output);
            output.RenderBeginTag(HtmlTextWriterTag.Td);
            output.Write(this.PageSizeSelectorText);
            output.Write("&nbsp;");
            style.AddAttributesToRender(output);
            output.AddAttribute(HtmlTextWriterAttribute.Name, this.OwnerControl.ClientID + "_pageSizes");
            output.AddAttribute(HtmlTextWriterAttribute.Onchange, this.GetEventReference(global::a.asl("ᒬᓑᓊᓗᓐᓎᒹᓊᓐᓎᒼᓒᓣᓎ")));
            output.RenderBeginTag(HtmlTextWriterTag.Select);
            foreach (string size in this.PageSizes.Split(','))
            {
                output.AddAttribute(HtmlTextWriterAttribute.Value, size.Trim());
                if (size.Trim() == this.PageNavigatorSettings.PageSize.ToString())
                    output.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
                output.RenderBeginTag(HtmlTextWriterTag.Option);
                output.Write(size.Trim());
                output.RenderEndTag();
            }
            output.RenderEndTag();//Select
            output.RenderEndTag();//Td
        }

        protected override void SerializePanel(JanusLayoutWriter writer)
        {
            base.SerializePanel(writer);
            if (string.Compare(this.PageSizes, "10,20,50,100", true) != 0)
                writer.AddValue("PageSizes", this.PageSizes);
            if (string.Compare(this.PageSizeSelectorText, "Page size", true) != 0)
                writer.AddValue("PageSizeSelectorText", this.PageSizeSelectorText);
        }

        protected override void DeserializePanel(JanusLayoutReader reader)
        {
            base.DeserializePanel(reader);
            this.PageSizes = (string)JanusLayoutReader.GetPropertyValue(reader, "PageSizes", typeof(string), "10,20,50,100");
            this.PageSizeSelectorText = (string)JanusLayoutReader.GetPropertyValue(reader, "PageSizeSelectorText", typeof(string), "Page size");
        }
    }
}
