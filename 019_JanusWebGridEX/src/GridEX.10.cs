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

	public partial class GridEX : DataBoundControl, JNSA, IJanusXmlLayoutsSupport, IJanusControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler
	{
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		#region viewstate support
		protected override void LoadViewState(object savedState)
		{
			object[] myState = savedState as object[];
			if(myState == null) return;
			if(myState.Length != C_GRIDEXVIEWSTATECOUNT)
				throw new ArgumentOutOfRangeException();

			base.LoadViewState(myState[0]);
			if(myState[1] != null)
			{
				if(this.RootTable == null)
					this.SetRootTable(new Janus.Web.GridEX.GridEXTable(this), false);
				((IStateManager)this.RootTable).LoadViewState(myState[1]);
			}
			if(myState[3] != null)
				((IStateManager)this.SelectedItems).LoadViewState(myState[3]);
			if(myState[4] != null)
			{
				if(this._columnsCollection == null) this._columnsCollection = new ArrayList();
				this._columnsCollection.Clear();
				this._columnsCollection.AddRange((object[])myState[4]);
			}
			if(myState[5] != null)
				((IStateManager)this.ClientEvents).LoadViewState(myState[5]);
			if(myState[6] != null)
				((IStateManager)this.Layouts).LoadViewState(myState[6]);
			Func<object>[] styles = new Func<object>[] { () => this.AlternatingRowFormatStyle, () => this.GroupByBoxFormatStyle,
				() => this.GroupByBoxInfoFormatStyle, () => this.GroupRowFormatStyle, () => this.GroupIndentFormatStyle,
				() => this.GroupRowIndentJunctionFormatStyle, () => this.GroupTotalRowFormatStyle, () => this.HeaderFormatStyle,
				() => this.NewRowFormatStyle, () => this.PageNavigatorFormatStyle, () => this.PreviewRowFormatStyle,
				() => this.RowFormatStyle, () => this.SelectedFormatStyle, () => this.TableHeaderFormatStyle,
				() => this.TotalRowFormatStyle, () => this.FocusCellFormatStyle, () => this.RowHotFormatStyle,
				() => this.RowPressedFormatStyle, () => this.FormatStyles, () => this.ScrollBarFormatStyle };
			for(int i = 0; i < styles.Length; i++)
				if(myState[7 + i] != null)
					((IStateManager)styles[i]()).LoadViewState(myState[7 + i]);
			if(myState[27] != null)
				((IStateManager)this.PageNavigatorSettings).LoadViewState(myState[27]);
			if(myState[28] != null)
				((IStateManager)this.BuiltInTexts).LoadViewState(myState[28]);
			if(myState[29] != null)
				((IStateManager)this.SchemeItems).LoadViewState(myState[29]);
		}

		// The number of slots in the grid's saved view state, which LoadViewState reads back.
		private const int C_GRIDEXVIEWSTATECOUNT = 32;

		// Saves the grid's state in the slots LoadViewState reads: the control's own state, the root table, the
		// selected items, the column list, the client events, the layouts, the format styles from the alternating
		// row style to the scroll bars (7 to 26), the page navigator, the built-in texts and the scheme items.
		protected override object SaveViewState()
		{
			object[] myState = new object[C_GRIDEXVIEWSTATECOUNT];
			myState[0] = base.SaveViewState();
			myState[1] = SaveItemState(this.RootTable);
			myState[3] = SaveItemState(this._selectedItems);
			if (this._columnsCollection != null && this._columnsCollection.Count > 0)
				myState[4] = this._columnsCollection.ToArray();
			myState[5] = SaveItemState(this._clientEvents);
			myState[6] = SaveItemState(this._layoutsCollection);
			object[] styles = new object[] { this._alternatingRowStyle, this._groupByBoxStyle, this.acn, this._groupRowStyle,
				this.acq, this.acr, this._groupTotalRowStyle, this._headerStyle, this._newRowStyle, this.acu,
				this._previewRowStyle, this._rowStyle, this._selectedStyle, this.acy, this._totalRowStyle, this.afu,
				this.afn, this.afo, this._styles, this._scrollBars };
			for (int i = 0; i < styles.Length; i++)
				myState[7 + i] = SaveItemState(styles[i]);
			myState[27] = SaveItemState(this._pageNavigatorSettings);
			myState[28] = SaveItemState(this.afp);
			myState[29] = SaveItemState(this.afm);
			return myState;
		}

		private static object SaveItemState(object item)
		{
			return item == null ? null : ((IStateManager)item).SaveViewState();
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			object[] items = new object[] { this.RootTable, this._selectedItems, this._clientEvents, this._layoutsCollection,
				this._alternatingRowStyle, this._groupByBoxStyle, this.acn, this._groupRowStyle, this.acq, this.acr,
				this._groupTotalRowStyle, this._headerStyle, this._newRowStyle, this.acu, this._previewRowStyle, this._rowStyle,
				this._selectedStyle, this.acy, this._totalRowStyle, this.afu, this.afn, this.afo, this._styles, this._scrollBars,
				this._pageNavigatorSettings, this.afp, this.afm };
			foreach(object item in items)
				if(item != null)
					((IStateManager)item).TrackViewState();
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

		protected virtual void AddCustomStyleAttributesToRender(HtmlTextWriter writer)
		{
			if(this.VisualStyle == VisualStyle.Custom || this.IsThemedLayout())
			{
				if(!this.IsHeaderStyleHeader())
				{
					string headerStyleColor = string.Empty;
					if(this.VisualStyle == VisualStyle.Office2003Blue)
					{
						headerStyleColor = "#FDD8AD";
					}
					else if(this.VisualStyle == VisualStyle.Office2003Olive)
					{
						headerStyleColor = "#E7EFC5";
					}
					else if(this.VisualStyle == VisualStyle.Office2003Silver)
					{
						headerStyleColor = "#F9ECE5";
					}
					writer.AddStyleAttribute("border",
						string.Format("1px solid {0}", headerStyleColor));
				}
			}
			else if(this.BorderColor.IsEmpty && this.BorderStyle == BorderStyle.NotSet)
			{
				if(this.BorderWidth.IsEmpty)
				{
					writer.AddStyleAttribute("border-top",
						string.Format("1px solid {0}", ColorTranslator.ToHtml(SystemColors.GrayText)));
					writer.AddStyleAttribute("border-left",
						string.Format("1px solid {0}", ColorTranslator.ToHtml(SystemColors.GrayText)));
					writer.AddStyleAttribute("border-right-color",
						"ActiveBorder #D4D0C8 #D4D0C8 #D4D0C8");
					writer.AddStyleAttribute("border-bottom-color",
						"ActiveBorder #D4D0C8 #D4D0C8 #D4D0C8");
				}
			}
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{	
			if(!this.Width.IsEmpty)
			{
				if(IsChrome)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "hidden");
				}
				else if(!isIPad())
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
				}
			}

			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "2px 2px 2px 2px");

			writer.AddAttribute(HtmlTextWriterAttribute.Name, this.UniqueID);

			if(!this.Enabled)
			{
				writer.AddAttribute("mufag", "true");
			}

			AddCustomStyleAttributesToRender(writer);

			Color tempColor = Color.Empty;
			if(!this.ControlStyle.BackColor.IsEmpty)
			{
				tempColor = this.ControlStyle.BackColor;
				this.ControlStyle.BackColor = Color.Empty;
			}

			base.AddAttributesToRender(writer);

			if(!tempColor.IsEmpty)
			{
				this.ControlStyle.BackColor = tempColor;
			}
		}
		#endregion
	}
}
