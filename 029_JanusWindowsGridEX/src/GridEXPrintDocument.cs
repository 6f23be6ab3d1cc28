using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using Janus.Data;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Specifies how the columns of a printed grid fit the width of the page.
	/// </summary>
	public enum FitColumnsMode
	{
		SizingNone,
		SizingColumns
	}

	/// <summary>
	/// Prints the rows of a GridEX control: the column headers at the top of each page, then the rows (group
	/// headers, records, group totals and the total row) laid out as the grid's tables lay them out for
	/// printing, with a page header and footer.
	/// </summary>
	[ToolboxItem(true), DefaultProperty("GridEX")]
	public class GridEXPrintDocument : PrintDocument
	{
		private GridEX gridEX;
		private FitColumnsMode fitColumns = FitColumnsMode.SizingNone;
		private bool expandFarColumn;
		private bool printHierarchical = true;
		private bool printCollapsedRows = true;
		private bool printCellBackground = true;
		private bool translateSystemColors = true;
		private bool repeatHeaders = true;
		private int cardColumnsPerPage = 1;
		private string pageHeaderLeft = "";
		private string pageHeaderCenter = "";
		private string pageHeaderRight = "";
		private string pageFooterLeft = "";
		private string pageFooterCenter = "";
		private string pageFooterRight = "";

		/// <summary>
		/// The control style the document's items are painted with; its owner is the document.
		/// </summary>
		internal ControlStyle controlStyle;

		/// <summary>
		/// The bounds of the page being printed (its margin bounds).
		/// </summary>
		internal Rectangle pageBounds;

		private ArrayList rows;
		private int nextRow;
		// The page of columns being printed: a table wider than the page prints its rows once for each page of
		// its columns (its print layout's Levels), each layout item on the page its layout gives it (ColumnPage).
		private int columnPage;
		private int pageNumber;

		#region Settings

		/// <summary>
		/// Gets or sets the grid whose rows are printed.
		/// </summary>
		[DefaultValue(null)]
		public GridEX GridEX
		{
			get { return this.gridEX; }
			set { this.gridEX = value; }
		}

		/// <summary>
		/// Gets or sets how the columns fit the width of the page.
		/// </summary>
		[DefaultValue(FitColumnsMode.SizingNone)]
		public FitColumnsMode FitColumns
		{
			get { return this.fitColumns; }
			set { this.fitColumns = value; }
		}

		/// <summary>
		/// Gets or sets whether the last column of a page widens to the page's right edge.
		/// </summary>
		[DefaultValue(false)]
		public bool ExpandFarColumn
		{
			get { return this.expandFarColumn; }
			set { this.expandFarColumn = value; }
		}

		/// <summary>
		/// Gets or sets whether the child rows of a hierarchical grid are printed under their parents.
		/// </summary>
		[DefaultValue(true)]
		public bool PrintHierarchical
		{
			get { return this.printHierarchical; }
			set { this.printHierarchical = value; }
		}

		/// <summary>
		/// Gets or sets whether the rows of collapsed groups and parents are printed.
		/// </summary>
		[DefaultValue(true)]
		public bool PrintCollapsedRows
		{
			get { return this.printCollapsedRows; }
			set { this.printCollapsedRows = value; }
		}

		/// <summary>
		/// Gets or sets whether the cells' back colours are printed.
		/// </summary>
		[DefaultValue(true)]
		public bool PrintCellBackground
		{
			get { return this.printCellBackground; }
			set { this.printCellBackground = value; }
		}

		/// <summary>
		/// Gets or sets whether the system colours of the grid are printed as the colours they stand for on
		/// paper (a window back colour as white, its text as black).
		/// </summary>
		[DefaultValue(true)]
		public bool TranslateSystemColors
		{
			get { return this.translateSystemColors; }
			set { this.translateSystemColors = value; }
		}

		/// <summary>
		/// Gets or sets whether the column headers are printed at the top of every page.
		/// </summary>
		[DefaultValue(true)]
		public bool RepeatHeaders
		{
			get { return this.repeatHeaders; }
			set { this.repeatHeaders = value; }
		}

		/// <summary>
		/// Gets or sets how many cards a page holds side by side when the grid shows cards.
		/// </summary>
		[DefaultValue(1)]
		public int CardColumnsPerPage
		{
			get { return this.cardColumnsPerPage; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("value");
				this.cardColumnsPerPage = value;
			}
		}

		[DefaultValue("")]
		public string PageHeaderLeft
		{
			get { return this.pageHeaderLeft; }
			set { this.pageHeaderLeft = value ?? ""; }
		}

		[DefaultValue("")]
		public string PageHeaderCenter
		{
			get { return this.pageHeaderCenter; }
			set { this.pageHeaderCenter = value ?? ""; }
		}

		[DefaultValue("")]
		public string PageHeaderRight
		{
			get { return this.pageHeaderRight; }
			set { this.pageHeaderRight = value ?? ""; }
		}

		[DefaultValue("")]
		public string PageFooterLeft
		{
			get { return this.pageFooterLeft; }
			set { this.pageFooterLeft = value ?? ""; }
		}

		[DefaultValue("")]
		public string PageFooterCenter
		{
			get { return this.pageFooterCenter; }
			set { this.pageFooterCenter = value ?? ""; }
		}

		[DefaultValue("")]
		public string PageFooterRight
		{
			get { return this.pageFooterRight; }
			set { this.pageFooterRight = value ?? ""; }
		}

		/// <summary>
		/// Gets the number of the page being printed (from 1).
		/// </summary>
		[Browsable(false)]
		public int PageNumber
		{
			get { return this.pageNumber; }
		}

		#endregion

		#region Printing

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			if (e.Cancel || this.gridEX == null || this.gridEX.RootTable == null)
			{
				e.Cancel = true;
				return;
			}
			this.controlStyle = new ControlStyle(this);
			this.gridEX.printDocument = this;
			this.gridEX.RootTable.ResetPrintLayout();
			this.rows = this.gridEX.GetPrintRows(this);
			this.nextRow = 0;
			this.columnPage = 0;
			this.pageNumber = 0;
		}

		protected override void OnEndPrint(PrintEventArgs e)
		{
			base.OnEndPrint(e);
			this.rows = null;
			this.controlStyle = null;
			if (this.gridEX != null && this.gridEX.printDocument == this)
				this.gridEX.printDocument = null;
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			if (e.Cancel || this.rows == null)
				return;
			this.pageNumber++;
			Graphics g = e.Graphics;
			this.pageBounds = e.MarginBounds;
			Rectangle bounds = e.MarginBounds;
			Font font = this.gridEX.Font;
			int textHeight = (int)Math.Ceiling(font.GetHeight(g)) + 4;

			this.DrawPageTexts(g, font, new Rectangle(bounds.Left, bounds.Top, bounds.Width, textHeight), this.pageHeaderLeft, this.pageHeaderCenter, this.pageHeaderRight);
			this.DrawPageTexts(g, font, new Rectangle(bounds.Left, bounds.Bottom - textHeight, bounds.Width, textHeight), this.pageFooterLeft, this.pageFooterCenter, this.pageFooterRight);
			if (this.HasPageHeader)
			{
				bounds.Y += textHeight;
				bounds.Height -= textHeight;
			}
			if (this.HasPageFooter)
				bounds.Height -= textHeight;

			GridEXTable rootTable = this.gridEX.RootTable;
			rootTable.PreparePrintLayout(this, bounds);
			int top = bounds.Top;

			if (this.nextRow == 0 || this.repeatHeaders)
			{
				JanusRow firstRow = this.nextRow < this.rows.Count ? this.GetDataRow(this.rows[this.nextRow]) : null;
				JanusRow secondRow = this.nextRow + 1 < this.rows.Count ? this.GetDataRow(this.rows[this.nextRow + 1]) : null;
				LayoutRowInfo header = rootTable.CreatePrintHeaderLayout(g, this, firstRow, secondRow, this.gridEX.HeaderFormatStyle);
				if (header != null)
				{
					this.DrawLayoutRow(g, header, this.gridEX.HeaderFormatStyle, bounds.Left, top);
					top += header.Height;
				}
			}

			bool printedOne = false;
			while (this.nextRow < this.rows.Count)
			{
				object item = this.rows[this.nextRow];
				GridEXRow gridRow = this.GetGridRow(item);
				JanusRow dataRow = this.GetDataRow(item);
				if (gridRow == null)
				{
					this.nextRow++;
					continue;
				}
				GridEXTable table = gridRow.Table ?? rootTable;
				table.PreparePrintLayout(this, bounds);
				LayoutRowInfo layout = this.CreateRowLayout(g, table, gridRow, dataRow);
				if (layout == null)
				{
					this.nextRow++;
					continue;
				}
				// The row's items read their values, images and styles from the grid row.
				layout.gridEXRow = gridRow;
				layout.dataRow = dataRow;
				// A row that does not fit waits for the next page, unless it is the page's first.
				if (printedOne && top + layout.Height > bounds.Bottom)
					break;
				this.DrawLayoutRow(g, layout, this.gridEX.RowFormatStyle, bounds.Left, top);
				top += layout.Height;
				printedOne = true;
				this.nextRow++;
			}
			if (this.nextRow >= this.rows.Count && this.columnPage < rootTable.GetPrintPageCount() - 1)
			{
				this.columnPage++;
				this.nextRow = 0;
			}
			e.HasMorePages = this.nextRow < this.rows.Count;
		}

		private bool HasPageHeader
		{
			get { return this.pageHeaderLeft.Length > 0 || this.pageHeaderCenter.Length > 0 || this.pageHeaderRight.Length > 0; }
		}

		private bool HasPageFooter
		{
			get { return this.pageFooterLeft.Length > 0 || this.pageFooterCenter.Length > 0 || this.pageFooterRight.Length > 0; }
		}

		/// <summary>
		/// Draws the left, centred and right texts of a page header or footer; "{0}" in a text stands for the
		/// page number.
		/// </summary>
		private void DrawPageTexts(Graphics g, Font font, Rectangle bounds, string left, string center, string right)
		{
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.LineAlignment = StringAlignment.Center;
				string[] texts = new string[] { left, center, right };
				StringAlignment[] alignments = new StringAlignment[] { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
				for (int i = 0; i < texts.Length; i++)
				{
					if (texts[i].Length == 0)
						continue;
					format.Alignment = alignments[i];
					g.DrawString(string.Format(texts[i], this.pageNumber), font, Brushes.Black, bounds, format);
				}
			}
		}

		private GridEXRow GetGridRow(object item)
		{
			GridEXRow gridRow = item as GridEXRow;
			if (gridRow == null && item is JanusRow)
				gridRow = this.gridEX.GetGridEXRow((JanusRow)item);
			return gridRow;
		}

		private JanusRow GetDataRow(object item)
		{
			JanusRow dataRow = item as JanusRow;
			if (dataRow == null && item is GridEXRow)
				dataRow = ((GridEXRow)item).GetJanusRow();
			return dataRow;
		}

		/// <summary>
		/// Lays a row out for the page by its kind: a group header, a group total, the total row or a record.
		/// </summary>
		private LayoutRowInfo CreateRowLayout(Graphics g, GridEXTable table, GridEXRow gridRow, JanusRow dataRow)
		{
			switch (gridRow.RowType)
			{
				case RowType.GroupHeader:
					return table.GetLayoutGroupHeader(g, this, gridRow, dataRow, this.gridEX.GroupRowFormatStyle);
				case RowType.GroupFooter:
					return table.GetLayoutGroupTotalRow(g, this, gridRow, dataRow, this.gridEX.GroupTotalRowFormatStyle);
				case RowType.TotalRow:
					return table.GetLayoutTotalRow(g, this, gridRow, dataRow, this.gridEX.RowFormatStyle);
				case RowType.Record:
					return table.GenerateRowLayout(g, this, gridRow, dataRow, this.gridEX.RowFormatStyle);
			}
			return null;
		}

		/// <summary>
		/// Places a laid-out row at a point of the page and prints its items.
		/// </summary>
		private void DrawLayoutRow(Graphics g, LayoutRowInfo layout, GridEXFormatStyle style, int left, int top)
		{
			layout.Location = new Point(left, top);
			foreach (LayoutItem item in layout.Items)
			{
				if (item.ColumnPage != this.columnPage)
					continue;
				Rectangle rect = layout.GetItemRect(item.GetBounds());
				this.gridEX.DrawPrinterRow(g, this, item, style, rect);
			}
		}

		#endregion
	}
}
