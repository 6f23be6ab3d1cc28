/*
 * Saves and restores the grid's view state as a fixed 32-slot object array, and renders extra HTML
 * and the outer element's attributes. SaveViewState and LoadViewState must agree slot for slot: 0
 * is the base control, 1 the root table, 3 the selected items, 4 the column list, 5 the client
 * events, 6 the layouts, 7 to 26 twenty format styles, and 27 to 29 the navigator settings,
 * built-in texts and scheme items. TrackViewState starts tracking on the same sub-objects.
 * RegisterExtraHTML collects common objects, hidden slider page selectors and child drop-downs
 * into one HTML string.
 */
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
		/// <summary>
		/// Returns null for the layout collection element name.
		/// </summary>
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		#region viewstate support
		protected override void LoadViewState(object savedState)
		{
			object[] myState = savedState as object[];
			// State that is not an object array is ignored, but an array of any length other than
			// 32 throws.
			if(myState == null) return;
			if(myState.Length != C_GRIDEXVIEWSTATECOUNT)
				throw new ArgumentOutOfRangeException();

			base.LoadViewState(myState[0]);
			if(myState[1] != null)
			{
				// A root table is created here if none exists yet, so its saved state has
				// somewhere to load.
				if(this.RootTable == null)
					this.SetRootTable(new Janus.Web.GridEX.GridEXTable(this), false);
				((IStateManager)this.RootTable).LoadViewState(myState[1]);
			}
			if(myState[3] != null)
				((IStateManager)this.SelectedItems).LoadViewState(myState[3]);
			if(myState[4] != null)
			{
				if(this._columnsCollection == null) this._columnsCollection = new ArrayList();
				// The saved column array replaces the current list rather than being merged into
				// it.
				this._columnsCollection.Clear();
				this._columnsCollection.AddRange((object[])myState[4]);
			}
			if(myState[5] != null)
				((IStateManager)this.ClientEvents).LoadViewState(myState[5]);
			if(myState[6] != null)
				((IStateManager)this.Layouts).LoadViewState(myState[6]);
			// Each style is fetched through a lambda so its property getter runs only when its
			// slot holds state. The order must match the styles array in SaveViewState: index 12
			// is the selected style, read from slot 19.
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
			// A null member gives a null slot, which LoadViewState skips.
			myState[1] = SaveItemState(this.RootTable);
			myState[3] = SaveItemState(this._selectedItems);
			// An empty or missing column list leaves slot 4 null, so loading keeps whatever list
			// exists.
			if (this._columnsCollection != null && this._columnsCollection.Count > 0)
				myState[4] = this._columnsCollection.ToArray();
			myState[5] = SaveItemState(this._clientEvents);
			myState[6] = SaveItemState(this._layoutsCollection);
			object[] styles = new object[] { this._alternatingRowStyle, this._groupByBoxStyle, this._groupByBoxInfoStyle, this._groupRowStyle,
				this._groupIndentStyle, this._groupRowIndentJunctionStyle, this._groupTotalRowStyle, this._headerStyle, this._newRowStyle, this._pageNavigatorStyle,
				this._previewRowStyle, this._rowStyle, this._selectedStyle, this._tableHeaderStyle, this._totalRowStyle, this._focusCellStyle,
				this._rowHotStyle, this._rowPressedStyle, this._styles, this._scrollBars };
			for (int i = 0; i < styles.Length; i++)
				myState[7 + i] = SaveItemState(styles[i]);
			myState[27] = SaveItemState(this._pageNavigatorSettings);
			myState[28] = SaveItemState(this._builtInTexts);
			myState[29] = SaveItemState(this._schemeItems);
			return myState;
		}

		/// <summary>
		/// Returns the saved state of any member that implements IStateManager, or null when the
		/// member is null.
		/// </summary>
		private static object SaveItemState(object item)
		{
			return item == null ? null : ((IStateManager)item).SaveViewState();
		}

		protected override void TrackViewState()
		{
			base.TrackViewState();
			// The root table is read through its property, the other members through their fields,
			// and null ones are skipped. The column list is not included.
			object[] items = new object[] { this.RootTable, this._selectedItems, this._clientEvents, this._layoutsCollection,
				this._alternatingRowStyle, this._groupByBoxStyle, this._groupByBoxInfoStyle, this._groupRowStyle, this._groupIndentStyle, this._groupRowIndentJunctionStyle,
				this._groupTotalRowStyle, this._headerStyle, this._newRowStyle, this._pageNavigatorStyle, this._previewRowStyle, this._rowStyle,
				this._selectedStyle, this._tableHeaderStyle, this._totalRowStyle, this._focusCellStyle, this._rowHotStyle, this._rowPressedStyle, this._styles, this._scrollBars,
				this._pageNavigatorSettings, this._builtInTexts, this._schemeItems };
			foreach(object item in items)
				if(item != null)
					((IStateManager)item).TrackViewState();
		}

		#endregion

		private void myDrawLayeredPageSelector(HtmlTextWriter writer, GridEXPageNavigatorPanelCollection navigators)
		{
			if(navigators != null)
			{
				for(int i = 0; i < navigators.Count; i++)
				{
					GridEXPageNavigatorPanel myPanel = navigators[i];
					// Only visible slider page-selector panels get a layer; every other panel type
					// is passed over.
					if(myPanel is GridEXPageNavigatorPageSelectorSliderPanel && myPanel.Visible)
					{
						int positionIndex = myPanel.Index;
						// An index of -1 is rendered as 0 in the element id.
						if(positionIndex == -1) positionIndex = 0;
						// The layer starts hidden and absolutely positioned with a high z-index.
						writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}__slideseclectortemplate_{1}", this.ClientID, positionIndex));
						writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
						writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "2000000");
						writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
						writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                        
						// Without a client-side template, the layer gets a default white box with
						// a border, padding and a 20-pixel height.
						if((myPanel as GridEXPageNavigatorPageSelectorSliderPanel).ClientSideTemplate == null)
						{
							writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, "#FFFFFF");
							writer.AddStyleAttribute("border", "1px solid #AAABBB");
							writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "5px 10px 5px 10px");
							writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(20).ToString());
							writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
							writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "center");
						}

						writer.RenderBeginTag(HtmlTextWriterTag.Div);

						if((myPanel as GridEXPageNavigatorPageSelectorSliderPanel).ClientSideTemplate == null)
						{
							// The selector text must split on '|' into exactly two parts:
							// "Page|of" writes "Page", an empty bold span, "of" and a second empty
							// bold span. Text with no bar, or with more than one, leaves the layer
							// empty.
							string[] segments = (myPanel as GridEXPageNavigatorPageSelectorSliderPanel).SliderPageSelectorText.Split(new char[]{'|'});
							if(segments != null && segments.Length == 2)
							{
								writer.Write(segments[0]);
								writer.Write("&nbsp;");
								// HtmlTextWriter applies pending style attributes to the next tag
								// it opens, so the bold weight goes on the span.
								writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "bold");
								writer.RenderBeginTag(HtmlTextWriterTag.Span);
								writer.RenderEndTag();
								writer.Write("&nbsp;");
								writer.Write(segments[1]);
								writer.Write("&nbsp;");
								writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "bold");
								writer.RenderBeginTag(HtmlTextWriterTag.Span);
								writer.RenderEndTag();
							}
						}

						writer.RenderEndTag();
					}
				}
			}		
		}

		private void DrawLayeredPageSelector(HtmlTextWriter writer)
		{
			// With Bottom, both the bottom and top panel lists are drawn; with Both, only the
			// bottom list is drawn; any other position draws only the top list.
			if(this.PageNavigatorSettings.PageNavigatorPosition == PageNavigatorPosition.Bottom)
			{
				myDrawLayeredPageSelector(writer, this.PageNavigatorSettings.BottomPageNavigatorPanels);
				myDrawLayeredPageSelector(writer, this.PageNavigatorSettings.TopPageNavigatorPanels);
			}
			else if(this.PageNavigatorSettings.PageNavigatorPosition == PageNavigatorPosition.Both)
			{
				myDrawLayeredPageSelector(writer, this.PageNavigatorSettings.BottomPageNavigatorPanels);
			}
			else
			{
				myDrawLayeredPageSelector(writer, this.PageNavigatorSettings.TopPageNavigatorPanels);
			}
		}

		internal protected string RegisterExtraHTML()
		{
			// Renders into an in-memory writer and returns the markup as a string rather than
			// writing to the response.
			StringWriter swriter = new StringWriter();
			HtmlTextWriter writer = new  HtmlTextWriter(swriter);

			RenderCommonObjects(writer);

            DrawLayeredPageSelector(writer);

			// A drop-down grid skips this step; other grids render every drop-down they hold after
			// their own markup.
			if(!(this is GridEXDropDown) && _dropDownList != null && _dropDownList.Count > 0)
			{
				foreach(GridEXDropDown myDropDown in _dropDownList)
				{
					myDropDown.RenderControl(writer);
				}
			}

			return swriter.ToString();
		}

		protected virtual void AddCustomStyleAttributesToRender(HtmlTextWriter writer)
		{
			// Themed or custom layouts get a one-pixel border unless the header style applies. For
			// any visual style other than the three Office 2003 ones, the color is an empty
			// string.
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
				// The default border is added only when no border color, style or width has been
				// set on the control.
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
				// With a set width, Chrome gets horizontal overflow hidden, other browsers except
				// iPad get all overflow hidden, and iPad gets no overflow rule.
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

			// The name attribute carries the UniqueID.
			writer.AddAttribute(HtmlTextWriterAttribute.Name, this.UniqueID);

			if(!this.Enabled)
			{
				writer.AddAttribute("mufag", "true");
			}

			// The custom border attributes are added before the base attributes.
			AddCustomStyleAttributesToRender(writer);

			Color tempColor = Color.Empty;
			// The back color is cleared only while base.AddAttributesToRender writes the control
			// style, so it is left out of the outer element's style. It is then restored so later
			// rendering and view state still see it.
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
