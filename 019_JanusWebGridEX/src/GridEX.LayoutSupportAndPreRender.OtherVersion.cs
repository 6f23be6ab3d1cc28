using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.Internal;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEX:DataBoundControl,IGridEXOwner,IJanusXmlLayoutsSupport,IJanusControl,INamingContainer,IPostBackDataHandler,IPostBackEventHandler,ICallbackEventHandler
	{
		#region PrepareRows
		private void PrepareRows()
		{
			try
            {
				if (RootTable != null)
                {
					RootTable.ResetRenderState();
                }
            
				if (needsRefresh)
                {
					rowsPrepared = false;
                }
		
				needsRefresh = false;
				
				bool alternate = false;
				
				GridEXRow[] rows = null;
        
                if (y())
                {
					EnsureCurrentPage();
					rows = GetRowsInPage();
                }
                else
                    rows = GetRowsWithoutPage();

				//Verifica as hierquias na cache e libera a memria
				if (cachedHierarchyTables != null && cachedHierarchyTables.Count > 0)
                {
					foreach(GridEXTable table in cachedHierarchyTables)
					{
						table.HierarchyRows = null;
						table.GetRenderInfo().AlternatingCounter = 0;
						table.GetRenderInfo().Reset();
					}
					cachedHierarchyTables.Clear();
                }
				if (rowCache != null)
                {
					rowCache.Clear();
                }
			
				if(this.Page.IsPostBack && _selectedItems != null && _selectedItems.Count >0)
				{
					if(_currentRow != null && (object) _currentRow == (object) _selectedItems[0].GetRow())
					{
						if(!_currentRow.IsVisible)
						{
							_selectedItems.avg(_currentRow);
							this._currentRow = null;
						}
					}
					else
					{
						GridEXRow row = _selectedItems[0].GetRow();
						if(row.Position != -1)
							c(row);
					}
				}
			
				if(FilterMode != FilterMode.None)
                {
					AddFixedRow(FilterRow); 
                }
				
				if(RootTable.HasNewRecordRow())
                {
					AddFixedRow(GetNewRecord());
                }
				
				if(TotalRowPosition == TotalRowPosition.BottomFixed && RootTable.IsTotalRowVisible())
                {
					AddFixedRow(GetTotalRow());
                }

				bool selectFirstRow =  (_selectedItems == null || _selectedItems.Count == 0) && SelectionMode != SelectionMode.NoSelection;
            
                foreach(GridEXRow row in rows)
				{
					if(row.Position != -1)
					{
						if (!row.Table.HasHierarchyRows())
						{
							row.Table.HierarchyRows = true;
							row.Table.GetRenderInfo().Reset();
							if (preparedTables == null)
                            {
								preparedTables = new ArrayList();
                            }
							preparedTables.Add(row.Table.GetRenderInfo());
						}
						if((!this.Page.IsPostBack && !isInCallback && selectFirstRow) ||
							(this.Page.IsPostBack && !isInCallback && selectFirstRow))
						{
							if(row.RowType == RowType.Record)
							{
								SelectedItems.AddInternal(row ,false);
								if(_currentRow == null)
									c(row);
								OnSelectionChanged(EventArgs.Empty);
								selectFirstRow = false;
							}
						}

						alternate = false;
						row.PrepareCells();
						row.IsFormatting = true;
						FormatRow(row);
						row.IsFormatting = false;
 				
					
						if(needsRefresh || hierarchyChanged)
						{
							if(!hierarchyChanged || ChildLoadingMode != ChildLoadingMode.OnPageLoad)
							{
								rowStyles.Remove(0, rowStyles.Length);
								if(AlternatingColors)
								{
									foreach(GridEXTable t in Tables)
									{
										t.GetRenderInfo().AlternatingCounter = 0;
									}
								}
								RebuildRows();
								UpdateRows(false);
								PrepareRows();
								return;
							}
						}

						if(row.RowType == RowType.Record && AlternatingColors)
						{
							if(row.ParentRow == null)
							{
								if(((row.GetRenderInfo().AlternatingCounter + 1) % 2) == 0)
                                {
									alternate = true;
                                }
								row.GetRenderInfo().AlternatingCounter ++;
							}
							else
							{
								if(((row.ParentRow.ChildAlternatingCounter + 1) % 2) == 0)
                                {
									alternate= true;
                                }
								row.ParentRow.ChildAlternatingCounter ++;
							}
							row.SetAlternating(alternate);
						}

						((IStyleClassOwner)row).SetStyleClass();
						row.ApplyFormatConditions();
						if(((IStyleClassOwner)row).StyleClass.AppearanceType == StyleType.Row || 
							((IStyleClassOwner)row).StyleClass.AppearanceType == StyleType.RowCondition)
						{
							if(rowStyles.Length > 0)
								rowStyles.Append(",");
							rowStyles.AppendFormat("{{'Key':'{0}','ClassName':'{1}','SelectedClassName':'{2}'}}",
								row.RowIndex,((IStyleClassOwner)row).StyleClass.ClassName,
								((IStyleClassOwner)row).SelectedStyleClass.ClassName);
						}
					}
				}

				if(selectFirstRow && _currentRow == null) //Cursor  selecao inicial
				{
					if(_selectedItems == null ||  _selectedItems.Count == 0) //Define inicialmente a posicao na primeira linha
					{
						foreach(GridEXRow row in rows)
						{
							if(row.Position != -1 && row.RowType != Janus.Web.GridEX.RowType.FilterRow)
							{
								if(!(row.RowType == RowType.NewRecord && 
									row.Table.ParentTable == null))
								{
									SelectedItems.Add(row);
									c(row);
									OnSelectionChanged(EventArgs.Empty);
									break;
								}
							}
						}
					}
				}
				rowsPrepared = true;
			}
			catch (Exception)
			{
				throw;
			}
		}
		#endregion

		#region PrepareRender
		private void PrepareRender(EventArgs e)
		{
			if(RootTable != null)
			{
				RootTable.GetRenderInfo().Reset();
			}
		
			this.rowStyles = new StringBuilder();
			
			if(_renderingEnabled)
				PrepareRows();
			if(_renderingEnabled && rowsUpdatePending)
			{
				this.UpdateRows(false);
				rowsUpdatePending = false;
			}
						
			this.tableStyles = new StringBuilder();

            if (RootTable != null)
            {
                RootTable.GetRenderInfo().WriteStyles(tableStyles);
            }
			this.bIsStarting = true;


			if(_renderingEnabled)
			{
				if(_renderingEnabled)
				{
					//Call Base.OnPreRender
					if(this.preRenderNotifier != null)
						this.preRenderNotifier.Notify(e);
					if(this.secondaryPreRenderNotifier != null)
						this.secondaryPreRenderNotifier.Notify(e);
					base.OnPreRender(e);
				}
			
				if(preparedTables != null && preparedTables.Count > 0)
				{
					foreach(GridEXTableControl t in preparedTables)
					{
						t.WriteStyles(tableStyles);
					}
				}

				if(_renderingEnabled)
				{
					if(IsAjaxCallback())
					{
						styleScript = String.Format("Q('{0}')._BC('{1}');",
							this.ClientID,this.EncodeStyleDefinitions(tableStyles.ToString(),""));
					}
					else
					{
						JanusClient.RegisterCSSDefinition(
							this, tableStyles.ToString(), this.ClientID + "_sample");

						if(this.OperationMode == OperationMode.CallBack)
                        {
                            this.CallBackCSSDefinition = tableStyles.ToString().Trim();
                        }
					}
				}
			
				if(!_renderingEnabled)
				{
					base.OnPreRender(e);
				}
			}
			else
			{
				//Call Base.OnPreRender
				base.OnPreRender(e);
			}

			this.bIsStarting = false;
		}
		#endregion

		#region RegisterStyleDefinitions
		private void RegisterStyleDefinitions(string definitions)
		{
            if (!_renderingEnabled || this.Page.IsCallback)
            {
                return;
            }

            if (String.IsNullOrEmpty(definitions)) return;

			StringBuilder sb = new StringBuilder();

			sb.AppendFormat(@"if(typeof(__cwgex_style__{0}) == 'undefined'){{window.__cwgex_style__{0}=true;if(typeof(document.createStyleSheet)!='undefined') document.createStyleSheet().cssText={1};else document.write('<style type=""text/css"">{0}{{'+{1}+'}}</style>');}}window._JanusEXCID={2};if(typeof(__cwclt)!='undefined') __cwclt = ''+__cwclt+window._JanusEXCID +' ';else __cwclt=''+window._JanusEXCID+' ';", definitions);

            if (IsDesignMode())
            {
                return;
            }
            this.Page.ClientScript.RegisterClientScriptBlock(typeof(GridEX),
						"cwInternalStyles", sb.ToString());
       
		}
		#endregion

		#region RegisterColorScheme
		private void RegisterColorScheme()
		{
            if (!_renderingEnabled)
            {
                return;
            }
			
			if(this.ColorScheme != null)
			{
				string sclUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(GridEX),
								this.ColorScheme.FileName);
                if (_renderingEnabled)
                {
				
					if (IsAjaxCallback())
                    {
						if(deferredStyleSheets == null)
                        {
							deferredStyleSheets = new ArrayList();
                        }
						deferredStyleSheets.Add(sclUrl);
                    }
					else
						JanusClient.RegisterColorSchemeFile(this, sclUrl);
                }

				if(IsExplorerStyle() || IsOffice2003Style())
				{
					sclUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(GridEX),
						String.Format("Janus.Web.GridEX.ClientResources.Styles.{0}.gridEX.css",((object)VisualStyle).ToString().ToLower()));
                    if (_renderingEnabled)
                    {
				
						if (IsAjaxCallback())
						{
							if(deferredStyleSheets == null)
                            {
								deferredStyleSheets = new ArrayList();
                            }
							deferredStyleSheets.Add(sclUrl);
						}
						else
							JanusClient.RegisterColorSchemeFile(this, sclUrl);
                    }
				}
			}
		}
		#endregion

		#region OnPreRender
		/// <summary>
		/// Raises the OnPreRender event (use the Load event when possible).
		/// </summary>
		/// <remarks>
		/// <P>PreRender event occurs before the GridEX control is rendered onscreen, so you can change values before control display.</P>
		/// </remarks>
		/// <param name="e"><see cref="EventArgs"/> object that contains the event data.</param>
		protected override void OnPreRender(EventArgs e)
		{
			if(this.ParentTable != null || this.ParentTableSettingsRowIndex != -1 || this.ParentRow != null)
				validateDataMember = false;

            //Ensure that all DataBound operations took place before 
            //start creating client scripts
            this.EnsureDataBound();           

			validateDataMember = true;

			this._renderingEnabled = true;
			
			this.styleDefinitions = JNSBQ.BuildStyleDefinitions((WebControl) this,this.ID,styleSheetPrefix);

			RegisterStyleDefinitions(styleDefinitions);

			if(!HasClientEvents() && 
				this.OperationMode == OperationMode.CallBack
				&& _renderingEnabled && !IsAjaxCallback() && !isInCallback)
			{
				this._renderingEnabled = false;
			}


			if (this._renderingEnabled)
			{
				if(hierarchyChanged || dataChanged)
				{
					RebuildRows();
					UpdateRows(false);
				}
				
				if(pstrSelectedKeys != null ||
					pendingSelectedRow != null)
				{
					GridEXRow row = null;
					if(pstrSelectedKeys != null)
					{
						JanusRow dataRow = dataView.FindDataRow(pstrSelectedKeys);
						if(dataRow != null)
						{
							row = this.GetRowLocator().GetRow(dataRow);
						}
					}
					else if(pendingSelectedRow != null)
					{
						row = pendingSelectedRow;
					}
					
					if(row != null && row.Position != -1)
					{
						if(GetPageCount() > 0 && this.AllowPaging != AllowPaging.Custom)
						{
							int page = GetPageOfRow(row);
							if(GetCurrentPage() != page && page > 0 && page <= GetPageCount())
							{
								isChangingPage = true;
								ChangePage(GetCurrentPage(), page);
								isChangingPage = false;
							}
						}

						if(row.Selected == false)
						{
							SelectedItems.Clear();
							SelectedItems.AddInternal(row, true);
							OnSelectionChanged(EventArgs.Empty);
						}
						else
						{
							c(row);
						}
					}
				}
				
				pstrSelectedKeys = null;
				pendingSelectedRow = null;
		
				if(RootTable == null)
				{
					if(IsStartup)
					{
						if(!IsColorSchemeSuppressed())
							RegisterColorScheme();
					}
					
                    return;
				}
				
				if(y())
				{
					//Refresh a Page Navigator do topo e do rodap
					foreach (GridEXPageNavigatorPanel panel in this.PageNavigatorSettings.BottomPageNavigatorPanels)
					{
						if (panel is GridEXPageNavigatorTemplatePanel)
						{
							GridEXPageNavigatorTemplatePanel templatePanel = (GridEXPageNavigatorTemplatePanel)panel;
							if ((templatePanel.Template != null) &&
								(templatePanel.TemplatePanel != null) &&
								(templatePanel.TemplatePanel.Parent != null))
							{
								templatePanel.TemplatePanel.DataBind();
							}
						}
					}
					foreach (GridEXPageNavigatorPanel panel in this.PageNavigatorSettings.TopPageNavigatorPanels)
					{
						if (panel is GridEXPageNavigatorTemplatePanel)
						{
							GridEXPageNavigatorTemplatePanel templatePanel = (GridEXPageNavigatorTemplatePanel)panel;
							if ((templatePanel.Template != null) &&
								(templatePanel.TemplatePanel != null) &&
								(templatePanel.TemplatePanel.Parent != null))
							{
								templatePanel.TemplatePanel.DataBind();
							}
						}
					}
				}
			}
			
			this.Page.ClientScript.GetPostBackEventReference(this, "");
			
			if(this.OperationMode == OperationMode.CallBack ||
				HasCallbackEvents())
			{
				this.Page.ClientScript.GetCallbackEventReference(this,"","","");
			}

			PrepareColumns();
			
			if(this.IsStartup)
			{
				if(!IsColorSchemeSuppressed())
					RegisterColorScheme();
			}
			PrepareHierarchy();

			PrepareRender(e);

			if(IsDesignMode())
			{
				//Load the Dropdown when in the Designer.
				if(_dropDownList != null)
				{
					foreach(GridEXDropDown dropDown in _dropDownList)
					{
						dropDown.DesignModeCombo = true;
						dropDown.BindForDesigner(true);
						dropDown.Visible = true;
						dropDown.OnPreRender(e);
						dropDown.DesignModeCombo = false;
					}
				}
			}
			
			if(_renderingEnabled)
			{
				RegisterScriptFiles();
			
				RegisterClientObjects();

				RegisterStyleSheets();
				
				RegisterStartupScript();
			}
			
			this.Page.RegisterRequiresPostBack(this);
			this.Page.RegisterRequiresRaiseEvent(this);
			preRenderDone = true;
		}
		#endregion
	}
}
