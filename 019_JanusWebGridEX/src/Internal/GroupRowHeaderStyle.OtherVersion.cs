// Group-row style class GroupRowHeaderStyle: the parts written against another version's painting manager (its group-by box
// info, its section's style list and the filter colours of its column and group filters), which this version has
// not. They are left out of the build (named in the project).
using System.Drawing;
using System.Web.UI;

namespace Janus.Web.GridEX.Internal
{
	internal partial class GroupRowHeaderStyle
	{
		public override void AddDesignChildStyleAttributes(HtmlTextWriter output)
		{
			if (!this.mstyle.GlobalizationCalendarAttributesSet)
                this.mstyle.GlobalizationPlan();
            this.mstyle.SaveStyleAttributes(output);
		}

        public void addGroupCaptionStyleAttributes(System.Web.UI.HtmlTextWriter writer)
		{
			writer.AddStyleAttribute("width","100%");
			if(this.paintingManager == null || !this.paintingManager.GroupByBoxInfoVisible)
			{
				writer.AddStyleAttribute("display","none");
			}
			writer.AddStyleAttribute("position","relative");
			writer.AddStyleAttribute("height","14px");
			writer.AddStyleAttribute("left",this.indent.ToString());
		}

		private void addGroupCaptionExpandingStyleAttributesFilterColor(GridEXFormatStyle style)
		{
			if(style.useGroupFilterColorStyle)
			{
				InternalStyleBase parent = this.paintingManager.Section.StyleList.ColumnScrollingCaption;
				if(parent != null && !parent.paintingManager.useGroupFilterColorStyle)
				{
					style.SetStyleAttribute("border-top-color",string.Format("{0},{1},{2}",parent.paintingManager.GroupFilterColor.ToString(),parent.paintingManager.BorderStyle,ColorTranslator.ToHtml(this.mstyle.BackColor)));
				}
			}
		}

		private void addControlStyleFilterColors()
		{
			InternalStyleBase parent = this.paintingManager.Section.StyleList.ColumnScrollingCaption;
			if(this.controlStyle.useGroupFilterColorStyle) 
			{
				if(parent != null && !parent.paintingManager.useGroupFilterColorStyle)
				{					
					this.controlStyle.SetStyleAttribute("border-top-color",string.Format("{0},{1},{2}",parent.paintingManager.GroupFilterColor.ToString(),parent.paintingManager.BorderStyle,ColorTranslator.ToHtml(this.mstyle.BackColor)));
				}
			}
			if(this.controlStyle.useColumnFilterColorStyle) 
			{
				if(parent != null && !parent.paintingManager.useColumnFilterColorStyle)
				{
					this.controlStyle.SetStyleAttribute("border-left-color",string.Format("{0},{1},{2}",parent.paintingManager.ColumnFilterColor.ToString(),parent.paintingManager.BorderStyle,ColorTranslator.ToHtml(this.mstyle.BackColor)));
				}
			}
		}

		private void addGroupCaptionExpandedControlStyleBackColor(GridEXFormatStyle style)
		{
			style.BackColor = (this.paintingManager.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003?this.mstyle.GetOutlookBackColor(GroupRowVisualStyle.Standard):this.mstyle.BackColor); 
		}

		private void registerStyleSheetDefinitionTemplates()
		{
			if(this.paintingManager.TemplatesUsingDefaultStyle)
				return;
		}
	}
}
