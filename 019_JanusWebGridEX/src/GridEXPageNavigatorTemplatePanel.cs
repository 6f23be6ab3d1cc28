using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Web.UI.Design;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{

    /// <summary>
    /// Represents the TemplatePanel in the PageNavigator panel
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    [ControlBuilder(typeof(Janus.Web.GridEX.Design.GridEXTemplateBuilder))]
    public class GridEXPageNavigatorTemplatePanel : GridEXPageNavigatorPanel
    {
        private ITemplate template;
        internal GridEXTemplatePanel templatePanel;

        /// <summary>
        /// Constructor
        /// </summary>
        public GridEXPageNavigatorTemplatePanel() : base()
        {
            this.Align = StringResources.PageNavigatorTemplateAlignCenter;
            this.panelValue = PageNavigatorPanel.Template;
        }

        /// <summary>
        /// Specifies the contents of the Panel.
        /// </summary>
        [TemplateContainer(typeof(GridEXTemplatePanel))]
        [PersistenceMode(PersistenceMode.InnerProperty), Browsable(false), DefaultValue(null)]
        public ITemplate Template
        {
            get { return this.template; }
            set { this.template = value; }
        }

        /// <summary>
        /// Gets the TemplatePanel object that is rendered when GridEX was loaded.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridEXTemplatePanel TemplatePanel
        {
            get { return this.templatePanel; }
        }

        /// <summary>
        /// Serializes this panel using the specified writer.
        /// </summary>
        /// <param name="writer">Writer used to serialize this panel.</param>
        protected override void SerializePanel(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
        {
            base.SerializePanel(writer);
            try
            {
                if (template != null && typeof(TemplateBuilder).IsAssignableFrom(template.GetType()))
                {
                    string templateCode = HttpUtility.HtmlEncode(((TemplateBuilder)template).Text);
                    writer.AddValue(StringResources.GridEXPageNavigatorPanelTemplate, templateCode);
                }
            }
            catch { }
        }

        /// <summary>
        /// Deserializes a GridEXPageNavigatorPanel object which has been serialized using the specified reader.
        /// </summary>
        /// <param name="reader">Reader used to deserialize this panel.</param>		
        protected override void DeserializePanel(Janus.Windows.Common.Layouts.JanusLayoutReader reader)
        {
            base.DeserializePanel(reader);
            try
            {
                string atemplate = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, StringResources.GridEXPageNavigatorPanelTemplate, typeof(string), string.Empty);
                if (atemplate.Length > 0)
                    this.template = this.OwnerControl.CreateTemplate(atemplate, TemplateType.PageNavigatorPanel);
                else
                    this.template = null;
            }
            catch { }
        }

        /// <summary>
        /// Renders the HTML opening &lt;td Tag&gt;, controls contained in this control, and the
        ///  closing &lt;/td Tag&gt; tag to the specified System.Web.UI.HtmlTextWriter object. 
        /// </summary>
        /// <param name="output">Provides access to the output stream that is being rendered on the client.</param>
        /// <param name="style">The resulted rendering style.</param>
        protected override void Render(HtmlTextWriter output, GridEXFormatStyle style)
        {
            base.AddAttributesToRender(output);
            output.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Td);
            if (templatePanel != null)
                templatePanel.RenderControl(output);
            output.RenderEndTag();
        }

    }

    /// <summary>
    /// Represents the ItemCountPanel in the PageNavigator panel
    /// </summary>
    public class GridEXPageNavigatorItemCountPanel : GridEXPageNavigatorPanel
    {        
        /// <summary>
        /// Constructor
        /// </summary>
        public GridEXPageNavigatorItemCountPanel() : base()
        {
            this.panelValue = PageNavigatorPanel.ItemCount;
        }

        [Localizable(true)]
		///<summary>
		/// Gets or sets a value containing the text to display in the items indicator label.
		///</summary>
		///<value>
		/// A <see cref="String"/> representing the text to display in the items indicator label.
		///</value>
        [Description("Gets or sets a value containing the text to display in the items indicator label."), DefaultValue("Items: |of ")]
        public string ItemsText
        {
            get
            {
                string s = (string)ViewState[StringResources.GridEXPageNavigatorPanelItemsText];
	            if(!string.IsNullOrEmpty(s))
                    return s;
                else
                    return StringResources.ItemCountGridEXPageNavigatorPanelItemsText.ToString();
            }
            set
            {
                if (string.Compare(value, StringResources.ItemCountGridEXPageNavigatorPanelItemsText, true) == 0)
                    ViewState[StringResources.GridEXPageNavigatorPanelItemsText] = null;
                else
                    ViewState[StringResources.GridEXPageNavigatorPanelItemsText] = value;
            }
        }

        /// <summary>
        /// Renders the HTML opening &lt;td Tag&gt;, controls contained in this control, and the
        ///  closing &lt;/td Tag&gt; tag to the specified System.Web.UI.HtmlTextWriter object. 
        /// </summary>
        /// <param name="output">Provides access to the output stream that is being rendered on the client.</param>
        /// <param name="style">The resulted rendering style.</param>
        protected override void Render(HtmlTextWriter output, GridEXFormatStyle style)
        {
            base.AddAttributesToRender(output);
            output.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Td);

            string[] arrItemsTextSplit = this.ItemsText.Split('|');

            output.Write(arrItemsTextSplit[0]);
            
            int firstRow = -1;

            if (this.PageNavigatorSettings.RowsCount == 0)
            {
                firstRow = -1;
            }
            else
            {
                firstRow = this.PageNavigatorSettings.GetFirstRowIndex(this.PageNavigatorSettings.CurrentPageIndex - 1);
            }

            int lastRow = this.PageNavigatorSettings.GetLastRowIndex(this.PageNavigatorSettings.CurrentPageIndex - 1);

            output.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, StringResources.HtmlBold);
            output.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);

	        if(firstRow < 0)
			    firstRow = 0;

            output.Write(firstRow.ToString());

            output.Write(StringResources.HtmlSpace);
            output.Write("-");
            output.Write(StringResources.HtmlSpace);            
            output.Write(lastRow.ToString());
            output.RenderEndTag();

            output.Write(StringResources.HtmlSpace);
            output.Write(arrItemsTextSplit.Length > 1 ? arrItemsTextSplit[1] : string.Empty);
            output.Write(StringResources.HtmlSpace);
            
            output.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, StringResources.HtmlBold);
            output.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Span);
            output.Write(this.PageNavigatorSettings.RowsCount);
            output.RenderEndTag();

            output.RenderEndTag();
        }

        /// <summary>
        /// Serializes this panel using the specified writer.
        /// </summary>
        /// <param name="writer">Writer used to serialize this panel.</param>
        protected override void SerializePanel(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
        {
            base.SerializePanel(writer);
            if (string.Compare(this.ItemsText, StringResources.ItemCountGridEXPageNavigatorPanelItemsText, true) != 0)
                writer.AddValue(StringResources.GridEXPageNavigatorPanelItemsText, this.ItemsText);
        }

        /// <summary>
        /// Deserializes a GridEXPageNavigatorPanel object which has been serialized using the specified reader.
        /// </summary>
        /// <param name="reader">Reader used to deserialize this panel.</param>	
        protected override void DeserializePanel(Janus.Windows.Common.Layouts.JanusLayoutReader reader)
        {
            base.DeserializePanel(reader);
            this.ItemsText = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, StringResources.GridEXPageNavigatorPanelItemsText, typeof(string), StringResources.ItemCountGridEXPageNavigatorPanelItemsText);
        }
    }
}
