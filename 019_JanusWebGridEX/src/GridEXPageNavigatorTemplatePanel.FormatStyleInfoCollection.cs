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
	#region FormatStyleInfoCollection
	internal class FormatStyleInfoCollection : System.Collections.CollectionBase
	{
		private TableFormatInfo tableInfo;

		public FormatStyleInfoCollection (TableFormatInfo table)
		{
			tableInfo = table;
		}

		internal void ReleaseAll()
		{
			for (int i = 0; i < List.Count; i++)
			{
				Janus.Web.GridEX.Internal.FormatStyleInfo formatStyleInfo = (Janus.Web.GridEX.Internal.FormatStyleInfo) List[i];
				formatStyleInfo.Release();
				formatStyleInfo = null;
			}
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo AlternateRowDefault
		{
			get { return this[StyleType.AlternateRowDefault]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo SelectedAlternateRowDefault
		{
			get { return this[StyleType.SelectedAlternateRowDefault]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo AlternatePreviewRowDefault
		{
			get { return this[StyleType.AlternatePreviewRowDefault]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo NewRecordDefault
		{
			get { return this[StyleType.NewRecordDefault]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo PreviewRowContent
		{
			get { return this[StyleType.PreviewRowContent]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo PreviewRowDefault
		{
			get { return this[StyleType.PreviewRowDefault]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo SelectedPreviewRowDefault
		{
			get { return this[StyleType.SelectedPreviewRowDefault]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo FilterDefault
		{
			get { return this[StyleType.FilterDefault]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo FocusCell
		{
			get { return this[StyleType.FocusCell]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo FocusRow
		{
			get { return this[StyleType.FocusRow]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo GroupRowDefault
		{
			get { return this[StyleType.GroupRowDefault]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo SelectedGroupRowDefault
		{
			get { return this[StyleType.SelectedGroupRowDefault]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo GroupFooterRowDefault
		{
			get { return this[StyleType.GroupFooterRowDefault]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo RowDefault
		{
			get { return this[StyleType.RowDefault]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo RowHot
		{
			get { return this[StyleType.RowHot]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo RowPressed
		{
			get { return this[StyleType.RowPressed]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo SelectedRowDefault
		{
			get { return this[StyleType.SelectedRowDefault]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo TotalRowDefault
		{
			get { return this[StyleType.TotalRowDefault]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo GroupRowHeader
		{
			get { return this[StyleType.GroupRowHeader]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo HierarchicalRowHeader
		{
			get { return this[StyleType.HierarchicalRowHeader]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo RowHeader
		{
			get { return this[StyleType.RowHeader]; }
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo ColumnExpandHierarchy
		{
			get { return this[StyleType.ColumnExpandHierarchy]; }
		}

		public GridEX _EX
		{
			get { return tableInfo.GridEX; }
		}

		public GridEXTable _EXTable
		{
			get { return tableInfo.GridEXTable; }
		}

		public TableFormatInfo Table
		{
			get { return tableInfo; }
		}

		public int CustomStyleCount
		{
			get 
			{
				int count = 0;
				
				foreach (Janus.Web.GridEX.Internal.FormatStyleInfo formatStyle in List)
				{
					if (formatStyle.StyleType == StyleType.CustomCell)
						count++;
				}

				return count;
			}
		}

		public System.Collections.ArrayList EnumStyles(Janus.Web.GridEX.Internal.FormatStyleInfo style)
		{
			System.Collections.ArrayList styles = new System.Collections.ArrayList();

			foreach (Janus.Web.GridEX.Internal.FormatStyleInfo formatStyle in List)
			{
				if (formatStyle != style && formatStyle.StyleType == style.StyleType)
				styles.Add(formatStyle);	
			}

			return styles;

		}

		public void ResetStyles()
		{			
			foreach (Janus.Web.GridEX.Internal.FormatStyleInfo fs in List)
				fs.ClearStyleClass();

			List.Clear();
		}


		public void RemoveCustomStyles()
		{
			int i = 0;
			while ( i < List.Count)
			{
				Janus.Web.GridEX.Internal.FormatStyleInfo fs = (Janus.Web.GridEX.Internal.FormatStyleInfo) List[i];
				if (fs.StyleType == StyleType.CustomCell)
					List.Remove(fs);
				else
					i++;
			}
		}

		public int GetOffset(Janus.Web.GridEX.Internal.FormatStyleInfo style, StyleSheetInfo styleType)
		{
			int count = 0;
			Janus.Web.GridEX.Internal.FormatStyleInfo tmp = null;

			for (int i = 0 ; i < List.Count; i++)
			{
				tmp = (Janus.Web.GridEX.Internal.FormatStyleInfo) List[i];
				if(style == tmp && style.Source == styleType)
					return count;

				if(style.StyleType == tmp.StyleType )
					count++;					
			}
			return -1;
		}

		public void ApplyStyleSheets()
		{
            Janus.Web.GridEX.Internal.FormatStyleInfo style;
            StyleType[] styleTypes = { StyleType.ColumnHeader }; 
            foreach (Janus.Web.GridEX.Internal.FormatStyleInfo s in EnumStyles(styleTypes))
				s.ApplyDesignStyleSheet();
			
			// RowDefault
			style = this.RowDefault;
			if( style != null)
				style.ApplyDesignStyleSheet();
			
			// New Record
			if(this._EX.NewRecord)
			{
				style = this.NewRecordDefault;
				if( style != null)
					style.ApplyDesignStyleSheet();

			}

			// Filter			
			if (this._EX.FilterMode != FilterMode.None && this._EX.ParentTable == null)
			{
				style = this.FilterDefault;
				if( style != null)
					style.ApplyDesignStyleSheet();

			}

			// Preview
			if (this._EX.PreviewRow)
			{
				style = this.PreviewRowDefault;
				if( style != null)
					style.ApplyDesignStyleSheet();
				
				style = this.PreviewRowContent;
				if( style != null)
					style.ApplyDesignStyleSheet();
				
				style = this.SelectedPreviewRowDefault;
				if( style != null)
					style.ApplyDesignStyleSheet();

			}

			// Alternate
			if (this._EX.AlternatingColors)
			{
				style = this.AlternateRowDefault;
				if( style != null)
					style.ApplyDesignStyleSheet();
				
				style = this.AlternatePreviewRowDefault ;
				if( style != null)
					style.ApplyDesignStyleSheet();
			}

            StyleType[] stypes = new StyleType[6] { StyleType.CustomCell,
                                StyleType.RowCell, 
                                StyleType.NewRecordCell,
                                StyleType.TotalCell,
                                StyleType.FilterCell,
                                StyleType.GroupFooterCell};
			foreach (Janus.Web.GridEX.Internal.FormatStyleInfo s in EnumStyles(stypes))
				s.ApplyDesignStyleSheet();

			style = this.SelectedRowDefault;
			if( style != null)
				style.ApplyDesignStyleSheet();

			if( this._EX.AlternatingColors)
			{
				style = this.SelectedAlternateRowDefault;
				if( style != null)
					style.ApplyDesignStyleSheet();
			}

			{
                StyleType[] styleTypesRow = { StyleType.Row, StyleType.RowCondition };
				foreach (Janus.Web.GridEX.Internal.FormatStyleInfo s in EnumStyles(styleTypesRow))
					s.ApplyDesignStyleSheet();

				// TotalRow
				if( this._EX.HasTotals)
				{
					style = this.TotalRowDefault;
					if( style != null)
						style.ApplyDesignStyleSheet();
				}

				// Grouping

				if(this._EX.Groups.Count > 0)
				{
					style = this.GroupRowDefault;
					if( style != null)
						style.ApplyDesignStyleSheet();

					style = this.GroupRowHeader;
					if( style != null)
						style.ApplyDesignStyleSheet();
				}
				style = this.HierarchicalRowHeader;
				if( style != null)
					style.ApplyDesignStyleSheet();

				style = this.RowHeader;
				if( style != null)
					style.ApplyDesignStyleSheet();

				style = this.ColumnExpandHierarchy;
				if( style != null)
					style.ApplyDesignStyleSheet();			
			}

		}
						
		public void RegisterStyleSheet(StringBuilder cssDef)
		{
			Janus.Web.GridEX.Internal.FormatStyleInfo style;


			style = this.RowDefault;
			if( style != null)
				style.RegisterStyleSheetDefinition(cssDef);
						
			// New Record
			if(this._EX.NewRecord)
			{
				style = this.NewRecordDefault;
				if( style != null)
					style.RegisterStyleSheetDefinition(cssDef);

			}

			// Filter
			if (this._EX.FilterMode != FilterMode.None && this._EX.ParentTable == null)
			{
				style = this.FilterDefault;
				if( style != null)
					style.RegisterStyleSheetDefinition(cssDef);

			}

			if(_EX.Groups.Count > 0 && this._EX.GetGroupTotalsMode() != GroupTotals.Never)
			{
				style = this.GroupFooterRowDefault;
				if( style != null)
					style.RegisterStyleSheetDefinition(cssDef);
			}
			// Preview
			if (this._EX.PreviewRow)
			{
				style = this.PreviewRowDefault;
				if( style != null)
					style.RegisterStyleSheetDefinition(cssDef);
				
				style = this.PreviewRowContent;
				if( style != null)
					style.RegisterStyleSheetDefinition(cssDef);

				style = this.SelectedPreviewRowDefault;
				if( style != null)
					style.RegisterStyleSheetDefinition(cssDef);

			}

			// Alternate
			if (this._EX.AlternatingColors)
			{
				style = this.AlternateRowDefault;
				if( style != null)
					style.RegisterStyleSheetDefinition(cssDef);
				
				style = this.AlternatePreviewRowDefault ;
				if( style != null)
					style.RegisterStyleSheetDefinition(cssDef);				
			}

            StyleType[] stypes = new StyleType[6] { StyleType.CustomCell,
                                StyleType.RowCell, 
                                StyleType.NewRecordCell,
                                StyleType.TotalCell,
                                StyleType.FilterCell,
                                StyleType.GroupFooterCell};
			foreach (Janus.Web.GridEX.Internal.FormatStyleInfo s in EnumStyles(stypes))
				s.RegisterStyleSheetDefinition(cssDef);

			style = this.SelectedRowDefault;
			if( style != null)
			{
				style.RegisterStyleSheetDefinition(cssDef);
				
                StyleType[] styleTypes = { StyleType.CustomCell, 
                                    StyleType.RowCell, 
                                    StyleType.NewRecordCell,
                                    StyleType.TotalCell,
                                    StyleType.FilterCell,
                                    StyleType.GroupFooterCell,
                                    StyleType.SelectedLinkCell};
				foreach (Janus.Web.GridEX.Internal.FormatStyleInfo s in EnumStyles(styleTypes))
					s.RegisterSelectedStyleSheetDefinition(style, cssDef);				
			}

			if( this._EX.AlternatingColors)
			{
				style = this.SelectedAlternateRowDefault;
				if( style != null)
				{
					style.RegisterStyleSheetDefinition(cssDef);
                    StyleType[] styleTypesRow = { StyleType.RowCell, StyleType.CustomCell };
					foreach (Janus.Web.GridEX.Internal.FormatStyleInfo s in EnumStyles(styleTypesRow))
						s.RegisterSelectedStyleSheetDefinition(style, cssDef);				
				}
			}

			{
                StyleType[] styleTypesRow = { StyleType.Row, StyleType.RowCondition };
				foreach (Janus.Web.GridEX.Internal.FormatStyleInfo s in EnumStyles(styleTypesRow))
				{
					s.RegisterStyleSheetDefinition(cssDef);
					s.RegisterSelectedStyleSheetDefinition(null, cssDef);				
				}
				// TotalRow
				if(this._EX.HasTotals)
				{
					style = this.TotalRowDefault;
					if( style != null)
					{
						style.RegisterStyleSheetDefinition(cssDef);
					}
				}

				// Grouping
				if(this._EX.Groups.Count > 0)
				{
					style = this.GroupRowDefault;
					if( style != null)
					{
						style.RegisterStyleSheetDefinition(cssDef);
					}

					style = this.SelectedGroupRowDefault;
					if( style != null)
					{
						style.RegisterStyleSheetDefinition(cssDef);
					}

					style = this.GroupRowHeader;
					if( style != null)
					{
						style.RegisterStyleSheetDefinition(cssDef);
					}
				}

				style = this.HierarchicalRowHeader;
				if( style != null)
				{
					style.RegisterStyleSheetDefinition(cssDef);
				}

				style = this.RowHeader;
				if( style != null)
				{
					style.RegisterStyleSheetDefinition(cssDef);
				}
							
				style = this.ColumnExpandHierarchy;
				if( style != null)
				{
					style.RegisterStyleSheetDefinition(cssDef);
				}

				if(!this._EX.DisableFocusRect)
				{
					style = this.FocusCell;
					if( style != null)
					{
						style.RegisterStyleSheetDefinition(cssDef);
					}
				}

				style = this.FocusRow;
				if( style != null)
				{
					style.RegisterStyleSheetDefinition(cssDef);
				}
			}

						
		}

		public void Remove(Janus.Web.GridEX.Internal.FormatStyleInfo style)
		{
			List.Remove(style);
		}

		public void Add(Janus.Web.GridEX.Internal.FormatStyleInfo formatStyle)
		{
			List.Add(formatStyle);
			formatStyle.Init(this);
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo this[StyleType styleType]
		{
			get
			{	
				if (!System.Enum.IsDefined(typeof(StyleType),styleType))
					throw new System.ComponentModel.InvalidEnumArgumentException();

				foreach (Janus.Web.GridEX.Internal.FormatStyleInfo fmt in List)
				{
					if (fmt.StyleType == styleType)
						return fmt;
				}
				return null;
			}
		}


		public System.Collections.ArrayList EnumStyles(StyleType[] styleTypeArray)
		{
			foreach (StyleType st in styleTypeArray)
                if (!System.Enum.IsDefined(typeof(StyleType), st))
					throw new System.ComponentModel.InvalidEnumArgumentException();

			System.Collections.ArrayList styles = new System.Collections.ArrayList();

			foreach (Janus.Web.GridEX.Internal.FormatStyleInfo fmt in List)
				foreach (StyleType st in styleTypeArray)
					if (fmt.StyleType == st)
						styles.Add(fmt);

			return styles;
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo this[StyleType styleType, GridEXFormatStyle gesStyle, Janus.Web.GridEX.Internal.FormatStyleInfo style]
		{
			get
			{										
				foreach (Janus.Web.GridEX.Internal.FormatStyleInfo fmt in List)
					if (	fmt.StyleType == styleType && fmt.FormatStyle != null 
						&& fmt.FormatStyle.IsDefinedFormat(gesStyle)
						&& fmt == style )

						return fmt;

				return null;
			}
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo this[StyleType styleType, GridEXFormatStyle gesStyle]
		{
			get
			{										
				foreach (Janus.Web.GridEX.Internal.FormatStyleInfo fmt in List)
					if (	fmt.IsCustomClass && fmt.StyleType == styleType 
						&&  String.Compare(fmt.FormatStyle.CssClass, gesStyle.CssClass)==0)
							return fmt;

				return null;
			}
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo GetStyleByClass(StyleType styleType, GridEXFormatStyle gesStyle)
		{
			foreach (Janus.Web.GridEX.Internal.FormatStyleInfo fmt in List)
				if (fmt.StyleType == styleType && fmt.FormatStyle != null && fmt.FormatStyle.IsDefinedFormat(gesStyle))
					return fmt;
		
			return null;
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo this[StyleType styleType, GridEXFormatStyle gesStyle, RowType rowType]
		{
			get
			{
				foreach (Janus.Web.GridEX.Internal.FormatStyleInfo fmt in List)
					if (	fmt.StyleType == styleType && fmt.Source is GridEXRow &&
						((GridEXRow) fmt.Source).RowType == rowType
						&& fmt.FormatStyle != null 
						&& fmt.FormatStyle.IsDefinedFormat(gesStyle))
						return fmt;

				return null;
			}
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo[] GetStyleByClasses(StyleType styleType, GridEXFormatStyle gesStyle)
		{
			System.Collections.ArrayList styles = new System.Collections.ArrayList();

			foreach (Janus.Web.GridEX.Internal.FormatStyleInfo fmt in List)
				if (	fmt.StyleType == styleType 
					&& fmt.FormatStyle != null 
					&& fmt.FormatStyle.IsDefinedFormat(gesStyle))
					styles.Add(fmt);
		
			return (Janus.Web.GridEX.Internal.FormatStyleInfo[]) styles.ToArray(typeof(Janus.Web.GridEX.Internal.FormatStyleInfo));

		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo this[StyleType styleType, StyleSheetInfo styleSheetToCheck]
		{
			get
			{										
				foreach (Janus.Web.GridEX.Internal.FormatStyleInfo fmt in List)
					if (	fmt.StyleType == styleType && fmt.Source == styleSheetToCheck)
						return (Janus.Web.GridEX.Internal.FormatStyleInfo) fmt;

				return null;
			}
		}

		public Janus.Web.GridEX.Internal.FormatStyleInfo GetStyle(Janus.Web.GridEX.Internal.FormatStyleInfo formatStyle)
		{
			foreach (Janus.Web.GridEX.Internal.FormatStyleInfo fmt in List)
				if (fmt == formatStyle) 
					return fmt;

			return null;
		}
	}
	#endregion
}
