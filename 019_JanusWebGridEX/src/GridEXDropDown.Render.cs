namespace Janus.Web.GridEX
{
	using System.Drawing;
	using System.Text;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Janus.Web.Common;

	// The drop-down's render and client script of another version, moved whole out of GridEXDropDown.cs: they
	// call a visual style manager, ActiveX and MultiColumnCombo members that are declared nowhere; the drop-down
	// renders through GridEX's own render.
	public partial class GridEXDropDown
	{
		/// <summary>
		/// Inherited
		/// </summary>
		/// <param name="output">The HTML writer to write out to.</param>
		protected override void RenderCommonObjects(System.Web.UI.HtmlTextWriter output)
		{
            if (!base.IsVisualStyleManagerControl() || base.IsMobileDevice())
                return;
            if (this.RowHeaders == InheritableBoolean.True)
                this.RenderRowHeaders(output);
		}
		/// <summary>
		/// Custom Code
		/// </summary>
		protected internal override void RegisterStartupScript()
		{
			StringBuilder oBuilder = new StringBuilder();
            if (this.SupportJsDomProperties())
            {
                this.ScriptBuilder.Append(this.RootTable.api.Instance.ToString());
            }
            else
            {
                oBuilder.Append(this.RootTable.api.Instance.ToString());
            }
			if (!this.SupportJsDomProperties())
			    oBuilder.AppendFormat("var {0}_DDTextBox = document.all({0}_ID); ", this.ClientID);
			if (!this.SendHiddenColumnsToClient || this.Columns.Count == 0)
			{
				if (this.SupportJsDomProperties())
					this.ScriptBuilder.AppendFormat("document.{0}_DDTextBox=document.getElementById(\"{0}\"); ", this.ClientID); 
				else
                    oBuilder.AppendFormat("document.{0}_DDTextBox=document.getElementById(\"{0}\"); ",this.ClientID);
			}
			if (this.SelectedItems == null || this.SelectedItems.Count == 0)
			{
				if (this.SupportJsDomProperties())
					this.ScriptBuilder.AppendFormat("document.{0}_DDTextBox.selectedItems=document.getElementById(\"{0}_SelectedItems\"); ", this.ClientID); 
				else
                    oBuilder.AppendFormat("document.{0}_DDTextBox.selectedItems=document.getElementById(\"{0}_SelectedItems\"); ",this.ClientID);
			}
			if (this.ClientEvents == null || this.ClientEvents.Count == 0)
			{
				if (this.SupportJsDomProperties())
					this.ScriptBuilder.AppendFormat("document.{0}_DDTextBox.events=document.getElementById(\"{0}_Events\"); ", this.ClientID); 
				else
			        oBuilder.AppendFormat("document.{0}_DDTextBox.events=document.getElementById(\"{0}_Events\"); ",this.ClientID);
			}

			if (!this.SupportJsDomProperties())
			{
                if (this.IsActiveX())
				    JanusCommon.RegisterAJAXClientScriptBlockEx(this.GetGridEX().Page,this,typeof(GridEXDropDown),string.Format("{0}_Init",this.ClientID),string.Format("{0}_Initialize",this.ClientID),this.getDefaultBehavior(oBuilder.ToString(),string.Empty));
                else
                {
			        string script =  string.Format("{0}",oBuilder.ToString());
				    this.Page.ClientScript.RegisterStartupScript(this.GetType(),string.Format("{0}_Init",this.ClientID),script);
				}
			}
			if (this.SupportJsDomProperties() && this.IsCompoundDropDown == true && this.combo is Janus.Web.GridEX.EditControls.MultiColumnCombo)
			{
 				this.ScriptBuilder.AppendFormat("document.{0}_DDTextBox.oldCommand=document.{0}_DDTextBox.execCommand; document.{0}_DDTextBox.execCommand=function(strCommandText,isUser,strPar) {{ var strMsg = document.{0}_DDTextBox.get_internalCommandProperty(strCommandText,{1});if(strMsg!=null && strMsg!='') {{return document.{0}_DDTextBox.oldCommand(strMsg,true);}}return document.{0}_DDTextBox.oldCommand(strCommandText,isUser,strPar);}};", this.ClientID, (this.ReplaceValues == true) ? 1 : 0);
				string script = string.Concat("var _txtQuery=", string.Format("{0}", ((Janus.Web.GridEX.EditControls.MultiColumnCombo)this.combo).GetClientObjectName(false)), ";");
				this.ScriptBuilder.Append(script);
			}
		}

		private string Buttonimage()
		{
			string imageUrl = this.DropDownButtonImage;
			if (imageUrl.Length == 0)
				return this.getResourceImageUrl("DropDownButton.gif");
			return imageUrl;
		}
		/// <summary>
		/// Overriden
		/// </summary>
		/// <param name="writer">An <see cref="System.Web.UI.HtmlTextWriter"/> that represents the output stream to render HTML content on the client.</param>
		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			if (this.allowEdit)
			{
				writer.WriteLine();

				if (this.GridEX != null && !this.DesignModeCombo)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_DD",this.ClientID));
					writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility,"hidden");
					writer.AddStyleAttribute(HtmlTextWriterStyle.Display,"none");
					writer.AddStyleAttribute(HtmlTextWriterStyle.Position,"absolute");
					writer.AddStyleAttribute(HtmlTextWriterStyle.Padding,"0px 0px 0px 0px");
					writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex,"101");
					writer.RenderBeginTag(HtmlTextWriterTag.Div);
	                writer.AddStyleAttribute("table-layout", "auto");
					writer.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, "collapse");
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
					writer.AddStyleAttribute("border-spacing", "0px 0px 0px 0px");
					writer.RenderBeginTag(HtmlTextWriterTag.Table);
					writer.RenderBeginTag(HtmlTextWriterTag.Tr);
					writer.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");

					if (this.GridEX.IsVisualStyleManagerControl() == true)
					{
						if (this.GridEX.IsNativeControl() == false)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Class, "ControlTextStyleNativeControl GridEXDropDownButtonStyleNativeControl");
						}
						else
							writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GridEX.SchemeItems[GridEXSchemeItem.DropDownEditor]);
					}
					else
					{
					    writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow,"hidden");
						writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingLeft,Unit.Pixel(1).ToString());
						writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex,"101");
						writer.AddStyleAttribute("border-spacing", "0px 0px 0px 0px");
					}

					writer.RenderBeginTag(HtmlTextWriterTag.Td);
					if (this.AllowTyping)
					{
						if (this.combo != null && this.combo.ReadOnly == true)
						{
							writer.AddStyleAttribute(HtmlTextWriterStyle.Cursor,"default");
							writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "nowrap");
						}
					}
					else
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Cursor,"default");
						writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "nowrap");
					}
					writer.AddStyleAttribute("white-space", "nowrap");
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width,Unit.Percentage(100).ToString());
					if (this.GridEX.RightToLeft)
						writer.AddAttribute(HtmlTextWriterAttribute.Dir, "left");
					writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_DDTextBox",this.ClientID));
					writer.AddAttribute(HtmlTextWriterAttribute.Name, string.Format("{0}_DDTextBox",this.ClientID));
					writer.AddAttribute(HtmlTextWriterAttribute.Type,"text");
					writer.RenderBeginTag(HtmlTextWriterTag.Input);
					writer.RenderEndTag();
					writer.RenderEndTag();
					writer.AddStyleAttribute(HtmlTextWriterStyle.Padding,"0px 0px 0px 0px");
					writer.AddAttribute(HtmlTextWriterAttribute.Nowrap,"nowrap");
					writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(13).ToString());
					writer.AddAttribute(HtmlTextWriterAttribute.Align,"center");
					writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_DDButton",this.ClientID));

					if (this.GridEX.IsVisualStyleManagerControl() == true)
					{
						if (this.GridEX.IsNativeControl() == false)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Class, "ControlEditorStyleNativeControl GridEXDropDownButtonStyleNativeControl");
						}
						else
							writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GridEX.SchemeItems[GridEXSchemeItem.DropDownButton]);
					}
					else
					{
						GridEXFormatStyle newFormatStyle = new GridEXFormatStyle(this.GridEX.EditorsFormatStyle);
						newFormatStyle.SetDefaultButtonAppeareance();
						newFormatStyle.AddAttributesToRender(writer);
					}
					writer.RenderBeginTag(HtmlTextWriterTag.Td);
					
					if (this.GridEX.IE55Support == true)
					{
						writer.AddStyleAttribute("behavior", "url(#default#userData)");
						writer.RenderBeginTag(HtmlTextWriterTag.A);
					}
					
					writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
					writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
					writer.AddAttribute("DesignTimeSrc","true");

					if (this.GridEX.IsVisualStyleManagerControl() == true && this.GridEX.IsNativeControl() == false)
					{
					    writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.getDeviceImageUrl(GridEX.DROPDOWN_BUTTON_IMAGE_KEY));
					}
					else
					{
					    string imageResource = this.GridEX.getImageUrl(this.GridEX.DropDownButtonImage);
						if (string.IsNullOrEmpty(imageResource))
							imageResource = this.GridEX.getResourceImageUrl(GridEX.DROPDOWN_BUTTON_IMAGE_KEY);
						 writer.AddAttribute(HtmlTextWriterAttribute.Src, imageResource);
					}
					writer.RenderBeginTag(HtmlTextWriterTag.Img);
					writer.RenderEndTag();

					if (this.GridEX.IE55Support == true)
					{
						writer.RenderEndTag();
					}
					writer.RenderEndTag();
					writer.RenderEndTag();
					writer.RenderEndTag();
					writer.RenderEndTag();
				}
				base.Render(writer);
			}

		}
	}
}
