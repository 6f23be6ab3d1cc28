/*
 * Builds the grid's client-side output for each request. It chooses which script files to register
 * and emits JavaScript that seeds per-grid objects keyed by ClientID. It registers hidden fields
 * that carry menu, column, filter and row state, and it rebuilds the selected, filter and per-row
 * styles. Most steps branch on the kind of request: AJAX work goes through the script manager
 * cached by GetScriptManager, a normal page through Page.ClientScript, and MVC requests change
 * whether the emitted script names its object directly or through parent. bca pulls image settings
 * from bcz, and ApplyRowStyle fills the shared aea buffer that bct empties before calling bcv.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Janus.Web.GridEX.Internal;
using Janus.Web.GridEX.Design;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// The Janus.GridEX Web control displays information according to a specified data source.
	/// </summary>
	public partial class GridEX : DataBoundControl, IGridEXOwner, IJanusXmlLayoutsSupport, IJanusControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, System.Web.UI.ICallbackEventHandler
	{

		/// <summary>
		/// Appends to ahr a guarded assignment that stores the root table's serialized client state
		/// under this grid's ClientID in var_Janus.m_ss; nothing is appended when there is no root
		/// table, the page is not ready or client script is disabled.
		/// </summary>
		private void bbt()
		{
            if (this.RootTable != null)
            {
                if (!this.IsPageReady() || !this.IsClientScriptEnabled())
                {
                    return;
                }

                StringBuilder state = new StringBuilder();
                this.RootTable.WriteClientState(state);
                // MVC output addresses var_Janus in the current window, other requests address
                // parent.var_Janus; in both, the typeof test skips the assignment when var_Janus
                // is undefined in the current scope.
                if (this.isMVCRequest())
                {
                    ahr.AppendFormat(
                        "if (typeof(var_Janus) != \"undefined\"){{var_Janus.m_ss[\'{0}\'] = {1}; }}",
                        this.ClientID, state);
                }
                else
                {
                    ahr.AppendFormat(
                        "if (typeof(var_Janus) != \"undefined\"){{parent.var_Janus.m_ss[\'{0}\'] = {1}; }}",
                        this.ClientID, state);
                }
                // The root table is cleared only after WriteClientState has filled the buffer, so
                // the emitted state reflects the table before clearing.
                this.RootTable.clear();
            }
		}
		
		/// <summary>
		/// Caches the script manager in ahs after the first non-null lookup; a null result is not
		/// kept, so each later call asks JanusCommon again.
		/// </summary>
		internal object GetScriptManager()
		{
			if (this.ahs == null)
			{
				this.ahs = JanusCommon.GetScriptManager(this);
			}
			return this.ahs;
		}
		
		/// <summary>
		/// Registers the grid's script files unless registration is skipped. On a full page each
		/// group goes through JanusClient.RegisterScripts under its own key. During an AJAX
		/// callback only JNSJS.js is registered that way; the other URLs are gathered and sent as
		/// one block through the script manager at the end.
		/// </summary>
		private void bbu()
		{
			if (this.IsScriptRegistrationSkipped())
			{
				return;
			}
			bool isAjaxCallback = JanusCommon.IsAJAXCallback(this);
			
			string[] mainScripts = new[] {
				this.GetUrl("JNSJS.js")
			};
			
			string[] styleScripts;
			
			string[] callBackScripts;
			
			ArrayList baseScripts;
			JanusClient.RegisterScripts(this, mainScripts, "Janus.Web.GridEX.Scripts.JNSJS.js");

			styleScripts = new string[] {
				this.GetUrl("JNSJSSE.js"),
				this.GetUrl("JNSJSSS.js")
			};
			
			baseScripts = new ArrayList();
			// The two style scripts are registered only outside AJAX callbacks; during a callback
			// they are added to the combined block further down instead.
			if (!isAjaxCallback)
			{
				JanusClient.RegisterScripts(this, styleScripts, "Janus.Web.GridEX.Scripts.JNSJSSE.js");
			}
			// Client events or client column features pull in the base class plus its with-columns
			// and without-columns variants.
			if (this.HasClientEvents() || this.HasClientColumnFeatures())
			{
				if (!isAjaxCallback)
				{
					// On a full page the base class URL is skipped when a block keyed
					// Janus.Web.GridEX.BaseClass.js is already registered on the page; during a
					// callback it is always listed.
					if (!this.Page.ClientScript.IsClientScriptBlockRegistered("Janus.Web.GridEX.BaseClass.js"))
					{
						baseScripts.Add(this.GetUrl("GridEXBaseClass.js"));
					}
				}
				else
				{
					baseScripts.Add(this.GetUrl("GridEXBaseClass.js"));
				}
				baseScripts.Add(this.GetUrl("GridEXBaseClassWithColumns.js"));
				baseScripts.Add(this.GetUrl("GridEXBaseClassWithoutColumns.js"));
				if (!isAjaxCallback)
				{
					// The callback variant joins the base list when either calendar picker field
					// is set or the grid runs in CallBack mode.
					if (this._calendarPicker != null || this._comboCalendarPicker != null || this.OperationMode == Janus.Web.GridEX.OperationMode.CallBack)
					{
						baseScripts.Add(this.GetUrl("GridEXBaseClassWithCallBack.js"));
					}
				}
				if (!isAjaxCallback)
				{
					JanusClient.RegisterScripts(this, (string[]) baseScripts.ToArray(typeof(string)), "Janus.Web.GridEX.Scripts.GridEXBaseClass.js");
				}
			}
			else if (this.HasClientEvents())
			{
				if (!isAjaxCallback)
				{
					if (!this.Page.ClientScript.IsClientScriptBlockRegistered("Janus.Web.GridEX.BaseClass.js"))
					{
						baseScripts.Add(this.GetUrl("GridEXBaseClass.js"));
					}
				}
				else
				{
					baseScripts.Add(this.GetUrl("GridEXBaseClass.js"));
				}
				
				if (!isAjaxCallback)
				{
					if (this._calendarPicker != null || this._comboCalendarPicker != null || this.OperationMode == Janus.Web.GridEX.OperationMode.CallBack)
					{
						baseScripts.Add(this.GetUrl("GridEXBaseClassWithCallBack.js"));
					}
				}
				baseScripts.Add(this.GetUrl("GridEXBaseClassWithoutColumns.js"));
				if (!isAjaxCallback)
				{
					JanusClient.RegisterScripts(this, (string[]) baseScripts.ToArray(typeof(string)), "Janus.Web.GridEX.Scripts.GridEXBaseClass.js");
				}
			}
			// Outside callbacks the callback script is also registered under its own key whenever
			// the grid is in CallBack mode or HasCallBackFeatures is true, even with no client
			// events.
			if (!isAjaxCallback)
			{
				if (this.OperationMode == Janus.Web.GridEX.OperationMode.CallBack || this.HasCallBackFeatures())
				{
					string[] callBackUrls = new string[] {
						this.GetUrl("GridEXBaseClassWithCallBack.js")
					};
					
					callBackScripts = callBackUrls;
					
					JanusClient.RegisterScripts(this, callBackScripts, "Janus.Web.GridEX.Scripts.GridEXBaseClassWithCallBack.js");
				}
			}
			else if (this.OperationMode == Janus.Web.GridEX.OperationMode.CallBack)
			{
				baseScripts.Add(this.GetUrl("GridEXBaseClassWithCallBack.js"));
			}
			// Example: an AJAX callback with client events and CallBack mode lists JNSJS, the two
			// style scripts, BaseClass, WithColumns, WithoutColumns and WithCallBack in that
			// order. The block is keyed Janus.Web.GridEX- plus ClientID, which bca also passes
			// when it registers its own blocks. Nothing is sent when no script manager is found.
			if (isAjaxCallback && this.GetScriptManager() != null)
			{
				StringBuilder scripts = new StringBuilder();
				scripts.AppendFormat(string.Format("{0}{1}{2}", mainScripts[0], styleScripts[0], styleScripts[1]));
				for (int index = 0; index < baseScripts.Count; index++)
				{
					scripts.AppendFormat("{0}", baseScripts[index]);
				}
				
				JanusCommon.RegisterAJAXClientScripts(this.GetScriptManager(), this, typeof(GridEX), string.Format("Janus.Web.GridEX-{0}", this.ClientID), scripts);
			}
		}
		
		/// <summary>
		/// Returns script that assigns column-header and group expand/collapse image URLs to var_tr
		/// for this ClientID. It returns an empty string unless children load on page load. Header
		/// images are written only for hierarchical grids, and group images only when HasGroups is
		/// true.
		/// </summary>
		private string bcz()
		{
			StringBuilder script = new StringBuilder();
			if (this.ChildLoadingMode == Janus.Web.GridEX.ChildLoadingMode.OnPageLoad)
			{
				script = new StringBuilder();
				if (this.Hierarchical)
				{
					string expandedImage = this.GetColumnHeaderExpandedImage();
					// At design time on a non-inherited control, an empty configured image is
					// replaced with the designer's sample bitmap; if the result is still null or
					// empty, a built-in default is used.
					if (this.IsDesignTime() && !this.IsInheritedControl() && expandedImage.Length == 0)
					{
						expandedImage = this.GetDesigner().GetSampleImageUrl("ColumnHeaderExpanded.bmp");
					}
					if (string.IsNullOrEmpty(expandedImage))
					{
						expandedImage = this.GetDefaultCollapseImage();
					}
					if (!this.isMVCRequest())
					{
						script.AppendFormat("var_tr[\'{0}\'].ColHExpandedImage=\'{1}\';", this.ClientID, expandedImage);
					}
					else
					{
						script.AppendFormat("parent.var_tr[\'{0}\'].ColHExpandedImage=\'{1}\';", this.ClientID, expandedImage);
					}
				}
				if (this.Hierarchical)
				{
					string collapsedImage = this.GetColumnHeaderCollapsedImage();
					if (this.IsDesignTime() && !this.IsInheritedControl() && collapsedImage.Length == 0)
					{
						collapsedImage = this.GetDesigner().GetSampleImageUrl("ColumnHeaderCollapsed.bmp");
					}
					if (string.IsNullOrEmpty(collapsedImage))
					{
						collapsedImage = this.GetDefaultExpandImage();
					}
					if (!this.isMVCRequest())
					{
						script.AppendFormat("var_tr[\'{0}\'].ColHCollapsedImage=\'{1}\';", this.ClientID, collapsedImage);
					}
					else
					{
						script.AppendFormat("parent.var_tr[\'{0}\'].ColHCollapsedImage=\'{1}\';", this.ClientID, collapsedImage);
					}
				}
				if (this.HasGroups())
				{
					// && binds tighter than ||, so this reads as (visual-style images and
					// Outlook2003 and no GroupCollapseImage) or (default group images and
					// Outlook2003) or design time. Otherwise an explicit GroupCollapseImage wins,
					// and failing that the default collapse image is used.
					if (this.UseVisualStyleImages() && this.GroupRowVisualStyle == Janus.Web.GridEX.GroupRowVisualStyle.Outlook2003 && GroupCollapseImage.Length == 0 || (this.UseDefaultGroupImages() && this.GroupRowVisualStyle == Janus.Web.GridEX.GroupRowVisualStyle.Outlook2003 || this.IsDesignTime()))
					{
						string groupCollapsedImage = this.GetGroupCollapseImage();
						// On a non-inherited control at design time the designer sample image
						// always replaces GetGroupCollapseImage, even when that method returned a
						// value.
						if (this.IsDesignTime() && !this.IsInheritedControl())
						{
							groupCollapsedImage = this.GetDesigner().GetSampleImageUrl("GroupCollapsed.bmp");
						}
						if (!this.isMVCRequest())
						{
							script.AppendFormat("var_tr[\'{0}\'].GroupCollapsedImage=\'{1}\';", this.ClientID, groupCollapsedImage);
						}
						else
						{
							script.AppendFormat("parent.var_tr[\'{0}\'].GroupCollapsedImage=\'{1}\';", this.ClientID, groupCollapsedImage);
						}
					}
					else if (GroupCollapseImage.Length > 0)
					{
						if (!this.isMVCRequest())
						{
							script.AppendFormat("var_tr[\'{0}\'].GroupCollapsedImage=\'{1}\';", this.ClientID, GroupCollapseImage);
						}
						else
						{
							script.AppendFormat("parent.var_tr[\'{0}\'].GroupCollapsedImage=\'{1}\';", this.ClientID, GroupCollapseImage);
						}
					}
					else if (!this.isMVCRequest())
					{
						script.AppendFormat("var_tr[\'{0}\'].GroupCollapsedImage=\'{1}\';", this.ClientID, this.GetDefaultCollapseImage());
					}
					else
					{
						script.AppendFormat("parent.var_tr[\'{0}\'].GroupCollapsedImage=\'{1}\';", this.ClientID, this.GetDefaultCollapseImage());
					}
				}
				if (this.HasGroups())
				{
					// Same three-way choice as for the collapsed image, applied to the expanded
					// group image and GroupExpandImage.
					if (this.UseVisualStyleImages() && this.GroupRowVisualStyle == Janus.Web.GridEX.GroupRowVisualStyle.Outlook2003 && GroupExpandImage.Length == 0 || (this.UseDefaultGroupImages() && this.GroupRowVisualStyle == Janus.Web.GridEX.GroupRowVisualStyle.Outlook2003 || this.IsDesignTime()))
					{
						string groupExpandedImage = this.GetGroupExpandImage();
						if (this.IsDesignTime() && !this.IsInheritedControl())
						{
							groupExpandedImage = this.GetDesigner().GetSampleImageUrl("GroupExpanded.bmp");
						}
						if (!this.isMVCRequest())
						{
							script.AppendFormat("var_tr[\'{0}\'].GroupExpandedImage=\'{1}\';", this.ClientID, groupExpandedImage);
						}
						else
						{
							script.AppendFormat("parent.var_tr[\'{0}\'].GroupExpandedImage=\'{1}\';", this.ClientID, groupExpandedImage);
						}
					}
					else if (GroupExpandImage.Length > 0)
					{
						if (!this.isMVCRequest())
						{
							script.AppendFormat("var_tr[\'{0}\'].GroupExpandedImage=\'{1}\';", this.ClientID, GroupExpandImage);
						}
						else
						{
							script.AppendFormat("parent.var_tr[\'{0}\'].GroupExpandedImage=\'{1}\';", this.ClientID, GroupExpandImage);
						}
					}
					else if (!this.isMVCRequest())
					{
						script.AppendFormat("var_tr[\'{0}\'].GroupExpandedImage=\'{1}\';", this.ClientID, this.GetDefaultExpandImage());
					}
					else
					{
						script.AppendFormat("parent.var_tr[\'{0}\'].GroupExpandedImage=\'{1}\';", this.ClientID, this.GetDefaultExpandImage());
					}
				}
			}
			return script.ToString();
		}
		
		/// <summary>
		/// Registers the per-grid startup block, which contains the var_eu entry keyed by
		/// EditorsFrameUrl, the var_Janus.set text and, in CallBack mode, the callback URL. It then
		/// registers the image script from bcz. Nothing is registered when the page is not ready,
		/// client script is off or registration is skipped.
		/// </summary>
		private void bca()
		{
			if (!this.IsPageReady() || !this.IsClientScriptEnabled())
			{
				return;
			}
			if (this.IsScriptRegistrationSkipped())
			{
				return;
			}
			StringBuilder script = new StringBuilder();
			script.AppendFormat("var_eu[\'{0}\']={{}};", this.EditorsFrameUrl);

			if (this.IsBrowser("browser"))
			{
				if (this.GetBrowserMajorVersion() >= 6)
				{
					script.Append("var_Janus.set(\'{0}\'\">{1}\">{2}");
				}
				else
				{
					script.Append("var_Janus.set(\'{0}\'\">{1}\">{2}");
				}
			}
			else
			{
			    script.Append("var_Janus.set(\'{0}\'\">{1}\">{2}");
			}
			
			if (this.OperationMode == Janus.Web.GridEX.OperationMode.CallBack)
			{
				script.AppendFormat("var_tr[\'{0}\'].CallBackUrl=\'{1}\';", this.ClientID, this.GetCallbackUrl());
			}
			// AJAX requests register through the script manager, passing the Janus.Web.GridEX-
			// plus ClientID key that bbu uses for its combined block. Full pages use
			// RegisterClientScriptBlock, which ignores a second block with the same type and key
			// on one page.
			if (this.IsAjaxRequest())
			{
				JanusCommon.RegisterAJAXClientScriptBlockEx(this.GetScriptManager(), this, typeof(GridEX), string.Format("Janus.Web.GridEX-ClearClass-{0}", this.ClientID), string.Format("Janus.Web.GridEX-{0}", this.ClientID), this.WrapClientScript(script.ToString(), string.Empty));
			}
			else
			{
				// The escaped format string wraps the built script text at its {0} placeholder.
				this.Page.ClientScript.RegisterClientScriptBlock(typeof(GridEX), string.Format("Janus.Web.GridEX-ClearClass-{0}", this.ClientID), string.Format("<\x73\x63\x72\x69\x70\x74\x20\x74\x79\x70\x65\x3d\x22\x74\x65\x78\x74\x2f\x6a\x61\x76\x61\x73\x63\x72\x69\x70\x74\x22\x3e\x76\x61\x72\x20\x74\x3d\x74\x79\x70\x65\x6f\x66\x20(\x76\x61\x72\x5f\x4a\x61\x6e\x75\x73\x3d\x3d\x22\x75\x6e\x64\x65\x66\x69\x6e\x65\x64\x22\x29\x3f\x77\x69\x6e\x64\x6f\x77\x2e\x6f\x70\x65\x6e\x65\x72\x2e\x76\x61\x72\x5f\x4a\x61\x6e\x75\x73\x3a\x74\x68\x69\x73\x2e\x76\x61\x72\x5f\x4a\x61\x6e\x75\x73\x3b{0}\x3c\x2f\x73\x63\x72\x69\x70\x74\x3e", script.ToString()));
			}
			// The image settings go in a separate UniqueInfo block, registered only when bcz
			// returned non-empty text, which requires OnPageLoad child loading.
			if (this.ChildLoadingMode == Janus.Web.GridEX.ChildLoadingMode.OnPageLoad)
			{
				string imagesScript = this.bcz();
				if (!string.IsNullOrEmpty(imagesScript))
				{
					if (this.IsAjaxRequest())
					{
						JanusCommon.RegisterAJAXClientScriptBlockEx(this.GetScriptManager(), this, typeof(GridEX), string.Format("Janus.Web.GridEX-UniqueInfo-{0}", this.ClientID), string.Format("Janus.Web.GridEX-{0}", this.ClientID), this.WrapClientScript(imagesScript, string.Empty));
					}
					else
					{
						this.Page.ClientScript.RegisterClientScriptBlock(typeof(GridEX), string.Format("Janus.Web.GridEX-UniqueInfo-{0}", this.ClientID), string.Format("<\x73\x63\x72\x69\x70\x74\x20\x74\x79\x70\x65\x3d\x22\x74\x65\x78\x74\x2f\x6a\x61\x76\x61\x73\x63\x72\x69\x70\x74\x22\x3e\x76\x61\x72\x20\x74\x3d\x74\x79\x70\x65\x6f\x66\x20(\x76\x61\x72\x5f\x4a\x61\x6e\x75\x73\x3d\x3d\x22\x75\x6e\x64\x65\x66\x69\x6e\x65\x64\x22\x29\x3f\x77\x69\x6e\x64\x6f\x77\x2e\x6f\x70\x65\x6e\x65\x72\x2e\x76\x61\x72\x5f\x4a\x61\x6e\x75\x73\x3a\x74\x68\x69\x73\x2e\x76\x61\x72\x5f\x4a\x61\x6e\x75\x73\x3b{0}\x3c\x2f\x73\x63\x72\x69\x70\x74\x3e", imagesScript));
					}
				}
			}
		}
		
		/// <summary>
		/// Registers the hidden fields the client script writes into before postback, named with
		/// this grid's ClientID. The AJAX path registers every field empty, while a full page seeds
		/// ColumnHeaderMenu and MenuColumnKey from ach and aci.
		/// </summary>
		private void bce()
		{
			if (!this.IsPageReady())
			{
				return;
			}
			if (this.IsAjaxRequest())
			{
				JanusCommon.RegisterAJAXHiddenField(this.GetScriptManager(), this, string.Format("Janus.Web.GridEX-SelectedColumn-{0}", this.ClientID), string.Empty);
				JanusCommon.RegisterAJAXHiddenField(this.GetScriptManager(), this, string.Format("Janus.Web.GridEX-ColumnHeaderMenu-{0}", this.ClientID), string.Empty);
				JanusCommon.RegisterAJAXHiddenField(this.GetScriptManager(), this, string.Format("Janus.Web.GridEX-MenuVisible-{0}", this.ClientID), string.Empty);
				JanusCommon.RegisterAJAXHiddenField(this.GetScriptManager(), this, string.Format("Janus.Web.GridEX-MenuColumnIndex-{0}", this.ClientID), string.Empty);
				JanusCommon.RegisterAJAXHiddenField(this.GetScriptManager(), this, string.Format("Janus.Web.GridEX-MenuColumnKey-{0}", this.ClientID), string.Empty);
			}
			else
			{
				this.Page.ClientScript.RegisterHiddenField(string.Format("Janus.Web.GridEX-SelectedColumn-{0}", this.ClientID), string.Empty);
				this.Page.ClientScript.RegisterHiddenField(string.Format("Janus.Web.GridEX-ColumnHeaderMenu-{0}", this.ClientID), this.ach.ToString());
				this.Page.ClientScript.RegisterHiddenField(string.Format("Janus.Web.GridEX-MenuVisible-{0}", this.ClientID), string.Empty);
				this.Page.ClientScript.RegisterHiddenField(string.Format("Janus.Web.GridEX-MenuColumnIndex-{0}", this.ClientID), string.Empty);
				this.Page.ClientScript.RegisterHiddenField(string.Format("Janus.Web.GridEX-MenuColumnKey-{0}", this.ClientID), this.aci.ToString());
			}
			// One ColumnFilter field serves the whole grid; the loop breaks at the first table
			// with a drop-down filter, so the field is registered at most once whatever the table
			// count.
			foreach (GridEXTable table in this.Tables)
			{
				if (table.HasDropDownFilter())
				{
					if (this.IsAjaxRequest())
					{
						JanusCommon.RegisterAJAXHiddenField(this.GetScriptManager(), this, string.Format("Janus.Web.GridEX-ColumnFilter-{0}", this.ClientID), string.Empty);
						break;
					}
					else
					{
						this.Page.ClientScript.RegisterHiddenField(string.Format("Janus.Web.GridEX-ColumnFilter-{0}", this.ClientID), string.Empty);
						break;
					}
				}
			}
			// MouseOverRow is registered only when client events, client column features or row
			// hover features are present.
			if (this.HasClientEvents() || this.HasClientColumnFeatures() || this.HasRowHoverFeatures())
			{
				if (this.IsAjaxRequest())
				{
					JanusCommon.RegisterAJAXHiddenField(this.GetScriptManager(), this, string.Format("Janus.Web.GridEX-MouseOverRow-{0}", this.ClientID), string.Empty);
				}
				else
				{
					this.Page.ClientScript.RegisterHiddenField(string.Format("Janus.Web.GridEX-MouseOverRow-{0}", this.ClientID), string.Empty);
				}
			}
		}
		
		/// <summary>
		/// Builds the selected-row style from a copy of SelectedFormatStyle that inherits from
		/// ControlStyle. It stores the style in adh with a class name derived from a key built on
		/// UniqueID. The filter style is added only when a filter mode is set: it starts from
		/// RowFormatStyle, inherits ControlStyle and then merges FilterRowFormatStyle.
		/// </summary>
		private void bcg()
		{
			string styleKey = string.Format("Janus.Web.GridEX-SelectedStyleClass-{0}", this.UniqueID);
			GridEXFormatStyle style = new GridEXFormatStyle(this.SelectedFormatStyle);
			style.InheritFrom(this.ControlStyle);
			style.Key = "Selected";
			this.GetDesignTimeGridEXClass().AddStyle(style);
			this.adh = new InternalStyleBase(StyleType.SelectedRowDefault, style);
			this.adh.ClassName = GridEXHelper.GetClassName(styleKey);
			
			if (this.FilterMode != Janus.Web.GridEX.FilterMode.None)
			{
				style = new GridEXFormatStyle(this.RowFormatStyle);
				style.InheritFrom(this.ControlStyle);
				style.MergeWith(this.FilterRowFormatStyle);
				style.Key = "Filter";
				this.GetDesignTimeGridEXClass().AddStyle(style);
			}
		}
		
		/// <summary>
		/// Rebinds the root table and rebuilds every row's style class; it does nothing without a
		/// root table. Records are bound and item indexes updated before hidden row state and
		/// styles are set. The stylesheet is reset before any row takes a class and SetCSSStyles
		/// runs last, so the CSS reflects only this pass.
		/// </summary>
		internal void bcr()
		{
			if (this.RootTable == null)
			{
				return;
			}
			this.adm = null;
			this.ads = null;
			if (this.RootTable != null)
			{
				this.RootTable.BindRecords();
				this.RootTable.UpdateItemIndex();
			}
			this.SetHiddenRowState();
			GridEXFormatStyle style = new GridEXFormatStyle(this.SelectedFormatStyle);
			style.InheritFrom(this.ControlStyle);
			style.Key = "Selected";
			this.GetDesignTimeGridEXClass().AddStyle(style);
			this.adh = new InternalStyleBase(StyleType.SelectedRowDefault, style);
			// Unlike bcg, this filter style starts from FilterRowFormatStyle and is added whether
			// or not a filter mode is set.
			style = new GridEXFormatStyle(this.FilterRowFormatStyle);
			style.InheritFrom(this.ControlStyle);
			style.Key = "Filter";
			this.GetDesignTimeGridEXClass().AddStyle(style);
			
			if (this.RootTable != null)
			{
				this.RootTable.GetStyleSheet().ResetStyles();
			}
			// The filter, add-new and bottom-fixed total rows get their styles through
			// ApplyRowStyle, which also records their classes in aea.
			if (this.FilterMode != Janus.Web.GridEX.FilterMode.None)
			{
				this.ApplyRowStyle(this.FilterRow);
			}
			if (this.RootTable.HasAddNewRow())
			{
				this.ApplyRowStyle(this.GetNewRow());
			}
			if (this.TotalRowPosition == Janus.Web.GridEX.TotalRowPosition.BottomFixed && this.RootTable.HasTotalRow())
			{
				this.ApplyRowStyle(this.GetTotalRow());
			}
			GridEXRow[] rows = null;
			
			// With paging, EnsureCurrentPage runs before GetRowsInPage so the rows come from a
			// valid page; otherwise every loaded row is styled.
			if (this.utilizingPaging())
			{
				this.EnsureCurrentPage();
				rows = this.GetRowsInPage();
			}
			else
			{
				rows = this.GetLoadedRows();
			}
			
			bool alternate;
			
			int recordIndex;
			
			alternate = false;
			recordIndex = 0;
			// recordIndex counts Record rows only, so group and other rows do not break the
			// alternation. The first record gives (0+1)%2=1 and is not alternate, the second gives
			// 2%2=0 and is alternate. HasAlternateRow is called only for records and only when
			// AlternatingColors is on.
			foreach (GridEXRow row in rows)
			{
				alternate = false;
				row.ResetFormattings();
				if (row.RowType == RowType.Record && this.AlternatingColors)
				{
					if ((recordIndex + 1) % 2 == 0)
					{
						alternate = true;
					}
					recordIndex++;
					row.HasAlternateRow(alternate);
				}
				((IStyleClassOwner) row).SetStyleClass();
			}
			
			if (this.RootTable != null)
			{
				this.RootTable.GetStyleSheet().SetCSSStyles();
			}
		}

        /// <summary>
        /// Resets a row's formatting, saves its state while IsApplyingFormat is true, assigns its
        /// style class and runs its style events. A null row is ignored.
        /// </summary>
        private void ApplyRowStyle(GridEXRow row)
        {
            if (row != null)
            {
                row.ResetFormattings();
                row.IsApplyingFormat = true;
                this.SaveState(row);
                row.IsApplyingFormat = false;
                ((IStyleClassOwner) row).SetStyleClass();
                row.ApplyStyleEvents();

                // Only rows whose class is of type Row or RowCondition are recorded. Each entry
                // maps the row position to its normal and selected class names. Example: rows at
                // positions 0 and 3 give var_rs[0]=['a','b'];var_rs[3]=['c','d'], and the length
                // check keeps the semicolon between entries only.
                if (((IStyleClassOwner) row).StyleClass.GetStyleType() == StyleType.Row ||
                    ((IStyleClassOwner) row).StyleClass.GetStyleType() == StyleType.RowCondition)
                {
                    if (this.aea.Length > 0)
                    {
                        this.aea.Append(";");
                    }
                    this.aea.Append(
                        string.Format(
                            "var_rs[{0}]=[\'{1}\',\'{2}\']", row.GetPosition(),
                            ((IStyleClassOwner) row).StyleClass.ClassName, ((IStyleClassOwner) row).SelectedStyleClass.ClassName));
                }
            }
        }
		
		/// <summary>
		/// Empties the shared aea buffer, when it exists, before calling bcv, so row-style entries
		/// from an earlier pass are not carried over.
		/// </summary>
		internal void bct()
		{
			if (this.aea != null)
			{
				this.aea.Remove(0, this.aea.Length);
			}
			this.bcv();
		}
	}
}
