/*
 * Builds the CSS for a grid layout's hierarchy expand/collapse column.
 * RegisterStyleSheetDefinition appends four class rules (normal, crawler, collapse, expand) to a
 * caller-supplied StringBuilder and stores each generated class name in a field. The CssClass
 * properties read those fields, so they stay empty until that method has run and also when it
 * returns early. The Populate methods write similar declarations as inline style attributes on an
 * HtmlTextWriter instead of as class rules.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using System.Web.UI.Design.WebControls;
using System.Text;
using Janus.Web.Common;

namespace Janus.Web.GridEX.Internal
{
	internal class ColumnExpandHierarchyStyle : InternalStyleBase
	{
		/// <summary>
		/// Each of these four names starts out empty and is only assigned inside
		/// RegisterStyleSheetDefinition, after the early-return check has passed.
		/// </summary>
		private string m_normalID = String.Empty;

		private string m_crawlerID = String.Empty;

		private string m_collapseID = String.Empty;

		private string m_expandID = String.Empty;

		public ColumnExpandHierarchyStyle() : base()
		{
			// Type is inherited from InternalStyleBase; it is set to the expand-hierarchy kind
			// when the style is constructed.
			this.Type = StyleType.ColumnExpandHierarchy;
		}

		public string NormalCssClass
		{
			get
			{
				return this.m_normalID;
			}
		}

		public string ExpandCssClass
		{
			get
			{
				return this.m_expandID;
			}
		}

		public string CrawlerCssClass
		{
			get
			{
				return this.m_crawlerID;
			}
		}

		public string CollapseCssClass
		{
			get
			{
				return this.m_collapseID;
			}
		}

		/// <summary>
		/// AddStyleAttribute queues each style for the next tag the writer begins, so each Populate
		/// method must be called before the element that should carry these styles is rendered.
		/// </summary>
		public  void PopulateNormalStyle(HtmlTextWriter writer)
		{
			writer.AddStyleAttribute( HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml( SystemColors.Window ) );
			writer.AddStyleAttribute( "border-collapse", "collapse" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Height, "16px" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Padding, "0px 0px 0px 0px" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Position, "relative" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Width, "16px" );
			writer.AddStyleAttribute( "left", String.Format( "0px -16px -16px -16px 0px ( {0} )", ColorTranslator.ToHtml( SystemColors.GrayText ) ) );
		}

		/// <summary>
		/// Queues the crawler-state declarations, which match the crawler class rule built in
		/// RegisterStyleSheetDefinition.
		/// </summary>
		public  void PopulateCrawlerStyle(HtmlTextWriter writer)
		{
			writer.AddStyleAttribute( HtmlTextWriterStyle.BackgroundColor, "Blue" );
			writer.AddStyleAttribute( "border-bottom", "none" );
			writer.AddStyleAttribute( "border-left", "none" );
			writer.AddStyleAttribute( "border-right", "none" );
			writer.AddStyleAttribute( "border-top", "none" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Overflow, "hidden" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Padding, "0px 0px 0px 0px" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Position, "static" );
			writer.AddStyleAttribute( "cursor", "none" );
		}

		public  void PopulateExpandStyle(HtmlTextWriter writer)
		{
			writer.AddStyleAttribute( "background-color", "Blue" );
			writer.AddStyleAttribute( "border-bottom", "none" );
			writer.AddStyleAttribute( "border-left", "none" );
			writer.AddStyleAttribute( "border-right", "none" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Overflow, "hidden" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Padding, "0px 0px 0px 0px" );
			writer.AddStyleAttribute( "position", "static" );
			writer.AddStyleAttribute( "border-top", "none" );
			writer.AddStyleAttribute( "cursor", "none" );
		}

		/// <summary>
		/// Unlike the expand variant, this method queues no padding style.
		/// </summary>
		public  void PopulateCollapseStyle(HtmlTextWriter writer)
		{
			writer.AddStyleAttribute( "background-color", "Blue" );
			writer.AddStyleAttribute( "border-bottom", "none" );
			writer.AddStyleAttribute( "border-left", "none" );
			writer.AddStyleAttribute( "border-right", "none" );
			writer.AddStyleAttribute( HtmlTextWriterStyle.Overflow, "hidden" );
			writer.AddStyleAttribute( "position", "static" );
			writer.AddStyleAttribute( "border-top", "none" );
			writer.AddStyleAttribute( "cursor", "none" );
		}

		public override void RegisterStyleSheetDefinition(StringBuilder styledefinition)
		{
			// When both the record expand image and the record collapse image are set, no rule is
			// emitted and the four names keep their previous values. For example, with both paths
			// non-empty, styledefinition is left untouched.
			if (this.Layout.RecordExpandImage.Length > 0 && this.Layout.RecordCollapseImage.Length > 0)
			{
				return;
			}
			// A single builder holds each rule body in turn; it is cleared with Remove before the
			// next block is built, so declarations from one rule never leak into the next.
			StringBuilder stylevalues = new StringBuilder();
			// NORMAL
			stylevalues.Append( "{");
			stylevalues.AppendFormat( "background-color:{0};", ColorTranslator.ToHtml( SystemColors.Window ) );
			stylevalues.Append( "border-collapse:collapse;" );
			stylevalues.Append( "height:16px;" );
			stylevalues.Append( "padding:0px 0px 0px 0px;" );
			stylevalues.Append( "position:relative;" );
			stylevalues.Append( "width:16px;" );
			stylevalues.AppendFormat( "left:0 -16px -16px -16px;color:{0}", ColorTranslator.ToHtml( SystemColors.GrayText ) );
			stylevalues.Append( "}");
			// The class name is the layout's BasePath plus a fixed suffix, passed through
			// GridEXHelper.ToClientName. For example, BasePath "G1" is converted from
			// "G1_exNormal".
			m_normalID = GridEXHelper.ToClientName( this.Layout.BasePath + "_exNormal" );
			// Writes the rule as a class selector: a dot, the name, then the braced body.
			styledefinition.AppendFormat( ".{0}{1}" , m_normalID, stylevalues.ToString() );
						
			// CRAWLER
			stylevalues.Remove( 0, stylevalues.Length );
			stylevalues.Append( "{");
			stylevalues.Append( "background-color:Blue;" );
			stylevalues.Append( "border-bottom:none;" );
			stylevalues.Append( "border-left:none;" );
			stylevalues.Append( "border-right:none;" );
			stylevalues.Append( "border-top:none;" );
			stylevalues.Append( "overflow:hidden;" );
			stylevalues.Append( "padding:0px 0px 0px 0px;" );
			stylevalues.Append( "position:static;" );
			stylevalues.Append( "cursor:none;" );
			stylevalues.Append( "}");
			// The crawler name is derived the same way as the normal name, with its own suffix.
			m_crawlerID = GridEXHelper.ToClientName( this.Layout.BasePath + "_exCrawler" );
			styledefinition.AppendFormat( ".{0}{1}" , m_crawlerID, stylevalues.ToString()); 
						
			// COLLAPSE
			stylevalues.Remove( 0, stylevalues.Length );
			stylevalues.Append( "{");
			stylevalues.Append( "background-color:Blue;" );
			stylevalues.Append( "border-bottom:none;" );
			stylevalues.Append( "border-left:none;" );
			stylevalues.Append( "border-right:none;" );
			stylevalues.Append( "overflow:hidden;" );
			stylevalues.Append( "padding:0px 0px 0px 0px;" );
			stylevalues.Append( "position:static;" );
			stylevalues.Append( "border-top:none;" );
			stylevalues.Append( "cursor:none;" );
			stylevalues.Append( "}");
			// This name is BasePath with the suffix appended as is; it is not passed through
			// ToClientName, unlike the normal and crawler names.
			m_collapseID = this.Layout.BasePath + "_exCollapse";
			styledefinition.AppendFormat( ".{0}{1}" , m_collapseID, stylevalues.ToString()); 
						
			// EXPAND
			stylevalues.Remove( 0, stylevalues.Length );
			stylevalues.Append( "{");
			stylevalues.Append( "background-color:Blue;" );
			stylevalues.Append( "border-bottom:none;" );
			stylevalues.Append( "border-left:none;" );
			stylevalues.Append( "border-right:none;" );
			stylevalues.Append( "overflow:hidden;" );
			stylevalues.Append( "position:static;" );
			stylevalues.Append( "border-top:none;" );
			stylevalues.Append( "cursor:none;" );
			stylevalues.Append( "}");
			// As with the collapse name, the suffix is appended to BasePath without conversion,
			// and this last rule ends the appended definition.
			m_expandID = this.Layout.BasePath + "_exExpand";
			styledefinition.AppendFormat( ".{0}{1}" , m_expandID, stylevalues.ToString()); 
		}
	}
}
