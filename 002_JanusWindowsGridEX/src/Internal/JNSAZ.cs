/*
 * Caches, for one control, the format style of each grid area and one renderer object for each
 * kind of layout item, building each lazily on first access and handing renderers out by layout
 * item type. Each style getter asks m_controlStyle_ for its GridStyleArea once and keeps the
 * result until InvalidateStyles or Dispose clears it. Each renderer getter builds its renderer
 * from m_controlStyle_ plus one or more of those styles and stores it in a fixed slot of
 * m_RenderingObjects_. GetRenderer is the entry point that maps a layout item to a renderer. The
 * filter icon rectangle, button style, text alignment, GridLinesColor and ShowGridGroupRows are
 * read only when a renderer is built, so changes to them take effect after the renderers are
 * disposed and rebuilt.
 */
using System.Drawing;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.Internal
{
	#region Base Classes

	class JNSAZ
	{
		/// <summary>
		/// Cached styles, one per GridStyleArea; null means not yet fetched or invalidated, and the
		/// matching property below fetches it again on next read.
		/// </summary>
		JNSBH m_GroupByBoxFormatStyle_;
		JNSBH m_GridlinesStyle_;
		JNSBH m_GroupRowsStyle_;
		JNSBH m_HeaderStyle_;
		JNSBH m_CardRowsStyle_;
		JNSBH m_EditControlStyle_;
		JNSBH m_ControlBorderStyle_;
		JNSBH m_CheckedBoxStyle_;
		JNSBH m_TreeGliphStyle_;
		/// <summary>
		/// The renderer getters use slots 0 through 18, so the array must have at least 19
		/// elements; a null slot is rebuilt on next access. GetGroupExpandBoxRenderer casts slot 4
		/// to JNSBQ, so only that getter may fill slot 4.
		/// </summary>
		JNSBJ[] m_RenderingObjects_;
		ControlStyle m_controlStyle_;
		/// <summary>
		/// Built lazily by GridLinesBrush and released by DisposeRenderingObjects.
		/// </summary>
		JNSCC m_GridLinesBrush_;

		internal Rectangle m_FilterIconRect_;
		internal TextAlignment m_FilterButtonTextAlign_;
		internal ControlStyle m_FilterButtonStyle_;

		/// <summary>
		/// Passed to the connector and expand box renderers at construction only.
		/// </summary>
		internal Color GridLinesColor;
		internal bool ShowGridGroupRows;

		/// <summary>
		/// Releases the renderers and the brush first, while the array is still set, then drops
		/// every cached reference. The array ends up null, so this object must not be used after
		/// Dispose: a later Dispose or InvalidateStyles reads the array's Length.
		/// </summary>
		internal void Dispose()
		{
			DisposeRenderingObjects();
			m_CardRowsStyle_ = null;
			m_CheckedBoxStyle_ = null;
			m_ControlBorderStyle_ = null;
			m_EditControlStyle_ = null;
			m_FilterButtonStyle_ = null;
			m_GridlinesStyle_ = null;
			m_GroupByBoxFormatStyle_ = null;
			m_GroupRowsStyle_ = null;
			m_HeaderStyle_ = null;
			m_TreeGliphStyle_ = null;
			m_controlStyle_ = null;
			m_RenderingObjects_ = null;
		}

		/// <summary>
		/// Calls a() on each built renderer and clears its slot, and cci() on the brush, so the
		/// next getter access builds fresh ones. The style caches are left in place;
		/// InvalidateStyles is the path that clears both.
		/// </summary>
		internal void DisposeRenderingObjects()
		{
			for (int i = 0; i < m_RenderingObjects_.Length; i++)
			{
				if (m_RenderingObjects_[i] != null)
				{
					m_RenderingObjects_[i].a();
					m_RenderingObjects_[i] = null;
				}
			}

			if (m_GridLinesBrush_ != null)
			{
				m_GridLinesBrush_.cci();
				m_GridLinesBrush_ = null;
			}
		}

		/// <summary>
		/// Clears the styles before the renderers because every renderer took its style objects
		/// when it was built. Disposing the renderers makes the next access pair a new renderer
		/// with a newly fetched style instead of keeping the old one. m_controlStyle_,
		/// m_FilterButtonStyle_ and the other settings are kept.
		/// </summary>
		internal void InvalidateStyles()
		{
			m_GroupByBoxFormatStyle_ = null;
			m_GridlinesStyle_ = null;
			m_GroupRowsStyle_ = null;
			m_HeaderStyle_ = null;
			m_CardRowsStyle_ = null;
			m_EditControlStyle_ = null;
			m_ControlBorderStyle_ = null;
			m_CheckedBoxStyle_ = null;
			m_TreeGliphStyle_ = null;

			DisposeRenderingObjects();
		}

		internal JNSCC GridLinesBrush
		{
			get
			{
				if (m_GridLinesBrush_ == null)
				{
					// The color is chosen in order: from the grid lines style when its ajv is
					// true, else from the owning GridEX's GridLineColor, else from the GridEX of a
					// GridEXPrintDocument. If none applies, including a print document whose
					// GridEX is null, the brush is built with Color.Empty.
					Color gridLinesColor = Color.Empty;

					if (GridLinesFormatStyle.ajv)
					{
						gridLinesColor = GridLinesFormatStyle.a().a(GridColors.Gridline);
					}
					else if (m_controlStyle_.atj is GridEX)
					{
						gridLinesColor = ((GridEX)m_controlStyle_.atj).GridLineColor;
					}
					else if (m_controlStyle_.atj is GridEXPrintDocument)
					{
						GridEX g = ((GridEXPrintDocument)m_controlStyle_.atj).GridEX;
						if (g != null)
							gridLinesColor = g.GridLineColor;
					}

					// The brush stays cached until DisposeRenderingObjects, so a later change to
					// GridLineColor is picked up only after the renderers are disposed.
					m_GridLinesBrush_ = new JNSCC(gridLinesColor, m_controlStyle_);
				}
				return m_GridLinesBrush_;
			}
		}

		/// <summary>
		/// Each style property below follows one pattern: fetch from m_controlStyle_ for one
		/// GridStyleArea on first read, then return the cached object until it is cleared.
		/// </summary>
		internal JNSBH ControlBorderFormatStyle
		{
			get
			{
				if (m_ControlBorderStyle_ == null)
				{
					m_ControlBorderStyle_ = m_controlStyle_.a(GridStyleArea.ControlBorder);
				}
				return m_ControlBorderStyle_;
			}
		}

		internal JNSBH TreeGliphFormatStyle
		{
			get
			{
				if (m_TreeGliphStyle_ == null)
				{
					m_TreeGliphStyle_ = m_controlStyle_.a(GridStyleArea.TreeGliphs);
				}
				return m_TreeGliphStyle_;
			}
		}

		internal JNSBH GroupRowFormatStyle
		{
			get
			{
				if (m_GroupRowsStyle_ == null)
				{
					m_GroupRowsStyle_ = m_controlStyle_.a(GridStyleArea.GroupRows);
				}
				return m_GroupRowsStyle_;
			}
		}

		internal JNSBH EditControlFormatStyle
		{
			get
			{
				if (m_EditControlStyle_ == null)
				{
					m_EditControlStyle_ = m_controlStyle_.a(GridStyleArea.EditControls);
				}
				return m_EditControlStyle_;
			}
		}

		internal JNSBH HeaderFormatStyle
		{
			get
			{
				if (m_HeaderStyle_ == null)
				{
					m_HeaderStyle_ = m_controlStyle_.a(GridStyleArea.Headers);
				}
				return m_HeaderStyle_;
			}
		}

		internal JNSBH CardRowFormatStyle
		{
			get
			{
				if (m_CardRowsStyle_ == null)
				{
					m_CardRowsStyle_ = m_controlStyle_.a(GridStyleArea.Cards);
				}
				return m_CardRowsStyle_;
			}
		}

		internal JNSBH CheckedBoxFormatStyle
		{
			get
			{
				if (m_CheckedBoxStyle_ == null)
				{
					m_CheckedBoxStyle_ = m_controlStyle_.a(GridStyleArea.CheckBoxes);
				}
				return m_CheckedBoxStyle_;
			}
		}

		internal JNSBH GroupByBoxFormatStyle
		{
			get
			{
				if (m_GroupByBoxFormatStyle_ == null)
				{
					m_GroupByBoxFormatStyle_ = m_controlStyle_.a(GridStyleArea.GroupByBox);
				}
				return m_GroupByBoxFormatStyle_;
			}
		}

		internal JNSBH GridLinesFormatStyle
		{
			get
			{
				if (m_GridlinesStyle_ == null)
				{
					m_GridlinesStyle_ = m_controlStyle_.a(GridStyleArea.Gridlines);
				}
				return m_GridlinesStyle_;
			}
		}

		/// <summary>
		/// Chooses a renderer by the item's ank layout type and, for some types, by the column in
		/// ana. Renderers are shared, so every item of a kind gets the same instance and per-item
		/// data must reach it at draw time. Types not listed return null.
		/// </summary>
		internal JNSBJ GetRenderer(JNSCK gridColumn)
		{
			switch (gridColumn.ank)
			{
				case LayoutItemType.CardCell:
				case LayoutItemType.Cell:
					// For a cell, a CheckBox column gets the check box renderer and a BoundImage
					// column gets the image renderer. Any other column type, or no column, falls
					// through to the default cell renderer; for example, a ColumnType.Text column
					// returns CellRenderer.
					if (gridColumn.ana != null)
					{
						if (gridColumn.ana.ColumnType == ColumnType.CheckBox)
						{
							return CheckBoxCellRenderer;
						}
						else if (gridColumn.ana.ColumnType == ColumnType.BoundImage)
						{
							return ImageCellRenderer;
						}
					}
					return CellRenderer;
				case LayoutItemType.PreviewRow:
					return PreviewRowRenderer;
				case LayoutItemType.CardCaption:
					return CardCaptionRenderer;
				case LayoutItemType.CellColumnButton:
				case LayoutItemType.CellDropDownButton:
				case LayoutItemType.FreeButton:
				case LayoutItemType.FilterClearButton:
					return ButtonRenderer;
				case LayoutItemType.CellUpButton:
				case LayoutItemType.CellDownButton:
				case LayoutItemType.CellUpDownBackground:
					return UpDownButtonRenderer;
				case LayoutItemType.GroupByBoxBackground:
					return GroupByBackgroundRenderer;
				// Card selectors share slot 10 with check box cells.
				case LayoutItemType.CardSelector:
					return CheckBoxCellRenderer;
				case LayoutItemType.GroupByBoxInfo:
				case LayoutItemType.GroupByBoxTableHeader:
					return GroupByBoxHeaderRenderer;
				case LayoutItemType.FilterRowCell:
					// A filter row cell draws as a check box only when all four conditions hold:
					// the column is a CheckBox column, it edits as a check box, its filter editor
					// is SameAsEditType, and JNSBA.cas is false for the item's a(). If any one
					// fails, CellRenderer is used.
					if (gridColumn.ana != null && gridColumn.ana.ColumnType == ColumnType.CheckBox &&
						gridColumn.ana.EditType == EditType.CheckBox &&
						gridColumn.ana.FilterEditType == FilterEditType.SameAsEditType && !JNSBA.cas(gridColumn.a()))
					{
						return CheckBoxCellRenderer;
					}
					else
					{
						return CellRenderer;
					}
				case LayoutItemType.TotalRowCell:
				case LayoutItemType.CardHeader:
				case LayoutItemType.EmptyCell:
					return CellRenderer;
				case LayoutItemType.GroupHeaderRow:
					// All three group row renderers (slots 2, 3 and 4) are built with
					// GroupRowFormatStyle.
					return this.GroupHeaderRowHeaderRegularCellRenderer;
				case LayoutItemType.GroupTotalCell:
				case LayoutItemType.GroupIndent:
					return this.GroupHeaderRowIndentRenderer;
				case LayoutItemType.GroupExpandBox:
					return this.GetGroupExpandBoxRenderer(gridColumn);
				case LayoutItemType.TableHeader:
				case LayoutItemType.ColumnSetHeader:
				case LayoutItemType.EmptyHeader:
				case LayoutItemType.NewRowSeparator:
				case LayoutItemType.TotalRowSeparator:
					return this.FlowLayoutCellRenderer;
				case LayoutItemType.RowHeader:
					return RowHeaderRenderer;
				case LayoutItemType.ColumnHeader:
					// A column header gets the check box header renderer only when the column both
					// acts as selector and uses the header selector; either condition alone gives
					// the normal header renderer.
					if (gridColumn.ana != null && gridColumn.ana.ActAsSelector &&
						gridColumn.ana.UseHeaderSelector)
						return (this.CheckBoxHeaderRenderer);
					else
						return (this.HeaderRenderer);
				case LayoutItemType.GroupByBoxHeader:
					return HeaderRenderer;
				case LayoutItemType.ExpandBox:
					return RegularExpandBoxRenderer;
				case LayoutItemType.CardExpandBox:
					return CardExpandBoxRenderer;
				case LayoutItemType.Connector:
					return ConnectorRenderer;
			}
			return null;
		}

		JNSBJ GroupByBoxHeaderRenderer
		{
			get
			{
				if (m_RenderingObjects_[1] == null)
				{
					JNSBN insGroupByBoxHeaderCellRenderer = new JNSBN(m_controlStyle_, GroupByBoxFormatStyle);
					m_RenderingObjects_[1] = insGroupByBoxHeaderCellRenderer;
				}
				return m_RenderingObjects_[1];
			}
		}

		JNSBJ CellRenderer
		{
			get
			{
				if (m_RenderingObjects_[0] == null)
				{
					JNSBJ insCellRenderer = new JNSBJ(m_controlStyle_, GridLinesFormatStyle);
					m_RenderingObjects_[0] = insCellRenderer;
				}
				return m_RenderingObjects_[0];
			}
		}

		JNSBJ GroupHeaderRowHeaderRegularCellRenderer
		{
			get
			{
				if (m_RenderingObjects_[2] == null)
				{
					JNSBP insGroupRowRenderer = new JNSBP(m_controlStyle_, GroupRowFormatStyle);
					// The filter icon rectangle is copied at creation, so a later change to
					// m_FilterIconRect_ reaches this renderer only after it is disposed and
					// rebuilt.
					insGroupRowRenderer.a = m_FilterIconRect_;
					m_RenderingObjects_[2] = insGroupRowRenderer;
				}
				return m_RenderingObjects_[2];
			}
		}

		JNSBJ GroupHeaderRowIndentRenderer
		{
			get
			{
				if (m_RenderingObjects_[3] == null)
				{
					JNSBO insIndentCellRenderer = new JNSBO(m_controlStyle_, GroupRowFormatStyle);
					insIndentCellRenderer.a = m_FilterIconRect_;
					m_RenderingObjects_[3] = insIndentCellRenderer;
				}
				return m_RenderingObjects_[3];
			}
		}

		/// <summary>
		/// Unlike the other getters, this one also updates the shared renderer on each call. akd is
		/// recomputed only when the item's a() differs from the value remembered in ake, so
		/// consecutive calls for the same a() reuse the previous akd.
		/// </summary>
		JNSBJ GetGroupExpandBoxRenderer(JNSCK gridColumn)
		{
			JNSBQ gridExpandBoxCellRenderer = (JNSBQ)m_RenderingObjects_[4];
			if (gridExpandBoxCellRenderer == null)
			{
				gridExpandBoxCellRenderer = new JNSBQ(m_controlStyle_, GroupRowFormatStyle);
				((JNSBO)gridExpandBoxCellRenderer).a = m_FilterIconRect_;
				m_RenderingObjects_[4] = gridExpandBoxCellRenderer;
			}

			if (gridExpandBoxCellRenderer.ake != gridColumn.a())
			{

				if (gridColumn.a() != null)
				{
					// akd is computed from a() with the printing flag; when drawing for a
					// GridEXPrintDocument, it is then passed through a(...) with that document.
					gridExpandBoxCellRenderer.akd = gridColumn.a().
															 chj(((JNSBI)m_controlStyle_).IsPrinting());
					if (m_controlStyle_.atj is GridEXPrintDocument)
					{
						gridExpandBoxCellRenderer.akd =
							gridExpandBoxCellRenderer.akd.
							a((GridEXPrintDocument)m_controlStyle_.atj);
					}
				}
				// ake is set even when a() is null; akd then keeps its previous value until a
				// different non-null a() arrives.
				gridExpandBoxCellRenderer.ake = gridColumn.a();
			}
			return gridExpandBoxCellRenderer;
		}

		JNSBJ FlowLayoutCellRenderer
		{
			get
			{
				if (m_RenderingObjects_[5] == null)
				{
					JNSBY insFlowLayoutCellRenderer = new JNSBY(m_controlStyle_, HeaderFormatStyle);
					// akk is filled from m_controlStyle_.c() at creation, as it is in the header,
					// row header and check box header renderers.
					insFlowLayoutCellRenderer.akk = m_controlStyle_.c();
					m_RenderingObjects_[5] = insFlowLayoutCellRenderer;
				}
				return m_RenderingObjects_[5];
			}
		}

		JNSBJ HeaderRenderer
		{
			get
			{
				if (m_RenderingObjects_[6] == null)
				{
					JNSBZ insHeaderRenderer = new JNSBZ(m_controlStyle_, HeaderFormatStyle);
					insHeaderRenderer.akk = m_controlStyle_.c();
					m_RenderingObjects_[6] = insHeaderRenderer;
				}
				return m_RenderingObjects_[6];
			}
		}

		JNSBJ RowHeaderRenderer
		{
			get
			{
				if (m_RenderingObjects_[7] == null)
				{
					JNSCB insRowHeaderRenderer = new JNSCB(m_controlStyle_, HeaderFormatStyle);
					insRowHeaderRenderer.akk = m_controlStyle_.c();
					m_RenderingObjects_[7] = insRowHeaderRenderer;
				}
				return m_RenderingObjects_[7];
			}
		}

		JNSBJ ConnectorRenderer
		{
			get
			{
				if (m_RenderingObjects_[9] == null)
				{
					// GridLinesColor and ShowGridGroupRows are read once here; later changes need
					// a rebuild.
					JNSBW insConnectorRenderer = new JNSBW(m_controlStyle_, GridLinesFormatStyle, GridLinesColor,
														ShowGridGroupRows);
					m_RenderingObjects_[9] = insConnectorRenderer;
				}
				return m_RenderingObjects_[9];
			}
		}

		JNSBJ RegularExpandBoxRenderer
		{
			get
			{
				if (m_RenderingObjects_[8] == null)
				{
					JNSBX insExpandBoxRenderer = new JNSBX(m_controlStyle_, this.TreeGliphFormatStyle, GridLinesColor,
														ShowGridGroupRows);
					m_RenderingObjects_[8] = insExpandBoxRenderer;
				}
				return m_RenderingObjects_[8];
			}
		}

		JNSBJ CheckBoxCellRenderer
		{
			get
			{
				if (m_RenderingObjects_[10] == null)
				{
					JNSBM insCheckBoxCellRenderer = new JNSBM(m_controlStyle_, CheckedBoxFormatStyle);
					// The filter button text alignment is applied once when the shared check box
					// renderer is built, so it applies equally to check box cells, card selectors
					// and filter row check boxes.
					insCheckBoxCellRenderer.a(m_FilterButtonTextAlign_);
					m_RenderingObjects_[10] = insCheckBoxCellRenderer;
				}
				return m_RenderingObjects_[10];
			}
		}

		JNSBJ CheckBoxHeaderRenderer
		{
			get
			{
				if (m_RenderingObjects_[11] == null)
				{
					// The check box header takes both the header and check box styles, so it
					// depends on two cached styles.
					JNSCA insCheckBoxHeaderRenderer = new JNSCA(m_controlStyle_, HeaderFormatStyle, CheckedBoxFormatStyle);
					insCheckBoxHeaderRenderer.akk = m_controlStyle_.c();
					m_RenderingObjects_[11] = insCheckBoxHeaderRenderer;
				}
				return m_RenderingObjects_[11];
			}
		}

		JNSBJ CardExpandBoxRenderer
		{
			get
			{
				if (m_RenderingObjects_[12] == null)
				{
					JNSBV insCardExpandBoxRenderer = new JNSBV(m_controlStyle_, CardRowFormatStyle);
					m_RenderingObjects_[12] = insCardExpandBoxRenderer;
				}
				return m_RenderingObjects_[12];
			}
		}

		JNSBJ CardCaptionRenderer
		{
			get
			{
				if (m_RenderingObjects_[13] == null)
				{
					JNSBU insCardCaptionRenderer = new JNSBU(m_controlStyle_, CardRowFormatStyle);
					m_RenderingObjects_[13] = insCardCaptionRenderer;
				}
				return m_RenderingObjects_[13];
			}
		}

		internal JNSBJ ButtonRenderer
		{
			get
			{
				if (m_RenderingObjects_[14] == null)
				{
					JNSBS insButtonRenderer = new JNSBS(m_controlStyle_, EditControlFormatStyle);
					// akf uses m_FilterButtonStyle_ when one is set at build time and the
					// control's own style otherwise; the up/down renderer makes the same choice.
					if (m_FilterButtonStyle_ != null)
						insButtonRenderer.akf = m_FilterButtonStyle_;
					else
						insButtonRenderer.akf = m_controlStyle_;
					m_RenderingObjects_[14] = insButtonRenderer;
				}
				return m_RenderingObjects_[14];
			}
		}

		JNSBJ ImageCellRenderer
		{
			get
			{
				if (m_RenderingObjects_[18] == null)
				{
					// Image cells, like plain cells and preview rows, are built with
					// GridLinesFormatStyle.
					JNSBK insImageCellRenderer = new JNSBK(m_controlStyle_, GridLinesFormatStyle);
					m_RenderingObjects_[18] = insImageCellRenderer;
				}
				return m_RenderingObjects_[18];
			}
		}

		JNSBJ UpDownButtonRenderer
		{
			get
			{
				if (m_RenderingObjects_[17] == null)
				{
					JNSBT insUpDownBoxRenderer = new JNSBT(m_controlStyle_, EditControlFormatStyle);
					if (m_FilterButtonStyle_ != null)
						insUpDownBoxRenderer.akf = m_FilterButtonStyle_;
					else
						insUpDownBoxRenderer.akf = m_controlStyle_;
					m_RenderingObjects_[17] = insUpDownBoxRenderer;
				}
				return m_RenderingObjects_[17];
			}
		}

		JNSBJ GroupByBackgroundRenderer
		{
			get
			{
				if (m_RenderingObjects_[15] == null)
				{
					JNSBR insGroupByBackgroundRenderer = new JNSBR(m_controlStyle_, GroupByBoxFormatStyle);
					m_RenderingObjects_[15] = insGroupByBackgroundRenderer;
				}
				return m_RenderingObjects_[15];
			}
		}

		JNSBJ PreviewRowRenderer
		{
			get
			{
				if (m_RenderingObjects_[16] == null)
				{
					JNSBL insRenderer = new JNSBL(m_controlStyle_, GridLinesFormatStyle);
					m_RenderingObjects_[16] = insRenderer;
				}
				return m_RenderingObjects_[16];
			}
		}

	}
	#endregion
}
