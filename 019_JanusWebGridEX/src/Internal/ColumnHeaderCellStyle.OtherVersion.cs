using System;
using System.Drawing;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX.Internal
{
	internal class ColumnHeaderCellStyle : InternalStyleBase
	{
		#region Private members

		private GridEXColumn _column;

		#endregion

		#region Constructors

		public ColumnHeaderCellStyle(GridEXColumn column, GridEXFormatStyle formatStyle)
		{
			this._column         = column;
			this.formatStyle    = formatStyle;
			this.styletype = StyleType.ColumnHeader;
		}

		#endregion

		#region Properties

		internal GridEXColumn Column
		{
			get{return _column;}
		}

		public override string ClassName
		{
			get
			{
				if (formatStyle.IsEmpty)
					return formatStyle.CssClass;

				return base.ClassName;
			}
			set
			{
				base.ClassName = value;
			}
		}

		#endregion

		public override void ClearStyleClass()
		{
			this.Column.ClearStyleClass();
		}

		public override void AddDesignStyleAttributes(System.Web.UI.HtmlTextWriter output)
		{
             
			GridEXFormatStyle theColStyle = new GridEXFormatStyle(formatStyle);

			if(!this.Column.HasExtraSettings)
			{
				GetColumnHeaderStyleAttributes(theColStyle, this.Column, true, false);
			}
			else
			{
				SetDefaultCustomStyles(theColStyle);
			}

			theColStyle.AddAttributesToRender(output);
		}

		public override void AddDesignExtraStyleAttributes(System.Web.UI.HtmlTextWriter output)
		{
			GridEXFormatStyle theColStyle = new GridEXFormatStyle(formatStyle);
             
           
			GetColumnHeaderStyleAttributes(theColStyle, this.Column, true, (Column.VisualStyle == VisualStyle.Standard ? false : true));

            output.AddStyleAttribute("vertical-align", "middle");
			Unit Width = theColStyle.Width;
			if (!Width.IsEmpty) { output.AddStyleAttribute(HtmlTextWriterStyle.Width, theColStyle.Width.ToString()); }
		}

		public override void AddDesignChildStyleAttributes(System.Web.UI.HtmlTextWriter output)
		{
			GridEXFormatStyle theColStyle = new GridEXFormatStyle(formatStyle);
			theColStyle.Appearance = formatStyle.Appearance;
			GetColumnHeaderStyleAttributes(theColStyle, this.Column, false, (Column.VisualStyle == VisualStyle.Standard ? false : true));
			theColStyle.AddChildAttributesToRender(output);
		}

		private string GetCssColumnHeaderStyleAttributes(GridEXFormatStyle theStyle)
		{
			StringBuilder theCssStyle = new StringBuilder();
			theCssStyle.Append("{");
			theCssStyle.Append("padding:6px;");
			theCssStyle.Append("vertical-align:middle;");
			if (!theStyle.Width.IsEmpty)
			{
				theCssStyle.AppendFormat("width:{0};", theStyle.Width.ToString());
			}
			theCssStyle.Append("}");
			return theCssStyle.ToString();
		}

		public override void RegisterStyleSheetDefinition(StringBuilder styledefinition)
		{
			bool _useSchemes = this.Column.GridEX.HasSchemings;
			GridEXFormatStyle _style = new GridEXFormatStyle(formatStyle);

			if(!formatStyle.IsEmpty)
			{
				if (!_useSchemes)
				{
					if (Column.GridEX.VisualStyle == VisualStyle.Standard && Column.HasExtraSettings)
					{
						SetDefaultCustomStyles(_style, this.Column);
					}
					else
					{
						SetDefaultCustomStyles(_style);
					}
					
                    
				}

				ClassName = String.Format("{0}{1}", GetColumnColumnHeadersStyleName(), this.Column.Index);
				if (_useSchemes)
				{
					if (Column.GridEX.FreezeGrouping)
					{
						ClassName = Column.GridEX.SchemeItems[GridEXSchemeItem.ColumnHeader] + "." + ClassName;
					}
					else
					{
						ClassName = Column.GridEX.GridEXStyles._gridEXSchemeManager.GetStyle(GridEXSchemeElement.ColumnHeader) + "." + ClassName;
					}
				}
				if (!Column.IsAJAXEnabled)
				{
					ClassName = GridEXHelper.CorrectClassName(this.ClassName);
				}
				
				if (_useSchemes)
				{
					styledefinition.AppendFormat(" {0}{1}", this.ClassName, _style.GetCssStyleAttributesAsString());
				}
				else
				{
					styledefinition.AppendFormat(" {0}{1}", this.ClassName, _style.GetCssStyleAttributesAsString());
				}

			}

			_style = new GridEXFormatStyle();
			_style.Cursor		= formatStyle.Cursor;
			_style.VerticalAlign = formatStyle.VerticalAlign;

			if (_useSchemes)
			{
				_style.Appearance	= Appearance.RaisedLight;
			}
			else
			{
				_style.Appearance   = formatStyle.Appearance;
			}

			if (Column.IsAJAXEnabled)
			{
				SetDefaultCustomStyles(_style);
			}
			else
			{
				GetColumnHeaderStyleAttributes(_style, this.Column, true, (Column.GridEX.VisualStyle == VisualStyle.Standard ? false : true));
			}
			if (Column.HasExtraSettings)
			{
				this.ClassNameExtraSettings = string.Format("{0}{1}",GetColumnColumnHeadersExtraSettingsStyleName(),this.Column.Index);
				if (!Column.IsAJAXEnabled)
				{
					ClassNameExtraSettings = GridEXHelper.CorrectClassName(this.ClassNameExtraSettings);
				}
					
				styledefinition.AppendFormat(" {0}{1}", this.ClassNameExtraSettings,GetCssColumnHeaderStyleAttributes(_style));
			}
			this.ChildClassName = string.Format("{0}{1}",GetColumnColumnHeaderChildStyleName(),this.Column.Index);
			if (!Column.IsAJAXEnabled)
			{
				this.ChildClassName = GridEXHelper.CorrectClassName(this.ChildClassName);
			}
			styledefinition.AppendFormat(" {0}{1}", this.ChildClassName, _style.GetCssStyleAttributesAsString());

			if (!formatStyle.IsEmpty)
			{
				if (this.Column.ColumnType == ColumnType.Image || this.Column.ColumnType == ColumnType.ImageAndText)
				{
					if (!this.Column.ImageStyle.IsEmpty)
					{
						styledefinition.AppendFormat(" {0} .{1}{2}", this.ClassName, IMGStyle.IMGStyleName, this.Column.ImageStyle.GetCssStyleAttributesAsString());
					}
				}
			}
		}

	}
}
