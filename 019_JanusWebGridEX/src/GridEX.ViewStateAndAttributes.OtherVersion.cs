using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;

using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
	#region GridEX UI Control

	public partial class GridEX : DataBoundControl, IGridEXOwner, IJanusXmlLayoutsSupport, IJanusControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler
	{
		#region viewstate support
		protected override void LoadViewState(object savedState)
		{
			try
			{
				if(savedState == null) return;
				object[] myState = (object[])savedState;
				if(myState == null) return;
				if(myState.Length != C_GRIDEXVIEWSTATECOUNT)
					throw new ArgumentOutOfRangeException();

				bool bXMLLoaded = false;
				base.LoadViewState(myState[0]);
				__loadBackwardStyles();

				if(!IsXMLLayoutLinked())
				{
					if(SupportsCallBackAndXMLLayout())
					{
						if(myState[6] != null)
						{
							((IStateManager)this.Layouts).LoadViewState(myState[6]);
							bXMLLoaded = true;
						}

						this._supportsCallBacks = true;
						this.__dataBind();
						this._supportsCallBacks = false;
					}
					else return;
				}

				this.EnsureChildControls();

				if(myState[1] != null)
				{
					bool bRootCreated = false;
					if(this.RootTable == null)
					{
						this._skipCleaningChildControls = false;
						this.SetRootTable(new Janus.Web.GridEX.GridEXTable(this), false);
						this._skipCleaningChildControls = true;
						bRootCreated = true;
					}

					((IStateManager)this.RootTable).LoadViewState(myState[1]);

					if(bRootCreated) _cleanChildControls();
				}

				if(myState[27] != null)
					if(this.AllowPaging == AllowPaging.Custom && this.RowStateMode == RowStateMode.Lite)
						((GridEXPageIndexBaseObject)this.PageNavigatorSettings).LoadViewState(myState[27]);

				__selectEx(myState[2], false, false);

				if(myState[3] != null)
					((IStateManager)this.SelectedItems).LoadViewState(myState[3]);

				if(myState[4] != null)
				{
					object[] myColCollection = (object[])myState[4];
					if(this._columnsCollection == null) this._columnsCollection = new ArrayList();
					this._columnsCollection.Clear();
					this._columnsCollection.AddRange(myColCollection);
				}

				if(myState[5] != null)
					((IStateManager)this.ClientEvents).LoadViewState(myState[5]);

				if(myState[6] != null)
					if(!bXMLLoaded)
						((IStateManager)this.Layouts).LoadViewState(myState[6]);

				if(myState[7] != null)
					((IStateManager)this.AlternatingRowFormatStyle).LoadViewState(myState[7]);
	            
				if(myState[8] != null)
					((IStateManager)this.GroupByBoxFormatStyle).LoadViewState(myState[8]);

				if(myState[9] != null)
					((IStateManager)this.GroupByBoxInfoFormatStyle).LoadViewState(myState[9]);

				if(myState[10] != null)
					((IStateManager)this.GroupRowFormatStyle).LoadViewState(myState[10]);

				if(myState[11] != null)
					((IStateManager)this.GroupIndentFormatStyle).LoadViewState(myState[11]);

				if(myState[12] != null)
					((IStateManager)this.GroupRowIndentJunctionFormatStyle).LoadViewState(myState[12]);

				if(myState[13] != null)
					((IStateManager)this.GroupTotalRowFormatStyle).LoadViewState(myState[13]);

				if(myState[14] != null)
					((IStateManager)this.HeaderFormatStyle).LoadViewState(myState[14]);

				if(myState[15] != null)
					((IStateManager)this.NewRowFormatStyle).LoadViewState(myState[15]);

				if(myState[16] != null)
					((IStateManager)this.PageNavigatorFormatStyle).LoadViewState(myState[16]);

				if(myState[17] != null)
					((IStateManager)this.PreviewRowFormatStyle).LoadViewState(myState[17]);

				if(myState[18] != null)
					((IStateManager)this.RowFormatStyle).LoadViewState(myState[18]);

				if(myState[19] != null)
					((IStateManager)this.SelectedFormatStyle).LoadViewState(myState[19]);

				if(myState[20] != null)
					((IStateManager)this.TableHeaderFormatStyle).LoadViewState(myState[20]);

				if(myState[21] != null)
					((IStateManager)this.TotalRowFormatStyle).LoadViewState(myState[21]);

				if(myState[22] != null)
					((IStateManager)this.FocusCellFormatStyle).LoadViewState(myState[22]);

				if(myState[23] != null)
					((IStateManager)this.RowHotFormatStyle).LoadViewState(myState[23]);

				if(myState[24] != null)
					((IStateManager)this.RowPressedFormatStyle).LoadViewState(myState[24]);

				if(myState[25] != null)
					((IStateManager)this.FormatStyles).LoadViewState(myState[25]);

				if(myState[26] != null)
					((IStateManager)this.ScrollBarFormatStyle).LoadViewState(myState[26]);

				if(myState[27] != null)
					((IStateManager)this.PageNavigatorSettings).LoadViewState(myState[27]);

				if(myState[28] != null)
					((IStateManager)this.BuiltInTexts).LoadViewState(myState[28]);

				if(myState[29] != null)
					((IStateManager)this.SchemeItems).LoadViewState(myState[29]);

				if(myState[30] != null)
					this.AddedColumnIndexes = new System.Collections.ArrayList((int[])myState[30]);

				if(myState[31] != null)
				{
					this._skipCleaningChildControls = true;
					____loadunboundcolumns(myState[31]);
					this._skipCleaningChildControls = false;
				}

				__cleanViewStateCache();

				this.___cleanCallbackData(false);

				if(this.ViewState[C_CURRENTROWINDEX] != null)
				{
					try
					{
						this.__selectEx(this.__calculateRowNode(
							(int)this.ViewState[C_CURRENTROWINDEX]), false, false);
					}
					catch{}
				}

				if(this._savedStateQueue != null)
				{
					this._savedStateQueue = null;
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();

			if(this.RootTable != null)
				((IStateManager)this.RootTable).TrackViewState();
			if(this._columnsCollection != null)
				((IStateManager)this._columnsCollection).TrackViewState();
			if(this._selectedItems != null)
				((IStateManager)this._selectedItems).TrackViewState();
			if(this._clientEvents != null)
				((IStateManager)this._clientEvents).TrackViewState();
			if(this._layoutsCollection != null)
				((IStateManager)this._layoutsCollection).TrackViewState();
			if(this._alternatingRowStyle != null)
				((IStateManager)this._alternatingRowStyle).TrackViewState();
			if(this._groupByBoxStyle != null)
				((IStateManager)this._groupByBoxStyle).TrackViewState();
			if(this._groupByBoxInfoStyle != null)
				((IStateManager)this._groupByBoxInfoStyle).TrackViewState();
			if(this._groupRowStyle != null)
				((IStateManager)this._groupRowStyle).TrackViewState();
			if(this._groupIndentStyle != null)
				((IStateManager)this._groupIndentStyle).TrackViewState();
			if(this._groupRowIndentJunctionStyle != null)
				((IStateManager)this._groupRowIndentJunctionStyle).TrackViewState();
			if(this._groupTotalRowStyle != null)
				((IStateManager)this._groupTotalRowStyle).TrackViewState();
			if(this._headerStyle != null)
				((IStateManager)this._headerStyle).TrackViewState();
			if(this._newRowStyle != null)
				((IStateManager)this._newRowStyle).TrackViewState();
			if(this._pageNavigatorStyle != null)
				((IStateManager)this._pageNavigatorStyle).TrackViewState();
			if(this._previewRowStyle != null)
				((IStateManager)this._previewRowStyle).TrackViewState();
			if(this._rowStyle != null)
				((IStateManager)this._rowStyle).TrackViewState();
			if(this._selectedStyle != null)
				((IStateManager)this._selectedStyle).TrackViewState();
			if(this._tableHeaderStyle != null)
				((IStateManager)this._tableHeaderStyle).TrackViewState();
			if(this._totalRowStyle != null)
				((IStateManager)this._totalRowStyle).TrackViewState();
			if(this._focusCellStyle != null)
				((IStateManager)this._focusCellStyle).TrackViewState();
			if(this._rowHotStyle != null)
				((IStateManager)this._rowHotStyle).TrackViewState();
			if(this._rowPressedStyle != null)
				((IStateManager)this._rowPressedStyle).TrackViewState();
			if(this._styles != null)
				((IStateManager)this._styles).TrackViewState();
			if(this._scrollBars != null)
				((IStateManager)this._scrollBars).TrackViewState();
			if(this._pageNavigatorSettings != null)
				((IStateManager)this._pageNavigatorSettings).TrackViewState();
			if(this._builtInTexts != null)
				((IStateManager)this._builtInTexts).TrackViewState();
			if(this._schemeItems != null)
				((IStateManager)this._schemeItems).TrackViewState();
			if(this.__standartStylesCacheInfo != null)
				this.__standartStylesCacheInfo.TrackViewState();
			if(this._unboundColumnCollection != null)
				((IStateManager)this._unboundColumnCollection).TrackViewState();
		}
		#endregion

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal protected virtual void RegisterStartupScript()
		{
			if(!IsXMLLayoutLinked() || !SupportsCallBackAndXMLLayout())
				return;

            
			if(this.IsSmallMode())
				return;

			StringBuilder builder = new StringBuilder();


			if(!this.SendHiddenColumnsToClient || this.AddedColumnIndexes.Count == 0)
			{
				if(IsTablet())
				{
					_initScriptBuilder.AppendFormat(GridEXCommon.CacheScripts.C_INITEMPTYHIDDENCOLUMN_TABLET, this.ClientID);
				}
				else
				{
					builder.AppendFormat(GridEXCommon.CacheScripts.C_INITEMPTYHIDDENCOLUMN, this.ClientID);
				}
			}

			if(_columnsCollection == null || _columnsCollection.Count == 0)
			{
				if(IsTablet())
				{
					_initScriptBuilder.AppendFormat(GridEXCommon.CacheScripts.C_INITCOLUMNSCOLLECTION_TABLET, this.ClientID);
				}
				else
				{
					builder.AppendFormat(GridEXCommon.CacheScripts.C_INITCOLUMNSCOLLECTION, this.ClientID);
				}
			}

			if(this.ClientEvents == null || this.ClientEvents.Count == 0)
			{
				if(IsTablet())
				{
					_initScriptBuilder.AppendFormat(GridEXCommon.CacheScripts.C_INITEMPTYEVENTS_TABLET, this.ClientID);
				}
				else
				{
					builder.AppendFormat(GridEXCommon.CacheScripts.C_INITEMPTYEVENTS, this.ClientID);
				}
			}

			string alwaysCallBackVal = this.__generateTriggerString();

			if(IsTablet())
			{
				_initScriptBuilder.AppendFormat(GridEXCommon.CacheScripts.C_INITCLIENTSIDE_TABLET, this.ClientID, alwaysCallBackVal);
			}
			else
			{
				builder.AppendFormat(GridEXCommon.CacheScripts.C_INITCLIENTSIDE, this.ClientID, alwaysCallBackVal);
			}

			if(!this.IsAJaxEnabled())
			{
				if(this._hiddenColumnChooser != null)
				{
					DateTimeFormatInfo myCulture = CultureInfo.CurrentCulture.DateTimeFormat;
					builder.AppendFormat(GridEXCommon.CacheScripts.C_INITCALENDARTEMPLATE,
							  this._hiddenColumnChooser.ClientID,
							  (int)myCulture.FirstDayOfWeek,
							  myCulture.AMDesignator, myCulture.PMDesignator);
				}

				if(this._hiddenFieldChooser != null)
				{
					DateTimeFormatInfo myCulture = CultureInfo.CurrentCulture.DateTimeFormat;
					builder.AppendFormat(GridEXCommon.CacheScripts.C_INITCALENDARTEMPLATE,
						this._hiddenFieldChooser.ClientID,
						(int)myCulture.FirstDayOfWeek,
						myCulture.AMDesignator, myCulture.PMDesignator);
				}
			}

			if(IsTablet())
			{
				_initScriptBuilder.AppendFormat(GridEXCommon.CacheScripts.C_CACHEDATA_TABLET, 
					this.ClientID, this.__GetCacheInPageOnDemand() ? 1 : 0);
				_initScriptBuilder.Append(this.RootTable.getTableCachedData());
			}
			else
			{
				if(this.OperationMode == OperationMode.CallBack)
				{
					foreach(GridEXTable myTable in this.Tables)
					{
						if(myTable.IsMainTable == false && myTable.bindChildTable())
						{
							foreach(GridEXColumn col in myTable.Columns)
							{
								if(col.DropDown != null)
								{
									if(col.EditType == EditType.MultiColumnCombo || col.EditType == EditType.MultiColumnDropDown)
									{
										builder.AppendFormat(GridEXCommon.CacheScripts.C_LOADDATACACHE, col.DropDown.ClientID);
									}
								}
							}
						}
					}
				}
				builder.AppendFormat(GridEXCommon.CacheScripts.C_CACHEDATA, 
					this.ClientID, this.__GetCacheInPageOnDemand() ? 1 : 0,
					this.DataMode == DataMode.Unbound ? 1 : 0);
			}

            if(this.IsAJaxEnabled())
                Janus.Web.Common.JanusCommon.RegisterAJAXClientScriptBlockEx(
                    GetDefaultScriptManager(), this,
                    typeof(GridEX), string.Format("{0}_clientside", this.ClientID),
                    string.Format("__clientside_{0}", this.ClientID),
                    this.__translateGlobalResourceString(builder.ToString(), string.Empty)
                    );
            else
            this.Page.ClientScript.RegisterClientScriptBlock(
				typeof(GridEX), string.Format("{0}_clientside", this.ClientID), 
				string.Format("__GridEX_startup_scripts__{0}(\r\ndoNothing);\r\n", builder.ToString()));

			if(this._columnListSetupScript != null)
			{
				StringBuilder builder2 = new StringBuilder();
				for(int i = 0; i < this._columnListSetupScript.Count; i++)
				{
					if(i > 0) builder2.Append("\r\n");
					builder2.AppendFormat("__GridEX_controlobject_load__{0}", this._columnListSetupScript[i]);
				}
				string setupScript = string.Format(GridEXCommon.CacheScripts.C_INITCOLUMNLISTEDIT, 
					builder2.ToString());

				if(this.IsAJaxEnabled())
					Janus.Web.Common.JanusCommon.RegisterAJAXStartupScriptEx(
						GetDefaultScriptManager(), this,
						typeof(GridEX),
						string.Format("__GridEX_startup_scripts__{0}__1", this.ClientID),
						string.Format("__GridEX_startup_scripts__{0}(event || window.event);", this.ClientID),
						this.__translateGlobalResourceString(setupScript, string.Empty)
						);
				else
				{
					setupScript = string.Format("__GridEX_startup_scripts__{0} = function doNothing()\r\n{{\r\n{1}\r\n}};", this.ClientID, setupScript);

					this.Page.ClientScript.RegisterStartupScript(
						typeof(GridEX), string.Format("__GridEX_startup_scripts__{0}__1", this.ClientID), 
						setupScript);
				}
			}

			if(!string.IsNullOrEmpty(_outlookGroupByBoxClientSide))
			{
				if(this.IsAJaxEnabled())
					Janus.Web.Common.JanusCommon.RegisterAJAXStartupScriptEx(
						GetDefaultScriptManager(), this,
						typeof(GridEX),
						string.Format("__GridEX_outlookGroupByBox_setup_{0}", this.ClientID),
						string.Format("__GridEX_startup_scripts__{0}(evet || window.event);", this.ClientID),
						this.__translateGlobalResourceString(_outlookGroupByBoxClientSide, string.Empty)
						);
				else
				{
					string clientSideScript = string.Format("__GridEX_startup_scripts__{0} = function doNothin()\r\n{{\r\n{1}\r\n}};", this.ClientID, _outlookGroupByBoxClientSide);
					this.Page.ClientScript.RegisterStartupScript(
						typeof(GridEX), string.Format("__GridEX_outlookGroupByBox_setup_{0}", this.ClientID), 
						clientSideScript);
				}
			}
		}
	}
	#endregion
}
