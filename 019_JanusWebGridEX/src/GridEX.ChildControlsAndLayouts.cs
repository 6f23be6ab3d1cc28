/*
 * Builds the grid's child objects from page markup and from saved layouts. AddParsedSubObject
 * sends each parsed object to its place: tables, predefined and custom format styles, drop-downs,
 * layouts, texts and templates. CreateChildControls rebuilds the page-navigator template
 * containers and the hidden drop-down controls from counts and indexes kept in view state, so a
 * postback finds the same control tree. LoadFromStream, LoadLayout and LoadFromCurrentLayout read
 * a serialized grid state section by section, and GetLayout writes one under the same key. Loading
 * a layout rebinds the grid's data and marks it to bind again before it renders.
 */
namespace Janus.Web.GridEX
{
	using System;
    using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
    using System.Security.Permissions;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;
	using Common = Janus.Web.Common;
	using Localization = Janus.Web.Localization;
	using Data = Janus.Data;
	using Design = Janus.Web.GridEX.Design;
    using System.Security;
	using System.Resources;

	/// <summary>
	/// Represents a GridEX Web server control.
	/// </summary>
	public partial class GridEX : DataBoundControl, IGridEXOwner, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, Common.IJanusControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler
	{
		/// <summary>
		/// Sends a parsed style to the predefined style field its StyleName selects, creating that
		/// field on first use and merging the parsed values into it. For example, a style named
		/// "RowFormatStyle" merges into _rowStyle and returns at once. A null or unmatched name
		/// falls through to the custom style collection instead.
		/// </summary>
		private void AddFormatStyle(GridEXFormatStyle formatStyle)
		{
			string styleName = formatStyle.StyleName;
			if (styleName != null)
			{
				switch(styleName)
				{
					case "AlternatingRowFormatStyle" :
					{
						// The field is created only once, so two parsed styles with the same name
						// merge into one object rather than replacing each other.
						if (_alternatingRowStyle == null)
						{
							_alternatingRowStyle = new GridEXFormatStyle(this, PredefinedStyle.AlternatingRowFormatStyle);
						}
						_alternatingRowStyle.MergeWith(formatStyle);
						// If view state tracking is already running, the merged style starts
						// tracking too, so later changes to it persist across postbacks.
						if (IsTrackingViewState)
						{
							((IStateManager)_alternatingRowStyle).TrackViewState();
						}
						// Returning here skips both the custom collection and the rebind, so a
						// predefined style never marks the root table for rebinding.
						return;
					}
					case "EditorsFormatStyle" :
					{
						if (_editorsStyle == null)
						{
							_editorsStyle = new GridEXFormatStyle(this, PredefinedStyle.EditorsFormatStyle);
						}
						_editorsStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_editorsStyle).TrackViewState();
						}
						return;
					}
					case "FilterRowFormatStyle" :
					{
						if (_filterRowStyle == null)
						{
							_filterRowStyle = new GridEXFormatStyle(this, PredefinedStyle.FilterRowFormatStyle);
						}
						_filterRowStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_filterRowStyle).TrackViewState();
						}
						return;
					}

					case "FocusCellFormatStyle" :
					{
						if (_focusCellStyle == null)
						{
							_focusCellStyle = new GridEXFormatStyle(this, PredefinedStyle.FocusCellFormatStyle);
						}
						_focusCellStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_focusCellStyle).TrackViewState();
						}
						return;
					}

					case "GroupByBoxFormatStyle" :
					{
						if (_groupByBoxStyle == null)
						{
							_groupByBoxStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupByBoxFormatStyle);
						}
						_groupByBoxStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_groupByBoxStyle).TrackViewState();
						}
						return;
					}
					case "GroupByBoxInfoFormatStyle" :
					{
						if (_groupByBoxInfoStyle == null)
						{
							_groupByBoxInfoStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupByBoxInfoFormatStyle);
						}
						_groupByBoxInfoStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_groupByBoxInfoStyle).TrackViewState();
						}
						return;
					}
					case "GroupTotalRowFormatStyle" :
					{
						if (_groupTotalRowStyle == null)
						{
							_groupTotalRowStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupTotalRowFormatStyle);
						}
						_groupTotalRowStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_groupTotalRowStyle).TrackViewState();
						}
						return;
					}
					case "GroupRowFormatStyle" :
					{
						if (_groupRowStyle == null)
						{
							_groupRowStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupRowFormatStyle);
						}
						_groupRowStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_groupRowStyle).TrackViewState();
						}
						return;
					}
					case "GroupIndentFormatStyle" :
					{
						if (_groupIndentStyle == null)
						{
							_groupIndentStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupIndentFormatStyle);
						}
						_groupIndentStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_groupIndentStyle).TrackViewState();
						}
						return;
					}
					case "GroupRowIndentJunctionFormatStyle" :
					{
						if (_groupRowIndentJunctionStyle == null)
						{
							_groupRowIndentJunctionStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupRowIndentJunctionFormatStyle);
						}
						_groupRowIndentJunctionStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_groupRowIndentJunctionStyle).TrackViewState();
						}
						return;
					}
					case "HeaderFormatStyle" :
					{
						if (_headerStyle == null)
						{
							_headerStyle = new GridEXFormatStyle(this, PredefinedStyle.HeaderFormatStyle);
						}
						_headerStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_headerStyle).TrackViewState();
						}
						return;
					}
					case "NewRowFormatStyle" :
					{
						if (_newRowStyle == null)
						{
							_newRowStyle = new GridEXFormatStyle(this, PredefinedStyle.NewRowFormatStyle);
						}
						_newRowStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_newRowStyle).TrackViewState();
						}
						return;
					}
					case "PageNavigatorFormatStyle" :
					{
						if (_pageNavigatorStyle == null)
						{
							_pageNavigatorStyle = new GridEXFormatStyle(this, PredefinedStyle.PageNavigatorFormatStyle);
						}
						_pageNavigatorStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_pageNavigatorStyle).TrackViewState();
						}
						return;
					}
					case "PreviewRowFormatStyle" :
					{
						if (_previewRowStyle == null)
						{
							_previewRowStyle = new GridEXFormatStyle(this, PredefinedStyle.PreviewRowFormatStyle);
						}
						_previewRowStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_previewRowStyle).TrackViewState();
						}
						return;
					}
					case "RowFormatStyle" :
					{
						if (_rowStyle == null)
						{
							_rowStyle = new GridEXFormatStyle(this, PredefinedStyle.RowFormatStyle);
						}
						_rowStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_rowStyle).TrackViewState();
						}
						return;
					}
					case "SelectedFormatStyle" :
					{
						if (_selectedStyle == null)
						{
							_selectedStyle = new GridEXFormatStyle(this, PredefinedStyle.SelectedFormatStyle);
						}
						_selectedStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_selectedStyle).TrackViewState();
						}
						return;
					}
					case "TableHeaderFormatStyle" :
					{
						if (_tableHeaderStyle == null)
						{
							_tableHeaderStyle = new GridEXFormatStyle(this, PredefinedStyle.TableHeaderFormatStyle);
						}
						_tableHeaderStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_tableHeaderStyle).TrackViewState();
						}
						return;
					}
					case "TotalRowFormatStyle" :
					{
						if (_totalRowStyle == null)
						{
							_totalRowStyle = new GridEXFormatStyle(this, PredefinedStyle.TotalRowFormatStyle);
						}
						_totalRowStyle.MergeWith(formatStyle);
						if (IsTrackingViewState)
						{
							((IStateManager)_totalRowStyle).TrackViewState();
						}
						return;
					}
				}
			}
			// The collection is created on first use and owned by this grid.
			if (_styles == null)
			{
				_styles = new GridEXFormatStyleCollection(this);
			}
			_styles.Add(formatStyle);
			// A new custom style may change how existing rows render, so the root table is told to
			// rebind.
			SetRootTableRebind();
		}
		private void ProcessDropDowns()
		{
			// Offers every drop-down to every table; it is called from AddParsedSubObject once
			// both the root table and the drop-down list exist.
			foreach (GridEXDropDown dropDown in this.DropDowns)
			{
				ProcessDropDown(dropDown);
			}
		}
		private void SetRootTableRebind()
		{
			// Before the root table is parsed there is nothing to rebind, and the call does
			// nothing.
			if (RootTable != null)
			{
				RootTable.SetRebind(true);
			}
		}
		private void ProcessDropDown(GridEXDropDown dropDown)
		{
			// Only tables with at least one column receive the drop-down; empty or column-less
			// tables are skipped.
			foreach (GridEXTable table in Tables)
			{
				if (table.Columns != null && table.Columns.Count > 0)
				{
					table.AddDropDown(dropDown);
				}
			}
		}

		/// <summary>
		/// We parse <see cref="GridEXTable"/>, <see cref="GridEXFormatStyle"/>, <see cref="GridEXDropDown"/> and 
		/// other objects that may be added to the <see cref="GridEX"/> control from markup at runtime, and add them
		/// to appropriated collections.
		/// </summary>
		/// <param name="obj">The <see cref="object"/> being parsed from markup.</param>
		protected override void AddParsedSubObject(object obj)
		{
			// Tables and drop-downs may appear in markup in either order, so whichever arrives
			// second triggers ProcessDropDowns.
			if (obj is GridEXTable)
			{
                SetRootTable((GridEXTable)obj);
                ((GridEXTable)obj).SetOwner();

                if (this._dropDownList != null)
				{
					ProcessDropDowns();
				}
			}
            else if (obj is GridEXFormatStyle)
			{
				AddFormatStyle((GridEXFormatStyle)obj);
			}
            else if (obj is GridEXScrollBarFormatStyle)
			{
				// Whatever object is created here is replaced on the next line by the parsed
				// instance.
				if (_scrollBars == null)
				{
					_scrollBars = new GridEXScrollBarFormatStyle();
				}
				_scrollBars = (GridEXScrollBarFormatStyle)obj;
			}
            else if (obj is GridEXDropDown)
			{
				if (this._dropDownList == null)
				{
					this._dropDownList = new GridEXDropDownCollection(this);
				}
				this._dropDownList.Add((GridEXDropDown)obj, false);
				if (RootTable != null)
				{
					ProcessDropDowns();
				}
			}
            else if (obj is GridEXClientEvents)
			{
				_clientEvents = (GridEXClientEvents)obj;
			}
			else if (obj is GridEXLayout)
			{
				// The layout is added to the collection before EndParse runs on it.
				if (_layoutsCollection == null)
				{
					_layoutsCollection = new GridEXLayoutCollection(this);
				}
				GridEXLayout layout = (GridEXLayout)obj;
				_layoutsCollection.Add(layout);
				layout.EndParse();
				// When several parsed layouts are marked as current, the last one parsed becomes
				// _layout.
				if (layout.IsCurrentLayout)
				{
					_layout = layout;
					_layout.SetGrid(this);
				}
			}
			else if (obj is GridEXPageNavigatorSettings)
			{
				_pageNavigatorSettings = (obj as GridEXPageNavigatorSettings);
				// Gives the settings a back reference to this grid.
				_pageNavigatorSettings._gridEX = this;
			}
			else if (obj is GridEXStoredBuiltInText)
			{
				GridEXStoredBuiltInText text = obj as GridEXStoredBuiltInText;
				// A later entry for the same built-in text overwrites an earlier one.
				this.BuiltInTexts[text.GridEXBuiltInText] = text.Text;
			}
			else if (obj is StoredSchemeItem)
			{
				StoredSchemeItem item = obj as StoredSchemeItem;
				// UseID is cast to GridEXSchemeItem to form the key, so a later item with the same
				// id overwrites an earlier one.
				this.SchemeItems[(GridEXSchemeItem)item.UseID] = item.CSS;
			}
            else if (obj is GridEXCallBackClientSideTemplates)
			{
				_callBackClientTemplates = obj as GridEXCallBackClientSideTemplates;
				// Gives the templates a back reference to this grid.
				_callBackClientTemplates.mw = this;
			}
		}
		/// <summary>
		/// Builds the page-navigator template containers in one of two ways and then instantiates
		/// the templates into them. When isBinding is false, as in CreateChildControls, containers
		/// are recreated from the markers and index arrays kept in view state. When it is true,
		/// they are built from the current PageNavigatorSettings. Containers are added to Controls
		/// before the templates are instantiated in them.
		/// </summary>
		private void CreatePageNavigatorTemplates(bool isBinding)
		{
			int index, length;
			int[] arr;
			int topIndex;
			int[] topPnpIndexes;

			if (!isBinding)
			{
				// Recreate Template of PageNavigator if exists
				if (this.ViewState[Localization.Translate("fff-bdbhau-nfttupzuuwvmbufUfncmbufQbhfObwjhbupsTfuujohtQfstjtufodfLfz")] != null)
				{
					// Only the presence of the view state entry matters here; its value is not
					// read.
					_pageNavigatorTemplate = new GridEXPageNavigatorTemplate(this.PageNavigatorSettings);
				}
				else
				{
					_pageNavigatorTemplate = null;
				}
				if (_pageNavigatorTemplate != null)
				{
					this.Controls.Add(_pageNavigatorTemplate);
				}
				// Recreate top PNP if exists
				if (this.ViewState[Localization.Translate("fff-bdbhau-nfttupzuuwvmbufUpqOjoPwfsmbqqjohPwfsmbqgmsLfzR")] != null)
				{
					index = 0;
					// arr holds the positions of the top panels that had containers. For example,
					// arr {0, 2} with panels [template, plain, template] recreates containers for
					// panels 0 and 2 and places them in slots 0 and 1.
					arr = (int[])this.ViewState[Localization.Translate("fff-bdbhau-nfttupzuuwvmbufUpqOjoPwfsmbqqjohPwfsmbqgmsLfzR")];
					this.tnpTemplateContainers = new GridEXTemplatePanel[arr.Length];
					foreach (GridEXPageNavigatorPanel panel in PageNavigatorSettings.TopPageNavigatorPanels)
					{
						if (panel is GridEXPageNavigatorTemplatePanel)
						{
							// Panels whose position is not in the stored array get no container,
							// even if they are template panels.
							if (Array.IndexOf(arr, PageNavigatorSettings.TopPageNavigatorPanels.IndexOf(panel)) >= 0)
							{
								this.tnpTemplateContainers[index] = new GridEXTemplatePanel((GridEXPageNavigatorTemplatePanel)panel);
								index++;
							}
						}
					}
				}
				else
				{
					this.tnpTemplateContainers = null;
				}
				if (this.tnpTemplateContainers != null)
				{
					foreach (GridEXTemplatePanel container in this.tnpTemplateContainers)
					{
						// Slots with no matching panel stay null and are skipped.
						if (container != null)
						{
							this.Controls.Add(container);
						}
					}
				}
				// Recreate bottom PNP if exists
				if (this.ViewState[Localization.Translate("fff-bdbhau-nfttupzuuwvmbufCpuupoOjoQbhfObwjhbupsQbofmsLfzR")] != null)
				{
					topIndex = 0;
					// The same rebuild as for the top panels, using the stored positions of the
					// bottom panels.
					topPnpIndexes = (int[])this.ViewState[Localization.Translate("fff-bdbhau-nfttupzuuwvmbufCpuupoOjoQbhfObwjhbupsQbofmsLfzR")];
					this.bnpTemplateContainers = new GridEXTemplatePanel[topPnpIndexes.Length];
					foreach (GridEXPageNavigatorPanel panel in PageNavigatorSettings.BottomPageNavigatorPanels)
					{
						if (panel is GridEXPageNavigatorTemplatePanel)
						{
							if (Array.IndexOf(topPnpIndexes, PageNavigatorSettings.BottomPageNavigatorPanels.IndexOf(panel)) >= 0)
							{
								this.bnpTemplateContainers[topIndex] = new GridEXTemplatePanel((GridEXPageNavigatorTemplatePanel)panel);
								topIndex++;
							}
						}
					}
				}
				else
				{
					this.bnpTemplateContainers = null;
				}
				if (this.bnpTemplateContainers != null)
				{
					foreach (GridEXTemplatePanel container in this.bnpTemplateContainers)
					{
						if (container != null)
						{
							this.Controls.Add(container);
						}
					}
				}
			}
			else
			{
				// The binding path reads the current settings rather than view state.
				if (PageNavigatorSettings.PageNavigatorTemplate != null)
				{
					this._pageNavigatorTemplate = new GridEXPageNavigatorTemplate(this.PageNavigatorSettings);
					this.Controls.Add(_pageNavigatorTemplate);
				}

				tnpTemplateContainers = null;
				length = PageNavigatorSettings.TopPageNavigatorPanels.Count;
				if (length > 0)
				{
					index = 0;
					// The array is sized to the total panel count, so slots stay null when panels
					// are not template panels or have no template. For example, 3 panels with one
					// template give one filled slot and two nulls, which later loops skip.
					tnpTemplateContainers = new GridEXTemplatePanel[length];
					foreach (GridEXPageNavigatorPanel pnp in PageNavigatorSettings.TopPageNavigatorPanels)
					{
						if (pnp is GridEXPageNavigatorTemplatePanel)
						{
							if (((GridEXPageNavigatorTemplatePanel)pnp).Template != null)
							{
								this.tnpTemplateContainers[index] = new GridEXTemplatePanel((GridEXPageNavigatorTemplatePanel)pnp);
								this.Controls.Add(this.tnpTemplateContainers[index]);
								index++;
							}
						}
					}
				}
				this.bnpTemplateContainers = null;
				length = PageNavigatorSettings.BottomPageNavigatorPanels.Count;
				if (length > 0)
				{
					index = 0;
					this.bnpTemplateContainers = new GridEXTemplatePanel[length];
					foreach (GridEXPageNavigatorPanel pnp in PageNavigatorSettings.BottomPageNavigatorPanels)
					{
						if (pnp is GridEXPageNavigatorTemplatePanel)
						{
							if (((GridEXPageNavigatorTemplatePanel)pnp).Template != null)
							{
								this.bnpTemplateContainers[index] = new GridEXTemplatePanel((GridEXPageNavigatorTemplatePanel)pnp);
								this.Controls.Add(this.bnpTemplateContainers[index]);
								index++;
							}
						}
					}
				}
			}
			// This step runs on both paths. It also creates the container when a navigator
			// template is set but the view state marker was missing.
			if (PageNavigatorSettings.PageNavigatorTemplate != null)
			{
				if (this._pageNavigatorTemplate == null)
				{
					this._pageNavigatorTemplate = new GridEXPageNavigatorTemplate(this.PageNavigatorSettings);
					this.Controls.Add(this._pageNavigatorTemplate);
				}
				ITemplate template = PageNavigatorSettings.PageNavigatorTemplate;
				// The template is instantiated into a container that is already in Controls.
				template.InstantiateIn(this._pageNavigatorTemplate);
			}
			if (this.tnpTemplateContainers != null)
			{
				foreach (GridEXTemplatePanel container in this.tnpTemplateContainers)
				{
					if (container != null)
					{
						if (container.Owner.Template != null)
						{
							container.Owner.Template.InstantiateIn(container);
						}
					}
				}
			}
			if (this.bnpTemplateContainers != null)
			{
				foreach (GridEXTemplatePanel container in this.bnpTemplateContainers)
				{
					if (container != null)
					{
						if (container.Owner.Template != null)
						{
							container.Owner.Template.InstantiateIn(container);
						}
					}
				}
			}
		}
		/// <summary>
		/// Recreates the drop-down child controls. On postback, when not binding and not loading a
		/// layout, it rebuilds empty drop-downs to the count kept in view state. It then adds each
		/// drop-down to Controls and hides it.
		/// </summary>
		private void CreateDropDowns(bool isBinding)
		{
			// Crear DropDowns dentro de este control (se exigen para el funcionamiento de la grilla)
			if (!isBinding && this.ViewState[Localization.Translate("fff-bdbhau-nfttupzuuwvmbufESptEpxot")] != null && !isLayoutLoading)
			{
				int dropDownsCount = (int)this.ViewState[Localization.Translate("fff-bdbhau-nfttupzuuwvmbufESptEpxot")];
				// clearCollection is set before Clear, and Clear runs before the new drop-downs
				// are added.
				this.DropDowns.clearCollection = true;
				this.DropDowns.Clear();
				for (int i = 0; i < dropDownsCount; ++i)
				{
					GridEXDropDown dropDown = new GridEXDropDown();
					this.DropDowns.Add(dropDown, true);
				}
			}
			if (this._dropDownList != null)
			{
				foreach (GridEXDropDown dDown in this.DropDowns)
				{
					// During a callback the drop-downs are neither bound nor added to Controls;
					// they are only hidden.
					if (!this.Page.IsCallback)
					{
						// Late-binding drop-downs are skipped here even while the grid binds.
						if (isBinding && !dDown.IsLateBinding)
						{
							dDown.DataBind();
						}
						this.Controls.Add(dDown);
					}
					// Visible is false, so ASP.NET does not render the drop-downs as standalone
					// controls.
					dDown.Visible = false;
				}
			}
		}
		/// <summary>
		/// Rebuilds the child tree from scratch using the view state path. Navigator containers are
		/// added before drop-downs, which fixes their order among the children.
		/// </summary>
		protected override void CreateChildControls()
		{
			this.ChildControlsCreated = false;
			this.Controls.Clear();
			this.ClearChildState();
			CreatePageNavigatorTemplates(false);
			this.CreateDropDowns(false);
		}

		/// <summary>
		/// Reads a serialized grid state section by section, choosing sections with
		/// persistenceMode. None is treated as All. The last loaded layout strings are cleared
		/// first.
		/// </summary>
		internal void LoadFromStream(Janus.Windows.Common.Layouts.JanusLayoutReader reader, LayoutPersistenceMode persistenceMode)
		{
			this.lastLoadedLayoutString = null;
			this.lastLoadedQualifiedLayoutString = null;
			LayoutPersistenceMode layoutPersistenceMode = persistenceMode;
			if (persistenceMode == LayoutPersistenceMode.None)
			{
				layoutPersistenceMode = LayoutPersistenceMode.All;
			}

			bool readTableStructuresFlag = true;
			bool readFormatStylesFlag = true;
			bool readDropDownsFlag = true;
			bool readAppearancePropertiesFlag = true;
			bool readOtherPropertiesFlag = true;
			if (layoutPersistenceMode != LayoutPersistenceMode.None)
			{
				// For example, TableStructure | FormatStyles reads styles and the root table and
				// skips drop-downs, appearance and other properties.
				readTableStructuresFlag = ((layoutPersistenceMode & LayoutPersistenceMode.TableStructure) != LayoutPersistenceMode.None);
				readFormatStylesFlag = ((layoutPersistenceMode & LayoutPersistenceMode.FormatStyles) != LayoutPersistenceMode.None);
				readDropDownsFlag = ((layoutPersistenceMode & LayoutPersistenceMode.DropDowns) != LayoutPersistenceMode.None);
				readAppearancePropertiesFlag = ((layoutPersistenceMode & LayoutPersistenceMode.AppearanceProperties) != LayoutPersistenceMode.None);
				readOtherPropertiesFlag = ((layoutPersistenceMode & LayoutPersistenceMode.OtherProperties) != LayoutPersistenceMode.None);
			}
			if (readFormatStylesFlag)
			{
				Janus.Windows.Common.Layouts.PropertyValue formatStylesProperty = reader[Localization.Translate("tuzmfTuzmfttUuzqfT")];
				if (formatStylesProperty != null)
				{
                    // Existing custom styles are cleared only when the reader holds a styles
                    // section; otherwise they stay as they are.
                    if (_styles != null)
                    {
                        _styles.Clear();
                    }
					reader.DeserializeObject(Localization.Translate("tuzmfTuzmfttUuzqfT"), this.FormatStyles);
				}
			}
			if (readDropDownsFlag)
			{
				Janus.Windows.Common.Layouts.PropertyValue dropDownsProperty = reader[Localization.Translate("ESptEpxot")];
				if (dropDownsProperty != null)
				{
					// Setting isLayoutLoading makes CreateDropDowns skip its view state rebuild,
					// so the drop-downs read here survive.
					if (this.isExpandDropDownsCollectionNeeded)
					{
						this.isLayoutLoading = true;
					}
					if (this._dropDownList == null)
					{
						this._dropDownList = new GridEXDropDownCollection(this);
					}
					dropDownsProperty.DeserializeObject(this._dropDownList);
				}
			}
			if (readTableStructuresFlag)
			{
				// With isSelectableFields, the section is read into the existing root table, and
				// nothing happens if there is none. Otherwise a new main table replaces it.
				if (isSelectableFields)
				{
					Janus.Windows.Common.Layouts.PropertyValue rootTableProperty = reader[Localization.Translate("sppuUbcmf")];
					if (rootTableProperty != null && RootTable != null)
					{
						rootTableProperty.DeserializeObject(RootTable);
					}
				}
				else
				{
					Janus.Windows.Common.Layouts.PropertyValue rootTableProperty = reader[Localization.Translate("sppuUbcmf")];
					if (rootTableProperty != null)
					{
						GridEXTable gridEXTable = new GridEXTable();
						gridEXTable.IsMainTable = true;
						gridEXTable.SetGridEX(this);
						// Tracking starts before deserializing, so the loaded values are recorded
						// as view state changes.
						if (this.IsTrackingViewState)
						{
							((IStateManager)gridEXTable).TrackViewState();
							isViewStateTrackingStarted = true;
						}
						rootTableProperty.DeserializeObject(gridEXTable);
						this.SetRootTable(gridEXTable);
					}
					else
					{
						// With no table section in the reader, the root table is removed.
						this.SetRootTable(null);
					}
				}
			}
			if (readAppearancePropertiesFlag)
			{
                    ReadAppearance(reader);
			}
			if (readOtherPropertiesFlag)
			{
				ReadLayoutProperties(reader);
			}
		}
		/// <summary>
		/// Serializes the grid's state into a writer, stores it under the same key that
		/// LoadFromCurrentLayout and LoadLayout read, and copies the current DataSource and
		/// DataMember onto the layout.
		/// </summary>
		public GridEXLayout GetLayout()
		{
			GridEXLayout layout = new GridEXLayout();
			Janus.Windows.Common.Layouts.JanusLayoutWriter gridStateWriter = new Janus.Windows.Common.Layouts.JanusLayoutWriter();
			Serialize(gridStateWriter);
			Janus.Windows.Common.Layouts.JanusLayoutWriter.StoreInLayout(Localization.Translate("tuzmf"), gridStateWriter, layout);
			layout.DataMember = this.DataMember;
			layout.DataSource = this.DataSource;
			return layout;
		}

		/// <summary>
		/// Loads into the grid a layout saved to a stream in Xml format (by SaveLayoutFile or GridEXLayout.Save).
		/// </summary>
		public void LoadLayoutFile(System.IO.Stream stream)
		{
			// The layout read from the stream goes through LoadLayout and its checks.
			LoadLayout(GridEXLayout.FromStream(stream));
		}

		/// <summary>
		/// Saves the grid's current layout to a stream in Xml format.
		/// </summary>
		public void SaveLayoutFile(System.IO.Stream stream)
		{
			// Builds a fresh layout from the current state with GetLayout and writes it.
			GetLayout().Save(stream);
		}

		/// <summary>
		/// Drops the root table's cached data and all logical rows, so they are built again from
		/// the new layout.
		/// </summary>
		private void ClearAndReloadLayouts()
		{
            if (RootTable != null)
            {
                RootTable.ClearCachedData();
            }
            this.GetActiveRows().Clear();
        }
		/// <summary>
		/// Looks up CurrentLayoutKey in the layout collection and applies that layout. Nothing
		/// happens if the collection is null or the key is absent.
		/// </summary>
		private void SetCurrentLayout()
		{
			if (this._layoutsCollection != null)
			{
				GridEXLayout _layout = this._layoutsCollection.Contains(this.CurrentLayoutKey) ? this._layoutsCollection[this.CurrentLayoutKey] : null;
				if (_layout != null)
				{
					// The flag is raised only around the assignment. LoadFromCurrentLayout checks
					// it, so a layout applied here does not raise CurrentLayoutChanged.
					this.isCurrentLayoutLoadedByCode = true;
					this.CurrentLayout = _layout;
					this.isCurrentLayoutLoadedByCode = false;
				}
			}
		}

        /// <summary>
        /// Applies _layout to the grid and remembers it as previousLayout. With no layout or an
        /// empty layout string, the grid is rebound to that layout's data source, or to nothing,
        /// and a reader with no sections is loaded with All. Otherwise the stored grid state is
        /// deserialized into the grid. It then raises CurrentLayoutChanged unless the flag is set,
        /// and requires a rebind.
        /// </summary>
        private void LoadFromCurrentLayout()
        {
            this.previousLayout = this._layout;
            GridEXLayout layout = null;
            if (this._layout != null)
            {
                // Work is done on a clone, so reading does not change _layout.
                layout = this._layout.Clone() as GridEXLayout;
            }
            if (layout == null || layout.LayoutString == Localization.Translate(""))
            {
                if (layout == null)
                {
                    this.SetDataSourceAndMember(null, Localization.Translate(""), true);
                }
                else
                {
                    this.SetDataSourceAndMember(layout.DataSource, layout.DataMember, true);
                }
                // The reader has no sections, so the table path sets the root table to null unless
                // isSelectableFields holds.
                LoadFromStream(new Janus.Windows.Common.Layouts.JanusLayoutReader(), LayoutPersistenceMode.All);
            }
            else
            {
                this.SetDataSourceAndMember(this._layout.DataSource, this._layout.DataMember, true);
                Janus.Windows.Common.Layouts.JanusLayoutReader gridConfiguration = Janus.Windows.Common.Layouts.JanusLayoutReader.FromLayout(layout);
                Janus.Windows.Common.Layouts.PropertyValue gridStateProperty = gridConfiguration[Localization.Translate("tuzmf")];
                if (gridStateProperty != null)
                {
                    // The grid deserializes itself here, and no persistence mode is passed, unlike
                    // LoadLayout.
                    gridStateProperty.DeserializeObject(this);
                }
            }
            if (!this.isCurrentLayoutLoadedByCode)
            {
                OnCurrentLayoutChanged(EventArgs.Empty);
            }
            RefreshAfterLayoutLoad();
        }

        // Binds the grid to a data source and member (the DataSource and DataMember setters, a loaded layout and
        // Reset); with dropRows, the rows kept from an earlier binding are dropped as well. The grid binds again when
        // it renders.
        private void SetDataSourceAndMember(object dataSource, string dataMember, bool dropRows)
        {
            // The data member is stored only when it is non-empty, so null and "" are treated the
            // same.
            this.adt = dataSource;
            this.ViewState["ᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛ"] = string.IsNullOrEmpty(dataMember) ? null : dataMember;
            if (dropRows)
            {
                // Clearing shownRows and the page rows makes the next binding start from the new
                // source.
                this.shownRows = null;
                this.ClearPageRows();
            }
            this.OnDataPropertyChanged();
        }

        // A loaded layout changes the tables, columns, groups and sorts the rows are built from.
        private void RefreshAfterLayoutLoad()
        {
            // The rebuild happens later, when the grid binds before rendering, not here.
            this.RequireRebind();
        }

        // After a change to the tables, groups or sorts the grid binds its rows again before it renders.
        internal void RequireRebind()
        {
            // Setting RequiresDataBinding lets the DataBoundControl base class bind again before
            // rendering.
            this.RequiresDataBinding = true;
        }

        // The grid's rows, each made once for its data row, which a new layout makes again.
        internal LogicalRowMap GetActiveRows()
        {
            // The map is created on first use and lives until ClearAndReloadLayouts empties it.
            if (this.activeRows == null)
            {
                this.activeRows = new LogicalRowMap(this);
            }
            return this.activeRows;
        }

        /// <summary>
        /// True when a layout key is set but no layouts exist yet, or when the current layout's key
        /// differs from CurrentLayoutKey ignoring case. For example, keys "Default" and "default"
        /// are not pending.
        /// </summary>
        private bool IsCurrentLayoutKeyPending
        {
            get
            {
                if (this._layoutsCollection == null || this._layoutsCollection.Count == 0)
                {
                    if (this.CurrentLayoutKey.Length > 0)
                    {
                        return true;
                    }
                    return false;
                }
                // With layouts present but _layout null, nothing is pending.
                if (this._layout != null && this.CurrentLayoutKey.Length > 0 && String.Compare(this._layout.Key, this.CurrentLayoutKey, true) != 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Reports whether the current layout already matches CurrentLayoutKey. An empty key always
        /// counts as in sync when layouts exist, and a set key with no layouts does not.
        /// </summary>
        private bool IsCurrentLayoutKeyInSync
        {
            get
            {
                if (this._layoutsCollection == null || this._layoutsCollection.Count == 0)
                {
                    if (this.CurrentLayoutKey.Length > 0)
                    {
                        return false;
                    }
                    return true;
                }
                if (this.CurrentLayoutKey.Length == 0)
                {
                    return true;
                }
                // This comparison is exact, so keys "Default" and "default" are not in sync here,
                // although IsCurrentLayoutKeyPending treats them as equal.
                if (this._layout != null && this._layout.Key != this.CurrentLayoutKey)
                {
                    return false;
                }
                return true;
            }
        }

		/// <exception cref="System.ArgumentNullException"></exception>
		/// <exception cref="System.InvalidOperationException"></exception>
		public void LoadLayout(GridEXLayout layout)
		{
			// A null layout or one with an empty layout string throws ArgumentNullException before
			// anything is read.
			if (layout == null || layout.LayoutString == Localization.Translate(""))
			{
				throw new ArgumentNullException();
			}
			// The layout is accepted only when IsNotSaved is true; otherwise
			// InvalidOperationException is thrown.
			if (!layout.IsNotSaved)
			{
				throw new System.InvalidOperationException(Localization.Translate("Uif!mbzpvu!dmbtt!gspn!xijdi!uijt!mbzpvu!xbt!sfuvsofe!nvtu!cf!tbwfe!jo!upy!gpsnbu!upp!cfgpsf!mpbejoh/"));
			}
			// Reading from a clone leaves the caller's layout object unchanged.
			layout = layout.Clone() as GridEXLayout;
			Janus.Windows.Common.Layouts.JanusLayoutReader gridConfiguration = Janus.Windows.Common.Layouts.JanusLayoutReader.FromLayout(layout);
			Janus.Windows.Common.Layouts.PropertyValue gridStateProperty = gridConfiguration[Localization.Translate("tuzmf")];
			if (gridStateProperty != null)
			{
				// Unlike LoadFromCurrentLayout, this honours the layout's own persistence mode and
				// does not change the data source, raise CurrentLayoutChanged or require a rebind.
				LoadFromStream(gridStateProperty.GetLayoutReader(), layout.PersistenceModeInternal);
			}
		}
	}
}
