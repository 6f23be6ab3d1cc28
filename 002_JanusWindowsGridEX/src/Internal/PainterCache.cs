/*
 * Lazily builds and caches the format styles and painters used to draw a grid's parts, all taken
 * from one ControlStyle. Each style getter calls controlStyle.a with its style kind the first time
 * and keeps the result. Each painter getter builds its painter from those styles the first time
 * and stores it in a 19-slot array, at the index given by the constants. GetPainter maps an
 * element's kind (its w field) to one of these getters. ResetStyles drops the cached styles and
 * then the painters built from them. ResetPainters calls c() on each cached painter and b() on the
 * grid-line painter before dropping them, so the next request rebuilds from the current settings.
 */
using Janus.Windows.GridEX;
using System.Drawing;
using System.Windows.Forms;
namespace Janus.Windows.GridEX.Internal
{
	internal class PainterCache
	{
		/// <summary>
		/// Slots 0 to 18 match the index constants below; ResetPainters walks the whole array.
		/// </summary>
		private const int PainterCount = 19;
		private const int CellPainterIndex = 0;
		private const int GroupRowPainterIndex = 1;
		private const int PreviewPainterIndex = 2;
		private const int PreviewLinePainterIndex = 3;
		private const int FormattedPreviewPainterIndex = 4;
		private const int HeaderPainterIndex = 5;
		private const int ColumnHeaderPainterIndex = 6;
		private const int BandHeaderPainterIndex = 7;
		private const int NewRowPainterIndex = 8;
		private const int CellIndicatorPainterIndex = 9;
		private const int CheckBoxPainterIndex = 10;
		private const int HeaderSelectorPainterIndex = 11;
		private const int RowHeaderPainterIndex = 12;
		private const int RowHeaderIconPainterIndex = 13;
		private const int GroupByBoxPainterIndex = 14;
		private const int GroupRowSummaryPainterIndex = 15;
		private const int EmptyCellPainterIndex = 16;
		private const int GroupByBoxItemPainterIndex = 17;
		private const int ImagePainterIndex = 18;
		private Janusae groupRowStyle;
		private Janusae cellStyle;
		private Janusae previewStyle;
		private Janusae headerStyle;
		private Janusae rowHeaderStyle;
		private Janusae groupByBoxStyle;
		private Janusae selectedStyle;
		private Janusae checkBoxStyle;
		private Janusae newRowStyle;
		private Janusi[] painters;
		private ControlStyle controlStyle;
		private Janusab gridLinePainter;
		/// <summary>
		/// Copied into the preview, preview-line and formatted preview painters only when they are
		/// created, so later changes take effect only after a reset.
		/// </summary>
		internal Rectangle previewBounds;
		internal TextAlignment checkBoxAlignment;
		/// <summary>
		/// When set, the group-by-box and group-by-box-item painters use this as their aeg style
		/// instead of controlStyle.
		/// </summary>
		internal ControlStyle ownerControlStyle;
		internal Color accentColor;
		internal bool useAccentColor;
		internal Janusab GetGridLinePainter()
		{
			// Grid line colour comes from the cell style's a() lookup with Janusc.j when its b
			// flag is set. Otherwise it is the owning GridEX's GridLineColor. If the owner is not
			// a GridEX, it stays Color.Empty.
			if (this.gridLinePainter == null)
			{
				Color color = Color.Empty;
				if (this.GetCellStyle().b)
				{
					color = this.GetCellStyle().a().a(Janus.Windows.GridEX.Janusc.j);
				}
				else
				{
					if (this.controlStyle.hs is GridEX)
					{
						color = ((GridEX)this.controlStyle.hs).GridLineColor;
					}
				}
				this.gridLinePainter = new Janusab(color, this.controlStyle);
			}
			return this.gridLinePainter;
		}
		internal Janusae GetSelectedStyle()
		{
			Janusae janusae;
			// If the field is null, controlStyle.a is called once and the result stored; later
			// calls return the stored style until ResetStyles clears it. The other style getters
			// follow the same pattern.
			if ((janusae = this.selectedStyle) == null)
			{
				janusae = (this.selectedStyle = this.controlStyle.a(Janus.Windows.GridEX.Janush.b));
			}
			return janusae;
		}
		internal Janusae GetNewRowStyle()
		{
			Janusae janusae;
			if ((janusae = this.newRowStyle) == null)
			{
				janusae = (this.newRowStyle = this.controlStyle.a(Janus.Windows.GridEX.Janush.f));
			}
			return janusae;
		}
		internal Janusae GetPreviewStyle()
		{
			Janusae janusae;
			if ((janusae = this.previewStyle) == null)
			{
				janusae = (this.previewStyle = this.controlStyle.a(Janus.Windows.GridEX.Janush.e));
			}
			return janusae;
		}
		internal Janusae GetGroupByBoxStyle()
		{
			Janusae janusae;
			if ((janusae = this.groupByBoxStyle) == null)
			{
				janusae = (this.groupByBoxStyle = this.controlStyle.a(Janus.Windows.GridEX.Janush.h));
			}
			return janusae;
		}
		internal Janusae GetHeaderStyle()
		{
			Janusae janusae;
			if ((janusae = this.headerStyle) == null)
			{
				janusae = (this.headerStyle = this.controlStyle.a(Janus.Windows.GridEX.Janush.c));
			}
			return janusae;
		}
		internal Janusae GetRowHeaderStyle()
		{
			Janusae janusae;
			if ((janusae = this.rowHeaderStyle) == null)
			{
				janusae = (this.rowHeaderStyle = this.controlStyle.a(Janus.Windows.GridEX.Janush.a));
			}
			return janusae;
		}
		internal Janusae GetCheckBoxStyle()
		{
			Janusae janusae;
			if ((janusae = this.checkBoxStyle) == null)
			{
				janusae = (this.checkBoxStyle = this.controlStyle.a(Janus.Windows.GridEX.Janush.j));
			}
			return janusae;
		}
		internal Janusae GetGroupRowStyle()
		{
			Janusae janusae;
			if ((janusae = this.groupRowStyle) == null)
			{
				janusae = (this.groupRowStyle = this.controlStyle.a(Janus.Windows.GridEX.Janush.d));
			}
			return janusae;
		}
		/// <summary>
		/// The cell style also feeds the grid-line colour and the cell indicator, empty-cell and
		/// image painters.
		/// </summary>
		internal Janusae GetCellStyle()
		{
			Janusae janusae;
			if ((janusae = this.cellStyle) == null)
			{
				janusae = (this.cellStyle = this.controlStyle.a(Janus.Windows.GridEX.Janush.g));
			}
			return janusae;
		}
		internal void ResetStyles()
		{
			this.groupRowStyle = null;
			this.cellStyle = null;
			this.previewStyle = null;
			this.headerStyle = null;
			this.rowHeaderStyle = null;
			this.groupByBoxStyle = null;
			this.selectedStyle = null;
			this.checkBoxStyle = null;
			this.newRowStyle = null;
			// Painters keep the styles they were built with, so they are dropped along with the
			// styles; otherwise they would keep drawing with the old styles.
			this.ResetPainters();
		}
		internal void ResetPainters()
		{
			// c() is called on each painter before its slot is cleared. The grid-line painter is
			// kept outside the array and gets b() instead.
			for (int i = 0; i < this.painters.Length; i++)
			{
				if (this.painters[i] != null)
				{
					this.painters[i].c();
					this.painters[i] = null;
				}
			}
			if (this.gridLinePainter != null)
			{
				this.gridLinePainter.b();
				this.gridLinePainter = null;
			}
		}
		internal Janusi GetPainter(Janusac A_0)
		{
			switch (A_0.w)
			{
			// Kinds a and t are cell-like: a CheckBox column gets the check box painter, a
			// BoundImage column the image painter, and any other column, or no column, the plain
			// cell painter.
			case Janusax.a:
			case Janusax.t:
				if (A_0.agp != null)
				{
					if (A_0.agp.ColumnType == ColumnType.CheckBox)
					{
						return this.GetCheckBoxPainter();
					}
					if (A_0.agp.ColumnType == ColumnType.BoundImage)
					{
						return this.GetImagePainter();
					}
				}
				return this.GetCellPainter();
			case Janusax.b:
				return this.GetEmptyCellPainter();
			case Janusax.ad:
			case Janusax.ae:
			case Janusax.ai:
			case Janusax.aj:
				return this.GetGroupByBoxPainter();
			case Janusax.af:
			case Janusax.ag:
			case Janusax.ah:
				return this.GetGroupByBoxItemPainter();
			case Janusax.ac:
				return this.GetGroupRowSummaryPainter();
			case Janusax.ab:
				return this.GetCheckBoxPainter();
			case Janusax.c:
			case Janusax.aa:
				return this.GetGroupRowPainter();
			case Janusax.f:
			case Janusax.s:
			case Janusax.x:
			case Janusax.y:
				return this.GetCellPainter();
			case Janusax.r:
				return this.GetRowHeaderIconPainter();
			case Janusax.g:
				return this.GetPreviewPainter();
			case Janusax.h:
			case Janusax.l:
				return this.GetPreviewLinePainter();
			case Janusax.k:
				return this.GetFormattedPreviewPainter(A_0);
			case Janusax.o:
			case Janusax.p:
			case Janusax.q:
			case Janusax.w:
			case Janusax.z:
				return this.GetHeaderPainter();
			case Janusax.i:
				return this.GetBandHeaderPainter();
			case Janusax.e:
				// Kind e gets the header selector painter only when the column both acts as a
				// selector and uses a header selector; otherwise it gets the column header
				// painter.
				if (A_0.agp != null && A_0.agp.ActAsSelector && A_0.agp.UseHeaderSelector)
				{
					return this.GetHeaderSelectorPainter();
				}
				return this.GetColumnHeaderPainter();
			case Janusax.d:
				return this.GetColumnHeaderPainter();
			case Janusax.j:
				return this.GetNewRowPainter();
			case Janusax.u:
				return this.GetRowHeaderPainter();
			case Janusax.m:
				return this.GetCellIndicatorPainter();
			// Kinds not listed return null, so callers must allow for having no painter.
			default:
				return null;
			}
		}
		private Janusi GetGroupRowPainter()
		{
			if (this.painters[1] == null)
			{
				Janusj value = new Janusj(this.controlStyle, this.GetGroupRowStyle());
				this.painters[1] = value;
			}
			return this.painters[1];
		}
		private Janusi GetCellPainter()
		{
			if (this.painters[0] == null)
			{
				Janusi value = new Janusi(this.controlStyle, this.GetCellStyle());
				this.painters[0] = value;
			}
			return this.painters[0];
		}
		private Janusi GetPreviewPainter()
		{
			if (this.painters[2] == null)
			{
				Janusw janusw = new Janusw(this.controlStyle, this.GetPreviewStyle());
				janusw.aed = this.previewBounds;
				this.painters[2] = janusw;
			}
			return this.painters[2];
		}
		private Janusi GetPreviewLinePainter()
		{
			if (this.painters[3] == null)
			{
				Janusav janusav = new Janusav(this.controlStyle, this.GetPreviewStyle());
				janusav.aed = this.previewBounds;
				this.painters[3] = janusav;
			}
			return this.painters[3];
		}
		private Janusi GetFormattedPreviewPainter(Janusac A_0)
		{
			// The formatted preview painter is cached like the others, but its content d is
			// rebuilt whenever the element's h() differs from the one last used, which is kept in
			// e.
			Janusv janusv = (Janusv)this.painters[4];
			if (janusv == null)
			{
				janusv = new Janusv(this.controlStyle, this.GetPreviewStyle());
				janusv.aed = this.previewBounds;
				this.painters[4] = janusv;
			}
			if (janusv.e != A_0.h())
			{
				if (A_0.h() != null)
				{
					janusv.d = A_0.h().e(((Janusq)this.controlStyle).b());
					// When the owner is a GridEXPrintDocument, d is further passed through a()
					// with that document.
					if (this.controlStyle.hs is GridEXPrintDocument)
					{
						janusv.d = janusv.d.a((GridEXPrintDocument)this.controlStyle.hs);
					}
				}
				// e is updated even when h() is null. In that case d keeps its previous value.
				janusv.e = A_0.h();
			}
			return janusv;
		}
		private Janusi GetHeaderPainter()
		{
			if (this.painters[5] == null)
			{
				Janusam janusam = new Janusam(this.controlStyle, this.GetHeaderStyle());
				// The header, column header, band header and selector painters each copy
				// DrawBordersInFlatHeaders at creation only.
				janusam.aek = this.controlStyle.DrawBordersInFlatHeaders;
				this.painters[5] = janusam;
			}
			return this.painters[5];
		}
		private Janusi GetColumnHeaderPainter()
		{
			if (this.painters[6] == null)
			{
				Janusat janusat = new Janusat(this.controlStyle, this.GetHeaderStyle());
				janusat.aek = this.controlStyle.DrawBordersInFlatHeaders;
				this.painters[6] = janusat;
			}
			return this.painters[6];
		}
		private Janusi GetBandHeaderPainter()
		{
			if (this.painters[7] == null)
			{
				Janust janust = new Janust(this.controlStyle, this.GetHeaderStyle());
				janust.aek = this.controlStyle.DrawBordersInFlatHeaders;
				this.painters[7] = janust;
			}
			return this.painters[7];
		}
		private Janusi GetCellIndicatorPainter()
		{
			if (this.painters[9] == null)
			{
				// Accent settings are captured here at creation, so a later change to accentColor
				// or useAccentColor needs ResetPainters before the indicator or new-row painters
				// show it.
				Janusaa value = new Janusaa(this.controlStyle, this.GetCellStyle(), this.accentColor, this.useAccentColor);
				this.painters[9] = value;
			}
			return this.painters[9];
		}
		private Janusi GetNewRowPainter()
		{
			if (this.painters[8] == null)
			{
				Janusau value = new Janusau(this.controlStyle, this.GetNewRowStyle(), this.accentColor, this.useAccentColor);
				this.painters[8] = value;
			}
			return this.painters[8];
		}
		private Janusi GetCheckBoxPainter()
		{
			if (this.painters[10] == null)
			{
				Janusai janusai = new Janusai(this.controlStyle, this.GetCheckBoxStyle());
				// The check box alignment is applied once through a() at creation.
				janusai.a(this.checkBoxAlignment);
				this.painters[10] = janusai;
			}
			return this.painters[10];
		}
		private Janusi GetHeaderSelectorPainter()
		{
			if (this.painters[11] == null)
			{
				// The selector painter takes both the header style and the check box style.
				Janusl janusl = new Janusl(this.controlStyle, this.GetHeaderStyle(), this.GetCheckBoxStyle());
				janusl.aek = this.controlStyle.DrawBordersInFlatHeaders;
				this.painters[11] = janusl;
			}
			return this.painters[11];
		}
		private Janusi GetRowHeaderPainter()
		{
			if (this.painters[12] == null)
			{
				Janusx value = new Janusx(this.controlStyle, this.GetRowHeaderStyle());
				this.painters[12] = value;
			}
			return this.painters[12];
		}
		private Janusi GetRowHeaderIconPainter()
		{
			if (this.painters[13] == null)
			{
				Janusaz value = new Janusaz(this.controlStyle, this.GetRowHeaderStyle());
				this.painters[13] = value;
			}
			return this.painters[13];
		}
		internal Janusi GetGroupByBoxPainter()
		{
			if (this.painters[14] == null)
			{
				Janusz janusz = new Janusz(this.controlStyle, this.GetGroupByBoxStyle());
				if (this.ownerControlStyle != null)
				{
					janusz.aeg = this.ownerControlStyle;
				}
				else
				{
					janusz.aeg = this.controlStyle;
				}
				this.painters[14] = janusz;
			}
			return this.painters[14];
		}
		private Janusi GetImagePainter()
		{
			if (this.painters[18] == null)
			{
				// The image painter uses the cell style; only its slot (18) and its type differ
				// from the cell painter.
				Janusg value = new Janusg(this.controlStyle, this.GetCellStyle());
				this.painters[18] = value;
			}
			return this.painters[18];
		}
		private Janusi GetGroupByBoxItemPainter()
		{
			if (this.painters[17] == null)
			{
				Janusan janusan = new Janusan(this.controlStyle, this.GetGroupByBoxStyle());
				if (this.ownerControlStyle != null)
				{
					janusan.aeg = this.ownerControlStyle;
				}
				else
				{
					janusan.aeg = this.controlStyle;
				}
				this.painters[17] = janusan;
			}
			return this.painters[17];
		}
		private Janusi GetGroupRowSummaryPainter()
		{
			if (this.painters[15] == null)
			{
				// The group row summary painter shares the group row style with the group row
				// painter.
				Janusn value = new Janusn(this.controlStyle, this.GetGroupRowStyle());
				this.painters[15] = value;
			}
			return this.painters[15];
		}
		private Janusi GetEmptyCellPainter()
		{
			if (this.painters[16] == null)
			{
				Janusa6 value = new Janusa6(this.controlStyle, this.GetCellStyle());
				this.painters[16] = value;
			}
			return this.painters[16];
		}
	}
}
