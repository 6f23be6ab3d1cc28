/*
 * Builds the CSS rules and inline styles for a grid's group row header. It works from three format
 * styles: the group row style kept in mstyle, the junction style kept in controlStyle, and the
 * indent style kept in headerStyle, plus an indent width. RegisterStyleSheetDefinition derives up
 * to nine rules from them and appends each to a shared StringBuilder. It stores each generated
 * class name in a field that a read-only property returns, so those properties stay empty until it
 * has run. The add*StyleAttributes methods write inline style attributes to an HtmlTextWriter
 * while rendering. Several private helpers change controlStyle and headerStyle in place, and those
 * objects are the caller's.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

using Janus.Web.GridEX;

namespace Janus.Web.GridEX.Internal
{
	internal partial class GroupRowHeaderStyle:InternalStyleBase
	{
		private System.Drawing.Color bufbackColor = System.Drawing.Color.Empty;

		/// <summary>
		/// Indent width
		/// </summary>
		internal System.Web.UI.WebControls.Unit indent = System.Web.UI.WebControls.Unit.Empty;

		/// <summary>
		/// Class-name fields filled by RegisterStyleSheetDefinition and read through the properties
		/// below. They stay string.Empty if the method returns early or skips their block.
		/// </summary>
		private string classNameGroupBox = string.Empty;
		private string classNameCaption = string.Empty;
		private string classNameHeaderIndent = string.Empty;
		private string classNameExpandShowTree = string.Empty;
		private string classNameNormalColumn = string.Empty;
		private string classAltNameJunction = string.Empty;
		private string classAltNameExpandandShowTree = string.Empty;
		private string classAltNameNormalColumn = string.Empty;

		/// <summary>
		/// Junction style. addControlStyle changes this object in place before the expanded-control
		/// rule is built from it.
		/// </summary>
		internal GridEXFormatStyle controlStyle;
		/// <summary>
		/// Indent style. addGroupCaptionIndentStyleAttributes changes this object in place.
		/// </summary>
		internal GridEXFormatStyle headerStyle;

		/// <summary>
		/// Chains to the full constructor with onlySeparator set to false.
		/// </summary>
		public GroupRowHeaderStyle(Unit indent,GridEXFormatStyle formatstyle,GridEXFormatStyle junctionFormatStyle,GridEXFormatStyle indentFormatStyle) : this (indent,formatstyle,junctionFormatStyle,indentFormatStyle,false)
		{}

		/// <summary>
		/// Stores the style objects by reference, since GridEXFormatStyle is a reference type.
		/// Later in-place edits to controlStyle and headerStyle are therefore seen by whoever
		/// passed them in.
		/// </summary>
		public GroupRowHeaderStyle(Unit indent,GridEXFormatStyle formatstyle,GridEXFormatStyle junctionFormatStyle,GridEXFormatStyle indentFormatStyle,bool onlySeparator)
		{
			this.indent = indent;
			this.mstyletype = StyleType.GroupRowHeader;
			this.mstyle = formatstyle;
			this.controlStyle = junctionFormatStyle;
			this.headerStyle = indentFormatStyle;
		}
		
		/// <summary>
		/// GroupRow Style Class Name.
		/// </summary>
		public string ClassNameGroupRow
		{
			// Returns the name built in the GroupRow block of RegisterStyleSheetDefinition.
			get
			{
				return this.classNameGroupBox;
			}
		}

		/// <summary>
		/// Alternate GroupRow Style Class Name.
		/// </summary>
		public string ClassAltNameExpandandShowTree
		{
			// Returns the name of the rule built from addGroupCaptionExpandedControlStyle under
			// the ClassNameGroupRowCollapsed suffix.
			get
			{
				return this.classAltNameExpandandShowTree;
			}
		}

		/// <summary>
		/// Expand/Collapse control Style Class Name.
		/// </summary>
		public string ClassNameControl
		{
			// Returns either the generated expanded-control name or controlStyle.CssClass when
			// controlStyle is empty.
			get
			{
				return this.classNameExpandShowTree;
			}
		}

		/// <summary>
		/// Alternate Expand/Collapse control Style Class Name.
		/// </summary>
		public string ClassAltNameJunction
		{
			get
			{
				return this.classAltNameJunction;
			}
		}

		/// <summary>
		/// HeaderIndent Style Class Name.
		/// </summary>
		public string ClassNameHeaderIndent
		{
			// Returns either the generated name or headerStyle.CssClass when headerStyle is empty.
			get
			{
				return this.classNameHeaderIndent;
			}
		}

		/// <summary>
		/// AltHeaderIndent Style Class Name.
		/// </summary>
		public string ClassAltNameHeaderIndent
		{
			get
			{
				// Returns the field filled in the HeaderIndentAlt block. It only gets a value when
				// headerStyle is not empty.
				return this.classAltNameNormalColumn;
			}
		}

		/// <summary>
		/// Normal Text Column Style Class Name.
		/// </summary>
		public string ClassNameNormalColumn
		{
			get
			{
				// Returns the name of the AltTextStyle rule built in RegisterStyleSheetDefinition.
				return this.classNameNormalColumn;
			}
		}

		/// <summary>
		/// GroupCaption Text Style Class Name.
		/// </summary>
		public string ClassNameGroupText
		{
			get
			{
				// Returns the name of the GroupCaptionStyle rule.
				return this.classNameCaption;
			}
		}

		/// <summary>
		/// AltCaption Style Class Name.
		/// </summary>
		public string ClassAltNameColumn
		{
			get
			{
				// Returns the name of the AltCaptionStyle rule, the one registered under the
				// ClassNameControl suffix.
				return this.classNameControl;
			}
		}

		private string classNameControl = string.Empty;

		/// <summary>
		/// At design time, renders the group row style's own attributes and none of the derived
		/// rules.
		/// </summary>
		public override void AddDesignChildStyleAttributes(HtmlTextWriter output)
		{
			this.mstyle.AddAttributesToRender(output);
		}

        /// <summary>
        /// Applies the indent adjustments to headerStyle first, then renders it. Because
        /// headerStyle is changed in place, this and RegisterStyleSheetDefinition both write the
        /// same values into the same object.
        /// </summary>
        public void addGroupCaptionImgStyleAttributes(System.Web.UI.HtmlTextWriter writer)
		{
			this.addGroupCaptionIndentStyleAttributes();
			this.headerStyle.AddAttributesToRender(writer);
		}


        /// <summary>
        /// Inline style for an absolutely positioned box as wide as the indent. The background
        /// comes from the group row back color. Top and left borders are ControlDark and right and
        /// bottom borders are GrayText, giving a raised look.
        /// </summary>
        public void addAltImgStyleAttributes(System.Web.UI.HtmlTextWriter writer)
		{
			writer.AddStyleAttribute("position","absolute");
			writer.AddStyleAttribute("width",this.indent.ToString());
			writer.AddStyleAttribute("color","transparent");
			writer.AddStyleAttribute("background-color",ColorTranslator.ToHtml(this.mstyle.BackColor));
			writer.AddStyleAttribute("border-left-color",ColorTranslator.ToHtml(Color.FromName("ControlDark")));
			writer.AddStyleAttribute("border-top-color",ColorTranslator.ToHtml(Color.FromName("ControlDark")));
			writer.AddStyleAttribute("border-right-color",ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText));
			writer.AddStyleAttribute("border-bottom-color",ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText));
		}

        /// <summary>
        /// Writes the same declarations as addCaptionStyleAttributes in a different order. The
        /// element is hidden, has zero width and sits 100px left of its container.
        /// </summary>
        public void addAltTextStyleAttributes(System.Web.UI.HtmlTextWriter writer)
		{
			writer.AddStyleAttribute("background-color","transparent");
			writer.AddStyleAttribute("display","none");
			writer.AddStyleAttribute("height","14px");
			writer.AddStyleAttribute("left",(- 100).ToString()+"px");
			writer.AddStyleAttribute("top","0px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow,"hidden");
			writer.AddStyleAttribute("padding","0px 2px 0px 2px");
			writer.AddStyleAttribute("position","absolute");
			writer.AddStyleAttribute("width","0px");
		}

        /// <summary>
        /// Hidden, zero-width, absolutely positioned caption placeholder offset to -100px, with a
        /// transparent background.
        /// </summary>
        public void addCaptionStyleAttributes(System.Web.UI.HtmlTextWriter writer)
		{
			writer.AddStyleAttribute("background-color","transparent");
			writer.AddStyleAttribute("display","none");
			writer.AddStyleAttribute("height","14px");
			writer.AddStyleAttribute("left",(- 100).ToString()+"px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow,"hidden");
			writer.AddStyleAttribute("padding","0px 2px 0px 2px");
			writer.AddStyleAttribute("position","absolute");
			writer.AddStyleAttribute("top","0px");
			writer.AddStyleAttribute("width","0px");
		}

        /// <summary>
        /// Hidden indent placeholder at the container's top-left corner, as wide as the indent.
        /// </summary>
        public void addIndentStyleAttributes(System.Web.UI.HtmlTextWriter writer)
		{
			writer.AddStyleAttribute("display","none");
			writer.AddStyleAttribute("padding","0px 2px 0px 2px");
			writer.AddStyleAttribute("height","14px");
			writer.AddStyleAttribute("left","0px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow,"hidden");
			writer.AddStyleAttribute("position","absolute");
			writer.AddStyleAttribute("top","0px");
			writer.AddStyleAttribute("width",this.indent.ToString());
		}

		/// <summary>
		/// Adjusts border and background declarations on a style according to its Appearance. The
		/// sunken and raised variants set border-top-color from BorderLeftColorString and
		/// border-left-color from BorderTopColorString. The Outlook2003 check only matters in the
		/// default branch when setbackcolor is false.
		/// </summary>
		private void applyOutlook2003Style(GridEXFormatStyle style,bool setbackcolor)
		{
			bool useOutlook2003 = (this.Table.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003);
			switch(style.Appearance)
			{
				// Sunken and Raised share this branch and show all four borders as solid.
				case Appearance.Sunken:
				case Appearance.Raised:
					style.SetStyleAttribute("border-top-color",style.BorderLeftColorString);
					style.SetStyleAttribute("border-left-color",style.BorderTopColorString);
					style.SetStyleAttribute("border-style","solid");
					break;
				// Only the top and left borders are solid. The background is left untouched.
				case Appearance.SunkenLight:
					style.SetStyleAttribute("border-top-color",style.BorderLeftColorString);
					style.SetStyleAttribute("border-style","solid none none solid");
					break;
				case Appearance.RaisedLight:
					style.SetStyleAttribute("border-left-color",style.BorderTopColorString);
					style.SetStyleAttribute("border-top-color",style.BorderLeftColorString);
					// Only the expanding-row caller passes true, so the Outlook back color is
					// forced there.
					if(setbackcolor)
					{
						style.SetStyleAttribute("background-color",style.OutlookBackColorString);
					}
					style.SetStyleAttribute("border-style","solid");
					break;
				// Flat or other appearances keep only a top border. With setbackcolor false and an
				// empty BackColor, no background declaration is written.
				default:
					if(setbackcolor)
					{
						style.SetStyleAttribute("background-color",style.OutlookBackColorString);
					}
					else if (!style.BackColor.IsEmpty)
					{
						if (useOutlook2003)
						{
							style.SetStyleAttribute("background-color",style.OutlookBackColorString);
						}
						else
						{
							style.SetStyleAttribute("background-color",ColorTranslator.ToHtml(style.BackColor));
						}
					}
					style.SetStyleAttribute("border-style","solid none none none");
					break;
			}
		}

		/// <summary>
		/// Prepares the GroupRow rule. Height comes from the group row style and width is one pixel
		/// under the indent. For example, a 20px indent gives 19px, and an indent of 0 or less
		/// gives 0px. An empty vertical alignment defaults to top.
		/// </summary>
		private void addGroupCaptionExpandingStyleAttributes(GridEXFormatStyle style)
		{
			style.Height = this.mstyle.Height;

			if(GridEXHelper.toPixels(this.indent)>0)
			{
				style.Width = System.Web.UI.WebControls.Unit.Pixel(GridEXHelper.toPixels(this.indent)-1);
			}
			else
			{
				style.Width = System.Web.UI.WebControls.Unit.Pixel(0);
			}
			if(style.VerticalAlign == "")
				style.VerticalAlign = "top";

			// Custom appearance keeps the author's declarations untouched. Every other appearance
			// gets the Outlook back color forced on.
			if(style.Appearance != Appearance.Custom)
			{
				this.applyOutlook2003Style(style,true);
			}
		}

		/// <summary>
		/// Border styles for the expander box. CSS reads four values as top, right, bottom and
		/// left, so "outset inset inset outset" raises the top and left edges and sinks the right
		/// and bottom. The default raises all edges except the right.
		/// </summary>
		private void addGroupCaptionExpandingControlStyle(GridEXFormatStyle style)
		{			
			switch(style.Appearance)
			{
				case Appearance.Sunken:
					style.SetStyleAttribute("background-color",ColorTranslator.ToHtml(SystemColors.Window));
					style.SetStyleAttribute("border-left-color",ColorTranslator.ToHtml(SystemColors.ControlDarkDark));
					style.SetStyleAttribute("border-top-color",ColorTranslator.ToHtml(SystemColors.ControlDarkDark));
					style.SetStyleAttribute("border-style","outset inset inset outset");
					break;
				case Appearance.SunkenLight:
					style.SetStyleAttribute("border-left-color",ColorTranslator.ToHtml(SystemColors.GrayText));
					style.SetStyleAttribute("border-style","outset inset inset outset");
					break;
				case Appearance.Raised:
					style.SetStyleAttribute("background-color",ColorTranslator.ToHtml(SystemColors.GrayText));
					style.SetStyleAttribute("border-style","outset inset inset outset");
					break;
				case Appearance.RaisedLight:
					style.SetStyleAttribute("border-style","outset inset inset outset");
					break;
				default:
					style.SetStyleAttribute("border-style","outset inset outset outset");
					break;
			}			
		}

		/// <summary>
		/// Fixed 12x12 box with 2px padding, used for the collapsed group row rule. Each border
		/// color keeps the value copied from the group row style. An empty one falls back to
		/// ControlDark on the top and left, or to GrayText on the right and bottom.
		/// </summary>
		private void addGroupCaptionExpandedControlStyle(GridEXFormatStyle style)
		{
			style.BackColor = this.mstyle.BackColor;
			style.Width = System.Web.UI.WebControls.Unit.Pixel(12);
			style.Height = System.Web.UI.WebControls.Unit.Pixel(12);
			style.Padding = "2px 2px 2px 2px";
			style.SetStyleAttribute("border-style","none");
			if(style.BorderTopColor.IsEmpty == true)
			{
				style.SetStyleAttribute("border-top-color",ColorTranslator.ToHtml(Color.FromName("ControlDark")));
			}
			else
			{
				style.SetStyleAttribute("border-top-color",ColorTranslator.ToHtml(style.BorderTopColor));
			}
			if(style.BorderLeftColor.IsEmpty == true)
			{
				style.SetStyleAttribute("border-left-color",ColorTranslator.ToHtml(Color.FromName("ControlDark")));
			}
			else
			{
				style.SetStyleAttribute("border-left-color",ColorTranslator.ToHtml(style.BorderLeftColor));
			}
			if(style.BorderRightColor.IsEmpty == true)
			{
				style.SetStyleAttribute("border-right-color",ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText));
			}
			else
			{
				style.SetStyleAttribute("border-right-color",ColorTranslator.ToHtml(style.BorderRightColor));
			}
			if(style.BorderBottomColor.IsEmpty == true)
			{
				style.SetStyleAttribute("border-bottom-color",ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText));
			}
			else
			{
				style.SetStyleAttribute("border-bottom-color",ColorTranslator.ToHtml(style.BorderBottomColor));
			}
		}

		/// <summary>
		/// Changes controlStyle in place for the expanded-control rule. The width follows the same
		/// indent-minus-one rule as the group row. An empty vertical alignment inherits the group
		/// row's alignment.
		/// </summary>
		private void addControlStyle()
		{			
			this.controlStyle.Cursor = "left";
			this.controlStyle.Height = this.mstyle.Height;

			if(GridEXHelper.toPixels(this.indent)>0)
			{
				this.controlStyle.Width = System.Web.UI.WebControls.Unit.Pixel(GridEXHelper.toPixels(this.indent)-1);
			}
			else
			{
				this.controlStyle.Width = System.Web.UI.WebControls.Unit.Pixel(0);
			}
			if(this.controlStyle.VerticalAlign == "")
				this.controlStyle.VerticalAlign = this.mstyle.VerticalAlign;

			if(this.controlStyle.Appearance != Appearance.Custom)
			{
				// In Outlook2003 mode the junction cell takes the group row's bottom border color
				// before the appearance borders are applied. With setbackcolor false,
				// applyOutlook2003Style only writes a background if controlStyle already has a
				// BackColor.
				if (this.Table.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
				{
					this.controlStyle.BorderBottomColor = this.mstyle.BorderBottomColor;
				}
				this.applyOutlook2003Style(this.controlStyle,false);
			}
			// The border-left and border-top shorthands fall back to the group row's values only
			// when the junction style has none of its own.
			if (this.controlStyle.BorderLeft.Length==0 && this.mstyle.BorderLeft.Length > 0)
				controlStyle.SetStyleAttribute("border-left",mstyle.BorderLeft);

			if (this.controlStyle.BorderTop.Length==0 && this.mstyle.BorderTop.Length > 0)
				controlStyle.SetStyleAttribute("border-top",mstyle.BorderTop);
		}

        /// <summary>
        /// Renders the alternate indent column style inline. It builds a fresh style each call, so
        /// nothing shared is changed.
        /// </summary>
        public void addColumnStyleAttributes(System.Web.UI.HtmlTextWriter writer)
		{
			GridEXFormatStyle style = new GridEXFormatStyle();
			this.addGroupCaptionAltColumnStyleAttributes(style);
			style.AddAttributesToRender(writer);
		}
		/// <summary>
		/// Copies the junction's appearance onto a fresh style and gives it the expander borders.
		/// With a Custom appearance only the cursor is set.
		/// </summary>
		private void addGroupCaptionHeaderIndentStyleAttributes(GridEXFormatStyle style)
		{
			style.Cursor = "left";
			if(this.controlStyle.Appearance != Appearance.Custom)
			{
				style.Appearance = this.controlStyle.Appearance;
				this.addGroupCaptionExpandingControlStyle(style);
			}
		}
		private void addGroupCaptionAltColumnStyleAttributes(GridEXFormatStyle style)
		{
			// Width is only set when the table has no preview row. Otherwise the rule carries no
			// width.
			if(!this.Table.PreviewRow)
			{
				if(GridEXHelper.toPixels(this.indent)>0)
				{
					style.Width = System.Web.UI.WebControls.Unit.Pixel(GridEXHelper.toPixels(this.indent)-1);
				}
				else
				{
					style.Width = System.Web.UI.WebControls.Unit.Pixel(0);
				}
			}
			style.Cursor = "left";
			// The borders follow headerStyle's appearance, not the appearance of the style being
			// filled.
			if(this.headerStyle.Appearance != Appearance.Custom)
			{
				switch(this.headerStyle.Appearance)
				{
					case Appearance.SunkenLight:
					case Appearance.Raised:
					case Appearance.RaisedLight:
						// Top and bottom solid, left and right hidden.
						style.SetStyleAttribute("border-style","solid none solid none");
						break;
					case Appearance.Sunken:
						style.SetStyleAttribute("border-left-color",ColorTranslator.ToHtml(SystemColors.Window));
						style.SetStyleAttribute("border-top-color",ColorTranslator.ToHtml(SystemColors.ControlDarkDark));
						style.SetStyleAttribute("border-style","solid none solid none");
						break;
					default:
						// Only a bottom border for flat or other appearances.
						style.SetStyleAttribute("border-style","none none solid none");
						break;
				}
			}
		}
		/// <summary>
		/// Changes headerStyle in place. Height becomes 100% and width the full indent, with no
		/// minus-one adjustment. Each non-Custom appearance copies the right border color onto the
		/// left and adds 2px padding.
		/// </summary>
		private void addGroupCaptionIndentStyleAttributes()
		{
			this.headerStyle.Cursor = "left";
			this.headerStyle.Height = System.Web.UI.WebControls.Unit.Percentage(100);
			this.headerStyle.Width = this.indent;
			if(this.headerStyle.Appearance != Appearance.Custom)
			{
				switch(this.headerStyle.Appearance)
				{
					case Appearance.Sunken:
					case Appearance.Raised:
					case Appearance.RaisedLight:
						// Sunken, Raised and RaisedLight also take the top border color from the
						// left color string.
						this.headerStyle.SetStyleAttribute("border-top-color",this.headerStyle.BorderLeftColorString);
						this.headerStyle.SetStyleAttribute("border-left-color",this.headerStyle.BorderRightColorString);
						this.headerStyle.Padding = "2px 2px 2px 2px";
						break;
					case Appearance.SunkenLight:
						this.headerStyle.SetStyleAttribute("border-top-color",this.headerStyle.BorderLeftColorString);
						this.headerStyle.SetStyleAttribute("border-left-color",this.headerStyle.BorderRightColorString);
						this.headerStyle.Padding = "2px 2px 2px 2px";
						break;
					default:
						this.headerStyle.SetStyleAttribute("border-left-color",this.headerStyle.BorderRightColorString);
						this.headerStyle.Padding = "2px 2px 2px 2px";
						break;
				}
			}
		}

		/// <summary>
		/// Appends the group row header's CSS rules to styledefinition and records their class
		/// names. Each rule name is GridEXHelper.fixKeyName applied to ClassNamePrefix plus a
		/// suffix. The name and the declaration text are passed as the two arguments of
		/// StyleFormatDefinition. One scratch builder is cleared before each block and reused.
		/// </summary>
		public override void RegisterStyleSheetDefinition(System.Text.StringBuilder styledefinition)
		{
            GridEXFormatStyle firstStyle = null;
            System.Text.StringBuilder styledefinitioncsstext = new System.Text.StringBuilder();

			// A group row style given as a CSS class adds no rules and leaves every class-name
			// field unchanged.
			if(this.mstyle.IsCssClass)
				return;
			 // HeaderIndent
			if(!this.headerStyle.IsEmpty)
			{
				// Mutating headerStyle here must come before reading CsStyleSheet so the rule
				// includes the indent width and border adjustments.
				this.addGroupCaptionIndentStyleAttributes();		    
			
				styledefinitioncsstext.Remove(0,styledefinitioncsstext.Length);
				styledefinitioncsstext.Append(this.headerStyle.CsStyleSheet);
				this.classNameHeaderIndent = GridEXHelper.fixKeyName(this.ClassNamePrefix + Janus.Web.GridEX.Internal.ClassSuffixes.ClassNameHeaderIndent);
				styledefinition.AppendFormat(GroupRowHeaderStyle.StyleFormatDefinition,this.classNameHeaderIndent,styledefinitioncsstext.ToString());	
			}
			else
			{
					// With no indent style, the indent cell uses headerStyle's own CssClass and no
					// rule is written.
					this.classNameHeaderIndent = this.headerStyle.CssClass;
			}
			// HeaderIndentAlt
			if(!this.headerStyle.IsEmpty)
			{
				styledefinitioncsstext.Remove(0,styledefinitioncsstext.Length);
				firstStyle = new GridEXFormatStyle();
				this.addGroupCaptionAltColumnStyleAttributes(firstStyle);
				styledefinitioncsstext.Append(firstStyle.CsStyleSheet);
				this.classAltNameNormalColumn = GridEXHelper.fixKeyName(this.ClassNamePrefix + Janus.Web.GridEX.Internal.ClassSuffixes.ClassNameNormalColumnExpanded);
				styledefinition.AppendFormat(GroupRowHeaderStyle.StyleFormatDefinition,this.classAltNameNormalColumn ,styledefinitioncsstext.ToString());	
			}
			// GroupRow style: borders, border colors, vertical alignment and appearance of the group row
			firstStyle = new GridEXFormatStyle();
			// Copies only the non-empty border shorthands and colors, so unset sides inherit from
			// the page rather than from defaults.
			if(this.mstyle.BorderLeft.Length>0)
				firstStyle.SetStyleAttribute("border-left",this.mstyle.BorderLeft);
			if(this.mstyle.BorderBottom.Length > 0)
				firstStyle.SetStyleAttribute("border-Bottom",this.mstyle.BorderBottom);
			if(this.mstyle.BorderTop.Length > 0)
				firstStyle.SetStyleAttribute("border-Top",this.mstyle.BorderTop);
            Color tmpColor = this.mstyle.BorderTopColor;
            if (!tmpColor.IsEmpty)
                firstStyle.BorderTopColor = this.mstyle.BorderTopColor;
            tmpColor = this.mstyle.BorderLeftColor;
            if (!tmpColor.IsEmpty)
                firstStyle.BorderLeftColor = this.mstyle.BorderLeftColor;
            tmpColor = this.mstyle.BorderBottomColor;
            if (!tmpColor.IsEmpty)
                firstStyle.BorderBottomColor = this.mstyle.BorderBottomColor;
            tmpColor = this.mstyle.BorderRightColor;
            if (!tmpColor.IsEmpty)
                firstStyle.BorderRightColor = this.mstyle.BorderRightColor;
			firstStyle.VerticalAlign = this.mstyle.VerticalAlign;
			firstStyle.Appearance = this.mstyle.Appearance;
			// Appearance and vertical alignment are copied first because
			// addGroupCaptionExpandingStyleAttributes reads both.
			this.addGroupCaptionExpandingStyleAttributes(firstStyle);
			styledefinitioncsstext.Remove(0,styledefinitioncsstext.Length);
			styledefinitioncsstext.Append(firstStyle.CsStyleSheet);
			this.classNameGroupBox = GridEXHelper.fixKeyName(this.ClassNamePrefix + Janus.Web.GridEX.Internal.ClassSuffixes.ClassNameGroupRow);
			styledefinition.AppendFormat(GroupRowHeaderStyle.StyleFormatDefinition,this.classNameGroupBox ,styledefinitioncsstext.ToString());	

			// Alternate GroupRow style
			styledefinitioncsstext.Remove(0,styledefinitioncsstext.Length);
			// Collapsed variant. Copying only non-empty border colors lets
			// addGroupCaptionExpandedControlStyle fill the gaps with its ControlDark and GrayText
			// fallbacks.
			firstStyle = new GridEXFormatStyle();
			firstStyle.Appearance = this.mstyle.Appearance;
            tmpColor = this.mstyle.BorderBottomColor;
            if (!tmpColor.IsEmpty)
				firstStyle.BorderBottomColor = this.mstyle.BorderBottomColor;
            tmpColor = this.mstyle.BorderLeftColor;
            if (!tmpColor.IsEmpty)
                firstStyle.BorderLeftColor = this.mstyle.BorderLeftColor;
            tmpColor = this.mstyle.BorderRightColor;
            if (!tmpColor.IsEmpty)
                firstStyle.BorderRightColor = this.mstyle.BorderRightColor;
            tmpColor = this.mstyle.BorderTopColor;
            if (!tmpColor.IsEmpty)
                firstStyle.BorderTopColor = this.mstyle.BorderTopColor;
			this.addGroupCaptionExpandedControlStyle(firstStyle);
			styledefinitioncsstext.Append(firstStyle.CsStyleSheet);
			this.classAltNameExpandandShowTree = GridEXHelper.fixKeyName(this.ClassNamePrefix + Janus.Web.GridEX.Internal.ClassSuffixes.ClassNameGroupRowCollapsed);
			styledefinition.AppendFormat(GroupRowHeaderStyle.StyleFormatDefinition,this.classAltNameExpandandShowTree ,styledefinitioncsstext.ToString());	
			
            // GroupCaptionStyle
			styledefinitioncsstext.Remove(0,styledefinitioncsstext.Length);
			styledefinitioncsstext.Append("");
            // Caption text uses the group row fore color, or transparent when none is set. The
            // same choice repeats in the next two blocks.
            tmpColor = this.mstyle.ForeColor;
            if (!tmpColor.IsEmpty)
            {
                styledefinitioncsstext.AppendFormat("color:{0};", ColorTranslator.ToHtml(this.mstyle.ForeColor));
            }
			else
			{
				styledefinitioncsstext.Append("color:transparent;");
			}
			styledefinitioncsstext.Append("display:none;");
			styledefinitioncsstext.Append("height:14px;");
			styledefinitioncsstext.Append("left:0px;");
			styledefinitioncsstext.Append("top:0px;");
			styledefinitioncsstext.Append("overflow:hidden;");
			styledefinitioncsstext.Append("padding:2px 2px 2px 2px;");
			// The group caption differs from the next rule by being relatively positioned and
			// zero-width.
			styledefinitioncsstext.Append("position:relative;");
			styledefinitioncsstext.Append("width:0px;");
			styledefinitioncsstext.Append("");
            this.classNameCaption = GridEXHelper.fixKeyName(this.ClassNamePrefix + Janus.Web.GridEX.Internal.ClassSuffixes.ClassNameGroupText);
			styledefinition.AppendFormat(GroupRowHeaderStyle.StyleFormatDefinition,this.classNameCaption ,styledefinitioncsstext.ToString());
			
            // AltCaptionStyle
			styledefinitioncsstext.Remove(0,styledefinitioncsstext.Length);
			styledefinitioncsstext.Append("");
            tmpColor = this.mstyle.ForeColor;
            if (!tmpColor.IsEmpty)
            {
                styledefinitioncsstext.AppendFormat("color:{0};", ColorTranslator.ToHtml(this.mstyle.ForeColor));
            }
			else
			{
				styledefinitioncsstext.Append("color:transparent;");
			}
			styledefinitioncsstext.Append("display:none;");
			styledefinitioncsstext.Append("height:14px;");
			styledefinitioncsstext.Append("left:0px;");
			styledefinitioncsstext.Append("overflow:hidden;");
			styledefinitioncsstext.Append("padding:2px 2px 2px 2px;");
			// The alternate caption is absolute and as wide as the indent.
			styledefinitioncsstext.Append("position:absolute;");
			styledefinitioncsstext.Append("top:0px;");
			styledefinitioncsstext.Append("width:" + indent.ToString()+";");
			styledefinitioncsstext.Append("");
            this.classNameControl = GridEXHelper.fixKeyName(this.ClassNamePrefix+ Janus.Web.GridEX.Internal.ClassSuffixes.ClassNameControl);
			styledefinition.AppendFormat(GroupRowHeaderStyle.StyleFormatDefinition,this.classNameControl,styledefinitioncsstext.ToString());

            // AltTextStyle
			styledefinitioncsstext.Remove(0,styledefinitioncsstext.Length);
			styledefinitioncsstext.Append("");
            tmpColor = this.mstyle.ForeColor;
            if (!tmpColor.IsEmpty)
            {
                styledefinitioncsstext.AppendFormat("color:{0};", ColorTranslator.ToHtml(this.mstyle.ForeColor));
            }
			else
			{
				styledefinitioncsstext.Append("color:transparent;");
			}
			styledefinitioncsstext.Append("padding:2px 2px 2px 2px;");
			styledefinitioncsstext.Append("height:14px;");
			styledefinitioncsstext.Append("display:none;");
			styledefinitioncsstext.Append("overflow:hidden;");
			styledefinitioncsstext.Append("position:absolute;");
			styledefinitioncsstext.Append("top:0px;");
			// The alternate text width is the group row style's width, not the indent.
			styledefinitioncsstext.Append("width:" + this.mstyle.Width.ToString()+";");
			styledefinitioncsstext.Append("");
            this.classNameNormalColumn = GridEXHelper.fixKeyName(this.ClassNamePrefix + Janus.Web.GridEX.Internal.ClassSuffixes.ClassNameNormalColumn);
			styledefinition.AppendFormat(GroupRowHeaderStyle.StyleFormatDefinition,this.classNameNormalColumn ,styledefinitioncsstext.ToString());

			// addControlStyle changes controlStyle in place, so it must run before CsStyleSheet is
			// read.
			if(!this.controlStyle.IsEmpty)
			{
				this.addControlStyle();	

				styledefinitioncsstext.Remove(0,styledefinitioncsstext.Length);
				styledefinitioncsstext.Append(this.controlStyle.CsStyleSheet);
				this.classNameExpandShowTree = GridEXHelper.fixKeyName(this.ClassNamePrefix + Janus.Web.GridEX.Internal.ClassSuffixes.ClassNameControlExpanded);
				styledefinition.AppendFormat(GroupRowHeaderStyle.StyleFormatDefinition,this.classNameExpandShowTree ,styledefinitioncsstext.ToString());	
			}
			else
			{
				// With no junction style, the control uses controlStyle's own CssClass and no rule
				// is written.
				this.classNameExpandShowTree = this.controlStyle.CssClass;
			}
			// The junction rule is built on a fresh style, but that style takes its Appearance
			// from the controlStyle that addControlStyle has just changed.
			if(!this.controlStyle.IsEmpty)
			{
				firstStyle = new GridEXFormatStyle();
				this.addGroupCaptionHeaderIndentStyleAttributes(firstStyle);
				styledefinitioncsstext.Remove(0,styledefinitioncsstext.Length);
				styledefinitioncsstext.Append(firstStyle.CsStyleSheet);
				this.classAltNameJunction = GridEXHelper.fixKeyName(this.ClassNamePrefix + Janus.Web.GridEX.Internal.ClassSuffixes.ClassNameJunctionExpanded);
				styledefinition.AppendFormat(GroupRowHeaderStyle.StyleFormatDefinition,this.classAltNameJunction ,styledefinitioncsstext.ToString());	
			}
		}
	}
}
