using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// The strip above the day columns of the day views: one header cell per column with its date,
	/// and in owner view a second row with the owner of each column.
	/// </summary>
	internal class DateHeaderContainer : Control
	{
		private Schedule schedule;
		private ArrayList dateList = new ArrayList();
		// the width left of the first column (the time ruler)
		private int shownWidth;
		private int numViews;
		// the two values the schedule hands in after the shown width
		private int value1;
		private int value2;
		// the date header cells (bbq) and the owner header cells (bbr) of the last layout
		internal StorageArea bbq = new StorageArea();
		internal StorageArea bbr = new StorageArea();
		internal bool showOwners;
		internal int dayViewWidth;
		internal int rowHeight;
		internal bool layoutChanged = true;
		internal bool HasResizeHandle = true;
		internal bool WideAreaPaintMode;

		internal DateHeaderContainer(Schedule schedule, DateCollection dates, int rowHeight, int shownWidth, int value1, int value2)
		{
			this.schedule = schedule;
			this.rowHeight = rowHeight;
			this.shownWidth = shownWidth;
			this.value1 = value1;
			this.value2 = value2;
			this.SetDates(dates);
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		internal void SetShownWidth(int shownWidth)
		{
			this.shownWidth = shownWidth;
			this.layoutChanged = true;
			this.Invalidate();
		}

		internal void SetDates(DateCollection dates)
		{
			this.dateList.Clear();
			if (dates != null)
			{
				foreach (DateTime date in dates)
					this.dateList.Add(date);
			}
			this.layoutChanged = true;
			this.Invalidate();
		}

		/// <summary>
		/// The dates shown, one per column group.
		/// </summary>
		internal ArrayList DateList
		{
			get { return this.dateList; }
		}

		/// <summary>
		/// The number of day columns.
		/// </summary>
		internal int NumViews
		{
			get { return this.numViews; }
			set
			{
				this.numViews = value;
				this.layoutChanged = true;
				this.Invalidate();
			}
		}

		/// <summary>
		/// The width of one day column without the gap between columns.
		/// </summary>
		internal int ColumnWidth
		{
			get { return this.dayViewWidth; }
		}

		/// <summary>
		/// Builds the header cells: one per column, each date repeated for every owner in owner view.
		/// </summary>
		private void LayoutHeaders()
		{
			this.bbq = new StorageArea();
			this.bbr = new StorageArea();
			ArrayList owners = this.showOwners ? this.schedule.jk : null;
			int perDate = (owners != null && owners.Count > 0) ? owners.Count : 1;
			int left = this.shownWidth;
			int column = 0;
			foreach (DateTime date in this.dateList)
			{
				for (int i = 0; i < perDate; i++)
				{
					Rectangle cell = new Rectangle(left, 0, this.dayViewWidth, this.rowHeight);
					StorageInfo header = new StorageInfo(cell, date);
					header.b(column);
					this.bbq.addItem(header);
					if (owners != null && owners.Count > 0)
					{
						ScheduleAppointmentOwner owner = (ScheduleAppointmentOwner)owners[i];
						StorageInfo ownerHeader = new StorageInfo(new Rectangle(left, this.rowHeight, this.dayViewWidth, this.rowHeight), date);
						ownerHeader.setOwner(owner);
						ownerHeader.setHeaderBackgroundText(owner.Text);
						ownerHeader.b(column);
						this.bbr.addItem(ownerHeader);
					}
					left += this.dayViewWidth;
					column++;
				}
			}
			this.layoutChanged = false;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.layoutChanged)
				this.LayoutHeaders();
			Graphics g = e.Graphics;
			g.Clear(SystemColors.Control);
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				format.Trimming = StringTrimming.EllipsisCharacter;
				format.FormatFlags = StringFormatFlags.NoWrap;
				foreach (StorageInfo header in this.bbq)
				{
					Rectangle r = header.storeBounds;
					ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
					g.DrawString(header.getDate().ToLongDateString(), this.Font, SystemBrushes.ControlText, r, format);
				}
				foreach (StorageInfo header in this.bbr)
				{
					Rectangle r = header.storeBounds;
					ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
					g.DrawString(header.getHeaderBackgroundText(), this.Font, SystemBrushes.ControlText, r, format);
				}
			}
		}
	}
}
