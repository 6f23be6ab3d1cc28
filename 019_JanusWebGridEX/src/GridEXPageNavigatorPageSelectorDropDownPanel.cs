/*
 * Renders one table cell holding a dropdown of the page numbers in the current page block, placed
 * between the two halves of a pipe-separated caption and followed by the total page count. The
 * constructor sets the alignment and the panel kind. Render takes block and page values from the
 * parent collection's settings and the owner grid. The layout methods extend the base panel's
 * values with the caption, written only when it differs from the default.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// Provides the functionality that allows to render and handle the pagination mechanism using
    /// the PageSelectorDropDown capabilities.
    /// </summary>
    public class GridEXPageNavigatorPageSelectorDropDownPanel : GridEXPageNavigatorPanel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridEXPageNavigatorPageSelectorDropDownPanel"/> class.
        /// </summary>
        public GridEXPageNavigatorPageSelectorDropDownPanel() : base()
        {
            // "center" differs from the base default "left", so the Align setter keeps it in view
            // state instead of clearing the entry.
            this.Align = "center";
            this.panelValue = PageNavigatorPanel.PageSelectorDropDown;
        }

        /// <summary>
        /// Gets or sets a value containing the text to display in the pages selector option.
        /// </summary>
        [Description("Gets or sets a value containing the text to display in the pages selector option.")]
        [DefaultValue("Page|of")]
        [Localizable(true)]
        public string PagesSelectorText
        {
            get
            {
                string val = (string)this.ViewState["PagesSelectorText"];
                // A null or empty stored caption falls back to the default, so the property never
                // returns an empty string.
                if (!string.IsNullOrEmpty(val))
                    return val;
                return "Page|of";
            }
            set
            {
                // The comparison ignores case, and the default is stored as null, so view state
                // carries the caption only when it was customised.
                if (string.Compare(value, "Page|of", true) == 0)
                    this.ViewState["PagesSelectorText"] = null;
                else
                    this.ViewState["PagesSelectorText"] = value;
            }
        }
        protected override void Render(HtmlTextWriter output, GridEXFormatStyle style)
        {
            this.AddAttributesToRender(output);
            output.RenderBeginTag(HtmlTextWriterTag.Td);

            // Splitting "Page|of" gives "Page", written before the dropdown, and "of", written
            // after it; any further segments are ignored.
            string[] pagerText = this.PagesSelectorText.Split('|');
            output.Write(pagerText[0]);
            output.Write("&nbsp;");
            style.AddAttributesToRender(output);
            output.AddAttribute(HtmlTextWriterAttribute.Align, "absbottom");
            output.AddAttribute(HtmlTextWriterAttribute.Name, string.Format("{0}var1",this.OwnerControl.ClientID));
            int i = this.Index;
            // An Index of -1 calls the client handler without an index argument; otherwise the
            // index tells the script which of several same-kind dropdowns fired.
            if (i == -1)
            {
                output.AddAttribute(HtmlTextWriterAttribute.Onchange, string.Format("javascript:{0}OnPageDropSelect(event,this);", this.OwnerControl.ClientID));
            }
            else
            {
                output.AddAttribute(HtmlTextWriterAttribute.Onchange, string.Format("javascript:{0}OnPageDropSelect(event,this,{1});", this.OwnerControl.ClientID, i));
            }
            output.RenderBeginTag(HtmlTextWriterTag.Select);
            // With PageBlockSize 10, block 1 gives 0..10, and start is then raised to 1; block 2
            // gives 10..20. Both ends are inclusive in the loop below.
            int startValue = (this.PageNavigatorSettings.CurrentPageBlock - 1) * this.PageNavigatorSettings.PageBlockSize;
            int endValue = this.PageNavigatorSettings.CurrentPageBlock * this.PageNavigatorSettings.PageBlockSize;
            if (startValue == 0)
                startValue = 1;
            // The end is clipped to the grid's page count, and no options are written when the
            // count is below the start.
            if (endValue > this.OwnerControl.PageCount)
                endValue = this.OwnerControl.PageCount;
            while(startValue <= endValue)
            {
                output.AddAttribute(HtmlTextWriterAttribute.Value, startValue.ToString());
                // The option equal to CurrentPageIndex is preselected, so that value is compared
                // as a page number in the same range.
                if(startValue == this.PageNavigatorSettings.CurrentPageIndex)
                    output.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
                output.RenderBeginTag(HtmlTextWriterTag.Option);
                output.Write(startValue);
                output.RenderEndTag();

                startValue++;
            }
            output.RenderEndTag();//Select
            output.Write("&nbsp;");
            output.Write(pagerText.Length > 1 ? pagerText[1] : string.Empty);
            output.Write("&nbsp;");
            output.Write(this.OwnerControl.PageCount);
            output.RenderEndTag();//Td
        }

        protected override void SerializePanel(JanusLayoutWriter writer)
        {
            base.SerializePanel(writer);
            // The default caption is left out, and DeserializePanel restores it through the
            // "Page|of" fallback at 108.
            if(string.Compare(this.PagesSelectorText, "Page|of", true) != 0)
            {
                writer.AddValue("PagesSelectorText", this.PagesSelectorText);
            }
        }
        protected override void DeserializePanel(JanusLayoutReader reader)
        {
            base.DeserializePanel(reader);
            this.PagesSelectorText = (string)JanusLayoutReader.GetPropertyValue(reader, "PagesSelectorText", typeof(string), "Page|of");
        }
    }
}
