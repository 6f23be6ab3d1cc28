/*
 * Builds CSS rules for the row-header cells of a hierarchical grid and keeps the generated class
 * names so renderers can read them through the string properties. The constructor records the
 * indent and whether tree lines apply; RegisterStyleSheetDefinition then appends four rules, each
 * named from the control's ClientID plus a fixed suffix. The properties return empty strings until
 * that method has run with tree lines on.
 */
using System.Drawing;
using System.Text;
using System.Web.UI;
using Janus.Web.GridEX.Data;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX.Internal
{
	internal partial class HierarchicalRowHeaderStyle: InternalStyleBase
	{
		/// <summary>
		/// Stored by the constructor, but the rules read Control.BackColor instead.
		/// </summary>
		private Color backcolor = Color.Empty;
		/// <summary>
		/// Taken from the hierarchical flag; when false, RegisterStyleSheetDefinition emits
		/// nothing.
		/// </summary>
		private bool treelines;
		private string styleHeaderExpandButtonStyle = string.Empty;
		private string styleHeaderNonExpandButtonStyle = string.Empty;
		private string styleLevel1HeaderStyle = string.Empty;
		private string styleRowHeaderStyle = string.Empty;
		private string styleRowHeaderTreeLinesHalfStyle = string.Empty;
		private Unit indent = Unit.Empty;

		/// <summary>
		/// The style type is set only for hierarchical grids; otherwise the base's value is kept.
		/// </summary>
		public HierarchicalRowHeaderStyle(Color backcolor, bool hierarchical, Unit indent)
		{
			if (hierarchical)
			{
				base.styletype = StyleType.HierarchicalRowHeader;
			}

			this.backcolor = backcolor;
			treelines = hierarchical;
			this.indent = indent;
		}

		/// <summary>
		/// Returns the class name of the third rule, registered with the _RowHeaderStyle suffix.
		/// </summary>
		public string BalloonWindowTreeLinesWithoutMarkers
		{
			get
			{
				return styleRowHeaderStyle;
			}
		}
		/// <summary>
		/// Appends a fixed suffix to the non-expand class name, so it is only meaningful after
		/// registration; a name "X" gives "XHeaderExpandButtonStyle".
		/// </summary>
		public string ComposedClassExpandLevel1HeaderTreeLinesButtonStyle
		{
			get
			{
				return string.Format("{0}HeaderExpandButtonStyle", this.Level0RowTreeLinesNonExpandHeaderStyle);
			}
		}
		public string HeaderExpandButtonStyle
		{
			get
			{
				return styleHeaderExpandButtonStyle;
			}
		}
		/// <summary>
		/// Returns the fourth rule's class name, the one with the _Level1HeaderStyle suffix.
		/// </summary>
		public string Level0RowTreeLinesHeaderStyle
		{
			get
			{
				return styleLevel1HeaderStyle;
			}
		}
		public string Level0RowTreeLinesNonExpandHeaderStyle
		{
			get
			{
				return styleHeaderNonExpandButtonStyle;
			}
		}
		public string Level0RowWithoutTreeLinesHeaderStyle
		{
			get
			{
				return styleRowHeaderTreeLinesHalfStyle;
			}
		}

		/// <summary>
		/// The root table of a self-referencing grid gets no rules, and the stored names keep their
		/// previous values.
		/// </summary>
		public override void RegisterStyleSheetDefinition(StringBuilder styledefinition)
		{
			if (treelines)
			{
				if (this.Table.ParentTable == null)
				{
					if ((this.Table.HierarchicalMode == HierarchicalMode.SelfReferencing) || (this.Table.HierarchicalMode == HierarchicalMode.SelfReferencingChildList))
					{
						return;
					}
				}
				// The first rule sets the header width to the indent, adds the control's
				// background colour only when it is not empty, and shrinks the font to 1px.
				StringBuilder builder = new StringBuilder();
				builder.Append("{");
				builder.AppendFormat(" width: {0} !important;", indent.ToString());
				Color color = this.Control.BackColor;
				if (!color.IsEmpty)
				{
					builder.AppendFormat(" background-color: {0} !important;", ColorTranslator.ToHtml(this.Control.BackColor));
				}
				builder.Append(" cursor: default !important;");
				builder.Append(" vertical-align: middle !important;");
				builder.Append(" font-size: 1px !important;");
				builder.Append("}");
				// The client-safe name is stored so the properties can hand it to renderers, and
				// the rule text is written after the selector prefix and name.
				this.styleHeaderExpandButtonStyle = GridEXHelper.ToClientName(this.Control.ClientID + "_HeaderExpandButtonStyle");
				styledefinition.AppendFormat("#HTDA {0}\n{1}\n", this.styleHeaderExpandButtonStyle, builder.ToString());
				// The builder is cleared and reused for each of the four rules.
				builder.Remove(0, builder.Length);
				// The second rule fills its cell, and adds the minus image (no-repeat, offset -6px
				// 2px) only when the control shows tree lines.
				builder.Append("{");
				builder.Append(" cursor: default !important;");
				builder.AppendFormat(" width: {0} !important;", Unit.Percentage(100.0).ToString());
				builder.AppendFormat(" height: {0} !important;", Unit.Percentage(100.0).ToString());
				if (this.Control.TreeLines)
				{
					builder.AppendFormat(" background-image: url({0}) !important;", this.resUtils.a("Group0Minus.gif"));
					builder.Append(" background-position: -6px 2px !important;");
					builder.Append(" background-repeat: no-repeat !important;");
				}
				builder.Append(" vertical-align: top !important;");
				if (!this.Control.BackColor.IsEmpty)
				{
					builder.AppendFormat(" background-color: {0} !important;", ColorTranslator.ToHtml(this.Control.BackColor));
				}
				builder.Append("}");
				this.styleHeaderNonExpandButtonStyle = GridEXHelper.ToClientName(this.Control.ClientID + "_HeaderNonExpandButtonStyle");
				styledefinition.AppendFormat("#HTDA {0}\n{1}\n", this.styleHeaderNonExpandButtonStyle, builder.ToString());
				builder.Remove(0, builder.Length);
				builder.Append("{");
				builder.Append(" cursor: default !important;");
				builder.Append(" vertical-align: middle !important;");
				builder.Append(" float: left !important;");
				builder.AppendFormat(" width: {0} !important;", Unit.Percentage(25.0).ToString());
				// Right-to-left adds a 25% height, otherwise a 25% top margin. Both width and
				// height are redeclared below as 9px and 10px, and the later !important
				// declaration wins; in right-to-left, height 25% followed by 10px ends at 10px.
				if (this.Control.RightToLeft)
				{
					builder.AppendFormat(" height: {0} !important;", Unit.Percentage(25.0).ToString());
				}
				else
				{
					builder.AppendFormat(" margin-top: {0} !important;", Unit.Percentage(25.0).ToString());
				}
				builder.AppendFormat(" width: {0} !important;", Unit.Pixel(9).ToString());
				builder.AppendFormat(" height: {0} !important;", Unit.Pixel(10).ToString());
				builder.Append(" font-size: 1px !important;");
				builder.Append("}");
				this.styleRowHeaderStyle = GridEXHelper.ToClientName(this.Control.ClientID + "_RowHeaderStyle");
				styledefinition.AppendFormat("#HTDA {0}\n{1}\n", this.styleRowHeaderStyle, builder.ToString());
				builder.Remove(0, builder.Length);
				// The fourth rule gives a 50% top margin left-to-right and 0% right-to-left, then
				// the same 9px by 10px box.
				builder.Append("{");
				builder.Append("cursor: default !important;");
				builder.Append("vertical-align: middle !important;");
				builder.Append("float: left !important;");
				if (!this.Control.RightToLeft)
				{
					builder.AppendFormat("margin-top: {0} !important;", Unit.Percentage(50.0).ToString());
				}
				else
				{
					builder.AppendFormat("margin-top: {0} !important;", Unit.Percentage(0.0).ToString());
				}
				builder.AppendFormat("width: {0} !important;", Unit.Percentage(25.0).ToString());
				builder.AppendFormat(" width: {0} !important;", Unit.Pixel(9).ToString());
				builder.AppendFormat(" height: {0} !important;", Unit.Pixel(10).ToString());
				// With tree lines, a dotted horizontal segment repeats along the x axis to draw
				// the branch line.
				if (this.Control.TreeLines)
				{
					builder.AppendFormat(" background-image: url({0}) !important;", this.resUtils.a("Group0HDotSegment.gif"));
					builder.Append(" background-position: -6px 1px !important;");
					builder.Append(" background-repeat: repeat-x !important;");
				}
				builder.Append("font-size: 1px !important;");
				builder.Append("}");
				// Stored for the Level0RowTreeLinesHeaderStyle property.
				this.styleLevel1HeaderStyle = GridEXHelper.ToClientName(this.Control.ClientID + "_Level1HeaderStyle");
				styledefinition.AppendFormat("#HTDA {0}\n{1}\n", this.styleLevel1HeaderStyle, builder.ToString());
			}
		}
	}
}
