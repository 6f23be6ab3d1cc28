using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Resources;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Janus.Data;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		/// <summary>
		/// Registers JavaScript object definition for this control.		
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal void RegisterGridEXClientDefinition()
		{
			if (!IsClientScriptEnabled() || !ShouldRenderClientDefinition()) return;

			#region Registering Grid Extra Options
			string gridOptions = string.Empty;
			if (HasInlineEditCapabilities() || HasGroup())
			{
				Hashtable options = new Hashtable();

				#region Loading option dependencies from Tables
				foreach (GridEXTable currentTable in Tables)
				{
					if (currentTable.IsRendered())
					{
						if (currentTable.h() || (currentTable.ParentTable == null && FilterMode != FilterMode.None))
						{
							foreach (GridEXColumn column in currentTable.Columns)
							{
								EditType editType = column.EditType;

								if (editType == EditType.TextBox && column.AllowEdit())
								{
									if (column.Visible && options[14] == null)
									{
										options[14] =
											string.Format("{0}TextBox1", ClientID);
									}
								}
								else if (editType == EditType.TextBox || ((currentTable.ParentTable == null && column.GetDataTypeCode() == 2) || (column.GetDataTypeCode() == 12)))
								{
									if (column.Visible)
									{
										if (column.PasswordChar != 0 && !column.WordWrap)
										{
											if (options[9] == null)
											{
												options[9] =
													string.Format("{0}TextBox1PWD", ClientID);
											}
										}
										else if (options[2] == null)
										{
											options[2] =
												string.Format("{0}TextBox1MLINE", ClientID);
										}
									}
								}

								if (editType == EditType.CalendarDropDown || ((currentTable.ParentTable == null && column.GetDataTypeCode() == 13)))
								{
									if (column.Visible && options[3] == null)
									{
										options[3] =
											string.Format("{0}TextBox1CLDR", ClientID);
									}
								}

								if (editType == EditType.CalendarCombo && column.Visible && options[4] == null)
								{
									options[4] =
										string.Format("{0}TextBox1CLDRCMB", ClientID);
								}

								if ((editType == EditType.Combo && currentTable.h()) || ((currentTable.ParentTable == null && column.GetDataTypeCode() == 15)))
								{
									if (column.Visible)
									{
										if (column.MultipleValues)
										{
											if (options[105] == null)
											{
												ArrayList list = new ArrayList();
												list.Add(
													string.Format("{0}DropDownList1", column.GetClientIDPrefix()));
												options[105] = list;
											}
											else
											{
												ArrayList list = (ArrayList)options[105];
												if (!list.Contains(string.Format("{0}DropDownList1", column.GetClientIDPrefix())))
												{
													list.Add(
														string.Format("{0}DropDownList1", column.GetClientIDPrefix()));
												}
											}
										}
										else if (options[5] == null)
										{
											ArrayList list = new ArrayList();
											list.Add(
												string.Format("{0}DropDownList1", column.GetClientIDPrefix()));
											options[5] = list;
										}
										else
										{
											ArrayList list = (ArrayList)options[5];
											if (!list.Contains(string.Format("{0}DropDownList1", column.GetClientIDPrefix())))
											{
												list.Add(
													string.Format("{0}DropDownList1", column.GetClientIDPrefix()));
											}
										}
									}
								}

								if ((editType == EditType.DropDownList && currentTable.h()) || ((currentTable.ParentTable == null && column.GetDataTypeCode() == 16)))
								{
									if (column.Visible)
									{
										if (column.MultipleValues)
										{
											if (options[106] == null)
											{
												ArrayList list = new ArrayList();
												list.Add(
													string.Format("{0}DropDownList1", column.GetClientIDPrefix()));
												options[106] = list;
											}
											else
											{
												ArrayList list = (ArrayList)options[106];
												if (!list.Contains(string.Format("{0}DropDownList1", column.GetClientIDPrefix())))
												{
													list.Add(
														string.Format("{0}DropDownList1", column.GetClientIDPrefix()));
												}
											}
										}
										else if (options[6] == null)
										{
											ArrayList list = new ArrayList();
											list.Add(
												string.Format("{0}DropDownList1", column.GetClientIDPrefix()));
											options[6] = list;
										}
										else
										{
											ArrayList list = (ArrayList)options[6];
											if (!list.Contains(string.Format("{0}DropDownList1", column.GetClientIDPrefix())))
											{
												list.Add(
													string.Format("{0}DropDownList1", column.GetClientIDPrefix()));
											}
										}
									}
								}


								if (editType == EditType.NoEdit || currentTable.h())
								{
									if (column.GetDataTypeCode() == 4 && column.Visible)
									{
										if (options[24] == null)
										{
											ArrayList list = new ArrayList();
											list.Add(column.GetClientFormatInfo());
											options[24] = list;
										}
										else
										{
											ArrayList list = (ArrayList)options[24];
											if (!list.Contains(column.GetClientFormatInfo()))
											{
												list.Add(column.GetClientFormatInfo());
											}
										}
									}
								}

								if (editType == EditType.NoEdit || currentTable.h())
								{
									if (column.GetDataTypeCode() == 5 && column.Visible)
									{
										if (options[25] == null)
										{
											ArrayList list = new ArrayList();
											list.Add(column.GetClientFormatInfo());
											options[25] = list;
										}
										else
										{
											ArrayList list = (ArrayList)options[25];
											if (!list.Contains(column.GetClientFormatInfo()))
											{
												list.Add(column.GetClientFormatInfo());
											}
										}
									}
								}

								if (column.DropDown != null)
								{
									if ((editType == EditType.MultiColumnCombo && currentTable.h()) || ((currentTable.ParentTable == null && column.GetDataTypeCode() == 17)))
									{
										if (column.Visible)
										{
											if (options[7] == null)
											{
												ArrayList list = new ArrayList();
												list.Add(column.DropDown.ClientID);
												options[7] = list;
											}
											else
											{
												ArrayList list = (ArrayList)options[7];
												if (!list.Contains(column.DropDown.ClientID))
												{
													list.Add(column.DropDown.ClientID);
												}
											}
										}
									}
								}

								if (column.DropDown != null)
								{
									if ((editType == EditType.MultiColumnDropDown && currentTable.h()) || ((currentTable.ParentTable == null && column.GetDataTypeCode() == 18)))
									{
										if (column.Visible)
										{
											if (options[8] == null)
											{
												ArrayList list = new ArrayList();
												list.Add(column.DropDown.ClientID);
												options[8] = list;
											}
											else
											{
												ArrayList list = (ArrayList)options[8];
												if (!list.Contains(column.DropDown.ClientID))
												{
													list.Add(column.DropDown.ClientID);
												}
											}
										}
									}
								}
							}
						}
					}
				}
				#endregion

				if (options.Count > 0)
				{
					Array optionKeys = Array.CreateInstance(typeof(int), options.Keys.Count);
					options.Keys.CopyTo(optionKeys, 0);
					Array.Sort(optionKeys);
					foreach (int optionKey in optionKeys)
					{
						switch (optionKey)
						{
							case 0:
							case 1:
							case 2:
							case 3:
							case 4:
							case 9:
							case 14:
								if (gridOptions.Length > 0)
								{
									gridOptions += ",";
								}
								gridOptions += ((int)optionKey).ToString();
								gridOptions += ",";
								gridOptions += string.Format("\"{0}\"", options[optionKey]);
								break;
							case 5:
							case 6:
							case 7:
							case 8:
							case 24:
							case 25:
							case 105:
							case 106:
								ArrayList columnsWithOption = (ArrayList)options[optionKey];
								for (int columnIndex = 0; columnIndex < columnsWithOption.Count; columnIndex++)
								{
									if (gridOptions.Length > 0)
									{
										gridOptions += ",";
									}
									gridOptions += ((int)optionKey).ToString();
									gridOptions += ",";
									gridOptions += string.Format("\"{0}\"", columnsWithOption[columnIndex].ToString());
								}
								break;
						}
					}

					gridOptions = "[" + gridOptions + "]";
				}
				else
				{
					gridOptions = null;
				}
			}
			#endregion
            
			#region Declaring JNS_GridEX_<CID> GridEXDefinition Object
			int rowCount = 0;

			{
				if (RootTable != null && !y())
				{
					if (HasComputedColumns())
					{
						for (int rowIndex = 0; rowIndex < Rows.Length; rowIndex++)
						{
							if (Rows[rowIndex].Visible) rowCount++;
						}
					}
					else if (ChildLoadingMode == ChildLoadingMode.OnDemand)
					{
						rowCount = RowCount;
					}
					else
					{
						rowCount = Rows.Length;
					}
					if (RootTable.IsTotalRowVisible() && TotalRowPosition == TotalRowPosition.BottomFixed) rowCount++;
				}
				else if (RootTable != null)
				{
					if (ChildLoadingMode == ChildLoadingMode.OnDemand)
					{
						rowCount = GetPageRowCountForOnDemandVirtualLoading();
					}
					else
					{
						rowCount = GetRowsInPage().Length;
					}
					if (RootTable.IsTotalRowVisible() && TotalRowPosition == TotalRowPosition.BottomFixed) rowCount++;
				}
			}

			StringBuilder header = new StringBuilder();

			header.AppendFormat
			(
@"{0},{1},{2},{3},{4},{5},""{6}"",""{7}"",{8},{9},{10},{11},{12},""{13}"",{14},{15},{16},{17},{18},{19},{20},{21},{22},{23},{24},{25},{26},{27},{28},{29},{30},{31},""{32}"",""{33}"",""{34}"",""{35}"",""{36}"",""{37}"",""{38}"",""{39}"",{40},{41},{42},{43},{44},{45},{46},{47},{48}",
				//{0}
				rowCount,
				//{1}
				RecordCount,
				//{2}
				HasComputedColumns()?1:0,
				//{3}
				ColumnAutoResize?1:0,
				//{4}
				(Height.IsEmpty==false && Height.Type==UnitType.Percentage)?1:0,
				//{5}
				(Width.IsEmpty==false && Width.Type==UnitType.Percentage && ColumnAutoResize==true)?1:0,
				//{6}
				SendHiddenColumnsToClient?1:0,
				//{7}
				(int)ChildLoadingMode,
				//{8}
				(int)SelectionMode,
				//{9}
				GetEditModeScript(),
				//{10}
				SelectOnExpand?1:0,
				//{11}
				((Hierarchical==true || HasGroups()==true)?1:0),
				//{12}
				HasGroups()?1:0,
				//{13}
				(GetRow()!=null && GetRow().Position!=-1 && GetRow().GridEX!=null)?GetRow().GetClientHandle():null,
				//{14}
				ColumnAutoResize?ActualColumnScrollWidth:-1,
				//{15}
				(int)ColumnSetNavigation,
				//{16}
				HasActiveRecord()?1:0,
				//{17}
				(String.IsNullOrEmpty(gridOptions)==false)?gridOptions:"null",
				//{18}
				GetComputedColumnsScript(),
				//{19}
				(HasInlineEditCapabilities())?(HasEditableRecords()?2:1):-1,
				//{20}
				(HasInlineEditCapabilities())?(UpdateOnLeave?1:0):-1,
				//{21}
				(FilterMode!=FilterMode.None)?1:-1,
				//{22}
				HasAlternatingBackColorInColumns()?1:-1,
				//{23}
				HasAlternateRowStyle()?1:-1,
				//{24}
				HasForeColorInColumns()?1:-1,
				//{25}
				HasFormatStylesExceptForeColor()?1:-1,
				//{26}
				HasFontInColumns()?1:-1,
				//{27}
				GetGroupScript(),
				//{28}
				GetGroupByUnitsScript(),
				//{29}
				(int)GroupRowVisualStyle,
				//{30}
				(VisualStyle==VisualStyle.Standard)?0:1,
				//{31}
				(OperationMode==OperationMode.CallBack)?1:0,
				//{32}
				(OperationMode==OperationMode.CallBack)?EncodeScriptStringLiteral(Page.Request.RawUrl):string.Empty,
				//{33}
				(OperationMode==OperationMode.CallBack)?GetPageLink():string.Empty,
				//{34}
				(OperationMode==OperationMode.CallBack)?BuiltInTexts[GridEXBuiltInText.CallBackLoadingText]:string.Empty,
				//{35}
				(OperationMode==OperationMode.CallBack && (HasInlineEditCapabilities() || HasSortingInColumns()))?GetSortLink():string.Empty,
				//{36}
				(OperationMode==OperationMode.CallBack && HasGroup())?GetGroupLink():string.Empty,
				//{37}
				(OperationMode==OperationMode.CallBack)?GetColumnResizeLink():string.Empty,
				//{38}
				(OperationMode==OperationMode.CallBack)?GetColumnMoveLink():string.Empty,
				//{39}
				(OperationMode==OperationMode.CallBack)?BuiltInTexts[GridEXBuiltInText.CallBackLoadingPageText]:string.Empty,
				//{40}
				(!Hierarchical)?-1:(int)RowCheckStateBehavior,
				//{41}
				(RootTable.IsTotalRowVisible() && TotalRowPosition == TotalRowPosition.BottomFixed)?1:0,
				//{42}
				PageNavigatorSettings.CurrentPageIndex,
				//{43}
				PageNavigatorSettings.PageCount,
				//{44}
				PageNavigatorSettings.CurrentPageBlock,
				//{45}
				PageNavigatorSettings.PageBlockSize,
				//{46}
				PageNavigatorSettings.SettingsToString(),
				//{47}
				PageNavigatorSettings.RowsCount,
				//{48}
				(FilterMode!=FilterMode.None)?GetFilterScript():"null"
			);
                
			#region Registering current rows
			StringBuilder sb1 = null;
			if(this.SelectedItems != null)
			{
				if (sb1 == null)
				{
					sb1 = new StringBuilder();
				}
				bool itemFound = false;
				GridEXRow tempRow = null;
				GridEXRow[] currentRows = null;
				int numberOfRows = -1;
				foreach (GridEXSelectedItem selectedItem in SelectedItems)
				{
					if(selectedItem.Position != -1)
					{
						if(y())
						{
							itemFound = false;
							currentRows = GetRowsInPage();
							tempRow = selectedItem.GetRow();
							numberOfRows = currentRows.Length;
							for (int i = 0; i < numberOfRows; i++)
							{
								if (currentRows[i] == tempRow)
								{
									itemFound = true;
									break;
								}
							}
							//filter and new row are always in the current page
							//a new row in a table with parent or a new row at the bottom is not in the current page
							if (!itemFound && tempRow.RowType != RowType.FilterRow && (tempRow.RowType != RowType.NewRecord || tempRow.Table.ParentTable != null || tempRow.Table.GetAddNewRecordPosition() != NewRowPosition.TopRow)) continue;
						}
						else
						{
							tempRow = selectedItem.GetRow();
						}
						if (sb1.Length > 0)
						{
							sb1.Append(",");
						}
						sb1.AppendFormat("\"{0}\"", tempRow.GetClientHandle());
					}
					else
					{
						tempRow = selectedItem.GetRow();
						if(tempRow != null && tempRow.RowType == RowType.NewRecord && tempRow.Table.ParentTable == null)
						{
							if (sb1.Length > 0)
							{
								sb1.Append(",");
							}
							sb1.AppendFormat("\"{0}\"", tempRow.GetClientHandle());
						}
					}
				}
			}
			#endregion

			#region Registering hidden columns
			StringBuilder hiddenColumnsSyncRegistrationStringBuilder = null;
			if (SendHiddenColumnsToClient && HiddenColumnsSync.Count > 0)
			{
				hiddenColumnsSyncRegistrationStringBuilder = new StringBuilder();
				foreach (string key in HiddenColumnsSync.Keys)
				{
					if (hiddenColumnsSyncRegistrationStringBuilder.Length > 0)
					{
						hiddenColumnsSyncRegistrationStringBuilder.Append(",");
					}
					hiddenColumnsSyncRegistrationStringBuilder.AppendFormat("\"{0}\":\"{1}\"", key, ((StringBuilder)HiddenColumnsSync[key]).ToString());
				}
			}
			#endregion

			if (this.T)
			{
				this.ahr.AppendFormat
				(
@"	JNS_GridEX_{0}.c0r=[{1}];jgex.un1(""{0}"");",
					//{0}
					this.ClientID,
					//{1}
					header.ToString()
				);
			}
			else
			{
				this.ahr.AppendFormat
				(
@"	var JNS_GridEX_{0}={{c0:[{1}]}};jgex.un0(""{0}"");",
					//{0}
					this.ClientID,
					//{1}
					header.ToString()
				);
			}

			if (SelectedItems != null&& SelectedItems.Count>0 && sb1 != null)
			{
				if (this.T)
				{
					this.ahr.AppendFormat
					(
@"	JNS_GridEX_{0}.si=[{1}];",
						//{0}
						this.ClientID,
						//{1}
						sb1.ToString()
					);
				}
				else
				{
					this.ahr.AppendFormat
					(
@"	JNS_GridEX_{0}.si=[{1}];",
						//{0}
						this.ClientID,
						//{1}
						sb1.ToString()
					);
				}
			}

			if (calendarsFormattedValues!=null&&calendarsFormattedValues.Length > 0)
			{

				if (this.T)
				{
					this.ahr.AppendFormat
					(
@"	JNS_GridEX_{0}.cvs=[{1}];",
						//{0}
						this.ClientID,
						//{1}
						calendarsFormattedValues
					);
				}
				else
				{
					this.ahr.AppendFormat
					(
@"	JNS_GridEX_{0}.cvs=[{1}];jgex.un4(""{0}"");",
						//{0}
						this.ClientID,
						//{1}
						calendarsFormattedValues
					);
				}
			}
			else if (this.T)
			{
				this.ahr.AppendFormat
				(
@"	JNS_GridEX_{0}.cvs=[""\""]",
					//{0}
					this.ClientID
				);
			}
			else
			{
				this.ahr.AppendFormat
				(
@"	JNS_GridEX_{0}.cvs=null;jgex.un4(""{0}"");",
					//{0}
					this.ClientID
				);
			}

			if (SendHiddenColumnsToClient && hiddenColumnsSyncRegistrationStringBuilder!=null && hiddenColumnsSyncRegistrationStringBuilder.Length>0)
			{
				if (this.T)
				{
					this.ahr.AppendFormat
					(
@"	JNS_GridEX_{0}.hs={{{1}}};",
						//{0}
						this.ClientID,
						//{1}
						hiddenColumnsSyncRegistrationStringBuilder.ToString()
					);
				}
				else
				{
					this.ahr.AppendFormat
					(
@"	JNS_GridEX_{0}.hs={{{1}}};jgex.un3(""{0}"");",
						//{0}
						this.ClientID,
						//{1}
						hiddenColumnsSyncRegistrationStringBuilder.ToString()
					);
				}
			}

			if (currentHierarchicalIndentsLength > 0)
			{
				if (this.T)
				{
					this.ahr.AppendFormat
					(
@"	JNS_GridEX_{0}.hil={1};",
						//{0}
						this.ClientID,
						//{1}
						currentHierarchicalIndentsLength
					);
				}
				else
				{
					this.ahr.AppendFormat
					(
@"	JNS_GridEX_{0}.hil={1};jgex.un5(""{0}"");",
						//{0}
						this.ClientID,
						//{1}
						currentHierarchicalIndentsLength
					);
				}
			}

			if (AllowPaging != AllowPaging.Custom && currentSortCanvasPagedRecords != null && currentSortCanvasPagedRecords.Count > 0 || AllowPaging == AllowPaging.Custom && currentCustomRowIndices != null && currentCustomRowIndices.Count > 0)
			{
				string PFOString = BuildStringForPFO();
				if (this.T)
				{
					this.ahr.AppendFormat
					(
@"	JNS_GridEX_{0}.ps=[{1}];",
						//{0}
						this.ClientID,
						//{1}
						PFOString
					);
				}
				else
				{
					this.ahr.AppendFormat
					(
@"	JNS_GridEX_{0}.ps=[{1}];jgex.un6(""{0}"");",
						//{0}
						this.ClientID,
						//{1}
						PFOString
					);
				}
			}

			if (PageNavigatorSettings.SendFirstRecordPerPage)
			{
				string firstRecordPerPage = PageNavigatorSettings.SendFirstRecordPerPageToString();
				if(!string.IsNullOrEmpty(firstRecordPerPage))
				{
					if (this.T)
					{
						this.ahr.AppendFormat
						(
@"	JNS_GridEX_{0}.fr=[{1}];",
							//{0}
							this.ClientID,
							//{1}
							firstRecordPerPage
						);
					}
					else
					{
						this.ahr.AppendFormat
						(
@"	JNS_GridEX_{0}.fr=[{1}];jgex.un7(""{0}"");",
							//{0}
							this.ClientID,
							//{1}
							firstRecordPerPage
						);
					}
				}
			}

			if (PageNavigatorSettings.SendPageLimits)
			{
				string pageLimits = PageNavigatorSettings.GetRowsLimits();
				if(!string.IsNullOrEmpty(pageLimits))
				{
					if (this.T)
					{
						this.ahr.AppendFormat
						(
@"	JNS_GridEX_{0}.lm=[{1}];",
							//{0}
							this.ClientID,
							//{1}
							pageLimits
						);
					}
					else
					{
						this.ahr.AppendFormat
						(
@"	JNS_GridEX_{0}.lm=[{1}];jgex.un8(""{0}"");",
							//{0}
							this.ClientID,
							//{1}
							pageLimits
						);
					}
				}
			}

			//registration of newrowsectiondata when AddNewRecord is not empty
			string newRecordValues = addNewRecordData.ToClientString();
			if (!string.IsNullOrEmpty(newRecordValues))
			{
				if(this.T)
				{
					this.ahr.AppendFormat
					(
@"	JNS_GridEX_{0}.ar={{{1}}};",
						//{0}
						this.ClientID,
						//{1}
						newRecordValues
					);
				}
				else
				{
					this.ahr.AppendFormat
					(
@"	JNS_GridEX_{0}.ar={{{1}}};jgex.un9(""{0}"");",
						//{0}
						this.ClientID,
						//{1}
						newRecordValues
					);
				}
			}

			//registration of columns origin value
			if (columnsOriginValues != null)
			{
				string originValues = columnsOriginValues.ToClientString();
				if (!string.IsNullOrEmpty(originValues))
				{
					if (this.T)
					{
						this.ahr.AppendFormat
						(
							@"	JNS_GridEX_{0}.ov=[{1}];",
							//{0}
							this.ClientID,
							//{1}
							originValues
						);
					}
					else
					{
						this.ahr.AppendFormat
						(
							@"	JNS_GridEX_{0}.ov=[{1}];jgex.un10(""{0}"");",
							//{0}
							this.ClientID,
							//{1}
							originValues
						);
					}
				}
			}

			if (this.T)
			{
				string callBackScript = GetCallBackUpdateScript();
				if (callBackScript.Length > 0)
				{
					this.ahr.Append(callBackScript);
				}
			}
			RegisterClientScriptBlocks();
			#endregion
		}
	}
}
