/*
 * This part of the grid turns its settings into a layout and answers client callbacks.
 * WriteLayoutProperties compares each grid property with a fixed default and passes only the ones
 * that differ to the layout writer. ReadClientEventsLayout and WriteClientEventsLayout load and
 * save the client-event settings under the "ClientEvents" key. ASP.NET calls the two explicit
 * ICallbackEventHandler members in order: the first only stores the argument and marks the
 * callback, and the second passes that argument to the virtual RaiseCallbackEvent.
 * RaiseCallbackEvent picks a handler from the argument's leading keyword and builds the response
 * text, turning any exception into error XML.
 */
using System;
using System.Drawing.Design;
using System.Net.Mail;
using System.Resources;
using System.Security.Permissions;
using System.Security.Policy;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Schema;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{
	public partial class GridEX : DataBoundControl, IGridEXOwner, IJanusXmlLayoutsSupport, IJanusControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler
	{
		/// <summary>
		/// Each property is written only when it differs from its hard-coded default, so a grid
		/// left entirely at defaults adds no entries here. The constants in each test are the only
		/// record of those defaults, so changing a property's default means changing its test too.
		/// </summary>
		private void WriteLayoutProperties(JanusLayoutWriter writer)
		{
			if (this.AllowAddNew != InheritableBoolean.False)
			{
				writer.AddValue("AllowAddNew", this.AllowAddNew);
			}
			if (this.AllowChildTableGroups)
			{
				writer.AddValue("AllowChildTableGroups", this.AllowChildTableGroups);
			}
			if (!this.AllowColumnDrag)
			{
				writer.AddValue("AllowColumnDrag", this.AllowColumnDrag);
			}
			if (this.AllowDelete != InheritableBoolean.False)
			{
				writer.AddValue("AllowDelete", this.AllowDelete);
			}
			if (this.AllowEdit != InheritableBoolean.False)
			{
				writer.AddValue("AllowEdit", this.AllowEdit);
			}
			if (this.AllowPaging != global::Janus.Web.GridEX.AllowPaging.Automatic)
			{
				writer.AddValue("AllowPaging", this.AllowPaging);
			}
			if (!this.AllowUserInteraction)
			{
				writer.AddValue("AllowUserInteraction", this.AllowUserInteraction);
			}
			if (this.AlternatingColors)
			{
				writer.AddValue("AlternatingColors", this.AlternatingColors);
			}
			// This comparison is ordinal and case-sensitive against "AScending.gif", so a value
			// such as "ascending.gif" does not match and is still written. EditorsFrameUrl below
			// is compared without regard to case.
			if (this.AscendingSortImage != "AScending.gif")
			{
				writer.AddValue("AscendingSortImage", (object)this.AscendingSortImage);
			}
			if (!this.AutomaticSort)
			{
				writer.AddValue("AutomaticSort", this.AutomaticSort);
			}
			// BoundMode is compared with the zero value of its type, and TotalRowPosition is
			// tested the same way further down.
			if (this.BoundMode != 0)
			{
				writer.AddValue("BoundMode", this.BoundMode);
			}
			if (this.CallBackLoadingImage != "LoadingCallback.gif")
			{
				writer.AddValue("CallBackLoadingImage", (object)this.CallBackLoadingImage);
			}
			if (this.CellToolTip != global::Janus.Web.GridEX.CellToolTip.UseCellToolTipText)
			{
				writer.AddValue("CellToolTip", this.CellToolTip);
			}
			// An empty string counts as the default here. Any other string, including whitespace,
			// is written.
			if (this.CellToolTipText != "")
			{
				writer.AddValue("CellToolTipText", (object)this.CellToolTipText);
			}
			if (this.ChildLoadingMode != global::Janus.Web.GridEX.ChildLoadingMode.OnDemand)
			{
				writer.AddValue("ChildLoadingMode", this.ChildLoadingMode);
			}
			if (this.ColumnAutoResize)
			{
				writer.AddValue("ColumnAutoResize", this.ColumnAutoResize);
			}
			if (this.ColumnHeaders != InheritableBoolean.True)
			{
				writer.AddValue("ColumnHeaders", this.ColumnHeaders);
			}
			if (this.ColumnSetHeaders != InheritableBoolean.True)
			{
				writer.AddValue("ColumnSetHeaders", this.ColumnSetHeaders);
			}
			if (this.ColumnSetNavigation != global::Janus.Web.GridEX.ColumnSetNavigation.Row)
			{
				writer.AddValue("ColumnSetNavigation", this.ColumnSetNavigation);
			}
			if (this.DataSourceID != string.Empty)
			{
				writer.AddValue("DataSourceID", (object)this.DataSourceID);
			}
			if (this.DefaultFilterRowComparison != FilterConditionOperator.Default)
			{
				writer.AddValue("DefaultFilterRowComparison", this.DefaultFilterRowComparison);
			}
			if (this.DescendingSortImage != "descending.gif")
			{
				writer.AddValue("DescendingSortImage", (object)this.DescendingSortImage);
			}
			// These image paths have no built-in file name. Any path with at least one character
			// is written, and an empty path is left out.
			if (this.DropDownButtonPressedImage.Length > 0)
			{
				writer.AddValue("DropDownButtonPressedImage", (object)this.DropDownButtonPressedImage);
			}
			if (this.DropDownButtonHotImage.Length > 0)
			{
				writer.AddValue("DropDownButtonHotImage", (object)this.DropDownButtonHotImage);
			}
			if (this.DropDownButtonImage.Length > 0)
			{
				writer.AddValue("DropDownButtonImage", (object)this.DropDownButtonImage);
			}
			// The third argument to string.Compare makes the test ignore case, so
			// "januseditors/editorsframe.aspx" counts as the default and is not written.
			if (string.Compare(this.EditorsFrameUrl, "JanusEditors/EditorsFrame.aspx", true) != 0)
			{
				writer.AddValue("EditorsFrameUrl", (object)this.EditorsFrameUrl);
			}
			if (this.ExpandableGroups != InheritableBoolean.True)
			{
				writer.AddValue("ExpandableGroups", this.ExpandableGroups);
			}
			if (this.FilterMode != global::Janus.Web.GridEX.FilterMode.None)
			{
				writer.AddValue("FilterMode", this.FilterMode);
			}
			if (this.FilterRowButtonStyle != global::Janus.Web.GridEX.FilterRowButtonStyle.ClearButton)
			{
				writer.AddValue("FilterRowButtonStyle", this.FilterRowButtonStyle);
			}
			if (!this.GroupByBoxVisible)
			{
				writer.AddValue("GroupByBoxVisible", this.GroupByBoxVisible);
			}
			// Unit equality checks both the number and the unit type. Unit.Point(16) therefore
			// differs from Unit.Pixel(16) and would be written. Indent and TableSpacing are tested
			// the same way.
			if (this.GroupIndent != Unit.Pixel(16))
			{
				writer.AddValue("GroupIndent", this.GroupIndent);
			}
			if (this.GroupMode != global::Janus.Web.GridEX.GroupMode.Expanded)
			{
				writer.AddValue("GroupMode", this.GroupMode);
			}
			if (this.GroupRowVisualStyle != global::Janus.Web.GridEX.GroupRowVisualStyle.Standard)
			{
				writer.AddValue("GroupRowVisualStyle", this.GroupRowVisualStyle);
			}
			if (this.GroupTotals != global::Janus.Web.GridEX.GroupTotals.Never)
			{
				writer.AddValue("GroupTotals", this.GroupTotals);
			}
			if (this.GroupExpandImage.Length > 0)
			{
				writer.AddValue("GroupExpandImage", (object)this.GroupExpandImage);
			}
			if (this.GroupCollapseImage.Length > 0)
			{
				writer.AddValue("GroupCollapseImage", (object)this.GroupCollapseImage);
			}
			if (this.HeaderSelectorMode != global::Janus.Web.GridEX.HeaderSelectorMode.SelectAllRows)
			{
				writer.AddValue("HeaderSelectorMode", this.HeaderSelectorMode);
			}
			if (this.HideColumnsWhenGrouped != InheritableBoolean.False)
			{
				writer.AddValue("HideColumnsWhenGrouped", this.HideColumnsWhenGrouped);
			}
			if (this.Hierarchical)
			{
				writer.AddValue("Hierarchical", this.Hierarchical);
			}
			if (this.Indent != Unit.Pixel(18))
			{
				writer.AddValue("Indent", this.Indent);
			}
			if (this.InvalidValueAction != global::Janus.Web.GridEX.InvalidValueAction.DiscardChanges)
			{
				writer.AddValue("InvalidValueAction", this.InvalidValueAction);
			}
			if (this.KeepCurrentPage)
			{
				writer.AddValue("KeepCurrentPage", this.KeepCurrentPage);
			}
			if (!this.KeepSelectionOnSort)
			{
				writer.AddValue("KeepSelectionOnSort", this.KeepSelectionOnSort);
			}
			if (this.NewRowPosition != global::Janus.Web.GridEX.NewRowPosition.TopRow)
			{
				writer.AddValue("NewRowPosition", this.NewRowPosition);
			}
			if (this.OperationMode != global::Janus.Web.GridEX.OperationMode.Server)
			{
				writer.AddValue("OperationMode", this.OperationMode);
			}
			if (!this.RepeatBrokenHierarchy)
			{
				writer.AddValue("RepeatBrokenHierarchy", this.RepeatBrokenHierarchy);
			}
			if (this.RepeatHeaders != InheritableBoolean.True)
			{
				writer.AddValue("RepeatHeaders", this.RepeatHeaders);
			}
			if (this.RecordCollapseImage.Length > 0)
			{
				writer.AddValue("RecordCollapseImage", (object)this.RecordCollapseImage);
			}
			if (this.RecordExpandImage.Length > 0)
			{
				writer.AddValue("RecordExpandImage", (object)this.RecordExpandImage);
			}
			if (!this.RenderGroupRowsInStrictMode)
			{
				writer.AddValue("RenderGroupRowsInStrictMode", this.RenderGroupRowsInStrictMode);
			}
			if (this.RightToLeft)
			{
				writer.AddValue("RightToLeft", this.RightToLeft);
			}
			if (this.RowCheckStateBehavior != global::Janus.Web.GridEX.RowCheckStateBehavior.CheckIndividualRows)
			{
				writer.AddValue("RowCheckStateBehavior", this.RowCheckStateBehavior);
			}
			if (this.RowHeaderEditImage != "edit.gif")
			{
				writer.AddValue("RowHeaderEditImage", (object)this.RowHeaderEditImage);
			}
			if (this.RowHeaderFilterImage != "filter.gif")
			{
				writer.AddValue("RowHeaderFilterImage", (object)this.RowHeaderFilterImage);
			}
			if (this.RowHeaderNewImage != "new.gif")
			{
				writer.AddValue("RowHeaderNewImage", (object)this.RowHeaderNewImage);
			}
			if (this.RowHeaderContent != global::Janus.Web.GridEX.RowHeaderContent.RowHeaderText)
			{
				writer.AddValue("RowHeaderContent", this.RowHeaderContent);
			}
			if (this.RowHeaders != InheritableBoolean.False)
			{
				writer.AddValue("RowHeaders", this.RowHeaders);
			}
			if (this.RowStateMode != global::Janus.Web.GridEX.RowStateMode.Complete)
			{
				writer.AddValue("RowStateMode", this.RowStateMode);
			}
			// The selected style is skipped when it is null or has no settings. The inactive style
			// below is written whenever it exists, even if it is empty.
			if (this._selectedStyle != null && !this._selectedStyle.IsEmpty)
			{
				writer.AddValue("SelectedFormatStyle", this._selectedStyle);
			}
			if (this._selectedInactiveStyle != null)
			{
				writer.AddValue("SelectedInactiveFormatStyle", this._selectedInactiveStyle);
			}
			if (this.SelectionMode != global::Janus.Web.GridEX.SelectionMode.SingleSelection)
			{
				writer.AddValue("SelectionMode", this.SelectionMode);
			}
			if (this.SendDataKeyValuesToClient)
			{
				writer.AddValue("SendDataKeyValuesToClient", this.SendDataKeyValuesToClient);
			}
			if (this.SendHiddenColumnsToClient)
			{
				writer.AddValue("SendHiddenColumnsToClient", this.SendHiddenColumnsToClient);
			}
			if (!this.SelectOnExpand)
			{
				writer.AddValue("SelectOnExpand", this.SelectOnExpand);
			}
			if (this.TableHeaders != InheritableBoolean.False)
			{
				writer.AddValue("TableHeaders", this.TableHeaders);
			}
			if (this.TableSpacing != Unit.Pixel(4))
			{
				writer.AddValue("TableSpacing", this.TableSpacing);
			}
			if (this.ToolTip != "")
			{
				writer.AddValue("ToolTip", (object)this.ToolTip);
			}
			if (this.TotalImage != "total.gif")
			{
				writer.AddValue("TotalImage", (object)this.TotalImage);
			}
			if (this.TotalRow != InheritableBoolean.False)
			{
				writer.AddValue("TotalRow", this.TotalRow);
			}
			if (this.TotalRowPosition != 0)
			{
				writer.AddValue("TotalRowPosition", this.TotalRowPosition);
			}
			if (!this.TreeLines)
			{
				writer.AddValue("TreeLines", this.TreeLines);
			}
			if (this.UpdateMode != global::Janus.Web.GridEX.UpdateMode.RowUpdate)
			{
				writer.AddValue("UpdateMode", this.UpdateMode);
			}
			if (!this.UpdateOnLeave)
			{
				writer.AddValue("UpdateOnLeave", this.UpdateOnLeave);
			}
			if (this.UseGroupRowSelector != InheritableBoolean.False)
			{
				writer.AddValue("UseGroupRowSelector", this.UseGroupRowSelector);
			}
			if (this.VisualStyle != global::Janus.Web.GridEX.VisualStyle.Office2003Blue)
			{
				writer.AddValue("VisualStyle", this.VisualStyle);
			}
			// The test uses the BuiltInTexts property, but the value written is the _builtInTexts
			// field itself.
			if (this.BuiltInTexts.IsValueSetted())
			{
				writer.AddValue("BuiltInTexts", this._builtInTexts);
			}
		}

		/// <summary>
		/// Clearing the cached field first means that when the layout has no ClientEvents entry, no
		/// events from before the read remain. When the entry exists, the stored values go into the
		/// object returned by the ClientEvents property.
		/// </summary>
		private void ReadClientEventsLayout(JanusLayoutReader reader)
		{
			if (this._clientEvents != null)
			{
				this._clientEvents = null;
			}
			PropertyValue value = reader["ClientEvents"];
			// A null entry means the layout holds no client events, and the field stays cleared.
			if (value != null)
			{
				value.DeserializeObject(this.ClientEvents);
			}
		}

		/// <summary>
		/// Client events are saved only when the backing object exists, so a grid whose
		/// ClientEvents object was never created adds no entry.
		/// </summary>
		private void WriteClientEventsLayout(JanusLayoutWriter writer)
		{
			if (this._clientEvents != null)
			{
				writer.AddValue("ClientEvents", this._clientEvents);
			}
		}

		/// <summary>
		/// The first keyword that the argument starts with wins, because IndexOf(..., 0) == 0 is a
		/// prefix test. Some keywords begin with others, so those branches also exclude the longer
		/// forms. Example: "DropDownPopupContentByItem..." fails the DropDownPopup test because it
		/// starts with "DropDownPopupContent". It then fails the DropDownPopupContent test because
		/// it starts with "DropDownPopupContentByItem", and it finally reaches its own branch. A
		/// new keyword must be placed, or guarded, with the same care.
		/// </summary>
		protected virtual string RaiseCallbackEvent(string eventArgument)
		{
			// If no keyword matches, renderResult stays false and the caller receives this empty
			// string.
			string result = string.Empty;
			try
			{
				string callbackName = string.Empty;
				bool renderResult = false;
				// A null argument throws here. The catch block below turns that exception into
				// error XML instead of letting it escape.
				if (eventArgument.IndexOf("DrawGrid", 0) == 0)
				{
					this.ProcessDrawGridCallback(eventArgument);
					callbackName = "DrawGrid";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("ColumnsCollapsed", 0) == 0)
				{
					this.ProcessColumnsCollapsedCallback(eventArgument);
					callbackName = "ColumnsCollapsed";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("DropDownPopup", 0) == 0 && eventArgument.IndexOf("DropDownPopupContent", 0) != 0)
				{
					this.ProcessDropDownPopupCallback(eventArgument);
					callbackName = "DropDownPopup";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("GroupPage", 0) == 0)
				{
					this.ProcessGroupPageCallback(eventArgument);
					callbackName = "GroupPage";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("DoubleClick", 0) == 0)
				{
					// Only the keyword matters here. The rest of the argument is not passed to the
					// double-click handler.
					this.OnDoubleClick(EventArgs.Empty);
					callbackName = "DoubleClick";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("DropDownPopupContent", 0) == 0 && eventArgument.IndexOf("DropDownPopupContentByItem", 0) != 0)
				{
					// This content is returned as produced and is not wrapped by
					// GetCallbackResponse, which is why renderResult is false.
					result = this.RenderDropDownPopupContent();
					callbackName = "DropDownPopupContent";
					renderResult = false;
				}
				else if (eventArgument.IndexOf("GroupExpanded", 0) == 0)
				{
					this.ExpandRowFromArgument(eventArgument);
					callbackName = "GroupExpanded";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("FilterRowButtonClick", 0) == 0)
				{
					this.ProcessFilterRowButtonClick();
					callbackName = "FilterRowButtonClick";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("PageSelectedIndexChanged", 0) == 0)
				{
					this.GoToPageFromArgument(eventArgument);
					callbackName = "PageSelectedIndexChanged";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("UpdateRow", 0) == 0)
				{
					this.ProcessUpdateRowCallback(eventArgument);
					callbackName = "UpdateRow";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("CancelRow", 0) == 0)
				{
					this.ProcessCancelRowCallback(eventArgument);
					callbackName = "CancelRow";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("SaveCheckState", 0) == 0)
				{
					// SaveCheckState and SaveCollapseState run the same post-data handling. They
					// differ only in the name given to the response.
					this.RaisePostDataChangedEvent();
					callbackName = "SaveCheckState";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("SaveCollapseState", 0) == 0)
				{
					this.RaisePostDataChangedEvent();
					callbackName = "SaveCollapseState";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("GetHierarchyInfo", 0) == 0)
				{
					// GetHierarchyInfo and GetChildRowsByParentRow return their own strings
					// directly, so GetCallbackResponse is skipped for them.
					result = this.GetHierarchyInfo();
					callbackName = "GetHierarchyInfo";
					renderResult = false;
				}
				else if (eventArgument.IndexOf("GetChildRowsByParentRow", 0) == 0)
				{
					result = this.GetChildRowsByParentRow(eventArgument);
					callbackName = "GetChildRowsByParentRow";
					renderResult = false;
				}
				else if (eventArgument.IndexOf("SelectionChanged", 0) == 0)
				{
					this.SelectRowFromArgument(eventArgument);
					callbackName = "SelectionChanged";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("ColumnSizingByGridData", 0) == 0)
				{
					// ColumnSizingByGridData runs no handler of its own. It only produces the
					// standard rendered response, and GetNextPage below does the same.
					callbackName = "ColumnSizingByGridData";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("DropDownPopupContentByItem", 0) == 0)
				{
					this.ProcessDropDownPopupContentByItem(eventArgument);
					callbackName = "DropDownPopupContentByItem";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("CustomCallBack", 0) == 0)
				{
					this.RaiseCustomCallBackFromArgument(eventArgument);
					callbackName = "CustomCallBack";
					renderResult = true;
				}
				else if (eventArgument.IndexOf("GetNextPage", 0) == 0)
				{
					callbackName = "GetNextPage";
					renderResult = true;
				}
				// Every branch that set renderResult builds its reply through GetCallbackResponse,
				// using the keyword as the callback name.
				if (renderResult)
				{
					result = this.GetCallbackResponse(callbackName, true);
				}
			}
			catch (Exception ex)
			{
				// Any exception thrown during dispatch or response building becomes error XML. The
				// client always receives a string rather than a failed callback.
				result = this.GetErrorXml(ex);
			}
			return result;
		}

		/// <summary>
		/// ASP.NET calls this before GetCallbackResult. The grid only records the argument and sets
		/// isInCallback here, and all processing waits for the second call.
		/// </summary>
		void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
		{
			this.isInCallback = true;
			this.callbackArgument = eventArgument;
		}

		/// <summary>
		/// This uses the argument saved by the interface RaiseCallbackEvent above, so it must run
		/// after that call. Because the work is routed through the protected virtual method,
		/// derived grids can override callback handling.
		/// </summary>
		string ICallbackEventHandler.GetCallbackResult()
		{
			return this.RaiseCallbackEvent(this.callbackArgument);
		}
	}
}
